using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Documents;
using PsrWpfClient.ViewModel.History;
using PsrWpfClient.ViewModel.PasswordReset;
using QuaveVia.PsrService;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Footer below a data object: involved organisation units and, by the given details, the
    /// history, documents and password reset items.
    /// </summary>
    public class DataFooterViewModel : PsrViewModelBase
    {
        private readonly IDocumentOperations _documentOperations;

        public DataFooterViewModel(DataFooterDetail details, IDocumentOperations documentOperations)
        {
            _documentOperations = documentOperations;
            Details = details;
            Model = new DataFooterModel
            {
                IsCollapsedOptionName = "DataFooterIsCollapsed" + details,
                SelectedDetailOptionName = "DataFooterSelectedDetail" + details
            };
            FooterItems = new List<IDataFooterItem>();
            if (details.HasFlag(DataFooterDetail.History))
                FooterItems.Add(new DataFooterHistoryViewModel(documentOperations));
            if (details.HasFlag(DataFooterDetail.Documents))
                FooterItems.Add(new DataFooterDocumentsViewModel(documentOperations));
            if (details.HasFlag(DataFooterDetail.PasswordReset))
                FooterItems.Add(new DataFooterPasswordResetViewModel(documentOperations));
        }

        public DataFooterDetail Details { get; }

        public DataFooterModel Model { get; }

        public List<IDataFooterItem> FooterItems { get; }

        public void Initialize()
        {
            Model.LoadOptions();
            foreach (var item in FooterItems.OfType<DataFooterPasswordResetViewModel>())
                item.Initialize();
        }

        public void ChangeData(JalrotorData data)
        {
            Model.ChangeData(data);
            foreach (var item in FooterItems)
                item.ChangeData(data);
        }

        public void Refresh()
        {
            ChangeData(Model.Data);
        }

        public override void Dispose()
        {
            foreach (var item in FooterItems.OfType<System.IDisposable>())
                item.Dispose();
            Model.Dispose();
        }
    }
}
