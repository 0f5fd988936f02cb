using System;
using System.Linq;
using QuaveVia.PsrService;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Utils;
using PsrWpfClient.Utils;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Base of the editors that create new data with preset values (passwords, documents, applications):
    /// the template group (preset of rights and tags) follows the chosen parent organisation unit.
    /// </summary>
    public abstract class PsrPresetViewModelBase : PsrViewModelBase
    {
        protected PsrPresetViewModelBase()
        {
        }

        /// <summary>
        /// All callers pass false.
        /// </summary>
        protected PsrPresetViewModelBase(bool value) : this()
        {
        }

        public virtual TemplateGroupBinding SelectedTemplateGroup { get; set; }

        /// <summary>
        /// The preset may be chosen in the editor only when presets are shown in data.
        /// </summary>
        protected bool ValidateAllowedToSelectTemplateGroup()
        {
            return OptionWpfHelper.GetBoolOption("UserRightOptionCanShowPresetsInData", true, true);
        }

        /// <summary>
        /// Selects the given template group, or else the default one of the new parent unit.
        /// </summary>
        protected void SelectedParentOrganisationUnitIdChanged(Guid organisationUnitId, Guid? templateGroupId)
        {
            if (organisationUnitId == Guid.Empty)
            {
                return;
            }
            var id = templateGroupId ?? TemplateHelper.LoadDefault(App.Client.SessionId, organisationUnitId);
            var templateGroup = id == Guid.Empty ? null : TemplateHelper.GetTemplateGroupById(App.Client.SessionId, id);
            SelectedTemplateGroup = templateGroup == null ? null : new TemplateGroupBinding(templateGroup);
        }

        /// <summary>
        /// The organisation unit the module's current filter is set to, Guid.Empty when none is.
        /// </summary>
        protected static Guid GetParentIdFromFilter(IDocumentOperations documentOperations)
        {
            var group = documentOperations?.GetCurrentFilterOrStructureListFilter()?.FilterGroups?.OfType<ListFilterGroupOrganisationUnit>().FirstOrDefault();
            return group?.OrganisationUnitFilter?.FilterActive == true ? group.OrganisationUnitFilter.SelectedOrganisationUnitId ?? Guid.Empty : Guid.Empty;
        }
    }
}
