using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using AlleLio.Language;
using AlleRo;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using WelroDex;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.PasswordReset
{
    /// <summary>
    /// Tab listing the password resets of a filter, with its reading area.
    /// </summary>
    public class PasswordResetListViewModel : PsrListViewModelBase, IDocumentBase
    {
        private readonly IDocumentOperations _documentOperations;

        public PasswordResetListViewModel(ListFilter filter, IBaseModuleActions baseModuleActions, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
        {
            _documentOperations = documentOperations;
            Model = new PasswordResetListModel(filter);
            OrientationOptionName = OptionDefaults.PasswordResetUiOrientation;
            GridWidthOptionName = "PasswordResetUiGridWidth";
        }

        public PasswordResetListModel Model { get; }

        public ImageSource TabImage => null;

        public string DocumentId => null;

        public bool Prepare()
        {
            RunOnUiThread(LoadReadingAreaSettings);
            return true;
        }

        public void ActiveChanged(bool isActive)
        {
        }

        /// <summary>
        /// Loads the list unless IgnoreLoad is set; IgnoreLoad skips one load only.
        /// </summary>
        public override async void Initialize()
        {
            var ignoreLoad = IgnoreLoad;
            IgnoreLoad = false;
            if (ignoreLoad)
                return;
            try
            {
                await Model.Load();
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        public override void Refresh() => Initialize();

        public override string GetDefaultTabTitle() => PasswordResetListViewResource.PasswordReset;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedPasswordResets.Cast<JalrotorData>().ToList();

        protected override void AddDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
            Model.AddDataTags(dataTags, editedDataObject, errors);
        }

        protected override void RemoveDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
            Model.RemoveDataTags(dataTags, editedDataObject, errors);
        }

        protected override void ReadingAreaSwitched(bool switchedOff = false)
        {
        }

        protected override void DisposeListViewModel() => Model.Dispose();
    }
}
