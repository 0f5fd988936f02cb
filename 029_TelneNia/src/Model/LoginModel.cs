/*
 * Drives a login form over offline database profiles, which the constructor loads from the
 * registry. ExecuteLogin validates the input with CheckLogin, then resolves a connection from the
 * database name, the upper-cased user name and the password bytes. It closes that connection and
 * opens a session from its details through LoginLogoutModel.Login. On success it records the last
 * database and user name and saves the list to the registry. Only ShowProgress and HideProgress
 * change the loading flag and the error text.
 */
namespace TelneNia.Model
{
    using System;
    using System.IO;

    using Base;

    using JalrotorStringLib;

    using ElnoTra;
    using ElnoTra.Registry;
    using PelreTec.Structure;
    using TelneNia.Extensions;
    using TelneNia.Handler;
    using AlleLio.Language;

    public class LoginModel : PsrModelBase
    {
        #region member vars

        private string _selectedDatabase;

        private string _userPassword;

        private bool _isLoading;

        private bool _isErrorTextVisible;

        private string _errorText;

        private string _logonUserName;

        private string _extendedUserName;
        #endregion

        #region constructor

        public LoginModel(OmSessionId sessionId)
            : base(sessionId)
        {
            AvailableDatabases = OfflineDatabaseProfileList.LoadFromRegistry();
        }

        #endregion

        #region member functions

        /// <summary>
        /// Failures are reported through HideProgress, so a false result also ends loading and
        /// shows the message. A null password becomes empty so the later byte conversion gets a
        /// string. The selected name must be non-blank and listed in DatabaseNames.
        /// </summary>
        private bool CheckLogin()
        {
            if (this.UserPassword == null)
            {
                this.UserPassword = string.Empty;
            }

            if (string.IsNullOrWhiteSpace(this.SelectedDatabase))
            {
                this.HideProgress(ExceptionResource.ClientPlausiDatabaseNameIsEmpty);
                return false;
            }

            if (!this.AvailableDatabases.DatabaseNames.Contains(this.SelectedDatabase))
            {
                this.HideProgress(ExceptionResource.ClientPlausiOfflineDbNotAvailable);
                return false;
            }

            return true;
        }

        public void DeleteCurrentProfile()
        {
            this.DeleteProfile(this.GetCurrentProfile());
        }

        public bool DoesAnyProfileHaveDatabaseName(string dbName)
        {
            return AvailableDatabases.DoesAnyProfileHaveDatabaseName(dbName);
        }

        public void DeleteProfile(OfflineDatabaseProfile profile)
        {
            this.AvailableDatabases.DeleteProfile(profile, true);
        }

        public void DeleteDatabaseName(string dbName)
        {
            AvailableDatabases.DeleteDatabaseName(dbName);
        }

        /// <summary>
        /// Uses the same lookup key as ExecuteLogin: the database name, the upper-cased user name
        /// (null treated as empty) and the password bytes.
        /// </summary>
        public OfflineDatabaseProfile GetCurrentProfile()
        {
            return this.AvailableDatabases.GetProfile(this.SelectedDatabase, (this.LogonUserName ?? string.Empty).ToUpper(), JalrotorStringFunc.GetBytes(this.UserPassword));
        }

        public void RemoveDatabaseFromDiskOfProfile(OfflineDatabaseProfile profile)
        {
            if (string.IsNullOrEmpty(profile?.DbDirectory))
            {
                return;
            }

            // Deletes the directory and its "_temp" and "_BASE" siblings recursively: for "dir",
            // that is "dir", "dir_temp" and "dir_BASE". Each failure is caught on its own, so a
            // missing folder does not stop the rest.
            foreach (var s in new[] { string.Empty, "_temp", "_BASE" })
            {
                string directory = profile.DbDirectory + s;
                try
                {
                    Directory.Delete(directory, true);
                }
                catch (Exception)
                {
                }
            }
        }

        public OmSessionId ExecuteLogin()
        {
            if (!CheckLogin())
            {
                return null;
            }
            
            // A null LogonUserName is passed on as an empty string.
            var connection = AvailableDatabases.GetConnection(this.SelectedDatabase, (LogonUserName ?? string.Empty).ToUpper(), JalrotorStringFunc.GetBytes(this.UserPassword));
            // A null connection returns null without setting ErrorText or clearing IsLoading.
            if (connection == null)
            {
                return null;
            }
            // Only the connection string, directory, user and keys of this connection are passed
            // on to the new session.
            OmDatabase.CloseConnection(connection);
            var login = LoginLogoutModel.Login(connection.OdbcConnectionString, connection.DatabaseDirectory, connection.User, connection.UserKeys);
            this.ExtendedUserName = login.CurrentUser.ExtendedDataName();
            var newSessionId = login?.SessionId;
            if (newSessionId != null)
            {
                this.AvailableDatabases.LastDatabaseName = this.SelectedDatabase;
                // The user name is stored as typed, not in the upper-cased form used for the
                // lookup.
                this.AvailableDatabases.LastUserName = this.LogonUserName;
                this.AvailableDatabases.SaveToRegistry();
            }

            return newSessionId;
        }

        /// <summary>
        /// Always ends loading. A blank message leaves the earlier error text and its visibility
        /// unchanged.
        /// </summary>
        public void HideProgress(string errorMessage = "")
        {
            this.IsLoading = false;
            if (string.IsNullOrWhiteSpace(errorMessage))
            {
                return;
            }
            this.ErrorText = errorMessage;
            this.IsErrorTextVisible = true;
        }

        /// <summary>
        /// Clears the password when a database is selected. A null selection leaves the password as
        /// it is.
        /// </summary>
        public void InitializeFromProfile()
        {
            if (this.SelectedDatabase == null)
            {
                return;
            }

            this.UserPassword = string.Empty;
        }

        public void ShowProgress()
        {
            this.IsLoading = true;
            this.ErrorText = string.Empty;
            this.IsErrorTextVisible = false;
        }
        #endregion

        #region properties

        public OfflineDatabaseProfileList AvailableDatabases { get; }

        public string SelectedDatabase
        {
            get { return this._selectedDatabase; }
            set
            {
                this._selectedDatabase = value;
                // Raises the change notification directly on every set.
                this.OnPropertyChanged("SelectedDatabase");
            }
        }

        public string UserPassword
        {
            get
            {
                return this._userPassword;
            }
            set
            {
                this.SetProperty(ref this._userPassword, value);
            }
        }

        public bool IsLoading
        {
            get
            {
                return this._isLoading;
            }
            set
            {
                this.SetProperty(ref this._isLoading, value);
            }
        }

        public bool IsErrorTextVisible
        {
            get
            {
                return this._isErrorTextVisible;
            }
            private set
            {
                this.SetProperty(ref this._isErrorTextVisible, value);
            }
        }

        public string ErrorText
        {
            get
            {
                return this._errorText;
            }
            private set
            {
                this.SetProperty(ref this._errorText, value);
            }
        }

        public string LogonUserName
        {
            get { return _logonUserName; }
            set { SetProperty(ref _logonUserName, value); }
        }

        public string ExtendedUserName
        {
            get { return _extendedUserName; }
            private set { SetProperty(ref _extendedUserName, value); }
        }

        #endregion
    }
}
