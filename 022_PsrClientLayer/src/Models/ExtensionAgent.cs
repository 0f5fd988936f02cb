/*
 * Serves a browser extension with data from the session's handlers. It lists linked SSO and web
 * applications, loads the password containers bound to an application, and builds autofill values
 * from a container's items. Any password item whose seal is not broken makes `CheckSeal` throw,
 * which either drops the container or stops the autofill. The remaining members mostly pass calls
 * through to the handlers for templates, options, clipboard, policies, roles, rights and password
 * changes. `TemplateReason` and `AutofillReason` must be set before `QueryAutofillData` runs,
 * because both are used as format strings for decrypt reasons.
 */
using JalrotorExceptionLib;
using AlleRo;
using WelroDex;
using JalrotorStringLib;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using QuaveVia.PsrService;
using PsrSsoLib.BrowserExtensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PsrClientLayer.Models
{
    public class ExtensionAgent : PsrModelBase
    {
        public List<JalrotorApplication> GetLinkedApplications()
        {
            // A null result from either call becomes an empty list, so the combined list is never
            // null; SSO applications come first and web templates follow.
            var applicationList = Session.ApplicationHandler.GetLinkedApplications(JalrotorApplicationType.MtoApplicationSso, JalrotorEntityObjectType.EntityObjectTypePassword) ?? new List<JalrotorApplication>();
            var webTemplatesList = Session.ApplicationHandler.GetLinkedApplications(JalrotorApplicationType.MtoApplicationWeb, JalrotorEntityObjectType.EntityObjectTypePassword) ?? new List<JalrotorApplication>();
            applicationList.AddRange(webTemplatesList);

            return applicationList;
        }

        public List<JalrotorContainer> LoadContainers(Guid applicationId)
        {
            // A single active parent-binding filter selects the containers bound under the given
            // application.
            ListFilterGroupDataBinding bindingFilter = new ListFilterGroupDataBinding()
            {
                BindingFilters = new List<ListFilterObjectDataBinding>()
                {
                    new ListFilterObjectDataBinding()
                    {
                        FilterActive = true,
                        BindingsType = ListFilterObjectBindingType.ParentBinding,
                        ObjektType = JalrotorEntityObjectType.EntityObjectTypeApplication,
                        ObjectId = applicationId
                    }
                }
            };
            ContainerListFilter containerListFilter = new ContainerListFilter()
            {
                FilterGroups = new List<ListFilterGroup>() { bindingFilter }
            };
            var ret = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, containerListFilter);
            // Walks backwards so that removing a container does not shift the entries still to be
            // checked.
            for (int i = ret.Count - 1; i >= 0; i--)
            {
                var container = ret[i];
                try
                {
                    // A container with a sealed, unbroken password item makes `CheckSeal` throw,
                    // and that container is dropped from the result.
                    CheckSeal(container);
                }
                catch (JalrotorException e)
                {
                    ret.Remove(container);
                }
            }
            return ret;
        }

        /// <summary>
        /// Fills `autofillCommand` in place and returns it, or returns null when the container does
        /// not exist. A sealed, unbroken password item makes `CheckSeal` throw out of this method.
        /// </summary>
        public AutofillCommand QueryAutofillData(Guid containerId, AutofillCommand autofillCommand)
        {
            var container = Session.ContainerHandler.GetContainer(containerId: containerId);
            if (container == null)
            {
                return null;
            }

            CheckSeal(container);

            autofillCommand.ContainerId = container.Id;
            autofillCommand.ContainerName = container.DataName();

            // Any protected item sets `AutoSubmit` to true; otherwise the incoming value is left
            // as it was.
            if (CheckProtected(container))
            {
                autofillCommand.AutoSubmit = true;
            }

            // `Values` lines up with `Filter` index by index, so each value answers the filter
            // entry at the same position.
            if (autofillCommand.Filter != null && autofillCommand.Filter.Length > 0)
            {
                autofillCommand.Values = new string[autofillCommand.Filter.Length];

                for (int i = 0; i < autofillCommand.Filter.Length; i++)
                {
                    // Braces are stripped, so "{ContainerItemPassword}" becomes
                    // "ContainerItemPassword". A blank entry leaves its slot null, and the final
                    // loop turns that null into "".
                    var currentFilter = autofillCommand.Filter[i].Replace("{", "").Replace("}", "");

                    if (!string.IsNullOrWhiteSpace(currentFilter))
                    {
                        // Prüfen, ob die Eingabe ein Enum (hier?) ist
                        JalrotorContainerItemType filterType;
                        // The match ignores case, so "containeritemusername" also parses to
                        // `ContainerItemUserName`; entries that are not enum names are looked up
                        // by item name below.
                        if (Enum.TryParse(currentFilter, true, out filterType))
                        {
                            var ci = container.Items.FirstOrDefault(x => x.ContainerItemType == filterType);
                            
                            // übergebene Feldtyp existiert nicht
                            if (string.IsNullOrWhiteSpace(ci?.Value))
                            {
                                // für Benutzername, wenn 'Benutzername' leer hier auf 'Email' achten
                                if (filterType == JalrotorContainerItemType.ContainerItemUserName)
                                {
                                    ci = container.Items.FirstOrDefault(x => x.ContainerItemType == JalrotorContainerItemType.ContainerItemEmail);
                                }
                                // für email Feldtyp, wenn 'email' leer hier auf 'benutzername' achten
                                if (filterType == JalrotorContainerItemType.ContainerItemEmail)
                                {
                                    ci = container.Items.FirstOrDefault(x => x.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName);
                                }
                            }

                            if (ci != null)
                            {
                                if (ci.IsEncrypted())
                                {
                                    // The decrypt reason is `TemplateReason` with the domain of
                                    // the command's URL put in.
                                    autofillCommand.Values[i] = ci.Decrypt(SessionId, string.Format(TemplateReason, JalrotorStringFunc.GetDomain(autofillCommand.Url)));
                                }
                                else
                                {
                                    autofillCommand.Values[i] = ci.GetValueAsString();
                                }

                                if (ci.IsOtpItem())
                                {
                                    // For an OTP item, the stored secret is replaced by the
                                    // current one-time password computed from it (`Item1` of the
                                    // result).
                                    autofillCommand.Values[i] = GoogleAuth.GetOneTimePasswordWithSecretString(autofillCommand.Values[i]).Item1;
                                }
                            }
                        }
                        else
                        {
                            // The name comparison is exact and case-sensitive, unlike the enum
                            // parse above.
                            var ci = container.Items.FirstOrDefault(x => x.Name == currentFilter);
                            
                            if (ci != null)
                            {
                                if (ci.IsEncrypted())
                                {
                                    autofillCommand.Values[i] = ci.Decrypt(SessionId, string.Format(TemplateReason, JalrotorStringFunc.GetDomain(autofillCommand.Url)));
                                }
                                else
                                {
                                    autofillCommand.Values[i] = ci.GetValueAsString();
                                }

                                if (ci.IsOtpItem())
                                {
                                    autofillCommand.Values[i] = GoogleAuth.GetOneTimePasswordWithSecretString(autofillCommand.Values[i]).Item1;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no filter, slot 0 holds the user name and slot 1 holds the password.
                autofillCommand.Values = new string[2];

                // The user name is taken from the email item first, then from an item named
                // "username" in any case, then from the user name item; each is read raw, without
                // decrypting.
                string userName = container.Items.FirstOrDefault(ci => ci.ContainerItemType == JalrotorContainerItemType.ContainerItemEmail)?.Value;
                if (string.IsNullOrEmpty(userName))
                {
                    userName = container.Items.FirstOrDefault(ci => ci.Name.ToLower() == "username")?.Value;
                }
                if (string.IsNullOrEmpty(userName))
                {
                    userName = container.Items.FirstOrDefault(ci => ci.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName)?.Value;
                }

                autofillCommand.Values[0] = userName;
                // The password is decrypted with `AutofillReason`. A missing or unencrypted
                // password item yields null here, which becomes "" below.
                autofillCommand.Values[1] = DecryptPasswordItemValue(container.Items.FirstOrDefault(ci => ci.ContainerItemType == JalrotorContainerItemType.ContainerItemPassword), string.Format(AutofillReason, JalrotorStringFunc.GetDomain(autofillCommand.Url)));
            }

            // Replaces every null with "", so callers never receive null entries.
            for (int i = 0; i < autofillCommand.Values.Length; i++)
            {
                if (autofillCommand.Values[i] == null)
                {
                    autofillCommand.Values[i] = "";
                }
            }

            return autofillCommand;
        }

        public string DecryptPasswordItemValue(JalrotorContainerItem item, string reason)
        {
            // Returns null for a missing item and also for a plain-text item, so unencrypted
            // values are never returned from here.
            if (item == null || !item.IsEncrypted()) return null;
            return item.Decrypt(SessionId, reason);
        }

        public List<ContainerBrowserSsoData> LoadSsoContainers()
        {
            try
            {
                List<ContainerBrowserSsoData> containerBrowserSsoData = Session.ContainerHandler.GetContainerBrowserSsoList();

                if (containerBrowserSsoData != null)
                {
                    foreach (ContainerBrowserSsoData b in containerBrowserSsoData)
                    {
                        // Null user names become "" so consumers can read them without null
                        // checks.
                        b.ContainerUserName = b.ContainerUserName ?? string.Empty;
                    }
                }
                // A null list from the handler is returned as null; only an exception is turned
                // into an empty list.
                return containerBrowserSsoData;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception on LoadSsoContainers: " + e.Message);
                return new List<ContainerBrowserSsoData>();
            }
        }

        public List<JalrotorApplication> LoadTemplates()
        {
            // Builds a filter with one active group that selects web-type applications only.
            ListFilter listFilter = new ListFilter()
            {
                FilterGroups = new List<ListFilterGroup>()
            };

            ListFilterGroupApplicationType applicationTypeFilter = new ListFilterGroupApplicationType()
            {
                ApplicationTypeFilters = new List<ListFilterObjectApplicationType>() { }
            };

            // Filter auf Webtemplate
            applicationTypeFilter.ApplicationTypeFilters.Add(new ListFilterObjectApplicationType() { ApplicationType = JalrotorApplicationType.MtoApplicationWeb, FilterActive = true });
            listFilter.FilterGroups.Add(applicationTypeFilter);
            try
            {
                return Session.ApplicationHandler.GetApplicationList(listFilter).ToList();
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception on LoadTemplates: " + e.Message);
                // On failure this returns null, whereas `LoadSsoContainers` returns an empty list.
                return null;
            }
        }

        public JalrotorApplication AddTemplate(JalrotorApplication application)
        {
            // The new template is added under the id of the current session user.
            return Session.ApplicationHandler.AddApplication(application, CurrentSession.User.Id);
        }

        public JalrotorApplication GetApplication(Guid id)
        {
            return Session.ApplicationHandler.GetApplication(id);
        }

        public void UpdateTemplate(JalrotorApplication application)
        {
            Session.ApplicationHandler.UpdateApplication(application);
        }

        public bool UserCanShareWebTemplates()
        {
            // Clears the option cache before reading, so the option is looked up again rather than
            // taken from the cache.
            Session.OptionHandler.ClearCache();
            return Session.OptionHandler.GetBoolOption("UserRightCanShareWebApps");
        }

        /// <summary>
        /// Returns the inactivity logout time in milliseconds, or 0 for "never" or a missing list
        /// option.
        /// </summary>
        public int LoadDatabaseLogoutTime()
        {
            if (!(Session.OptionHandler.GetOption("DatabaseInactivityTime", CurrentSession.User) is MtoOptionList loadDbLogoutTimeListOption))
            {
                return 0;
            }
            // `Enum.Parse` throws if the selected item is not a member name of
            // `DatabaseLogoutTimes`.
            var itemType = Enum.Parse(typeof(OptionListDefaults.DatabaseLogoutTimes), loadDbLogoutTimeListOption.ValueSelectedItem) as OptionListDefaults.DatabaseLogoutTimes?;

            if (itemType == null || itemType == OptionListDefaults.DatabaseLogoutTimes.LogoutNever)
            {
                return 0;
            }

            // The enum's numeric value is read as seconds; for example, a member with value 300
            // gives 300000 ms.
            int sec = (int)itemType;
            return sec * 1000;
        }

        public JalrotorContainer GetContainer(Guid containerId)
        {
            return Session.ContainerHandler.GetContainer(containerId);
        }
        public string GetContainerItemTypeResource(string type)
        {
            return Session.ContainerItemHandler.ContainerItemStringToResource(type);
        }

        public int StartClearClipboardTimer()
        {
            Session.OptionHandler.StartClearClipboardTimer();
            // Starts the clipboard clearing timer and returns the handler's clearing time cast to
            // int.
            return (int)Session.OptionHandler.ClipboardClearingTime;
        }

        public bool BypassWindowsClipboardHistory()
        {
            return Session.OptionHandler.GetBoolOption("BypassWindowsClipboardHistory");
        }

        public bool IsProtected(JalrotorContainerItem item)
        {
            if (item == null) return false;
            return item.IsProtected(SessionId);
        }

        public void DeleteApplication(JalrotorApplication application)
        {
            Session.ApplicationHandler.DeleteApplication(application);
        }

        /// <summary>
        /// Checks each password item in turn. Items without a seal id, or whose seal is not found,
        /// pass; any open state other than `SealBrokenByUser` or `SealOpenTypeNone` throws.
        /// </summary>
        public void CheckSeal(JalrotorContainer container)
        {
            if (container?.Items == null) return;
            foreach (var pwItem in container.Items.Where(i => i.IsPasswordItem()))
            {
                var sealId = pwItem.GetSealId(SessionId);
                if (!sealId.HasValue) continue;
                var seal = Session.SealHandler.GetSeal(sealId.Value);
                if (seal == null) continue;
                var openState = seal.GetSealOpenType(SessionId, pwItem.Id, CurrentSession.User.Id);
                if (openState != SealOpenType.SealBrokenByUser && openState != SealOpenType.SealBrokenByUser && openState != SealOpenType.SealOpenTypeNone)
                {
                    throw new JalrotorException("QueryAutofillData: Password secret is sealed and not broken!", JalrotorExceptionCode.PasswordSealedNeededKeysMissing);
                }
            }
        }

        public bool CheckProtected(JalrotorContainer container)
        {
            // A null container or item list counts as not protected.
            return container?.Items?.Any(ci => ci.IsProtected(SessionId)) ?? false;
        }

        public JalrotorPolicy GetCategoryPolicy(JalrotorPolicyCategory category)
        {
            return Session.PolicyHandler.GetCategoryPolicy(category);
        }

        /// <summary>
        /// Format strings with a {0} slot for the domain; `QueryAutofillData` passes them to
        /// `string.Format`, which throws when the format is null.
        /// </summary>
        public string TemplateReason { get; set; }
        public string AutofillReason { get; set; }

        public bool DoesCurrentUserNeedToChangePassword()
        {
            return Session.OrganisationUnitHandler.DoesCurrentUserNeedToChangePassword();
        }

        public void ChangeOrganisationUnitUserPassword(Guid userId, byte[] oldHash, byte[] newHash, byte[] newUserPasswordSalt, byte[] newEncryptedUserPrivateKey)
        {
            Session.OrganisationUnitHandler.ChangeOrganisationUnitUserPassword(userId, oldHash, newHash, newUserPasswordSalt, newEncryptedUserPrivateKey);
        }

        public void RefreshClientKeysWithNewPassword()
        {
            Session.Connection.RefreshClientKeysWithNewPassword();
        }

        public List<JalrotorRole> GetRoleList(ListFilter filter)
        {
            // A null filter is replaced by an empty `ListFilter` before the handler is called.
            if (filter == null)
            {
                filter = new ListFilter();
            }
            return Session.RoleHandler.GetRoleList(filter);
        }

        public JalrotorDataRight GetLegitimateDataRight(Guid dataId, Guid legitimateId, Rights rights)
        {
            return Session.RightHandler.GetLegitimateDataRight(dataId, legitimateId, rights);
        }

        public bool GetBoolOption(string optionName, JalrotorData data = null)
        {
            // Without `data`, the option is read for the connection's current user; a missing or
            // non-boolean option gives false.
            return (Session.OptionHandler.GetOption(optionName, data ?? Session.Connection.CurrentUser) as MtoOptionBoolean)?.ValueBoolean ?? false;
        }
    }
}
