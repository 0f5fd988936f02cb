/*
 * Backstage menu entries as bindable objects. The shared base holds a visibility flag that starts
 * true and is set through SetProperty. One subclass pairs a fixed label with a command. The other
 * pairs a fixed label with a BackstageTabItemName and a view model that can be swapped after
 * construction.
 */
using System.Windows.Input;

using PsrClientLayer.Base;

namespace PsrWpfClient.ViewModel.Base
{
    public class BackstageItem : PsrBindableBase
    {
        private bool _isVisible;

        #region Konstruktoren

        public BackstageItem()
        {
            // Entries start visible; IsVisible must be set to false explicitly to hide one.
            _isVisible = true;
        }

        #endregion Konstruktoren

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }
    }

    public class BackstageButtonItem : BackstageItem
    {
        #region Konstruktoren

        /// <summary>
        /// Label and command can only be set here, as both properties are get-only; whatever
        /// command is passed, null included, is stored as given.
        /// </summary>
        public BackstageButtonItem(string displayString, ICommand command)
        {
            DisplayString = displayString;
            Command = command;
        }

        #endregion Konstruktoren

        #region Eigenschaften

        public string DisplayString
        {
            get;
        }

        public ICommand Command
        {
            get; 
        }

        #endregion Eigenschaften
    }

    public class BackstageTabItem : BackstageItem
    {
        #region Felder

        private IBackstageViewModel _viewModel;

        #endregion Felder

        #region Konstruktoren

        public BackstageTabItem(string displayString, BackstageTabItemName name)
        {
            DisplayString = displayString;
            Name = name;
        }

        #endregion Konstruktoren

        #region Eigenschaften

        public string DisplayString
        {
            get;
        }

        public BackstageTabItemName Name
        {
            get;
        }

        /// <summary>
        /// The constructor does not set this, so it stays null until it is assigned; assignment
        /// goes through SetProperty like IsVisible.
        /// </summary>
        public IBackstageViewModel ViewModel
        {
            get
            {
                return _viewModel; 
            }
            set
            {
                SetProperty(ref _viewModel, value);
            }
        }

        #endregion Eigenschaften
    }
}
