// Stands in for DevExpress (DevExpress.Mvvm): delegate commands with CanExecute and RaiseCanExecuteChanged.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public interface ICommand<T> : ICommand
    {
        void Execute(T param);
        bool CanExecute(T param);
    }

    /// <summary>
    /// With the command manager (the default) WPF re-queries CanExecute by itself and
    /// RaiseCanExecuteChanged asks it to; without it, RaiseCanExecuteChanged raises CanExecuteChanged.
    /// </summary>
    public abstract class CommandBase<T> : ICommand<T>, IDelegateCommand
    {
        protected Action<T> executeMethod;
        protected Func<T, bool> canExecuteMethod;
        readonly bool useCommandManager;
        EventHandler canExecuteChanged;

        protected CommandBase(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool? useCommandManager)
        {
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
            this.useCommandManager = useCommandManager ?? true;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (useCommandManager)
                    CommandManager.RequerySuggested += value;
                else
                    canExecuteChanged += value;
            }
            remove
            {
                if (useCommandManager)
                    CommandManager.RequerySuggested -= value;
                else
                    canExecuteChanged -= value;
            }
        }

        public void RaiseCanExecuteChanged()
        {
            if (useCommandManager)
                CommandManager.InvalidateRequerySuggested();
            else
                canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(T parameter)
        {
            return canExecuteMethod == null || canExecuteMethod(parameter);
        }

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                executeMethod?.Invoke(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(Convert(parameter));
        }

        void ICommand.Execute(object parameter)
        {
            Execute(Convert(parameter));
        }

        static T Convert(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }

    public class DelegateCommand<T> : CommandBase<T>
    {
        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, null, null) { }
        public DelegateCommand(Action<T> executeMethod, bool useCommandManager) : this(executeMethod, null, useCommandManager) { }
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool? useCommandManager = null)
            : base(executeMethod, canExecuteMethod, useCommandManager) { }
    }

    public class DelegateCommand : CommandBase<object>
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, null, null) { }
        public DelegateCommand(Action executeMethod, bool useCommandManager) : this(executeMethod, null, useCommandManager) { }
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod, bool? useCommandManager = null)
            : base(executeMethod == null ? null : new Action<object>(_ => executeMethod()),
                   canExecuteMethod == null ? null : new Func<object, bool>(_ => canExecuteMethod()), useCommandManager) { }
    }
}
