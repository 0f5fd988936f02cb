using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using PsrClientLayer.Base;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Tab listing the items of a list model, with its reading area; the list model keeps the tags.
    /// </summary>
    public abstract class PsrDataListViewModelBase<TModel> : PsrListViewModelBase, IDocumentBase where TModel : PsrDataListModelBase
    {
        protected PsrDataListViewModelBase(TModel model, string orientationOptionName, string gridWidthOptionName)
        {
            Model = model;
            OrientationOptionName = orientationOptionName;
            GridWidthOptionName = gridWidthOptionName;
        }

        public TModel Model { get; }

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
                await LoadModel();
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        protected abstract Task LoadModel();

        public override void Refresh() => Initialize();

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
