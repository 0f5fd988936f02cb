using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.SealTemplates
{
    /// <summary>
    /// Tab listing the seal templates; a template opens in its own document.
    /// </summary>
    public class SealTemplatesListViewModel : PsrListViewModelBase
    {
        private readonly IDocumentOperations _documentOperations;

        public SealTemplatesListViewModel(ListFilter filter, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
        {
            _documentOperations = documentOperations;
            Model = new SealTemplatesListModel(filter);
            OpenCommand = new DelegateCommand(Open, () => Model.IsOneSealTemplateSelected());
            NewCommand = new DelegateCommand(() => _documentOperations?.AddDocument(GetDefaultTabTitle(), new SealTemplateEditViewModel(Guid.Empty, _documentOperations)));
            DeleteCommand = new DelegateCommand(() => Model.SelectedSealTemplates.ToList().ForEach(t => Model.DeleteSealTemplate(t.Id)), () => Model.AreSealTemplatesSelected());
        }

        public SealTemplatesListModel Model { get; }

        public DelegateCommand OpenCommand { get; }

        public DelegateCommand NewCommand { get; }

        public DelegateCommand DeleteCommand { get; }

        public override void Initialize() => Model.Load();

        public override void Refresh() => Model.Load();

        public override string GetDefaultTabTitle() => SealTemplateListViewResource.TabTitle;

        private void Open()
        {
            var template = Model.SelectedSealTemplates.FirstOrDefault();
            if (template != null)
                _documentOperations?.AddDocument(template.Name, new SealTemplateEditViewModel(template.Id, _documentOperations));
        }

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedSealTemplates.Cast<JalrotorData>().ToList();

        protected override void AddDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
        }

        protected override void RemoveDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
        }

        protected override void ReadingAreaSwitched(bool switchedOff = false)
        {
        }

        protected override void DisposeListViewModel() => Model.Dispose();
    }
}
