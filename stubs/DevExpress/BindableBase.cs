// Stands in for DevExpress (DevExpress.Mvvm): property-change notification of view models and models.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            var body = expression.Body as UnaryExpression;
            var member = (MemberExpression)(body != null ? body.Operand : expression.Body);
            return member.Member.Name;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> expression)
        {
            RaisePropertyChanged(GetPropertyName(expression));
        }

        protected void RaisePropertiesChanged(params string[] propertyNames)
        {
            foreach (var propertyName in propertyNames)
                RaisePropertyChanged(propertyName);
        }

        /// <summary>Stores the value and notifies; returns false (and does nothing) when it is unchanged.</summary>
        protected bool SetProperty<T>(ref T storage, T value, string propertyName, Action changedCallback)
        {
            if (Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            changedCallback?.Invoke();
            return true;
        }

        protected bool SetProperty<T>(ref T storage, T value, string propertyName)
        {
            return SetProperty(ref storage, value, propertyName, null);
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression, Action changedCallback)
        {
            return SetProperty(ref storage, value, GetPropertyName(expression), changedCallback);
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression)
        {
            return SetProperty(ref storage, value, GetPropertyName(expression), null);
        }
    }
}
