/*
 * Lets the user attach a policy to the selected policy category or detach it, while loading and
 * saving are left to delegates the owner supplies. Apply gets candidate policies from the apply
 * delegate and shows them in a modal selection window. Remove asks for confirmation first. Both
 * pass a clone of the selected category to the save delegate, and they change the bound category
 * only when that delegate returns true.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Mvvm;
using AlleRo;
using AlleLio.Language;
using BridaTix.BindingObjects;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using QuaveVia.PsrService;
using System.Windows;

namespace BridaTix.ViewModel
{
    public class PolicyCategoriesViewModel : ViewModelBase
    {
        private readonly double _applicationUiScale;
        private readonly Func<PolicyCategory, bool> _saveAction;
        private readonly Func<IList<JalrotorPolicy>> _applyAction;
        private bool _isLoading;
        private PolicyCategory _selectedCategory;
        private DelegateCommand _applyCommand;
        private DelegateCommand _removeCommand;

        /// <summary>
        /// Both delegates are required because Apply and Remove call them without null checks.
        /// </summary>
        public PolicyCategoriesViewModel(Func<IList<JalrotorPolicy>> applyAction, Func<PolicyCategory, bool> saveAction, double applicationUiScale)
        {
            if (applyAction == null)
            {
                throw new ArgumentNullException(nameof(applyAction));
            }
            if (saveAction == null)
            {
                throw new ArgumentNullException(nameof(saveAction));
            }
            _applyAction = applyAction;
            _saveAction = saveAction;
            _applicationUiScale = applicationUiScale;
            PolicyCategories = new AddRangeObservableCollection<PolicyCategory>();
        }


        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value, () => IsLoading);
        }

        public AddRangeObservableCollection<PolicyCategory> PolicyCategories { get; }

        public PolicyCategory SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                // The comparison is by reference, so assigning a different instance with equal
                // contents still raises the change notification.
                if (ReferenceEquals(_selectedCategory, value))
                {
                    return;
                }
                _selectedCategory = value;
                RaisePropertyChanged(() => SelectedCategory);
            }
        }

        void Apply()
        {
            if (SelectedCategory == null) {
                return;
            }
            IList<JalrotorPolicy> policies = _applyAction();

            using (WpfUiWindowDialogService dialogService = new WpfUiWindowDialogService())
            {
                // This runs when the selection window reports a choice. It closes the window
                // first, and a null choice saves nothing.
                PolicySelectionViewModel viewModel = new PolicySelectionViewModel(selectedPolicy =>
                {
                    dialogService.Close();
                    if (selectedPolicy == null) {
                        return;
                    }
                    // The new policy goes to the save delegate on a clone. If saving returns
                    // false, the selected category keeps its old policy.
                    PolicyCategory clone = SelectedCategory.Clone();
                    clone.Policy = selectedPolicy;
                    if (_saveAction(clone))
                    {
                        SelectedCategory.Policy = selectedPolicy;
                    }
                });
                viewModel.Policies.AddRange(policies);
                // The first candidate is preselected, or null when the list is empty.
                viewModel.SelectedPolicy = policies.FirstOrDefault();

                dialogService.ShowDialog(
                    ContainerItemEditViewResource.SelectPolicyWindowTitle,
                    viewModel,
                    _applicationUiScale,
                    new DialogOptions(650, 610)
                    {
                        AllowResize = true
                    });
            }
        }

        void Remove() {
            // There is nothing to remove when no category is selected or the selected one has no
            // policy.
            if (SelectedCategory?.Policy == null) {
                return;
            }

            // This starts as true, and only the last callback given to the message box sets it to
            // false. Removal is skipped if that callback has run by the time ShowDialog returns.
            bool doDeletion = true;
            JalrotorMessageBoxHelper.ShowDialog(
                PolicyCategoriesViewResource.RemovePolicyQuestion,
                PolicyCategoriesViewResource.RemovePolicyTitle,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                _applicationUiScale,
                null,
                null,
                () =>
                {
                    doDeletion = false;
                }
                );
            if (doDeletion == false) {
                return;
            }
            // This uses the same clone-then-save order as Apply, with the policy cleared.
            PolicyCategory clone = SelectedCategory.Clone();
            clone.Policy = null;
            if (_saveAction(clone)) {
                SelectedCategory.Policy = null;
            }
        }

        /// <summary>
        /// Each command is created once on first access and has no can-execute check, so the guards
        /// inside Apply and Remove handle a missing selection.
        /// </summary>
        public DelegateCommand ApplyCommand => _applyCommand ?? (_applyCommand = new DelegateCommand(Apply));

        public DelegateCommand RemoveCommand => _removeCommand ?? (_removeCommand = new DelegateCommand(Remove));

    }
}
