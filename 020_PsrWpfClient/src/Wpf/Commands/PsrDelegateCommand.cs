/*
 * Subclasses of the DevExpress delegate commands, with and without a parameter, that pass every
 * constructor straight to the base class and add IDisposable. Dispose clears the stored execute
 * and can-execute delegates, so the command stops holding references to those methods and the
 * objects they belong to.
 */
using DevExpress.Mvvm;
using System;

namespace PsrWpfClient.Wpf.Commands
{
    public class PsrDelegateCommand : DelegateCommand, IDisposable
    {
        public PsrDelegateCommand(Action executeMethod) : base(executeMethod) { }
        public PsrDelegateCommand(Action executeMethod, bool useCommandManager) : base(executeMethod, useCommandManager) { }
        public PsrDelegateCommand(Action executeMethod, Func<bool> canExecuteMethod, bool? useCommandManager = null) : base(executeMethod, canExecuteMethod, useCommandManager) { }

        /// <summary>
        /// Both delegates are cleared together; the generic variant below does the same.
        /// </summary>
        public void Dispose()
        {
            executeMethod = null;
            canExecuteMethod = null;
        }
    }

    public class PsrDelegateCommand<T> : DelegateCommand<T>, IDisposable
    {
        public PsrDelegateCommand(Action<T> executeMethod) : base(executeMethod) { }
        public PsrDelegateCommand(Action<T> executeMethod, bool useCommandManager) : base(executeMethod, useCommandManager) { }
        public PsrDelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool? useCommandManager = null) : base(executeMethod, canExecuteMethod, useCommandManager) { }

        public void Dispose()
        {
            executeMethod = null;
            canExecuteMethod = null;
        }
    }
}
