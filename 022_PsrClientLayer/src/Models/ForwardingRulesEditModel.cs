/*
 * Keeps an editable copy of a forwarding rule's trigger reasons, data types, minimum escalation
 * level and name in its own fields, so the rule itself changes only when it is saved. The
 * constructor makes a new rule when none is given and fills the fields from the rule, splitting
 * its reasons flags into a list. Setters compare against the rule's stored values and raise
 * ForwardingRulePropertyChanged only while InvokeForwardingRulePropertyChanged is true, which
 * starts false. UpdateForwardingRule and AddForwardingRule write the fields back into the rule,
 * check the name, pass the rule to the session's handler, replace it with the returned rule and
 * publish an edit or add event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class ForwardingRulesEditModel : PsrEditModelBase
    {
        public event EventHandler ForwardingRulePropertyChanged;


        public ForwardingRulesEditModel(JalrotorForwardingRule forwardingRule = null)
        {
            // The event stays off during construction; a caller has to set this field to true
            // afterwards to get change notifications.
            InvokeForwardingRulePropertyChanged = false;

            if (forwardingRule == null)
            {
                forwardingRule = new JalrotorForwardingRule();
                IsNewForwardingRule = true;
            }
            SelectedForwardingRule = forwardingRule;
            // Backing fields are assigned directly here, so no property-changed notification or
            // rule event fires while seeding.
            _selectedNotifyTriggerType = SelectedForwardingRule.NotifyTriggerMinimumEscalationLevel;

            // Each enum member whose bits are all set in the rule's flags is listed; for example,
            // stored A|B gives [A, B]. A member with value zero would always be listed, since
            // HasFlag of zero is true.
            _selectedNotifyTriggerReasons = Enum.GetValues(typeof(NotifyTriggerReasons))
                                                .Cast<NotifyTriggerReasons>().Where(type =>
                                                    SelectedForwardingRule.NotifyTriggerReasons.HasFlag(type)).ToList();
            // Guarantees a list for the Contains call below and for the count comparison in the
            // SelectedEntityObjectTypes setter.
            if (SelectedForwardingRule.NotifyTriggerDataTypes == null)
            {
                SelectedForwardingRule.NotifyTriggerDataTypes = new List<JalrotorEntityObjectType>();
            }

            // Filtering the defined enum values drops duplicates and undefined values, and the
            // order follows the enum declaration.
            _selectedEntityObjectTypes = Enum.GetValues(typeof(JalrotorEntityObjectType))
                                                .Cast<JalrotorEntityObjectType>().Where(type =>
                                                    SelectedForwardingRule.NotifyTriggerDataTypes.Contains(type)).ToList();

            _descriptiveName = SelectedForwardingRule.DescriptiveName;
        }

        public bool InvokeForwardingRulePropertyChanged;

        private bool _isReadonly;

        public bool IsReadonly
        {
            get { return _isReadonly; }
            set { SetProperty(ref _isReadonly, value, nameof(IsReadonly)); }
        }

        public JalrotorForwardingRule SelectedForwardingRule { get; set; }


        private IList<JalrotorEntityObjectType> _selectedEntityObjectTypes;

        public IList<JalrotorEntityObjectType> SelectedEntityObjectTypes
        {
            get => _selectedEntityObjectTypes;
            set
            {
                // Compares with the rule's saved list, not the previous selection. For example,
                // saved [X, Y] and value [Y, X] have the same count and every entry is contained,
                // so nothing is raised.
                var edited = value.Count != SelectedForwardingRule.NotifyTriggerDataTypes.Count;
                if (!edited)
                {
                    foreach (var entry in value)
                    {
                        if (!SelectedForwardingRule.NotifyTriggerDataTypes.Contains(entry))
                        {
                            edited = true;
                        }
                    }
                }

                if (InvokeForwardingRulePropertyChanged && edited)
                {
                    ForwardingRulePropertyChanged?.Invoke(this, EventArgs.Empty);
                }
                // The value is stored whether or not it counts as edited.
                SetProperty(ref _selectedEntityObjectTypes, value, nameof(SelectedEntityObjectTypes));
            }
        }

        private JalrotorNotifyTriggerType _selectedNotifyTriggerType;

        public JalrotorNotifyTriggerType SelectedNotifyTriggerType
        {
            get => _selectedNotifyTriggerType;
            set
            {
                var edited = value != SelectedForwardingRule.NotifyTriggerMinimumEscalationLevel;
                if (InvokeForwardingRulePropertyChanged && edited)
                {
                    ForwardingRulePropertyChanged?.Invoke(this, EventArgs.Empty);
                }
                SetProperty(ref _selectedNotifyTriggerType, value, nameof(SelectedNotifyTriggerType));
            }
        }

        private IList<NotifyTriggerReasons> _selectedNotifyTriggerReasons;

        public IList<NotifyTriggerReasons> SelectedNotifyTriggerReasons
        {
            get => _selectedNotifyTriggerReasons;
            set
            {
                // OR-folds the list into one flags value, where an empty list gives the default
                // (zero) value. For example, [A, B] against stored A|B is not an edit.
                var edited = value.Aggregate(default(NotifyTriggerReasons),
                                 (current, selectedReason) => current | selectedReason) !=
                             SelectedForwardingRule.NotifyTriggerReasons;
                if (InvokeForwardingRulePropertyChanged && edited)
                {
                    ForwardingRulePropertyChanged?.Invoke(this, EventArgs.Empty);
                }
                SetProperty(ref _selectedNotifyTriggerReasons, value, nameof(SelectedNotifyTriggerReasons));
                
            }
        }

        private string _descriptiveName;

        public string DescriptiveName
        {
            get => _descriptiveName;
            set
            {
                // Unlike the other setters, this one raises the event on every set without
                // comparing, and it does so after storing the value.
                SetProperty(ref _descriptiveName, value, nameof(DescriptiveName));
                if (InvokeForwardingRulePropertyChanged)
                {
                    ForwardingRulePropertyChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsNewForwardingRule { get; }

        private void SetForwardingRuleData()
        {
            // The caller's event setting is saved, turned off while the rule is written, and
            // restored at the end.
            var copyInvokeProp = InvokeForwardingRulePropertyChanged;
            InvokeForwardingRulePropertyChanged = false; //deactivate while in method
            SelectedForwardingRule.Source = PsrEventSources.Administration;
            SelectedForwardingRule.NotifyTriggerReasons = SelectedNotifyTriggerReasons.Aggregate(default(NotifyTriggerReasons),
                                                              (current, selectedReason) => current | selectedReason);
            // Copies the selection into a new list, so later changes to the selection list don't
            // reach the rule.
            SelectedForwardingRule.NotifyTriggerDataTypes = new List<JalrotorEntityObjectType>(SelectedEntityObjectTypes);
            SelectedForwardingRule.NotifyTriggerMinimumEscalationLevel = SelectedNotifyTriggerType;

            SelectedForwardingRule.DescriptiveName = DescriptiveName;
            InvokeForwardingRulePropertyChanged = copyInvokeProp;
        }

        /// <summary>
        /// Checks the plausibility (plausible, realistic and sensible) of the added values
        /// </summary>
        private void CheckPlausibilities()
        {
            // Reads the rule's name, not the DescriptiveName field, so it must run after
            // SetForwardingRuleData has copied the name over.
            if (string.IsNullOrWhiteSpace(SelectedForwardingRule.DescriptiveName))
            {
                throw new JalrotorException("The name must not be empty", JalrotorExceptionCode.SessionUsernameNotDefined);
            }
        }

        public void EditForwardingRule()
        {
            IsReadonly = false;
        }

        public void QuitEditMode()
        {
            IsReadonly = true;
        }

        public void UpdateForwardingRule()
        {
            SetForwardingRuleData();
            CheckPlausibilities();

            // The rule returned by the handler replaces the edited one and is what gets published.
            // With no Session, the property becomes null.
            SelectedForwardingRule = Session?.ForwardingRulesHandler.UpdateForwardingRule(SelectedForwardingRule);
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, SelectedForwardingRule);
        }

        public void AddForwardingRule()
        {
            SetForwardingRuleData();

            // Only new rules get the current user's id as owner, and it is set before the check
            // and the add call.
            SelectedForwardingRule.OrganisationUnitId = CurrentSession.User.Id;

            CheckPlausibilities();

            SelectedForwardingRule = Session?.ForwardingRulesHandler.AddForwardingRule(SelectedForwardingRule);
            CurrentSession.Aggregators?.PublishAddEvent(SessionId, SelectedForwardingRule);
        }
    }
}
