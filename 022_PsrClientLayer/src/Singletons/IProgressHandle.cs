/*
 * Contract for a progress handle that reports exceptions against objects, sets progress text, runs
 * loops and server actions, and wraps try/catch/finally. Handles form a chain through the parent
 * and child properties.
 */
using System;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLib;

namespace PsrClientLayer.Singletons
{
    public interface IProgressHandle
    {
        void ExceptionHappenedForDifferentObject(object item, Guid id, string dataName, Exception ex);

        void ExceptionHappenedForDifferentObject<TOther>(TOther item,    Exception ex) where TOther : INamedObject, IObjectWithId;
        
        void SetProgressInfo(string progressInfo, bool progressStep = true);

        /// <summary>
        /// Each item goes to loopAction with an ILoopHandle typed for it, so per-item errors can be
        /// reported; writeError defaults to true.
        /// </summary>
        void Foreach<TItem>(System.Collections.Generic.IEnumerable<TItem> items, Action<TItem, ILoopHandle<TItem>> loopAction, ProgressLoopBehaviour<TItem> progressLoopBehaviour = null, bool useParentProgress = false, bool writeError = true);

        void DoServerProgressAction(PsrAction psrAction, PsrActionType psrActionType, SessionId sessionId, Action<int> serverAction, bool useCurrentBinding = false, Action<ProgressTaskEventArgs> onProgressFinished = null, Action<ProgressExceptionEventArgs> onProgressException = null, Func<string, ProgressTaskEventArgs, string> progressInfoSelector = null);
        void Try(Action Try, Action<Exception> Catch = null, Action Finally = null);
        IProgressHandle ParentProgressHandle { get; set; }
        IProgressHandle ChildProgressHandle { get; set; }
        ProgressBinding ProgressBinding { get; }
    }
}
