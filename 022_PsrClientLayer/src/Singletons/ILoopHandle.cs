/*
 * Per-item loop handle that adds error-text and exception reporting for a given item.
 */
using System;

namespace PsrClientLayer.Singletons
{
    public interface ILoopHandle<in T> : IProgressHandle
    {
        void ErrorHappened(T item, string errorText);
        void ExceptionHappened(T item, Exception ex);
    }
}
