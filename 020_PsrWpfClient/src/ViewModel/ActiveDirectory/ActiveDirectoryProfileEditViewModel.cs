using System;
using System.Windows.Media;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using BridaTix.Ribbon;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.ActiveDirectory
{
    /// <summary>
    /// Document to show and edit one Active Directory profile (Guid.Empty: a new one); saved runs
    /// after each successful save.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, new[] { "GroupEdit" })]
    public class ActiveDirectoryProfileEditViewModel : PsrViewModelBase, IDocumentBase
    {
        private readonly Guid _profileId;
        private readonly IDocumentOperations _documentOperations;
        private readonly Action<JalrotorActiveDirectoryProfile> _saved;
        private double _scale = 100;

        public ActiveDirectoryProfileEditViewModel(Guid profileId, IDocumentOperations documentOperations, Action<JalrotorActiveDirectoryProfile> saved)
        {
            _profileId = profileId;
            _documentOperations = documentOperations;
            _saved = saved;
        }

        public ActiveDirectoryProfileModel Model { get; private set; }

        public double Scale { get => _scale; set => SetProperty(ref _scale, value); }

        public string DocumentId => _profileId == Guid.Empty ? null : $"{GetType()}_{_profileId}";

        public ImageSource TabImage => ImageResourceHelper.GetImageSource("ImageActiveDirectoryProfile");

        [PsrRibbonItem("GroupEdit", "Edit", "ImageActiveDirectoryProfile", 0, true)]
        public void Edit() => Model?.EditProfile();

        [PsrRibbonItem("GroupEdit", "Close", "ImageArrowLeftMulti", 1, false, KeyGesture = "ESC")]
        public void Close() => _documentOperations?.CloseDocument(this);

        [PsrRibbonItem("GroupEdit", "Save", "ImageActiveDirectoryProfile", 0, true, KeyGesture = "CTRL+S")]
        public void Save()
        {
            try
            {
                Model.CheckProfilePlausibilities();
                Model.SaveProfile();
                _documentOperations?.SetDocumentEditingState(this, false);
                _saved?.Invoke(Model.Profile);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        [PsrRibbonItem("GroupEdit", "Discard", "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
        public void Discard()
        {
            Model.Undo();
            _documentOperations?.SetDocumentEditingState(this, false);
        }

        public bool? EditEnabled() => Model != null && Model.IsReadonly && Model.UserCanEdit ? true : null;

        public bool? CloseEnabled() => Model == null || Model.IsReadonly ? true : null;

        public bool? SaveEnabled() => Model != null && !Model.IsReadonly ? true : null;

        public bool? DiscardEnabled() => Model != null && !Model.IsReadonly ? true : null;

        public bool Prepare() => true;

        public async void Initialize()
        {
            try
            {
                Model = await System.Threading.Tasks.Task.Run(() => new ActiveDirectoryProfileModel(null, _profileId));
                RaisePropertyChanged(nameof(Model));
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
            Model?.Dispose();
        }
    }
}
