/*
 * Backs an edit document for an organisation unit of type T by wrapping an
 * OrganisationUnitModel<T> and reporting its edit state through IDocumentOperations. The
 * constructor builds the header and footer view models and subscribes to removal events.
 * Initialize should then run to check the unit and load the presets option. The *Enabled methods
 * gate actions from IsReadonly, UserCanWrite, the licence and rights checks, while subclasses
 * supply Refresh, Edit, Save, Notify and their own disposal. Tag edits rebuild the unit's tag list
 * and are saved at once for an existing unit that is read-only; Dispose then releases the model,
 * header, footer and subclass resources in turn.
 */
using System;
using System.Linq;

using PsrClientLayer;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using BridaTix.Controls;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Rights;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Utils;
using AlleLio.Language;
using AlleRo;
namespace PsrWpfClient.ViewModel.OrganisationUnit {
    /// <summary>
    /// Organizacijske enote
    /// </summary>
    public abstract class OrganisationUnitEditViewModel<T>
        : PsrViewModelBase
            where T : JalrotorOrganisationUnit
    {
        /// <summary>
        /// The single source of the unit's data; ParentId, IsNewOrganisationUnit, IsReadonly and
        /// the tag and rights operations all read from it.
        /// </summary>
        readonly OrganisationUnitModel<T> _organisationUnitModel;
        protected readonly IDocumentOperations DocumentOperations;
        /// <summary>
        /// Stays false until Initialize loads the option asynchronously, so the rights-template
        /// action is unavailable before that finishes.
        /// </summary>
        protected bool UserRightOptionChangePresets;
        /// <summary>
        /// The OrganisationUnitEditViewModel constructor ensures that all members have valid initial values.
        /// </summary>
        /// <param name="organisationUnitModel">The OrganisationUnitModel</param>
        /// <param name="documentOperations">The document operations</param>
        protected OrganisationUnitEditViewModel(OrganisationUnitModel<T> organisationUnitModel, IDocumentOperations documentOperations)
            : base(null)
        {

            // Only the model is null-checked; documentOperations is stored as given.
            if(organisationUnitModel == null) {
                throw  new ArgumentNullException(nameof(organisationUnitModel));
            }
            _organisationUnitModel = organisationUnitModel;
            DocumentOperations = documentOperations;

            // Must come after the model is assigned, because IsNewOrganisationUnit reads it; a new
            // unit never shows the footer, whatever the option says.
            IsFooterVisible = !IsNewOrganisationUnit && OptionWpfHelper.GetBoolOption("DisplayFooterArea");
            DataHeaderViewModel = new Common.DataHeaderViewModel(false,DocumentOperations);
            var showFooter =  DataFooterDetail.CreatedByController | DataFooterDetail.CreatedOn  | DataFooterDetail.CreatedOn;

            DataFooterViewModel = new Common.DataFooterViewModel(showFooter, DocumentOperations);

            // Both subscriptions share one handler, which reacts only when the removed item's Id
            // matches this unit's Id.
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitRemoved);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitRemoved);
        }
        /// <summary>
        /// Flag if user has right to write
        /// </summary>
        public bool UserCanWrite { get; set; }
        /// <summary>
        /// The Id of the parent organisationUnit
        /// </summary>
        public Guid ParentId
        {
            get => _organisationUnitModel.ParentId;
            set {
                // Only a real change of value marks the document as being edited, but the model is
                // updated in either case.
                if(!(value == _organisationUnitModel.ParentId)) {
                    DocumentOperations.SetDocumentEditingState(this, true);
                }
                _organisationUnitModel.ChangeParentId(value);
            }
        }
        /// <summary> Indicates whether the OrganisationUnit instance is new.</summary>
        /// <returns>true if the current OrganisationUnit is new; otherwise, false.</returns>
        public bool IsNewOrganisationUnit => _organisationUnitModel != null && _organisationUnitModel.IsNewOrganisationUnit;

        /// <summary>
        /// ViewModel for DataHeader
        /// </summary>
        public Common.DataHeaderViewModel DataHeaderViewModel { get; }

        /// <summary>
        /// ViewModel for DataFooter
        /// </summary>
        public Common.DataFooterViewModel DataFooterViewModel { get; }

        private double _scale = 1.0;

        public double Scale
        {
            get => _scale;
            // SetProperty raises change notification for the view bound to this value; it starts
            // at 1.0.
            set => SetProperty(ref _scale, value, () => Scale);
        }

        /// <summary>
        /// Indicates whether the organisation unit document is being edited.
        /// </summary>
        public bool IsOrganisationUnitChanged {
            get => DocumentOperations.DocumentIsEditing(this);
            protected set => DocumentOperations.SetDocumentEditingState(this, value);
        }

        /// <summary>
        /// A missing model counts as read-only.
        /// </summary>
        public bool IsReadonly => _organisationUnitModel == null || _organisationUnitModel.IsReadonly;

        private bool _isFooterVisible;


        public bool IsFooterVisible {
            get => _isFooterVisible;
             set {
                 // Notification is raised on every set, even when the value is unchanged.
                 _isFooterVisible = value;
                 RaisePropertyChanged(()=> IsFooterVisible);
            }
                 
        }

        public  bool CanConfigureNotifications {
            get {
                try {
                    // Any failure in the rights check is shown to the user and reported as no
                    // right.
                    return _organisationUnitModel.OrganisationUnit.CheckRights(App.Client.SessionId, QuaveVia.PsrService.Rights.RightRight);
                } catch(Exception e) {
                    ExceptionNotificationHelper.ShowMessage(e, true);
                }
                return false;
            }
        }


        /// <summary>
        /// Each of these returns true or null and never false. For example, with IsReadonly true
        /// and UserCanWrite true, Edit and Close give true while Save and Discard give null.
        /// </summary>
        public bool? EditEnabled() => IsReadonly && UserCanWrite  ? true : (bool?)null;

        public bool? SaveEnabled() => !IsReadonly && UserCanWrite ? true : (bool?)null;

        public bool? DiscardEnabled() => !IsReadonly && UserCanWrite ? true : (bool?)null;

        public bool? CloseEnabled() => IsReadonly ? true : (bool?)null;

        public bool? NotifyEnabled(){
            // Without the notification module licence, the rights check is never made.
            if(!LicenseWpfHelper.ModuleNotificationSystem) {
                return null;
            }
            return CanConfigureNotifications && !IsNewOrganisationUnit ? true : (bool?)null;
        }
        /// <summary>
        /// Unlike the methods above, these two can return false, since the bool converts directly
        /// to bool?.
        /// </summary>
        public bool? ShowRightsEnabled() => !IsNewOrganisationUnit;
        public bool? ShowRightsTemplateEnabled() => !IsNewOrganisationUnit && UserRightOptionChangePresets;

        public bool? ShowOptionsEnabled(){
            try {
                var dataID = _organisationUnitModel.OrganisationUnit.Id;
                // A unit whose Id equals the logged-in user's Id counts as the user's own profile
                // and needs no rights check.
                var isMyProfile = dataID == CurrentSession.User?.Id;
                return isMyProfile || _organisationUnitModel.OrganisationUnit.CheckRights(App.Client.SessionId, QuaveVia.PsrService.Rights.RightRight);
            } catch(Exception e){
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
            return false;
        }

        PsrDelegateCommand _refreshViewCommand;
        /// <summary>
        /// Created lazily on first access, so the same command instance is always returned.
        /// </summary>
        public PsrDelegateCommand RefreshViewCommand => _refreshViewCommand ?? (_refreshViewCommand = new PsrDelegateCommand(Refresh));
        public abstract void Refresh();

        protected abstract void Edit();
        protected abstract void Save();
        protected abstract void Notify();

        private PsrDelegateCommand<TagControlItemsChangedEventArgs> _dataTagsChangedCommand;

        /// <summary>
        /// Can execute only while the model holds a unit.
        /// </summary>
        public PsrDelegateCommand<TagControlItemsChangedEventArgs> DataTagsChangedCommand =>
            _dataTagsChangedCommand ?? (_dataTagsChangedCommand =
                new PsrDelegateCommand<TagControlItemsChangedEventArgs>(
                    DataTagsChanged, e => _organisationUnitModel.OrganisationUnit != null));


        /// <summary>
        /// Declared async void, so callers cannot await it; every exception is caught here and
        /// shown.
        /// </summary>
        public virtual async void Initialize()
        {
            try
            {
                // A missing unit or an empty Id shows the no-access view, but the option is still
                // loaded afterwards.
                if (_organisationUnitModel?.OrganisationUnit == null ||
                    _organisationUnitModel.OrganisationUnit.Id == Guid.Empty)
                {
                    DocumentOperations.ShowNoAccessView(this, true);
                }
                UserRightOptionChangePresets =
                    await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionChangePresets"));
            }
            catch(Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        protected abstract void DisposeOuViewModel();
 
        protected virtual void ShowOptions()
        {
            DocumentOperations?.ShowOptions(_organisationUnitModel.OrganisationUnit, false);
        }
          
        protected void DataTagsChanged(TagControlItemsChangedEventArgs e)
        {
            // A null tag list means tags are not handled for this unit, so nothing is changed.
            if(_organisationUnitModel?.OrganisationUnit?.DataTags == null) return;
            var organisationUnit = _organisationUnitModel.OrganisationUnit;
            var tagItems = e.AllTagItems.OfType<JalrotorTag>();
         
            // The tag list is rebuilt from every item in the control, not merged with the old
            // list. Items that are not a JalrotorTag are dropped, and an empty control clears all
            // tags.
            var dataTags = tagItems.Select(tagItem => new JalrotorDataTag
                                     {
                                         TagId = tagItem.Id,
                                         Tag = tagItem,
                                         DataId = organisationUnit.Id,
                                         Data =  organisationUnit
                                     }).ToList();
            organisationUnit.DataTags = dataTags;
            
            try {
                // The change is persisted immediately only for an existing unit that is not in
                // edit mode. Otherwise it stays on the in-memory unit.
                if(!IsNewOrganisationUnit && IsReadonly) {
                    _organisationUnitModel.SaveOrganisationUnit();
                }
            } catch(Exception ex) {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        protected virtual void Close() {
            DocumentOperations?.CloseDocument(this);
        }

        protected virtual void Rename(string newDisplayName, string newDisplayHeader) {
            DocumentOperations?.RenameDocument(this,newDisplayName, newDisplayHeader);
        }

        protected virtual void ShowRights() {
            // A new unit has no stored rights yet, so the rights document is not opened.
            if (IsNewOrganisationUnit || DocumentOperations==null) {
                return ;
            }
            var viewModel = new DataRightViewModel(_organisationUnitModel.OrganisationUnit, DocumentOperations);
            DocumentOperations.AddDocument(DataRightModel.GetDisplayName(_organisationUnitModel.OrganisationUnit), DataRightModel.GetDisplayHeader(_organisationUnitModel.OrganisationUnit), viewModel, false, true,false, true);

        }

        protected virtual void ShowRightsTemplate()
        {
            // Adds the presets option to the guard used by ShowRights.
            if (IsNewOrganisationUnit || DocumentOperations==null|| !UserRightOptionChangePresets) {
                return ;
            }
            var viewModel = new DataRightTemplateViewModel(_organisationUnitModel.OrganisationUnit, DocumentOperations);
            // The header comes from the rights model, inserted into the resource title format.
            DocumentOperations.AddDocument(DataRightModel.GetDisplayName(_organisationUnitModel.OrganisationUnit),
                string.Format(DataRightTemplateViewResource.RightTemplateTitle, DataRightModel.GetDisplayHeader(_organisationUnitModel.OrganisationUnit)), viewModel, false, true,false, true);
        }

        private void OnOrganisationUnitRemoved(JalrotorOrganisationUnit removedOrganisationUnit) {
            // Ignores null items, empty Ids and any unit other than the one shown here.
            if(_organisationUnitModel.OrganisationUnit == null || removedOrganisationUnit==null || removedOrganisationUnit.Id==Guid.Empty|| _organisationUnitModel.OrganisationUnit.Id != removedOrganisationUnit.Id) {
                return;
            }
            // Unlike Initialize, this passes false as the second argument.
            DocumentOperations?.ShowNoAccessView(this, false);
        }
        public override void Dispose()
        {
            // The shared parts are released first and the subclass hook runs last.
            _organisationUnitModel?.Dispose();
            DataHeaderViewModel?.Dispose();
            DataFooterViewModel?.Dispose();
            DisposeOuViewModel();
        }
    }
}
