/*
 * Shows the closing message of the offline viewer wizard and counts how many password containers
 * the chosen filter matches each time the page is entered. The count is loaded asynchronously
 * through AsyncHelper. While it loads, RefreshingCount is true and ExportPasswordCount is null. A
 * result at or above DataCountWarning turns on the warning flag. The page always reports itself as
 * not finished.
 */
using System;
using DevExpress.Mvvm;
using AlleRo;
using JalrotorThreadingLib;
using PsrClientLayer.Models;
using BridaTix.Interfaces;
using PsrWpfClient.ExceptionHandling;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <inheritdoc />
    public class OfflineViewerWizardFinishPage : ViewModelBase, IBaseWizardPage
    {
        /// <summary>
        /// This is the threshold for ShowPasswordCountWarning: a count of 5000 warns, while 4999
        /// does not.
        /// </summary>
        public const int DataCountWarning = 5000;

        #region Private Members

        private readonly OfflineViewerModel _offlineViewer;
        private string _message;
        private int? _exportPasswordCount;
        private bool _refreshingCount;
        
        #endregion

        /// <inheritdoc />
        public OfflineViewerWizardFinishPage(OfflineViewerModel offlineViewer, string message)
        {
            _offlineViewer = offlineViewer;
            Message = message;
        }

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }
        
        public int? ExportPasswordCount
        {
            get => _exportPasswordCount;
            set
            {
                SetProperty(ref _exportPasswordCount, value, () => ExportPasswordCount);
                // The warning is derived from the count, so its change notification is raised here
                // as well.
                RaisePropertyChanged(() => ShowPasswordCountWarning);
            }
        }

        /// <summary>
        /// Comparing a null count yields false, so no warning shows while the count is loading or
        /// after a failed load.
        /// </summary>
        public bool ShowPasswordCountWarning => ExportPasswordCount >= DataCountWarning;

        public bool RefreshingCount
        {
            get => _refreshingCount;
            set
            {
                SetProperty(ref _refreshingCount, value, () => RefreshingCount);
            }
        }

        /// <summary>
        /// Because this is async void, PageEnter returns before the count arrives, and errors are
        /// shown through ExceptionNotificationHelper instead of propagating. The finally block
        /// clears the busy flag on both paths.
        /// </summary>
        private async void GetDatasetCount()
        {
            RefreshingCount = true;
            // Clearing first hides a count from an earlier visit until the new one arrives; each
            // entry into the page starts another load.
            ExportPasswordCount = null;
            try
            {
                var count = await AsyncHelper.LoadFuncAsync(() => _offlineViewer.GetContainerCountByFilter());

                ExportPasswordCount = count;
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
            finally
            {
                RefreshingCount = false;
            } 
        }

        /// <summary>
        /// The action to do after setup is finished
        /// </summary>
        public Action<IBaseWizardPage, bool> FinishedAction { get ; set; }

        public void PageEnter(bool fromPreviousPage)
        {
            GetDatasetCount();
        }

        public void PageLeave(bool goToPreviousPage)
        {
           
        }

        /// <summary>
        /// Check if the setup is finished
        /// </summary>
        public void CheckIfPageIsFinished()
        {
            FinishedAction?.Invoke(this, false);
        }

        public void Dispose()
        {
        }
    }
}
