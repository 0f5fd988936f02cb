/*
 * Keeps validation messages per property for a bindable model and exposes them through both
 * IDataErrorInfo (indexer, Error) and INotifyDataErrorInfo (HasErrors, GetErrors, ErrorsChanged).
 * Derived models call AddError, ClearErrors or ClearErrorsForAllProperties. Each of these changes
 * the dictionary under a lock, then raises PropertyChanged for HasErrors, Error and FirstError,
 * followed by ErrorsChanged. The static GetErrorFor helpers return a resource message or null, so
 * their result can go straight into AddError, which ignores null or blank messages. Dispose drops
 * ErrorsChanged subscribers before calling the DisposeModel hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using JalrotorExceptionLib;
using JalrotorStringLib;
using PsrClientLayer.Handler;
using AlleLio.Language;

namespace PsrClientLayer.Base
{
    public abstract class BaseErrorCheckedModel:PsrBindableBase,IDataErrorInfo,INotifyDataErrorInfo, IDisposable
    {
        /// <summary>
        /// Maps a property name to its messages. AddError creates an entry together with its first
        /// message and ClearErrors removes the whole entry, so an entry holds at least one message
        /// and HasErrors reduces to Count &gt; 0. Adding the same message twice stores it twice.
        /// </summary>
        private readonly Dictionary<string, List<string>> _propertyErrors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Guards every read and write of _propertyErrors as well as raising and clearing
        /// ErrorsChanged.
        /// </summary>
        private readonly object _lockToken = new object();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        protected BaseErrorCheckedModel(){}

        protected BaseErrorCheckedModel(SessionId sessionId) : base(sessionId) { }


        /// <summary>
        /// Builds one line per message in the form "Key: message". For example, {"Name": ["a","b"]}
        /// gives "Name: a" and "Name: b", each followed by a line break. Returns null, not an empty
        /// string, when no property has errors.
        /// </summary>
        public virtual string Error
        {
            get
            {
                lock (_lockToken)
                {
                    if (_propertyErrors.Count > 0)
                    {
                        StringBuilder errorBuilder = new StringBuilder();
                        foreach (KeyValuePair<string, List<string>> entry in _propertyErrors)
                        {
                            List<string> errors = entry.Value;
                            if (errors == null || errors.Count == 0)
                                continue;

                            foreach (string error in errors)
                                errorBuilder.AppendLine(entry.Key + @": " + error);
                        }
                        return errorBuilder.ToString();
                    }
                    else
                        return null;
                }
            }
        }



        /// <summary>
        /// Flattens all messages without their property names, in dictionary enumeration order.
        /// Returns null rather than an empty list when there are no errors.
        /// </summary>
        public virtual List<string> GetAllErrors
        {
            get
            {
                lock (_lockToken)
                {
                    if (_propertyErrors.Count > 0)
                    {
                        List<string> errorList = new List<string>();

                        foreach (string propertyError in _propertyErrors.Keys)
                        {
                            List<string> errors = _propertyErrors[propertyError];

                            if (errors == null || errors.Count == 0)
                                continue;

                            foreach (string error in errors)
                                errorList.Add(error);
                        }

                        return errorList;
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// Returns the first message of whichever entry the dictionary enumerates first. Any
        /// exception while reading, such as a null message list, yields null.
        /// </summary>
        public string FirstError
        {
            get
            {
                lock (_lockToken)
                {
                    if (_propertyErrors.Count > 0)
                    {
                        try
                        {
                            KeyValuePair<string, List<string>> resultFirstOrDefault = _propertyErrors.FirstOrDefault();
                            return resultFirstOrDefault.Value.FirstOrDefault();
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                   
                    }
                    else
                        return null;
                }
            }
        }


        public bool HasErrors
        {
            get
            {
                lock (_lockToken)
                {
                    return _propertyErrors.Count > 0;
                }
            }
        }
        /// <summary>
        /// Forwards to the protected GetErrors, so the binding engine gets an empty list instead of
        /// null for a null or unknown name.
        /// </summary>
        IEnumerable INotifyDataErrorInfo.GetErrors(string propertyName)
        {
            return GetErrors(propertyName);
        }



        /// <summary>
        /// Joins a property's messages with ". ", so ["Too short","Invalid"] becomes "Too short.
        /// Invalid". Returns null for a null name or a property without errors.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                if (null == propertyName)
                {
                    return null;
                }

                lock (_lockToken)
                {
                    if (_propertyErrors.ContainsKey(propertyName))
                    {
                        List<string> errors = _propertyErrors[propertyName];
                        return String.Join(". ", errors);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Takes a local copy of the delegate and invokes it while holding the lock, so Dispose
        /// cannot clear subscribers halfway through a raise.
        /// </summary>
        public void OnErrorsChanged(string propertyName)
        {
            lock (_lockToken)
            {
                var handler = ErrorsChanged;
                handler?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Takes the message first and the property name second. A null result from a validator is
        /// a no-op here. Notifications are raised only after the lock has been released.
        /// </summary>
        protected void AddError(string errorMessage, string propertyName)
        {
            if (null == propertyName || string.IsNullOrWhiteSpace(errorMessage))
            {
                return;
            }

            lock (_lockToken)
            {
                if (!_propertyErrors.ContainsKey(propertyName))
                {
                    _propertyErrors.Add(propertyName, new List<string>());
                }

                _propertyErrors[propertyName].Add(errorMessage);
            }

            OnPropertyChanged(nameof(HasErrors));
            OnPropertyChanged(nameof(Error));
            OnPropertyChanged(nameof(FirstError));
            OnErrorsChanged(propertyName);
        }

        /// <summary>
        /// Raises notifications only when an entry was actually removed, so clearing a property
        /// that has no errors stays silent.
        /// </summary>
        protected void ClearErrors(string propertyName)
        {
            if (null == propertyName)
            {
                return;
            }

            bool remove = false;
            lock (_lockToken)
            {
                if (_propertyErrors.ContainsKey(propertyName))
                {
                    remove = _propertyErrors.Remove(propertyName);
                }
            }

            if (remove)
            {
                OnPropertyChanged(nameof(HasErrors));
                OnPropertyChanged(nameof(Error));
                OnPropertyChanged(nameof(FirstError));
                OnErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Always notifies, even when nothing was stored. ErrorsChanged gets an empty property
        /// name, which INotifyDataErrorInfo uses for entity-level errors.
        /// </summary>
        protected void ClearErrorsForAllProperties()
        {
            lock (_lockToken)
            {
                _propertyErrors.Clear();
            }
            OnPropertyChanged(nameof(HasErrors));
            OnPropertyChanged(nameof(Error));
            OnPropertyChanged(nameof(FirstError));
            OnErrorsChanged(string.Empty);
        }

        /// <summary>
        /// Because of CallerMemberName, a call without arguments from inside a property getter
        /// reads that property's messages through the indexer.
        /// </summary>
        protected string GetError([CallerMemberName] string propertyName = null)
        {
            return this[propertyName];
        }

        /// <summary>
        /// When an entry exists, returns the stored list instance itself, otherwise a new empty
        /// list.
        /// </summary>
        protected List<string> GetErrors(string propertyName)
        {
            if (null == propertyName)
            {
                return new List<string>();
            }

            lock (_lockToken)
            {
                _propertyErrors.TryGetValue(propertyName, out var propertyErrors);
                return propertyErrors ?? new List<string>();
            }
        }

        /// <summary>
        /// Only null and "" fail here; a value of spaces passes, unlike in the next helper.
        /// </summary>
        protected static string GetErrorForNull(string value)
        {
            return string.IsNullOrEmpty(value) ? ExceptionResource.ClientPlausiStringEmpty : null;
        }

        protected static string GetErrorForNullOrWhitespace(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? ExceptionResource.ClientPlausiStringEmpty : null;
        }
        /// <summary>
        /// Null passes. " a" fails because trimming shortens its length from 2 to 1.
        /// </summary>
        protected static string GetErrorForLeadingOrTrailingWhitespace(string value)
        {
            if (value == null)
                return null;

            return value.Trim().Length == value.Length
                ? null
                : ExceptionResource.ClientPlausiStringContainsLeadingOrTrailingWhitespace;
        }

        /// <summary>
        /// Blank input passes, so emptiness has to be checked by a separate helper.
        /// </summary>
        protected static string GetErrrorForInvalidIpAddress(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;

            return JalrotorStringFunc.IsValidIpAddress(value, Array.Empty<AddressFamily>())
                ? null
                : ExceptionResource.ClientPlausiStringInvalidIpAddress;
        }

        /// <summary>
        /// Null always counts as too short. The message is formatted with minLength.
        /// </summary>
        protected static string GetErrorForValueIsTooShort(string value , int minLength)
        {
            return value == null || value.Length < minLength ? string.Format(ExceptionResource.ClientPlausiFieldIsTooShort, minLength) : null;
        }



        /// <summary>
        /// A value of 51 characters fails and one of 50 passes.
        /// </summary>
        protected static string GetErrorForValueExceeds50Chars(string value)
        {
            return GetErrorForValueIsTooLong(value, 50);
        }

        /// <summary>
        /// With allowEmptyMail false, blank input gets the empty-string message. With true, blank
        /// input passes, and only a non-blank value is checked as a mail address.
        /// </summary>
        protected static string GetErrorForInvalidMailAddress(string value, bool allowEmptyMail)
        {
            if (!allowEmptyMail && string.IsNullOrWhiteSpace(value))
                return GetErrorForNullOrWhitespace(value);

            if (string.IsNullOrWhiteSpace(value))
                return null;

            return JalrotorStringFunc.IsValidMail(value) ? null : ExceptionResource.ClientPlausiFieldInvalidMail;
        }

        /// <summary>
        /// Null passes because the lifted comparison null &gt; maxLength is false.
        /// </summary>
        protected static string GetErrorForValueIsTooLong(string value, int maxLength)
        {
            return value?.Length > maxLength ? string.Format(ExceptionResource.ClientPlausiFieldIsTooLong, maxLength) : null;

        }

        /// <summary>
        /// Reports an error when lowerValue is strictly greater than higherValue, so (5,3) fails
        /// and (3,3) passes. The same test is used below and only the message differs.
        /// </summary>
        protected static string GetErrorForValueIsTooHigh(int lowerValue, int higherValue)
        {
            return lowerValue > higherValue? ExceptionResource.ValueTooHigh : null;
        }


        /// <summary>
        /// Has the same condition as GetErrorForValueIsTooHigh but returns the ValueTooLow message.
        /// </summary>
        protected static string GetErrorForValueIsTooLow(int lowerValue, int higherValue)
        {
            return lowerValue > higherValue ? ExceptionResource.ValueTooLow : null;
        }

        /// <summary>
        /// Returns the allowed-characters message whenever JalrotorStringFunc.IsPrintable rejects
        /// the value.
        /// </summary>
        protected static string GetErrorForNonPrintableChars(string value)
        {
            return JalrotorStringFunc.IsPrintable(value) ? null : ExceptionResource.ContainerItemAllowedChars;
        }
        /// <summary>
        /// Clears only ErrorsChanged subscribers, leaving PropertyChanged untouched, then runs the
        /// derived cleanup.
        /// </summary>
        public void Dispose()
        {
            lock (_lockToken)
            {
                ErrorsChanged = null;
            }
            DisposeModel();
        }

        /// <summary>
        /// Hook for derived models to release their own resources. The default implementation does
        /// nothing.
        /// </summary>
        protected virtual void DisposeModel() { }
    }
}
