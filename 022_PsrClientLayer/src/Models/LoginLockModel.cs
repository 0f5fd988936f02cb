/*
 * Loads the current session's login locks into an observable list for binding. The list is filled
 * once on construction and again on each call to LoadLoginLocks, and IsLoading is true only while
 * it is being filled.
 */
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using QuaveVia.AdditionalObjects;
using QuaveVia.PsrService;
using PsrClientLayer.Utils;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using System.Collections.ObjectModel;

namespace PsrClientLayer.Models
{
    public class LoginLockModel : PsrModelBase
    {

        #region private members
        private bool _isLoading;
        private ObservableCollection<JalrotorLoginLock> _loginLocks;
        #endregion

        public LoginLockModel() : base()
        {
            // The collection must exist before LoadLoginLocks runs, since that method clears it
            // first.
            LoginLocks = new ObservableCollection<JalrotorLoginLock>();
            LoadLoginLocks();
        }

        #region Public Properties

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value, nameof(IsLoading));
        }

        public ObservableCollection<JalrotorLoginLock> LoginLocks
        {
            get { return _loginLocks; }
            set { SetProperty(ref _loginLocks, value, nameof(LoginLocks)); }
        }
        #endregion

        #region Public Methods      

        #region Login lock list functions
        public void LoadLoginLocks()
        {
            // Clearing the existing collection instead of replacing it keeps bindings on the same
            // instance; if fetching throws, the list stays empty.
            LoginLocks.Clear();
            IsLoading = true;

            try
            {
                foreach (JalrotorLoginLock lockItem in Session.LoginLockHandler.GetLoginLockList())
                {
                    LoginLocks.Add(lockItem);
                }
            }
            finally
            {
                // The finally block resets IsLoading even when fetching throws; the exception
                // still reaches the caller, the constructor included.
                IsLoading = false;
            }
        }
        #endregion
        #endregion
    }
}
