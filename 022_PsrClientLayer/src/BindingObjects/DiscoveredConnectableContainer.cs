/*
 * Describes one candidate container that a discovered item can be connected to: its id, its name
 * and whether the user has rights on it. The name and image of the parent organisation unit are
 * looked up lazily on first read. Both getters call LoadParentOrganisationUnit, which looks for
 * the container's data binding to a group or user parent and caches the unit, its name and its
 * image in fields. For a null ContainerId no lookup happens.
 */
using System;
using System.Linq;
using System.Windows.Media;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class DiscoveredConnectableContainer: PsrBindableBase
    {
        private string _parentOrganisationUnitName;
        private JalrotorOrganisationUnit _parentOrganisationUnit;
        private ImageSource _parentImageUri;

        public DiscoveredConnectableContainer(Guid? containerId, string dataName, bool hasRights)
        {
            ContainerId = containerId;
            DataName = dataName;
            HasRights = hasRights;
        }

        public Guid? ContainerId { get; }
        public string DataName { get; }
        public bool HasRights { get; }

        public string ParentOrganisationUnitName
        {
            get
            {
                // Null means "not loaded yet". After a load with a ContainerId, the name is never
                // null because it falls back to the insufficient-rights text, so this getter
                // triggers the loader at most once.
                if (_parentOrganisationUnitName == null)
                {
                    if (ContainerId != null)
                    {
                        LoadParentOrganisationUnit();
                    }
                }

                return _parentOrganisationUnitName;
            }
        }

        public ImageSource ParentImageUri
        {
            get
            {
                // The image can stay null after a load, so this getter may call the loader again;
                // the loader returns early once a unit is cached or when ContainerId is null.
                if (_parentImageUri == null)
                {
                    LoadParentOrganisationUnit();
                }
                return _parentImageUri;
            }
        }

        private void LoadParentOrganisationUnit()
        {
            if (ContainerId == null || _parentOrganisationUnit != null)
                return;

            var databindings = Session.DataBindingHandler.GetDataBindingByData(ContainerId.Value);
            // Takes the first binding whose parent is a group or a user; bindings to other parent
            // types are ignored.
            var ouDataBinding = databindings?.FirstOrDefault(p =>
                p.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup || p.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser);

            if (ouDataBinding != null)
            {
                _parentOrganisationUnit = OrganisationUnitHelper.GetCachedOrganisationUnit(SessionId, ouDataBinding.ParentDataId);
                _parentOrganisationUnitName = _parentOrganisationUnit?.DataName();
                _parentImageUri = _parentOrganisationUnit?.GetImage();
            }

            // This covers a missing binding, a unit that is not in the cache, and an empty name.
            // All of them show the insufficient-rights text, and the image then stays null.
            if (string.IsNullOrEmpty(_parentOrganisationUnitName))
            {
                _parentOrganisationUnitName = DynamicConversionWizardViewResource.InsufficientRights;
            }
        }
    }
}
