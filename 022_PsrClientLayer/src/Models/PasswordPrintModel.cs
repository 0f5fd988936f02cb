/*
 * Prepares password containers for printing in two layouts: a table with at most six columns and
 * an extended view that lists every item of each container with its metadata. Each layout needs
 * its helper initialiser first. InitializeTableHelper or InitializeExtendedHelper sorts the
 * containers by name into ContainerList and creates the target helper. InitializeTableData or
 * InitializeExtendedData then walks ContainerList through the progress task and fills rows or
 * extended items, decrypting encrypted values. Per-item failures are reported to the loop handle.
 * Containers refused for lack of read right are collected and returned, so the caller can list
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JalrotorExceptionLib;
using AlleRo;

using PsrClientLayer.BindingObjects;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using System.Diagnostics;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;

namespace PsrClientLayer.Models
{
    public class PasswordPrintModel : PrintModelBase<JalrotorContainer, ContainerListFilter>
    {
        /// <summary>
        /// The table layout records the zero-based column index of any column built from an item of
        /// one of these types in PasswordTableViewColumnIndexes.
        /// </summary>
        public static readonly JalrotorContainerItemType[] SpecialFontContainerItemTypes =
        {
            JalrotorContainerItemType.ContainerItemPassword,
            JalrotorContainerItemType.ContainerItemPasswordMemo,
            JalrotorContainerItemType.ContainerItemOtp
        };

        public PasswordPrintModel()
        {
            PasswordTableViewColumnIndexes = new List<int?>();
        }

        /// <summary>
        /// Returns the id of the first user or group that the container is bound to. Guid.Empty
        /// stands for none: a null container, an empty id, no session, no binding list, or no user
        /// or group parent all give Guid.Empty.
        /// </summary>
        private Guid GetParentId(JalrotorContainer password)
        {
            if (password?.Id == null || password.Id == Guid.Empty)
            {
                return Guid.Empty;
            }

            List<JalrotorDataBinding> bindings = Session?.DataBindingHandler.GetDataBindingByData(password.Id);
            if (bindings == null)
            {
                return Guid.Empty;
            }

            JalrotorDataBinding binding = bindings.FirstOrDefault(b => b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser ||
                                                                  b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup);

            return binding?.ParentDataId ?? Guid.Empty;
        }

        /// <summary>
        /// Builds the heading of an extended item as "base name: own name", for example "Web" and
        /// "Mail" give "Web: Mail". If Info is null or its base name is empty or null, the
        /// separator is left out and only "Mail" remains.
        /// </summary>
        private string CreateCaption(JalrotorContainer container)
        {
            var caption = string.Empty;
            if (container.Info != null)
            {
                caption += container.Info.BaseContainerName;
            }

            if (caption != string.Empty)
            {
                caption += ": ";
            }

            caption += container.DataName();

            return caption;
        }

        /// <summary>
        /// Collects the metadata rows shown under each extended item. Last change is always
        /// present. Valid until, rights and tags are added only when they have content, so an empty
        /// section never prints a blank row.
        /// </summary>
        private List<PrintExtendedCellHelper> CreateExtendedDataKeyValueDictionary(JalrotorContainer container)
        {
            var extendedDataKeyValueDictionary = new List<PrintExtendedCellHelper>();

            // The full timestamp uses the current UI culture, while the validity date below uses
            // only the short date form.
            extendedDataKeyValueDictionary.Add(new PrintExtendedCellHelper(PrintBaseViewResource.LastChange, container.TimeStamp.ToString(System.Globalization.CultureInfo.CurrentCulture)));
            if (container.ValidTimeStamp != null)
            {
                extendedDataKeyValueDictionary.Add(new PrintExtendedCellHelper(PrintBaseViewResource.ValidUntil, container.ValidTimeStamp?.ToShortDateString()));
            }

            // Each legitimate right becomes one entry, joined with "; ".
            var dataRights = RightHelper.GetLegitimateDataRights(SessionId, container.Id, false);
            var componenteRightsText = string.Empty;
            foreach (JalrotorDataRight right in dataRights)
            {
                if (componenteRightsText != string.Empty)
                {
                    componenteRightsText += "; ";
                }

                // Three cases per right. With no resolved Legitimate but a non-empty id, the raw
                // Guid is printed. With no Legitimate and an empty id, it is shown as Everyone.
                // Otherwise the legitimate's extended name is used.
                if (right.Legitimate == null && right.LegitimateId != Guid.Empty)
                {
                    componenteRightsText += right.LegitimateId;
                }
                else
                {
                    componenteRightsText += right.Legitimate == null ? DataRightViewResource.Everyone : right.Legitimate.ExtendedDataName(); ;
                }
            }

            if (componenteRightsText != string.Empty)
            {
                extendedDataKeyValueDictionary.Add(new PrintExtendedCellHelper(PrintBaseViewResource.Legitimates, componenteRightsText));
            }

            var dataTags = string.Empty;
            foreach (JalrotorDataTag dataTag in container.DataTags)
            {
                // Tags are looked up first in the per-session tag cache. Only on a miss is the tag
                // handler asked for that single id.
                SingletonTagsList.GetInstance(SessionId).TagsList.TryGetValue(dataTag.TagId, out TagBinding tagBinding);
                JalrotorTag tag = tagBinding == null ? Session.TagHandler.GetTagsFromTagIds(new List<Guid> { dataTag.TagId }).FirstOrDefault() : tagBinding.Tag;
                // A tag that neither source can resolve is skipped, so it neither prints nor
                // leaves a stray ", " separator.
                if (tag == null)
                {
                    continue;
                }

                if (dataTags != string.Empty)
                {
                    dataTags += ", ";
                }

                dataTags += tag.DataName();
            }

            if (dataTags != string.Empty)
            {
                extendedDataKeyValueDictionary.Add(new PrintExtendedCellHelper(PrintBaseViewResource.Tags, dataTags));
            }

            return extendedDataKeyValueDictionary;
        }

        /// <summary>
        /// Checks run in a fixed order: read right, then protected, then sealed. The first failure
        /// decides the exception and its code. Only the read-right failure throws
        /// JalrotorExceptionRight; the other two throw a plain JalrotorException.
        /// </summary>
        private void CheckPasswordContainerItemRights(JalrotorContainerItem containerItem)
        {
            if (!containerItem.CheckRights(SessionId, Rights.RightRead))
            {
                throw new JalrotorExceptionRight("VerifyObjectRight: No print right", JalrotorExceptionCode.VerifyObjectRightFaultNoPrintRight);
            }

            if (containerItem.IsProtected(SessionId))
            {
                throw new JalrotorException("The password is protected!", JalrotorExceptionCode.DecryptionImpossible);
            }

            if (containerItem.IsSealed(SessionId))
            {
                throw new JalrotorException("The password is sealed!", JalrotorExceptionCode.MissingRightDecryption);
            }
        }

        /// <summary>
        /// Container-level check only needs read right. Its exception code is what
        /// InitializeTableData and InitializeExtendedData test to collect refused containers.
        /// </summary>
        private void CheckPasswordContainerRights(JalrotorContainer container)
        {
            if (!container.CheckRights(SessionId, Rights.RightRead))
            {
                throw new JalrotorExceptionRight("VerifyObjectRight: No print right", JalrotorExceptionCode.VerifyObjectRightFaultNoPrintRight);
            }
        }

        /// <summary>
        /// Derives the table header from one container only, the first after sorting by name. Other
        /// containers fill only the columns whose header matches one of their item names. The
        /// organisation unit column always comes first. Next, in a fixed order, come the first host
        /// name, user name, password, text and date items, then the remaining items by Position,
        /// all while fewer than TableColumnCount columns exist.
        /// </summary>
        private List<TableColumnHelper> CreateTableColumns(JalrotorContainer container)
        {
            var tableColumns = new List<TableColumnHelper>();
            if (container?.Items == null || container.Items.Count == 0)
            {
                return tableColumns;
            }

            // Use ToList because of the following add calls
            var tableContainerItems = container.Items.OrderBy(i => i.Position).ToList();

            JalrotorContainerItem passwordContainerItemHeaderComma = tableContainerItems.FirstOrDefault(e => e.ContainerItemType == JalrotorContainerItemType.ContainerItemHostName); // JalrotorContainerItemType.Comma
            JalrotorContainerItem passwordContainerItemHeaderUsername = tableContainerItems.FirstOrDefault(e => e.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName); // JalrotorContainerItemType.Username
            JalrotorContainerItem passwordContainerItemHeaderPassword = tableContainerItems.FirstOrDefault(e => e.IsPasswordItem());
            JalrotorContainerItem passwordContainerItemHeaderContainerName = tableContainerItems.FirstOrDefault(e => e.ContainerItemType == JalrotorContainerItemType.ContainerItemText); // JalrotorContainerItemType.ContainerName
            JalrotorContainerItem passwordContainerItemHeaderValidBefore = tableContainerItems.FirstOrDefault(e => e.ContainerItemType == JalrotorContainerItemType.ContainerItemDate); // JalrotorContainerItemType.ValidBefore

            // Column numbers passed to TableColumnHelper are one-based (Count + 1). The indexes
            // stored in PasswordTableViewColumnIndexes are zero-based (Count).
            tableColumns.Add(new TableColumnHelper(OrganisationUnitColumnIndicator, tableColumns.Count + 1));

            if (passwordContainerItemHeaderComma != null && CheckTableColumnsCount(tableColumns.Count))
            {
                tableColumns.Add(new TableColumnHelper(passwordContainerItemHeaderComma.DataName(), tableColumns.Count + 1));
            }

            if (passwordContainerItemHeaderUsername != null && CheckTableColumnsCount(tableColumns.Count))
            {
                tableColumns.Add(new TableColumnHelper(passwordContainerItemHeaderUsername.DataName(), tableColumns.Count + 1));
            }

            if (passwordContainerItemHeaderPassword != null && CheckTableColumnsCount(tableColumns.Count))
            {
                // Example: the organisation unit column is at index 0, host name at 1, user name
                // at 2. The password column then gets number 4 and its index 3 is recorded.
                int column = tableColumns.Count + 1;
                PasswordTableViewColumnIndexes.Add(tableColumns.Count);
                tableColumns.Add(new TableColumnHelper(passwordContainerItemHeaderPassword.DataName(), column));
            }

            if (passwordContainerItemHeaderContainerName != null && CheckTableColumnsCount(tableColumns.Count))
            {
                tableColumns.Add(new TableColumnHelper(passwordContainerItemHeaderContainerName.DataName(), tableColumns.Count + 1));
            }

            if (passwordContainerItemHeaderValidBefore != null && CheckTableColumnsCount(tableColumns.Count))
            {
                tableColumns.Add(new TableColumnHelper(passwordContainerItemHeaderValidBefore.DataName(), tableColumns.Count + 1));
            }

            // Remaining items fill the free slots in Position order. The loop stops as soon as six
            // columns exist.
            foreach (var containerItem in tableContainerItems)
            {
                if (!CheckTableColumnsCount(tableColumns.Count))
                {
                    return tableColumns;
                }

                // Columns are matched by display name, so an item whose name already heads a
                // column is skipped. Two items with the same name share one column, and the later
                // one is never shown in the table.
                if (tableColumns.FirstOrDefault(e => e.Value == containerItem.DataName()) == null)
                {
                    if (SpecialFontContainerItemTypes.Contains(containerItem.ContainerItemType))
                    {
                        PasswordTableViewColumnIndexes.Add(tableColumns.Count);
                    }

                    tableColumns.Add(new TableColumnHelper(containerItem.DataName(), tableColumns.Count + 1));
                }
            }

            return tableColumns;
        }

        /// <summary>
        /// True while another column still fits. With TableColumnCount 6, counts 0 to 5 pass and 6
        /// stops.
        /// </summary>
        private bool CheckTableColumnsCount(int tableColumnsCount)
        {
            return TableColumnCount > tableColumnsCount;
        }

        /// <summary>
        /// Returns 0 when no session is present, instead of querying the container handler.
        /// </summary>
        protected override int GetCount(ContainerListFilter listFilter)
        {
            return Session?.ContainerHandler.GetContainerCount(JalrotorContainerType.ContainerPassword, listFilter) ?? 0;
        }

        protected override JalrotorEntityObjectType[] EntityObjectTypes => new[] { JalrotorEntityObjectType.EntityObjectTypePassword };

        /// <summary>
        /// Zero-based indexes of table columns holding password, memo or one-time password values.
        /// The table layout fills it in CreateTableColumns.
        /// </summary>
        public List<int?> PasswordTableViewColumnIndexes { get; set; }

        /// <summary>
        /// Upper bound on table columns, the organisation unit column included, so at most five
        /// item columns appear.
        /// </summary>
        public int TableColumnCount => 6;

        public override IList<JalrotorContainer> ItemList => ContainerList;

        protected override string PrintErrorsTitle => PasswordPrintViewResource.PrintErrorsTitle;

        /// <summary>
        /// Reads from CurrentSession, unlike the rest of the model, which uses Session or
        /// SessionId.
        /// </summary>
        public override string DataBaseName => CurrentSession.DatabaseName;

        /// <summary>
        /// Stamp printed on the output: current local time in the current culture's format,
        /// followed by the user's extended name.
        /// </summary>
        public override string CreationInformation => $"{DateTime.Now}, {CurrentSession.User.ExtendedDataName()}";

        /// <summary>
        /// Set by InitializeTableHelper to the tabular label and by InitializeExtendedHelper to the
        /// extended label.
        /// </summary>
        public override string ViewType { get; set; }

        public override string ModuleName => MainNavigationResource.Passwords;

        public override JalrotorEntityObjectType PrintType => JalrotorEntityObjectType.EntityObjectTypePassword;

        /// <summary>
        /// Holds the containers to print. The two helper initialisers replace it with a copy sorted
        /// by DataName.
        /// </summary>
        public IList<JalrotorContainer> ContainerList { get; set; }

        /// <summary>
        /// Relies on InitializeTableHelper having run, since it reads ContainerList and
        /// TableHelper.Columns. It returns null for no containers, otherwise the containers refused
        /// for missing read right, which may be empty.
        /// </summary>
        public override List<JalrotorContainer> InitializeTableData(bool checkRights, ProgressTask task)
        {
            if (ContainerList == null || ContainerList.Count == 0)
            {
                return null;
            }

            List<JalrotorContainer> containersWithoutPrintRight;
            try
            {
                containersWithoutPrintRight = new List<JalrotorContainer>();
                // The local function below runs once per container. Exceptions it throws leave the
                // callback and go back to task.Foreach. The selectors give the error label, id and
                // progress text for each container.
                task.Foreach(ContainerList, TableViewExceptionHappened, new ProgressLoopBehaviour<JalrotorContainer>
                {
                    DataNameSelector = (container => string.Format(PasswordExportWizardViewRessource.PasswordErrorText, container.DataName())),
                    DataIdSelector = (container => container.Id),
                    DataProgressInfoSelector = (container => string.Format(PasswordPrintViewResource.ProgressPreparePasswords, container.DataName()))
                });

                return containersWithoutPrintRight;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
                throw;
            }

            #region Local Methods

            // Builds one table row for the container. A failed container right check is rethrown,
            // so that container gets no row at all.
            void TableViewExceptionHappened(JalrotorContainer container, ILoopHandle<JalrotorContainer> handle)
            {
                bool containerAdded = false;

                if (checkRights)
                {
                    try
                    {
                        CheckPasswordContainerRights(container);
                    }
                    catch (JalrotorExceptionRight e)
                    {
                        // Only the no-print-right code marks the container as refused. Any other
                        // right failure is still rethrown but not collected.
                        if (e.ExceptionCode == JalrotorExceptionCode.VerifyObjectRightFaultNoPrintRight)
                        {
                            containersWithoutPrintRight.Add(container);
                        }
                        throw;
                    }
                }
                var tableRow = new TableRowHelper(typeof(JalrotorContainer), TableHelper.Columns, container.ContainerType);
                foreach (TableColumnHelper column in TableHelper.Columns)
                {
                    // The organisation unit cell gets the cached name of the first user or group
                    // binding, or an empty string when there is none.
                    if (column.Value == OrganisationUnitColumnIndicator)
                    {
                        TableCellHelper tableCellHelper = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == OrganisationUnitColumnIndicator);
                        if (tableCellHelper != null)
                        {
                            string name = string.Empty;
                            List<JalrotorDataBinding> bindings = Session.DataBindingHandler.GetDataBindingByData(container.Id);
                            if (bindings != null && bindings.Count > 0)
                            {
                                JalrotorDataBinding binding = bindings.FirstOrDefault(b => b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser ||
                                                                                      b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup);
                                if (binding != null)
                                {
                                    name = Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(binding.ParentDataId);
                                }
                            }
                            tableCellHelper.Value = name;
                            // Finding this cell marks the row as added even when the name is
                            // empty. So a row that has an organisation unit cell is always added.
                            containerAdded = true;
                        }
                    }
                    else
                    {
                        // The first item whose display name equals the header fills the cell.
                        // Containers lacking such an item leave that cell unset.
                        JalrotorContainerItem containerItem = container.Items?.FirstOrDefault(e => e.DataName() == column.Value);
                        if (containerItem != null)
                        {
                            TableCellHelper tableCellHelper = tableRow.CellItems.FirstOrDefault(e => e.ColumnName == containerItem.DataName());
                            if (tableCellHelper != null)
                            {
                                try
                                {
                                    // Item checks run only when checkRights is set. Without them,
                                    // protected or sealed items are still handed to decryption.
                                    if (checkRights)
                                    {
                                        CheckPasswordContainerItemRights(containerItem);
                                    }

                                    // Encrypted values are decrypted through a callback that
                                    // passes the print reason and the export logbook event. Plain
                                    // values are converted directly.
                                    tableCellHelper.Value = containerItem.IsEncrypted() ? containerItem.GetValueAsString(() => containerItem.Decrypt(SessionId, PasswordPrintViewResource.PasswordPrintDecryptReason, JalrotorLogbookEvent.MtoLogbookEventExport)) : containerItem.GetValueAsString();
                                }
                                catch (Exception e)
                                {
                                    // A failing cell is cleared and reported to the loop handle.
                                    // The remaining columns of the same container still get
                                    // filled.
                                    tableCellHelper.Value = null;
                                    handle.ExceptionHappened(container, e);
                                }
                                // Only a non-blank value counts toward adding the row.
                                if (!string.IsNullOrWhiteSpace(tableCellHelper.Value))
                                {
                                    containerAdded = true;
                                }
                            }
                        }
                    }
                }
                if (containerAdded)
                {
                    TableHelper.Rows.Add(tableRow);
                }
            }

            #endregion
        }

        /// <summary>
        /// Sorts the containers by name and builds the table columns from the first one. A null or
        /// empty list yields a null ContainerList and an empty column list.
        /// </summary>
        public override void InitializeTableHelper(IList<JalrotorContainer> containerList)
        {
            ContainerList = containerList?.OrderBy(p => p.DataName()).ToList();

            JalrotorContainer container = ContainerList?.FirstOrDefault();
            TableHelper = new TableHelper
            {
                Columns = CreateTableColumns(container)
            };

            ViewType = PasswordPrintViewResource.TabularView;
        }

        /// <summary>
        /// Relies on InitializeExtendedHelper having run, since it fills PrintExtendedHelper.Items.
        /// Return values follow InitializeTableData: null for no containers, otherwise the refused
        /// containers.
        /// </summary>
        public override List<JalrotorContainer> InitializeExtendedData(bool checkRights, ProgressTask task)
        {
            if (ContainerList == null || ContainerList.Count == 0)
            {
                return null;
            }

            List<JalrotorContainer> containersWithoutPrintRight;
            try
            {
                containersWithoutPrintRight = new List<JalrotorContainer>();

                task.Foreach(ContainerList, ExtendedDataExceptionHappened, new ProgressLoopBehaviour<JalrotorContainer>
                {
                    DataNameSelector = (container => string.Format(PasswordExportWizardViewRessource.PasswordErrorText, container.DataName())),
                    DataIdSelector = (container => container.Id),
                    DataProgressInfoSelector = (container => string.Format(PasswordPrintViewResource.ProgressPreparePasswords, container.DataName()))
                });

                return containersWithoutPrintRight;
            }
            catch (Exception e)
            {
                PrisaRio.PsrTrace.Instance.WriteLine(e);
                throw;
            }

            #region Local Methods

            // Adds one extended item per container that passes the container right check. This
            // happens even when every one of its items failed, so such a container prints with its
            // caption and metadata but no values.
            void ExtendedDataExceptionHappened(JalrotorContainer container, ILoopHandle<JalrotorContainer> handle)
            {
                if (checkRights)
                {
                    try
                    {
                        CheckPasswordContainerRights(container);
                    }
                    catch (JalrotorExceptionRight e)
                    {
                        if (e.ExceptionCode == JalrotorExceptionCode.VerifyObjectRightFaultNoPrintRight)
                        {
                            containersWithoutPrintRight.Add(container);
                        }

                        throw;
                    }
                }
                // Unlike the table layout, every item of the container is listed, each with its
                // type.
                var containerItems = new List<PrintExtendedCellHelper>();


                foreach (JalrotorContainerItem containerItem in container.Items)
                {
                    try
                    {
                        if (checkRights)
                        {
                            CheckPasswordContainerItemRights(containerItem);
                        }

                        // Protected items are refused here even when checkRights is false. This
                        // differs from the table layout, which skips the check in that case.
                        if (containerItem.IsProtected(SessionId))
                        {
                            throw new JalrotorException("The password is protected!", JalrotorExceptionCode.DecryptionImpossible);
                        }
                        containerItems.Add(new PrintExtendedCellHelper(containerItem.DataName(), containerItem.IsEncrypted() ? containerItem.GetValueAsString(() => containerItem.Decrypt(SessionId, PasswordPrintViewResource.PasswordPrintDecryptReason, JalrotorLogbookEvent.MtoLogbookEventExport)) : containerItem.GetValueAsString(), containerItem.ContainerItemType));
                    }
                    catch (Exception e)
                    {
                        // A failing item is reported and left out of containerItems. The loop
                        // continues with the next item.
                        handle.ExceptionHappened(container, e);
                    }
                }

                // Metadata, caption and organisation unit name are gathered after the items,
                // outside the per-item try. A failure here leaves the callback and the container
                // gets no extended item.
                List<PrintExtendedCellHelper> extendedDataDictionary = CreateExtendedDataKeyValueDictionary(container);
                Guid parentId = GetParentId(container);
                var assignedOrganisationUnitName = string.Empty;
                if (parentId != Guid.Empty)
                {
                    assignedOrganisationUnitName = Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentId);
                }

                var printExtendedItem = new PrintExtendedItemHelper(typeof(JalrotorContainer), CreateCaption(container), containerItems, extendedDataDictionary, container.ContainerType)
                {
                    AssignedOrganisationUnitName = assignedOrganisationUnitName
                };
                PrintExtendedHelper.Items.Add(printExtendedItem);
            }

            #endregion
        }

        /// <summary>
        /// Resets the extended helper for each run, so items from an earlier call do not remain. It
        /// also stores the sorted containers that InitializeExtendedData walks.
        /// </summary>
        public override void InitializeExtendedHelper(IList<JalrotorContainer> containerList)
        {
            ContainerList = containerList?.OrderBy(p => p.DataName()).ToList();
            PrintExtendedHelper = new PrintExtendedHelper();
            ViewType = PasswordPrintViewResource.ExtendedView;
        }

        /// <summary>
        /// Replaces each container's Items with a new list that drops items flagged NoPermission,
        /// and leaves null Items as they are. The data argument must not be null.
        /// </summary>
        public override void ClearItemsWithoutPermission(IList<JalrotorContainer> data)
        {
            foreach (var p in data)
            {
                if (p.Items != null)
                {
                    p.Items = p.Items.Where(x => !x.NoPermission).ToList();
                }
            }
        }
    }
}
