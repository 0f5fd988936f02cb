/*
 * Holds the current user's team for a team widget, with settings that carry an optional parent
 * group id. Initialize loads the organisation unit children on a background task, keeps only the
 * user entries, then on the caller's synchronization context clears and refills TeamMembers.
 * Failures are traced rather than thrown, and the finished callback runs either way.
 */
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.Utils;
using PrisaRio;
using QuaveVia.PsrService;
using System;
using System.Linq;
using AlleRo;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PsrClientLayer.Models
{
    #region WidgetTeamModel

    public class WidgetTeamSettings : WidgetSettingsBase
    {
        #region ParentGroupId
        public Guid? ParentGroupId { get; set; }
        #endregion ParentGroupId
    }

    public class WidgetTeamModel : PsrBindableBase
    {
        #region Public Properties

        #region Settings
        public WidgetTeamSettings Settings { get; set; }
        #endregion Settings

        #region TeamMembers

        public AddRangeObservableCollection<JalrotorOrganisationUnitUser> TeamMembers { get; }

        #endregion TeamMembers

        #endregion Public Properties

        #region Constructors

        public WidgetTeamModel(WidgetTeamSettings settings)
        {
            // Created once and only refilled, so anything bound to this collection keeps the same
            // instance.
            TeamMembers = new AddRangeObservableCollection<JalrotorOrganisationUnitUser>();
            Settings = settings;
        }

        #endregion Constructors

        #region Public Methods

        #region Initialize

        public void Initialize(Action finished = null)
        {
            // Must be called on a thread with a synchronization context, since
            // TaskScheduler.FromCurrentSynchronizationContext is evaluated here and throws without
            // one.
            Task.Run(() =>
                    {
                        // A null Session or a null result yields an empty list instead of null.
                        return Session?.OrganisationUnitHandler.GetCachedParentOrganisationUnitChilds(CurrentSession.User.Id, null, true)?.OfType<JalrotorOrganisationUnitUser>() ?? new List<JalrotorOrganisationUnitUser>();
                    })
                .ContinueWith(t =>
                {
                    // Cleared before the outcome is checked, so a failed load leaves the
                    // collection empty instead of keeping old members.
                    TeamMembers.Clear();
                    if (t.IsFaulted)
                        PsrTrace.ReportMessage(null, "WidgetTeamModel->Initialize->", t.Exception, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
                    else if (t.Result != null)
                        TeamMembers.AddRange(t.Result);
                    // Runs after success and failure alike; no exception is passed, so callers
                    // check DataAvailable.
                    finished?.Invoke();
                },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion Initialize

        #region DataAvailable

        public bool DataAvailable()
        {
            return TeamMembers != null && TeamMembers.Count > 0;
        }

        #endregion DataAvailable

        #endregion Public Methods
    }

    #endregion WidgetTeamModel
}
