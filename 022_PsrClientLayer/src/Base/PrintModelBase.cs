/*
 * Builds the data set for a print, in a table layout or an extended layout, and records which
 * items were printed. Each filter-based initializer loads the caller's list and a print-specific
 * list in parallel. It strips items the user may not print and hands the rest to the derived
 * class's helper initializer. It then writes logbook entries per data type. The item-based
 * variants turn a set of items into an Id filter and reuse the filter path, while derived classes
 * supply the lists, helpers and their own permission removal through the abstract members.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Base
{
    public abstract class PrintModelBase<T, TFilter> : ExportModelBase<T, TFilter> where T : JalrotorData where TFilter : ListFilter
    {
        /// <summary>
        /// Read by HasItems after the helper initializer has run; a null or empty list makes both
        /// view initializers throw.
        /// </summary>
        public abstract IList<T> ItemList { get; }

        public TableHelper TableHelper { get; set; }

        public PrintExtendedHelper PrintExtendedHelper { get; set; }

        protected abstract string PrintErrorsTitle { get; }

        public abstract string DataBaseName { get; }

        public abstract string CreationInformation { get; }

        public abstract string ViewType { get; set; }

        public abstract string ModuleName { get; }

        public abstract JalrotorEntityObjectType PrintType { get; }

        /// <summary>
        /// Set only by the table path, to the result of the caller's filter before any permission
        /// cleaning.
        /// </summary>
        public IList<T> FullItemList { get; set; }

        public const string OrganisationUnitColumnIndicator = "{_d4fed155-4216-404f-be2c-da5d99554880_}";

        public abstract List<T> InitializeTableData(bool checkRights, ProgressTask task);

        public abstract List<T> InitializeExtendedData(bool checkRights, ProgressTask task);

        public abstract void InitializeTableHelper(IList<T> data);

        public abstract void InitializeExtendedHelper(IList<T> data);

        public abstract void ClearItemsWithoutPermission(IList<T> data);

        /// <summary>
        /// Fetches the given data by the given filter counts the items that will be printed
        /// </summary>
        /// <param name="listFilter"></param>
        /// <param name="task"></param>
        /// <exception cref="JalrotorException">Thrown when no items to print</exception>
        public void InitializeTableViewByFilter(TFilter listFilter, ProgressTask task)
        {
            // The result of listFilter is what CleanItemsByPermissions checks and reports on,
            // while the result of the filter SetPrintFilter derives is what gets cleaned, handed
            // to the helper and logged.
            var printFilter = SetPrintFilter(listFilter);

            // asynchronously fetch the data
            var mainListTask = LoadAsync(() => GetListPaged(listFilter));
            var printListTask = LoadAsync(() => GetListPaged(printFilter));

            // Blocks the calling thread until both loads finish; a failure in either surfaces here
            // as an AggregateException.
            Task.WaitAll(mainListTask, printListTask);

            // retrieved the data values
            var items = mainListTask.Result;
            var printItems = printListTask.Result;

            FullItemList = items;

            // The derived class's own removal runs on the print list first; the shared checks that
            // follow may remove more entries from the same list.
            ClearItemsWithoutPermission(printItems);

            CleanItemsByPermissions(items, printItems, task);

            InitializeTableHelper(printItems);

            // Checks ItemList rather than printItems, so the outcome depends on what
            // InitializeTableHelper left in the derived class's list.
            if (!HasItems())
            {
                throw new JalrotorException("No Items to print");
            }

            var dataIdsWithoutPrintRight =
                InitializeTableData(false, task).Select(d => d.Id);

            // Drops every print item whose Id is in the list InitializeTableData returns; e.g.
            // print Ids {A, B, C} and returned Ids {B} leave {A, C}, and only those get logbook
            // entries.
            printItems = printItems.Where(data => dataIdsWithoutPrintRight.All(d => d != data.Id)).ToList();

            // create logbook entries
            CreateLogbookEntryForItems(printItems);
        }

        /// <summary>
        /// Same sequence as the table path, but with the extended initializers and without setting
        /// FullItemList.
        /// </summary>
        public void InitializeExtendedViewByFilter(TFilter listFilter, ProgressTask task)
        {
            var printFilter = SetPrintFilter(listFilter);

            //asynchronously fetch the data
            var mainListTask = LoadAsync(() => GetListPaged(listFilter));
            var printListTask = LoadAsync(() => GetListPaged(printFilter));

            Task.WaitAll(mainListTask, printListTask);

            var items = mainListTask.Result;
            var printItems = printListTask.Result;

            //retrieved the data values
            ClearItemsWithoutPermission(printItems);

            CleanItemsByPermissions(items, printItems, task);

            InitializeExtendedHelper(printItems);

            if (!HasItems())
            {
                throw new JalrotorException("No Items to print");
            }

            var dataIdsWithoutPrintRight =
                InitializeExtendedData(false, task).Select(d => d.Id);

            printItems = printItems.Where(data => dataIdsWithoutPrintRight.All(d => d != data.Id)).ToList();

            // create logbook entries
            CreateLogbookEntryForItems(printItems);
        }

        public void InitializeTableViewByItems(IList<T> items, ProgressTask task)
        {
            // The cast requires CreateDefaultFilter to yield a TFilter for PrintType; any other
            // ListFilter type throws InvalidCastException here.
            var listFilter = (TFilter)CreateListFilterForItems(items);
            InitializeTableViewByFilter(listFilter, task);
        }

        public void InitializeExtendedViewByItems(IList<T> items, ProgressTask task)
        {
            var listFilter = (TFilter)CreateListFilterForItems(items);
            InitializeExtendedViewByFilter(listFilter, task);
        }

        public void CleanItemsByPermissions(IList<T> allItems, IList<T> itemsWithOnlyPrintRight, ProgressTask task)
        {
            // Except is deferred, so each Any call below recomputes it against the current
            // contents of itemsWithOnlyPrintRight, earlier removals included; it yields items from
            // the caller's list that are missing from the print list, matched by the factory-made
            // comparer.
            var itemsWithoutReadRight = allItems.Except(itemsWithOnlyPrintRight, FunctionEqualityComparerFactory.Create<T>());

            foreach (JalrotorData item in allItems)
            {
                // An item without the print right is reported and skipped; it is not removed from
                // the print list here.
                if (!item.CheckRights(SessionId, Rights.RightPrint))
                {
                    task.AddError(ExceptionResource.NoPrintDataRight, item.DataName(), item.Id);
                    continue;
                }

                if (item is JalrotorContainer container)
                {
                    // Only password containers are checked; a container whose Items is null passes
                    // both checks.
                    if (container.ContainerType == JalrotorContainerType.ContainerPassword && container.Items != null &&
                        container.Items.Any(ci => ci.IsProtected(SessionId)))
                    {
                        task.AddError(ExceptionResource.ContainerItemPasswordIsProtected,
                            item.DataName(), item.Id);
                        // A blocked container is reported and taken out of the print list, so it
                        // is neither printed nor logged.
                        itemsWithOnlyPrintRight.Remove(itemsWithOnlyPrintRight.FirstOrDefault(i => i.Id == item.Id));
                        continue;
                    }

                    // Covers encrypted items whose seal still holds for the current user; a
                    // container already rejected as protected never reaches this test.
                    if (container.ContainerType == JalrotorContainerType.ContainerPassword && container.Items != null &&
                        container.Items.Any(ci => ci.IsEncrypted() && ci.IsSealedAndSealNotBrokenForCurrentUser(SessionId)))
                    {
                        task.AddError(ExceptionResource.PasswordIsSealed, item.DataName(), item.Id);
                        itemsWithOnlyPrintRight.Remove(itemsWithOnlyPrintRight.FirstOrDefault(i => i.Id == item.Id));
                        continue;
                    }
                }

                // Items in the caller's list but absent from the print list get the same
                // print-right error; nothing is removed because they were never in that list.
                if (itemsWithoutReadRight.Any(i => i.Id == item.Id))
                {
                    task.AddError(ExceptionResource.NoPrintDataRight, item.DataName(), item.Id);
                }
            }
        }

        public ListFilter CreateListFilterForItems(IList<T> items)
        {
            var ids = items.Select(x => x.Id).ToList();
            // The default filter for PrintType is narrowed to exactly these Ids; an empty items
            // list passes an empty Id list.
            var defaultFilter = ListFilterHelper.CreateDefaultFilter(PrintType);

            ListFilterHelper.ModifyFilterWithIds(defaultFilter, ids);
            return defaultFilter;
        }

        private bool HasItems()
        {
            return ItemList != null && ItemList.Any();
        }

        public void CreateLogbookEntryForItems(IList<T> items)
        {
            var firstItem = items?.FirstOrDefault();
            // Returns on a null or empty list, and also when the first element is null.
            if (firstItem == null) { return; }

            // One AddLogbookEntries call per data type: five items of two types give two calls,
            // each with that type's Ids.
            foreach (var objectGroup in items.GroupBy(x => x.DataType()))
            {
                var objectType = objectGroup.Key;
                var ids = objectGroup.Select(x => x.Id).ToList();

                Session.LogbookHandler.AddLogbookEntries(
                    JalrotorLogbookEvent.MtoLogbookEventPrint,
                    ids,
                    objectType);
            }
        }
    }
}
