/*
 * Exports users and groups of the organisation tree to a CSV file within an export wizard based on
 * ExportWizardModelBase. GetImportFields fixes the 24 column names and their order. RunCsvExport
 * turns that list, through GetCsvColumnHeaders, into a name-to-index map and fills one grid row
 * per item with it. RefreshPreview uses the same names for its localized header captions above
 * fixed sample rows. GetCount and GetList query the session's handlers with a ListFilter.
 * RunCsvExport checks the target folder and rights, fills the grid under a progress task and
 * writes the text built from it to a single file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using JalrotorExceptionLib;
using AlleRo;
using JalrotorStringLib;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Wizard model for one kind of export: nodes holding either a user or a group organisation
    /// unit, selected through a ListFilter.
    /// </summary>
    public class OrganisationUnitExportWizardModel : ExportWizardModelBase<OrganisationUnitNode, ListFilter>
    {
        #region Overrides of ExportWizardModelBase<OrganisationUnitNode,ListFilter>

        /// <summary>
        /// Localized description of the produced files, taken from the wizard's resource class.
        /// </summary>
        public override string ExportFilesDescription => OrganisationUnitExportWizardViewRessource.ExportFilesDescription;

        /// <summary>
        /// Localized name for the export task, from the same resource class as the other texts
        /// here.
        /// </summary>
        public override string ExportTaskName => OrganisationUnitExportWizardViewRessource.OrganisationUnitExportTaskName;

        /// <summary>
        /// Rebuilds the preview list from scratch, so repeated calls after a change of separator or
        /// qualifier never stack old lines.
        /// </summary>
        public override void RefreshPreview()
        {
            // Clears first because every call adds the header and sample rows again.
            PreviewItems.Clear();

            var data = GetImportFields();

            // The header line is added only when column captions are wanted, so the sample rows
            // are the whole preview otherwise.
            if (TakeColumnCaption)
            {
                // Captions are joined with the separator between them but not after the last one;
                // with fields A and B, qualifier " and separator ; the result is "A";"B".
                var headerLine = string.Empty;
                for (var i = 0; i < data.Length; i++)
                {
                    // Captions are looked up as resources named "Column_" plus the field name, so
                    // adding a field to GetImportFields needs a matching resource entry.
                    var columnText = LanguageHelper.GetStringResourceByName("Column_" + data[i], typeof(OrganisationUnitExportWizardViewRessource));
                    // Only the last caption skips the trailing separator, which keeps the header's
                    // field count equal to the column count.
                    if (i == data.Length - 1) //last token
                        headerLine += TextQualifier + columnText + TextQualifier;
                    else
                        headerLine += TextQualifier + columnText + TextQualifier + SelectedSeparator;
                }
                // The header sits above the sample rows, as it would in the exported file.
                PreviewItems.Add(headerLine);
            }

            // Fixed sample rows, not loaded data: each holds 24 qualified values in the order of
            // GetImportFields, so they show the effect of the chosen separator and qualifier and
            // must be changed with that list.
            PreviewItems.Add(TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "Sales" + TextQualifier + SelectedSeparator + TextQualifier + "Sales Beschreibung" + TextQualifier + SelectedSeparator + TextQualifier + "123456" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 16:35" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "EntityObjectTypeGroup" + TextQualifier + SelectedSeparator + TextQualifier + "fe57e391-00cc-4acd-b646-437214de8ccf" + TextQualifier + SelectedSeparator + TextQualifier + "00000000-0000-0000-0000-000000000000" + TextQualifier);
            // A sample user row: the user columns are filled and the group name column is empty,
            // as in a real user row.
            PreviewItems.Add(TextQualifier + "Hans" + TextQualifier + SelectedSeparator + TextQualifier + "Mustermann" + TextQualifier + SelectedSeparator + TextQualifier + "Hans.Mustermann" + TextQualifier + SelectedSeparator + TextQualifier + "HM" + TextQualifier + SelectedSeparator + TextQualifier + "de" + TextQualifier + SelectedSeparator + TextQualifier + "Einzelbüro 01" + TextQualifier + SelectedSeparator + TextQualifier + "+49 123 456789" + TextQualifier + SelectedSeparator + TextQualifier + "+49 160 123456" + TextQualifier + SelectedSeparator + TextQualifier + "hans@mustermann.example" + TextQualifier + SelectedSeparator + TextQualifier + "12345" + TextQualifier + SelectedSeparator + TextQualifier + "Musterst. 1" + TextQualifier + SelectedSeparator + TextQualifier + "Musterort" + TextQualifier + SelectedSeparator + TextQualifier + "Rheinland-Pfalz" + TextQualifier + SelectedSeparator + TextQualifier + "Deutschland" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "Hans Mustermann's Beschreibung" + TextQualifier + SelectedSeparator + TextQualifier + "-1" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 17:01" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "EntityObjectTypeUser" + TextQualifier + SelectedSeparator + TextQualifier + "1b84dd23-f38e-4760-915d-c8c0d7e128e0" + TextQualifier + SelectedSeparator + TextQualifier + "fe57e391-00cc-4acd-b646-437214de8ccf" + TextQualifier);
            // A sample group row: only the group-related columns from the group name onward carry
            // values.
            PreviewItems.Add(TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "Marketing" + TextQualifier + SelectedSeparator + TextQualifier + "Marketing's Beschreibung" + TextQualifier + SelectedSeparator + TextQualifier + "234567" + TextQualifier + SelectedSeparator + TextQualifier + "2b8e477c-7810-40a4-9fc4-673b8f51ba39" + TextQualifier + SelectedSeparator + TextQualifier + "True" + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 17:15" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "EntityObjectTypeGroup" + TextQualifier + SelectedSeparator + TextQualifier + "8e7a6e1d-0d4b-4627-8ca0-07fed5bb40d7" + TextQualifier + SelectedSeparator + TextQualifier + "00000000-0000-0000-0000-000000000000" + TextQualifier);
            // A further user row, whose value in the last column matches the Id value of the group
            // row above.
            PreviewItems.Add(TextQualifier + "Karl" + TextQualifier + SelectedSeparator + TextQualifier + "Probe" + TextQualifier + SelectedSeparator + TextQualifier + "Karl.Probe" + TextQualifier + SelectedSeparator + TextQualifier + "KP" + TextQualifier + SelectedSeparator + TextQualifier + "de" + TextQualifier + SelectedSeparator + TextQualifier + "Einzelbüro 02" + TextQualifier + SelectedSeparator + TextQualifier + "+49 456 789012" + TextQualifier + SelectedSeparator + TextQualifier + "+49 171 345678" + TextQualifier + SelectedSeparator + TextQualifier + "karl@probe.example" + TextQualifier + SelectedSeparator + TextQualifier + "67890" + TextQualifier + SelectedSeparator + TextQualifier + "Schloßallee 28" + TextQualifier + SelectedSeparator + TextQualifier + "Parkhausen" + TextQualifier + SelectedSeparator + TextQualifier + "Hessen" + TextQualifier + SelectedSeparator + TextQualifier + "Deutschland" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "Karl Probe's Beschreibung" + TextQualifier + SelectedSeparator + TextQualifier + "-16777216" + TextQualifier + SelectedSeparator + TextQualifier + "3a05b076-10c9-4465-930f-b638a1538a64" + TextQualifier + SelectedSeparator + TextQualifier + "True" + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 17:15" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "EntityObjectTypeUser" + TextQualifier + SelectedSeparator + TextQualifier + "36ad0260-c747-4032-af67-ae368e136b55" + TextQualifier + SelectedSeparator + TextQualifier + "8e7a6e1d-0d4b-4627-8ca0-07fed5bb40d7" + TextQualifier);
            // The last sample row, again a user under the same group, so the preview shows several
            // children of one parent.
            PreviewItems.Add(TextQualifier + "Lena" + TextQualifier + SelectedSeparator + TextQualifier + "Beispiel" + TextQualifier + SelectedSeparator + TextQualifier + "Lena.Beispiel" + TextQualifier + SelectedSeparator + TextQualifier + "LB" + TextQualifier + SelectedSeparator + TextQualifier + "de" + TextQualifier + SelectedSeparator + TextQualifier + "Einzelbüro 03" + TextQualifier + SelectedSeparator + TextQualifier + "+49 789 890123" + TextQualifier + SelectedSeparator + TextQualifier + "+49 175 456789" + TextQualifier + SelectedSeparator + TextQualifier + "lena@beispiel.example" + TextQualifier + SelectedSeparator + TextQualifier + "78901" + TextQualifier + SelectedSeparator + TextQualifier + "Wienerstr. 53" + TextQualifier + SelectedSeparator + TextQualifier + "Waldhofen" + TextQualifier + SelectedSeparator + TextQualifier + "Bayern" + TextQualifier + SelectedSeparator + TextQualifier + "Deutschland" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "Lena Beispiel's Beschreibung" + TextQualifier + SelectedSeparator + TextQualifier + "-23296" + TextQualifier + SelectedSeparator + TextQualifier + "e4313718-346b-4339-aaa6-ffe1254c4c15" + TextQualifier + SelectedSeparator + TextQualifier + "True" + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 17:15" + TextQualifier + SelectedSeparator + TextQualifier + "" + TextQualifier + SelectedSeparator + TextQualifier + "EntityObjectTypeUser" + TextQualifier + SelectedSeparator + TextQualifier + "b3821c8a-e28c-4330-a0f0-15aef2e6cc0b" + TextQualifier + SelectedSeparator + TextQualifier + "8e7a6e1d-0d4b-4627-8ca0-07fed5bb40d7" + TextQualifier);
        }

        /// <summary>
        /// Counts users and groups separately with the same filter and adds the two results.
        /// </summary>
        protected override int GetCount(ListFilter listFilter)
        {
            // Without a session each part falls back to 0, so the total is 0 instead of an
            // exception.
            return (Session?.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeUser, listFilter) ?? 0) +
                   (Session?.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeGroup, listFilter) ?? 0);
        }

        /// <summary>
        /// Loads the filtered nodes as a dictionary from the organisation unit handler and returns
        /// its values as a list.
        /// </summary>
        protected override IList<OrganisationUnitNode> GetList(ListFilter listFilter)
        {
            // Null-conditional access: with no session, or a null dictionary, the method returns
            // null rather than an empty list.
            var dic = Session?.OrganisationUnitHandler.LoadOrganisationUnitNodeList(listFilter);
            // Only the dictionary values are used; its keys are not part of the result.
            return dic?.Values.ToList();
        }

        /// <summary>
        /// Users and groups are the two entity types this wizard covers, the same pair GetCount
        /// counts.
        /// </summary>
        protected override JalrotorEntityObjectType[] EntityObjectTypes => new[]
                                                                      {
                                                                              JalrotorEntityObjectType.EntityObjectTypeUser,
                                                                              JalrotorEntityObjectType.EntityObjectTypeGroup
                                                                      };

        /// <summary>
        /// Defines the CSV columns and their order; the position of a name here is its column index
        /// in the export grid.
        /// </summary>
        private static string[] GetImportFields()
        {
            // User-only columns come first, then the group name, then the columns both kinds
            // share; each name must stay unique for GetCsvColumnHeaders.
            return new[]
                   {
                           "FirstName",
                           "LastName",
                           "UserName",
                           "Initials",
                           "Language",
                           "Office",
                           "Phone",
                           "Mobilephone",
                           "Mail",
                           "ZipCode",
                           "Street",
                           "Place",
                           "Province",
                           "Country",
                           "GroupName",
                           "Description",
                           "Color",
                           "ActiveDirectoryObjektId",
                           "ActiveDirectorySync",
                           "TimeStamp",
                           "ValidTimeStamp",
                           "DataType",
                           "Id",
                           "ParentOrganisationUnitId"
                   };
        }

        /// <summary>
        /// Maps each column name to its index, for example "FirstName" to 0 and
        /// "ParentOrganisationUnitId" to 23.
        /// </summary>
        private static Dictionary<string, int> GetCsvColumnHeaders()
        {
            // A new array is built on every call, so the map always reflects the current field
            // list.
            var columnHeaders = GetImportFields();
            // Array.IndexOf returns the first match, and ToDictionary throws if a name appears
            // twice, so duplicate field names would stop the export.
            return columnHeaders.ToDictionary(d => d, d => Array.IndexOf(columnHeaders, d));
        }

        /// <summary>
        /// Checks preconditions, then fills a string grid with one row per item and one column per
        /// field, and writes it as CSV text to a single file.
        /// </summary>
        protected override void RunCsvExport(IList<OrganisationUnitNode> items, ProgressTask task)
        {
            // The checks run in a fixed order: folder exists, folder writable, export option
            // allowed, items present; the first failure throws before any data is read.
            if (!DoesDirectoryExists(ExportPath))
            {
                throw new JalrotorException(
                    "Invalid export path!", JalrotorExceptionCode.ExportInvalidExportPath);
            }

            // Write access is tested only after the folder is known to exist.
            if (!HasWriteAccessToFolder(ExportPath))
            {
                throw new JalrotorException(
                    "Not write access to the export path!", JalrotorExceptionCode.ExportMissingWriteRights);
            }

            // The export right is read from the user options; only a true result lets the export
            // continue.
            if (!Session.OptionHandler.GetBoolOption("UserRightOptionExport", false, true, false))
            {
                throw new JalrotorException(
                        "No right to export!", JalrotorExceptionCode.UserMissingRightForAction);
            }

            // A null or empty list is rejected, so the grid below always has at least one row.
            if (items == null || items.Count == 0)
            {
                throw new JalrotorException(
                        "RunCsvExport - No Items", JalrotorExceptionCode.OrganisationExportNoItems);
            }

            // Shows the preparation message on the task before the loop starts reporting per-item
            // progress.
            task.SetProgressInfo(OrganisationUnitExportWizardViewRessource.ProgressPrepareOrganisationUnits, true);
            // Despite its name this variable is the name-to-index dictionary; its count sets the
            // grid width, 24 columns.
            var headersHashSet = GetCsvColumnHeaders();
            // Cells not written stay null, so a user row has no group name and a group row has no
            // user fields.
            var exportData = new string[items.Count, headersHashSet.Count];

            // Row counter shared with the loop body; it must advance once per item so each row
            // matches one item.
            var i = 0;
            // Each item is handled inside its own try block, so one failing node does not stop the
            // rest of the export.
            task.Foreach(items, (node, handle) =>
                {
                    // Everything inside the try, including the logbook call, counts toward the
                    // item's failure.
                    try
                    {
                        // Rights are checked per object; a node without export rights ends in the
                        // catch block and its row is blanked.
                        if (!node.OrganisationUnit.CheckRights(SessionId, Rights.RightExport))
                        {
                            throw new JalrotorExceptionRight(
                                    "VerifyObjectRight: No export right", JalrotorExceptionCode.ObjectMissingSubmitTransactionRight);
                        }

                        // Pattern matching picks the unit type; units that are neither user nor
                        // group leave their row all null but still get a logbook entry.
                        if (node.OrganisationUnit is JalrotorOrganisationUnitUser user)
                        {
                            // Each value goes to the column its name maps to, so the assignment
                            // order does not matter.
                            exportData[i, headersHashSet["FirstName"]] = user.FirstName;
                            exportData[i, headersHashSet["LastName"]] = user.LastName;
                            exportData[i, headersHashSet["UserName"]] = user.UserName;
                            exportData[i, headersHashSet["Initials"]] = user.Initials;
                            exportData[i, headersHashSet["Description"]] = user.Description;
                            exportData[i, headersHashSet["Language"]] = user.Language;
                            exportData[i, headersHashSet["Office"]] = user.Office;
                            exportData[i, headersHashSet["Phone"]] = user.Phone;
                            exportData[i, headersHashSet["Mobilephone"]] = user.Mobilephone;
                            exportData[i, headersHashSet["Mail"]] = user.Mail;
                            exportData[i, headersHashSet["ZipCode"]] = user.ZipCode;
                            exportData[i, headersHashSet["Street"]] = user.Street;
                            exportData[i, headersHashSet["Place"]] = user.Place;
                            exportData[i, headersHashSet["Province"]] = user.Province;
                            exportData[i, headersHashSet["Country"]] = user.Country;
                            // Non-string values are converted with ToString, so the text form
                            // depends on each type's own formatting.
                            exportData[i, headersHashSet["Color"]] = user.Color.ToString();
                            exportData[i, headersHashSet["ActiveDirectoryObjektId"]] = user.ActiveDirectoryObjektId.ToString();
                            exportData[i, headersHashSet["ActiveDirectorySync"]] = user.ActiveDirectorySync.ToString();
                            // Timestamps use the current culture, so the same data gives different
                            // date text on machines with different regional settings.
                            exportData[i, headersHashSet["TimeStamp"]] = user.TimeStamp.ToString(CultureInfo.CurrentCulture);
                            // A missing valid-from timestamp leaves the cell null instead of an
                            // empty date.
                            exportData[i, headersHashSet["ValidTimeStamp"]] = user.ValidTimeStamp?.ToString(CultureInfo.CurrentCulture);
                            exportData[i, headersHashSet["Id"]] = user.Id.ToString();
                            // The parent id is first taken from the node; the block below can
                            // replace it for users.
                            exportData[i, headersHashSet["ParentOrganisationUnitId"]] = node.ParentOrganisationUnitId.ToString();
                            exportData[i, headersHashSet["DataType"]] = user.DataType().ToString();

                            // When the node's parent id counts as empty, the user's first parent
                            // data binding supplies it instead; with no bindings the node's value
                            // stays.
                            if (JalrotorStringFunc.IsEmpty(node.ParentOrganisationUnitId))
                            {

                                // The bindings are read once and used only if the list exists and
                                // holds at least one entry.
                                var parentDataBindings = user.ParentDataBindings;
                                if (parentDataBindings != null && !parentDataBindings.Empty())
                                {
                                    // Only index 0 is used, so a user bound to several parents
                                    // exports just the first one.
                                    exportData[i, headersHashSet["ParentOrganisationUnitId"]] =
                                            parentDataBindings[0].ParentDataId.ToString();
                                }
                            }
                        }
                        else if (node.OrganisationUnit is JalrotorOrganisationUnitGroup group)
                        {
                            // Groups fill only the shared columns and the group name; the user
                            // columns stay null.
                            exportData[i, headersHashSet["GroupName"]] = group.GroupName;
                            exportData[i, headersHashSet["Description"]] = group.Description;
                            exportData[i, headersHashSet["Color"]] = group.Color.ToString();
                            exportData[i, headersHashSet["ActiveDirectoryObjektId"]] = group.ActiveDirectoryObjektId.ToString();
                            exportData[i, headersHashSet["ActiveDirectorySync"]] = group.ActiveDirectorySync.ToString();
                            exportData[i, headersHashSet["TimeStamp"]] = group.TimeStamp.ToString(CultureInfo.CurrentCulture);
                            exportData[i, headersHashSet["ValidTimeStamp"]] = group.ValidTimeStamp?.ToString(CultureInfo.CurrentCulture);
                            exportData[i, headersHashSet["Id"]] = group.Id.ToString();
                            exportData[i, headersHashSet["ParentOrganisationUnitId"]] = node.ParentOrganisationUnitId.ToString();
                            exportData[i, headersHashSet["DataType"]] = group.DataType().ToString();
                        }

                        // The logbook entry is written only after the row is filled; if it throws,
                        // the catch below blanks the row anyway.
                        LogbookHelper.AddLogbookEntry(SessionId, QuaveVia.PsrService.JalrotorLogbookEvent.MtoLogbookEventExport, node.OrganisationUnit.Id, node.OrganisationUnit.DataType(), "");
                    }
                    catch (Exception ex)
                    {
                        // Passes the failed node and its exception to the progress handle so the
                        // task can report it.
                        handle.ExceptionHappened(node, ex);
                        // Clears every cell of the row, so partly filled data from a failing item
                        // never reaches the file.
                        for (var j = 0; j < headersHashSet.Count; j++)
                            exportData[i, j] = null;
                    }
                    finally
                    {
                        // Runs on success and on failure alike, keeping the counter in step with
                        // the items.
                        i++;
                    }
                },
                new ProgressLoopBehaviour<OrganisationUnitNode>
                {
                    DataIdSelector = node => node.OrganisationUnit.Id,
                    DataNameSelector = node => string.Format(OrganisationUnitExportWizardViewRessource.ErrorText, node.OrganisationUnit.DataName()),
                    DataProgressInfoSelector = node => string.Format(OrganisationUnitExportWizardViewRessource.ProgressOrganisationUnitItem, node.OrganisationUnit.DataName())
                }, false);

            // The file name comes from the resources and is joined to the export path with a
            // backslash.
            var exportFilePath = ExportPath + "\\" + OrganisationUnitExportWizardViewRessource.CSVExportFilename;
            // Header names come from the dictionary keys, built in the order of GetImportFields,
            // and the grid holds rows in item order.
            var exportText = GetCsvExportText(headersHashSet.Keys.ToList(), exportData);

            // Written in one step after all rows are prepared, so nothing is written if the loop
            // throws.
            WriteCsvTextToFile(exportFilePath, exportText);
        }

        #endregion
    }
}
