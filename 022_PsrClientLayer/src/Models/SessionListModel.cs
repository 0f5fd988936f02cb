/*
 * Fetches the session list through the maintenance handler into an observable collection as soon
 * as the model is created, setting IsLoading while it runs.
 */
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System.Collections.ObjectModel;

namespace PsrClientLayer.Models {
	public class SessionListModel : PsrModelBase {
		#region Private Fields

		private bool _isLoading;
		private ObservableCollection<JalrotorSession> _sessions;

		#endregion

		#region Constructors

		public SessionListModel() {
			Sessions = new ObservableCollection<JalrotorSession>();
			LoadSessions();
		}

		#endregion

		#region Properties

		public bool IsLoading {
			get {
				return _isLoading;
			}
			set {
				SetProperty(ref _isLoading, value);
			}
		}

		public ObservableCollection<JalrotorSession> Sessions {
			get {
				return _sessions;
			}
			set {
				SetProperty(ref _sessions, value);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The list is cleared first, so a reload replaces it. The finally block resets IsLoading
		/// even when fetching throws, and the exception still propagates.
		/// </summary>
		public void LoadSessions() {
			IsLoading = true;
			Sessions.Clear();

			try {
				foreach (var item in Session.MaintenanceHandler.GetSessions()) {
					Sessions.Add(item);
				}
			} finally {
				IsLoading = false;
			}
		}

		#endregion
	}
}
