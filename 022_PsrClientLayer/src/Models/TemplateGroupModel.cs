using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// The template groups of the session; changed groups are written back one by one.
    /// </summary>
    public class TemplateGroupModel : PsrModelBase
    {
        public TemplateGroupModel(bool loadTemplateGroups)
        {
            TemplateGroups = loadTemplateGroups ? Session.TemplateHandler.GetTemplateGroupList(null).ToList() : new List<JalrotorTemplateGroup>();
        }

        public List<JalrotorTemplateGroup> TemplateGroups { get; }

        public JalrotorTemplateGroup UpdateTemplateGroup(JalrotorTemplateGroup templateGroup)
        {
            return Session.TemplateHandler.UpdateTemplateGroup(templateGroup);
        }
    }
}
