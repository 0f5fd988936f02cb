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

namespace PsrWpfClient.ViewModel.Role
{
    /// <summary>
    /// Tab listing the roles of a filter, with its reading area.
    /// </summary>
    public class RolesListViewModel : PsrListViewModelBase, IDocumentBase
    {
        private readonly IDocumentOperations _documentOperations;

        public RolesListViewModel(ListFilter filter, IBaseModuleActions baseModuleActions, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
        {
            _documentOperations = documentOperations;
            Model = new RoleListModel(filter);
            OrientationOptionName = OptionDefaults.RoleUiOrientation;
            GridWidthOptionName = "RoleUiGridWidth";
        }

        public RoleListModel Model { get; }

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
                await Model.LoadRoles(null);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        public override void Refresh() => Initialize();

        public override string GetDefaultTabTitle() => RolesModuleResource.AllRoles;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedRoleModels.Select(r => (JalrotorData)r.Role).ToList();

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
