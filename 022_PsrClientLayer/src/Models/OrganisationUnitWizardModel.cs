/*
 * Backs a wizard that creates a new user or group: it holds the unit being edited, an optional
 * parent, an optional new role, the password fields and a draft list of data rights, and it checks
 * input as properties change. Save runs creation as a chain: add the unit, then role memberships
 * for users, look up the parent binding, add the role, then save rights and finally options, and
 * it reports failures through ErrorType and ErrorText. The draft rights list in RightsModel is
 * rebuilt from a parent unit's rights or from a template group, each time with an entry for the
 * session user. Role entries in that list are kept in step with the Role object by HandleRoleRight
 * and again by SaveRights.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using AlleRo;
using WelroDex;

#endregion

namespace PsrClientLayer.Models
{
    public class OrganisationUnitWizardModel : PsrModelBase
    {
        private JalrotorOrganisationUnit _organisationUnit;
        private Guid _parentId;
        private JalrotorRole _role;
        private string _password;
        private string _confirmPassword;
        private int _passwordQuality;
        private int _confirmPasswordQuality;
        /// <summary>
        /// Created on the first read of RoleList and filled in the background, so it starts empty.
        /// </summary>
        private AddRangeObservableCollection<JalrotorRole> _roleList;

        /// <summary>
        /// Fixed id that HandleRoleRight looks for when deciding whether a role entry is already in
        /// the draft rights list.
        /// </summary>
        public static readonly Guid TempRoleId = new Guid("ba2a3312-da8d-4900-b3ea-e8f7c5276429");

        public static readonly Guid TempOuId = new Guid("2af2307f-0beb-44f7-9249-042522150167");

        public OrganisationUnitWizardModel(JalrotorEntityObjectType organisationUnitType)
        {
            // Only users and groups are accepted, because the later casts to the user or group
            // type depend on it.
            if (organisationUnitType != JalrotorEntityObjectType.EntityObjectTypeUser &&
                organisationUnitType != JalrotorEntityObjectType.EntityObjectTypeGroup)
                throw new ArgumentException(
                    "Invalid JalrotorEntityObjectType for CreateOrganisationUnitWizard, only JalrotorOrganisationUnit types allowed");

            CurrentDataRightTemplates = new AddRangeObservableCollection<DataRightTemplateBinding>();
            OrganisationUnitType = organisationUnitType;
            // Groups start with RightsChanged set, so Save always runs the rights step for a new
            // group even if the user never touches the rights page. Users only get it once rights
            // are loaded or templates are applied.
            if (OrganisationUnitType == JalrotorEntityObjectType.EntityObjectTypeGroup) RightsChanged = true;

            // Read once here. SaveUserAsync uses it to force the normal user type when light users
            // are not licensed.
            LicenseAllowsLightUsers = Session.OrganisationUnitHandler.LicenseAllowsLightClientUsers();
        }

        #region Method

        /// <summary>
        /// Reads a session option; any exception is traced and treated as "not allowed", so the
        /// caller always gets a plain bool.
        /// </summary>
        public bool UserCanAddTag()
        {
            try
            {
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag");
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", ex, PsrTraceCategories.Client,
                    EscalationLevels.VerboseMessage);
                return false;
            }
        }

        /// <summary>
        /// Builds the message from the resource heading for the failed step, adding ": " and
        /// ErrorText when ErrorText has content. For example, a failed role save with ErrorText "x"
        /// gives the role heading followed by ": x". Null means no error is set, or the error type
        /// has no case here.
        /// </summary>
        public string GetErrorText()
        {
            if (ErrorType != null)
                switch (ErrorType)
                {
                    case OrganisationUnitWizardErrorType.OrganisationUnitUser:
                        if (!string.IsNullOrEmpty(ErrorText))
                            return OrganisationUnitWizardViewResource.ErrorOrganisationUnitUser + ": " + ErrorText;
                        return OrganisationUnitWizardViewResource.ErrorOrganisationUnitUser;
                    case OrganisationUnitWizardErrorType.OrganisationUnitGroup:
                        if (!string.IsNullOrEmpty(ErrorText))
                            return OrganisationUnitWizardViewResource.ErrorOrganisationUnitGroup + ": " + ErrorText;
                        return OrganisationUnitWizardViewResource.ErrorOrganisationUnitGroup;
                    case OrganisationUnitWizardErrorType.OrganisationUnitParentBinding:
                        if (!string.IsNullOrEmpty(ErrorText))
                            return OrganisationUnitWizardViewResource.ErrorOrganisationUnitParentBinding + ": " +
                                   ErrorText;
                        return OrganisationUnitWizardViewResource.ErrorOrganisationUnitParentBinding;
                    case OrganisationUnitWizardErrorType.Role:
                        if (!string.IsNullOrEmpty(ErrorText))
                            return OrganisationUnitWizardViewResource.ErrorRole + ": " + ErrorText;
                        return OrganisationUnitWizardViewResource.ErrorRole;
                    case OrganisationUnitWizardErrorType.Rights:
                        if (!string.IsNullOrEmpty(ErrorText))
                            return OrganisationUnitWizardViewResource.ErrorRights + ": " + ErrorText;
                        return OrganisationUnitWizardViewResource.ErrorRights;
                    case OrganisationUnitWizardErrorType.Options:
                        if (!string.IsNullOrEmpty(ErrorText))
                            return OrganisationUnitWizardViewResource.ErrorOptions + ": " + ErrorText;
                        return OrganisationUnitWizardViewResource.ErrorOptions;
                }

            return null;
        }

        /// <summary>
        /// Delegates to the user or group model's static checks. The casts rely on OrganisationUnit
        /// matching OrganisationUnitType. For users the password and its confirmation are passed
        /// along with true.
        /// </summary>
        public void CheckOrganisationUnitPlausibility()
        {
            if (OrganisationUnitType == JalrotorEntityObjectType.EntityObjectTypeGroup)
                OrganisationUnitGroupModel.CheckGroupPlausibilities((JalrotorOrganisationUnitGroup) OrganisationUnit);
            if (OrganisationUnitType == JalrotorEntityObjectType.EntityObjectTypeUser)
                OrganisationUnitUserModel.CheckUserPlausibilities((JalrotorOrganisationUnitUser) OrganisationUnit, true,
                    Password, ConfirmPassword);
        }

        public void CheckRolePlausibility()
        {
            RoleModel.CheckRolePlausibilities(Role);
        }

        /// <summary>
        /// Binds a right on the unit being created. Through the static overload, RightAppend is
        /// dropped unless that unit is a group.
        /// </summary>
        public DataRightBinding CreateDataRightBinding(JalrotorData legitimate, Guid legitimateId,
            Rights rights = Rights.RightRead)
        {
            return CreateDataRightBinding(OrganisationUnit, legitimate, legitimateId, rights);
        }

        public DataRightTemplateBinding CreateDataRightTemplateBinding(JalrotorData legitimate,
            Rights rights = Rights.RightRead)
        {
            // A null legitimate gives LegitimateId Guid.Empty rather than throwing.
            return new DataRightTemplateBinding(new JalrotorDataRightTemplate
            {
                Data = OrganisationUnit,
                DataId = OrganisationUnit.Id,
                Legitimate = legitimate,
                LegitimateId = legitimate?.Id ?? Guid.Empty,
                Rights = rights
            });
        }


        /// <summary>
        /// A role counts only for groups and only once it has a non-blank name. For a user wizard
        /// this is always false, which sends HandleRoleRight down its removal branch.
        /// </summary>
        public bool RoleValid()
        {
            if (OrganisationUnitType == JalrotorEntityObjectType.EntityObjectTypeGroup)
                return !string.IsNullOrWhiteSpace(Role?.DataName());
            return false;
        }


        /// <summary>
        /// The method is async void, so callers cannot await it. Completion and failure are only
        /// signalled through saveFinished, ErrorType and ErrorText. Each step returns at its first
        /// failure, so later steps are not attempted, except that options are still saved after a
        /// rights failure.
        /// </summary>
        public async void Save(Action saveFinished)
        {
            // Ids are reset before the add calls. The units and role that the add calls return
            // replace these objects, and later steps use the returned ones.
            OrganisationUnit.Id = Guid.Empty;
            if (Role != null)
                Role.Id = Guid.Empty;
            try
            {
                if (OrganisationUnitType == JalrotorEntityObjectType.EntityObjectTypeUser)
                {
                    try
                    {
                        // Assigning through the property also runs CheckPlausi. A null result, for
                        // example when Session is null, skips the add event but does not stop the
                        // chain.
                        OrganisationUnit = await SaveUserAsync();


                        if (OrganisationUnit != null)
                            CurrentSession.Aggregators?.PublishAddEvent(SessionId, OrganisationUnit);
                    }
                    catch (Exception ex)
                    {
                        ErrorText = ExceptionHelper.GetExceptionText(ex);
                        ErrorType = OrganisationUnitWizardErrorType.OrganisationUnitUser;
                        saveFinished?.Invoke();
                        return;
                    }

                    // Memberships are saved only for users, and only when roles were picked. The
                    // unit must already be saved because its Id goes into each role's rights.
                    if (SelectedRoles != null && SelectedRoles.Count > 0)
                        try
                        {
                            await SaveMembershipsAsync();
                        }
                        catch (Exception ex)
                        {
                            ErrorText = ExceptionHelper.GetExceptionText(ex);
                            ErrorType = OrganisationUnitWizardErrorType.UserMemberships;
                            saveFinished?.Invoke();
                            return;
                        }
                }
                else if (OrganisationUnitType == JalrotorEntityObjectType.EntityObjectTypeGroup)
                {
                    try
                    {
                        OrganisationUnit = await SaveGroupAsync();

                        if (OrganisationUnit != null)
                            CurrentSession.Aggregators?.PublishAddEvent(SessionId, OrganisationUnit);
                    }
                    catch (Exception ex)
                    {
                        ErrorText = ExceptionHelper.GetExceptionText(ex);
                        ErrorType = OrganisationUnitWizardErrorType.OrganisationUnitGroup;
                        saveFinished?.Invoke();
                        return;
                    }
                }

                // The binding is only read back and published here. SaveUserAsync and
                // SaveGroupAsync already passed ParentId to the add calls.
                if (ParentId != Guid.Empty)
                {
                    try
                    {
                        var parentBinding = await GetParentBindingAsync();

                        if (parentBinding != null)
                            CurrentSession.Aggregators?.PublishAddEvent(SessionId, parentBinding);
                    }
                    catch (Exception ex)
                    {
                        ErrorText = ExceptionHelper.GetExceptionText(ex);
                        ErrorType = OrganisationUnitWizardErrorType.OrganisationUnitParentBinding;
                        saveFinished?.Invoke();
                        return;
                    }
                }

                // A role is created only when it has a non-blank name. Without a role, this step
                // is skipped silently.
                if (!string.IsNullOrWhiteSpace(Role?.DataName()))
                {
                    try
                    {
                        // Brings the draft rights list into line with the current Role before the
                        // role is saved. Null callbacks mean no search list is updated here.
                        HandleRoleRight(null, null);
                        // The returned role replaces Role, so SaveRights later binds the role's
                        // right with this returned Id.
                        Role = await SaveRoleAsync();
                        CurrentSession.Aggregators?.PublishAddEvent(SessionId, Role);
                    }
                    catch (Exception ex)
                    {
                        ErrorText = ExceptionHelper.GetExceptionText(ex);
                        ErrorType = OrganisationUnitWizardErrorType.Role;
                        saveFinished?.Invoke();
                        return;
                    }
                }

                // Options are saved after the rights step. SaveRights calls this whether or not it
                // succeeds, so saveFinished is invoked even if rights fail.
                void saveAdditionalsFinished()
                {
                    if (OptionsListsModel != null && OptionsChanged)
                        SaveOptions();
                    saveFinished?.Invoke();
                }


                // Without a RightsModel or any change to the rights, the rights step is skipped
                // and options and completion run at once.
                if (RightsModel != null && RightsChanged)
                    SaveRights(saveAdditionalsFinished);
                else
                    saveAdditionalsFinished();
            }
            catch (Exception ex)
            {
                // Only exceptions outside the per-step handlers reach here. They are traced, and
                // saveFinished is not invoked on this path.
                PsrTrace.ReportMessage(null, "OrganisationUnitWizardModel->Save->", ex, PsrTraceCategories.Client,
                    EscalationLevels.VerboseMessage);
            }
        }


        /// <summary>
        /// An empty or missing template group gives an empty list. Otherwise the hierarchy
        /// templates are fetched, entries whose legitimate is the session user are dropped (that
        /// user is added separately), and the rest are sorted by the legitimate's type name in
        /// descending order, then by data name.
        /// </summary>
        public List<DataRightTemplateBinding> LoadDataRightTemplates(Guid ouId, JalrotorEntityObjectType type, Guid targetId,
            Guid? templateGroupId
        )
        {
            if (!templateGroupId.HasValue || templateGroupId == Guid.Empty)
                return new List<DataRightTemplateBinding>();
            return Session.TemplateHandler.GetHierarchyDataRightTemplate(ouId, type, targetId, (Guid) templateGroupId)
                .Where(t => t.LegitimateId != CurrentSession.User.Id).Select(t => new DataRightTemplateBinding(t))
                .OrderByDescending(drt => drt.Legitimate?.GetType().ToString()).ThenBy(drt => drt?.DataName)
                .ToList();
        }

        /// <summary>
        /// Merges templates into the draft rights without overwriting. For a template whose
        /// legitimate already has an entry, the existing one wins. A template whose legitimate id
        /// is set but whose object was not loaded is skipped.
        /// </summary>
        public void AddTemplatesToDataRight(List<DataRightTemplateBinding> templates)
        {
            if (templates == null || templates.Count == 0 || RightsModel == null)
                return;
            foreach (var template in templates)
            {
                var existing = RightsModel.DataRights.FirstOrDefault(i =>
                    i.DataRight.LegitimateId == template.DataRightTemplate.LegitimateId);
                if (existing != null)
                    continue;
                if (template.Legitimate == null && template.LegitimateId != Guid.Empty)
                    continue;
                var newDataRight = CreateDataRightBinding(template.Legitimate, template.LegitimateId,
                    template.DataRightTemplate.Rights);
                // Templates that grant read also include the data right key on the new entry.
                newDataRight.IncludeDataRightKey = template.DataRightTemplate.Rights.HasFlag(Rights.RightRead);
                RightsModel.DataRights.Add(newDataRight);
            }

            // Set whenever the merge runs, even if every template was skipped, so Save will push
            // the rights.
            RightsChanged = true;
        }


        /// <summary>
        /// Rebuilds the draft rights list from scratch. After clearing it, the session user is
        /// added, so each early return below still leaves that entry in place.
        /// </summary>
        public void LoadRightsForParentOrganisationUnit()
        {
            if (RightsModel == null)
                return;

            RightsModel.DataRights?.Clear();
            AddCurrentUserToDataRights();
            // Without a parent there is nothing to inherit. The list keeps only the session user's
            // entry, and RightsChanged is left as it was.
            if (ParentId == Guid.Empty)
            {
                if (RightsModel.DataRights != null &&
                    RightsModel.DataRights.All(x => x.LegitimateId != CurrentSession.User.Id))
                {
                    DataRightBinding userRight = CreateDataRightBinding(OrganisationUnit, CurrentSession.User,
                        CurrentSession.User.Id, DataRightTemplateBinding.AllRights | Rights.RightAppend);
                    userRight.IncludeDataRightKey = true;
                    RightsModel?.DataRights?.Add(userRight);
                }

                return;
            }

            // The user's inheritance option decides what is copied. If it is missing or set to
            // none, nothing is inherited.
            var optionInheritanceMode =
                Session.OptionHandler.GetOption("OrganisationUnitInheritance", CurrentSession.User)
                    as MtoOptionList;

            if (optionInheritanceMode == null ||
                optionInheritanceMode.ValueSelectedItem ==
                OptionListDefaults.OrganisationUnitInheritanceMode.OrganisationUnitInheritanceModeNone.ToString())
                return;

            // In group mode, nothing is inherited when the parent is the session user.
            if (optionInheritanceMode.ValueSelectedItem ==
                OptionListDefaults.OrganisationUnitInheritanceMode.OrganisationUnitInheritanceModeGroup.ToString() &&
                ParentId == CurrentSession.User.Id)
                return;

            var rightsOfParent = Session?.RightHandler.GetLegitimateDataRights(ParentId)?.ToList();

            if (rightsOfParent == null || !rightsOfParent.Any())
                return;
            // Server key rights of the parent are never copied. A legitimate that already has an
            // entry is skipped, and each copied right keeps its rights, minus append for non-group
            // units.
            foreach (var right in rightsOfParent.Where(r => !(r.Legitimate is JalrotorServerKey)))
            {
                var existingItem = RightsModel.DataRights?.FirstOrDefault(i => i.DataRight.LegitimateId == right.LegitimateId);
                if (existingItem != null)
                    continue;
                var newRightBinding = CreateDataRightBinding(right.Legitimate, right.LegitimateId, right.Rights);
                // Copied rights that include read also include the data right key.
                newRightBinding.IncludeDataRightKey = right.Rights.HasFlag(Rights.RightRead);
                RightsModel.DataRights?.Add(newRightBinding);
            }

            if (RightsModel.DataRights != null &&
                RightsModel.DataRights.All(x => x.LegitimateId != CurrentSession.User.Id))
            {
                DataRightBinding userRight = CreateDataRightBinding(OrganisationUnit, CurrentSession.User,
                    CurrentSession.User.Id, DataRightTemplateBinding.AllRights | Rights.RightAppend);
                userRight.IncludeDataRightKey = true;
                RightsModel?.DataRights?.Add(userRight);
            }

            RightsChanged = true;
        }

        /// <summary>
        /// Keeps the role's entry in the draft rights list in step with Role. For a valid group
        /// role, an entry under TempRoleId is swapped for a fresh binding to Role with the same id
        /// and rights. With no such entry, addRoleToSearch runs and a read entry for Role is added
        /// unless RoleRemoved is set. For an invalid role, a TempRoleId entry is removed and
        /// removeRoleFromSearch runs.
        /// </summary>
        public void HandleRoleRight(Action addRoleToSearch, Action removeRoleFromSearch)
        {
            if (Role == null)
                return;

            if (RoleValid())
            {
                var existingRoleRight =
                    RightsModel.DataRights.FirstOrDefault(r => r.Legitimate != null && r.DataRight.LegitimateId == TempRoleId);

                if (existingRoleRight != null)
                {
                    var roleIndex = RightsModel.DataRights.IndexOf(existingRoleRight);
                    RightsModel.DataRights[roleIndex] = CreateDataRightBinding(Role, existingRoleRight.DataRight.LegitimateId,
                        existingRoleRight.DataRight.Rights);
                }
                else
                {
                    addRoleToSearch?.Invoke();
                    if(!RoleRemoved)
                        RightsModel.DataRights.Add(CreateDataRightBinding(Role, Role.Id));
                }
            }
            else
            {
                var existingRoleRight =
                    RightsModel.DataRights.FirstOrDefault(r => r.Legitimate != null && r.DataRight.LegitimateId == TempRoleId);
                if (existingRoleRight != null)
                {
                    var roleIndex = RightsModel.DataRights.IndexOf(existingRoleRight);
                    RightsModel.DataRights.RemoveAt(roleIndex);
                    removeRoleFromSearch?.Invoke();
                }
            }
        }

        /// <summary>
        /// Adds the session user with all rights plus append only if no entry for that user exists.
        /// The entry includes the key and is locked against editing. Append is kept only when the
        /// unit is a group, because of the static CreateDataRightBinding.
        /// </summary>
        public void AddCurrentUserToDataRights()
        {
            if (RightsModel.DataRights != null &&
                RightsModel.DataRights.All(x => x.LegitimateId != CurrentSession.User.Id))
            {
                DataRightBinding userRight = CreateDataRightBinding(OrganisationUnit, CurrentSession.User,
                    CurrentSession.User.Id, DataRightTemplateBinding.AllRights | Rights.RightAppend);
                userRight.IncludeDataRightKey = true;
                userRight.AllowUserManipulation = false;
                RightsModel?.DataRights?.Add(userRight);
            }
        }

        /// <summary>
        /// Despite its name, this returns at once. It fills _roleList later with the roles the
        /// session user can read. The continuation is posted to the calling synchronization
        /// context, so the first RoleList read must happen on a thread that has one, such as the UI
        /// thread; TaskScheduler.FromCurrentSynchronizationContext throws otherwise.
        /// </summary>
        private void LoadAllRolesAsync()
        {
            _roleList = new AddRangeObservableCollection<JalrotorRole>();

            var filter = new ListFilter
            {
                FilterGroups = new List<ListFilterGroup>()
            };

            var listFilterGroup = new ListFilterGroupRight();

            var groupFilterData = new ListFilterObjectRight
            {
                FilterActive = true,
                LegitimateId = CurrentSession.User.Id,
                Right = Rights.RightRead
            };

            listFilterGroup.RightFilters =
                new List<ListFilterObjectRight>() {groupFilterData};

            filter.FilterGroups.Add(listFilterGroup);

            Task.Run(() => Session?.RoleHandler.GetRoleList(filter)).ContinueWith(t =>
            {
                if (t.Result == null)
                    return;

                _roleList.AddRange(t.Result);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }


        /// <summary>
        /// Every data right built in this model goes through here. RightAppend is removed unless
        /// the data is a group. For example, a request for AllRights | RightAppend on a new user
        /// yields AllRights without append.
        /// </summary>
        private static DataRightBinding CreateDataRightBinding(JalrotorData data, JalrotorData legitimate, Guid legitimateId,
            Rights rights = Rights.RightRead, bool includeDataRightKey = false)
        {
            var dataRight = new JalrotorDataRight
            {
                Data = data,
                DataId = data.Id,
                Legitimate = legitimate,
                LegitimateId = legitimateId,
                Rights = rights
            };
            if (!(data is JalrotorOrganisationUnitGroup))
                dataRight.Rights &= ~Rights.RightAppend;
            return new DataRightBinding(dataRight){ IncludeDataRightKey = includeDataRightKey };
        }

        /// <summary>
        /// For each picked role, the role's current rights are reread and saved back with two
        /// additions. The session user goes in front with all rights except append, and the new
        /// unit goes last with read plus the key. The work runs on a pool thread, and each role's
        /// handler is disposed after its save.
        /// </summary>
        private Task SaveMembershipsAsync()
        {
            return Task.Run(() =>
            {
                foreach (var role in SelectedRoles)
                {
                    using (var roleHandler = new GenericRightHandler(SessionId, role))
                    {
                        // A role whose rights come back null is skipped and gets no membership
                        // entry.
                        var roles = Session?.RightHandler.GetLegitimateDataRights(role.Id)
                            .ToList();
                        if (roles == null)
                            continue;

                        var users = roles.Select(right => new DataRightBinding(right)).ToList();

                        var newUserRight = CreateDataRightBinding(role, CurrentSession.User, CurrentSession.User.Id,
                            (DataRightTemplateBinding.AllRights | Rights.RightAppend) & ~Rights.RightAppend);
                        newUserRight.IncludeDataRightKey = true;
                        users.Insert(0, newUserRight);
                        users.Add(CreateDataRightBinding(role, OrganisationUnit, OrganisationUnit.Id, Rights.RightRead,
                            true));
                        roleHandler.ChangesFromDataRightBindings(users);
                        roleHandler.SaveRights(null);
                    }
                }
            });
        }

        private Task<JalrotorOrganisationUnitUser> SaveUserAsync()
        {
            // Last login and password change dates earlier than the file-time epoch are replaced
            // with now, so the add call never receives them. The user type is forced to normal
            // when the license has no light users.
            var newUser = (JalrotorOrganisationUnitUser) OrganisationUnit;
            if (newUser.LastLogin != null &&
                newUser.LastLogin < DateTime.FromFileTime(0))
                newUser.LastLogin = DateTime.Now;

            if (newUser.LastPasswordChange < DateTime.FromFileTime(0))
                newUser.LastPasswordChange = DateTime.Now;

            if (!LicenseAllowsLightUsers)
            {
                newUser.UserType = JalrotorOrganisationUnitUserType.NormalUser;
            }

            // A null Session yields a null user instead of an exception.
            return Task.Run(() => Session?.OrganisationUnitHandler
                .AddOrganisationUnitUser(newUser, Password, ParentId));
        }

        private Task<JalrotorOrganisationUnitGroup> SaveGroupAsync()
        {
            return Task.Run(() => Session?.OrganisationUnitHandler
                .AddOrganisationUnitGroup(OrganisationUnit as JalrotorOrganisationUnitGroup, ParentId));
        }

        /// <summary>
        /// Relies on OrganisationUnit already being the unit returned by the add call, so its Id
        /// matches the binding created under the parent.
        /// </summary>
        private Task<JalrotorDataBinding> GetParentBindingAsync()
        {
            return Task.Run(() =>
            {
                var bindings = Session.DataBindingHandler.GetDataBindingByParent(ParentId);

                return bindings?.FirstOrDefault(b => b.DataId == OrganisationUnit.Id);
            });
        }

        private Task<JalrotorRole> SaveRoleAsync()
        {
            return Task.Run(() => Session?.RoleHandler.AddRole(Role));
        }

        /// <summary>
        /// Adjusts the draft list before saving. The session user's entry is added at the front if
        /// missing and always includes the key. A new user gets a read and write right on itself at
        /// the very front. A role entry matched by name is rebound to the saved Role so it carries
        /// the returned Id.
        /// </summary>
        private void SaveRights(Action finished)
        {
            try
            {
                var userRight =
                    RightsModel.DataRights.FirstOrDefault(r =>
                        r.DataRight.LegitimateId == CurrentSession.User.Id);

                if (userRight == null)
                {
                    userRight = CreateDataRightBinding(CurrentSession.User, CurrentSession.User.Id,
                        DataRightTemplateBinding.AllRights | Rights.RightAppend);
                    RightsModel.DataRights.Insert(0, userRight);
                }

                userRight.IncludeDataRightKey = true;

                if (OrganisationUnit is JalrotorOrganisationUnitUser)
                {
                    var ownUserRight = CreateDataRightBinding(OrganisationUnit, OrganisationUnit.Id, Rights.RightRead |
                                                                                                     Rights.RightWrite);
                    ownUserRight.IncludeDataRightKey = true;
                    RightsModel.DataRights.Insert(0, ownUserRight);
                }

                if (Role != null &&
                    RightsModel.DataRights.FirstOrDefault(r => r.Legitimate != null &&
                                                               r.Legitimate.DataName() == Role.DataName()) is
                        DataRightBinding roleRight)
                {
                    var roleIndex = RightsModel.DataRights.IndexOf(roleRight);
                    if (roleIndex != -1)
                        RightsModel.DataRights[roleIndex] = CreateDataRightBinding(Role, Role.Id,
                            RightsModel.DataRights[roleIndex].DataRight.Rights);
                }

                // The rights are bound to the saved unit just before RightsModel writes them.
                RightsModel.Data = OrganisationUnit;
                RightsModel.SaveRights(null, true);
            }
            catch (Exception ex)
            {
                // A failure is recorded but not rethrown, so the options step still runs
                // afterwards and may overwrite ErrorType and ErrorText.
                ErrorType = OrganisationUnitWizardErrorType.Rights;
                ErrorText = ExceptionHelper.GetExceptionText(ex);
            }

            // Invoked once, after the try, so a fault in the callback is not taken for a rights
            // fault and the callback does not run twice.
            finished?.Invoke();
        }


        /// <summary>
        /// Options are attached to the saved unit and then written. A failure is recorded in
        /// ErrorType and ErrorText and replaces any earlier rights error.
        /// </summary>
        private void SaveOptions()
        {
            try
            {
                this.OptionsListsModel.ChangeData(OrganisationUnit);
                this.OptionsListsModel.Save();
            }
            catch (Exception ex)
            {
                ErrorType = OrganisationUnitWizardErrorType.Options;
                ErrorText = ExceptionHelper.GetExceptionText(ex);
            }
        }

        /// <summary>
        /// Recomputes all validation errors. For a user, blank last and user names, names over 50
        /// characters and an invalid mail are flagged, and the method returns there. For a group, a
        /// blank name or a name over 256 characters is flagged, then the role checks run: a role
        /// name over 256 characters, or a description without a name.
        /// </summary>
        private void CheckPlausi()
        {
            ClearErrorsForAllProperties();
            if (OrganisationUnit is JalrotorOrganisationUnitUser)
            {
                AddError(GetErrorForNullOrWhitespace(LastName), nameof(LastName));
                AddError(GetErrorForNullOrWhitespace(UserName), nameof(UserName));
                AddError(GetErrorForValueExceeds50Chars(FirstName), nameof(FirstName));
                AddError(GetErrorForValueExceeds50Chars(LastName), nameof(LastName));
                AddError(GetErrorForValueExceeds50Chars(UserName), nameof(UserName));
                AddError(GetErrorForInvalidMailAddress(Mail, true), nameof(Mail));
                return;
            }
            else if (OrganisationUnit is JalrotorOrganisationUnitGroup)
            {
                AddError(GetErrorForNullOrWhitespace(GroupName), nameof(GroupName));
                AddError(GetErrorForValueIsTooLong(GroupName, 256), nameof(GroupName));
            }

            AddError(GetErrorForValueIsTooLong(RoleName, 256), nameof(RoleName));
            
            if(String.IsNullOrWhiteSpace(RoleName) && !String.IsNullOrWhiteSpace(RoleDescription))
                AddError(ExceptionResource.ClientPlausiStringEmpty, nameof(RoleName));

            OnPropertyChanged("");
        }

        #endregion

        #region Property

        public JalrotorEntityObjectType OrganisationUnitType { get; }

        /// <summary>
        /// Replacing the unit revalidates at once, so the wizard's error state follows the new
        /// object.
        /// </summary>
        public JalrotorOrganisationUnit OrganisationUnit
        {
            get => _organisationUnit;
            set
            {
                _organisationUnit = value;
                OnPropertyChanged(nameof(OrganisationUnit));
                CheckPlausi();
            }
        }

        public JalrotorOrganisationUnitUserType UserType
        {
            // A group has no user type, so the getter falls back to NormalUser and the setter does
            // nothing.
            get => (OrganisationUnit as JalrotorOrganisationUnitUser)?.UserType ?? JalrotorOrganisationUnitUserType.NormalUser;

            set
            {
                if (!(OrganisationUnit is JalrotorOrganisationUnitUser user))
                    return;

                user.UserType = value;
                OnPropertyChanged(nameof(UserType));
            }
        }

        /// <summary>
        /// Setting true puts ValidTimeStamp one day in the past; setting false clears it. The
        /// getter reads the unit, so the setter does not raise its own notification and depends on
        /// ValidTimeStamp raising one for IsDeactivated.
        /// </summary>
        public bool IsDeactivated
        {
            get => OrganisationUnit.IsDeactivated;
            set
            {
                if (value)
                    ValidTimeStamp = DateTime.Now.AddDays(-1);
                else
                    ValidTimeStamp = null;
            }
        }

        public DateTime? ValidTimeStamp
        {
            get => OrganisationUnit.ValidTimeStamp;
            set
            {
                OrganisationUnit.ValidTimeStamp = value;
                OnPropertyChanged(nameof(ValidTimeStamp));
                OnPropertyChanged(nameof(IsDeactivated));
            }
        }

        /// <summary>
        /// The name setters below ignore writes when the unit is of the other kind. Each write
        /// revalidates through CheckPlausi before raising its own notification.
        /// </summary>
        public string GroupName
        {
            get => (OrganisationUnit as JalrotorOrganisationUnitGroup)?.GroupName;
            set
            {
                if (!(OrganisationUnit is JalrotorOrganisationUnitGroup group))
                    return;

                group.GroupName = value;
                CheckPlausi();
                OnPropertyChanged(nameof(GroupName));
            }
        }

        public string UserName
        {
            get => (OrganisationUnit as JalrotorOrganisationUnitUser)?.UserName;
            set
            {
                if (!(OrganisationUnit is JalrotorOrganisationUnitUser user))
                    return;

                user.UserName = value;
                CheckPlausi();
                OnPropertyChanged(nameof(UserName));
            }
        }

        public string FirstName
        {
            get => (OrganisationUnit as JalrotorOrganisationUnitUser)?.FirstName;
            set
            {
                if (!(OrganisationUnit is JalrotorOrganisationUnitUser user))
                    return;

                user.FirstName = value;
                CheckPlausi();
                OnPropertyChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get => (OrganisationUnit as JalrotorOrganisationUnitUser)?.LastName;
            set
            {
                if (!(OrganisationUnit is JalrotorOrganisationUnitUser user))
                    return;

                user.LastName = value;
                CheckPlausi();
                OnPropertyChanged(nameof(LastName));
            }
        }

        public string Mail
        {
            get => (OrganisationUnit as JalrotorOrganisationUnitUser)?.Mail;
            set
            {
                if (!(OrganisationUnit is JalrotorOrganisationUnitUser user))
                    return;
                user.Mail = value;
                CheckPlausi();
                OnPropertyChanged(nameof(Mail));
            }
        }

        public Guid ParentId
        {
            get => _parentId;
            set
            {
                _parentId = value;
                OnPropertyChanged(nameof(ParentId));
            }
        }

        public JalrotorRole Role
        {
            get => _role;
            set
            {
                _role = value;
                OnPropertyChanged(nameof(Role));
            }
        }

        /// <summary>
        /// Without a Role, writes to the name and description are dropped and no validation runs.
        /// </summary>
        public string RoleName
        {
            get => _role?.RoleName;
            set
            {
                if (_role == null)
                    return;
                _role.RoleName = value;
                CheckPlausi();
                OnPropertyChanged(nameof(RoleName));
            }
        }

        public string RoleDescription
        {
            get => _role?.RoleDescription;
            set
            {
                if (_role == null)
                    return;
                _role.RoleDescription = value;
                CheckPlausi();
                OnPropertyChanged(nameof(RoleDescription));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                _confirmPassword = value;
                OnPropertyChanged(nameof(ConfirmPassword));
            }
        }

        public int PasswordQuality
        {
            get => _passwordQuality;
            set
            {
                _passwordQuality = value;
                OnPropertyChanged(nameof(PasswordQuality));
            }
        }

        public int ConfirmPasswordQuality
        {
            get => _confirmPasswordQuality;
            set
            {
                _confirmPasswordQuality = value;
                OnPropertyChanged(nameof(ConfirmPasswordQuality));
            }
        }

        public bool RightTemplateChanged { get; set; }
        public bool RightsChanged { get; set; }
        public bool OptionsChanged { get; set; }

        public DataRightModel RightsModel { get; set; }
        public OptionsListModel OptionsListsModel { get; set; }

        public OrganisationUnitWizardErrorType? ErrorType { get; set; }
        public string ErrorText { get; set; }

        /// <summary>
        /// The first read starts the background load and returns the still-empty collection. Later
        /// reads return the same instance as it fills.
        /// </summary>
        public AddRangeObservableCollection<JalrotorRole> RoleList
        {
            get
            {
                if (_roleList == null)
                    LoadAllRolesAsync();
                return _roleList;
            }
        }

        public IList<JalrotorRole> SelectedRoles { get; set; }

        public AddRangeObservableCollection<DataRightTemplateBinding> CurrentDataRightTemplates { get; }

        private TemplateGroupBinding _selectedTemplateGroup;

        /// <summary>
        /// Each assignment rebuilds the draft rights from the chosen group. The rebuild runs after
        /// SetProperty, even when the value did not change.
        /// </summary>
        public TemplateGroupBinding SelectedTemplateGroup
        {
            get => _selectedTemplateGroup;
            set
            {
                SetProperty(ref _selectedTemplateGroup, value);
                SelectedTemplateGroupChanged();
            }
        }

        public bool CanChangePresetUserRight { get; set; }

        private bool _licenseAllowsLightUsers;

        public bool LicenseAllowsLightUsers
        {
            get => _licenseAllowsLightUsers;
            set
            {
                SetProperty(ref _licenseAllowsLightUsers, value);
            }
        }

        private bool _roleRemoved = false;

        public bool RoleRemoved
        {
            get => _roleRemoved;
            set
            {
                SetProperty(ref _roleRemoved, value);
            }
        }

        #endregion

        /// <summary>
        /// Clears the draft rights. With no group chosen, the list stays empty; otherwise the
        /// session user is added and the group's templates are merged in. ParentId is passed as
        /// both the unit and the target of the template lookup. Errors are only traced, and the
        /// list then keeps just the session user.
        /// </summary>
        private async void SelectedTemplateGroupChanged()
        {
            if (RightsModel == null)
                return;
            
            RightsModel.DataRights?.Clear();
            if (SelectedTemplateGroup == null) 
                return;
            
            AddCurrentUserToDataRights();
            try
            {
                var templates = await LoadAsync(() =>
                    LoadDataRightTemplates(ParentId, OrganisationUnitType, ParentId, SelectedTemplateGroup?.Id));
                AddTemplatesToDataRight(templates);
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "OrganisationUnitWizardModel->SelectedTemplateGroupChanged: ", ex,
                    PsrTraceCategories.Client,
                    EscalationLevels.VerboseMessage);
            }
        }
    }
}
