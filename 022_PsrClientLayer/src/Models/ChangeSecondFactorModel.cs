namespace PsrClientLayer.Models
{
    using PsrClientLayer.Base;
    using BridaTix.ViewModel;

    /// <summary>
    /// Contains the required data to change the second factor.
    /// </summary>
    public class ChangeSecondFactorModel : PsrModelBase
    {
        /// <summary>
        /// Initializes the view model with Session and Connection related information
        /// </summary>
        /// <param name="loginView">The login view to be initialized</param>
        public void InitializeViewModel(SharedLoginViewModelBase loginView)
        {
            // Copies the connection's user, host, database name and host-resolution setting into
            // the login view so the second-factor change runs against the same database as the
            // current session.
            loginView.UserName = this.Connection.UserName;
            loginView.HostIp = this.Connection.HostIp;
            loginView.Dbname = this.Connection.DatabaseName;
            loginView.ResolveDatabaseHostName = this.Connection.ResolveHost;
        }
    }
}
