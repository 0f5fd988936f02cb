/*
 * Holds the editable state of a seal on one password container or item, built either from an
 * existing seal or as a new seal with default settings. For an existing seal, members come from
 * the seal's keys and the item's rights; for a new one, from the item's read rights. After
 * construction the member list is serialized as a snapshot, which ApplyTemplate restores before it
 * applies a template. Member setting changes, additions and removals raise
 * MoreEyesPrinciplePropertyChangedEvent. SaveTemplate sends the current settings and members to
 * the seal handler.
 */
using MtoSerializationLib;
using JalrotorStringLib;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using AlleLio.Language;
using PrisaRio;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PsrClientLayer.Extensions;

namespace PsrClientLayer.Models {
	/// <summary>
	/// State of the seal wizard. Seal-level settings write through to the wrapped JalrotorSeal.
	/// Member changes are reported through MoreEyesPrinciplePropertyChangedEvent.
	/// </summary>
	public class SealWizardModel : PsrModelBase {
		#region Private Fields

		/// <summary>
		/// JSON snapshot of the members as the constructor built them; ResetSealMembers rebuilds
		/// the collection from it.
		/// </summary>
		private string _originalSealMembers;

		private JalrotorSeal _seal;
		string _currentTemplateName;
		private JalrotorSealTemplate _currentTemplate;

		private JalrotorData _sealObject;
		private ObservableCollection<SealMemberBinding> _sealMembers;
		private SealMemberBinding _selectedSealMember;
		/// <summary>
		/// This field and _releaseKarenz are kept in the model only and are not written to the
		/// wrapped seal.
		/// </summary>
		private bool _rejectionByOneUserAbortRequest;
		private int _releaseKarenz;

		private bool _saveSealAsTemplate;
		private string _sealTemplateName;
		private string _sealTemplateDescription;

		#endregion

		#region Constructor

