/*
 * Reads password-related data for an offline browser extension through the session's handlers. It
 * lists linked SSO and web applications, loads the password containers bound to one application,
 * and builds autofill values from a container's items. Secret items are decrypted with a reason
 * string built from TemplateReason or AutofillReason and the request URL's domain. Returned values
 * and SSO container names are HTML-encoded. A few clipboard, protection and logout-time queries
 * are passed through to the option and item APIs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AlleRo;
using WelroDex;
using PrisaRio;
using TelneNia.Base;
using TelneNia.Extensions;
using TelneNia.Handler;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using DalvoFen.DataObjects;
using AlleLio.Language;
using PsrSsoLib.BrowserExtensions;
using BridaTix.Helpers;
using JalrotorStringLib;


namespace TelneNia.Model
{
    public class OfflineExtensionAgent : PsrModelBase
    {
        #region Constructor
        public OfflineExtensionAgent(OmSessionId sessionId) : base(sessionId) {
        }
        #endregion
        /// <summary>
        /// Returns SSO applications first, then web applications, both linked to password entities.
        /// A null result from either query counts as an empty list, so the caller always gets a
        /// list, possibly empty.
        /// </summary>
        public List<OmApplication> GetLinkedApplications()
        {
            var apps = Session.ApplicationHandler.GetLinkedApplications(OmApplication.OmApplicationType.JalrotorApplicationSso,
                                                                        JalrotorEntityObjectType.EntityObjectTypePassword) ??
                       new List<OmApplication>();
            var webs = Session.ApplicationHandler.GetLinkedApplications(OmApplication.OmApplicationType.JalrotorApplicationWeb,
                                                                        JalrotorEntityObjectType.EntityObjectTypePassword) ??
                       new List<OmApplication>();
            // The SSO list is reused as the result, and the web entries are appended to it.
            apps.AddRange(webs);
            return apps;
        }

        public List<OmContainer> LoadContainers(Guid applicationId)
        {
            // One active parent-binding filter on the application id narrows the list to password
            // containers whose parent is that application.
            ListFilterGroupDataBinding containerFilterGroup = new ListFilterGroupDataBinding
            {
                BindingFilters = new List<ListFilterObjectDataBinding>
                {
                    new ListFilterObjectDataBinding
                    {
                        FilterActive = true,
                        BindingsType = ListFilterObjectBindingType.ParentBinding,
                        ObjektType = JalrotorEntityObjectType.EntityObjectTypeApplication,
                        ObjectId = applicationId
                    }
                }
            };

            ContainerListFilter containerFilter = new ContainerListFilter()
            {
                FilterGroups = new List<ListFilterGroup>
                {
                    containerFilterGroup
                }
            };

            return Session.ContainerHandler.GetContainerList(OmContainerBase.OmContainerType.ContainerPassword, containerFilter);
        }


        /// <summary>
        /// Fills the given command in place and returns it, or returns null when the container id
        /// is unknown. With a Filter, Values has one slot per filter entry, and an entry that
        /// resolves to nothing leaves its slot null. Without a Filter, Values holds exactly two
        /// slots: the user name and then the decrypted password.
        /// </summary>
        public AutofillCommand QueryAutofillData(Guid containerId, AutofillCommand autofillCommand)
        {
            OmContainer container = Session.ContainerHandler.GetContainer(containerId);
            if(container == null)
            {
                return null;
            }
            autofillCommand.ContainerId = container.Id;
            autofillCommand.ContainerName = container.DataName();
            if (autofillCommand.Filter != null && autofillCommand.Filter.Length > 0)
            {
                autofillCommand.Values = new string[autofillCommand.Filter.Length];
                for (int i = 0; i < autofillCommand.Filter.Length; i++)
                {
                    // Braces are stripped, so "{ContainerItemPassword}" is read as
                    // "ContainerItemPassword". A blank entry such as "{}" is skipped.
                    var currentFilter = autofillCommand.Filter[i].Replace("{", "").Replace("}", "");
                    if (string.IsNullOrWhiteSpace(currentFilter))
                    {
                        continue;
                    }
                    // The match is case-insensitive on the item-type enum name. Text that is not
                    // an enum name falls through to a lookup by item name instead.
                    if (Enum.TryParse(currentFilter, true, out OmContainerItem.OmContainerItemType containerItemType))
                    {
                        var containerItem = container.Items.FirstOrDefault(ci => ci.ContainerItemType == containerItemType);
                        // E-mail and user name stand in for each other. If the requested one is
                        // missing or blank, the first item of the other type is used. If neither
                        // exists, the slot stays null.
                        if (string.IsNullOrWhiteSpace(containerItem?.Value))
                        {
                            if (containerItemType == OmContainerItem.OmContainerItemType.ContainerItemEmail)
                            {
                                containerItem =
                                    container.Items.FirstOrDefault(ci =>
                                        ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUserName);
                            }
                            if (containerItemType == OmContainerItem.OmContainerItemType.ContainerItemUserName)
                            {
                                containerItem =
                                    container.Items.FirstOrDefault(ci =>
                                        ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemEmail);
                            }
                        }
                        if (containerItem != null)
                        {
                            if (containerItem.IsEncrypted())
                            {
                                // The decrypt reason is TemplateReason formatted with the URL's
                                // domain as {0}.
                                autofillCommand.Values[i] = containerItem.Decrypt(SessionId, string.Format(TemplateReason, JalrotorStringFunc.GetDomain(autofillCommand.Url, false)));
                            }
                            else
                            {
                                autofillCommand.Values[i] = containerItem.GetValueAsString();
                            }
                        }
                    }
                    else
                    {
                        var containerItem = container.Items.FirstOrDefault(ci => ci.Name == currentFilter);
                        if (containerItem != null)
                        {
                            if (containerItem.IsEncrypted())
                            {
                                // An encrypted item matched by name is decrypted the same way as
                                // one matched by type.
                                autofillCommand.Values[i] = containerItem.Decrypt(SessionId, string.Format(TemplateReason, JalrotorStringFunc.GetDomain(autofillCommand.Url, false)));
                            }
                            else
                            {
                                autofillCommand.Values[i] = containerItem.GetValueAsString();
                            }
                        }
                    }
                }

            }
            else
            {
                // Used when no filter is given: slot 0 holds the user name, and slot 1 holds the
                // password.
                autofillCommand.Values = new string[2];
                string userName = container.Items.FirstOrDefault(ci => ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUserName)?.Value;
                if (string.IsNullOrEmpty(userName))
                {
                    // This fallback looks for an item named "username" in any letter case. It
                    // applies only when no user-name-typed item has a value.
                    userName = container.Items.FirstOrDefault(ci => ci.Name.ToLower() == "username")?.Value;
                }
                autofillCommand.Values[0] = userName;

                // The password is always decrypted here, with AutofillReason rather than
                // TemplateReason as the reason format. The slot is null when the container has no
                // password item.
                autofillCommand.Values[1] =  container.Items.FirstOrDefault(ci => ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPassword)?.Decrypt(SessionId, string.Format(AutofillReason, JalrotorStringFunc.GetDomain(autofillCommand.Url, false)));
            }

            // Non-blank values are HTML-encoded before they leave, so "<a&b>" becomes
            // "&lt;a&amp;b&gt;".
            for (int i = 0; i < autofillCommand.Values.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(autofillCommand.Values[i]))
                {
                    autofillCommand.Values[i] = System.Web.HttpUtility.HtmlEncode(autofillCommand.Values[i]);
                }
            }
            return autofillCommand;
        }

        public string GetContainerItemTypeResource(string type)
        {
            return Session.ContainerItemHandler.ContainerItemStringToResource(type);
        }

        /// <summary>
        /// Starts the clipboard-clearing timer and returns the configured clearing time as an int,
        /// so the caller can match it.
        /// </summary>
        public int StartClearClipboardTimer()
        {
            Session.OptionHandler.StartClearClipboardTimer();
            return (int) Session.OptionHandler.ClipboardClearingTime;
        }

        public bool BypassWindowsClipboardHistory()
        {
            return Session.OptionHandler.GetBoolOption("BypassWindowsClipboardHistory");
        }

        /// <summary>
        /// Returns null for a null item or one that is not a password item, so only password items
        /// are decrypted.
        /// </summary>
        public string DecryptPasswordItemValue(OmContainerItem item, string reason)
        {
            if (item == null || !item.IsPasswordItem())
            {
                return null;
            }

            return item.Decrypt(SessionId, reason);
        }

        public OmContainer GetContainer(Guid containerId)
        {
            return Session.ContainerHandler.GetContainer(containerId);
        }

        /// <summary>
        /// Returns the browser SSO container list with every container name HTML-encoded. Any
        /// exception is traced and turns into a null result, not an empty list.
        /// </summary>
        public List<ContainerBrowserSsoData> LoadSsoContainers()
        {
            try
            {
                List<ContainerBrowserSsoData> result = Session.ContainerHandler.GetContainerBrowserSsoList();
                foreach (ContainerBrowserSsoData container in result)
                {
                    container.ContainerName = System.Web.HttpUtility.HtmlEncode(container.ContainerName);
                }
                return result;
            }
            catch (Exception e)
            {
                Trace.WriteLine("QueryAutofillData: Exception on GetContainerList: " + e.Message);
                return null;
            }
        }

        #region Protected Storage Value

        public bool IsProtected(OmContainerItem item)
        {
            if(item == null)
            {
                return false;
            }
            return item.IsProtected(SessionId);
        }

        public int LoadDatabaseLogoutTime()
        {
            // Returns 0, meaning no logout, when the option is missing, is not a list option, or
            // is set to LogoutNever.
            var databaseInactivityTimeOption = Session.OptionHandler.GetOption("DatabaseInactivityTime", CurrentUser) as OmOptionList;
            if(databaseInactivityTimeOption == null)
            {
                return 0;
            }

            var selectedValue = Enum.Parse(typeof(WelroDex.OptionListDefaults.DatabaseLogoutTimes), databaseInactivityTimeOption.ValueSelectedItem) as WelroDex.OptionListDefaults.DatabaseLogoutTimes?;
            if (selectedValue == WelroDex.OptionListDefaults.DatabaseLogoutTimes.LogoutNever || selectedValue == null)
            {
                return 0;
            }

            // The selected enum's numeric value is multiplied by 1000, so a value of 5 yields
            // 5000.
            return ((int)selectedValue) * 1000;
        }
        #endregion

        #region Additional Properties

        /// <summary>
        /// Format string whose {0} receives the domain of the autofill URL. It is used when
        /// decrypting filter-matched items.
        /// </summary>
        public string TemplateReason { get; set; }

        /// <summary>
        /// Format string whose {0} receives the URL's domain. It is used only when decrypting the
        /// password in the no-filter autofill path.
        /// </summary>
        public string AutofillReason { get; set; }
        #endregion
    }
}
