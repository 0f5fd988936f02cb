/*
 * Exports password containers to CSV files, one file per base container, and builds a fixed sample
 * preview for the wizard. RunCsvExport checks the target folder, write access, the export option
 * and the input, then groups the containers by BaseContainerId. For each group,
 * GetCsvColumnHeaders turns item names into column indexes, and a string grid with one row per
 * container is filled, decrypting encrypted items where allowed and recording per-item errors on
 * the ProgressTask. Each grid is rendered by GetCsvExportText and written by WriteCsvTextToFile
 * under a name built from the base container, made unique across groups. GetCount and GetList
 * fetch the password containers through the session.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Text;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Singletons;
using PrisaRio;
using AlleLio;
using Language = AlleLio.Language;
using QuaveVia.PsrService;
using PsrClientLayer.Extensions;

namespace PsrClientLayer.Models
{
    public class PasswordExportWizardModel : ExportWizardModelBase<JalrotorContainer, ContainerListFilter>
    {
        public override string ExportFilesDescription => Language.PasswordExportWizardViewRessource.ExportFilesDescription;

        public override string ExportTaskName => Language.PasswordExportWizardViewRessource.PasswordExportTaskName;

        /// <summary>
        /// Rebuilds the preview list from scratch on each call, so changes to the separator, the
        /// text qualifier or the caption flag show up on the next refresh.
        /// </summary>
        public override void RefreshPreview()
        {
            PreviewItems.Clear();

            // The header row is added only when column captions are wanted, and it uses the same
            // five-column layout as the sample rows.
            if (TakeColumnCaption)
            {
                PreviewItems.Add(TextQualifier +
                                 Language.PasswordExportWizardViewRessource.PreviewFirstColumnHeader + TextQualifier + SelectedSeparator +
                                 TextQualifier + Language.PasswordExportWizardViewRessource.PreviewSecondColumnHeader + TextQualifier + SelectedSeparator +
                                 TextQualifier + Language.PasswordExportWizardViewRessource.PreviewThirdColumnHeader + TextQualifier + SelectedSeparator +
                                 TextQualifier + Language.PasswordExportWizardViewRessource.PreviewFourthColumnHeader + TextQualifier + SelectedSeparator +
                                 TextQualifier + Language.PasswordExportWizardViewRessource.PreviewFifthColumnHeader + TextQualifier
                                 );
            }

            // These five rows are fixed sample data for the preview and are not read from any
            // container.
            PreviewItems.Add(TextQualifier + "Google" + TextQualifier + SelectedSeparator + TextQualifier + "Alex.Sample" + TextQualifier + SelectedSeparator + TextQualifier + "2iNHxhsk5O7v" + TextQualifier + SelectedSeparator + TextQualifier + "http://www.google.de" + TextQualifier + SelectedSeparator + TextQualifier + "alex@sample.example" + TextQualifier);
            PreviewItems.Add(TextQualifier + "Paypal" + TextQualifier + SelectedSeparator + TextQualifier + "Chris.Demo" + TextQualifier + SelectedSeparator + TextQualifier + "ojymD6i5Rj8R" + TextQualifier + SelectedSeparator + TextQualifier + "http://www.paypal.com" + TextQualifier + SelectedSeparator + TextQualifier + "chris@demo.example" + TextQualifier);
            PreviewItems.Add(TextQualifier + "Facebook" + TextQualifier + SelectedSeparator + TextQualifier + "Kim.Test" + TextQualifier + SelectedSeparator + TextQualifier + "IDpX0v1NXMnp" + TextQualifier + SelectedSeparator + TextQualifier + "http://www.facebook.com" + TextQualifier + SelectedSeparator + TextQualifier + "kim@test.example" + TextQualifier);
            PreviewItems.Add(TextQualifier + "Twitter" + TextQualifier + SelectedSeparator + TextQualifier + "Robin.Field" + TextQualifier + SelectedSeparator + TextQualifier + "c72UIG0wTmK2" + TextQualifier + SelectedSeparator + TextQualifier + "http://www.twitter.com" + TextQualifier + SelectedSeparator + TextQualifier + "robin@field.example" + TextQualifier);
            PreviewItems.Add(TextQualifier + "Amazon" + TextQualifier + SelectedSeparator + TextQualifier + "Sam.Placeholder" + TextQualifier + SelectedSeparator + TextQualifier + "SFWXSnsdqFO5" + TextQualifier + SelectedSeparator + TextQualifier + "http://www.amazon.de" + TextQualifier + SelectedSeparator + TextQualifier + "sam@placeholder.example" + TextQualifier);
        }

        /// <summary>
        /// With no session the count is 0 instead of an exception; only password containers are
        /// counted.
        /// </summary>
        protected override int GetCount(ContainerListFilter listFilter)
        {
            return Session?.ContainerHandler.GetContainerCount(JalrotorContainerType.ContainerPassword, listFilter) ?? 0;
        }

        /// <summary>
        /// With no session this returns null; otherwise the filter is applied to password
        /// containers only.
        /// </summary>
        protected override IList<JalrotorContainer> GetList(ContainerListFilter listFilter)
        {
            return Session?.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, listFilter);
        }

        protected override JalrotorEntityObjectType[] EntityObjectTypes => new[] { JalrotorEntityObjectType.EntityObjectTypePassword };

        /// <summary>
        /// Maps each column name to its index in the CSV grid. The organisation unit column is
        /// always added first at index 0. Item names follow in the order they are first seen, and
        /// blank or repeated names are skipped. Example: containers with items [User, Password] and
        /// [Password, URL] give OU→0, User→1, Password→2, URL→3.
        /// </summary>
        private static Dictionary<string, int> GetCsvColumnHeaders(IEnumerable<JalrotorContainer> passwords)
        {
            var headersHashSet = new Dictionary<string, int>();

            var columnCounter = 0;
            headersHashSet.Add(OrganisationUnitHeaderKey, columnCounter++);

            foreach (var password in passwords) 
            {
                // Null containers and containers with no items add no columns.
                if (password?.Items == null || password.Items.Count == 0)
                {
                    continue;
                }

                foreach (var item in password.Items)
                {
                    if (string.IsNullOrWhiteSpace(item.Name) || headersHashSet.ContainsKey(item.Name))
                    {
                        continue;
                    }

                    headersHashSet.Add(item.Name, columnCounter);
                    // The counter grows only when a name is actually added, so the indexes stay
                    // dense from 0 to Count-1 and fit the grid's column dimension.
                    ++columnCounter;
                }
            }

            return headersHashSet;
        }

        /// <summary>
        /// The four checks run in this order and each throws a coded JalrotorException before any
        /// progress is reported or any file is written.
        /// </summary>
        protected override void RunCsvExport(IList<JalrotorContainer> items, ProgressTask task)
        {
            if (!DoesDirectoryExists(ExportPath))
            {
                throw new JalrotorException("Invalid export path!", JalrotorExceptionCode.EC_ExportWrongPath);
            }

            if (!HasWriteAccessToFolder(ExportPath))
            {
                throw new JalrotorException("Not write access to the export path!", JalrotorExceptionCode.EC_ExportNoWriteAccess);
            }

            if (!Session.OptionHandler.GetBoolOption("UserRightOptionExport", default, true))
            {
                throw new JalrotorException("No right to export!", JalrotorExceptionCode.EC_NoExportRight);
            }

            if (items == null || items.Count == 0)
            {
                throw new JalrotorException("RunCsvExport - No Items");
            }

            task.SetProgressInfo(Language.PasswordExportWizardViewRessource.ProgressPreparePasswords);

            // Containers that share a base container end up in the same CSV file.
            var groupedItems = items.GroupBy(p => p.BaseContainerId, p => p).ToList();

            // Shared by all groups and case-insensitive, so two groups whose file names differ
            // only in letter case still get distinct files.
            var usedExportPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            
            task.Foreach(groupedItems, (grouping, groupingErrorHandle) =>
            {
                // Containers without a base container id are not exported.
                if (!grouping.Key.HasValue)
                {
                    return;
                }

                var groupingList = grouping.ToList();

                // Headers are built per group, so each file holds only the columns its own
                // containers use.
                var headersHashSet = GetCsvColumnHeaders(groupingList);

                var rowCount = groupingList.Count;
                var columnCount = headersHashSet.Count;

                // One row per container and one column per header; any cell that is never assigned
                // stays null.
                var exportData = new string[rowCount, columnCount];
                var rowCounter = 0;

                task.Foreach(groupingList, (container, containerErrorHandle) =>
                {
                    // Read once up front so that error messages can still name the container when
                    // a later step fails.
                    var passwordName = container.DataName();

                    try
                    {
                        // A container without read rights throws before any cell is written, so
                        // its row stays empty; the finally block below still moves rowCounter
                        // forward.
                        if (!container.CheckRights(SessionId, Rights.RightRead))
                        {
                            throw new JalrotorExceptionRight("VerifyObjectRight: No export right", JalrotorExceptionCode.EC_NoExportRightForContainer);
                        }

                        if (headersHashSet.ContainsKey(OrganisationUnitHeaderKey))
                        {
                            var parentOuResult = string.Empty;

                            // The organisation unit cell takes the name of the first binding whose
                            // parent is a group or a user; with no such binding it stays empty.
                            var bindings =
                                Session.DataBindingHandler.GetDataBindingByData(container.Id);
                            if (bindings.Count > 0)
                            {
                                var binding = bindings.FirstOrDefault(dataBinding =>
                                    dataBinding.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup ||
                                    dataBinding.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser);
                                if (binding != null)
                                {
                                    parentOuResult = Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(binding.ParentDataId);
                                }
                            }

                            var ouRowHeaderColumn = headersHashSet[OrganisationUnitHeaderKey];

                            exportData[rowCounter, ouRowHeaderColumn] = parentOuResult;
                        }

                        foreach (var item in container.Items)
                        {
                            string valueString = null;
                        
                            // Any failure for a single item is caught here, so one bad field is
                            // reported without dropping the rest of the row.
                            try
                            {
                                if (!item.CheckRights(SessionId, Rights.RightRead))
                                {
                                    throw new JalrotorExceptionRight("VerifyObjectRight: No export right", JalrotorExceptionCode.EC_NoExportRightForContainer);
                                }

                                if (item.IsProtected(SessionId))
                                {
                                    throw new JalrotorException("The password is protected!", JalrotorExceptionCode.EC_CryptoContainerProtected);
                                }

                                // Only encrypted items are decrypted, with a reason and an export
                                // logbook event; for plain items valueString stays null and the
                                // cell is filled from GetValueAsString.
                                if (item.IsEncrypted())
                                {
                                    // A sealed item whose seal is not yet broken for this user is
                                    // reported as an error instead of being decrypted.
                                    if (item.IsSealedAndSealNotBrokenForCurrentUser(SessionId))
                                    {
                                        throw new JalrotorException("The password is sealed!", JalrotorExceptionCode.EC_CryptoContainerSealed);
                                    }

                                    valueString = item.Decrypt(SessionId,
                                        Language.PasswordExportWizardViewRessource.PasswordExportDecryptReason,
                                        JalrotorLogbookEvent.MtoLogbookEventExport);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Value is cleared before the finally block reads the item, so the
                                // cell is filled from the cleared item and not from a partly read
                                // value.
                                item.Value = null;
                            
                                valueString = null;
                            
                                var progressInfo = string.Format(Language.PasswordExportWizardViewRessource.PasswordFieldErrorText, passwordName, item.DataName());
                            
                                // The error carries the item id and a text naming both the
                                // container and the field.
                                task.AddError(ExceptionHelper.GetExceptionText(ex), progressInfo, item.Id);
                            }
                            finally
                            {
                                // Runs on both success and failure, so every named item with a
                                // column gets a cell written.
                                if (!string.IsNullOrEmpty(item.Name) && headersHashSet.ContainsKey(item.Name))
                                {
                                    var rowHeaderColumn = headersHashSet[item.Name];

                                    exportData[rowCounter, rowHeaderColumn] = valueString ?? item.GetValueAsString();
                                }
                            }
                        }
                    }
                    finally
                    {
                        // In a finally block so that each container takes exactly one row even
                        // when it throws, keeping rowCounter within rowCount.
                        ++rowCounter;
                    }

                }, new ProgressLoopBehaviour<JalrotorContainer>()
                {
                    DataNameSelector = container => string.Format(Language.PasswordExportWizardViewRessource.PasswordErrorText, container.DataName()),

                    DataProgressInfoSelector = container => string.Format(Language.PasswordExportWizardViewRessource.ProgressPasswordItem, container.DataName())
                });

                // The base name is the export folder plus the localized file name; the base
                // container's name is appended below when it can be loaded.
                var exportPath = ExportPath + "\\" + Language.PasswordExportWizardViewRessource.CSVExportFilename;

                try
                {
                    var baseContainer = Session?.ContainerHandler.GetContainer(grouping.Key.Value);
                    if (baseContainer != null)
                    {
                        // Characters that are not allowed in file names are replaced with '_'; for
                        // example, a base container named "A/B" gives the suffix "_A_B".
                        var formularName = new StringBuilder(baseContainer.DataName());

                        var invalidFileNameCharacters = Path.GetInvalidFileNameChars();
                        foreach (var directoryNameChar in invalidFileNameCharacters)
                        {
                            formularName.Replace(directoryNameChar, '_');
                        }

                        exportPath = exportPath + "_" + formularName;
                    }
                }
                catch (Exception)
                {
                    // If the base container lookup fails, only a trace message is written and the
                    // plain file name is kept.
                    PsrTrace.ReportMessage(null, "PasswordExportWizardModel.RunCsvExport: Unable to get formular.", EscalationLevels.ErrorMessage, PsrTraceCategories.Client);
                }

                // Headers and grid are turned into CSV text together; cells are placed by the
                // column index stored for each header.
                var exportText = GetCsvExportText(headersHashSet.Keys.ToList(), exportData);

                // A path already used by an earlier group gets a numbered suffix so no file is overwritten.
                var baseExportPath = exportPath;
                var pathSuffix = 1;
                // Add returns false for a name already taken, so the first clash gets "_2" and the
                // next one "_3": pathSuffix starts at 1 and is incremented before use.
                while (!usedExportPaths.Add(exportPath))
                {
                    exportPath = baseExportPath + "_" + ++pathSuffix;
                }

                // Each group is written to its own file as soon as its grid is complete.
                WriteCsvTextToFile(exportPath, exportText);
            }, new ProgressLoopBehaviour<IGrouping<Guid?, JalrotorContainer>>()
            {
                DataProgressInfoSelector = grouping => string.Format(Language.PasswordExportWizardViewRessource.ProgressPreparePasswordsForFormular, grouping?.ToList().FirstOrDefault()?.Info.BaseContainerName ?? "Unknown"),

                DataIdSelector = grouping => grouping.Key ?? Guid.Empty
            });
        }

    }
}
