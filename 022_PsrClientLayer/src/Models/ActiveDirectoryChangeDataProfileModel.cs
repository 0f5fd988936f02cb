/*
 * Changes which Active Directory profile an organisation unit or role belongs to, then reloads the
 * object and publishes an edit event for it. Both public overloads check their arguments, require
 * the object to already carry an Active Directory profile id, and delegate to ChangeProfile.
 * ChangeProfile checks rights on the data and on both profiles, then picks the server calls by
 * whether the current and new profiles are in master key mode. When an object moves from a
 * non-master-key profile into a master-key one, it also adds a master key data right and may
 * remove the signed-in user's own rights through
 * RemoveDataRightOfCurrentUserIfNotEqualToMasterKeyUserOrAdditionalLegitimate. The organisation
 * unit overload runs synchronously, while the role overload runs its work through LoadAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PrisaRio;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class ActiveDirectoryChangeDataProfileModel : PsrModelBase
    {
        public void ChangeActiveDirectoryProfile(JalrotorOrganisationUnit organisationUnit, JalrotorActiveDirectoryProfile activeDirectoryProfile)
        {
            if (organisationUnit == null)
            {
                throw new ArgumentNullException(nameof(organisationUnit));
            }
            if (activeDirectoryProfile == null)
            {
                throw new ArgumentNullException(nameof(activeDirectoryProfile));
            }
            // An object without ActiveDirectoryProfileId is not backed by Active Directory, so it
            // is rejected before any server call is made.
            if (organisationUnit.ActiveDirectoryProfileId == null)
            {
                throw new JalrotorException("The organisationUnit must be from Active Directory!", JalrotorExceptionCode.IdNotValid);
            }
            // ChangeProfile can return without error and without changing anything when the
            // session has no profile list; the reload and the event below still happen in that
            // case.
            ChangeProfile(organisationUnit, organisationUnit.ActiveDirectoryProfileId.Value, activeDirectoryProfile);
            // The unit is re-read so that the published event carries the state after the change.
            // Units that are neither a group nor a user keep the instance that was passed in.
            if (organisationUnit is JalrotorOrganisationUnitGroup)
            {
                organisationUnit = Session?.OrganisationUnitHandler.GetOrganisationUnitGroup(organisationUnit.Id);
            }
            else if(organisationUnit is JalrotorOrganisationUnitUser)
            {
                organisationUnit = Session?.OrganisationUnitHandler.GetOrganisationUnitUser(organisationUnit.Id);
            }
            // Only the event is raised on the UI thread; the profile change above has already run
            // on the calling thread.
            PsrBindableBase.RunOnUiThread(() =>
            {
                CurrentSession.Aggregators.PublishEditEvent(SessionId, organisationUnit);
            });
        }

        public Task ChangeActiveDirectoryProfile(JalrotorRole role, JalrotorActiveDirectoryProfile activeDirectoryProfile)
        {
            if (role is null)
            {
                throw new ArgumentNullException(nameof(role));
            }
            if (activeDirectoryProfile is null)
            {
                throw new ArgumentNullException(nameof(activeDirectoryProfile));
            }
            if (role.ActiveDirectoryProfileId is null)
            {
                throw new JalrotorException("The role must be from Active Directory!", JalrotorExceptionCode.IdNotValid);
            }
            // The first delegate does the change and the reload and returns true. The second
            // delegate publishes the event. Both lambdas capture the same role variable, so the
            // reassignment in the first delegate is the role that gets published.
            return LoadAsync(() =>
            {
                ChangeProfile(role, role.ActiveDirectoryProfileId.Value, activeDirectoryProfile);
                role = Session?.RoleHandler.GetRole(role.Id);
                return true;
            }, () =>
            {
                CurrentSession.Aggregators.PublishEditEvent(SessionId, role);
            }, null);
        }

        /// <summary>
        /// Returns early unless the new profile is in master key mode and a user is signed in. It
        /// also returns early if that user is the profile's master key user, or is listed among the
        /// additional legitimates with the user entity type. Otherwise the user's own rights on the
        /// data are removed.
        /// </summary>
        private void RemoveDataRightOfCurrentUserIfNotEqualToMasterKeyUserOrAdditionalLegitimate(JalrotorData data, JalrotorActiveDirectoryProfile newActiveDirectoryProfile)
        {
            var signedInUserId = CurrentSession.User?.Id;
            Rights rights;
            if (!newActiveDirectoryProfile.MasterKeyModus || signedInUserId == null || newActiveDirectoryProfile.MasterKeyUserId == signedInUserId)
            {
                return;
            }
            if (newActiveDirectoryProfile.MasterKeyAdditionalLegitimates != null && (newActiveDirectoryProfile.MasterKeyAdditionalLegitimates.Any(l => l.DataId == signedInUserId && l.EntityObjectType == AlleRo.JalrotorEntityObjectType.EntityObjectTypeUser)))
            {
                return;
            }
            // Groups lose RightAppend in addition to AllRights. For a user or a role, only
            // AllRights is removed.
            rights = data is JalrotorOrganisationUnitGroup ? DataRightModel.AllRights | Rights.RightAppend : DataRightModel.AllRights;
            Session.RightHandler.RemoveLegitimateDataRight(data.Id, CurrentSession.User.Id, rights);
        }

        /// <summary>
        /// Checks run in a fixed order before anything changes: identical profiles, the profile
        /// list, the master key user, RightRight on the data, whether the current profile exists,
        /// then RightRight on the current profile and on the new profile.
        /// </summary>
        private void ChangeProfile(JalrotorData data, Guid currentProfileId, JalrotorActiveDirectoryProfile newProfile)
        {
            if (currentProfileId == newProfile.Id)
            {
                throw new JalrotorException("The new Profile is equal to the current Profile!", JalrotorExceptionCode.AdChangeProfileIdenticalProfile);
            }
            // When no profile list exists for this session, the method returns silently and
            // nothing is changed.
            var profilesList = SingletonActiveDirectoryProfilesList.GetInstance(SessionId);
            if (profilesList == null)
            {
                return;
            }
            // A master-key profile needs a master key user. The check runs before any rights
            // check.
            if (newProfile.MasterKeyModus)
            {
                if (newProfile.MasterKeyUserId == null)
                {
                    throw new JalrotorException("The new Profile is in master key mode but has no master key user configured!", JalrotorExceptionCode.SaveIsNotPossible);
                }
            }
            // The session must hold RightRight on the data object itself. Rights on the profiles
            // are checked separately below.
            if (Session.RightHandler.GetCurrentSessionDataRight(data.Id, Rights.RightRight) == null)
            {
                throw new JalrotorExceptionRight("ChangeProfile: Insufficient right", JalrotorExceptionCode.InsufficientRights);
            }
            // The current profile is looked up only in the session's cached list. A miss means the
            // profile is either not visible to this session or does not exist.
            profilesList.ActiveDirectoryProfiles.TryGetValue(currentProfileId, out var currentProfile);
            if (currentProfile is null)
            {
                throw new JalrotorException("Insufficient rights or profile does not exists!", JalrotorExceptionCode.AdProfileNotFound);
            }
            if (!currentProfile.CheckRights(SessionId, Rights.RightRight))
            {
                throw new JalrotorException("Insufficient rights to the current profile of '" + data.DataName() + "'.", JalrotorExceptionCode.AdChangeProfileInsufficientRightsCurrentProfile);
            }
            if (!newProfile.CheckRights(SessionId, Rights.RightRight))
            {
                throw new JalrotorException("Insufficient rights to the new profile of '" + data.DataName() + "'.", JalrotorExceptionCode.AdChangeProfileInsufficientRightsNewProfile);
            }

            // There are four transitions: master key to master key, master key to end-to-end,
            // end-to-end to master key, and end-to-end to end-to-end. Only the end-to-end to
            // master key transition touches server keys and data rights on the client side.
            if (currentProfile.MasterKeyModus)
            {
                if (newProfile.MasterKeyModus)
                {
                    if (newProfile.ServerKeyId == null)
                    {
                        throw new JalrotorException("The new profile is corrupt, it is a MasterKey-profile without ServerKeyId!", JalrotorExceptionCode.AdChangeProfileCorruptProfile);
                    }
                    // Master key to master key is a single server call once the new profile is
                    // known to have a ServerKeyId.
                    Session.ActiveDirectoryHandler.ChangeActiveDirectoryDatasMasterKeyProfile(data.Id, newProfile.Id);
                }
                else
                {
                    // Master key to end-to-end validates the current profile's ServerKeyId, not
                    // the new profile's.
                    if (currentProfile.ServerKeyId == null)
                    {
                        throw new JalrotorException("The current profile is corrupt, it is a MasterKey-profile without ServerKeyId!", JalrotorExceptionCode.AdChangeProfileCorruptProfile);
                    }
                    Session.ActiveDirectoryHandler.ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(data.Id, newProfile.Id);
                }
            }
            else
            {
                if (newProfile.MasterKeyModus)
                {
                    if (newProfile.ServerKeyId == null)
                    {
                        throw new JalrotorException("The new profile is corrupt, it is a MasterKey-profile without ServerKeyId!", JalrotorExceptionCode.AdChangeProfileCorruptProfile);
                    }
                    // The server key of the new profile must resolve before any change is made. A
                    // missing key aborts the change with no side effects.
                    var serverKey = Session.ServerKeyHandler.GetServerKey(newProfile.ServerKeyId.Value);
                    if (serverKey == null)
                    {
                        throw new JalrotorException("ServerKey missing!", JalrotorExceptionCode.KeyException);
                    }
                    // The order is: grant the master key right, update the object's profile,
                    // possibly strip the signed-in user's rights, then legitimate the master key
                    // user and the additional legitimates. The data types are tested in the order
                    // user, group, role; any other type gets only the master key right.
                    Session.ServerKeyHandler.AddDataRightForMasterKey(data, serverKey); //add additional right
                    if (data is JalrotorOrganisationUnitUser users)
                    {
                        // The flag is cleared on the instance before that instance is passed to
                        // the profile update.
                        users.HasToChangePasswordOnNextLogin = false;
                        Session.OrganisationUnitHandler.UpdateActiveDirectoryOrganisationUnitProfile(users, newProfile);
                        RemoveDataRightOfCurrentUserIfNotEqualToMasterKeyUserOrAdditionalLegitimate(data, newProfile);
                        Session.ActiveDirectoryHandler.LegitimateProfileMasterKeyUserAndAdditionalLegitimates(data.Id);
                    }
                    else if (data is JalrotorOrganisationUnitGroup groups)
                    {
                        Session.OrganisationUnitHandler.UpdateActiveDirectoryOrganisationUnitProfile(groups, newProfile);
                        RemoveDataRightOfCurrentUserIfNotEqualToMasterKeyUserOrAdditionalLegitimate(data, newProfile);
                        Session.ActiveDirectoryHandler.LegitimateProfileMasterKeyUserAndAdditionalLegitimates(data.Id);
                    }
                    else if (data is JalrotorRole roles)
                    {
                        Session.RoleHandler.UpdateActiveDirectoryRoleProfile(roles, newProfile);
                        RemoveDataRightOfCurrentUserIfNotEqualToMasterKeyUserOrAdditionalLegitimate(data, newProfile);
                        Session.ActiveDirectoryHandler.LegitimateProfileMasterKeyUserAndAdditionalLegitimates(data.Id);
                    }
                }
                else
                {
                    // End-to-end to end-to-end only updates the profile reference. Data of any
                    // type other than user, group or role is left unchanged.
                    if (data is JalrotorOrganisationUnitUser users)
                    {
                        Session.OrganisationUnitHandler.UpdateActiveDirectoryOrganisationUnitProfile(users, newProfile);
                    }
                    else if (data is JalrotorOrganisationUnitGroup groups)
                    {
                        Session.OrganisationUnitHandler.UpdateActiveDirectoryOrganisationUnitProfile(groups, newProfile);
                    }
                    else if (data is JalrotorRole roles)
                    {
                        Session.RoleHandler.UpdateActiveDirectoryRoleProfile(roles, newProfile);
                    }
                }
            }
        }
    }
}
