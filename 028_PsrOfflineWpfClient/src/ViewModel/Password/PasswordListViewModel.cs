using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using WelroDex;
using TelneNia.Model;
using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.ViewModel.ContainerItem;
using PsrOfflineWpfClient.Wpf.ExceptionHandling;
using PsrOfflineWpfClient.Wpf.Utils;
using BridaTix.Dialogs;

namespace PsrOfflineWpfClient.ViewModel.Password
{
    /// <summary>
    /// View model of the password list: the passwords found by the search, the reading area of the
    /// selected one, its entry, quick view and copy, and the tags of the selected passwords.
    /// </summary>
    public class PasswordListViewModel : PsrListViewModelBase
    {
        private DelegateCommand _openCommand;
        private DelegateCommand _quickViewCommand;
        private DelegateCommand _copyClipboardCommand;

        public PasswordListViewModel()
        {
            Model = new PasswordListModel(App.Client.SessionId);
            Preview = new PasswordPreviewViewModel();
            OrientationOptionName = OptionDefaults.PasswordUiOrientation;
            GridWidthOptionName = "PasswordUiGridWidth";

            Model.PropertyChanged += OnModelPropertyChanged;
            PropertyChanged += OnPropertyChanged;
        }

        public PasswordListModel Model { get; }

        /// <summary>
        /// The reading area: the selected password.
        /// </summary>
        public PasswordPreviewViewModel Preview { get; }

        /// <summary>
        /// Opens the selected field of the selected password (else its first field) read-only.
        /// </summary>
        public DelegateCommand OpenCommand => _openCommand ?? (_openCommand = new DelegateCommand(OpenContainerItem));

        public DelegateCommand QuickViewCommand => _quickViewCommand ?? (_quickViewCommand = new DelegateCommand(() =>
        {
            if (Model.SelectedPassword != null)
            {
                ShowQuickViewDialog(new PasswordPreviewViewModel(Model.SelectedPassword), Model.SelectedPassword.DataName());
            }
        }));

        public DelegateCommand CopyClipboardCommand => _copyClipboardCommand ??
            (_copyClipboardCommand = new DelegateCommand(() => PasswordCopyClipboardViewModel.OpenPasswordCopyClipboard(Model.SelectedPassword)));

        public override void Initialize()
        {
            LoadReadingAreaSettings();
            Search();
        }

        private void Search()
        {
            try
            {
                Model.Load(ListSearchText);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        private void OpenContainerItem()
        {
            var containerItem = Preview.SelectedItem ?? Model.SelectedPassword?.Items?.FirstOrDefault();
            if (containerItem == null)
            {
                return;
            }

            using (var dialog = new WpfUiWindowDialogService())
            using (var viewModel = new ContainerItemEditViewModel(containerItem, item => dialog.Close(), true))
            {
                viewModel.Initialize();
                dialog.ShowDialog(containerItem.Name, viewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(600, 500) { AllowResize = true });
            }
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PasswordListModel.SelectedPassword))
            {
                Preview.ChangeData(Model.SelectedPassword);
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ListSearchText))
            {
                Search();
            }
        }

        protected override IList<OmContainer> GetSelectedDatas()
        {
            return Model.SelectedPasswords.ToList();
        }

        protected override void AddDataTags(IEnumerable<OmDataTag> dataTags, OmContainer editedDataObject, List<Exception> errors)
        {
            Model.AddDataTags(dataTags, errors);
        }

        protected override void RemoveDataTags(IEnumerable<OmDataTag> dataTags, OmContainer editedDataObject, List<Exception> errors)
        {
            Model.RemoveDataTags(dataTags, errors);
        }

        protected override void ReadingAreaSwitched(bool switchedOff = false)
        {
        }

        protected override void DisposeListViewModel()
        {
            Model.PropertyChanged -= OnModelPropertyChanged;
            PropertyChanged -= OnPropertyChanged;
            Preview.Dispose();
            Model.Dispose();
        }
    }
}
