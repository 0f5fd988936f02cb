/*
 * Wraps one seal legitimate, a user or a role, for display in a list and for editing its seal
 * settings. The constructors resolve the legitimate and start it at one required release; for a
 * role they also fetch its members through the session's role handler. Setters raise property
 * notifications, and most also invoke SettingChanged so the owner can react to any edit.
 * CanRelease and IsMandatory both affect RequiredReleasesCount, which is 0 while a member is not
 * mandatory.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.Base;
using QuaveVia.PsrService;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using AlleLio.Language;
using System.Windows.Media;

namespace PsrClientLayer.Models {
	public class SealMemberBinding : PsrBindableBase{

		#region Private Fields

		/// <summary>
		/// Last required count seen before IsMandatory was cleared, restored when it is set again.
		/// </summary>
		private int _oldRequiredCount;
		private JalrotorData _legitimateObject;
		private bool _isSealed;
		private bool _canRelease;
		private bool _isMandatory;
		private int _requiredReleasesCount;
		private int _roleMemberCount;
		private bool _wasAddedFromRights;
		private Guid _legitimateId;

		private List<JalrotorOrganisationUnitUser> _roleMembers;

		#endregion


		#region Constructor

		public SealMemberBinding() { }

		/// <summary>
		/// A user counts as one member. A role's members are fetched and counted, but its required
		/// count still starts at 1.
		/// </summary>
		public SealMemberBinding(JalrotorData legitimateObject) {
			LegitimateObject = legitimateObject;
			LegitimateId = legitimateObject.Id;

			if (IsUser) {
				RequiredReleasesCount = 1;
				RoleMemberCount = 1;
			} else {
				RoleMembers = HandlerManager.GetSession(SessionId).RoleHandler.GetUsersInRole(LegitimateObject.Id);
				RoleMemberCount = RoleMembers.Count;
				RequiredReleasesCount = 1;
			}
		}

		/// <summary>
		/// Like the other constructor, but it first marks the binding as coming from an item right
		/// and applies that right's flags.
		/// </summary>
		public SealMemberBinding(JalrotorDataRight rightObject) {
			LegitimateObject = rightObject.Legitimate;
			LegitimateId = rightObject.Legitimate.Id;
			WasAddedFromRights = true;
			SetBaseSettings(rightObject.Rights);

			if (IsUser) {
				RequiredReleasesCount = 1;
				RoleMemberCount = 1;
			} else {
				RoleMembers = HandlerManager.GetSession(SessionId).RoleHandler.GetUsersInRole(LegitimateObject.Id);
				RoleMemberCount = RoleMembers.Count;
				RequiredReleasesCount = 1;
			}
		}


		#endregion


		#region Methods

		/// <summary>
		/// Only ever switches flags on. Read without Release seals the member, and Release allows
		/// releasing. A right with neither flag leaves both as they were.
		/// </summary>
		public void SetBaseSettings(Rights rights) {
			if (rights.HasFlag(Rights.RightRead) && !rights.HasFlag(Rights.Release)) {
				IsSealed = true;
			}
			if (rights.HasFlag(Rights.Release)) {
				CanRelease = true;
			}
		}

		#endregion


		#region Properties

		#region ListBox Values

		public string DataName {
			get {
				if (LegitimateObject != null) {
					return LegitimateObject.DataName();
				}
				// Bindings built from an id alone show the Guid text instead.
				return LegitimateId.ToString();
			}
		}


		public ImageSource DataImage {
			get {
				return LegitimateObject != null ? ImageResourceHelper.GetImageSource(LegitimateObject.GetImageName()) : null;
			}
		}

		#endregion


		/// <summary>
		/// RoleMembers reads and writes depend on this, so they act as for a non-user until
		/// LegitimateObject is set.
		/// </summary>
		public bool IsUser => LegitimateObject is JalrotorOrganisationUnitUser;


		public JalrotorData LegitimateObject {
			get { return _legitimateObject; }
			set {
				_legitimateObject = value;
				OnPropertyChanged(nameof(LegitimateObject));
				OnPropertyChanged(nameof(DataName));
				OnPropertyChanged(nameof(DataImage));
				SettingChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool IsSealed {
			get {
				return _isSealed;
			}
			set {
				_isSealed = value;
				OnPropertyChanged(nameof(IsSealed));
				SettingChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool CanRelease {
			get {
				return _canRelease;
			}
			set {
				_canRelease = value;
				OnPropertyChanged(nameof(CanRelease));
				// A member that cannot release cannot be mandatory, and clearing IsMandatory also
				// drops RequiredReleasesCount to 0.
				if (!value) {
					IsMandatory = false;
				}
				SettingChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool IsMandatory {
			get {
				return _isMandatory;
			}
			set {
				_isMandatory = value;
				OnPropertyChanged(nameof(IsMandatory));

				// Example: a role with 3 members made mandatory for the first time gets 3.
				// Cleared, it saves 3 and the count becomes 0. Made mandatory again, 3 comes back.
				// A user gets 1.
				if (value) {
					RequiredReleasesCount = _oldRequiredCount > 0 ? _oldRequiredCount : (IsUser ? 1 : RoleMemberCount);
				} else {
					_oldRequiredCount = RequiredReleasesCount;
					RequiredReleasesCount = 0;
				}
				SettingChanged?.Invoke(this, EventArgs.Empty);
			}
		}


		public int RequiredReleasesCount {
			get {
				return _requiredReleasesCount;
			}
			set {
				_requiredReleasesCount = value;
				OnPropertyChanged(nameof(RequiredReleasesCount));
				SettingChanged?.Invoke(this, EventArgs.Empty);
			}
		}


		public int RoleMemberCount {
			get {
				return _roleMemberCount;
			}
			set {
				_roleMemberCount = value;
				OnPropertyChanged(nameof(RoleMemberCount));
				SettingChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This setter and the LegitimateId setter do not invoke SettingChanged.
		/// </summary>
		public bool WasAddedFromRights {
			get {
				return _wasAddedFromRights;
			}
			set {
				_wasAddedFromRights = value;
				OnPropertyChanged(nameof(WasAddedFromRights));
			}
		}

		public Guid LegitimateId {
			get {
				return _legitimateId;
			}
			set {
				_legitimateId = value;
				OnPropertyChanged(nameof(LegitimateId));
			}
		}

		public List<JalrotorOrganisationUnitUser> RoleMembers {
			get {
				// A user has no member list: the getter yields null and the setter ignores the
				// value.
				return IsUser ? null : _roleMembers;
			}
			set {
				if (IsUser) {
					return;
				}
				_roleMembers = value;
				OnPropertyChanged(nameof(RoleMembers));
				SettingChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		#endregion

		/// <summary>
		/// Public delegate field rather than an event, invoked by most setters.
		/// </summary>
		public EventHandler SettingChanged;

	}
}
