/*
 * Builds the print output for a list of organisation units (users and groups) in one of two views:
 * a four-column table or per-unit extended detail pages. A caller first runs InitializeTableHelper
 * or InitializeExtendedHelper, which stores a sorted copy of the units in OrganisationUnitList and
 * prepares the shared TableHelper or PrintExtendedHelper. It then runs the matching
 * InitializeTableData or InitializeExtendedData, which walks that list through the ProgressTask
 * and can check the print right for each unit. Each row or page is filled from the unit's own
 * fields, its parent found through data bindings, and its rights and tags. GetCount and GetList
 * size and load the units for a given ListFilter.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using JalrotorExceptionLib;
using AlleRo;
using PsrAuthenticationObjectLib;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PrisaRio;
using QuaveVia;
using QuaveVia.PsrService;
using Language = AlleLio.Language;
using ListFilter = QuaveVia.PsrService.ListFilter;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Print model for organisation units, typed on JalrotorOrganisationUnit and the service
    /// ListFilter; users and groups are told apart by casting each unit to
    /// JalrotorOrganisationUnitUser or JalrotorOrganisationUnitGroup.
    /// </summary>
    public class OrganisationUnitPrintModel : PrintModelBase<JalrotorOrganisationUnit, ListFilter>
    {
        /// <summary>
        /// Units to print, replaced by InitializeTableHelper and InitializeExtendedHelper with a
        /// sorted copy and exposed as ItemList; both Initialize*Data methods return null while it
        /// is null or empty.
        /// </summary>
        public IList<JalrotorOrganisationUnit> OrganisationUnitList { get; set; }

        #region CheckRights

        /// <summary>
        /// Prüft, ob der aktuelle Benutzer das Recht zum Drucken der Organisationseinheit hat.
        /// </summary>
        /// <param name="organisationUnit"> Die Organisationseinheit, welche auf das Recht geprüft wird</param>
        private void CheckOrganisationUnitContainerRights(JalrotorOrganisationUnit organisationUnit)
        {
            // The unit checks the print right for the current SessionId itself; only a false
            // result is turned into an exception.
            bool rightVerify = organisationUnit.CheckRights(SessionId, Rights.RightPrint);
            
            if (!rightVerify)
            {
                // The MissingPrintRight code is what the Initialize*Data loops test to record a
                // unit as lacking the print right, so it must not change without changing those
                // catch blocks.
                throw new JalrotorExceptionRight("VerifyObjectRight: No print right", JalrotorExceptionCode.MissingPrintRight);
            }
        }

        #endregion

        #region GetParentId

        /// <summary>
        /// Holt die Id der übergeordneten Organisationseinheit.
        /// </summary>
        /// <param name="organisationUnit">Die Organisationseinheit</param>
        /// <returns>Id der übergeordneten Organisationseinheit</returns>
        private Guid GetParentId(JalrotorOrganisationUnit organisationUnit)
        {
            // Guid.Empty stands for the root level; callers test for it to show the root label
            // instead of looking up a parent name.
            Guid rootId = Guid.Empty;

            // A null unit, or one with an empty Id, has no bindings to search and is treated as
            // being at the root.
            if (organisationUnit == null || organisationUnit.Id == Guid.Empty)
            {
                return rootId;
            }

            // With no Session, dataBindings stays null and the method falls through to the root
            // value.
            var dataBindings = Session?.DataBindingHandler.GetDataBindingByData(organisationUnit.Id);
            // Only bindings whose parent is a group or a user count; the first one in the returned
            // order wins, and with none the result is null.
            Guid? parentId = dataBindings?.FirstOrDefault(b => b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup || b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser)?.ParentDataId;
            // Example: a user bound under a group yields that group's Id; a unit with only other
            // binding kinds yields Guid.Empty.
            return parentId ?? rootId;
        }

        #endregion

        #region CreateExtendedData

        /// <summary>
        /// Erstellt Liste der allgemeinen extended Data Einträge einer Organisationseinheit.
        /// </summary>
        /// <param name="organisationUnit">Die Daten Instanz</param>
        /// <returns>Gibt eine Liste von PrintExtendedCellHelper zurück</returns>
        private List<PrintExtendedCellHelper> CreateExtendedDataKeyValueDictionary(JalrotorOrganisationUnit organisationUnit)
        {
            // Builds the general entries shared by users and groups; the last-change entry is
            // always first and is formatted with the current culture.
            List<PrintExtendedCellHelper> listPrintExtendedCellHelper = new List<PrintExtendedCellHelper>
            {
                new(Language.PrintBaseViewResource.LastChange, organisationUnit.TimeStamp.ToString(CultureInfo.CurrentCulture))
            };
            // The valid-until entry is only added when ValidTimeStamp holds a value.
            if (organisationUnit.ValidTimeStamp != null)
            {
                listPrintExtendedCellHelper.Add(new PrintExtendedCellHelper(Language.PrintBaseViewResource.ValidUntil, organisationUnit.ValidTimeStamp.ToString()));
            }

            // Rights are joined into one text with "; ", and the separator is added only once text
            // is already present, so no leading separator appears.
            IEnumerable<JalrotorDataRight> dataRights = RightHelper.GetLegitimateDataRights(SessionId, organisationUnit.Id);
            string rights = string.Empty;
            foreach (JalrotorDataRight jalrotorDataRight in dataRights)
            {
                if (rights != string.Empty)
                {
                    rights += "; ";
                }

                // A right whose Legitimate object is not loaded but whose LegitimateId is set is
                // printed as the raw Guid.
                if (jalrotorDataRight.Legitimate == null && jalrotorDataRight.LegitimateId != Guid.Empty)
                {
                    rights += jalrotorDataRight.LegitimateId.ToString();
                }
                else
                {
                    // A right with no Legitimate and an empty LegitimateId is printed as the
                    // Everyone label. Example: one unloaded id and one open right give "<guid>;
                    // Everyone".
                    rights += jalrotorDataRight.Legitimate == null ? Language.DataRightViewResource.Everyone : jalrotorDataRight.Legitimate.ExtendedDataName();
                }
            }
            // With no rights at all, the Legitimates entry is left out rather than printed empty.
            if (rights != string.Empty)
            {
                listPrintExtendedCellHelper.Add(new PrintExtendedCellHelper(Language.PrintBaseViewResource.Legitimates, rights));
            }

            // Tags are joined with ", " in the order of organisationUnit.DataTags.
            string tags = string.Empty;
            foreach (JalrotorDataTag tag in organisationUnit.DataTags)
            {
                TagBinding tagBinding;
                // The per-session tag cache is tried first; on a miss TryGetValue leaves
                // tagBinding null.
                SingletonTagsList.GetInstance(SessionId).TagsList.TryGetValue(tag.TagId, out tagBinding);
                // On a cache miss the tag is fetched by id from the session's TagHandler; the
                // first result is used, or null if none comes back.
                JalrotorTag tmpTag = tagBinding == null ? Session.TagHandler.GetTagsFromTagIds(new List<Guid> { tag.TagId }).FirstOrDefault() : tagBinding.Tag;
                // Tags that resolve to nothing are skipped, and because the separator is only
                // added here, skipped tags leave no stray ", ".
                if (tmpTag != null)
                {
                    if (tags != string.Empty)
                    {
                        tags += ", ";
                    }

                    tags += tmpTag.DataName();
                }
            }
            // As with rights, the Tags entry is only added when at least one tag name was found.
            if (tags != string.Empty)
            {
                listPrintExtendedCellHelper.Add(new PrintExtendedCellHelper(Language.PrintBaseViewResource.Tags, tags));
            }

            return listPrintExtendedCellHelper;
        }

        /// <summary>
        /// Erstellt Liste der extended Data Einträge für Ein JalrotorOrganisationUnitUser.
        /// </summary>
        /// <param name="user">Der Benutzer</param>
        /// <returns>Gibt eine Liste von PrintExtendedCellHelper zurück</returns>
        private List<PrintExtendedCellHelper> CreateUserExtendedData(JalrotorOrganisationUnitUser user)
        {
            // The parent name falls back to the root label when GetParentId returns Guid.Empty;
            // otherwise the cached name for that Id is used.
            Guid parentId = GetParentId(user);
            string parentName = parentId == Guid.Empty ? Language.OrganisationUnitPrintViewResource.RootOrganisationUnit : Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentId);
            // The restrictive-user flag is shown as the localised Yes or No text.
            string restrictiveUser = user.RestrictiveUser ? Language.OrganisationUnitPrintViewResource.Yes : Language.OrganisationUnitPrintViewResource.No;

            // Entries appear in this order on the page; the name entry here holds LastName, while
            // the table view uses ExtendedDataName for its name cell.
            return new List<PrintExtendedCellHelper>
            {
                new(Language.OrganisationUnitPrintViewResource.ColumnType, Language.OrganisationUnitPrintViewResource.User),
                new(Language.OrganisationUnitPrintViewResource.ColumnAssignedTo, parentName),

                new(Language.OrganisationUnitPrintViewResource.ColumnFirstName, user.FirstName),
                new(Language.OrganisationUnitPrintViewResource.ColumnName, user.LastName),
                new(Language.OrganisationUnitPrintViewResource.ColumnUserName, user.UserName),
                new(Language.OrganisationUnitPrintViewResource.ColumnInitials, user.Initials),
                new(Language.OrganisationUnitPrintViewResource.ColumnDescription, user.Description),
                new(Language.OrganisationUnitPrintViewResource.ColumnActiveDirectoryDomain, user.ActiveDirectoryDomain),
                new(Language.OrganisationUnitPrintViewResource.ColumnCountry, user.Country),
                new(Language.OrganisationUnitPrintViewResource.ColumnLanguage, GetLongLanguage(user.Language)),
                new(Language.OrganisationUnitPrintViewResource.ColumnMail, user.Mail),
                new(Language.OrganisationUnitPrintViewResource.ColumnMobilephone, user.Mobilephone),
                new(Language.OrganisationUnitPrintViewResource.ColumnOffice, user.Office),
                new(Language.OrganisationUnitPrintViewResource.ColumnPhone, user.Phone),
                new(Language.OrganisationUnitPrintViewResource.ColumnPlace, user.Place),
                new(Language.OrganisationUnitPrintViewResource.ColumnProvince, user.Province),
                new(Language.OrganisationUnitPrintViewResource.ColumnStreet, user.Street),
                new(Language.OrganisationUnitPrintViewResource.ColumnZipCode, user.ZipCode),
                new(Language.OrganisationUnitPrintViewResource.ColumnLastLogin, user.LastLogin.ToString()),
                new(Language.OrganisationUnitPrintViewResource.ColumnRestrictiveUser, restrictiveUser),
            };
        }

        /// <summary>
        /// Holt die lange Sprache anhand der kurzen.
        /// </summary>
        /// <param name="shortLang">Die kurzen Sprache.</param>
        /// <returns>Lange Sprache</returns>
        private string GetLongLanguage(string shortLang)
        {
            // Maps the short codes "de" and "en" to their localised names; the match is exact and
            // case-sensitive.
            switch (shortLang)
            {
                case "de":
                    return Language.OrganisationUnitPrintViewResource.LangGerman;
                case "en":
                    return Language.OrganisationUnitPrintViewResource.LangEnglish;
                default:
                    // Any other value, including null, is returned unchanged, so an unknown code
                    // prints as stored.
                    return shortLang;
            }
        }

        /// <summary>
        /// Erstellt Liste der extended Data Einträge für Ein JalrotorOrganisationUnitGroup.
        /// </summary>
        /// <param name="group">Die Gruppe.</param>
        /// <returns>Gibt eine Liste von PrintExtendedCellHelper zurück</returns>
        private List<PrintExtendedCellHelper> CreateGroupExtendedData(JalrotorOrganisationUnitGroup group)
        {
            // Same parent lookup and root fallback as for users.
            Guid parentId = GetParentId(group);
            string parentName = parentId == Guid.Empty ? Language.OrganisationUnitPrintViewResource.RootOrganisationUnit : Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentId);
            // The IsDeactivated entry shows Yes when the group is deactivated and No otherwise.
            string activeDomain = group.IsDeactivated ? Language.OrganisationUnitPrintViewResource.Yes : Language.OrganisationUnitPrintViewResource.No;

            return new List<PrintExtendedCellHelper>
            {
                new(Language.OrganisationUnitPrintViewResource.ColumnType, Language.OrganisationUnitPrintViewResource.Group),
                new(Language.OrganisationUnitPrintViewResource.ColumnAssignedTo, parentName),
                new(Language.OrganisationUnitPrintViewResource.ColumnName, group.GroupName),
                new(Language.OrganisationUnitPrintViewResource.ColumnDescription, group.Description),
                new(Language.OrganisationUnitPrintViewResource.ColumnActiveDirectoryDomain, group.ActiveDirectoryDomain),
                new(Language.OrganisationUnitPrintViewResource.ColumnIsDeactivated, activeDomain),
            };
        }

        #endregion

        #region CreateTableRow

        /// <summary>
        /// Erstellt eine Zeile im Ergebnisarray für einen Benutzer, sofern die Argumente gesetzt sind.
        /// </summary>
        /// <param name="user">Der Benutzer</param>
        /// <param name="tableRow">Die Zeile im Ergebnisarray. Die Zeile wird in diesem Fall gefüllt.</param>
        /// <param name="hasData">Gibt zurück, ob die row mit Daten gefüllt wurde.</param>
        private void CreateUserTableRow(JalrotorOrganisationUnitUser user, TableRowHelper tableRow, out bool hasData)
        {
            // Each cell is filled only when the table defines a column with that localised name;
            // hasData becomes true if at least one of the four cells was found, and the caller
            // drops the row otherwise.
            hasData = false;

            var tableTypeCell = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == Language.OrganisationUnitPrintViewResource.ColumnType);
            if (tableTypeCell != null)
            {
                tableTypeCell.Value = Language.OrganisationUnitPrintViewResource.User;
                hasData = true;
            }

            var tableDataParentCell = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == Language.OrganisationUnitPrintViewResource.ColumnAssignedTo);
            if (tableDataParentCell != null)
            {
                // The parent lookup runs only when the assigned-to column exists, which avoids a
                // binding query for tables without it.
                Guid parentId = GetParentId(user);
                tableDataParentCell.Value = parentId == Guid.Empty ? Language.OrganisationUnitPrintViewResource.RootOrganisationUnit : Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentId);
                hasData = true;
            }

            var tableNameCell = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == Language.OrganisationUnitPrintViewResource.ColumnName);
            if (tableNameCell != null)
            {
                // The name cell uses ExtendedDataName, not a single field of the user.
                tableNameCell.Value = user.ExtendedDataName();
                hasData = true;
            }

            var tableDescriptionCell = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == Language.OrganisationUnitPrintViewResource.ColumnDescription);
            if (tableDescriptionCell != null)
            {
                tableDescriptionCell.Value = user.Description;
                hasData = true;
            }
        }

        /// <summary>
        /// Erstellt eine Zeile im Ergebnisarray für eine Gruppe, sofern die Argumente gesetzt sind.
        /// </summary>
        /// <param name="group">Die Gruppe</param>
        /// <param name="tableRow">Die Zeile im Ergebnisarray. Die Zeile wird in diesem Fall gefüllt.</param>
        /// <param name="hasData">Gibt zurück, ob die row mit Daten gefüllt wurde.</param>
        private void CreateGroupTableRow(JalrotorOrganisationUnitGroup group, TableRowHelper tableRow, out bool hasData)
        {
            // Same column-driven filling as for users, with the group label in the type cell and
            // the group's own name and description.
            hasData = false;

            var tableTypeCell = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == Language.OrganisationUnitPrintViewResource.ColumnType);
            if (tableTypeCell != null)
            {
                tableTypeCell.Value = Language.OrganisationUnitPrintViewResource.Group;
                hasData = true;
            }

            var tableDataParentCell = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == Language.OrganisationUnitPrintViewResource.ColumnAssignedTo);
            if (tableDataParentCell != null)
            {
                // Groups without a group or user parent binding are shown as assigned to the root
                // unit.
                Guid parentId = GetParentId(group);
                tableDataParentCell.Value = parentId == Guid.Empty ? Language.OrganisationUnitPrintViewResource.RootOrganisationUnit : Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentId);
                hasData = true;
            }

            var tableNameCell = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == Language.OrganisationUnitPrintViewResource.ColumnName);
            if (tableNameCell != null)
            {
                tableNameCell.Value = group.ExtendedDataName();
                hasData = true;
            }

            var tableDescriptionCell = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == Language.OrganisationUnitPrintViewResource.ColumnDescription);
            if (tableDescriptionCell != null)
            {
                tableDescriptionCell.Value = group.Description;
                hasData = true;
            }
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Erstellt die Überschrift der Seite.
        /// </summary>
        /// <param name="organisationUnit">Die Organisationseinheit</param>
        /// <returns>Die Überschrift der Seite.</returns>
        private string CreateCaption(JalrotorOrganisationUnit organisationUnit)
        {
            // The page caption is the unit's DataName, so users and groups use the same caption
            // rule.
            return organisationUnit.DataName();
        }

        #endregion

        #region PrintModelBaseMethods

        /// <inheritdoc/>
        protected override int GetCount(ListFilter listFilter)
        {
            // Groups and users are counted separately with the same filter; with no Session both
            // stay null.
            int? organisationUnitgroupCount = Session?.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeGroup, listFilter);
            int? userCount = Session?.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeUser, listFilter);
            // Adding two int? values gives null if either is null, which then becomes 0. Example:
            // 3 groups and 5 users give 8; a missing Session gives 0.
            return (organisationUnitgroupCount + userCount) ?? 0;
        }

        /// <inheritdoc/>
        protected override IList<JalrotorOrganisationUnit> GetList(ListFilter listfilter)
        {
            // The incoming filter is passed through SetPrintFilter before the handler call, and
            // the result is sent to the server as the list filter.
            ListFilter orgUnitLFilter = SetPrintFilter(listfilter);
            List<JalrotorOrganisationUnit> items = Session?.OrganisationUnitHandler.GetOrganisationUnitList(orgUnitLFilter);

            // The result is copied and sorted by DataName; a missing Session or a null result from
            // the handler returns null.
            return items?.ToList().OrderBy(p => p.DataName()).ToList();
        }

        /// <inheritdoc/>
        protected override JalrotorEntityObjectType[] EntityObjectTypes => new[] { JalrotorEntityObjectType.EntityObjectTypeUser, JalrotorEntityObjectType.EntityObjectTypeGroup }; // Enthält die DataTypes auf die die PrintList zugriff hat.

        /// <inheritdoc/>
        public override IList<JalrotorOrganisationUnit> ItemList => OrganisationUnitList;

        /// <inheritdoc/>
        protected override string PrintErrorsTitle => Language.OrganisationUnitPrintViewResource.PrintErrorsTitle;

        /// <summary>
        /// Data Base name for General data
        /// </summary>
        public override string DataBaseName => CurrentSession.DatabaseName;

        /// <summary>
        /// General data for creation 
        /// </summary>
        public override string CreationInformation => $"{DateTime.Now}, {CurrentSession.User.ExtendedDataName()}";

        /// <inheritdoc/>
        public override string ViewType { get; set; }

        /// <summary>
        /// General data for hedear
        /// </summary>
        public override string ModuleName => Language.MainNavigationResource.OrganisationUnits;

        /// <inheritdoc/>
        public override JalrotorEntityObjectType PrintType => JalrotorEntityObjectType.EntityObjectTypeGroup; // Hauptbezug für LFilter & Rechte Prüfung 

        /// <inheritdoc/>
        public override List<JalrotorOrganisationUnit> InitializeTableData(bool checkRights, ProgressTask task)
        {
            // Needs InitializeTableHelper to have run first, since rows are built from
            // TableHelper.Columns and added to TableHelper.Rows.
            if (OrganisationUnitList == null || !OrganisationUnitList.Any())
            {
                return null;
            }

            try
            {
                // Collects units that failed the print check; it is what the method returns.
                List<JalrotorOrganisationUnit> organisationUnitsWithoutPrintRight = new List<JalrotorOrganisationUnit>();

                // The lambda runs once per unit through the ProgressTask; what happens to an
                // exception thrown from it is left to task.Foreach.
                task.Foreach(OrganisationUnitList, (organisationUnit, handle) =>
                {
                    var user = organisationUnit as JalrotorOrganisationUnitUser;
                    var group = organisationUnit as JalrotorOrganisationUnitGroup;

                    bool hasData = false;
                    // Rights are checked only when asked; without the check every unit is added to
                    // the table.
                    if (checkRights)  // Rechte Check der durch die Liste gegebenen ids
                    {
                        try
                        {
                            CheckOrganisationUnitContainerRights(organisationUnit);
                        }
                        catch (JalrotorExceptionRight exception)
                        {
                            if (exception.ExceptionCode == JalrotorExceptionCode.MissingPrintRight)
                            {
                                // The unit is recorded before the exception is rethrown, so the
                                // returned list names it even though its row is not built.
                                organisationUnitsWithoutPrintRight.Add(organisationUnit);
                            }
                            // Rethrown for every right exception, including codes other than
                            // MissingPrintRight, which are not recorded.
                            throw;
                        }
                    }

                    // A new row is built on the column set from InitializeTableHelper, tagged with
                    // the runtime type of the unit.
                    TableRowHelper row = new TableRowHelper(organisationUnit.GetType(), TableHelper.Columns);

                    // Units that are neither users nor groups leave hasData false, so no row is
                    // added for them.
                    if (user != null)
                    {
                        CreateUserTableRow(user, row, out hasData);
                    }
                    else if (group != null)
                    {
                        CreateGroupTableRow(group, row, out hasData);
                    }

                    // Rows in which no column matched are not added to the table.
                    if (hasData)
                    {
                        TableHelper.Rows.Add(row);
                    }
                }, new ProgressLoopBehaviour<JalrotorOrganisationUnit>
                {
                    DataIdSelector = organisationUnit => organisationUnit.Id,
                    DataNameSelector = (organisationUnit =>
                    {
                        var user = organisationUnit as JalrotorOrganisationUnitUser;
                        var group = organisationUnit as JalrotorOrganisationUnitGroup;
                        var dataName = string.Empty;

                        // Labels the unit for the progress loop as user or group plus its
                        // DataName; any other kind gets an empty name.
                        dataName = user != null ? Language.OrganisationUnitPrintViewResource.User + " " + organisationUnit.DataName() : group != null ? Language.OrganisationUnitPrintViewResource.Group + " " + organisationUnit.DataName() : dataName;
                        return dataName;
                    }),
                    DataProgressInfoSelector = organisationUnit =>
                    {
                        var user = organisationUnit as JalrotorOrganisationUnitUser;
                        // The progress text treats every non-user as a group, unlike the name
                        // selector above.
                        return string.Format(Language.OrganisationUnitPrintViewResource.ProgressPrepareOrganisationUnits, user != null ? Language.OrganisationUnitPrintViewResource.User : Language.OrganisationUnitPrintViewResource.Group, organisationUnit.DataName());
                    }
                }, writeError: false);

                // Empty when rights were not checked or all units passed.
                return organisationUnitsWithoutPrintRight;
            }
            catch (Exception exception)
            {
                // Any failure of the whole loop is written to the trace and then rethrown
                // unchanged to the caller.
                PsrTrace.Instance.WriteLine(exception);
                throw;
            }
        }

        /// <inheritdoc/>
        public override List<JalrotorOrganisationUnit> InitializeExtendedData(bool checkRights, ProgressTask task)
        {
            // Needs InitializeExtendedHelper to have run first, since items go into
            // PrintExtendedHelper.Items.
            if (OrganisationUnitList == null || !OrganisationUnitList.Any())
            {
                return null;
            }

            try
            {
                // As in the table path, units missing the print right are collected here and
                // returned.
                List<JalrotorOrganisationUnit> organisationUnitsWithoutPrintRight = new List<JalrotorOrganisationUnit>();

                task.Foreach(OrganisationUnitList, (organisationUnit, handle) =>
                {
                    var user = organisationUnit as JalrotorOrganisationUnitUser;
                    var group = organisationUnit as JalrotorOrganisationUnitGroup;
                    if (checkRights)  // Rechte Check der durch die Liste gegebenen ids
                    {
                        try
                        {
                            CheckOrganisationUnitContainerRights(organisationUnit);
                        }
                        catch (JalrotorExceptionRight exception)
                        {
                            // Recorded before rethrowing; only the MissingPrintRight code is
                            // recorded.
                            if (exception.ExceptionCode == JalrotorExceptionCode.MissingPrintRight)
                            {
                                organisationUnitsWithoutPrintRight.Add(organisationUnit);
                            }

                            throw;
                        }
                    }

                    // A unit that is neither user nor group keeps this empty list, so its page
                    // shows only the general entries.
                    List<PrintExtendedCellHelper> listPrintExtendedCellHelper = new List<PrintExtendedCellHelper>();

                    if (user != null)
                    {
                        listPrintExtendedCellHelper = CreateUserExtendedData(user);
                    }
                    else if (group != null)
                    {
                        listPrintExtendedCellHelper = CreateGroupExtendedData(group);

                    }

                    // The general entries (last change, valid until, rights, tags) are built for
                    // every unit whatever its type.
                    List<PrintExtendedCellHelper> extendedDataNameKeyValueDictionary = CreateExtendedDataKeyValueDictionary(organisationUnit);
                    // The parent is looked up again for the item's assigned name; for root units
                    // it stays empty here, while the type-specific entries show the root label.
                    Guid parentId = GetParentId(organisationUnit);
                    var parentName = string.Empty;
                    if (parentId != Guid.Empty)
                    {
                        parentName = Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentId);
                    }

                    // The item is created with typeof(JalrotorContainer) as its type for every
                    // unit, users and groups alike.
                    PrintExtendedItemHelper printExtendedItemHelper = new PrintExtendedItemHelper(typeof(JalrotorContainer), CreateCaption(organisationUnit), listPrintExtendedCellHelper, extendedDataNameKeyValueDictionary) { AssignedOrganisationUnitName = parentName };
                    // Items are added in the order of OrganisationUnitList, as sorted by
                    // InitializeExtendedHelper.
                    PrintExtendedHelper.Items.Add(printExtendedItemHelper);
                }, new ProgressLoopBehaviour<JalrotorOrganisationUnit>
                {
                    DataIdSelector = organisationUnit => organisationUnit.Id,
                    DataNameSelector = (organisationUnit =>
                    {
                        var user = organisationUnit as JalrotorOrganisationUnitUser;
                        var group = organisationUnit as JalrotorOrganisationUnitGroup;
                        var dataName = string.Empty;

                        // Same labelling as in the table path: user or group prefix, empty for
                        // other kinds.
                        dataName = user != null ? Language.OrganisationUnitPrintViewResource.User + " " + organisationUnit.DataName() : group != null ? Language.OrganisationUnitPrintViewResource.Group + " " + organisationUnit.DataName() : dataName;
                        return dataName;
                    }),
                    DataProgressInfoSelector = organisationUnit =>
                    {
                        var user = organisationUnit as JalrotorOrganisationUnitUser;
                        // As above, any non-user is described as a group in the progress text.
                        return string.Format(Language.OrganisationUnitPrintViewResource.ProgressPrepareOrganisationUnits, user != null ? Language.OrganisationUnitPrintViewResource.User : Language.OrganisationUnitPrintViewResource.Group, organisationUnit.DataName());
                    }
                }, writeError: false);

                return organisationUnitsWithoutPrintRight;
            }
            catch (Exception exception)
            {
                // Logged to the trace and rethrown, as in InitializeTableData.
                PsrTrace.Instance.WriteLine(exception);
                throw;
            }
        }

        /// <inheritdoc/>
        public override void InitializeTableHelper(IList<JalrotorOrganisationUnit> organisationUnitList)
        {
            // Sorts by the text of each unit's DataType in descending order, so units of one type
            // stay together, then by ExtendedDataName ascending; a null argument leaves the list
            // null.
            OrganisationUnitList = organisationUnitList?.OrderByDescending(p => p.DataType().ToString()).ThenBy(p => p.ExtendedDataName()).ToList();

            // A new TableHelper replaces any previous one, so rows from an earlier run are
            // dropped; the column names must match those CreateUserTableRow and
            // CreateGroupTableRow look up.
            TableHelper = new TableHelper
            {
                Columns = new List<TableColumnHelper>
                {
                    new(Language.OrganisationUnitPrintViewResource.ColumnType, 0),
                    new(Language.OrganisationUnitPrintViewResource.ColumnAssignedTo, 1),
                    new(Language.OrganisationUnitPrintViewResource.ColumnName, 2),
                    new(Language.OrganisationUnitPrintViewResource.ColumnDescription,  3)
                }
            };

            // Marks the model as using the tabular view.
            ViewType = Language.OrganisationUnitPrintViewResource.TabularView;
        }

        /// <inheritdoc/>
        public override void InitializeExtendedHelper(IList<JalrotorOrganisationUnit> organisationUnitList)
        {
            // Same ordering as the table view, so both views list units in the same sequence.
            OrganisationUnitList = organisationUnitList?.OrderByDescending(p => p.DataType().ToString()).ThenBy(p => p.ExtendedDataName()).ToList();

            // A fresh helper drops items from any earlier extended run.
            PrintExtendedHelper = new PrintExtendedHelper();

            // Marks the model as using the extended view.
            ViewType = Language.OrganisationUnitPrintViewResource.ExtendedView;
        }

        /// <inheritdoc/>
        public override void ClearItemsWithoutPermission(IList<JalrotorOrganisationUnit> data)
        {
           // Hier nichts gemacht aufgrund vorher in der InitializeTableData
           
        }
        #endregion
    }
}
