/*
 * Holds one startup argument entry with its display text, value and category. Every assignment to
 * the value invokes the callback supplied at construction, including the assignment made inside
 * the constructor.
 */
using System;
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class StartupArgumentBinding : PsrBindableBase
    {
        private readonly Action _argumentChangedCallback;
        private string _displayText;
        private string _startupArgument;
        private string _category;

        public StartupArgumentBinding(string displayText, string argument, string category, Action argumentChangedCallback)
        {
            // The callback is stored first so that it is already set when StartupArgument is
            // assigned below.
            _argumentChangedCallback = argumentChangedCallback;

            DisplayText = displayText;
            StartupArgument = argument;
            Category = category;
        }

        public string DisplayText
        {
            get => _displayText;
            set => SetProperty(ref _displayText, value);
        }

        public string StartupArgument
        {
            get => _startupArgument;
            set
            {
                // The callback runs on every set, whether or not SetProperty found a change.
                SetProperty(ref _startupArgument, value);
                _argumentChangedCallback?.Invoke();
            }
        }

        public string Category
        {
            get => _category;
            set => SetProperty(ref _category, value);
        }

        /// <summary>
        /// Returns the raw argument. StartupArgumentBindingsToString relies on this to render
        /// non-field entries.
        /// </summary>
        public override string ToString()
        {
            return StartupArgument;
        }
    }
}
