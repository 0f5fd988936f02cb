/*
 * Operations a module uses on the tabbed document area. They open, close and rename document tabs,
 * track editing and not-active state, and show the options and no-access views. They also get and
 * apply list filters and expose the ribbon service, the application helper, the active tab and
 * whether the backstage is open.
 */
using System.Collections.Generic;
using System.Windows.Media;
using PsrClientLayer.Enums;
using QuaveVia.PsrService;
using AlleRo;

namespace PsrWpfClient.ViewModel.Base
{
    public interface IDocumentOperations
    {
        /// <summary>
        /// Defaults: isEditing false, isActive true, allowFloat false, setActiveTab true.
        /// </summary>
        void AddDocument(string displayName, string displayHeader, PsrViewModelBase viewModel, bool isEditing = false, bool isActive = true, bool allowFloat = false, bool setActiveTab = true);
        /// <summary>
        /// Same as the overload above but with no display header and no isActive parameter.
        /// </summary>
        void AddDocument(string displayName, PsrViewModelBase viewModel, bool isEditing = false, bool allowFloat = false, bool setActiveTab = true);
        void CloseDocument(PsrViewModelBase viewModel);
        void RenameDocument(PsrViewModelBase viewModel, string newDisplayName, string newDisplayHeader);
        void RenameDocument(PsrViewModelBase viewModel, string newDisplayName);
        void ChangeTabImage(PsrViewModelBase viewModel, ImageSource newImage);
        void SetDocumentEditingState(PsrViewModelBase viewModel, bool isEditing);
        bool DocumentIsEditing(PsrViewModelBase viewModel);
        void SetDataNotActive(PsrViewModelBase viewModel, bool notActiveState);
        bool DataNotActive(PsrViewModelBase viewModel);
        bool IsDocumentClosingAllowed();
        void AddLoadingTime(long time);
        /// <summary>
        /// options and title may be omitted and then arrive as null.
        /// </summary>
        void ShowOptions(JalrotorData data, bool isRightsView, List<JalrotorOptionGroup> options = null, string title = null);
        void ShowNewNoAccessView();
        void ShowNoAccessView(PsrViewModelBase viewModel, bool setActive);
        void SetListFilter(ListFilter listFilter);
        /// <summary>
        /// The clear flag is passed by the caller; its effect lies in the implementation.
        /// </summary>
        ListFilter GetListFilter(bool clear);
        ListFilter GetStructureListFilter();
        ListFilter GetCurrentFilterOrStructureListFilter();
        /// <summary>
        /// newTab defaults to false.
        /// </summary>
        void ApplyFilter(bool newTab = false);
        event System.EventHandler<GenericEventArgs<bool>> ShowWindowsFormsControlsEvent;
        BridaTix.Services.IRibbonService RibbonService { get;  }
        Wpf.Helper.ApplicationHelper ApplicationHelper { get; }
        PsrTab GetActiveTab();
        bool IsBackstageOpen { get; }
    }
}
