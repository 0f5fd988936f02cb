using PsrClientLayer.Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace PsrClientLayer.Utils
{
    public class TaskHelper
    {
        public static List<T> BuildListPaged<T>(int count, int pageSize, Func<int, int, IEnumerable<T>> serverCall)
        {
            // Pages are numbered from zero. For example, count 250 and pageSize 100 give 3 pages
            // (0, 1, 2). With count 0 there are no server calls and the list is empty.
            var pages = (int)Math.Ceiling((double)count / pageSize);
            var allItems = new List<T>();

            for (int i = 0; i < pages; i++)
            {
                var currentPage = serverCall(i, pageSize);

                allItems.AddRange(currentPage);
            }

            return allItems;
        }

        /// <summary>
        /// Die Methode holt Daten von einem Server mit der angegebenene Methode.
        ///   Server aufrufe sind geklammert über page und pageSize!
        ///   Arbeitet blockierend!
        /// </summary>
        /// <typeparam name="T">Typ der Rückgabe</typeparam>
        /// <param name="count">Größe des zu holenden Datensatzes</param>
        /// <param name="pageSize">Anzahl an Daten pro Clientcall</param>
        /// <param name="serverCall">Aufruf auf einem Servicemethode mit der Möglichkeit zu paginieren (paginate) void server_call(int page, int pageSize)</param>
        public static List<T> BuildListPaged<T>(int count, int pageSize, Func<int, int, IEnumerable<T>> serverCall, ProgressTask task, string progressInfoFormatString)
        {
            var pages = (int)Math.Ceiling((double)count / pageSize);

            var allItems = new List<T>();
            task.Foreach(
                Enumerable.Range(0, pages), //Input Items
                (currentPageNum, handle) =>
                {
                    var items = serverCall(currentPageNum, pageSize);

                    allItems.AddRange(items);
                },
                new ProgressLoopBehaviour<int>
                {
                    DataProgressInfoSelector = x => String.Format(progressInfoFormatString, "(" + (x * pageSize) + "-" + (x * pageSize + pageSize) + ")"),
                    HandleLoopException = false
                },//Progress
                false//Cancelation
            );

            return allItems;
        }
        /// <summary>
        /// Die Methode holt Daten von einem Server mit der angegebenene Methode.
        ///   Server aufrufe sind geklammert über page und pageSize!
        ///   Arbeitet blockierend!
        /// </summary>
        /// <typeparam name="T">Typ der Rückgabe</typeparam>
        /// <param name="count">Größe des zu holenden Datensatzes</param>
        /// <param name="pageSize">Anzahl an Daten pro Clientcall</param>
        /// <param name="serverCall">Aufruf auf einem Servicemethode mit der Möglichkeit zu paginieren (paginate) void server_call(int page, int pageSize)</param>
        public static List<T> BuildListPagedAsync<T>(int count, int pageSize, Func<int, int, IEnumerable<T>> serverCall)
        {
            var pages = (int)Math.Ceiling((double)count / pageSize);

            object allItemsLock = new object();
            var allItems = new List<T>();
            // With zero pages the count starts at 0, so Wait returns at once with an empty list.
            CountdownEvent countdownEvent = new CountdownEvent(pages);
            int testAddedPages = 0;
            Exception firstPageException = null;
            for (int i = 0; i < pages; i++)
            {
                // Copy needed because a for loop variable is shared by all lambdas. Without it,
                // work items could read a later or final page number.
                int currentPageNumThreadsafe = i;
                // Pages finish in any order, so unlike the sequential overloads the result is not
                // in page order.
                ThreadPool.QueueUserWorkItem((o) =>
                {
                    try
                    {
                        var items = serverCall(currentPageNumThreadsafe, pageSize);

                        lock (allItemsLock)
                        {
                            allItems.AddRange(items);
                            testAddedPages++;
                        }
                    }
                    catch (Exception ex)
                    {
                        Interlocked.CompareExchange(ref firstPageException, ex, null);
                    }
                    finally
                    {
                        // Signalled in finally so a failing page still counts down and Wait cannot
                        // block forever.
                        countdownEvent.Signal();
                    }
                });
            }
            countdownEvent.Wait();

            // Counts pages that really added their items, so a page whose call failed makes the
            // whole result throw.
            if (testAddedPages != pages)
                throw new Exception("BuildListPagedAsync - pageNum is not expected page num.", firstPageException);

            return allItems;
        }
    }
}
