/*
 * Operations a host offers view models to manage docked panels and document tabs, each identified
 * by its view model. Besides adding, closing and renaming, it changes tab images and editing
 * state. It also opens option dialogs and no-access views, records loading times and raises a bool
 * event for Windows Forms controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using DevExpress.Mvvm;
using PelreTec.Structure;
using AlleRo;
using PsrOfflineWpfClient.ViewModel.Base;

namespace PsrOfflineWpfClient.Wpf.Interfaces
{
    public interface IDocumentOperations
    {
        void AddPanel(string displayName, PsrViewModelBase viewModel, string name = null);

        /// <summary>
        /// This overload also takes a separate header and an activation flag; the shorter overload
        /// below has neither, and both default to not editing and not floating.
        /// </summary>
        void AddDocument(string displayName, string displayHeader, PsrViewModelBase viewModel, bool isEditing = false, bool isActive = true, bool allowFloat = false);

        void AddDocument(string displayName, PsrViewModelBase viewModel, bool isEditing = false, bool allowFloat = false);

        void CloseDocument(PsrViewModelBase viewModel);

        void RenameDocument(ViewModelBase viewModel, string newDisplayName, string newDisplayHeader);

        void RenameDocument(ViewModelBase viewModel, string newDisplayName);

        void ChangeTabImage(ViewModelBase viewModel, ImageSource newImage);

        void SetDocumentEditingState(ViewModelBase viewModel, bool isEditing);

        bool DocumentIsEditing(ViewModelBase viewModel);

        bool IsDocumentClosingAllowed();

        void AddLoadingTime(long time);

        void ShowOptions(OmDataEntity data, List<OmOptionGroup> options = null, string title = null);

        void ShowNoAccessView(ViewModelBase viewModel, bool setActive);

        /// <summary>
        /// Subscribers receive a single bool wrapped in GenericEventArgs.
        /// </summary>
        event EventHandler<GenericEventArgs<bool>> ShowWindowsFormsControlsEvent;
    }
}
