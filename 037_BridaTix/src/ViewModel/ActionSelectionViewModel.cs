/*
 * Backs a selection dialog: a title, an optional subtitle and a list of labelled actions, with one
 * command that hands the chosen SelectionAction to a callback given at construction. The view
 * model never runs ExecuteAction itself; the callback decides what happens with the chosen entry.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace BridaTix.ViewModel
{
    /// <summary>
    /// Pairs the label shown for a choice with the delegate a caller may run once it is chosen.
    /// </summary>
    public class SelectionAction
    {
        public string DisplayText { get; set; }
        public Action ExecuteAction { get; set; }
    }

    public class ActionSelectionViewModel : ViewModelBase, IDisposable
    {
        private readonly Action<SelectionAction> _actionSelected;

        private string _title;
        private string _subTitle;
        private List<SelectionAction> _actions;
        private DelegateCommand<SelectionAction> _actionSelectedCommand;

        /// <summary>
        /// Title, actions and the callback throw ArgumentNullException when null; subTitle is
        /// stored as given, so null is accepted.
        /// </summary>
        public ActionSelectionViewModel(string title, string subTitle, List<SelectionAction> actions,
            Action<SelectionAction> actionSelected)
        {
            if (title == null)
            {
                throw new ArgumentNullException(nameof(title));
            }

            if (actions == null)
            {
                throw new ArgumentNullException(nameof(actions));
            }

            if (actionSelected == null)
            {
                throw new ArgumentNullException(nameof(actionSelected));
            }

            Title = title;
            SubTitle = subTitle;
            Actions = actions;
            _actionSelected = actionSelected;
        }

        /// <summary>
        /// Forwards the command parameter unchanged, so a binding must pass the clicked
        /// SelectionAction.
        /// </summary>
        private void ActionSelected(SelectionAction action)
        {
            _actionSelected?.Invoke(action);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value, () => Title);
        }

        public string SubTitle
        {
            get => _subTitle;
            set => SetProperty(ref _subTitle, value, () => SubTitle);
        }

        public List<SelectionAction> Actions
        {
            get => _actions;
            set => SetProperty(ref _actions, value, () => Actions);
        }

        /// <summary>
        /// Created on first read and cached, so every binding shares one command instance.
        /// </summary>
        public DelegateCommand<SelectionAction> ActionSelectedCommand =>
            _actionSelectedCommand
            ?? (_actionSelectedCommand =
                new DelegateCommand<SelectionAction>(ActionSelected, false));

        #region IDisposable

        public void Dispose()
        {
        }

        #endregion
    }
}
