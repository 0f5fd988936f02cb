/*
 * View model for a dialog that picks one policy and hands it back to the host. The host supplies a
 * callback at construction, and this class never fills Policies itself. Setting SelectedPolicy
 * rebuilds PolicyProperties, a flat list of category, name and value rows read from the selected
 * object through dynamic member access. ApplyCommand passes the selected policy to the callback
 * and CancelCommand passes null, so the callback must treat null as cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using AlleRo;
using AlleLio.Language;
using PsrServiceHelperLib;

namespace BridaTix.ViewModel
{
    public class PolicySelectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Callback shared by Apply and Cancel; when it is null, both commands finish without any
        /// effect.
        /// </summary>
        private readonly Action<object> _policyApplyAction;

        public PolicySelectionViewModel(Action<object> policyApplyAction)
        {
            _policyApplyAction = policyApplyAction;
            // Both collections are created once and only mutated afterwards, and the properties
            // have no setters, so views bound to them keep the same instances.
            Policies = new AddRangeObservableCollection<object>();
            PolicyProperties = new AddRangeObservableCollection<PolicySelectionItem>();

        }

        private bool _isLoading;
        /// <summary>
        /// true, wenn die Richtline geladen wied; sonst false
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value, () => IsLoading); }
        }

        /// <summary>
        /// Each Policy of the system
        /// </summary>
        public AddRangeObservableCollection<object> Policies { get; }

        /// <summary>
        /// All properties of the selected policy
        /// </summary>
        public AddRangeObservableCollection<PolicySelectionItem> PolicyProperties { get; }

        /// <summary>
        /// Declared dynamic so UpdatePolicyProperties can read the policy's members by name without
        /// a compile-time type; a missing member fails only at runtime.
        /// </summary>
        private dynamic _selectedPolicy;

        /// <summary>
        /// Selected policy from the Combobox
        /// </summary>
        public dynamic SelectedPolicy
        {
            get { return _selectedPolicy; }
            set
            {
                // Change notification is raised only for a different value, but the property list
                // below is rebuilt on every assignment, even when the same policy is set again.
                if (_selectedPolicy != value)
                {
                    _selectedPolicy = value;
                    RaisePropertyChanged(() => SelectedPolicy);
                }
                UpdatePolicyProperties();
            }
        }

        /// <summary>
        /// Refresh the Policy tree view
        /// </summary>
        private void UpdatePolicyProperties()
        {
            // Cleared before the null check, so clearing the selection leaves an empty list rather
            // than the previous policy's rows.
            PolicyProperties.Clear();
            if (SelectedPolicy == null)
                return;

            // Twelve rows grouped as one general, eight character and three forbidden entries, in
            // this order; each value is taken from the policy as is, with no conversion.
            var propertyList = new List<PolicySelectionItem>
            {
                //General
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryGeneral,
                    Name = PolicyResource.Length,
                    Value = SelectedPolicy.PasswordLenght
                },
                //Chars
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryChars,
                    Name = PolicyResource.Uppercase,
                    Value = SelectedPolicy.UpperCase
                },
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryChars,
                    Name = PolicyResource.Lowercase,
                    Value = SelectedPolicy.LowerCase
                },
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryChars,
                    Name = PolicyResource.Numbers,
                    Value = SelectedPolicy.Numbers
                },
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryChars,
                    Name = PolicyResource.SpecialChars,
                    Value = SelectedPolicy.SpecialChars
                },
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryChars,
                    Name = PolicyResource.AllowSimilarChars,
                    Value = SelectedPolicy.SimilarChars
                },
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryChars,
                    Name = PolicyResource.ExcludedChars,
                    Value = SelectedPolicy.NotAllowedChars
                },
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryChars,
                    Name = PolicyResource.IncludedSpecialChars,
                    Value = SelectedPolicy.SpecialCharList
                },
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryChars,
                    Name = PolicyResource.Spaces,
                    Value = SelectedPolicy.Space
                },
                //Forbidden
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryForbidden,
                    Name = PolicyResource.Blacklist,
                    Value = SelectedPolicy.NotAllowedPasswords
                },
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryForbidden,
                    Name = PolicyResource.ExcludeLastPasswords,
                    Value = SelectedPolicy.NotAllowedPasswordCount
                },
                new PolicySelectionItem
                {
                    Category = PolicyViewResource.CategoryForbidden,
                    Name = PolicyResource.ExcludeUsername,
                    Value = SelectedPolicy.NotAllowedPasswordUsername
                },
            };

            // Rows are added only after the whole list is built, so if reading a member throws,
            // PolicyProperties stays empty instead of partly filled.
            PolicyProperties.AddRange(propertyList);
        }
        private void Apply()
        {
            // With nothing selected, Apply does nothing and the callback is not called; null is
            // reserved for Cancel.
            if (SelectedPolicy == null)
                return;

            _policyApplyAction?.Invoke(SelectedPolicy);
        }

        private void Cancel()
        {
            // Null tells the callback that the user cancelled, which is why Apply never forwards a
            // null selection.
            _policyApplyAction?.Invoke(null);
        }

        private DelegateCommand _applyCommand;
        public DelegateCommand ApplyCommand
        {
            get
            {
                // Created on first access and cached, so bindings always get the same instance; it
                // has no CanExecute predicate, so it stays enabled with no selection and relies on
                // Apply's null check.
                return _applyCommand ??
                      (_applyCommand = new DelegateCommand(Apply));
            }
        }

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get
            {
                // Same lazy caching as ApplyCommand; Cancel has no precondition, so it always
                // invokes the callback when one was given.
                return _cancelCommand ??
                      (_cancelCommand = new DelegateCommand(Cancel));
            }
        }
    }
}
