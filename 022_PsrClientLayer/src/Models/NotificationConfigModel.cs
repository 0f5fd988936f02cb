/*
 * Loads, summarizes and saves notification trigger settings for one or more data items at once.
 * The constructor takes the session's trigger handler and connection. LoadTriggers asks the
 * handler for every item's trigger configs, fills the bound collection with the first item's rows,
 * then rewrites each row's state and text to say how many items have it set. Edits land on those
 * rows through CheckValues, SelectAll and UnselectAll. SaveTriggers then writes each changed row
 * to every item in a progress task and recomputes that item's HasTrigger flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using PsrClientLayer.Base;
using AlleLio.Language;
using PsrLicenseLib;

namespace PsrClientLayer.Models
{


    public class NotificationConfigModel : PsrModelBase
    {
        #region Properties

        /// <summary>
        /// Items the settings apply to, never null after construction; LoadTriggers needs at least
        /// one, since it indexes the first item's list.
        /// </summary>
        public List<JalrotorData> Datas { get; }

        /// <summary>
        /// Rows shown for all items; their Reason and TriggerObjectType serve as the key to find
        /// the matching row in each other item's list.
        /// </summary>
        public AddRangeObservableCollection<NotifyTriggerBinding> NotifyTriggerBindings { get; }

       

        /// <summary>
        /// CheckValues reads this without a null check, so it must be set before that call.
        /// </summary>
        public NotifyTriggerBinding SelectedNotifyTrigger { get; set; }

        /// <summary>
        /// One list per entry in Datas, in the same order; rebuilt by every LoadTriggers call and
        /// read by UpdateTriggersText for its counts.
        /// </summary>
        private List<List<NotifyTriggerBinding>> _dataTriggers;

        private readonly TriggerHandler _triggerHandler;

        private readonly Connection _connection;
        /// <summary>
        /// Raised only by CheckValues when a value actually differs; nothing in this class lowers
        /// it again.
        /// </summary>
        public bool OptionChanged { get; set; } = false;

        #endregion Properties


        #region ConstructorsAndDestructors

        /// <summary>
        /// Handler and connection come from the same session lookup; a null list throws only after
        /// that lookup has run.
        /// </summary>
        public NotificationConfigModel(SessionId sessionId, List<JalrotorData> datas) : base()
        {
            _triggerHandler = HandlerManager.GetSession(sessionId).TriggerHandler;

            _connection = HandlerManager.GetSession(sessionId).Connection;
            if (datas == null)
            {
                throw new ArgumentNullException(nameof(datas), "NotificationConfigModel: Data must not be NULL!");
            }
            Datas = datas;
            NotifyTriggerBindings = new AddRangeObservableCollection<NotifyTriggerBinding>();
        }

        #endregion ConstructorsAndDestructors
        #region Methods

      

        /// <summary>
        /// Clear precedes AddRange so reloading does not duplicate rows, and UpdateTriggersText
        /// must run last because it overwrites the loaded IsTriggerSet of each row with the
        /// summary.
        /// </summary>
        public void LoadTriggers()
        {
            _dataTriggers = GetDataTriggers();

            NotifyTriggerBindings.Clear();

            NotifyTriggerBindings.AddRange(_dataTriggers[0]);

            UpdateTriggersText();
        }

        /// <summary>
        /// Main-object rows come first, then sub-object rows for groups and users. Traced through
        /// LoadNotifyTriggerBinding, a group with write right yields 3 main rows plus 4 group, 5
        /// user, 5 password and 5 form rows, 22 in all, or 26 with document rows.
        /// </summary>
        private List<NotifyTriggerBinding> GetDataTriggersForData(JalrotorData data)
        {
            List<NotifyTriggerBinding> dataTriggers = new List<NotifyTriggerBinding>();


            dataTriggers.AddRange(LoadNotifyTriggerBinding(data.Id, data.DataType()));
            if (data.DataType() == JalrotorEntityObjectType.EntityObjectTypeGroup || data.DataType() == JalrotorEntityObjectType.EntityObjectTypeUser
                )
            {
                bool hasOuRightToTriggerSubObjects = true;
                if (data.DataType() == JalrotorEntityObjectType.EntityObjectTypeGroup
                    )
                {
                    // Only groups check the write right; for users the flag stays true and
                    // sub-object rows are always added.
                    hasOuRightToTriggerSubObjects = Session.RightHandler.HasCurrentUserRightTo(data.Id, Rights.RightWrite);
                }

                if (hasOuRightToTriggerSubObjects)
                {
                    // Passing false makes each query filter by object type, adds the TriggerNew
                    // reason and stamps rows with that type instead of Unknown.
                    dataTriggers.AddRange(LoadNotifyTriggerBinding(data.Id, JalrotorEntityObjectType.EntityObjectTypeGroup, false));
                    dataTriggers.AddRange(LoadNotifyTriggerBinding(data.Id, JalrotorEntityObjectType.EntityObjectTypeUser, false));
                    dataTriggers.AddRange(LoadNotifyTriggerBinding(data.Id, JalrotorEntityObjectType.EntityObjectTypePassword, false));
                    dataTriggers.AddRange(LoadNotifyTriggerBinding(data.Id, JalrotorEntityObjectType.EntityObjectTypeFormular, false));

                    // Document rows are added only when the connection reports the Rac module.
                    if (_connection.HasModule(Modules.Rac))
                    {
                        dataTriggers.AddRange(LoadNotifyTriggerBinding(data.Id, JalrotorEntityObjectType.EntityObjectTypeDocument, false));
                    }
                    
                };

                
            }

          

           
            return dataTriggers;
        }

        /// <summary>
        /// The result keeps the order of Datas, so index 0 belongs to the first item and supplies
        /// the shown rows.
        /// </summary>
        private List<List<NotifyTriggerBinding>> GetDataTriggers()
        {
            List<List<NotifyTriggerBinding>> dataTriggers = new List<List<NotifyTriggerBinding>>();

            foreach (var data in Datas)
            {
                List<NotifyTriggerBinding> dataTrigger = GetDataTriggersForData(data);


                dataTriggers.Add(dataTrigger);
            }


            return dataTriggers;
        }

        /// <summary>
        /// Example: with three items and a row set on two of them, the count is 2, so IsTriggerSet
        /// becomes null and the text is PartialActivated formatted with 2 and 3; a count of 3 gives
        /// Activated and 0 gives Deactivated.
        /// </summary>
        private void UpdateTriggersText()
        {

            foreach (var trigger in NotifyTriggerBindings)
            {
                //check how many data has this trigger activated
                int triggerSetCount =
                    (from dataTriggers in _dataTriggers
                     let matchingDataTrigger = dataTriggers.FirstOrDefault(dt => dt.Reason == trigger.Reason && dt.TriggerObjectType == trigger.TriggerObjectType)
                     where matchingDataTrigger != null
                     where matchingDataTrigger.IsTriggerSetValue
                     select dataTriggers).Count();

                bool allDataTriggerSet = triggerSetCount == _dataTriggers.Count;
                bool noDataTriggerSet = triggerSetCount == 0;
                // An item with no matching row counts as agreeing, because All over an empty
                // sequence is true.
                bool allTriggerTypesAreEqual = _dataTriggers.Count(dt => dt.Where(t => t.Reason == trigger.Reason && t.TriggerObjectType == trigger.TriggerObjectType).All(a => a.TriggerType == trigger.TriggerType)) == _dataTriggers.Count;

                if (allDataTriggerSet)
                {
                    trigger.IsTriggerSet = true;
                    // The change flag is cleared after every summary assignment, so SaveTriggers,
                    // which writes only flagged rows, does not treat loaded state as an edit.
                    trigger.IsTriggerSetChanged = false;
                    trigger.IsTriggerSetDisplayText = NotifyTriggerConfigViewResource.Activated;
                }
                else if (noDataTriggerSet)
                {
                    trigger.IsTriggerSet = false;
                    trigger.IsTriggerSetChanged = false;
                    trigger.IsTriggerSetDisplayText = NotifyTriggerConfigViewResource.Deactivated;
                }
                else
                {
                    trigger.IsTriggerSet = null;
                    trigger.IsTriggerSetChanged = false;
                    trigger.IsTriggerSetDisplayText = string.Format(NotifyTriggerConfigViewResource.PartialActivated, triggerSetCount, _dataTriggers.Count);
                }

                // Only disagreement sets the type text; otherwise the row keeps whatever type text
                // it already had.
                if (!allTriggerTypesAreEqual)
                {
                    trigger.TriggerTypeDisplayText = NotifyTriggerConfigViewResource.DifferentTypes;
                }
            }
        }

        /// <summary>
        /// Builds one row for every reason allowed for the object type, set or not: a row counts as
        /// set when a stored config with that reason exists, and its type falls back to MmcOnly
        /// when none does.
        /// </summary>
        private List<NotifyTriggerBinding> LoadNotifyTriggerBinding(Guid dataId, JalrotorEntityObjectType notifyObjectType, bool isMainObject = true)
        {
            List<NotifyTriggerBinding> notifyTriggerBindings = new List<NotifyTriggerBinding>();


            // Main objects fetch all configs for the id; sub-objects fetch only those for the
            // given object type.
            List<JalrotorNotifyTriggerConfig> triggerConfigList = isMainObject ? _triggerHandler.GetTriggerConfigList(dataId).ToList() : _triggerHandler.GetTriggerConfigList(dataId, notifyObjectType).ToList();

            bool isUo = notifyObjectType == JalrotorEntityObjectType.EntityObjectTypeUser;

            

            // This flag is also true for users, so the next check excludes both; the user branch
            // below adds RightChange back, leaving groups as the only type without it.
            bool isGroup = notifyObjectType == JalrotorEntityObjectType.EntityObjectTypeGroup || notifyObjectType == JalrotorEntityObjectType.EntityObjectTypeUser;

            bool isCmDbEntry = notifyObjectType == JalrotorEntityObjectType.EntityObjectTypeDocument;

            //set triggertyp for all trigger
            JalrotorEntityObjectType notifyTriggerObjectType = isMainObject ? JalrotorEntityObjectType.EntityObjectTypeUnknown : notifyObjectType;

            //check witch trigger are possible for this data
            List<NotifyTriggerReasons> notifyTriggerReasons = new List<NotifyTriggerReasons>();


            if (!isMainObject)
            {
                notifyTriggerReasons.Add(NotifyTriggerReasons.TriggerNew);
            } 
            notifyTriggerReasons.Add(NotifyTriggerReasons.MoveDataManual);
            notifyTriggerReasons.Add(NotifyTriggerReasons.TriggerEdit);

            if (!isCmDbEntry)
            {
                notifyTriggerReasons.Add(NotifyTriggerReasons.TriggerDelete);
            }
            if (!isGroup && !isUo)
            {
                notifyTriggerReasons.Add(NotifyTriggerReasons.TriggerRightChange);
            }

            if (isUo)
            {
                notifyTriggerReasons.Add(NotifyTriggerReasons.TriggerRightChange);
            }

            foreach (NotifyTriggerReasons reason in notifyTriggerReasons)
            {
                JalrotorNotifyTriggerConfig matchingDataTrigger = triggerConfigList.FirstOrDefault(t => t.NotifyTriggerReason == reason);
                bool isTriggerSet = matchingDataTrigger != null;

                JalrotorNotifyTriggerType triggerType = matchingDataTrigger?.TriggerType ?? JalrotorNotifyTriggerType.MmcOnly;


                // The display name is looked up in the resource class by the reason's enum name.
                NotifyTriggerBinding notifyTriggerBinding = new NotifyTriggerBinding(reason, LanguageHelper.GetStringResourceByName(reason.ToString(), typeof(NotifyTriggerConfigViewResource)),
                    isTriggerSet, triggerType, notifyTriggerObjectType, matchingDataTrigger);

                notifyTriggerBindings.Add(notifyTriggerBinding);
            }

            return notifyTriggerBindings;
        }

        /// <summary>
        /// For each item, only rows with a changed state, type or filter are written. IsTriggerSet
        /// true stores the config; false or the partial null removes it.
        /// </summary>
        public void SaveTriggers()
        {
            if (NotifyTriggerBindings == null)
            {
                return;
            }
            RunMultiProgressTask
                (
                    NotifyTriggerConfigViewResource.SaveTaskName,
                    PsrAction.Edit,
                    PsrActionType.Notification,
                    Datas,
                    (data, handle) =>
                {
                    
                    foreach (NotifyTriggerBinding trigger in NotifyTriggerBindings.Where(ntb => ntb.IsTriggerSetChanged || ntb.IsTriggerTypeChanged || ntb.IsTriggerFilterChanged))
                    {
                        if (trigger.IsTriggerSet == true)
                        {
                            // Allow and deny filter objects are sent as one list, allow entries
                            // first.
                            var configFilterObject = trigger.ConfigFilterObjectsAllow.Select(n => n.ConfigFilterObject).Concat(trigger.ConfigFilterObjectsDeny.Select(n => n.ConfigFilterObject)).ToList();

                            if (trigger.TriggerObjectType == JalrotorEntityObjectType.EntityObjectTypeUnknown)
                            {
                                _triggerHandler.SetNotifyDataTriggerConfig(trigger.Reason, data.Id, trigger.TriggerType, trigger.CheckRights, configFilterObject);
                            }
                            else
                            {
                                _triggerHandler.SetNotifyOuTriggerConfig(trigger.Reason, data.Id, trigger.TriggerObjectType, trigger.TriggerType, trigger.CheckRights, configFilterObject);
                            }
                        }
                        else
                        {
                            if (trigger.TriggerObjectType == JalrotorEntityObjectType.EntityObjectTypeUnknown)
                            {
                                _triggerHandler.RemoveNotifyDataTriggerConfig(trigger.Reason, data.Id);
                            }
                            else
                            {
                                _triggerHandler.RemoveNotifyOuTriggerConfig(trigger.Reason, data.Id, trigger.TriggerObjectType);
                            }
                        }
                    }

                    // Re-reads this item's triggers after the writes so HasTrigger reflects the
                    // stored state rather than the edited rows.
                    var configs = GetDataTriggersForData(data);
                    
                    data.HasTrigger = configs.Any(x => x.IsTriggerSet == true);
                },
                    new ProgressMultiTaskBehaviour<JalrotorData>
                    {
                        ProgressInfoFormatString = NotifyTriggerConfigViewResource.SaveTaskProgressInfo,
                        DataProgressInfoSelector = data => data.DataName(),
                        DataIdSelector = data => data.Id,
                        DataNameSelector = data => data.DataName(),
                    }
                    );
        }

        /// <summary>
        /// Changes only the rows in memory; nothing is stored until SaveTriggers, and CheckRights
        /// is left untouched.
        /// </summary>
        public void SelectAll()
        {
            foreach (NotifyTriggerBinding trigger in NotifyTriggerBindings)
            {
                trigger.IsTriggerSet = true;
            }
        }

        /// <summary>
        /// Unlike SelectAll, this also clears CheckRights on every row.
        /// </summary>
        public void UnselectAll()
        {
            foreach (NotifyTriggerBinding trigger in NotifyTriggerBindings)
            {
                trigger.IsTriggerSet = false;
                trigger.CheckRights = false;
            }
        }

        /// <summary>
        /// Copies the row's IsTriggerSetValue into IsTriggerSet and applies the given type, setting
        /// OptionChanged only when either differs.
        /// </summary>
        public void CheckValues(JalrotorNotifyTriggerType notifyTriggerType)
        {
            if (SelectedNotifyTrigger.IsTriggerSetValue != SelectedNotifyTrigger.IsTriggerSet)
            {
                SelectedNotifyTrigger.IsTriggerSet = SelectedNotifyTrigger.IsTriggerSetValue;
                OptionChanged = true;
            }

            if (SelectedNotifyTrigger.TriggerType != notifyTriggerType)
            {
                SelectedNotifyTrigger.TriggerType = notifyTriggerType;
                OptionChanged = true;
            }
        }

        #endregion Methods
    }
}
