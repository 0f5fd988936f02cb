namespace BridaTix.ViewModel
{
    // system
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    // devexpress
    using DevExpress.Mvvm;

    // mscoreshared
    using BridaTix.Helpers;
    using BridaTix.Interfaces;

    // others
    using AlleRo;

    /// <summary>
    /// viewmodel handling the wizard-page
    /// </summary>
    public class WizardViewModel : ViewModelBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// indicates if wizard pages may changed
        /// </summary>
        private bool _allowPageChange = true;

        /// <summary>
        /// field for the current page
        /// </summary>
        private WizardPageHelper _currentPage;

        /// <summary>
        /// indicates if finish is executing
        /// </summary>
        private bool _finishExecuting;

        /// <summary>
        /// a configuration for the page (needed for localisation placeholders)
        /// </summary>
        private WizardConfig _config;

        /// <summary>
        /// indicates if finishing needs to be done with admin permissions
        /// </summary>
        private bool _finishRequireAdminRights;

        #endregion Fields

        #region Members

        /// <summary>
        /// the absract and base finish action base
        /// </summary>
        private Action<bool> _finishAction;

        #endregion Members

        #region Initialization/Cleanup

        /// <summary>
        /// Standard constructor
        /// </summary>
        public WizardViewModel()
        {
            this.AllPagesList = new AddRangeObservableCollection<WizardPageHelper>();
        }

        /// <summary>
        /// constructor
        /// </summary>
        public WizardViewModel(IEnumerable<WizardPageHelper> pagesList, Action<bool> finishAction)
            : this()
        {
            this.AllPagesList.AddRange(pagesList);
            this.Initialize(finishAction);
        }

        #endregion Initialization/Cleanup

        #region Properties

        /// <summary>
        /// gets or sets the current page
        /// </summary>
        public WizardPageHelper CurrentPage
        {
            get { return this._currentPage; }
            set
            {
                // While page changes are locked, any assignment, including ShowFirstStep, is
                // silently ignored.
                if (!this.AllowPageChange)
                {
                    return;
                }

                if (this._currentPage != null)
                {
                    this._currentPage.Visibility = Visibility.Collapsed;
                }

                if (value != null)
                {
                    value.Visibility = Visibility.Visible;
                }

                // Both indexes are taken before the current page is replaced. A null value or a
                // page missing from the list gives -1, which counts as going backwards.
                int indexCurPage = this.AllPagesList.IndexOf(this._currentPage);
                int indexNewPage = this.AllPagesList.IndexOf(value);
                // The old page is told the direction before the switch: true when the new page
                // lies before it in the list.
                this._currentPage?.Content?.PageLeave(indexNewPage < indexCurPage);

                this._currentPage = value;
                this.RaisePropertyChanged(() => this.CurrentPage);
                // The new page re-reports its ready state before PageEnter runs, so ActivatePages
                // updates PageReady and the enabled states first.
                this._currentPage?.Content?.CheckIfPageIsFinished();
                this._currentPage?.Content?.PageEnter(indexNewPage > indexCurPage);
            }
        }

        /// <summary>
        /// gets or sets if the page is allowed to change
        /// </summary>
        public bool AllowPageChange
        {
            get { return this._allowPageChange; }
            set { this.SetProperty(ref this._allowPageChange, value, () => this.AllowPageChange); }
        }

        /// <summary>
        /// indicates the canfinish
        /// </summary>
        public bool CanFinish => !this.FinishExecuting &&
                                 this.AllPagesList.Where(page => page.RequiredToFinish).Aggregate(true, (current, page) => current && page.PageReady);

        /// <summary>
        /// gets or sets if the finish action is executing
        /// </summary>
        public bool FinishExecuting
        {
            get { return this._finishExecuting; }
            set
            {
                var oldVal = this._finishExecuting;
                this.SetProperty(ref this._finishExecuting, value, () => this.FinishExecuting);
                // The finish command re-queries CanExecute only on a real change of the flag,
                // which keeps the button disabled while the finish action runs.
                if (oldVal != value)
                {
                    ((CommandBase<object>)this.FinishCommand)?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// gets or sets a list of wizard page helpers
        /// </summary>
        public AddRangeObservableCollection<WizardPageHelper> AllPagesList { get; }

        /// <summary>
        /// gets or sets a configuration for each page
        /// </summary>
        public WizardConfig Config
        {
            get { return this._config; }
            set
            {
                this._config = value;
                this.RaisePropertyChanged(() => this.Config);
            }
        }

        /// <summary>
        /// gets or sets if finishing needs to be done with admin permissions
        /// </summary>
        public bool FinishRequireAdminRights
        {
            get { return this._finishRequireAdminRights; }
            set
            {
                this._finishRequireAdminRights = value;
                this.RaisePropertyChanged(() => this.FinishRequireAdminRights);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// loads the viewmodels
        /// call this method when binding
        /// </summary>
        protected void Initialize(Action<bool> finishedAction, bool checkPages = false)
        {
            // Initialize does not remove earlier subscriptions. Calling it again on the same pages
            // adds ActivatePages to each page's FinishedAction a second time, so it then runs once
            // per call.
            this._finishAction = finishedAction;

            foreach (WizardPageHelper page in this.AllPagesList)
            {
                IBaseWizardPage wbp = page?.Content;
                if (wbp != null)
                {
                    wbp.FinishedAction = wbp.FinishedAction + this.ActivatePages;
                    if (checkPages)
                    {
                        // retrigger check for page
                        wbp.CheckIfPageIsFinished();
                    }
                }
            }

            // An empty list leaves CurrentPage null, and no page is shown.
            if (this.AllPagesList.Count > 0)
            {
                this.ShowFirstStep();
            }
        }

        /// <summary>
        /// shows the first step
        /// </summary>
        protected void ShowFirstStep()
        {
            this.CurrentPage = this.AllPagesList[0];
        }

        /// <summary>
        /// cancels the wizard
        /// </summary>
        private void Cancel()
        {
            this._finishAction?.Invoke(true);
        }

        /// <summary>
        /// finish action
        /// </summary>
        private void Finish()
        {
            // Guards against re-entry, for example a second click while the finish action is still
            // running synchronously.
            if (this.FinishExecuting)
            {
                return;
            }

            this.FinishExecuting = true;
            // False tells the finish callback that the wizard completed. Cancel passes true for
            // the same callback.
            this._finishAction?.Invoke(false);
            this.FinishExecuting = false;
        }

        /// <summary>
        /// enables the page
        /// </summary>
        private void ActivatePages(IBaseWizardPage wbp, bool finished)
        {
            // Pages are matched by their content instance. A report from content not in the list
            // is ignored.
            WizardPageHelper viewModel = this.AllPagesList.FirstOrDefault(vm => vm.Content == wbp);

            if (viewModel == null)
            {
                return;
            }

            viewModel.PageReady = finished;
            int indexInList = this.AllPagesList.IndexOf(viewModel);


            if (indexInList <= -1)
            {
                return;
            }


            // Every page that depends on the reporting page by index gets its requirement flag
            // updated, and then recomputes whether it is enabled.
            foreach (WizardPageHelper page in this.AllPagesList.Where(wizardPageHelper => wizardPageHelper.RequiredPagesOk != null))
            {
                foreach (RequiredPages requirdPage in page.RequiredPagesOk.Where(requiredPage => { return requiredPage != null && requiredPage.Index == indexInList; }))
                {
                    requirdPage.IsOk = finished;
                    // When a required page becomes not ready, the page after it is also reported
                    // not ready through a recursive call, so the invalid state spreads down the
                    // chain of following pages.
                    if (!finished)
                    {
                        // disable next pages
                        this.ActivatePages(this.AllPagesList[requirdPage.Index + 1]?.Content, false);
                    }
                }

                page.UpdateEnabledState();
            }

            // revalidate pages
            var requiredPages = this.AllPagesList.Where(p => p.RequiredPagesOk != null && p.RequiredPagesOk.Any(e => e.Index == this.AllPagesList.IndexOf(viewModel)));
            // Dependent pages check themselves again, which can call back into ActivatePages for
            // each of them.
            foreach (var page in requiredPages.Select(p => p.Content))
            {
                page?.CheckIfPageIsFinished();
            }
        }

        /// <summary>
        /// gets if the prev command is enabled
        /// </summary>
        private bool IsPrevEnabled()
        {
            if (!this.AllowPageChange)
            {
                return false;
            }

            List<WizardPageHelper> allPages = new List<WizardPageHelper>();
            // Only pages before the current one are looked at; Back is possible if any of them is
            // enabled.
            for (int i = 0; i < this.AllPagesList.IndexOf(this.CurrentPage); i++)
            {
                allPages.Add(this.AllPagesList[i]);
            }

            return allPages.Any(pageTmp => pageTmp.IsEnabled);
        }

        /// <summary>
        /// changes the pages to the previous step
        /// </summary>
        private void ShowPrevStep()
        {
            if (!this.AllowPageChange)
            {
                return;
            }

            List<WizardPageHelper> allPages = new List<WizardPageHelper>();
            for (int i = 0; i < this.AllPagesList.IndexOf(this.CurrentPage); i++)
            {
                allPages.Add(this.AllPagesList[i]);
            }

            // Jumps to the nearest enabled page before the current one, skipping disabled pages
            // between them.
            this.CurrentPage = this.AllPagesList[this.AllPagesList.IndexOf(allPages.LastOrDefault(prevPage => prevPage.IsEnabled))];
        }

        /// <summary>
        /// gets if the next command is enabled
        /// </summary>
        private bool IsNextEnabled()
        {
            if (!this.AllowPageChange)
            {
                return false;
            }

            List<WizardPageHelper> allPages = new List<WizardPageHelper>();
            for (int i = this.AllPagesList.IndexOf(this.CurrentPage) + 1; i < this.AllPagesList.Count; i++)
            {
                allPages.Add(this.AllPagesList[i]);
            }

            return allPages.Any(pageTmp => pageTmp.IsEnabled);
        }

        /// <summary>
        /// calls the next step
        /// </summary>
        private void ShowNextStep()
        {
            if (!this.AllowPageChange)
            {
                return;
            }

            List<WizardPageHelper> allPages = new List<WizardPageHelper>();
            for (int i = this.AllPagesList.IndexOf(this.CurrentPage) + 1; i < this.AllPagesList.Count; i++)
            {
                allPages.Add(this.AllPagesList[i]);
            }

            // Jumps to the nearest enabled page after the current one, so disabled pages are
            // skipped going forward.
            this.CurrentPage = this.AllPagesList[this.AllPagesList.IndexOf(allPages.FirstOrDefault(nextPage => nextPage.IsEnabled))];
        }

        #endregion Methods

        #region Commands

        /// <summary>
        /// gets the command for show the next step
        /// </summary>
        public DelegateCommand NextCommand => this._nextCommand ??= new DelegateCommand(ShowNextStep, IsNextEnabled);

        /// <summary>
        /// gets the command for show the prev step
        /// </summary>
        public DelegateCommand PrevCommand => this._prevCommand ??= new DelegateCommand(ShowPrevStep, IsPrevEnabled);

        /// <summary>
        /// gets the command for canceling the wizard
        /// </summary>
        public DelegateCommand CancelCommand => this._cancelCommand ??= new DelegateCommand(Cancel);

        /// <summary>
        /// gets or sets the command for finishing the wizard
        /// </summary>
        public DelegateCommand FinishCommand => this._finishCommand ??= new DelegateCommand(Finish, () => this.CanFinish);

        #endregion Commands

        #region Dispose

        /// <summary>
        /// implementation of idispose
        /// </summary>
        public virtual void Dispose()
        {
            if (this.AllPagesList == null)
            {
                return;
            }

            foreach (WizardPageHelper vm in this.AllPagesList)
            {
                // Each page content is disposed by the wizard, so pages handed to a wizard must
                // not be shared with another one.
                vm.Content?.Dispose();
            }
        }

        #endregion Dispose

        #region Commands impl.

        /// <summary>
        /// the command for next step
        /// </summary>
        private DelegateCommand _nextCommand;

        /// <summary>
        /// the command for prev step
        /// </summary>
        private DelegateCommand _prevCommand;

        /// <summary>
        /// the command for cancel
        /// </summary>
        private DelegateCommand _cancelCommand;

        /// <summary>
        /// the command for finish
        /// </summary>
        private DelegateCommand _finishCommand;

        #endregion Commands impl.
    }
}
