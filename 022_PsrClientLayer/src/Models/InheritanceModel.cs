/*
 * Copies access rights onto a data object and, for a container, onto each of its items. When
 * RightTemplates is set, those templates drive the copy, optionally refined per item. When it is
 * null, hierarchy templates are fetched for the parent, type, target and template group. If a
 * template set is empty and a parent is given, the parent's own rights are copied instead,
 * depending on the user's organisation-unit inheritance option. Each run goes through RunInternal,
 * either synchronously or on a pool thread with a progress entry. Failures reach callers through
 * InheritanceErrorOccurred, except from StartInCurrentThread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AlleRo;
using WelroDex;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using AlleLio.Language;
using QuaveVia.PsrService;
using Task = System.Threading.Tasks.Task;

namespace PsrClientLayer.Models
{
    public class InheritanceModel : Base.PsrModelBase
    {
        /// <summary>
        /// The parent's rights are fetched once, on the first organisation-unit inheritance, with
        /// append removed. They are then reused for the root and every item.
        /// </summary>
        private List<JalrotorDataRight> _parentDataRight;
        private BindingObjects.ProgressBinding _progressBinding;
        /// <summary>
        /// Set only by StartWithProgress; Start clears it in Asp mode, and otherwise it stays
        /// false, so no progress entry is created.
        /// </summary>
        private bool _useProgress;

        /// <summary>
        /// Supplying templates selects list mode in RunInternal. ParentId and TemplateGroupId stay
        /// empty unless set later, so every item receives these same templates.
        /// </summary>
        public InheritanceModel(List<JalrotorDataRightTemplate> rightTemplates, JalrotorData data, Action<Guid> encryptAction = null)
        {
            RightTemplates = rightTemplates;
            Data = data;
            EncryptAction = encryptAction;
        }

        /// <summary>
        /// RightTemplates stays null here, which selects hierarchy mode.
        /// </summary>
        public InheritanceModel(Guid parentId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId,
            JalrotorData data, Action<Guid> encryptAction)
        {
            ParentId = parentId;
            DataType = dataType;
            TargetId = targetId;
            TemplateGroupId = templateGroupId;
            Data = data;
            EncryptAction = encryptAction;
        }
        /// <summary>
        /// Same as the previous constructor, but it passes the session id to the base model.
        /// </summary>
        public InheritanceModel(SessionId sessionId,Guid parentId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId,
            JalrotorData data, Action<Guid> encryptAction):base(sessionId)
        {
            ParentId = parentId;
            DataType = dataType;
            TargetId = targetId;
            TemplateGroupId = templateGroupId;
            Data = data;
            EncryptAction = encryptAction;
        }
        
        /// <summary>
        /// The root gets RightTemplates first. Items get per-item templates only when both parent
        /// and template group are set; otherwise they reuse RightTemplates.
        /// </summary>
        private void DoInheritanceList()
        {
            SaveRightsFromTemplate(Data, RightTemplates);
            var container = Data as JalrotorContainer;
            if (container?.Items == null)
                return;
            if (ParentId != Guid.Empty && TemplateGroupId != Guid.Empty)
            {
                foreach (var containerItem in container.Items)
                {
                    // An item with no base container item id is looked up with Guid.Empty.
                    var templates = GetDataRightTemplates(ParentId, JalrotorEntityObjectType.EntityObjectTypeContainerItem,
                            containerItem.BaseContainerItemId.GetValueOrDefault(), TemplateGroupId)
                        ?.ToList();
                    // A null result gives the item no rights. An empty list falls back to
                    // RightTemplates.
                    if (templates != null)
                        SaveRightsFromTemplate(containerItem,
                            templates.Any() ? templates : RightTemplates);
                }

                return;
            }

            foreach (var containerItem in container.Items)
                SaveRightsFromTemplate(containerItem, RightTemplates);
        }

        private void DoInheritance()
        {
            // The root and each item fetch their own hierarchy templates; items use the
            // container-item type and their base item id.
            var hierarchyTemplates = GetHierarchyDataRightTemplate(ParentId, DataType, TargetId, TemplateGroupId);
            SaveRightsFromTemplate(Data, hierarchyTemplates);
            var container = Data as JalrotorContainer;
            if (container?.Items == null)
                return;
            foreach (var containerItem in container.Items)
            {
                var itemHierarchyTemplates = GetHierarchyDataRightTemplate(ParentId, JalrotorEntityObjectType.EntityObjectTypeContainerItem,
                    containerItem.BaseContainerItemId.GetValueOrDefault(), TemplateGroupId);
                SaveRightsFromTemplate(containerItem, itemHierarchyTemplates);
            }
        }

        /// <summary>
        /// Runs after every added right, so the same id can be passed to EncryptAction several
        /// times. Only encrypted items and formular containers trigger it.
        /// </summary>
        private void CheckAndDoEncryptionAction(JalrotorData data)
        {
            if (EncryptAction == null)
                return;
            if (data is JalrotorContainerItem containerItem && containerItem.IsEncrypted())
                EncryptAction(containerItem.Id);
            if (data is JalrotorContainer rootContainer && rootContainer.ContainerType == JalrotorContainerType.ContainerFormular)
                EncryptAction(rootContainer.Id);
        }

        public void SaveRightsFromTemplate(JalrotorData data, IEnumerable<JalrotorDataRightTemplate> templates)
        {
            if (data == null)
                return;
            if (templates == null)
                return;
            // The templates are materialised once, but the loop changes the template objects
            // themselves, so callers holding them see the altered rights.
            var templateList = templates.ToList();
            if (templateList.Count > 0)
            {
                StartProgressIfNotStartedYet();
            }
            else if (ParentId != Guid.Empty)
            {
                OrganisationUnitInheritance(data);
            }
            foreach (var template in templateList)
            {
                // Rights for the current user are never written by inheritance.
                if (CheckLegitimateIdIsCurrentUser(template.LegitimateId))
                    continue;
                // Example: read, write and append on a non-group object leaves read and write.
                // Organisation unit groups keep append.
                if (!(data is JalrotorOrganisationUnitGroup))
                    template.Rights &= ~Rights.RightAppend;
                // A template without a legitimate is forced to read-only before it is added.
                if (template.LegitimateId == Guid.Empty)
                {
                    template.Rights = Rights.RightRead;
                }

                AddLegitimateDataRight(data.Id, template.LegitimateId, template.Rights);
                CheckAndDoEncryptionAction(data);
            }

            // Runs whenever data and templates are non-null, even if no right was added.
            RemoveCurrentOrganisationUnitFromRights(data.Id);
        }

        private void OrganisationUnitInheritance(JalrotorData data)
        {
            var inheritanceOption = GetOrganisationUnitInheritanceOption();

            // A missing option or mode None means no rights come from the parent.
            if (inheritanceOption == null ||
                inheritanceOption.ValueSelectedItem ==
                OptionListDefaults.OrganisationUnitInheritanceMode.OrganisationUnitInheritanceModeNone.ToString())
                return;
            // In group mode, nothing is inherited when the parent is the current user.
            if (inheritanceOption.ValueSelectedItem ==
                OptionListDefaults.OrganisationUnitInheritanceMode.OrganisationUnitInheritanceModeGroup.ToString() &&
                CheckParentIdIsCurrentUser(ParentId))
                return;
            StartProgressIfNotStartedYet();
            if (_parentDataRight == null)
            {
                _parentDataRight = GetLegitimateDataRights(ParentId).ToList();
                foreach (var jalrotorDataRight in _parentDataRight)
                {
                    jalrotorDataRight.Rights &= ~Rights.RightAppend;
                }
            }

            SaveRightsFromDataRights(data, _parentDataRight);
        }

        /// <summary>
        /// A null RightTemplates chooses hierarchy mode. OnFinished is skipped if either path
        /// throws.
        /// </summary>
        private void RunInternal()
        {
            if (RightTemplates == null)
                DoInheritance();
            else
                DoInheritanceList();
            OnFinished?.Invoke();
        }

        private void StartProgressIfNotStartedYet()
        {
            // A progress entry is created at most once per run, and only when progress is enabled.
            if (!_useProgress || _progressBinding != null)
                return;
            var progressName = string.Format(DataRightTemplateViewResource.InheritanceTaskName,
                Data?.DataName());
            // A null progress list or a null AddProgress result leaves the run without a progress
            // entry.
            _progressBinding = SingletonProgressList.Instance?.AddProgress(progressName);
            if (_progressBinding == null)
                return;
            _progressBinding.IsIndeterminate = true;
            _progressBinding.Info = progressName;
        }

        public Task StartWithProgress()
        {
            _useProgress = true;
            // Runs on a pool thread. Exceptions are turned into InheritanceErrorOccurred instead
            // of faulting the returned task.
            return Task.Run(() =>
            {
                var hasError = false;
                try
                {
                    RunInternal();
                }
                catch (Exception ex)
                {
                    hasError = true;
                    OnInheritanceErrorOccurred(ex);
                }
                finally
                {
                    // The progress entry is finished with the error flag and then cleared, so a
                    // later run creates a fresh one.
                    if (_progressBinding != null)
                        SingletonProgressList.Instance?.FinishProgress(_progressBinding,
                            PsrAction.RightInherit, PsrActionType.None, hasError);
                    _progressBinding = null;
                }
            });
        }

        [ExcludeFromCodeCoverage]
        public void Start()
        {
            // Asp applications run synchronously without progress. Other applications start a pool
            // task that is not awaited, so completion is signalled only by OnFinished or the error
            // event.
            if (CurrentSession.ApplicationType == ApplicationType.Asp)
            {
                _useProgress = false;
                try
                {
                    RunInternal();
                }
                catch (Exception ex)
                {
                    OnInheritanceErrorOccurred(ex);
                }
            }
            else
            {
                StartWithProgress();
            }
        }

        /// <summary>
        /// Exceptions propagate to the caller here, and no error event is raised.
        /// </summary>
        public void StartInCurrentThread()
        {
            RunInternal();
        }

        private void SaveRightsFromDataRights(JalrotorData data, IEnumerable<JalrotorDataRight> rights)
        {
            // Current-user and server-key legitimates are skipped when copying the parent's
            // rights.
            foreach (var jalrotorDataRight in rights)
            {
                if (CheckLegitimateIdIsCurrentUser(jalrotorDataRight.LegitimateId) ||
                    jalrotorDataRight.Legitimate is JalrotorServerKey)
                    continue;
                AddLegitimateDataRight(data.Id, jalrotorDataRight.LegitimateId, jalrotorDataRight.Rights);
                CheckAndDoEncryptionAction(data);
            }
        }

        /// <summary>
        /// These server calls are virtual, so a subclass can replace them.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public virtual bool CheckLegitimateIdIsCurrentUser(Guid legitimateId) => legitimateId == CurrentSession.User.Id;

        [ExcludeFromCodeCoverage]
        public virtual bool CheckParentIdIsCurrentUser(Guid parentId) => parentId == CurrentSession.User.Id;

        [ExcludeFromCodeCoverage]
        public virtual MtoOptionList GetOrganisationUnitInheritanceOption() =>
            Session.OptionHandler.GetOption("OrganisationUnitInheritance",
                CurrentSession.User) as MtoOptionList;

        [ExcludeFromCodeCoverage]
        public virtual List<JalrotorDataRight> GetLegitimateDataRights(Guid parentId) =>
            Session.RightHandler.GetLegitimateDataRights(ParentId).ToList();

        [ExcludeFromCodeCoverage]
        public virtual List<JalrotorDataRightTemplate> GetHierarchyDataRightTemplate(Guid parentId,
            JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId) =>
            Session.TemplateHandler.GetHierarchyDataRightTemplate(parentId, dataType,
                targetId, templateGroupId).ToList();

        [ExcludeFromCodeCoverage]
        public virtual List<JalrotorDataRightTemplate> GetDataRightTemplates(Guid parentId,
            JalrotorEntityObjectType entityObjectType, Guid targetId, Guid templateGroupId) =>
            Session.TemplateHandler.GetDataRightTemplates(parentId, entityObjectType, targetId,
                templateGroupId)?.ToList();

        [ExcludeFromCodeCoverage]
        public virtual void AddLegitimateDataRight(Guid dataId, Guid legitimateId, Rights rights) => Session.RightHandler.AddLegitimateDataRight(dataId, legitimateId,
            rights);
        [ExcludeFromCodeCoverage]
        public virtual void RemoveCurrentOrganisationUnitFromRights(Guid dataId) => Session.RightHandler.RemoveCurrentOrganisationUnitFromRights(dataId);

        public List<JalrotorDataRightTemplate> RightTemplates { get; set; }
        public Guid ParentId { get; set; }
        public JalrotorEntityObjectType? DataType { get; set; }
        public Guid TargetId { get; set; }
        public Guid TemplateGroupId { get; set; }
        public JalrotorData Data { get; set; }
        public System.Action OnFinished { get; set; }
        public Action<Guid> EncryptAction { get; set; }

        /// <summary>
        /// Raised with the exception and the Data being processed.
        /// </summary>
        public event EventHandler<InheritanceExceptionEventArgs> InheritanceErrorOccurred;

        public virtual void OnInheritanceErrorOccurred(Exception ex)
        {
            InheritanceErrorOccurred?.Invoke(this, new InheritanceExceptionEventArgs(ex, Data));
        }
    }
}
