using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PsrClientLayer.Singletons
{
    /// <summary>
    /// Loop helper that also works without a task handle.
    /// </summary>
    [DebuggerStepThrough]
    public static class ProgressHandle
    {
        /// <summary>
        /// Defines a ForeachAction of items using a ProgressList.
        /// *if this method is used instead of the normal foreach in ProgressTask it is AUTOMATICALLY handled, since it supports TaskManager=null*
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="handle"></param>
        /// <param name="items">The item list.</param>
        /// <param name="action">Contains the current item.</param>
        /// <param name = "loopBehaviour"></param>
        public static void Foreach<T>(IProgressHandle handle, IEnumerable<T> items, 
            Action<T, ILoopHandle<T>> action, 
            ProgressLoopBehaviour<T> loopBehaviour = null)
        {
            if (handle != null)
            {
                handle.Foreach(items, action, loopBehaviour);
            }
            else
            {
                // With no handle there is no progress, cancellation or error collection; the
                // action gets a null loop handle and any exception propagates.
                foreach (T item in items)
                {
                    action(item, null);
                }
            }
        }
    }
}
