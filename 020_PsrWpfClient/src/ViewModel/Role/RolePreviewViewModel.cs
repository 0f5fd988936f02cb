/*
 * Shows a role's preview: header, optional footer and a sorted list of the role's member rights.
 * ChangeData updates the header and footer at once and resets the list. It then restarts a 500 ms
 * one-shot timer, so rapid selection changes load members only for the last role. When the timer
 * fires, members are loaded through Model.LoadAsync and applied on the UI dispatcher, but only if
 * the same role is still current. LegitimateOpenCommand opens a selected member that is an
 * organisation unit user in an edit document, provided the session has read rights on that user.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using PrisaRio;
using AlleLio;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Role
{
    public class RolePreviewViewModel : PreviewViewModel<JalrotorRole>
    {
        /// <summary>
        /// May be null; LegitimateOpenCommand stays disabled when it is.
        /// </summary>
        private readonly IDocumentOperations _documentOperations;
        /// <summary>
        /// One-shot debounce timer; ChangeData stops and restarts it, so a new selection within 500
        /// ms cancels the previous role's pending member load.
        /// </summary>
        private readonly Timer _timer;
        /// <summary>
        /// Role whose members are to be loaded; compared by reference after the async load to drop
        /// results for a role that is no longer shown.
        /// </summary>
        private JalrotorRole _tempRole;
        private DataRightBinding _selectedMember;
        private bool _isLoading;
        private int _membersCount;
        private PsrDelegateCommand _legitimateOpenCommand;

        public RolePreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
        {
            IsQuickView = isDisplayedInQuickView;
            _documentOperations = documentOperations;
            Model = new PreviewModel<JalrotorRole>(isDisplayedInQuickView);
            Members = new AddRangeObservableCollection<DataRightBinding>();
            DataHeaderViewModel = new DataHeaderViewModel(!isDisplayedInQuickView, documentOperations) { ResetImageOnChangeData = true };
            if (Model.IsFooterVisible)
            {
                DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.Role, documentOperations);
            }
            // AutoReset false makes it fire once per Start rather than every 500 ms.
            _timer = new Timer(500) { AutoReset = false };
            _timer.Elapsed += DelayTimerElapsed;
        }

        public PreviewModel<JalrotorRole> Model { get; }


        public AddRangeObservableCollection<DataRightBinding> Members { get; }


        public DataRightBinding SelectedMember
        {
            get { return _selectedMember; }
            set { SetProperty(ref _selectedMember, value, nameof(SelectedMember)); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            private set { SetProperty(ref _isLoading, value, nameof(IsLoading)); }
        }

        public int MembersCount
        {
            get { return _membersCount; }
            private set { SetProperty(ref _membersCount, value, nameof(MembersCount)); }
        }

        public PsrDelegateCommand LegitimateOpenCommand
        {
            get
            {
                // Built on first access; it can execute only when a member with a Legitimate
                // object is selected and document operations are available.
                return _legitimateOpenCommand ??
                       (_legitimateOpenCommand =
                           new PsrDelegateCommand(OpenMember,
                                                  () => (SelectedMember?.Legitimate != null && _documentOperations != null),
                                                  false));
            }
        }

        public override void Initialize()
        {
            DataFooterViewModel?.Initialize();
        }

        public override void Refresh()
        {
            DataFooterViewModel?.Refresh();
        }

        public override void ChangeData(JalrotorRole jalrotorData)
        {
            // Resets the visible state first so the old role's members never show beside the new
            // header while loading.
            MembersCount = 0;
            IsLoading = true;
            Members.Clear();
            _tempRole = null;
            // Stopping here cancels a pending load for the previous role before the new one is
            // scheduled.
            _timer?.Stop();

            // The model receives null too, but header and footer are only updated for a real role.
            Model.ChangeData(jalrotorData);
            if (jalrotorData != null)
            {
                DataHeaderViewModel.ChangeData(jalrotorData);
                if (Model.IsFooterVisible)
                {
                    DataFooterViewModel.ChangeData(jalrotorData);
                }
            }
            _tempRole = jalrotorData;
            // With a null role, the timer callback just clears Members and returns without
            // loading.
            _timer?.Start();
        }

        /// <summary>
        /// Runs on a timer thread, so all collection and property changes are marshalled to the UI
        /// dispatcher.
        /// </summary>
        private void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Skips loading entirely while the task manager disallows new tasks.
            if (!PsrClientLayer.Singletons.SingletonTaskManager.Instance.AllowNewTasks) return;
            Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
            {
                Members.Clear();
                if (_tempRole == null) return;
                // Captures the role so both the loader and the stale check below use this instance
                // even if ChangeData replaces _tempRole meanwhile.
                var role = _tempRole;
                try
                {
                    var members = await Model.LoadAsync(() =>
                    {
                        var dataRights = DataRightModel.GetLegitimateDataRightsWithTemporalRights(App.Client.SessionId, role.Id);
                        var list = new List<DataRightBinding>();
                        if (dataRights == null) return list;
                        // Keeps only rights that have a right key and a Legitimate object; a null
                        // result from the query gives an empty list.
                        list.AddRange(dataRights.Where(d => d.HasRightKey && d.Legitimate != null).Select(dataRight => new DataRightBinding(dataRight)));
                        return list.OrderBy(m => m.Legitimate.DataName()).ToList();
                    });

                    // A newer ChangeData during the await makes these results stale, so they are
                    // discarded and the newer load applies its own.
                    if (!ReferenceEquals(role, _tempRole)) return;
                    Members.SetRange(members);
                    MembersCount = Members.Count;
                    // The previous selection belongs to the replaced list, so it is cleared.
                    SelectedMember = null;
                    IsLoading = false;

                }
                catch (Exception excep)
                {
                    // Failures are traced and shown to the user, not rethrown, since nothing
                    // awaits this dispatcher action.
                    PsrTrace.ReportMessage(null, "Exception on DelayTimerElapsed", excep, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
                    ExceptionNotificationHelper.ShowMessage(excep, true);
                }
            }));
        }

        private void OpenMember()
        {
            // Repeats the CanExecute check so a direct call with no selection or no document
            // operations does nothing.
            if (!LegitimateOpenCommand.CanExecute(null)) return;
            // Only organisation unit users can be opened; other legitimate types are ignored.
            var user = SelectedMember.Legitimate as JalrotorOrganisationUnitUser;
            if (user == null) return;
            try
            {
                // Without read rights on the user the call returns silently.
                if (!user.CheckRights(Model.SessionId, QuaveVia.PsrService.Rights.RightRead)) return;
                var userEditViewModel = new UserEditViewModel(user, Guid.Empty, _documentOperations);
                _documentOperations.AddDocument(user.DataName(), user.DataName(), userEditViewModel);
            }
            catch (Exception excep)
            {
                PsrTrace.ReportMessage(null, "Exception on OpenMember", excep, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
                ExceptionNotificationHelper.ShowMessage(excep, true);
            }
        }

        public override void Dispose()
        {
            Model.Dispose();
            DataHeaderViewModel?.Dispose();
            DataFooterViewModel?.Dispose();
        }
    }
}
