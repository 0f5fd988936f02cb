/*
 * Prepares form containers for printing in two layouts: a table with name and item-count columns,
 * or an extended view with a caption, an item list, timestamps, data rights and tags per form. A
 * caller first runs InitializeTableHelper or InitializeExtendedHelper. Either one sorts the input
 * by display name into ContainerList and sets up the matching helper. InitializeTableData or
 * InitializeExtendedData then fills that helper through task.Foreach. When checkRights is set,
 * forms without print right are added to a returned list, and their exception is rethrown into
 * task.Foreach, so no output is built for them.
 */
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Models
{
    public class FormularPrintModel : PrintModelBase<JalrotorContainer, ContainerListFilter>
    {
        public IList<JalrotorContainer> ContainerList { get; set; }

        /// <summary>
        /// Throws JalrotorExceptionRight with PrintRightsMissed when the session may not print this
        /// template; callers rely on that code to collect the template.
        /// </summary>
        private void CheckFormularContainerRight(JalrotorContainer formular)
        {
            if (!formular.CheckRights(SessionId, Rights.RightPrint))
                throw new JalrotorExceptionRight("VerifyObjectRight: No print right", JalrotorExceptionCode.PrintRightsMissed);
        }

        /// <summary>
        /// Item-level twin of CheckFormularContainerRight. InitializeExtendedData catches its
        /// exception per item, so an item without print right is only left out of the item list and
        /// the form itself still prints.
        /// </summary>
        private void CheckFormularContainerItemRight(JalrotorContainerItem formularItem)
        {
            if (!formularItem.CheckRights(SessionId, Rights.RightPrint))
                throw new JalrotorExceptionRight("VerifyObjectRight: No print right", JalrotorExceptionCode.PrintRightsMissed);
        }

        /// <summary>
        /// Builds the label/value rows of the extended view. The last change is always present and
        /// the valid-until date only when set. The legitimates are joined with "; " and the tags
        /// with ", ", and each of those two rows is added only when its text is not empty.
        /// </summary>
        private List<PrintExtendedCellHelper> CreateExtendedDataKeyValueDictionary(JalrotorContainer formular)
        {
            List<PrintExtendedCellHelper> extendedDataKeyValuePair = new List<PrintExtendedCellHelper>
            {
                new PrintExtendedCellHelper(PrintBaseViewResource.LastChange, formular.TimeStamp.ToString(System.Globalization.CultureInfo.CurrentCulture))
            };
            if (formular.ValidTimeStamp.HasValue)
                extendedDataKeyValuePair.Add(new PrintExtendedCellHelper(PrintBaseViewResource.ValidUntil, formular.ValidTimeStamp.ToString()));

            var dataRights = RightHelper.GetLegitimateDataRights(SessionId, formular.Id, false);
            var rightString = string.Empty;

            foreach (var dataRight in dataRights)
            {
                if (!string.IsNullOrEmpty(rightString))
                    rightString += "; ";
                // A right whose Legitimate is not loaded but whose id is set shows the raw Guid; a
                // null Legitimate with an empty id means Everyone. Example: rights resolved A,
                // unresolved id X, then null with empty id give "A; X; Everyone".
                if (dataRight.Legitimate == null && dataRight.LegitimateId != Guid.Empty)
                {
                    rightString += dataRight.LegitimateId;
                    continue;
                }
                rightString += dataRight.Legitimate == null
                    ? DataRightViewResource.Everyone
                    : dataRight.Legitimate.ExtendedDataName();
            }

            if (rightString != string.Empty)
                extendedDataKeyValuePair.Add(new PrintExtendedCellHelper(PrintBaseViewResource.Legitimates, rightString));

            var tagString = string.Empty;
            foreach (var formularDataTag in formular.DataTags)
            {
                // The session's cached tag list is tried first, and the TagHandler query runs only
                // on a cache miss (TryGetValue leaves tagBinding null). A tag found in neither
                // place is skipped and adds no separator.
                SingletonTagsList.GetInstance(SessionId).TagsList.TryGetValue(formularDataTag.TagId, out var tagBinding);
                var jalrotorTag = tagBinding == null ? Session.TagHandler.GetTagsFromTagIds(new List<Guid> { formularDataTag.TagId }).FirstOrDefault() : tagBinding.Tag;
                if (jalrotorTag == null)
                    continue;

                if (tagString != string.Empty)
                    tagString += ", ";
                tagString += jalrotorTag.DataName();
            }

            if (tagString != string.Empty)
                extendedDataKeyValuePair.Add(new PrintExtendedCellHelper(PrintBaseViewResource.Tags, tagString));

            return extendedDataKeyValuePair;
        }

        /// <summary>
        /// Example: a BaseContainerName of "Base" with a DataName of "Form1" gives "Base: Form1".
        /// With no Info, or an empty base name, the caption is just "Form1".
        /// </summary>
        private string CreateCaption(JalrotorContainer formular)
        {
            var caption = string.Empty;

            if (formular.Info != null)
                caption += formular.Info.BaseContainerName;
            if (!string.IsNullOrEmpty(caption))
                caption += ": ";
            caption += formular.DataName();

            return caption;
        }

        protected override int GetCount(ContainerListFilter containerListFilter)
        {
            // Yields 0 instead of throwing when there is no session.
            return Session?.ContainerHandler.GetContainerCount(JalrotorContainerType.ContainerFormular, containerListFilter) ?? 0;
        }

        protected override JalrotorEntityObjectType[] EntityObjectTypes => new[] { JalrotorEntityObjectType.EntityObjectTypeFormular };

        public override IList<JalrotorContainer> ItemList => ContainerList;

        protected override string PrintErrorsTitle => FormularPrintViewResource.PrintErrorsTitle;

        public override string DataBaseName => CurrentSession.DatabaseName;

        /// <summary>
        /// DateTime.Now is read on every access, so the timestamp reflects when the property is
        /// read, not when the model was built.
        /// </summary>
        public override string CreationInformation => $"{DateTime.Now}, {CurrentSession.User.ExtendedDataName()}";

        public override string ViewType { get; set; }

        public override string ModuleName => MainNavigationResource.Formulars;

        public override JalrotorEntityObjectType PrintType => JalrotorEntityObjectType.EntityObjectTypeFormular;

        public override List<JalrotorContainer> InitializeTableData(bool checkRights, ProgressTask task)
        {
            // Returns null, not an empty list, when there is nothing to print. Callers have to
            // tell this apart from "all forms allowed", which is an empty list.
            if (ContainerList == null || ContainerList.Count == 0)
                return null;
            try
            {
                var containersWithoutPrintRight = new List<JalrotorContainer>();
                task.Foreach(ContainerList,
                    (formular, handle) =>
                    {
                        var hasPrintRights = false;
                        // Looks up the complete form by id in FullItemList. This lets the item
                        // count show how many of its items were selected.
                        var currentFormular = FullItemList.FirstOrDefault(x => x.Id == formular.Id);
                        if (checkRights)
                            try
                            {
                                CheckFormularContainerRight(formular);
                            }
                            catch (JalrotorExceptionRight e)
                            {
                                if (e.ExceptionCode == JalrotorExceptionCode.PrintRightsMissed)
                                    containersWithoutPrintRight.Add(formular);
                                // Rethrowing ends this form's lambda early, so no row is built for
                                // a form lacking print right.
                                throw;
                            }
                        // Zu Druckende TableHelper       
                        var rowHelper = new TableRowHelper(typeof(JalrotorContainer), TableHelper.Columns, formular.ContainerType);
                        var nameCellHelper = rowHelper.CellItems.FirstOrDefault(c => c.ColumnName == FormularPrintViewResource.TableColumnName);
                        // hasPrintRights only records that at least one of the two known columns
                        // was found. A row whose columns match neither name is dropped.
                        if (nameCellHelper != null)
                        {
                            nameCellHelper.Value = formular.Name;
                            hasPrintRights = true;
                        }
                        var itemsCountCellHelper = rowHelper.CellItems.FirstOrDefault(c => c.ColumnName == FormularPrintViewResource.TableColumnItemCount);
                        if (itemsCountCellHelper != null)
                        {
                            if (currentFormular != null)
                            {
                                var current = currentFormular.Items.Count;
                                var selected = formular.Items.Count;
                                // Example: if 3 of a form's 5 items are selected, the cell shows
                                // TableColumnItemCountOutOf formatted with 3 and 5. Equal counts
                                // show just the number.
                                if (current != selected)
                                    itemsCountCellHelper.Value = string.Format(FormularPrintViewResource.TableColumnItemCountOutOf, selected,
                                        current);
                                else
                                    itemsCountCellHelper.Value = formular.Items.Count.ToString();
                            }
                            else
                            {
                                itemsCountCellHelper.Value = formular.Items.Count.ToString();
                            }

                            hasPrintRights = true;
                        }
                        // Add Row if information available
                        if (hasPrintRights)
                            TableHelper.Rows.Add(rowHelper);
                    },
                    new ProgressLoopBehaviour<JalrotorContainer>
                    {
                        DataIdSelector = formular => formular.Id,
                        DataNameSelector = formular => string.Format(FormularPrintViewResource.FormularErrorText, formular.DataName()),
                        DataProgressInfoSelector = formular => FormularPrintViewResource.FormularPrintPrepareTaskName
                    }, false
                );

                // Empty when every form passed the check or checkRights was false.
                return containersWithoutPrintRight;

            }
            catch (Exception ex)
            {
                // Failures outside the per-form handling are written to the trace and then passed
                // on unchanged.
                PsrTrace.Instance.WriteLine(ex);
                throw;
            }
        }

        public override List<JalrotorContainer> InitializeExtendedData(bool checkRights, ProgressTask task)
        {
            if (ContainerList == null || ContainerList.Count == 0)
                return null;

            try
            {
                var containersWithoutPrintRight = new List<JalrotorContainer>();
                task.Foreach(ContainerList,
                    (formular, handle) =>
                    {
                        if (checkRights)
                            try
                            {
                                CheckFormularContainerRight(formular);
                            }
                            catch (JalrotorExceptionRight e)
                            {
                                if (e.ExceptionCode == JalrotorExceptionCode.PrintRightsMissed)
                                    containersWithoutPrintRight.Add(formular);
                                throw;
                            }

                        // The extended item gets two name rows: the form name first, then the
                        // joined list of its items.
                        var nameList = new List<PrintExtendedCellHelper>();
                        var formularItemTypeAndName = string.Empty;
                        nameList.Add(new PrintExtendedCellHelper(FormularPrintViewResource.TableColumnName, formular.Name));

                        foreach (var formularItem in formular.Items)
                        {
                            // The try wraps each item separately. A failing item, such as one
                            // without print right, is reported through handle against its form and
                            // skipped, and the remaining items are still listed.
                            try
                            {
                                if (checkRights)
                                    CheckFormularContainerItemRight(formularItem);
                                if (!string.IsNullOrEmpty(formularItemTypeAndName))
                                    formularItemTypeAndName += "; ";
                                // The item type's enum name is looked up as a resource key in
                                // FormularPrintViewResource, giving for example "Field1
                                // (<localized type>)".
                                formularItemTypeAndName += $"{formularItem.DataName()} ({formularItem.ContainerItemType.ToString().GetStringResourceByName(typeof(FormularPrintViewResource))})";
                            }
                            catch (Exception ex)
                            {
                                handle.ExceptionHappened(formular, ex);
                            }
                        }
                        nameList.Add(
                            new PrintExtendedCellHelper(
                                FormularPrintViewResource.TableColumnFormularItems, formularItemTypeAndName));

                        var extendedDataKeyValuePair = CreateExtendedDataKeyValueDictionary(formular);
                        var extendedItem = new PrintExtendedItemHelper(typeof(JalrotorContainer), CreateCaption(formular), nameList, extendedDataKeyValuePair,
                            formular.ContainerType);

                        // PrintExtendedHelper must already exist from InitializeExtendedHelper,
                        // because items are appended to it here.
                        PrintExtendedHelper.Items.Add(extendedItem);
                    }, new ProgressLoopBehaviour<JalrotorContainer>
                    {
                        DataIdSelector = formular => formular.Id,
                        DataNameSelector = formular => string.Format(FormularPrintViewResource.FormularErrorText, formular.DataName()),
                        DataProgressInfoSelector = formular => FormularPrintViewResource.FormularPrintPrepareTaskName
                    }, false);

                return containersWithoutPrintRight;
            }
            catch (Exception ex)
            {
                PsrTrace.Instance.WriteLine(ex);
                throw;
            }
        }

        public override void InitializeTableHelper(IList<JalrotorContainer> data)
        {
            // Null data leaves ContainerList null, so InitializeTableData then returns null.
            // Otherwise forms print in DataName order.
            ContainerList = data?.OrderBy(p => p.DataName()).ToList();
            // Rows in InitializeTableData find their cells by these two column names, at positions
            // 0 and 1.
            TableHelper = new TableHelper
            {
                Columns = new List<TableColumnHelper>
                {
                    new TableColumnHelper(FormularPrintViewResource.TableColumnName, 0),
                    new TableColumnHelper(FormularPrintViewResource.TableColumnItemCount, 1)
                }
            };
            ViewType = FormularPrintViewResource.TabularView;
        }

        public override void InitializeExtendedHelper(IList<JalrotorContainer> data)
        {
            // Also resets PrintExtendedHelper, so calling this again discards any extended items
            // added earlier.
            ContainerList = data?.OrderBy(p => p.DataName()).ToList();
            PrintExtendedHelper = new PrintExtendedHelper();
            ViewType = FormularPrintViewResource.ExtendedView;
        }

        /// <summary>
        /// Expects non-null data. Items flagged NoPermission are removed from each form, and forms
        /// whose Items is null are left alone. The trimmed count is what the table later compares
        /// against the full count.
        /// </summary>
        public override void ClearItemsWithoutPermission(IList<JalrotorContainer> data)
        {
            foreach (var item in data)
                if (item.Items != null)
                    item.Items = item.Items.Where(x => !x.NoPermission).ToList();
        }
    }
}
