/*
 * Holds the editable state behind a password create-or-edit wizard and moves it to and from the
 * session's handlers. For an existing password, the constructor finds the current parent in the
 * container's data bindings, preferring a group over a user, and keeps that id so
 * MovePasswordRequired can compare it later. LoadApplications fills AvailableApplications on a
 * background task and, for an existing password, then chains LoadConnectedApplications, so
 * preselection only matches applications already loaded. Save writes the password through the
 * password handler, adds or reconciles application bindings, and publishes an add or edit event.
 * LoadRights and LoadTagRights write backing fields without notifying, so LoadRightsFinished
 * raises the UserCanWrite change afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using JalrotorStringLib;
using PsrClientLayer.Extensions;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Setters go through SetProperty so bound views are told of changes; fields written directly
    /// need a separate OnPropertyChanged call before a view sees them.
    /// </summary>
    public class NewPasswordWizardSettings : PsrEditModelBase
    {
        #region PrivateFields

        /// <summary>
        /// Set from the constructor; PasswordsVisibilityChanged passes it the exception when
        /// revealing item values throws.
        /// </summary>
        private readonly Action<Exception> _revealException;

        /// <summary>
        /// Application ids bound to the password at load time; stays null until
        /// LoadConnectedApplications finishes, and MatchPasswordApplicationBindings then treats
        /// null as an empty list.
        /// </summary>
        private List<Guid> _originalConnectedApplicationIds;
        /// <summary>
        /// Stays null for a new password or when neither a group nor a user binding exists, and in
        /// that case MovePasswordRequired returns false.
        /// </summary>
        private Guid? _originalGuid;

        private bool _isLoading;
        private ContainerBinding _container;
        private AddRangeObservableCollection<JalrotorApplication> _availableApplications;
        private bool _passwordsVisible;
        private bool _userCanWrite;
        private Func<string> _getPasswordDecryptReason;
        private bool _userCanCreateTag;
        private Guid _parentOrganisaitonUnitId;
        private bool _isOrganisationUnitSelectionEnabled;
        private bool _privateAllowed;

        #endregion

        #region Ctors

        /// <summary>
        /// parentId is used only when isNew is true; for an existing password the parent is read
        /// from the container's bindings instead.
        /// </summary>
        public NewPasswordWizardSettings(ContainerBinding container, Guid parentId, bool isNew, Action<Exception> revealException)
        {
            IsNew = isNew;

            Container = container;
            // Replaces a null DataTags with an empty list, so anything reading the container's
            // tags afterwards gets a list.
            if (Container != null && Container.Container.DataTags == null) { Container.Container.DataTags = new List<JalrotorDataTag>(); }

            if (isNew)
            {
                ParentOrganisationUnitId = parentId;
            }
            else
            {
                var parentDataBindings = Session.DataBindingHandler.GetDataBindingByData(Container.Container.Id);

                // A group parent wins and a user parent is used only when no group binding exists,
                // e.g. bindings [User U, Group G] give G.
                var parentBinding = parentDataBindings.FirstOrDefault(b =>
                    b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup) ??
                    parentDataBindings.FirstOrDefault(b =>
                    b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser);

                // The original and current parent start with the same id, so MovePasswordRequired
                // returns false until another unit is chosen.
                if (parentBinding != null) { _originalGuid = ParentOrganisationUnitId = parentBinding.ParentDataId; }
            }

            AvailableApplications = new AddRangeObservableCollection<JalrotorApplication>();
            SelectedApplications = new AddRangeObservableCollection<JalrotorApplication>();

            _revealException = revealException;
        }

        #endregion

        #region Properties

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value, () => IsLoading);
        }

        public ContainerBinding Container
        {
            get => _container;
            set => SetProperty(ref _container, value, () => Container);
        }

        public AddRangeObservableCollection<JalrotorApplication> AvailableApplications
        {
            get => _availableApplications;
            set => SetProperty(ref _availableApplications, value, () => AvailableApplications);
        }

        /// <summary>
        /// The instance never changes; LoadConnectedApplications adds to it and Save's binding
        /// steps read it.
        /// </summary>
        public AddRangeObservableCollection<JalrotorApplication> SelectedApplications { get; }

        public bool PasswordsVisible
        {
            get => _passwordsVisible;
            set
            {
                SetProperty(ref _passwordsVisible, value, () => PasswordsVisible);
                // Runs on every set, even when the value is unchanged, because the result of
                // SetProperty is ignored.
                PasswordsVisibilityChanged();
            }
        }

        public bool IsNew { get; }

        public bool UserCanWrite
        {
            get => _userCanWrite;
            set => SetProperty(ref _userCanWrite, value, () => UserCanWrite);
        }

        public Func<string> GetPasswordDecryptReason
        {
            get => _getPasswordDecryptReason;
            set => SetProperty(ref _getPasswordDecryptReason, value, () => GetPasswordDecryptReason);
        }

        public bool UserCanCreateTag
        {
            get => _userCanCreateTag;
            set => SetProperty(ref _userCanCreateTag, value, () => UserCanCreateTag);
        }

        public Guid ParentOrganisationUnitId
        {
            get => _parentOrganisaitonUnitId;
            set => SetProperty(ref _parentOrganisaitonUnitId, value, () => ParentOrganisationUnitId);
        }

        public bool IsOrganisationUnitSelectionEnabled
        {
            get => _isOrganisationUnitSelectionEnabled;
            set => SetProperty(ref _isOrganisationUnitSelectionEnabled, value, () => IsOrganisationUnitSelectionEnabled);
        }

        public bool PrivateAllowed
        {
            get => _privateAllowed;
            set => SetProperty(ref _privateAllowed, value, () => PrivateAllowed);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads with a filter whose SaveFilter is off, then replaces AvailableApplications on the
        /// UI thread; a faulted or cancelled task leaves the list empty, and IsLoading is cleared
        /// in both cases.
        /// </summary>
        public void LoadApplications()
        {
            IsLoading = true;

            System.Threading.Tasks.Task.Run(delegate
            {
                ListFilter listFilter = Session.ListFilterHandler.GetApplicationListFilter(true);
                listFilter.SaveFilter = false;
                return Session.ApplicationHandler.GetApplicationList(listFilter);
            }).ContinueWith(delegate (System.Threading.Tasks.Task<IEnumerable<JalrotorApplication>> r)
            {
                RunOnUiThread(delegate
                {
                    AvailableApplications.Clear();
                    if (r.Status == System.Threading.Tasks.TaskStatus.RanToCompletion) { AvailableApplications.AddRange(r.Result); }

                    IsLoading = false;

                    // Runs only after AvailableApplications is filled, because preselection
                    // intersects the connected ids with that list.
                    if (!IsNew) { LoadConnectedApplications(); }
                });
            });
        }

        public JalrotorPolicy LoadPolicy(Guid policyId)
        {
            return Session.PolicyHandler.GetPolicy(policyId);
        }

        /// <summary>
        /// The same errorText variable receives both ref error outputs, and any non-blank text
        /// means failure; the method also returns false when the saved container has no non-empty
        /// id.
        /// </summary>
        public bool Save(out string errorText, Action<Exception> inheritanceErrorOccurred)
        {
            var parent = ParentOrganisationUnitId;
            errorText = "";

            // The returned binding replaces Container, so the binding and event steps below use
            // the saved id.
            Container = Session.PasswordHandler.SavePassword(Container, ref errorText, ref errorText, IsNew, parent, Container.Container.BaseContainerId ?? Guid.Empty, CurrentDataRightTemplates.ToList(), SelectedTemplateGroup?.Id, inheritanceErrorOccurred);
            if (!string.IsNullOrWhiteSpace(errorText)) { return false; }

            if (IsNew)
            {
                if (Container?.Container != null && Container.Container.Id != Guid.Empty)
                {
                    // Bindings are added before the add event is published.
                    ConnectPasswordWithApplications();

                    CurrentSession.Aggregators?.PublishAddEvent(SessionId, Container.Container);
                    return true;
                }
            }
            else
            {
                if (Container?.Container != null && Container.Container.Id != Guid.Empty)
                {
                    MatchPasswordApplicationBindings();

                    CurrentSession.Aggregators?.PublishEditEvent(SessionId, Container.Container);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns at once for a new or unsaved password. When no bindings exist, the empty list is
        /// set off the UI thread; otherwise the ids are stored and the matching available
        /// applications are added on the UI thread.
        /// </summary>
        public void LoadConnectedApplications()
        {
            if (IsNew || Container.Container.Id == Guid.Empty) { return; }

            System.Threading.Tasks.Task.Run(() =>
                    Session.DataBindingHandler.GetDataBindingByParent(Container.Container.Id, JalrotorEntityObjectType.EntityObjectTypeApplication))
                .ContinueWith(r =>
                {
                    if (!r.Result.Any()) { _originalConnectedApplicationIds = new List<Guid>(); return; }

                    RunOnUiThread(() =>
                    {
                        _originalConnectedApplicationIds = r.Result.Select(a => a.DataId).ToList();
                        // Only ids present in AvailableApplications are selected, e.g. bound ids
                        // {A, B} with only A available select A.
                        SelectedApplications.AddRange(AvailableApplications.Where(a => _originalConnectedApplicationIds.Contains(a.Id)));
                    });
                });
        }

        /// <summary>
        /// Returns false with nothing changed when there is no container. A new password gets write
        /// and move rights unconditionally; an existing one gets them from CheckRights.
        /// </summary>
        public bool LoadRights()
        {
            if (_container == null) { return false; }

            _userCanWrite = IsNew || _container.Container.CheckRights(SessionId, Rights.RightWrite);
            _isOrganisationUnitSelectionEnabled = IsNew || _container.Container.CheckRights(SessionId, Rights.RightMove);
            LoadItemRights();

            return true;
        }

        /// <summary>
        /// Meant to follow LoadRights, which sets the backing fields without raising change
        /// notifications.
        /// </summary>
        public void LoadRightsFinished()
        {
            OnPropertyChanged(() => UserCanWrite);

            foreach (var item in Container.ContainerItems)
            {
                item.UpdateItemRights();
            }
        }

        /// <summary>
        /// Private data is allowed when the global option is on, or for an existing password whose
        /// parent id is the current user's id; a new password never qualifies by the second rule.
        /// </summary>
        public void CheckIfPrivateAllowed()
        {
            if (Session.OptionHandler.GetBoolOption("UserRightOptionCanUsePrivateData", false, false, false))
            {
                PrivateAllowed = true;
                return;
            }

            if (!IsNew && CurrentSession.User.Id == ParentOrganisationUnitId)
            {
                PrivateAllowed = true;
                return;
            }

            PrivateAllowed = false;
        }

        /// <summary>
        /// Writes the field directly, so views see the value only after a notification for
        /// UserCanCreateTag is raised.
        /// </summary>
        public void LoadTagRights()
        {
            _userCanCreateTag = Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, true, false);
        }

        /// <summary>
        /// Raises the Container change and makes every item editable.
        /// </summary>
        public void InitializeFinished()
        {
            OnPropertyChanged(() => Container);
            SetItemsReadonly(false);
        }

        /// <summary>
        /// Example: original G1 and current G2 give true with oldParent G1; a new password gives
        /// false with oldParent null.
        /// </summary>
        public bool MovePasswordRequired(out Guid? oldParent)
        {
            oldParent = null;

            if (_originalGuid == null) { return false; }
            oldParent = _originalGuid;

            return _originalGuid != ParentOrganisationUnitId;
        }

        #endregion

        #region PrivateMethods

        private void SetItemsReadonly(bool isReadonly)
        {
            if (Container?.ContainerItems == null) { return; }
            foreach (var item in Container.ContainerItems)
            {
                item.IsReadonly = isReadonly;
            }
        }

        /// <summary>
        /// Does nothing when no application is selected; otherwise it throws
        /// ArgumentOutOfRangeException if the id check fails, then adds one application-to-password
        /// binding for each selected application.
        /// </summary>
        private void ConnectPasswordWithApplications()
        {
            if (!SelectedApplications.Any()) { return; }
            if (JalrotorStringFunc.IsNullOrEmpty(Container?.Container?.Id)) { throw new ArgumentOutOfRangeException(nameof(Container.Container.Id)); }

            foreach (var app in SelectedApplications)
            {
                Session.DataBindingHandler.AddDataBinding(app.Id, JalrotorEntityObjectType.EntityObjectTypeApplication, Container.Container.Id, JalrotorEntityObjectType.EntityObjectTypePassword);
            }
        }

        /// <summary>
        /// Diffs the selection against the original bindings. Ids that are selected but were not
        /// bound get new bindings; ids that were bound but are no longer selected are removed only
        /// if they appear in AvailableApplications. Example: original {A, B}, selected {B, C},
        /// available {A, B, C} adds C and removes A.
        /// </summary>
        private void MatchPasswordApplicationBindings()
        {
            if (JalrotorStringFunc.IsNullOrEmpty(Container?.Container?.Id)) { throw new ArgumentOutOfRangeException(nameof(Container.Container.Id)); }

            var selectedApplicationIds = SelectedApplications.Select(a => a.Id).ToList();
            if (_originalConnectedApplicationIds == null) { _originalConnectedApplicationIds = new List<Guid>(); }

            //Get Valid Guids for PasswordApplication Bind
            var copyForEach = selectedApplicationIds.Where(i => !_originalConnectedApplicationIds.Contains(i));

            //Get Valid Guids for PasswordApplication UnBind
            var deleteForEach = _originalConnectedApplicationIds.Where(i => !selectedApplicationIds.Contains(i) && (AvailableApplications?.Any(a => a.Id == i) == true));

            copyForEach.ForEach(app =>
            {
                Session.DataBindingHandler.AddDataBinding(app, JalrotorEntityObjectType.EntityObjectTypeApplication, Container.Container.Id, JalrotorEntityObjectType.EntityObjectTypePassword);
            });

            deleteForEach.ForEach(app =>
            {
                Session.DataBindingHandler.RemoveDataBinding(app, Container.Container.Id);
            });
        }

        /// <summary>
        /// Hiding needs no reason. Showing asks GetPasswordDecryptReason only if some item requires
        /// a reason, and a blank or missing answer resets the flag. If revealing throws, every item
        /// is hidden again, the flag is reset, and the exception goes to _revealException.
        /// </summary>
        private void PasswordsVisibilityChanged()
        {
            if (!PasswordsVisible)
            {
                foreach (var item in Container.ContainerItems)
                {
                    item.ShowOrHidePasswordValues(PasswordsVisible, "", false);
                }

                return;
            }

            var reason = "";
            if (Container.ContainerItems.Any(i => i.ContainerItem.SecretValueRequiredReason))
            {
                reason = GetPasswordDecryptReason?.Invoke();
                if (string.IsNullOrWhiteSpace(reason))
                {
                    // Writes the field directly so the setter does not re-enter this method, then
                    // notifies so the view's toggle reverts.
                    _passwordsVisible = false;
                    OnPropertyChanged(() => PasswordsVisible);
                    return;
                }
            }

            try
            {
                foreach (var item in Container.ContainerItems)
                {
                    item.ShowOrHidePasswordValues(PasswordsVisible, reason, false);
                }
            }
            catch (Exception ex)
            {
                foreach (var item in Container.ContainerItems)
                {
                    item.ShowOrHidePasswordValues(false, "", false);
                }

                _passwordsVisible = false;
                OnPropertyChanged(() => PasswordsVisible);
                _revealException?.Invoke(ex);
            }
        }

        /// <summary>
        /// Items with an empty id get both write and copy rights; items whose rights have no value
        /// are skipped; otherwise write comes from RightWrite and copy from RightExport.
        /// </summary>
        private void LoadItemRights()
        {
            if (Container.ContainerItems == null) { return; }
            foreach (var item in Container.ContainerItems)
            {
                if (item.ContainerItem.Id == Guid.Empty) { item.SetItemRights(true, true); continue; }

                var rights = item.ContainerItem.GetRights(SessionId);
                if (!rights.HasValue) { continue; }
                var write = rights.Value.HasFlag(Rights.RightWrite);
                var copy = rights.Value.HasFlag(Rights.RightExport);

                item.SetItemRights(write, copy);
            }
        }

        #endregion
    }
}
