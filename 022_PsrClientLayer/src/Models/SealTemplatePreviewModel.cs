/*
 * Previews a seal template: Template is the base Data, and legitimates are looked up as cached
 * organisation units first, then as roles.
 */
using System;
using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class SealTemplatePreviewModel : PreviewModel<JalrotorSealTemplate>
    {
        public SealTemplatePreviewModel(bool isQuickView) : base(isQuickView)
        {
            TemplateLegitimates = new AddRangeObservableCollection<SealMemberBinding>();
        }

        public JalrotorData GetLegitimateById(Guid legitimateId)
        {
            return Session.OrganisationUnitHandler.GetCachedOrganisationUnit(legitimateId) ??
                   (JalrotorData)Session.RoleHandler.GetRole(legitimateId);
        }

        public JalrotorSealTemplate Template => Data;

        /// <summary>
        /// Created once in the constructor; callers change its contents, not the instance.
        /// </summary>
        public AddRangeObservableCollection<SealMemberBinding> TemplateLegitimates { get; }
    }
}
