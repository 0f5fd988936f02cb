#define ML

namespace BridaTix.ViewModel
{
    using System;
    using DevExpress.Mvvm;
    using BridaTix.Interfaces;

    /// <summary>
    /// viewmodel for welcome message on wizard
    /// </summary>
    public class WizardWelcomeViewModel : ViewModelBase, IBaseWizardPage
    {
        #region Initialization/Cleanup

        /// <summary>
        /// Standard constructor
        /// </summary>
        public WizardWelcomeViewModel(string message)
        {
            // The welcome page has no input to check, so it reports itself as always finished.
            this.Message = message;
        }

        #endregion Initialization/Cleanup

        #region Properties

        /// <summary>
        /// gets or sets the message to show in welcome page
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// gets or sets the finish action
        /// </summary>
        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// funnction invoked when entering page
        /// </summary>
        public void PageEnter(bool fromPreviousPage)
        {
        }

        /// <summary>
        /// function invoked when leaving page
        /// </summary>
        public void PageLeave(bool goToPreviousPage)
        {
        }

        /// <summary>
        /// checks if wizard page is finished (useful when page is deactivated in past)
        /// </summary>
        public void CheckIfPageIsFinished()
        {
            // Always reports ready (true). The wizard then marks this page as ready and updates
            // every page that requires it.
            this.FinishedAction?.Invoke(this, true);
        }

        /// <summary>
        /// gets if the page is visible
        /// </summary>
        public bool IsPageVisible()
        {
            // The welcome page is never hidden.
            return true;
        }
        #endregion Methods

        #region Dispose

        /// <summary>
        /// implementation of idispose
        /// </summary>
        public void Dispose()
        {
        }

        #endregion Dispose
    }
}
