/*
 * Builds the flat node list that an organisation unit tree binds to, taking nodes from the
 * session's shared node list and filtering them by the requested tree node type. Each load
 * rebuilds the list in a fixed order: an empty placeholder node, an optional synthetic root, an
 * optional current-user entry, then the filtered nodes. The selection is captured by organisation
 * unit id before the rebuild and restored afterwards against the new list's node objects. If
 * nothing can be restored, it falls back to the first node without a parent.
 */
using AlleRo;
using TelneNia.Base;
using TelneNia.BindingObjects;
using TelneNia.Enums;
using TelneNia.Handler;
using TelneNia.Singletons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace TelneNia.Model
{
    public class OrganisationUnitTreeListModel : PsrModelBase
    {
        #region Constructor

        public OrganisationUnitTreeListModel(OmSessionId sessionId) : base(sessionId)
        {
            // The node source is taken from the per-session singleton once, but its
            // OrganisationUnitNodes are read again on every load.
            _organisationUnitNodesList = SingletonOrganisationUnitNodesList.GetInstance(SessionId);
            OrganisationUnitNodes = new AddRangeObservableCollection<OrganisationUnitNode>();
            SelectedOrganisationUnitNodes = new ObservableCollection<OrganisationUnitNode>();
            // The placeholder has parent Guid.Empty and is always inserted first, so the fallback
            // selection in LoadOrganisationUnitNodes picks it while that parent id stays
            // unchanged.
            EmptyOrganisationUnitNode = new OrganisationUnitNode(SessionId, OrganisationUnitNode.EmptyNodeGuid, new PelreTec.Structure.OmOrganisationUnitGroup()) {ParentNodeId = Guid.Empty};
        }

        #endregion

        #region Private Fields

        private readonly SingletonOrganisationUnitNodesList _organisationUnitNodesList;

        private OrganisationUnitTreeNodeType _currentTreeNodeType;

        private bool _isLoading;

        #endregion

        #region Public Properties

        /// <summary>
        /// Assigning the current value returns early, so no change notification is raised for a
        /// repeated value.
        /// </summary>
        public bool IsLoading { get => _isLoading; private set { if (IsLoading == value) { return; } _isLoading = value; OnPropertyChanged(nameof(IsLoading)); } }

        public AddRangeObservableCollection<OrganisationUnitNode> OrganisationUnitNodes { get; }

        public ObservableCollection<OrganisationUnitNode> SelectedOrganisationUnitNodes { get; }

        public OrganisationUnitNode EmptyOrganisationUnitNode { get; }

        #endregion

        #region Public Methods

        public void LoadOrganisationUnitNodes(OrganisationUnitTreeNodeType treeNodeType, string rootNodeName, bool showCurrentUser)
        {
            IsLoading = true;
            _currentTreeNodeType = treeNodeType;

            // get all selected items
            List<Guid> selectedOuIds = SelectedOrganisationUnitNodes.Select(n => n.OrganisationUnit.Id).ToList();

            IEnumerable<OrganisationUnitNode> nodes;

            switch (treeNodeType)
            {
                case OrganisationUnitTreeNodeType.UserAndGroups:
                    nodes = _organisationUnitNodesList.OrganisationUnitNodes;
                    break;
                case OrganisationUnitTreeNodeType.User:
                    // Where is deferred, so the filter runs only when AddRange enumerates it,
                    // after the list has been cleared.
                    nodes = _organisationUnitNodesList.OrganisationUnitNodes.Where(node => node.OrganisationUnit is PelreTec.Structure.OmOrganisationUnitUser);
                    break;
                case OrganisationUnitTreeNodeType.Groups:
                    // Groups also drops any source node carrying EmptyNodeGuid, so it cannot
                    // appear next to the placeholder that is added separately. Unknown types fall
                    // through to the unfiltered list.
                    nodes = _organisationUnitNodesList.OrganisationUnitNodes.Where(node => node.OrganisationUnit is PelreTec.Structure.OmOrganisationUnitGroup && node.NodeId != OrganisationUnitNode.EmptyNodeGuid);
                    break;
                default:
                    nodes = _organisationUnitNodesList.OrganisationUnitNodes;
                    break;
            }

            // Clear all nodes
            OrganisationUnitNodes.Clear();

            // Add empty row
            OrganisationUnitNodes.Add(EmptyOrganisationUnitNode);

            // add RootNode
            if (rootNodeName != null)
            {
                // Only a null name skips the root; an empty string still adds one. Its node id is
                // Guid.Empty.
                var rootNode = new OrganisationUnitNode(SessionId, Guid.Empty, new PelreTec.Structure.OmOrganisationUnitGroup
                {
                    GroupName = rootNodeName
                });
                OrganisationUnitNodes.Add(rootNode);
            }

            if (showCurrentUser)
            {
                // Built from Session.CurrentUser on each load, so it is a fresh node every time.
                var node = new OrganisationUnitNode(SessionId, Session.CurrentUser);
                OrganisationUnitNodes.Add(node);
            }

            // add the filtered nodes
            OrganisationUnitNodes.AddRange(nodes);

            // Loading ends before the selection is rebuilt, so selection changes are raised with
            // IsLoading already false.
            IsLoading = false;

            // select the old selected items again
            SelectedOrganisationUnitNodes.Clear();

            foreach (var selectedOuId in selectedOuIds)
            {
                // The first node with a matching id wins, so an earlier current-user entry is
                // chosen over a source node with the same id. Ids with no match are silently
                // dropped.
                var selectedNode = OrganisationUnitNodes.FirstOrDefault(n => n.OrganisationUnit.Id == selectedOuId);

                if (selectedNode != null)
                {
                    SelectedOrganisationUnitNodes.Add(selectedNode);
                }
            }

            // if no OU is selected, select the first Root node
            if (SelectedOrganisationUnitNodes.Count == 0)
            {
                // If the placeholder is present, this picks it ahead of any real root.
                var node = OrganisationUnitNodes.FirstOrDefault(n => n.ParentNodeId == Guid.Empty);

                if (node != null)
                {
                    SelectedOrganisationUnitNodes.Add(node);
                }
            }
        }
        #endregion
    }
}
