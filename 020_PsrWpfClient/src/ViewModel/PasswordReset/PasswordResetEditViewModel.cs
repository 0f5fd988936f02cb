using System;
using System.Windows.Media;
using BridaTix.Ribbon;
using PsrClientLayer.Models;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.PasswordReset
{
    /// <summary>
    /// Editor tab of a password reset; a new reset is stored below ParentOrganisationUnitId with the
    /// passwords added to Model.ResetPasswords beforehand.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, "GroupEdit")]
    public class PasswordResetEditViewModel : PsrViewModelBase, IDocumentBase
    {
        private readonly IDocumentOperations _documentOperations;
        private double _scale = 1;

        public PasswordResetEditViewModel(Guid passwordResetId, IDocumentOperations documentOperations)
            : this(new PasswordResetEditModel(passwordResetId), documentOperations)
        {
        }

        public PasswordResetEditViewModel(IDocumentOperations documentOperations)
            : this(new PasswordResetEditModel(), documentOperations)
        {
        }

        private PasswordResetEditViewModel(PasswordResetEditModel model, IDocumentOperations documentOperations)
        {
            Model = model;
            _documentOperations = documentOperations;
        }

        public PasswordResetEditModel Model { get; }

        public Guid? ParentOrganisationUnitId { get; set; }

        public ImageSource TabImage => null;

        public string DocumentId => Model.IsNewPasswordReset ? null : Model.PasswordReset.Id.ToString();

        public double Scale { get => _scale; set => SetProperty(ref _scale, value, () => Scale); }

        public bool Prepare() => true;

        public void Initialize()
        {
        }

        public void ActiveChanged(bool isActive)
        {
        }

        public void Refresh()
        {
        }

        [PsrRibbonItem("GroupEdit", "Save", "ImagePasswordResetCheck", 0, true, KeyGesture = "CTRL+S")]
        public void Save()
        {
            try
            {
                Model.Save(ParentOrganisationUnitId);
                _documentOperations?.RenameDocument(this, Model.PasswordReset.Name, Model.PasswordReset.Name);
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
