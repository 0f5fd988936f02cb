using System;
using System.Windows.Media;
using BridaTix.Ribbon;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.Documents
{
    /// <summary>
    /// Editor tab of a stored document: read-only until Edit, written back by Save.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, "GroupEdit")]
    public class DocumentEditViewModel : PsrViewModelBase, IDocumentBase
    {
        private readonly Guid _documentId;
        private readonly IDocumentOperations _documentOperations;
        private double _scale = 1;

        public DocumentEditViewModel(Guid documentId, IDocumentOperations documentOperations)
        {
            _documentId = documentId;
            _documentOperations = documentOperations;
            Model = new DocumentEditModel(documentId);
        }

        public DocumentEditModel Model { get; }

        public ImageSource TabImage => null;

        public string DocumentId => _documentId.ToString();

        public double Scale { get => _scale; set => SetProperty(ref _scale, value, () => Scale); }

        public bool Prepare() => true;

        public void Initialize()
        {
            try
            {
                Model.Initialize();
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        public void ActiveChanged(bool isActive)
        {
        }

        public void Refresh()
        {
        }

        [PsrRibbonItem("GroupEdit", "Edit", "ImageDocumentEdit")]
        public void Edit()
        {
            Model.IsReadonly = false;
            _documentOperations?.SetDocumentEditingState(this, true);
        }

        [PsrRibbonItem("GroupEdit", "Save", "ImageDocumentCheck", 0, true, KeyGesture = "CTRL+S")]
        public void Save()
        {
            try
            {
                Model.SaveDocument();
                Model.IsReadonly = true;
                _documentOperations?.SetDocumentEditingState(this, false);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        /// <summary>
        /// Shows the document's file in its own preview tab.
        /// </summary>
        [PsrRibbonItem("GroupEdit", nameof(ShowFile), "ImageApplicationOpenWithDefaultMulti")]
        public void ShowFile()
        {
            try
            {
                var stream = DocumentHelper.DownloadFileStream(App.Client.SessionId, Model.Document.Container);
                _documentOperations?.AddDocument(Model.DocumentName, new DocumentFileTabPreviewViewModel(stream, Model.Document.Container, _documentOperations));
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