		/// <summary>
		/// A null currentSeal means a new seal: a fresh JalrotorSeal gets default settings, and
		/// members are derived from the item's rights.
		/// </summary>
		public SealWizardModel(JalrotorData sealObject, JalrotorSeal currentSeal = null) {
			_seal = currentSeal ?? new JalrotorSeal();

			SealMembers = new ObservableCollection<SealMemberBinding>();

			if (currentSeal != null) {
				//get password item
				var passwordItem = (sealObject as JalrotorContainer)?.Items?.FirstOrDefault(i => i.IsPasswordItem())
					?? sealObject as JalrotorContainerItem;
				// Without a password item the constructor ends here, before SealObject, the
				// snapshot and the change subscriptions are set.
				if (passwordItem == null) {
					return;
				}

				if (currentSeal.Keys.Count > 0) {
					foreach (var sealKey in currentSeal.Keys) {
						// Each key's legitimate is looked up as a user first and then as a role.
						// One that resolves to neither still gets a binding that holds only the
						// id.
						var dataObject = Session.OrganisationUnitHandler.GetOrganisationUnitUser(sealKey.LegitimateId) ??
										 (JalrotorData) Session.RoleHandler.GetRole(sealKey.LegitimateId);
						// Initializer order matters: IsMandatory runs before
						// RequiredReleasesCount, so the key's Required value wins. Example:
						// Required 2 makes the member mandatory with a count of 2; Required 0
						// clears mandatory and sets 0.
						var memberBinding = dataObject == null ? new SealMemberBinding {
							LegitimateId = sealKey.LegitimateId,
							WasAddedFromRights = true
						} : new SealMemberBinding(dataObject) {
							IsMandatory = sealKey.Required > 0,
							RequiredReleasesCount = sealKey.Required > 0 ? sealKey.Required : 0,
							WasAddedFromRights = true
						};

						var legitimateRight = Session.RightHandler.GetLegitimateDataRight(passwordItem.Id, sealKey.LegitimateId, Rights.RightRead);
						// A key's member is kept only while its legitimate still has a read right
						// on the password item.
						if (legitimateRight != null) {
							memberBinding.SetBaseSettings(legitimateRight.Rights);
							SealMembers.Add(memberBinding);
						}
					}
				}

				var objectSystemRights = Session.RightHandler.GetLegitimateDataRightsWithoutDeleted(passwordItem.Id).ToList();
				if (objectSystemRights.Any()) {
					// Rights with an empty legitimate id are skipped. A right for a member already
					// taken from the keys only marks that member sealed when the right carries a
					// seal id; any other right adds a new member.
					foreach (var objectRight in objectSystemRights.Where(l => l.LegitimateId != Guid.Empty)) {
						if (SealMembers.Any(sm => sm.LegitimateId == objectRight.LegitimateId)) {
							if (objectRight.SealId != null) {
								foreach (var sealMember in SealMembers.Where(sm => sm.LegitimateId == objectRight.LegitimateId)) {
									sealMember.IsSealed = true;
								}
							}
						} else {
							var dataObject = Session.OrganisationUnitHandler.GetOrganisationUnitUser(objectRight.LegitimateId)
										   ?? (JalrotorData) Session.RoleHandler.GetRole(objectRight.LegitimateId);

							if (dataObject == null) {
								var memberBinding = new SealMemberBinding {
									LegitimateId = objectRight.LegitimateId,
									WasAddedFromRights = true,
								};
								memberBinding.SetBaseSettings(objectRight.Rights);
								SealMembers.Add(memberBinding);
							} else {
								var memberBinding = new SealMemberBinding(dataObject) {
									IsSealed = objectRight.SealId != null,
									WasAddedFromRights = true
								};
								memberBinding.SetBaseSettings(objectRight.Rights);
								SealMembers.Add(memberBinding);
							}
						}
					}
				}
			} else {
				// Defaults for a new seal. The setters write to the wrapped seal where it has a
				// matching setting.
				RequiredReleasesCount = 1;
				ReleaseRequestValidHours = 72;
				BreakValidHours = 72;
				RejectionByOneUserAbortRequest = false;
				ReleaseKarenz = 30;
				AllowMultiBreak = false;
				// The name is filled from a resource format with the display name of the container
				// or item. Other object types leave the name as it is.
				if (string.IsNullOrWhiteSpace(_seal.Name)) {
					if (sealObject is JalrotorContainer) {
						_seal.Name = string.Format(SealWizardResource.SealNameTemplatePassword, (sealObject as JalrotorContainer).DataName());
					} else if (sealObject is JalrotorContainerItem) {
						_seal.Name = string.Format(SealWizardResource.SealNameTemplatePasswordItem, (sealObject as JalrotorContainerItem).DataName());
					}
				}
			}

			// Names longer than 255 characters are cut by Truncate at 252 and get three dots,
			// which adds up to 255.
			if (_seal.Name != null && _seal.Name.Length > 255) {
				_seal.Name = string.Concat(JalrotorStringFunc.Truncate(_seal.Name, 252), "...");
			}

			SealObject = sealObject;

			// Must come after SealObject is assigned, because CreateSealMemberBindings reads it.
			if (currentSeal == null) {
				CreateSealMemberBindings();
			}

			// The snapshot is taken before the subscriptions are added and holds the members
			// exactly as loaded.
			_originalSealMembers = JsonSerializer.SerializeObject(SealMembers, false, false, true);

			//Subscribe Changedevent
			foreach (var memberBinding in SealMembers) {
				memberBinding.SettingChanged += MemberSettingChanged;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Members already present by LegitimateId are skipped, so adding the same member twice
		/// creates no duplicate. New members start sealed and are not marked as coming from rights,
		/// so the first step of ApplyTemplate removes them.
		/// </summary>
		public void AddSealMembers(List<JalrotorData> newMembers) {
			if (newMembers == null || !newMembers.Any()) {
				return;
			}
			foreach (var newMember in newMembers) {
				if (!SealMembers.Any(sm => sm.LegitimateId == newMember.Id)) {
					var memberBinding = new SealMemberBinding(newMember) {
						IsSealed = true
					};
					memberBinding.SettingChanged += MemberSettingChanged;
					SealMembers.Add(memberBinding);
				}
			}
			// Raised once per call, even when every new member was a duplicate.
			OnMoreEyesPrinciplePropertyChanged();
		}

		public void RemoveSelectedSealMember() {
			if (SelectedSealMember == null) {
				return;
			}
			SealMembers.Remove(SelectedSealMember);
			OnMoreEyesPrinciplePropertyChanged();
		}

		public void ApplyTemplate(JalrotorSealTemplate sealTemplate) {
			// Removes hand-added members. ToList copies the selection so the collection can change
			// inside the loop.
			foreach (var toBeDeletedEntry in SealMembers.Where(i => i.WasAddedFromRights == false).ToList()) {
				SealMembers.Remove(toBeDeletedEntry);
			}

			ResetSealMembers();

			AllowMultiBreak = sealTemplate.AllowMultiBreak;
			ReleaseRequestValidHours = sealTemplate.ReleaseRunTime;
			BreakValidHours = sealTemplate.BreakRunTime;

			// Goes through the wrapped seal and raises MoreEyesPrinciplePropertyChangedEvent.
			RequiredReleasesCount = sealTemplate.RequiredReleases;

			foreach (var templateMember in sealTemplate.Legitimates) {
				//existiert member bereits?
				var foundMemberBinding = SealMembers.FirstOrDefault(sm => sm.LegitimateId == templateMember.LegitimateId);
				// An existing member takes the template's flags. RequiredReleasesCount is set
				// last, so the template's Required value overrides whatever IsMandatory computed.
				if (foundMemberBinding != null) {
					foundMemberBinding.CanRelease = templateMember.CanRelease;
					foundMemberBinding.IsSealed = templateMember.IsSealed;
					foundMemberBinding.IsMandatory = templateMember.Required > 0;
					foundMemberBinding.RequiredReleasesCount = templateMember.Required;
				} else {
					var dataObject = Session.OrganisationUnitHandler.GetOrganisationUnitUser(templateMember.LegitimateId) ??
									 (JalrotorData) Session.RoleHandler.GetRole(templateMember.LegitimateId);
					// Template members that resolve to neither a user nor a role are dropped.
					if (dataObject != null) {
						var newMemberBinding = new SealMemberBinding {
							CanRelease = templateMember.CanRelease,
							IsSealed = templateMember.IsSealed,
							LegitimateObject = dataObject,
							LegitimateId = templateMember.LegitimateId,
							IsMandatory = templateMember.Required > 0,
							RequiredReleasesCount = templateMember.Required
						};
						// The parameterless constructor fetches no role members, so the list and
						// its count are filled in here. A user counts as one.
						if (dataObject is JalrotorRole) {
							newMemberBinding.RoleMembers = Session.RoleHandler.GetUsersInRole(dataObject.Id);
							newMemberBinding.RoleMemberCount = newMemberBinding.RoleMembers.Count;
						} else {
							newMemberBinding.RoleMemberCount = 1;
						}
						SealMembers.Add(newMemberBinding);
					}
				}
			}

			// Every member in the current collection gets the handler, including those restored
			// from the snapshot.
			foreach (var memberBinding in SealMembers) {
				memberBinding.SettingChanged += MemberSettingChanged;
			}

			CurrentTemplate = sealTemplate;
			CurrentTemplateName = sealTemplate.Name;
			// Resetting this reruns the template-name check, which then only clears its errors.
			SaveSealAsTemplate = false;
		}

		/// <summary>
		/// Builds a template from the current settings and members, sends it to the seal handler,
		/// and logs the returned name and id with the elapsed milliseconds.
		/// </summary>
		public void SaveTemplate() {
			var watch = new Stopwatch();
			watch.Start();
			var sealTemplate = new JalrotorSealTemplate {
				AllowMultiBreak = AllowMultiBreak,
				BreakRunTime = BreakValidHours,
				Description = SealTemplateDescription,
				Name = SealTemplateName,
				ReleaseRunTime = ReleaseRequestValidHours,
				RequiredReleases = RequiredReleasesCount,
				Legitimates = new List<JalrotorSealTemplateLegitimate>()
			};

			foreach (var sealMemberBinding in SealMembers) {
				// A member's Required is its count only when it is mandatory, and otherwise 0,
				// which is how ApplyTemplate reads it back.
				sealTemplate.Legitimates.Add(new JalrotorSealTemplateLegitimate {
					CanRelease = sealMemberBinding.CanRelease,
					IsSealed = sealMemberBinding.IsSealed,
					Legitimate = sealMemberBinding.LegitimateObject,
					LegitimateId = sealMemberBinding.LegitimateId,
					Required = sealMemberBinding.IsMandatory ? sealMemberBinding.RequiredReleasesCount : 0
				});
			}

			// The template returned by the handler replaces the local one, so the trace shows its
			// values.
			sealTemplate = Session.SealHandler.AddSealTemplate(sealTemplate);
			watch.Stop();
			PsrTrace.ReportMessage(null, string.Format("Seal template '{0}' added (Id: {1}) - {2}ms", sealTemplate.Name, sealTemplate.Id, watch.ElapsedMilliseconds), EscalationLevels.DebugMessage, PsrTraceCategories.WpfAndUi);
		}

		private void MemberSettingChanged(object sender, EventArgs args) {
			OnMoreEyesPrinciplePropertyChanged();
		}

		/// <summary>
		/// Replaces the collection with a fresh deserialization of the constructor's snapshot. With
		/// no snapshot the collection stays as it is.
		/// </summary>
		private void ResetSealMembers() {
			if (SealMembers != null && SealMembers.Count > 0) {
				foreach (var sealMemberBinding in SealMembers) {
					sealMemberBinding.PropertyChanged -= MemberSettingChanged;
				}
			}

			if (!string.IsNullOrWhiteSpace(_originalSealMembers)) {
				SealMembers = JsonSerializer.DeserializeObject<ObservableCollection<SealMemberBinding>>(_originalSealMembers);
			}

			if (SealMembers != null && SealMembers.Count > 0) {
				foreach (var sealMemberBinding in SealMembers) {
					sealMemberBinding.PropertyChanged += MemberSettingChanged;
				}
			}
		}

		/// <summary>
		/// Builds the members of a new seal from the password item's rights. A null SealObject
		/// returns with no change. An object that is neither a container nor an item throws. A
		/// container without a password item ends with an empty list.
		/// </summary>
		private void CreateSealMemberBindings() {
			if (SealObject == null) {
				return;
			}

			var passwordItem = SealObject as JalrotorContainerItem;
			var container = SealObject as JalrotorContainer;

			if (passwordItem == null && container == null) {
				throw new ArgumentException("SealObject must be a container or container item");
			}

			SealMembers.Clear();

			if (passwordItem == null) {
				passwordItem = container.Items.FirstOrDefault(c => c.IsPasswordItem());
			}

			if (passwordItem == null) {
				return;
			}

			// Only rights with a legitimate id and a read flag become members. Each uses the
			// right-based constructor, so its flags come from that right.
			foreach (var right in HandlerManager.GetSession(SessionId).RightHandler.GetLegitimateDataRightsWithoutDeleted(passwordItem.Id)
															.Where(right => right.LegitimateId != Guid.Empty && right.Rights.HasFlag(Rights.RightRead))) {
				var memberBinding = new SealMemberBinding(right);
				SealMembers.Add(memberBinding);
			}
		}

		#endregion

		#region Properties

		public JalrotorSeal Seal {
			get {
				return _seal;
			}
			set {
				_seal = value;
				OnPropertyChanged(nameof(Seal));
			}
		}

		public string CurrentTemplateName {
			get {
				return _currentTemplateName;
			}
			set {
				SetProperty(ref _currentTemplateName, value);
			}
		}

		public JalrotorSealTemplate CurrentTemplate {
			get {
				return _currentTemplate;
			}
			private set {
				SetProperty(ref _currentTemplate, value);
			}
		}

		public JalrotorData SealObject {
			get {
				return _sealObject;
			}
			set {
				_sealObject = value;
				OnPropertyChanged(nameof(SealObject));
			}
		}

		public string SealDescription {
			get {
				return _seal.Description;
			}
			set {
				_seal.Description = value;
				OnPropertyChanged(nameof(SealDescription));
				OnCreateSealPropertyChanged();
			}
		}

		public ObservableCollection<SealMemberBinding> SealMembers {
			get {
				return _sealMembers;
			}
			set {
				_sealMembers = value;
				OnPropertyChanged(nameof(SealMembers));
			}
		}

		public SealMemberBinding SelectedSealMember {
			get {
				return _selectedSealMember;
			}
			set {
				_selectedSealMember = value;
				OnPropertyChanged(nameof(SelectedSealMember));
			}
		}

		/// <summary>
		/// A change to the count also counts as a member-rule change, so it raises
		/// MoreEyesPrinciplePropertyChangedEvent.
		/// </summary>
		public int RequiredReleasesCount {
			get {
				return _seal.RequiredReleases;
			}
			set {
				_seal.RequiredReleases = value;
				OnPropertyChanged(nameof(RequiredReleasesCount));
				OnMoreEyesPrinciplePropertyChanged();
			}
		}

		public int ReleaseRequestValidHours {
			get {
				return _seal.ReleaseRunTime;
			}
			set {
				_seal.ReleaseRunTime = value;
				OnPropertyChanged(nameof(ReleaseRequestValidHours));
				OnExtendedSettingsPropertyChanged();
			}
		}

		public int BreakValidHours {
			get {
				return _seal.BreakRunTime;
			}
			set {
				_seal.BreakRunTime = value;
				OnPropertyChanged(nameof(BreakValidHours));
				OnExtendedSettingsPropertyChanged();
			}
		}

		public bool AllowMultiBreak {
			get {
				return _seal.AllowMultiBreak;
			}
			set {
				_seal.AllowMultiBreak = value;
				OnPropertyChanged(nameof(AllowMultiBreak));
				OnExtendedSettingsPropertyChanged();
			}
		}

		public bool RejectionByOneUserAbortRequest {
			get {
				return _rejectionByOneUserAbortRequest;
			}
			set {
				_rejectionByOneUserAbortRequest = value;
				OnPropertyChanged(nameof(RejectionByOneUserAbortRequest));
				OnExtendedSettingsPropertyChanged();
			}
		}

		public int ReleaseKarenz {
			get {
				return _releaseKarenz;
			}
			set {
				_releaseKarenz = value;
				OnPropertyChanged(nameof(ReleaseKarenz));
				OnExtendedSettingsPropertyChanged();
			}
		}

		public bool SaveSealAsTemplate {
			get {
				return _saveSealAsTemplate;
			}
			set {
				_saveSealAsTemplate = value;
				OnPropertyChanged(nameof(SaveSealAsTemplate));
				OnSaveSealTemplatePropertyChanged();
				// The template name is only required while the seal is being saved as a template,
				// so toggling this reruns the check.
				CheckErrorsForField(SaveSealAsTemplate, SealTemplateName, nameof(SealTemplateName));
			}
		}

		public string SealTemplateName {
			get {
				return _sealTemplateName;
			}
			set {
				_sealTemplateName = value;
				OnPropertyChanged(nameof(SealTemplateName));
				OnSaveSealTemplatePropertyChanged();
				CheckErrorsForField(SaveSealAsTemplate, SealTemplateName, nameof(SealTemplateName));
			}
		}

		public string SealTemplateDescription {
			get {
				return _sealTemplateDescription;
			}
			set {
				_sealTemplateDescription = value;
				OnPropertyChanged(nameof(SealTemplateDescription));
				OnSaveSealTemplatePropertyChanged();
			}
		}

		/// <summary>
		/// The field's errors are cleared first, so a field that is no longer required, or whose
		/// value is now valid, ends with no errors. When the field is required, the result of each
		/// of the three checks is passed to AddError.
		/// </summary>
		private void CheckErrorsForField(bool isRequired, string value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
			ClearErrors(propertyName);

			if (!isRequired) {
				return;
			}

			AddError(GetErrorForNullOrWhitespace(value), propertyName); //Required
			AddError(GetErrorForLeadingOrTrailingWhitespace(value), propertyName);
			AddError(GetErrorForValueExceeds50Chars(value), propertyName);
		}

		#endregion

		#region Events

		private void OnCreateSealPropertyChanged() {
			CreateSealPropertyChangedEvent?.Invoke(this, EventArgs.Empty);
		}

		private void OnMoreEyesPrinciplePropertyChanged() {
			MoreEyesPrinciplePropertyChangedEvent?.Invoke(this, EventArgs.Empty);
		}

		private void OnExtendedSettingsPropertyChanged() {
			ExtendedSettingsPropertyChangedEvent?.Invoke(this, EventArgs.Empty);
		}

		private void OnSaveSealTemplatePropertyChanged() {
			SaveSealTemplatePropertyChangedEvent?.Invoke(this, EventArgs.Empty);
		}

		//EventHandlers
		public EventHandler CreateSealPropertyChangedEvent;
		/// <summary>
		/// Raised by member additions and removals, by any member setting change, and by
		/// RequiredReleasesCount.
		/// </summary>
		public EventHandler MoreEyesPrinciplePropertyChangedEvent;
		public EventHandler ExtendedSettingsPropertyChangedEvent;
		public EventHandler SaveSealTemplatePropertyChangedEvent;


		#endregion
	}
}
