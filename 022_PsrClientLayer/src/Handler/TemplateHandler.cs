/*
 * Gives one session access to template groups and to the right and tag templates stored under
 * them, forwarding nearly every call to the connection's TemplateOperations. Right templates and
 * tag templates are addressed by a data id, an optional object type, a target id and a template
 * group id. Each kind has add, update, remove, remove-all and read methods. An organisation unit's
 * default template group is written as a system string option through OptionOperations, while
 * GetDefaultOrganisationUnitTemplateGroupId asks TemplateOperations.
 */
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using AlleRo;

namespace PsrClientLayer.Handler
{
    internal class TemplateHandler : HandlerBase
    {
        public TemplateHandler(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection)
            : base(sessionId, connection)
        { }

        #region JalrotorTemplateGroup

        public JalrotorTemplateGroup AddTemplateGroup(JalrotorTemplateGroup group)
        {
            return Connection.TemplateOperations.AddTemplateGroup(group);
        }

        public JalrotorTemplateGroup UpdateTemplateGroup(JalrotorTemplateGroup group)
        {
            return Connection.TemplateOperations.UpdateTemplateGroup(group);
        }

        public void DeleteTemplateGroup(Guid id)
        {
            Connection.TemplateOperations.DeleteTemplateGroup(id);
        }

        /// <summary>
        /// The nullable unit id and the ignoreOrganisationUnitPath flag, which defaults to false,
        /// are forwarded unchanged. Any filtering of the list happens in the service.
        /// </summary>
        public IEnumerable<JalrotorTemplateGroup> GetTemplateGroupList(Guid? organisationUnitId, bool ignoreOrganisationUnitPath = false)
        {
            return Connection.TemplateOperations.GetTemplateGroupList(organisationUnitId, ignoreOrganisationUnitPath);
        }

        public JalrotorTemplateGroup GetTemplateGroupById(Guid templateGroupId)
        {
            return Connection.TemplateOperations.GetTemplateGroupById(templateGroupId);
        }

        public int GetTemplateGroupCount(Guid? organisationUnitId)
        {
            return Connection.TemplateOperations.GetTemplateGroupCount(organisationUnitId);
        }

        public IEnumerable<JalrotorTemplateGroup> GetRootTemplateGroupList(Guid? organisationUnitId)
        {
            return Connection.TemplateOperations.GetRootTemplateGroupList(organisationUnitId);
        }

        /// <summary>
        /// The return type is a non-nullable Guid, so the service cannot report a missing default
        /// as null. ignoreParents defaults to false and is passed through.
        /// </summary>
        public Guid GetDefaultOrganisationUnitTemplateGroupId(Guid organisationUnitId, bool ignoreParents = false)
        {
            return Connection.TemplateOperations.GetDefaultOrganisationUnitTemplateGroupId(organisationUnitId, ignoreParents);
        }

        #endregion JalrotorTemplateGroup

        #region DataRightTemplate

        /// <summary>
        /// Each right template call carries the same key values, which are forwarded unchanged
        /// along with the Rights value: data id, legitimate id, nullable object type, target id and
        /// template group id.
        /// </summary>
        public void AddLegitimateDataRightTemplate(Guid dataId, Guid legitimateId, Rights rights, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            Connection.TemplateOperations.AddLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }

        public void UpdateLegitimateDataRightTemplate(Guid dataId, Guid legitimateId, Rights rights, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            Connection.TemplateOperations.UpdateLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }

        /// <summary>
        /// Changes only the owner-right flag. Unlike the add, update and remove calls for right
        /// templates, it takes no Rights value.
        /// </summary>
        public void UpdateLegitimateDataRightTemplateOwnerRight(Guid dataId, Guid legitimateId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId, bool ownerRight)
        {
            Connection.TemplateOperations.UpdateLegitimateDataRightTemplateOwnerRight(dataId, legitimateId, dataType, targetId, templateGroupId, ownerRight);
        }

        public void RemoveLegitimateDataRightTemplate(Guid dataId, Guid legitimateId, Rights rights, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            Connection.TemplateOperations.RemoveLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }

