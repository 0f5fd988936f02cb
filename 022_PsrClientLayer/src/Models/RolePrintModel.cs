/*
 * Builds print data for roles in two layouts: a table with name and description columns, and an
 * extended view with a caption, base lines and extra lines per role. Callers first run
 * InitializeTableHelper or InitializeExtendedHelper. These sort the roles into RoleList, prepare
 * the matching helper and set ViewType. Then InitializeTableData or InitializeExtendedData walks
 * RoleList under a ProgressTask and fills that helper. When checkRights is set, roles without the
 * print right are gathered into the returned list, and the right exception is rethrown into the
 * progress loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class RolePrintModel : PrintModelBase<JalrotorRole, ListFilter>
    {
        #region Private

        /// <summary>
        /// Throws JalrotorExceptionRight with PsrKeyNoPrintRights when the session lacks the print
        /// right; callers rely on that code to collect the role.
        /// </summary>
        private void CheckRoleRight(JalrotorRole role)
        {
            if (!role.CheckRights(SessionId, Rights.RightPrint))
                throw new JalrotorExceptionRight("VerifyObjectRight: No print right", JalrotorExceptionCode.PsrKeyNoPrintRights);
        }

        /// <summary>
        /// Builds the extra lines in a fixed order: last change, valid until, members, other
        /// legitimates, then tags. Only the last-change line is always present; each other line is
        /// added only when it has text.
        /// </summary>
        private List<PrintExtendedCellHelper> CreateExtendedDataKeyValueDictionary(
            JalrotorRole role)
        {
            var resultItems = new List<PrintExtendedCellHelper>
            {
                new PrintExtendedCellHelper(RolePrintViewResource.TableColumnRoleLastChange,
                    role.TimeStamp.ToString(CultureInfo.CurrentCulture))
            };
            if (role.ValidTimeStamp.HasValue)
                resultItems.Add(new PrintExtendedCellHelper(RolePrintViewResource.TableColumnValidUntil,
                    role.ValidTimeStamp.ToString()));

            // The rights are looked up by the role id for the current session, and each one is
            // sorted by its right key below.
            var roleRights = RightHelper.GetLegitimateDataRights(SessionId, role.Id, false).ToList();
            var member = string.Empty;
            var otherLegitimates = string.Empty;

            foreach (var right in roleRights)
            {
                // Picks the display name. An unresolved legitimate with a non-empty id shows the
                // id as text. A null legitimate with Guid.Empty shows the Everyone label.
                // Otherwise the legitimate's extended name is used.
                var name = right.Legitimate == null && right.LegitimateId != Guid.Empty ? right.LegitimateId.ToString() : right.Legitimate == null ? DataRightViewResource.Everyone : right.Legitimate.ExtendedDataName();

                // Rights that carry the right key count as members; all others go under other
                // legitimates. Three members A, B and C become "A; B; C".
                if (right.HasRightKey)
                {
                    // The separator goes only before the second and later names, so the text never
                    // starts with "; ".
                    if (member != string.Empty)
                        member += "; ";

                    member += name;
                }
                else
                {
                    if (otherLegitimates != string.Empty)
                        otherLegitimates += "; ";

                    otherLegitimates += name;
                }
            }

            // An empty string here means no right fell into this group, so no line is written.
            if (member != string.Empty)
                resultItems.Add(new PrintExtendedCellHelper(RolePrintViewResource.TableColumnMember, member));

            if (otherLegitimates != string.Empty)
                resultItems.Add(new PrintExtendedCellHelper(RolePrintViewResource.TableColumnOtherLegitimates, otherLegitimates));

            var tags = string.Empty;

            foreach (var roleTags in role.DataTags)
            {
                TagBinding tagBinding;
                // The session's cached tag list is tried first. On a miss, TryGetValue leaves
                // tagBinding null, which triggers the lookup through the tag handler by id.
                SingletonTagsList.GetInstance(SessionId).TagsList.TryGetValue(roleTags.TagId, out tagBinding);

                var tag = tagBinding == null ? Session.TagHandler.GetTagsFromTagIds(new List<Guid> { roleTags.TagId }).FirstOrDefault() : tagBinding.Tag;

                // Tags that neither source can resolve are skipped. The rest are joined with ", ",
                // as in "X, Y".
                if (tag == null) continue;

                if (tags != string.Empty)
                    tags += ", ";

                tags += tag.DataName();
            }

            if (tags != string.Empty)
                resultItems.Add(new PrintExtendedCellHelper(PrintBaseViewResource.Tags, tags));

            return resultItems;
        }

        private string CreateCaption(JalrotorRole role)
        {
            // Concatenating with string.Empty turns a null RoleName into an empty caption instead
            // of null.
            return string.Empty + role.RoleName;
        }

        #endregion

        #region Überschriebene Methoden

        protected override int GetCount(ListFilter listFilter)
        {
            // Without a session the count is 0 rather than an exception.
            return Session?.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeRole, listFilter) ?? 0;
        }
        #endregion

        #region Überschriebene Properties

        protected override JalrotorEntityObjectType[] EntityObjectTypes => new[] { JalrotorEntityObjectType.EntityObjectTypeRole };

        public override IList<JalrotorRole> ItemList => RoleList;

        protected override string PrintErrorsTitle => RolePrintViewResource.PrintErrorsTitle;

        public override string DataBaseName => CurrentSession.DatabaseName;

        /// <summary>
        /// Uses the local clock, formatted in the current culture, followed by the user's extended
        /// name.
        /// </summary>
        public override string CreationInformation => $"{DateTime.Now}, {CurrentSession.User.ExtendedDataName()}";

        /// <summary>
        /// Set to the tabular or extended label by the two Initialize helper methods.
        /// </summary>
        public override string ViewType { get; set; }

        public override string ModuleName => MainNavigationResource.Roles;

        public override JalrotorEntityObjectType PrintType => JalrotorEntityObjectType.EntityObjectTypeRole;

        #endregion Überschriebene Properties

        #region Initialisierung von PrintBase

        public override List<JalrotorRole> InitializeTableData(bool checkRights, ProgressTask task)
        {
            // An unset or empty RoleList yields null, not an empty list.
            if (RoleList == null || RoleList.Count == 0)
                return null;

            try
            {
                var rolesWithoutPrintRight = new List<JalrotorRole>();

                // The selectors give the loop each role's id, an error text and a progress text.
                task.Foreach(RoleList, (role, handle) =>
                {
                    var hasValue = false;

                    if (checkRights)
                    {
                        try
                        {
                            CheckRoleRight(role);
                        }
                        catch (JalrotorExceptionRight ex)
                        {
                            // Only this exception code puts the role in the returned list. The
                            // exception is rethrown in every case, so no row is built for that
                            // role.
                            if (ex.ExceptionCode == JalrotorExceptionCode.PsrKeyNoPrintRights)
                            {
                                rolesWithoutPrintRight.Add(role);
                            }

                            throw;
                        }
                    }

                    // The row is built from the columns set in InitializeTableHelper, and cells
                    // are then matched by column name.
                    var row = new TableRowHelper(typeof(JalrotorRole), TableHelper.Columns);

                    var cell = row.CellItems.FirstOrDefault(e => e.ColumnName == RolePrintViewResource.TableColumnName);
                    if (cell != null)
                    {
                        cell.Value = role.RoleName;
                        // Only a filled name cell marks the row as worth keeping. A row with just
                        // a description is not added.
                        hasValue = true;
                    }

                    cell = row.CellItems.FirstOrDefault(e => e.ColumnName == RolePrintViewResource.TableColumnRoleDescription);
                    if (cell != null) cell.Value = role.RoleDescription;

                    if (hasValue)
                        TableHelper.Rows.Add(row);

                }, new ProgressLoopBehaviour<JalrotorRole>
                {
                    DataIdSelector = (role) => role.Id,
                    DataNameSelector = (role) => string.Format(RolePrintViewResource.RoleErrorText, role.DataName()),
                    DataProgressInfoSelector = (role) => string.Format(RolePrintViewResource.ProgressPrepareRoles, role.DataName()),
                }, false);

                return rolesWithoutPrintRight;
            }
            catch (Exception ex)
            {
                // The exception is traced, then rethrown with its original stack.
                PsrTrace.Instance.WriteLine(ex);
                throw;
            }
        }

        public override List<JalrotorRole> InitializeExtendedData(bool checkRights, ProgressTask task)
        {
            if (RoleList == null || RoleList.Count == 0)
                return null;

            try
            {
                var rolesWithoutPrintRight = new List<JalrotorRole>();

                task.Foreach(RoleList, (role, handle) =>
                {
                    // The same right check and collection as in InitializeTableData.
                    if (checkRights)
                    {
                        try
                        {
                            CheckRoleRight(role);
                        }
                        catch (JalrotorExceptionRight ex)
                        {
                            if (ex.ExceptionCode == JalrotorExceptionCode.PsrKeyNoPrintRights)
                            {
                                rolesWithoutPrintRight.Add(role);
                            }

                            throw;
                        }
                    }

                    // Name and description are always the base lines, even when empty. The
                    // role-specific details go into the additional lines.
                    var resultLines = new List<PrintExtendedCellHelper>()
                    {
                        new PrintExtendedCellHelper(RolePrintViewResource.TableColumnName,
                            role.RoleName),
                        new PrintExtendedCellHelper(RolePrintViewResource.TableColumnRoleDescription,
                            role.RoleDescription)
                    };

                    var additionalLines = CreateExtendedDataKeyValueDictionary(role);

                    var extendedItem = new PrintExtendedItemHelper(typeof(JalrotorRole),
                        CreateCaption(role), resultLines, additionalLines);

                    // Items are appended in RoleList order, which is sorted by display name.
                    PrintExtendedHelper.Items.Add(extendedItem);
                }, new ProgressLoopBehaviour<JalrotorRole>
                {
                    DataIdSelector = (role) => role.Id,
                    DataNameSelector = (role) => string.Format(RolePrintViewResource.RoleErrorText, role.DataName()),
                    DataProgressInfoSelector = (role) => string.Format(RolePrintViewResource.ProgressPrepareRoles, role.DataName()),
                }, false);

                return rolesWithoutPrintRight;
            }
            catch (Exception ex)
            {
                PsrTrace.Instance.WriteLine(ex);
                throw;
            }
        }

        public override void InitializeTableHelper(IList<JalrotorRole> roleList)
        {
            // ToList builds a new sorted list, so the caller's list keeps its order. A null input
            // leaves RoleList null, and both Initialize data methods then return null.
            RoleList = roleList == null ? null : roleList.OrderBy(p => p.DataName()).ToList();
            // Column names must match the resource keys that InitializeTableData searches for; a
            // column missing here leaves that cell unfilled.
            TableHelper = new TableHelper
            {
                Columns = new List<TableColumnHelper>()
                {
                    new TableColumnHelper(RolePrintViewResource.TableColumnName, 0),
                    new TableColumnHelper(RolePrintViewResource.TableColumnRoleDescription, 1),
                }
            };
            ViewType = RolePrintViewResource.TabularView;
        }

        public override void InitializeExtendedHelper(IList<JalrotorRole> roleList)
        {
            RoleList = roleList == null ? null : roleList.OrderBy(p => p.DataName()).ToList();
            // A new helper on each call drops the items of an earlier extended run.
            PrintExtendedHelper = new PrintExtendedHelper();
            ViewType = RolePrintViewResource.ExtendedView;
        }

        #endregion Initialisierung von PrintBase

        /// <summary>
        /// No items are removed here, so roles without the print right stay in data.
        /// </summary>
        public override void ClearItemsWithoutPermission(IList<JalrotorRole> data)
        {
            //nothing to do now!
        }

        /// <summary>
        /// The same list is exposed through ItemList.
        /// </summary>
        public IList<JalrotorRole> RoleList { get; set; }
    }
}
