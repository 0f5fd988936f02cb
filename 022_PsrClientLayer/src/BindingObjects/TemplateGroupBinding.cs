using System;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// A template group as shown in the template tree and chosen on the edit views.
    /// </summary>
    public class TemplateGroupBinding : PsrBindableBase
    {
        public TemplateGroupBinding(JalrotorTemplateGroup templateGroup)
        {
            TemplateGroup = templateGroup;
        }

        public JalrotorTemplateGroup TemplateGroup { get; }

        public Guid Id => TemplateGroup.Id;

        public Guid? ParentGroupId { get => TemplateGroup.ParentGroupId; set => TemplateGroup.ParentGroupId = value; }
    }
}