        /// <summary>
        /// Takes only the data id, so no type, target or template group narrows this call on the
        /// client side.
        /// </summary>
        public void RemoveAllLegitimateDataRightTemplate(Guid dataId)
        {
            Connection.TemplateOperations.RemoveAllLegitimateDataRightTemplate(dataId);
        }

        public JalrotorDataRightTemplate GetDataRightTemplate(Guid dataId, Guid legitimateId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return Connection.TemplateOperations.GetDataRightTemplate(dataId, legitimateId, dataType, targetId, templateGroupId);
        }

        public IEnumerable<JalrotorDataRightTemplate> GetDataRightTemplates(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return Connection.TemplateOperations.GetDataRightTemplates(dataId, dataType, targetId, templateGroupId);
        }

        /// <summary>
        /// Takes the same arguments as GetDataRightTemplates. Which levels of the hierarchy are
        /// included is decided by the service.
        /// </summary>
        public IEnumerable<JalrotorDataRightTemplate> GetHierarchyDataRightTemplate(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return Connection.TemplateOperations.GetHierarchyDataRightTemplate(dataId, dataType, targetId, templateGroupId);
        }

        public IEnumerable<DataRightTemplateTarget> GetDataRightTemplateTargets(Guid? dataId)
        {
            return Connection.TemplateOperations.GetDataRightTemplateTargets(dataId);
        }

        #endregion DataRightTemplate

        #region DataTagTemplate

        /// <summary>
        /// Tag templates carry no legitimate id. Add and update pass a whole list of tag ids for
        /// the key of data id, object type, target id and group, while remove takes a single tag
        /// id.
        /// </summary>
        public void AddDataTagTemplate(Guid dataId, List<Guid> tagIds, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            Connection.TemplateOperations.AddDataTagTemplate(dataId, tagIds, dataType, targetId, templateGroupId);
        }

        public void UpdateDataTagTemplate(Guid dataId, List<Guid> tagIds, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            Connection.TemplateOperations.UpdateDataTagTemplate(dataId, tagIds, dataType, targetId, templateGroupId);
        }

        public void RemoveDataTagTemplate(Guid dataId, Guid tagId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            Connection.TemplateOperations.RemoveDataTagTemplate(dataId, tagId, dataType, targetId, templateGroupId);
        }

        public void RemoveAllDataTagTemplate(Guid dataId)
        {
            Connection.TemplateOperations.RemoveAllDataTagTemplate(dataId);
        }

        public JalrotorDataTagTemplate GetDataTagTemplate(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return Connection.TemplateOperations.GetDataTagTemplate(dataId, dataType, targetId, templateGroupId);
        }

        public IEnumerable<JalrotorDataTagTemplate> GetDataTagTemplates(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return Connection.TemplateOperations.GetDataTagTemplates(dataId, dataType, targetId, templateGroupId);
        }

        public IEnumerable<JalrotorDataTagTemplate> GetHierarchyDataTagTemplate(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return Connection.TemplateOperations.GetHierarchyDataTagTemplate(dataId, dataType, targetId, templateGroupId);
        }

        #endregion DataTagTemplate

        #region Option

        /// <summary>
        /// Stores the default as a string option named "TemplateGroupDefault_" followed by the
        /// unit's Guid. Interpolation uses the Guid's default hyphenated text form. The option sits
        /// in category OptionCategoryConfig of the system option group, with the template id's text
        /// as its value.
        /// </summary>
        public void SetOrganisationUnitTemplateGroupDefault(Guid templateId, Guid organisationUnitId)
        {
            Connection.OptionOperations.UpdateStringOption(
                $"TemplateGroupDefault_{organisationUnitId}",
                "OptionCategoryConfig",
                JalrotorOptionGroup.OptionGroupSystem,
                templateId.ToString());
        }

        /// <summary>
        /// Writes null to the same option key that SetOrganisationUnitTemplateGroupDefault builds.
        /// Both methods must keep the key format identical for the clear to hit the stored default.
        /// </summary>
        public void UnsetOrganisationUnitTemplateGroupDefault(Guid templateId, Guid organisationUnitId)
        {
            Connection.OptionOperations.UpdateStringOption(
                $"TemplateGroupDefault_{organisationUnitId}"
                , "OptionCategoryConfig"
                , JalrotorOptionGroup.OptionGroupSystem
                , null);
        }

        #endregion Option
    }
}
