/*
 * View model for one tree node that wraps an organisation unit and derives its display name,
 * optional image, Active Directory domain and profile name from that unit. Both the constructor
 * and the OrganisationUnit setter run UpdateNameAndUri and then UpdateActiveDirectoryProperties,
 * so replacing the unit refreshes the derived properties. Expansion changes go out through the
 * NodeExpandChanged callback together with the unit id. Two static ids mark special nodes:
 * EmptyNodeGuid gives a blank name and no image, and RootNodeGuid is Guid.Empty.
 */
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using System;
using System.Windows.Media;

namespace PsrClientLayer.BindingObjects
{
    public class OrganisationUnitNode : PsrModelBase
    {
        /// <summary>
        /// Fixed at construction. When false, UpdateNameAndUri never assigns an image, so ImageUri
        /// stays null.
        /// </summary>
        private readonly bool _useImageSource;
        private JalrotorOrganisationUnit _organisationUnit;
        private bool _isUser;
        private Guid _parentOrganisationUnitId;
        private Guid _parentNodeId;
        private bool _isExpanded;
        private string _displayName;
        private ImageSource _imageUri;
        private string _imageName;
        private string _activeDirectoryDomain;
        private string _activeDirectoryProfileName;
        private bool _hasRightTemplateGroup;

        /// <summary>
        /// Gives the node a fresh random id, so in practice it matches neither EmptyNodeGuid nor
        /// RootNodeGuid.
        /// </summary>
        public OrganisationUnitNode(JalrotorOrganisationUnit organisationUnit, bool useImageSource) : this(Guid.NewGuid(), organisationUnit, useImageSource)
        {
        }

        /// <summary>
        /// Unlike the setter, the constructor accepts a null unit. DisplayName then becomes null
        /// (or empty for EmptyNodeGuid), and both Active Directory properties are cleared.
        /// </summary>
        public OrganisationUnitNode(Guid nodeId, JalrotorOrganisationUnit organisationUnit, bool useImageSource)
        {
            NodeId = nodeId;
            _organisationUnit = organisationUnit;
            _useImageSource = useImageSource;
            _isUser = organisationUnit is JalrotorOrganisationUnitUser;
            UpdateNameAndUri();
            UpdateActiveDirectoryProperties();
        }

        public JalrotorOrganisationUnit OrganisationUnit
        {
            get
            {
                return _organisationUnit;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // The field is set before IsUser and the updates so that they read the new unit.
                // The updates run even if the same unit is assigned again.
                SetProperty(ref _organisationUnit, value);
                IsUser = value is JalrotorOrganisationUnitUser;
                UpdateNameAndUri();
                UpdateActiveDirectoryProperties();
            }
        }

        public bool IsUser
        {
            get
            {
                return _isUser;
            }
            private set
            {
                SetProperty(ref _isUser, value);
            }
        }

        public Guid ParentOrganisationUnitId
        {
            get
            {
                return _parentOrganisationUnitId;
            }
            set
            {
                SetProperty(ref _parentOrganisationUnitId, value);
            }
        }

        public Guid NodeId { get; }

        public Guid ParentNodeId
        {
            get
            {
                return _parentNodeId;
            }
            set
            {
                SetProperty(ref _parentNodeId, value);
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // The callback fires only when SetProperty reports a real change and a unit is
                // present. Assigning the same state twice does not call it.
                if (SetProperty(ref _isExpanded, value) && OrganisationUnit != null)
                {
                    NodeExpandChanged?.Invoke(OrganisationUnit.Id, value);
                }
            }
        }

        /// <summary>
        /// A settable delegate, not an event, so assigning it replaces any earlier handler. It
        /// receives the unit id and the new expanded state.
        /// </summary>
        public Action<Guid, bool> NodeExpandChanged { get; set; }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            private set
            {
                SetProperty(ref _displayName, value);
            }
        }

        public ImageSource ImageUri
        {
            get
            {
                return _imageUri;
            }
            private set
            {
                SetProperty(ref _imageUri, value);
            }
        }

        public string ImageName
        {
            get
            {
                return _imageName;
            }
            set
            {
                SetProperty(ref _imageName, value);
            }
        }

        public string ActiveDirectoryDomain
        {
            get
            {
                return _activeDirectoryDomain;
            }
            private set
            {
                SetProperty(ref _activeDirectoryDomain, value);
            }
        }

        public string ActiveDirectoryProfileName
        {
            get
            {
                return _activeDirectoryProfileName;
            }
            private set
            {
                SetProperty(ref _activeDirectoryProfileName, value);
            }
        }

        public bool HasRightTemplateGroup
        {
            get
            {
                return _hasRightTemplateGroup;
            }
            set
            {
                SetProperty(ref _hasRightTemplateGroup, value);
            }
        }

        private void UpdateNameAndUri()
        {
            // Placeholder case: a node built with EmptyNodeGuid shows an empty name and no image,
            // whatever unit it wraps.
            if (NodeId == EmptyNodeGuid)
            {
                DisplayName = string.Empty;
                ImageUri = null;
                return;
            }

            DisplayName = OrganisationUnit?.DataName();
            if (_useImageSource)
            {
                ImageUri = OrganisationUnit?.GetImage();
            }
        }

        private void UpdateActiveDirectoryProperties()
        {
            if (OrganisationUnit == null)
            {
                ActiveDirectoryDomain = null;
                ActiveDirectoryProfileName = null;
                return;
            }

            // A unit that is neither a group nor a user leaves ActiveDirectoryDomain at its
            // previous value.
            if (OrganisationUnit is JalrotorOrganisationUnitGroup group)
            {
                ActiveDirectoryDomain = group.ActiveDirectoryDomain;
            }

            if (OrganisationUnit is JalrotorOrganisationUnitUser user)
            {
                ActiveDirectoryDomain = user.ActiveDirectoryDomain;
            }

            // Without a profile id the name is cleared. Otherwise it is looked up in the session's
            // cached profile dictionary.
            if (OrganisationUnit.ActiveDirectoryProfileId == null)
            {
                ActiveDirectoryProfileName = null;
                return;
            }

            SingletonActiveDirectoryProfilesList.GetInstance(SessionId)
                .ActiveDirectoryProfiles.TryGetValue(OrganisationUnit.ActiveDirectoryProfileId.Value, out var profile);
            // When the id is not in the dictionary, ActiveDirectoryProfileName keeps its previous
            // value instead of being cleared.
            if (profile != null)
            {
                ActiveDirectoryProfileName = profile.Name;
            }
        }

        public bool CanImportInto()
        {
            // Asks the session's Active Directory handler using the unit id. It dereferences
            // OrganisationUnit, so a unit must be set first.
            return Session.ActiveDirectoryHandler.CanImportInto(OrganisationUnit.Id);
        }

        /// <summary>
        /// Fixed id for placeholder nodes. UpdateNameAndUri checks it to blank out the name and
        /// image.
        /// </summary>
        public static readonly Guid EmptyNodeGuid = new Guid("{383F93CF-A9C0-463F-98EC-73533834893A}");

        /// <summary>
        /// Equals Guid.Empty, which is also the default of ParentNodeId, so a node whose parent was
        /// never assigned compares equal to the root.
        /// </summary>
        public static readonly Guid RootNodeGuid = Guid.Empty;
    }
}
