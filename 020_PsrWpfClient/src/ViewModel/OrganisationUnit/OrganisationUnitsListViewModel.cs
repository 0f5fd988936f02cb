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

namespace PsrWpfClient.ViewModel.OrganisationUnit
{
    /// <summary>
    /// Tab listing the organisation units of a filter, with its reading area.
    /// </summary>
    public class OrganisationUnitsListViewModel : PsrListViewModelBase, IDocumentBase
    {
        private readonly IDocumentOperations _documentOperations;

        public OrganisationUnitsListViewModel(ListFilter filter, IBaseModuleActions baseModuleActions, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
        {
            _documentOperations = documentOperations;
            Model = new OrganisationUnitsListModel(filter);
            OrientationOptionName = OptionDefaults.OrganisationUiUnitOrientation;
            GridWidthOptionName = "OrganisationUnitUiGridWidth";
        }

        public OrganisationUnitsListModel Model { get; }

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

        public override string GetDefaultTabTitle() => OrganisationUnitsModuleResource.OrganisationUnits;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedOrganisationUnits.Cast<JalrotorData>().ToList();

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
