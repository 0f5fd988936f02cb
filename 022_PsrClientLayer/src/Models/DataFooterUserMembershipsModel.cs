using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using AlleRo;
using QuaveVia.PsrService;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// A footer showing for <see cref="JalrotorData"/>s the <see cref="JalrotorRoleMembership"/>s.
    /// </summary>
    public class DataFooterUserMembershipsModel : PsrModelBase
    {
        #region Fields

        private JalrotorOrganisationUnitUser _user;
        private bool _isLoading;
        private bool _isFooterVisible;
        private int _loadVersion;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new Instance of the <see cref="DataFooterUserMembershipsModel"/> class.
        /// </summary>
        public DataFooterUserMembershipsModel()
        {
            RoleMemberships = new AddRangeObservableCollection<JalrotorRole>();
        }

        /// <summary>
        /// Loads the user roles.
        /// </summary>
        /// <returns>The roles.</returns>
        private List<JalrotorRole> LoadRoles()
        {
            if (User == null)
                return new List<JalrotorRole>();

            // The session and role handler may be missing; either gives a null result instead of
            // an exception.
            var session = HandlerManager.GetSession(SessionId);
            var roleHandler = session?.RoleHandler;

            var roles = roleHandler?.GetUserRoles(User.Id);
            // Returns an empty list when no handler or roles are available.
            return roles?.ToList() ?? new List<JalrotorRole>();
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public void Refresh()
        {
            // Clears at once so that roles of a previous user are not shown while the new ones
            // load.
            RoleMemberships.Clear();
            var loadVersion = ++_loadVersion;

            if (User == null)
            {
                IsLoading = false;
                return;
            }

            IsLoading = true;

            // Captured on the calling thread so the continuation runs there; Refresh therefore has
            // to be called from the UI thread.
            var synchronizationContext = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Run(() => LoadRoles()).ContinueWith(r =>
            {
                var failed = r.Exception != null;
                // Results of loads superseded by a later Refresh are ignored.
                if (loadVersion != _loadVersion)
                    return;
                RoleMemberships.Clear();
                // If LoadRoles threw, no roles are shown.
                if (!failed)
                    RoleMemberships.AddRange(r.Result);
                IsLoading = false;
            }, synchronizationContext);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Changes the data of the footer instance.
        /// </summary>
        /// <param name="data">The new data.</param>
        public void ChangeData(JalrotorData data)
        {
            // Any data that is not an organisation unit user sets User to null and hides the
            // footer.
            User = data as JalrotorOrganisationUnitUser;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="JalrotorData"/> which should be displayed by the footer.
        /// </summary>
        public JalrotorOrganisationUnitUser User
        {
            get => _user;
            set
            {
                SetProperty(ref _user, value);
                // The footer is visible only while a user is set; setting a user does not reload
                // roles, Refresh must be called.
                IsFooterVisible = value != null;
            }
        }

        /// <summary>
        /// Gets the user roles.
        /// </summary>
        public AddRangeObservableCollection<JalrotorRole> RoleMemberships { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the user roles are loading.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// Gets a value indicating whether the footer is visible.
        /// </summary>
        public bool IsFooterVisible
        {
            get => _isFooterVisible;
            private set => SetProperty(ref _isFooterVisible, value);
        }

        #endregion
    }
}
