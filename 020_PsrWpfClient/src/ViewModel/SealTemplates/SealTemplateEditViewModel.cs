using System;
using System.Windows.Media;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using BridaTix.Ribbon;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.SealTemplates
{
    /// <summary>
    /// Document to show and edit one seal template (Guid.Empty: a new one).
    /// </summary>
    [PsrRibbonPage("PageStart", 0, new[] { "GroupEdit" })]
    public class SealTemplateEditViewModel : PsrViewModelBase, IDocumentBase
    {
        private readonly IDocumentOperations _documentOperations;
        private double _scale = 100;

        public SealTemplateEditViewModel(Guid templateId, IDocumentOperations documentOperations)
        {
            _documentOperations = documentOperations;
            Model = new SealTemplateEditModel(templateId);
            AddTabDocumentOptions(templateId, documentOperations);
        }

        public SealTemplateEditModel Model { get; }

        public double Scale { get => _scale; set => SetProperty(ref _scale, value); }

        public string DocumentId => Model.Template == null || Model.Template.Id == Guid.Empty ? null : $"{GetType()}_{Model.Template.Id}";

        public ImageSource TabImage => ImageResourceHelper.GetImageSource("ImageSealTemplateMulti");

        [PsrRibbonItem("GroupEdit", "Edit", "ImageSealTemplateEdit", 0, true)]
        public void Edit() => Model.EditTemplate();

        [PsrRibbonItem("GroupEdit", "Close", "ImageArrowLeftMulti", 1, false, KeyGesture = "ESC")]
        public void Close() => _documentOperations?.CloseDocument(this);

        [PsrRibbonItem("GroupEdit", "Save", "ImageSealTemplateCheck", 0, true, KeyGesture = "CTRL+S")]
        public void Save()
        {
            try
            {
                Model.SaveTemplate();
                _documentOperations?.SetDocumentEditingState(this, false);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        [PsrRibbonItem("GroupEdit", "Discard", "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
        public void Discard()
        {
            Model.Discard();
            _documentOperations?.SetDocumentEditingState(this, false);
        }

        public bool? EditEnabled() => Model.IsReadonly && Model.UserCanEdit ? true : null;

        public bool? CloseEnabled() => Model.IsReadonly ? true : null;

        public bool? SaveEnabled() => Model.IsReadonly ? null : true;

        public bool? DiscardEnabled() => Model.IsReadonly ? null : true;

        public bool Prepare() => true;

        public async void Initialize()
        {
            try
            {
                await Model.ExecuteFuncAsync(Model.Initialize);
                if (Model.Template == null)
                    _documentOperations?.ShowNoAccessView(this, true);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        public void ActiveChanged(bool isActive)
        {
        }

        public void Refresh()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            Model.Dispose();
        }
    }
}
