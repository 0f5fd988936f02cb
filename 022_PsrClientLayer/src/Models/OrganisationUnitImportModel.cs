/*
 * Imports organisation-unit users and groups from mapped import rows and adds them to the server
 * as part of an import wizard. AssignData turns each row into an OrganisationUnitNode, and the
 * "DataType" column decides whether it becomes a user or a group. RunCsvImport checks the import
 * right and arranges the nodes into trees by id and parent id. It then walks each tree
 * depth-first, so within a tree a parent is added before its children. Each added unit replaces
 * the node's object, gets a parent data binding, and is announced on the UI thread. It is also
 * gathered in _importedData, which is handed to SaveRightTemplates once all trees are done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using PsrClientLayer.Base;
using AlleLio;
using JalrotorExceptionLib;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Supplies the base import wizard with the column names, the row parsing and the import run
    /// for organisation units. ParentOrganisationUnitId holds the target unit under which every
    /// root node of the imported trees is placed.
    /// </summary>
    public class OrganisationUnitImportModel : ImportWizardModelBase<OrganisationUnitNode>
    {
        private readonly List<DataBindingMapping> _dataBindingMappings = new List<DataBindingMapping>();
        /// <summary>
        /// Holds the server-returned units added during one RunCsvImport call. It is cleared at the
        /// start of each run, so right templates are saved only for that run's units.
        /// </summary>
        private List<JalrotorData> _importedData = new List<JalrotorData>();
        private Guid _parentOrganisationUnitId;
        private bool _userCanAddTag;
        /// <summary>
        /// Captured once in the constructor and passed to every OrganisationUnitNode that
        /// AssignData creates.
        /// </summary>
        private readonly bool _isWpfClient;

        public OrganisationUnitImportModel()
        {
            _isWpfClient = CurrentSession.ApplicationType == ApplicationType.Wpf;
        }

        #region methods

        public override string ImportTaskName
        {
            get { return DynamicImportWizardViewResource.OrganisationUnitImportTaskName; }
        }
        /// <summary>
        /// Returns true. The value later set through ParentOrganisationUnitId becomes the parent of
        /// every root node in RecurseImportOu.
        /// </summary>
        public override bool ConfigureParentOrganisationUnitId
        {
            get { return true; }
        }
        public override bool UseDataRightTemplates
        {
            get { return true; }
        }
        public override Guid ParentOrganisationUnitId
        {
            get { return _parentOrganisationUnitId; }
            set { SetProperty(ref _parentOrganisationUnitId, value); }
        }
        /// <summary>
        /// Stays false until Initialize has loaded the tag option, and also stays false if that
        /// load fails.
        /// </summary>
        public override bool UserCanAddTag
        {
            get { return _userCanAddTag; }
        }

        /// <summary>
        /// The method is async void, so callers can neither await it nor catch its exceptions. Any
        /// failure of the option lookup is therefore caught here and only traced.
        /// </summary>
        public override async void Initialize()
        {
            try
            {
                // When Session is null the null-conditional chain yields null, and the coalesce
                // turns that into false.
                var userCanAddTag = await LoadAsync(() => Session?.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, false, false) ?? false);
                _userCanAddTag = userCanAddTag;

                // The field is written directly rather than through SetProperty, so the change has
                // to be announced explicitly for bindings to refresh.
                OnPropertyChanged(nameof(UserCanAddTag));
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", ex, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
            }
        }

        /// <summary>
        /// One import file can carry users and groups together, so user fields and GroupName share
        /// one column list. "DataType" picks the kind per row, and Id plus ParentOrganisationUnitId
        /// let rows refer to each other when BuildTree links them.
        /// </summary>
        protected override string[] GetImportPropertyNames()
        {
            return new[]
                   {
                       nameof(JalrotorOrganisationUnitUser.FirstName),
                       nameof(JalrotorOrganisationUnitUser.LastName),
                       nameof(JalrotorOrganisationUnitUser.UserName),
                       nameof(JalrotorOrganisationUnitUser.Initials),
                       nameof(JalrotorOrganisationUnitUser.Language),
                       nameof(JalrotorOrganisationUnitUser.Office),
                       nameof(JalrotorOrganisationUnitUser.Phone),
                       nameof(JalrotorOrganisationUnitUser.Mobilephone),
                       nameof(JalrotorOrganisationUnitUser.Mail),
                       nameof(JalrotorOrganisationUnitUser.ZipCode),
                       nameof(JalrotorOrganisationUnitUser.Street),
                       nameof(JalrotorOrganisationUnitUser.Place),
                       nameof(JalrotorOrganisationUnitUser.Province),
                       nameof(JalrotorOrganisationUnitUser.Country),
                       nameof(JalrotorOrganisationUnitGroup.GroupName),
                       nameof(JalrotorOrganisationUnitUser.Description),
                       nameof(JalrotorOrganisationUnitUser.Color),
                       nameof(JalrotorOrganisationUnitUser.ActiveDirectoryObjektId),
                       nameof(JalrotorOrganisationUnitUser.ActiveDirectorySync),
                       nameof(JalrotorOrganisationUnitUser.TimeStamp),
                       nameof(JalrotorOrganisationUnitUser.ValidTimeStamp),
                       "DataType",
                       nameof(JalrotorOrganisationUnit.Id),
                       nameof(OrganisationUnitNode.ParentOrganisationUnitId)
                   };
        }

        /// <summary>
        /// Turns one mapped row into a node. A null row gives null, and a row whose DataType is
        /// neither user nor group ends in the exception below.
        /// </summary>
        protected override OrganisationUnitNode AssignData(IDictionary<string, string> dataItem)
        {
            if (dataItem == null) { return null; }

            // The enum's default value is passed as the fallback for GetObjectTypeValue.
            var dataType = dataItem.ParseAttributeValue("DataType",
                s => GetObjectTypeValue(s, default(JalrotorEntityObjectType)));

            switch (dataType)
            {
                case JalrotorEntityObjectType.EntityObjectTypeUser:
                {
                    // Text columns go through the identity parser s => s. Id is parsed as a Guid
                    // so it can match other rows' ParentOrganisationUnitId values.
                    var organisationUnitUser = new JalrotorOrganisationUnitUser
                                               {
                                                   Id = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Id), GetGuidValue),
                                                   FirstName = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.FirstName), s => s),
                                                   LastName = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.LastName), s => s),
                                                   UserName = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.UserName), s => s),
                                                   Initials = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Initials), s => s),
                                                   Language = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Language), s => s),
                                                   Office = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Office), s => s),
                                                   Phone = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Phone), s => s),
                                                   Mobilephone = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Mobilephone), s => s),
                                                   Mail = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Mail), s => s),
                                                   ZipCode = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.ZipCode), s => s),
                                                   Street = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Street), s => s),
                                                   Place = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Place), s => s),
                                                   Province = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Province), s => s),
                                                   Country = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Country), s => s),
                                                   Description = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Description), s => s)
                                               };

                    var lastLogin = organisationUnitUser.LastLogin;
                    if (lastLogin != null && lastLogin < DateTime.FromFileTime(0))
                    {
                        organisationUnitUser.LastLogin = DateTime.Now;
                    }

                    // Colour, directory-sync and timestamp columns are shared by both kinds and
                    // are parsed by the same helper.
                    SetOrganisationUnitProperties(dataItem, organisationUnitUser);
                    // The parent id read from the row is used only to build the tree;
                    // RecurseImportOu overwrites it before the unit is added.
                    return new OrganisationUnitNode(organisationUnitUser, _isWpfClient)
                           {
                               ParentOrganisationUnitId = dataItem.ParseAttributeValue(nameof(OrganisationUnitNode.ParentOrganisationUnitId), GetGuidValue)
                           };
                }
                case JalrotorEntityObjectType.EntityObjectTypeGroup:
                {
                    var organisationUnitGroup = new JalrotorOrganisationUnitGroup
                                                {
                                                    Id = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Id), GetGuidValue),
                                                    GroupName = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitGroup.GroupName), s => s),
                                                    Description = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnitUser.Description), s => s)
                                                };

                    SetOrganisationUnitProperties(dataItem, organisationUnitGroup);
                    return new OrganisationUnitNode(organisationUnitGroup, _isWpfClient)
                           {
                               ParentOrganisationUnitId = dataItem.ParseAttributeValue(nameof(OrganisationUnitNode.ParentOrganisationUnitId), GetGuidValue)
                           };
                }
            }

            // Reached for any DataType that neither case above handles.
            throw new JalrotorException("OrganisationUnitImportModel->AssignData The dataType is unknown!", JalrotorExceptionCode.PSRFilterWizardUnknownDataTypeBase);
        }

        /// <summary>
        /// Publishes an AddEvent
        /// </summary>
        private void PublishAddEventGeneric<T>(T genericObject)
        {
            // When the session has no aggregators, the null-conditional call publishes nothing.
            CurrentSession.Aggregators?.PublishAddEvent(SessionId, genericObject);
        }

        /// <summary>
        ///     Erstellt den Baum.<br />
        /// </summary>
        /// <param name="items">An die Methode zu übergebene Liste der Organisationseinheiten.</param>
        private List<Node<OrganisationUnitNode>> BuildTree(IList<OrganisationUnitNode> items)
        {
            // Links the items by OrganisationUnit.Id and ParentOrganisationUnitId and returns only
            // the root nodes. RecurseImportOu treats any node without a Parent as a root.
            var roots = Node<OrganisationUnitNode>.CreateTree(items, x => x.OrganisationUnit.Id, x => (Guid?)x.ParentOrganisationUnitId);
            return roots.ToList();
        }

        /// <summary>
        /// Walks one tree in pre-order and sets each node's parent id just before the node is
        /// imported. A node is added before its children, so ImportOu has already replaced the
        /// parent's OrganisationUnit with the server's copy when a child reads it. For example, a
        /// group with file id G1 that the server returns with id G2 makes its children point to G2,
        /// not G1.
        /// </summary>
        private void RecurseImportOu(ProgressTask task, Node<OrganisationUnitNode> node)
        {
            var ou = node.Value;

            if (node.Parent == null)
            {
                // Root OUs get the selected parent
                ou.ParentOrganisationUnitId = ParentOrganisationUnitId;
            }
            else
            {
                // Reads the id of the unit now stored on the parent node. After a successful
                // ImportOu of the parent, that is the server-returned unit.
                ou.ParentOrganisationUnitId = node.Parent.Value.OrganisationUnit.Id;
            }

            // Must run before the loop, since the children take their parent id from this node's
            // updated unit.
            ImportOu(task, ou);

            foreach (var childNode in node)
            {
                RecurseImportOu(task, childNode);
            }
        }

        /// <summary>
        /// Adds one node's unit under its parent, records a data binding to that parent and
        /// publishes both. Failures are written to the task's error list unless the task asks for a
        /// rethrow, so one bad row does not stop the other rows.
        /// </summary>
        private void ImportOu(ProgressTask task, OrganisationUnitNode node)
        {
            JalrotorDataBinding parentDataBinding;
            try
            {
                // ParentOrganisationUnitId und ParentOrganizationUnit
                var realParentOrganisationUnitId = node.ParentOrganisationUnitId;
                // The parent is looked up as a group. The result is used only as ParentData in the
                // binding built further down.
                JalrotorOrganisationUnit realParentOrganisationUnit = Session?.OrganisationUnitHandler.GetOrganisationUnit(realParentOrganisationUnitId,
                    JalrotorEntityObjectType.EntityObjectTypeGroup);
                // Checked after the parent lookup and before anything is added for this node.
                task.CheckIfCancelRequested();

                switch (node.OrganisationUnit)
                {
                    case JalrotorOrganisationUnitUser organisationUnitUser:
                        task.SetProgressInfo(String.Format(DynamicImportWizardViewResource.ProgressImportUser, organisationUnitUser.ExtendedDataName()), true);

                        SetDataTags(organisationUnitUser);

                        // Die ID wird beim Hinzufügen vom Server vergeben.
                        var tempOuUserId = organisationUnitUser.Id;
                        // tempOuUserId keeps the row's own id while the add is called with
                        // Guid.Empty.
                        organisationUnitUser.Id = Guid.Empty;

                        var addedOuUser = Session?.OrganisationUnitHandler.AddUserSetPasswordAndSendMail(organisationUnitUser, realParentOrganisationUnitId);

                        // Id zurücksetzen
                        organisationUnitUser.Id = tempOuUserId;

                        // A null result is turned into an exception, which the catch below records
                        // as an error for this node.
                        node.OrganisationUnit = addedOuUser ?? throw new JalrotorException("Adding user '" + organisationUnitUser.UserName + "' failed!");
                        break;

                    // Unlike users, the group is sent with its id from the row left unchanged.
                    case JalrotorOrganisationUnitGroup organisationUnitGroup:
                        task.SetProgressInfo(String.Format(DynamicImportWizardViewResource.ProgressImportGroup, organisationUnitGroup.ExtendedDataName()), true);

                        SetDataTags(organisationUnitGroup);

                        var addedOuGroup = Session?.OrganisationUnitHandler.AddOrganisationUnitGroup(organisationUnitGroup, realParentOrganisationUnitId);

                        node.OrganisationUnit = addedOuGroup ?? throw new JalrotorException("Adding group '" + organisationUnitGroup.GroupName + "' failed!");
                        break;

                    // Any other unit type is recorded as an error, and the node's unit is left as
                    // it was.
                    default:
                        task.AddError("OrganisationUnitImportModel->RunCsvImport->The dataType is unknown!",
                                      node.OrganisationUnit.ExtendedDataName(),
                                      node.OrganisationUnit.Id);

                        break;
                }

                // Leaves without a binding, event or record when the node holds no unit.
                if (node.OrganisationUnit == null)
                {
                    return;
                }

                // Datenbindung erzeugen
                parentDataBinding = null;
                // Guid.Empty means there is no parent to bind to, for example a root node when no
                // target parent was chosen. Then only the unit itself is published.
                if (realParentOrganisationUnitId != Guid.Empty)
                {
                    parentDataBinding = new JalrotorDataBinding()
                                        {
                                            DataId = node.OrganisationUnit.Id,
                                            Data = node.OrganisationUnit,
                                            DataType = node.OrganisationUnit.DataType(),
                                            ParentDataId = node.ParentOrganisationUnitId,
                                            ParentDataType = JalrotorEntityObjectType.EntityObjectTypeGroup,
                                            ParentData = realParentOrganisationUnit
                                        };
                }

                // Both events are raised inside one UI-thread call, the unit first and then its
                // binding, so listeners see the unit before its link to the parent.
                PsrBindableBase.RunOnUiThread(() =>
                {
                    PublishAddEventGeneric(node.OrganisationUnit);
                    if (parentDataBinding != null)
                    {
                        PublishAddEventGeneric(parentDataBinding);
                    }
                });

                // Only reached after the add succeeded, so _importedData holds the units the
                // server returned and not the parsed rows.
                _importedData.Add(node.OrganisationUnit);
            }
            catch (Exception exception)
            {
                // If the task says the exception must propagate, it is rethrown and ends the whole
                // import. Otherwise it is logged against this node, and RecurseImportOu goes on to
                // the node's children.
                if (task.RethrowException(exception)) { throw; }
                task.AddError(ExceptionHelper.GetExceptionText(exception), node.OrganisationUnit.ExtendedDataName(), node.OrganisationUnit.Id);
            }
        }

        /// <summary>
        /// Entry point of the import run. It needs a non-empty item list, and it fills
        /// _importedData before the right templates are saved.
        /// </summary>
        protected override void RunCsvImport(ProgressTask task, IList<OrganisationUnitNode> items)
        {
            // Without the import right the run stops here, before any unit is sent to the server.
            if (!Session.OptionHandler.GetBoolOption("UserRightOptionImport", false, true, false))
            {
                throw new JalrotorException("No right to import!", JalrotorExceptionCode.UserHasNoRightToImport);
            }

            // A null or empty list is an error rather than a no-op.
            if (items == null || items.Count == 0)
            {
                throw new JalrotorException("RunCsvImport - No items", JalrotorExceptionCode.InvalidOrMissingObject);
            }

            // Clears the previous run's results, so SaveRightTemplates sees only this run's units.
            _importedData.Clear();

            // Cache OU for later use
            Session?.OrganisationUnitHandler.GetCachedOrganisationUnit(ParentOrganisationUnitId, null);

            // Each root tree is imported in full, depth-first, before the next root starts.
            var trees = BuildTree(items);
            foreach (var tree in trees)
            {
                RecurseImportOu(task, tree);
            }

            // Right templates are saved only when at least one unit was added. If every add
            // failed, nothing is passed on.
            if (_importedData.Count > 0)
            {
                SaveRightTemplates(task, _importedData);
            }
        }

        private JalrotorOrganisationUnit GetParentOrganisationUnit(Guid selectedParentOuId, Guid nodeParentOuId)
        {
            JalrotorOrganisationUnit parentOrganisationUnit;
            parentOrganisationUnit = Session?.OrganisationUnitHandler.GetCachedOrganisationUnit(nodeParentOuId, null);
            if (parentOrganisationUnit == null)
            {
                parentOrganisationUnit = Session?.OrganisationUnitHandler.GetOrganisationUnit(nodeParentOuId, JalrotorEntityObjectType.EntityObjectTypeGroup);
                if (parentOrganisationUnit != null)
                {
                    SingletonOrganisationUnitNodesList.GetInstance(SessionId).AddOrganisationUnitToList(parentOrganisationUnit);
                }
            }

            if (parentOrganisationUnit != null && !(parentOrganisationUnit is JalrotorOrganisationUnitUser))
            {
                return parentOrganisationUnit;
            }

            parentOrganisationUnit = Session?.OrganisationUnitHandler.GetCachedOrganisationUnit(selectedParentOuId, null);
            return parentOrganisationUnit;
        }

        /// <summary>
        /// Fills the columns shared by users and groups. Color falls back to 0 and
        /// ActiveDirectorySync to false, while the directory id and ValidTimeStamp use nullable
        /// parsers.
        /// </summary>
        private void SetOrganisationUnitProperties(IDictionary<string, string> dataItem, JalrotorOrganisationUnit organisationUnit)
        {
            organisationUnit.Color = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnit.Color), s => GetIntValue(s, 0));
            organisationUnit.ActiveDirectoryObjektId = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnit.ActiveDirectoryObjektId), GetNullableGuidValue);
            organisationUnit.ActiveDirectorySync = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnit.ActiveDirectorySync), s => GetBoolValue(s, false));
            organisationUnit.TimeStamp = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnit.TimeStamp), GetDateTimeValue);
            organisationUnit.ValidTimeStamp = dataItem.ParseAttributeValue(nameof(JalrotorOrganisationUnit.ValidTimeStamp), GetNullableDateTimeValue);
        }

        #endregion methods

        private class DataBindingMapping
        {
            public Guid? OldId { get; set; }
            public Guid? OldParentId { get; set; }
            public Guid NewId { get; set; }
            public JalrotorData NewJalrotorData { get; set; }
            public Guid? NewParentId { get; set; }
        }
    }
}
