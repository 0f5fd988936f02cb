using System;
using PelreTec.Structure;
using TelneNia.Base;

namespace TelneNia.BindingObjects
{
    /// <summary>
    /// One node of the organisation unit tree. A unit can stand in the tree more than once, so the
    /// node has its own id.
    /// </summary>
    public class OrganisationUnitNode : PsrModelBase
    {
        /// <summary>
        /// Id of the placeholder node.
        /// </summary>
        public static readonly Guid EmptyNodeGuid = new Guid("{383F93CF-A9C0-463F-98EC-73533834893A}");

        private OmOrganisationUnit _organisationUnit;
        private Guid _parentOrganisationUnitId;
        private Guid _parentNodeId;

        public OrganisationUnitNode(OmSessionId sessionId, OmOrganisationUnit organisationUnit) : this(sessionId, Guid.NewGuid(), organisationUnit)
        {
        }

        public OrganisationUnitNode(OmSessionId sessionId, Guid nodeId, OmOrganisationUnit organisationUnit) : base(sessionId)
        {
            NodeId = nodeId;
            _organisationUnit = organisationUnit;
        }

        public OmOrganisationUnit OrganisationUnit { get => _organisationUnit; set => SetProperty(ref _organisationUnit, value); }

        public Guid NodeId { get; }

        public Guid ParentOrganisationUnitId { get => _parentOrganisationUnitId; set => SetProperty(ref _parentOrganisationUnitId, value); }

        public Guid ParentNodeId { get => _parentNodeId; set => SetProperty(ref _parentNodeId, value); }
    }
}
