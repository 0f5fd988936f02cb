/*
 * Wraps the session's handlers for the module views: it reads options, list filters, containers,
 * applications, data bindings and logbook entries, and writes options for the current user. Most
 * members reach the handlers through Session?, so a missing session gives null or does nothing.
 * The role rights, the three UserCan properties, the data binding lookups, AddApplicationLink and
 * GetDataImagePath dereference Session directly and need a non-null session. The three update
 * methods first resolve the current user's Id and return without writing when there is no user, so
 * every option they write is stored for that user in the system option group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaveVia.PsrService;
using PsrClientLayer.Handler;
using DevExpress.Mvvm.Native;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using AlleRo;

namespace PsrClientLayer.Models
{
    public class BaseModuleModel : PsrModelBase
    {
        /// <summary>
        /// Asks for the current user's read data right on each role in the unfiltered role list.
        /// Roles that return no right, or a right whose RightKey is null, are dropped, so the list
        /// has at most one entry per role.
        /// </summary>
        public List<JalrotorDataRight> GetCurrentUserRoleDataRights()
        {
            return
                Session.RoleHandler.GetRoleList(new ListFilter())
                    .Select(role => Session.RightHandler.GetLegitimateDataRight(role.Id, Session.Connection.CurrentUserId, Rights.RightRead))
                    .Where(right => right?.RightKey != null)
                    .ToList();
        }

        public JalrotorOptionString GetLayoutOption(string optionName)
        {
            // The cast uses as, so a stored option of another type gives null instead of an
            // exception; only Session is null-checked, not OptionHandler.
            return Session?.OptionHandler.GetOption(optionName, CurrentSession.User) as JalrotorOptionString;
        }

        public ContainerListFilter GetContainerListFilter(JalrotorContainerType containerType, bool defaultFilter = false)
        {
            return Session?.ListFilterHandler.GetContainerListFilter(containerType, defaultFilter);
        }

        public ListFilter GetRoleListFilter(bool defaultFilter = false)
        {
            return Session?.ListFilterHandler.GetRoleListFilter(defaultFilter);
        }

        public MtoOptionInteger GetIntOption(string name, QuaveVia.PsrService.JalrotorData data)
        {
            return Session?.OptionHandler.GetOption(name, data) as MtoOptionInteger;
        }

        /// <summary>
        /// The list size is always written under the listGridWidth key. The orientation is written
        /// only when currentOrientation is given and differs. Example: if the selection is
        /// Horizontal and currentOrientation is "Vertical", both options are written; if
        /// currentOrientation is null or "Horizontal", only the width is written.
        /// </summary>
        public void UpdateOption(string orientation, string listGridWidth, WelroDex.OptionListDefaults.ReadingAreaOrientation selectedUiOrientation, double listSize, string currentOrientation = null)
        {
            var userId = CurrentSession.User?.Id;

            if (userId == null)
            {
                return;
            }

            Session?.OptionHandler.UpdateOption(typeof(MtoOptionDouble), listGridWidth, null, JalrotorOptionGroup.OptionGroupSystem, listSize, userId);

            // The comparison uses the enum member name from ToString, so currentOrientation must
            // hold that exact name to count as unchanged.
            if (currentOrientation == null || selectedUiOrientation.ToString() == currentOrientation)
            {
                return;
            }

            Session?.OptionHandler.UpdateOption(typeof(MtoOptionList), orientation, null, JalrotorOptionGroup.OptionGroupSystem, selectedUiOrientation.ToString(), userId);
        }

        public void UpdateOption(string optionKeyListFilterAllowNegation, bool listFilterAllowNegation)
        {
            var userId = CurrentSession.User?.Id;

            if (userId == null)
            {
                return;
            }

            Session?.OptionHandler.UpdateOption(typeof(MtoOptionBoolean), optionKeyListFilterAllowNegation, null, JalrotorOptionGroup.OptionGroupSystem, listFilterAllowNegation, userId);
        }

        public void UpdateLayoutOption(string optionName, string optionValue)
        {
            var userId = CurrentSession.User?.Id;

            if (userId == null)
            {
                return;
            }

            Session?.OptionHandler.UpdateOption(typeof(JalrotorOptionString), optionName, null, JalrotorOptionGroup.OptionGroupSystem, optionValue, userId);
        }

        public void ClearCache()
        {
            // Both Session and OptionHandler are null-checked here, so the call is a no-op while
            // either is missing.
            Session?.OptionHandler?.ClearCache();
        }

        public List<JalrotorContainer> GetContainers(JalrotorContainerType containerType, ContainerListFilter filter)
        {
            return Session?.ContainerHandler.GetContainerList(containerType, filter, null);
        }

        public List<JalrotorApplication> GetApplicatios(ListFilter filter)
        {
            // With a null Session the whole chain short-circuits and returns null, not an empty
            // list.
            return Session?.ApplicationHandler.GetApplicationList(filter).ToList();
        }

        public JalrotorContainer GetContainer(Guid containerId)
        {
            return Session?.ContainerHandler.GetContainer(containerId, null);
        }

        public JalrotorApplication GetApplication(Guid applicationId)
        {
            return Session?.ApplicationHandler.GetApplication(applicationId);
        }

        /// <summary>
        /// Each get calls the option handler again; the value is not held in this model.
        /// </summary>
        public bool UserCanImport => Session.OptionHandler.GetBoolOption("UserRightOptionImport", false, false);
        public bool UserCanExport => Session.OptionHandler.GetBoolOption("UserRightOptionExport", false, false);
        public bool UserCanExportWebViewer => Session.OptionHandler.GetBoolOption("UserRightOptionOfflineViewerExport", false, false);

        public List<JalrotorDataBinding> GetDataBindingByParent(Guid parentId)
        {
            return Session.DataBindingHandler.GetDataBindingByParent(parentId);
        }

        public List<JalrotorDataBinding> GetDataBindingByData(Guid dataId)
        {
            return Session.DataBindingHandler.GetDataBindingByData(dataId);
        }
        
        /// <summary>
        /// Always returns true; the handler call's outcome is not inspected, so a failure can only
        /// surface as an exception.
        /// </summary>
        public bool AddApplicationLink(Guid containerId, Guid applicationId)
        {
            Session.PasswordHandler.AddApplicationLink(containerId, applicationId);
            return true;
        }

        /// <summary>
        /// Despite the parameter name, this takes a container and is true when at least one of its
        /// items reports IsProtected for this model's SessionId; a null container, null Items or no
        /// items give false.
        /// </summary>
        public bool ProtectedItemExisting(JalrotorContainer password)
        {
            if (password?.Items == null || !password.Items.Any())
            {
                return false;
            }

            return password.Items.Any(i => i.IsProtected(SessionId));
        }

        public void RemoveApplicationLinks(Guid containerId, List<Guid> applicationIds)
        {
            RemoveApplicationLinks(new List<Guid> { containerId }, applicationIds);
        }

        /// <summary>
        /// Removes every container and application pair, so 2 containers and 3 applications make 6
        /// handler calls. The handler takes the application id first and the container id second.
        /// </summary>
        public void RemoveApplicationLinks(List<Guid> containerIds, List<Guid> applicationIds)
        {
            foreach (var passwordId in containerIds)
            {
                foreach (var applicationId in applicationIds)
                {
                    Session?.PasswordHandler.RemoveApplicationLink(applicationId, passwordId);
                }
            }
        }

        /// <summary>
        /// Filters the logbook to login events for the current user's organisation unit id;
        /// CurrentSession.User must be set, because its Id is read without a null check.
        /// </summary>
        public DateTime? GetUserLastLogin()
        {
            var filter = new ListFilter()
            {
                FilterGroups = new List<ListFilterGroup>()
                {
                    new ListFilterGroupLogbookEvent()
                    {
                        EventFilters = new List<ListFilterObjectLogbookEvent>()
                        {
                            new ListFilterObjectLogbookEvent()
                            {
                                LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventLogin, FilterActive = true
                            }
                        }
                    },
                    new ListFilterGroupOrganisationUnit()
                    {
                        OrganisationUnitFilter = new ListFilterObjectOrganisationUnit()
                        {
                            FilterActive = true,
                            SelectedOrganisationUnitId = CurrentSession.User.Id
                        }
                    }
                }
            };

            // A null session or a null handler result becomes an empty list, which then takes the
            // fewer-than-two path and returns null.
            var logEntries = Session?.LogbookHandler.GetLogbookEntrys(filter)?.ToList() ?? new List<JalrotorLogbook>();

            if (logEntries.Count < 2)
            {
                return null;
            }
            // last login
            return logEntries.OrderByDescending(l => l.TimeStamp).Skip(1).Max(l => l.TimeStamp);
        }

        public List<Guid> GetChangedImageIds(DateTime lastLoggedInTime)
        {
            // ToUniversalTime treats a Local or Unspecified value as local time and leaves a Utc
            // value unchanged, so the query always gets UTC.
            lastLoggedInTime = lastLoggedInTime.ToUniversalTime();

            return Session?.DataImageHandler.GetChangedImageIdsSinceDate(lastLoggedInTime).ToList();
        }

        public string GetDataImagePath()
        {
            // Returns the folder where the data image handler stores images.
            return Session.DataImageHandler.GetStorageFolder();
        }
    }
}
