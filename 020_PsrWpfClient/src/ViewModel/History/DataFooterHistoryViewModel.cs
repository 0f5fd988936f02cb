/*
 * Loads the change history of a selected container into a footer panel, filters it by organisation
 * unit and opens a chosen history entry as a quick preview or as a document. ChangeData clears the
 * selection and the visible list, awaits the model's load, then copies FullHistory into History.
 * FilterByOrganisationUnit works on that loaded FullHistory, so it does nothing until a load has
 * returned entries. The commands are created on first access and then reused. Quick view and
 * document opening both need a selected entry whose binding holds a container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Services;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Documents;
using PsrWpfClient.ViewModel.Passwords;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;

namespace PsrWpfClient.ViewModel.History
{
    public class DataFooterHistoryViewModel : PsrViewModelBase, PsrClientLayer.Interfaces.IDataFooterItem
    {
        public const double HistoryGridMinHeight = 120.0;

        private readonly IDocumentOperations _documentOperations;

        /// <summary>
        /// A one-second guard: while this timer is running, OpenQuickView returns at once, so
        /// repeated triggers within a second open only one preview.
        /// </summary>
        private readonly Timer _quickViewTimer;

        private PsrDelegateCommand _tableViewLoadedCommand;

        private PsrDelegateCommand _openQuickViewCommand;

        private PsrDelegateCommand _openHistoricalDocumentCommand;

        private PsrDelegateCommand _refreshCommand;

        /// <summary>
        ///     Initializes a new instance of <see cref="DataFooterHistoryViewModel" />.
        /// </summary>
        public DataFooterHistoryViewModel(IDocumentOperations documentOperations = null)
        {
            _documentOperations = documentOperations;
            _quickViewTimer = new Timer();
            Model = new DataFooterHistoryModel();
        }

        /// <summary>
        ///     <see cref="DataFooterHistoryModel" />.
        /// </summary>
        public DataFooterHistoryModel Model { get; }

        public PsrDelegateCommand TableViewLoadedCommand
        {
            get
            {
                // When no best-fit service is registered, TableViewService is null and the command
                // does nothing.
                return _tableViewLoadedCommand ?? (_tableViewLoadedCommand = new PsrDelegateCommand(() => { TableViewService?.BestFitColumns(); }));
            }
        }

        public PsrDelegateCommand OpenQuickViewCommand
        {
            get
            {
                return _openQuickViewCommand ?? (_openQuickViewCommand = new PsrDelegateCommand(OpenQuickView));
            }
        }

        public PsrDelegateCommand OpenHistoricalDocumentCommand
        {
            get
            {
                return _openHistoricalDocumentCommand ?? (_openHistoricalDocumentCommand = new PsrDelegateCommand(OpenHistoricalDocument));
            }
        }

        public PsrDelegateCommand RefreshCommand
        {
            get
            {
                // Refresh reloads whatever container the model currently holds, by running it
                // through ChangeData again.
                return _refreshCommand ?? (_refreshCommand = new PsrDelegateCommand(() => { ChangeData(Model.Container); }, false));
            }
        }
        public ITableViewBestFitColumnService TableViewService
        {
            get
            {
                // Resolved again on every access rather than stored in a field.
                return this.GetService<ITableViewBestFitColumnService>();
            }
        }

        /// <summary>
        /// Being async void, callers cannot await the load; every exception is shown to the user
        /// here, and the finally block clears IsLoading on success, on an early return and on
        /// failure.
        /// </summary>
        public async void ChangeData(JalrotorData data)
        {
            try
            {
                Model.IsLoading = true;

                // Data that is not a JalrotorContainer becomes null before it is passed to
                // ChangeContainer.
                var selectedContainer = data as JalrotorContainer;

                Model.ChangeContainer(selectedContainer);
                // Selection and lists are reset before the await, so old entries are not shown
                // while the new history loads.
                Model.SelectedHistoryItem = null;
                Model.FullHistory = null;
                Model.History.Clear();

                Model.FullHistory = await Model.LoadAsync(Model.LoadHistory);

                // On an empty or null result History stays empty.
                if (Model.FullHistory == null || Model.FullHistory.Count == 0) return;
                // Cleared again right before filling, so History holds exactly the FullHistory
                // entries even if it changed during the await.
                Model.History.Clear();
                Model.History.AddRange(Model.FullHistory);
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e);
            }
            finally
            {
                Model.IsLoading = false;
            }
        }

        public void FilterByOrganisationUnit(List<Guid> organisationUnitIds)
        {
            // Filtering has no effect before any history has loaded or when the load returned
            // nothing.
            if (Model.FullHistory == null || Model.FullHistory.Count == 0) return;
            Model.FilterHistory(organisationUnitIds);
        }

        private void OpenQuickView()
        {
            if (_quickViewTimer.Enabled)
            {
                return;
            }

            // The interval is in milliseconds, so 1000 keeps the guard active for one second.
            _quickViewTimer.Interval = 1000;
            // The timer starts before the selection check, so even a call with nothing selected
            // blocks the next second.
            _quickViewTimer.Start();
            _quickViewTimer.Tick += (s, e) =>
            {
                _quickViewTimer.Stop();
            };

            if (Model.SelectedHistoryItem?.ContainerBinding?.Container == null) return;
            // The branch follows the type of the model's current container, not the selected
            // entry; any other container type shows nothing.
            switch (Model.Container.ContainerType)
            {
                case JalrotorContainerType.ContainerPassword:
                    // The preview view model is disposed when the using block ends, after
                    // ShowQuickViewDialog returns.
                    using (var pwPreview = new PasswordPreviewViewModel(_documentOperations, true))
                    {
                        var pwContainer = HistoryContainerToPasswordListItem(Model.SelectedHistoryItem);
                        pwPreview.ChangeData(pwContainer.Password);
                        QuickViewHelper.ShowQuickViewDialog(pwPreview, DataFooterViewResource.QuickDisplayHeaderText);
                    }

                    break;

                case JalrotorContainerType.ContainerDocument:
                    using (var docPreview = new DocumentPreviewViewModel(_documentOperations, true))
                    {
                        var container = Model.SelectedHistoryItem.ContainerBinding.Container;
                        docPreview.ChangeData(container);
                        QuickViewHelper.ShowQuickViewDialog(docPreview, DataFooterViewResource.QuickDisplayHeaderText);
                    }

                    break;
            }
        }

        private void OpenHistoricalDocument()
        {
            if (Model.SelectedHistoryItem?.ContainerBinding?.Container == null) return;
            try
            {
                var container = Model.SelectedHistoryItem.ContainerBinding.Container;

                // Document links are opened directly; any other document is downloaded first and
                // then opened.
                if (container.IsDocumentLink())
                {
                    DocumentsHelper.OpenInDefaultProgram(container);
                }
                else
                {
                    DocumentsHelper.DownloadAndOpen(container, true);
                }
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e);
            }
        }

        //Using the passwordhelper is not possible due to JalrotorContainer being used instead of an intermediate solution. PasswordHelper.ToListItem does not work with JalrotorContainer and instead expects specifically a PasswordListItem.
        private PasswordListItem HistoryContainerToPasswordListItem(ContainerHistoryBinding history)
        {
            // The caller checked ContainerBinding.Container, but this method reads
            // History.Container, so it checks that path separately.
            if (history?.History?.Container == null) throw new ArgumentNullException(nameof(history));
            if (Model.Container == null) return null;

            var jalrotorContainer = history.History.Container;
            var currentContainer = Model.Container;
            // The history container is changed in place: its Info is replaced by one carrying only
            // the current container's BaseContainerName.
            if (currentContainer != null) jalrotorContainer.Info = new JalrotorContainerInfo { BaseContainerName = currentContainer.Info.BaseContainerName };

            // Items are rebuilt from the item history bindings, one ContainerItem per binding and
            // in the same order.
            jalrotorContainer.Items = history.History.ItemHistoryBindings.Select(i => i.ContainerItem).ToList();

            return new PasswordListItem(jalrotorContainer);
        }

        /// <summary>
        ///     Disposes all data of the footer if possible.
        /// </summary>
        public override void Dispose()
        {
            // Only the model is disposed here.
            Model?.Dispose();
        }
    }
}
