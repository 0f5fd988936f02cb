using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using AlleLio.Language;

namespace TelneNia.Base
{
    /// <summary>
    /// Model base that keeps validation messages per property name (INotifyDataErrorInfo).
    /// </summary>
    public abstract class PsrModelBase : PsrBindableBase, INotifyDataErrorInfo, IDisposable
    {
        private readonly Dictionary<string, List<string>> _propertyErrors = new Dictionary<string, List<string>>();

        protected PsrModelBase(OmSessionId sessionId) : base(sessionId)
        {
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => _propertyErrors.Count > 0;

        public IEnumerable GetErrors(string propertyName)
        {
            return propertyName != null && _propertyErrors.TryGetValue(propertyName, out var errors) ? errors : new List<string>();
        }

        /// <summary>
        /// Ignores a null property name and blank messages, so a validator result of null can be passed straight in.
        /// </summary>
        protected void AddError(string errorMessage, string propertyName)
        {
            if (propertyName == null || string.IsNullOrWhiteSpace(errorMessage))
            {
                return;
            }

            if (!_propertyErrors.ContainsKey(propertyName))
            {
                _propertyErrors.Add(propertyName, new List<string>());
            }

            _propertyErrors[propertyName].Add(errorMessage);
            OnPropertyChanged(nameof(HasErrors));
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        protected void ClearErrorsForAllProperties()
        {
            _propertyErrors.Clear();
            OnPropertyChanged(nameof(HasErrors));
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(string.Empty));
        }

        protected static string GetErrorForNullOrWhitespace(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? ExceptionResource.ClientPlausiStringEmpty : null;
        }

        protected static string GetErrorForValueExceeds50Chars(string value)
        {
            return value?.Length > 50 ? string.Format(ExceptionResource.ClientPlausiFieldIsTooLong, 50) : null;
        }

        public void Dispose()
        {
            ErrorsChanged = null;
            DisposeModel();
        }

        protected virtual void DisposeModel() { }
    }
}
