/*
 * Edits a seal template: it builds or loads the template, turns its legitimates into bindable
 * members, validates the name and saves through the seal handler. Construct the model, then call
 * Initialize before use; the Guid constructor leaves Template null until then. TemplateLegitimates
 * is the working copy of the legitimates: Initialize and Discard fill it from Template, and saving
 * writes it back through GetConfiguredLegitimates. Data-right events from the session aggregator
 * update UserCanEdit and raise DataRightWriteLost when write access is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using AlleRo;

namespace PsrClientLayer.Models
{
    public class SealTemplateEditModel : PsrEditModelBase
    {
        private Guid? _templateId;
        private JalrotorSealTemplate _template;
        private bool _isReadonly;
        private bool _userCanEdit;
        private AddRangeObservableCollection<SealMemberBinding> _templateLegitimates;
        private SealMemberBinding _selectedLegitimate;
        private string _sealLogicPlausiError;

        public SealTemplateEditModel(Guid id)
        {
            // Template stays null here; IsReadonly is true for any non-empty id, and Guid.Empty
            // makes Initialize build a new default template.
            _templateId = id;
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
            IsReadonly = id != Guid.Empty;
        }

        public SealTemplateEditModel(JalrotorSealTemplate template = null)
        {
            _templateId = template?.Id;
            // Edits go to the Clone() result rather than the passed instance; with no template,
            // the defaults below apply, and the empty Id marks the template as new.
            Template = template?.Clone() ?? new JalrotorSealTemplate
            {
                RequiredReleases = 1,
                BreakRunTime = 72,
                ReleaseRunTime = 72,
                AllowMultiBreak = false,
                DataTags = new List<JalrotorDataTag>()
            };
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
            IsReadonly = Template.Id != Guid.Empty;
        }

        public void Initialize()
        {
            // A stored id wins: the template is read again from the seal handler, replacing any
            // clone from the constructor. If that read returns null, Initialize stops with
            // UserCanEdit false and no members.
            if (_templateId != null && _templateId != Guid.Empty)
            {
                Template = Session.SealHandler.GetSealTemplate(_templateId.Value);
                if (Template == null)
                {
                    return;
                }
            }
            else if (Template == null)
            {
                Template = new JalrotorSealTemplate
                {
                    RequiredReleases = 1,
                    BreakRunTime = 72,
                    ReleaseRunTime = 72,
                    AllowMultiBreak = false,
                    DataTags = new List<JalrotorDataTag>()
                };
            }

            if (Template.Legitimates == null)
            {
                Template.Legitimates = new List<JalrotorSealTemplateLegitimate>();
            }

            // New templates are editable without a rights check.
            UserCanEdit = IsNewTemplate || Template.CheckRights(SessionId, Rights.RightWrite);
            TemplateKeysToBindingObject();
            // Validating at once makes an empty name show as an error before the user types
            // anything.
            CheckErrorsForField(true, TemplateName, nameof(TemplateName));
        }

        public void EditTemplate()
        {
            IsReadonly = false;
        }

        public event EventHandler SealMemberSettingChangedEvent;

        public void SaveTemplate()
        {
            if (IsNewTemplate)
            {
                AddTemplate();
            }
            else
            {
                UpdateTemplate();
            }

            // Set even when AddTemplate or UpdateTemplate returned early.
            IsReadonly = true;
        }

        public void Discard()
        {
            if (IsNewTemplate || Template == null)
            {
                return;
            }

            // Unsaved edits are dropped by reading the stored template again.
            Template = Session.SealHandler.GetSealTemplate(Template.Id);
            if (Template == null)
            {
                return;
            }

            if (Template.Legitimates == null)
            {
                Template.Legitimates = new List<JalrotorSealTemplateLegitimate>();
            }

            // TemplateName reads through Template, so its change is raised explicitly.
            OnPropertyChanged(nameof(TemplateName));

            // TemplateKeysToBindingObject only appends, so the old members are cleared first to
            // avoid duplicates.
            TemplateLegitimates?.Clear();

            TemplateKeysToBindingObject();
            IsReadonly = true;
        }

        public void AddSealMembers(List<JalrotorData> newMembers)
        {
            if (newMembers == null || !newMembers.Any())
            {
                return;
            }

            foreach (JalrotorData newMember in newMembers)
            {
                // Members are matched by data Id, and one already in the list is skipped rather
                // than updated. New members start sealed and forward SettingChanged to
                // SealMemberSettingChangedEvent.
                if (!TemplateLegitimates.Any(sm => sm.LegitimateObject.Id == newMember.Id))
                {
                    SealMemberBinding sealMemberBinding = new SealMemberBinding(newMember) { IsSealed = true };
                    sealMemberBinding.SettingChanged += (sender, args) => { OnSealMemberSettingChanged(); };

                    TemplateLegitimates.Add(sealMemberBinding);
                }
            }
        }

        public void RemoveSelectedMember()
        {
            if (SelectedLegitimate == null)
            {
                return;
            }

            TemplateLegitimates.Remove(SelectedLegitimate);
        }

        public List<string> GetErrorsForTemplateName()
        {
            return GetErrors(nameof(TemplateName));
        }

        public bool UserCanAddTag()
        {
            try
            {
                // Any failure while reading the option is traced and treated as not allowed.
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, false, false);
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", e, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
                return false;
            }
        }

        private List<JalrotorSealTemplateLegitimate> GetConfiguredLegitimates()
        {
            List<JalrotorSealTemplateLegitimate> newLegitimates = new List<JalrotorSealTemplateLegitimate>();

            if (TemplateLegitimates == null || TemplateLegitimates.Count == 0)
            {
                return newLegitimates;
            }

            // Required keeps the count only for mandatory members. Example: mandatory with count 2
            // gives 2, and optional with count 2 gives 0. On reload, Required > 0 sets
            // IsMandatory, so a mandatory member with count 0 comes back as optional.
            newLegitimates.AddRange(TemplateLegitimates.Select(legitimate => new JalrotorSealTemplateLegitimate()
            {
                CanRelease = legitimate.CanRelease,
                IsSealed = legitimate.IsSealed,
                LegitimateId = legitimate.LegitimateObject.Id,
                Required = legitimate.IsMandatory ? legitimate.RequiredReleasesCount : 0,
            }));

            return newLegitimates;
        }

        private void AddTemplate()
        {
            if (Template == null)
            {
                return;
            }

            Template.Legitimates = GetConfiguredLegitimates();
            JalrotorSealTemplate addedTemplate = Session.SealHandler.AddSealTemplate(Template);
            if (addedTemplate == null)
            {
                return;
            }

            // The handler's result replaces Template and is published as an add event; on null,
            // nothing is replaced or published.
            Template = addedTemplate;
            CurrentSession.Aggregators?.PublishAddEvent(SessionId, Template);
        }

        private void UpdateTemplate()
        {
            if (Template == null)
            {
                return;
            }

            Template.Legitimates = GetConfiguredLegitimates();
            Session.SealHandler.UpdateSealTemplate(Template);
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, Template);
        }

        private void TemplateKeysToBindingObject()
        {
            if (TemplateLegitimates == null)
            {
                TemplateLegitimates = new AddRangeObservableCollection<SealMemberBinding>();
            }

            if (Template == null)
            {
                return;
            }

            // Only existing templates are mapped; a new template starts with no members, even if
            // Template.Legitimates is filled.
            if (!IsNewTemplate)
            {
                foreach (JalrotorSealTemplateLegitimate legitimate in Template.Legitimates)
                {
                    // The display object is taken from the legitimate itself, else from the cached
                    // organisation unit, else from the role with that id.
                    SealMemberBinding memberBinding = new SealMemberBinding
                    {
                        LegitimateId = legitimate.LegitimateId,
                        LegitimateObject = legitimate.Legitimate ??
                                           Session.OrganisationUnitHandler.GetCachedOrganisationUnit(
                                               legitimate.LegitimateId) ??
                                           (JalrotorData)Session.RoleHandler.GetRole(legitimate.LegitimateId),
                        CanRelease = legitimate.CanRelease,
                        IsSealed = legitimate.IsSealed,
                        IsMandatory = legitimate.Required > 0,
                        RequiredReleasesCount = legitimate.Required
                    };

                    // Non-user members count the users in their role; a user counts as one.
                    if (!memberBinding.IsUser)
                    {
                        memberBinding.RoleMembers = Session.RoleHandler.GetUsersInRole(memberBinding.LegitimateId);
                        memberBinding.RoleMemberCount = memberBinding.RoleMembers.Count;
                    }
                    else
                    {
                        memberBinding.RoleMemberCount = 1;
                    }

                    memberBinding.SettingChanged += (sender, args) => { OnSealMemberSettingChanged(); };

                    TemplateLegitimates.Add(memberBinding);
                }
            }
        }

        private void CheckErrorsForField(bool isRequired, string value, [CallerMemberName] string propertyName = null)
        {
            // Old errors for the field are cleared on every call, so a corrected name no longer
            // shows them.
            ClearErrors(propertyName);

            if (!isRequired)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                AddError(SealTemplateEditViewResource.NameCanNotBeEmpty, propertyName);
            }

            // The whitespace and length checks run even when the empty-name error was already
            // added.
            AddError(GetErrorForLeadingOrTrailingWhitespace(value), propertyName);
            AddError(GetErrorForValueExceeds50Chars(value), propertyName);
        }

        private void OnDataRightsChanged(DataRightChangedEvent rightBinding)
        {
            if (Template == null)
            {
                return;
            }

            // Events for other data are ignored.
            if (Template.Id != rightBinding.DataId)
            {
                return;
            }

            // Write rights are checked again; the callback fires only when they are now missing,
            // not when they come back.
            UserCanEdit = Template.CheckRights(SessionId, Rights.RightWrite);
            if (!UserCanEdit)
            {
                DataRightWriteLost?.Invoke();
            }
        }

        private void OnSealMemberSettingChanged()
        {
            SealMemberSettingChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        public JalrotorSealTemplate Template
        {
            get => _template;
            private set => SetProperty(ref _template, value);
        }

        public bool IsReadonly
        {
            get => _isReadonly;
            set => SetProperty(ref _isReadonly, value);
        }

        /// <summary>
        /// False while Template is null, because a null Guid? never equals Guid.Empty.
        /// </summary>
        public bool IsNewTemplate => Template?.Id == Guid.Empty;

        public bool UserCanEdit
        {
            get => _userCanEdit;
            private set => SetProperty(ref _userCanEdit, value);
        }

        public AddRangeObservableCollection<SealMemberBinding> TemplateLegitimates
        {
            get => _templateLegitimates;
            private set => SetProperty(ref _templateLegitimates, value);
        }

        public SealMemberBinding SelectedLegitimate
        {
            get => _selectedLegitimate;
            set => SetProperty(ref _selectedLegitimate, value);
        }

        public string TemplateName
        {
            get => Template?.Name;
            set
            {
                if (Template == null)
                {
                    return;
                }

                Template.Name = value;
                // The name is validated on every set; CallerMemberName supplies TemplateName as
                // the key for its errors.
                CheckErrorsForField(true, TemplateName);
            }
        }

        public string SealLogicPlausiError
        {
            get => _sealLogicPlausiError;
            set
            {
                // Raises change notification on every set, even for an equal value.
                _sealLogicPlausiError = value;
                OnPropertyChanged();
            }
        }

        public Action DataRightWriteLost { get; set; }
    }
}
