/*
 * Keeps an observable list of forwarding rules and the current selection in step with add, edit
 * and remove events from the session's aggregators, such as those that ForwardingRulesEditModel
 * publishes. Handlers change the collections on the UI thread. An added rule becomes the only
 * selected rule. For an edited rule, its fields are copied onto the list items with the same Id,
 * which then become the selection. A removed rule is found by IndexOf and dropped. Deletion runs
 * the selected rules through a multi-progress task that deletes each rule and publishes a remove
 * event, which in turn takes the rule out of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Singletons;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class ForwardingRulesListModel : PsrDataListModelBase
    {
        public ForwardingRulesListModel()
        {
            // When Aggregators is null, nothing is subscribed and the collections only change
            // through direct assignment.
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorForwardingRule>(OnForwardingRuleAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorForwardingRule>(OnForwardingRuleChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorForwardingRule>(OnForwardingRuleRemoved);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorForwardingRule>(OnForwardingRuleChanged);

            ForwardingRules = new AddRangeObservableCollection<JalrotorForwardingRule>();
            SelectedForwardingRules = new AddRangeObservableCollection<JalrotorForwardingRule>();
        }

        private void OnForwardingRuleAdded(JalrotorForwardingRule newForwardingRule)
        {
            // Rules that are null or have exactly an empty name are ignored; a whitespace-only
            // name still passes this check.
            if (newForwardingRule == null || newForwardingRule.DescriptiveName==string.Empty)
            {
                return;
            }

            PsrBindableBase.RunOnUiThread(() =>
            {
                ForwardingRules.Add(newForwardingRule);
                // The selection is replaced, so only the new rule stays selected.
                SelectedForwardingRules?.Clear();
                SelectedForwardingRules?.Add(newForwardingRule);
            });
        }

        private void OnForwardingRuleChanged(JalrotorForwardingRule changedForwardingRule)
        {
            if (changedForwardingRule == null || changedForwardingRule.DescriptiveName == string.Empty)
            {
                return;
            }

            // Matching is by Id and runs on the calling thread before the dispatch. Items are
            // updated in place, so existing references stay valid; the data-types list is shared
            // by reference with the incoming rule.
            var listItems = ForwardingRules.Where(fr => fr.Id == changedForwardingRule.Id).ToList();

            PsrBindableBase.RunOnUiThread(() =>
            {
                // The selection is cleared even when no item matches, and afterwards holds every
                // matched item.
                SelectedForwardingRules?.Clear();
                foreach (var listItem in listItems)
                {
                    listItem.DescriptiveName = changedForwardingRule.DescriptiveName;
                    listItem.NotifyTriggerMinimumEscalationLevel = changedForwardingRule.NotifyTriggerMinimumEscalationLevel;
                    listItem.NotifyTriggerDataTypes = changedForwardingRule.NotifyTriggerDataTypes;
                    listItem.NotifyTriggerReasons = changedForwardingRule.NotifyTriggerReasons;
                    SelectedForwardingRules?.Add(listItem);
                }
            });
        }
        private void OnForwardingRuleRemoved(JalrotorForwardingRule removedForwardingRule)
        {
            PsrBindableBase.RunOnUiThread(() =>
            {
                // IndexOf relies on the rule type's equality; when it finds nothing, the list is
                // left unchanged.
                var index = ForwardingRules.IndexOf(removedForwardingRule);
                if (index >= 0)
                {
                    PsrBindableBase.RunOnUiThread(() =>
                    {
                        ForwardingRules.RemoveAt(index);
                    });
                }
            });
        }

        public AddRangeObservableCollection<JalrotorForwardingRule> ForwardingRules { get; set; }

        private AddRangeObservableCollection<JalrotorForwardingRule> _selectedForwardingRules;

        public AddRangeObservableCollection<JalrotorForwardingRule> SelectedForwardingRules
        {
            get => _selectedForwardingRules;
            set
            {
                SetProperty(ref _selectedForwardingRules, value, nameof(SelectedForwardingRules));
            }
        }

        /// <summary>
        /// Removes selected ForwardingRules
        /// </summary>
        public void DeleteSelectedForwardingRules()
        {
            if (!SelectedForwardingRules.Any())
            {
                return;
            }

            // For each selected rule, the handler deletes it and a remove event follows, which
            // removes it from ForwardingRules through OnForwardingRuleRemoved. The behaviour
            // selectors give each item's id, name and progress text.
            this.RunMultiProgressTask(
                ForwardingRulesListViewResource.ForwardingRuleDelete,
                PsrAction.Delete, PsrActionType.ForwardingRule,
                SelectedForwardingRules,
                (f, prog) =>
                {
                    Session.ForwardingRulesHandler.DeleteForwardingRule(f);
                    CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, f);
                },
                new ProgressMultiTaskBehaviour<JalrotorForwardingRule>
                {
                    DataIdSelector = f => f.Id,
                    DataProgressInfoSelector = f => ForwardingRulesListViewResource.ForwardingRuleDeleteSingle,
                    DataNameSelector = f => f.DescriptiveName,
                    DataErrorTitleSelector = errors => ForwardingRulesListViewResource.ErrorDeleting
                });
        }

        /// <summary>
        /// Checks if exactly one ForwardingRule is selected
        /// </summary>
        public bool IsOneForwardingRuleSelected()
        {
            // Reads the backing field, so it throws if the selection was set to null.
            return _selectedForwardingRules.Count == 1;
        }
        
        /// <summary>
        /// Checks if at least one ForwardingRule is selected
        /// </summary>
        public bool IsForwardingRuleSelected()
        {
            return _selectedForwardingRules.Count != 0;
        }

        public IEnumerable<JalrotorForwardingRule> GetForwardingRuleList()
        {
            // Only returns the handler's list and does not fill ForwardingRules. It yields null
            // when there is no Session.
            return Session?.ForwardingRulesHandler.GetForwardingRuleList();
        }
    }
}
