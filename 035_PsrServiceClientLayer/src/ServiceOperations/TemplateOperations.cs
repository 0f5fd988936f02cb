/*
 * Manages template groups, data right templates and data tag templates by passing each call
 * through one shared Connection. Every method wraps the service operation of the same name in a
 * lambda and gives it to PsrServiceOperation, keeping the argument order and returning any result
 * unchanged. Most template calls locate a template by the same four values (dataId, dataType,
 * targetId, templateGroupId), so the values a caller uses to add a template are the ones it must
 * pass again to read, update or remove it. The class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using AlleRo;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class TemplateOperations
    {
        private readonly Connection _connection;

        public TemplateOperations(Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Returns the group from the service rather than the argument; callers should keep the
        /// returned instance.
        /// </summary>
        public JalrotorTemplateGroup AddTemplateGroup(JalrotorTemplateGroup group)
        {
            return _connection.PsrServiceOperation(x => x.AddTemplateGroup(group));
        }

        public JalrotorTemplateGroup UpdateTemplateGroup(JalrotorTemplateGroup group)
        {
            return _connection.PsrServiceOperation(x => x.UpdateTemplateGroup(group));
        }

        public void DeleteTemplateGroup(Guid id)
        {
            _connection.PsrServiceOperation(x => x.DeleteTemplateGroup(id));
        }

        /// <summary>
        /// A null organisationUnitId is forwarded as null. ignoreOrganisationUnitPath defaults to
        /// false, so unless a caller sets it, the service receives false.
        /// </summary>
        public IEnumerable<JalrotorTemplateGroup> GetTemplateGroupList(Guid? organisationUnitId, bool ignoreOrganisationUnitPath = false)
        {
            return _connection.PsrServiceOperation(x => x.GetTemplateGroupList(organisationUnitId, ignoreOrganisationUnitPath));
        }

        public JalrotorTemplateGroup GetTemplateGroupById(Guid templateGroupId)
        {
            return _connection.PsrServiceOperation(x => x.GetTemplateGroupById(templateGroupId));
        }

        /// <summary>
        /// The count is the service's own value for the same nullable filter that
        /// GetTemplateGroupList takes; this layer does not count list items.
        /// </summary>
        public int GetTemplateGroupCount(Guid? organisationUnitId)
        {
            return _connection.PsrServiceOperation(x => x.GetTemplateGroupCount(organisationUnitId));
        }

        public IEnumerable<JalrotorTemplateGroup> GetRootTemplateGroupList(Guid? organisationUnitId)
        {
            return _connection.PsrServiceOperation(x => x.GetRootTemplateGroupList(organisationUnitId));
        }

        /// <summary>
        /// ignoreParents defaults to false and is forwarded as given; the returned Guid is used
        /// exactly as the service sends it.
        /// </summary>
        public Guid GetDefaultOrganisationUnitTemplateGroupId(Guid organisationUnitId, bool ignoreParents = false)
        {
            return _connection.PsrServiceOperation(x => x.GetDefaultOrganisationUnitTemplateGroupId(organisationUnitId, ignoreParents));
        }

        /// <summary>
        /// dataType is nullable, so a template can be added without an object type; the other ids
        /// are required Guids and are passed on unchecked.
        /// </summary>
        public void AddLegitimateDataRightTemplate(Guid dataId, Guid legitimateId, Rights rights,
            JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            _connection.PsrServiceOperation(x => x.AddLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType,
                targetId, templateGroupId));
        }

        public void UpdateLegitimateDataRightTemplate(Guid dataId, Guid legitimateId, Rights rights,
            JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            _connection.PsrServiceOperation(x => x.UpdateLegitimateDataRightTemplate(dataId, legitimateId, rights,
                dataType, targetId, templateGroupId));
        }

        /// <summary>
        /// Unlike the other right template calls this one takes no Rights value and only a flag for
        /// the owner right, with ownerRight moved to the last position.
        /// </summary>
        public void UpdateLegitimateDataRightTemplateOwnerRight(Guid dataId, Guid legitimateId,
            JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId, bool ownerRight)
        {
            _connection.PsrServiceOperation(x => x.UpdateLegitimateDataRightTemplateOwnerRight(dataId, legitimateId,
                dataType, targetId, templateGroupId, ownerRight));
        }

        /// <summary>
        /// The same key values used by AddLegitimateDataRightTemplate, together with the Rights
        /// value, are forwarded to pick which rights to remove.
        /// </summary>
        public void RemoveLegitimateDataRightTemplate(Guid dataId, Guid legitimateId, Rights rights,
            JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            _connection.PsrServiceOperation(x => x.RemoveLegitimateDataRightTemplate(dataId, legitimateId, rights,
                dataType, targetId, templateGroupId));
        }

        /// <summary>
        /// Takes only dataId, so it reaches every right template for that data item whatever its
        /// legitimate, target or template group.
        /// </summary>
        public void RemoveAllLegitimateDataRightTemplate(Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.RemoveAllLegitimateDataRightTemplate(dataId));
        }

        /// <summary>
        /// Uses the same five key values as UpdateLegitimateDataRightTemplateOwnerRight, which lets
        /// a caller read back a template it has just written.
        /// </summary>
        public JalrotorDataRightTemplate GetDataRightTemplate(Guid dataId, Guid legitimateId,
            JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return _connection.PsrServiceOperation(x => x.GetDataRightTemplate(dataId, legitimateId, dataType, targetId, templateGroupId));
        }

        public IEnumerable<JalrotorDataRightTemplate> GetDataRightTemplates(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return _connection.PsrServiceOperation(x => x.GetDataRightTemplates(dataId, dataType, targetId, templateGroupId));
        }

        /// <summary>
        /// Takes the same four key values as GetDataRightTemplates and returns the service's result
        /// unchanged.
        /// </summary>
        public IEnumerable<JalrotorDataRightTemplate> GetHierarchyDataRightTemplate(Guid dataId,
            JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return _connection.PsrServiceOperation(x => x.GetHierarchyDataRightTemplate(
                dataId, dataType, targetId, templateGroupId));
        }

        /// <summary>
        /// dataId is nullable and is forwarded as null when the caller has no data item.
        /// </summary>
        public IEnumerable<DataRightTemplateTarget> GetDataRightTemplateTargets(Guid? dataId)
        {
            return _connection.PsrServiceOperation(x => x.GetDataRightTemplateTargets(dataId));
        }

        /// <summary>
        /// Takes a list of tag ids where RemoveDataTagTemplate takes a single tagId; the list
        /// reference is passed on as it is.
        /// </summary>
        public void AddDataTagTemplate(Guid dataId, List<Guid> tagIds, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            _connection.PsrServiceOperation(x => x.AddDataTagTemplate(dataId, tagIds, dataType, targetId,
                templateGroupId));
        }

        public void UpdateDataTagTemplate(Guid dataId, List<Guid> tagIds, JalrotorEntityObjectType? dataType,
            Guid targetId, Guid templateGroupId)
        {
            _connection.PsrServiceOperation(x => x.UpdateDataTagTemplate(dataId, tagIds, dataType, targetId,
                templateGroupId));
        }

        /// <summary>
        /// Takes one tagId where the add and update calls take a list, so tags are removed one at a
        /// time through this method.
        /// </summary>
        public void RemoveDataTagTemplate(Guid dataId, Guid tagId, JalrotorEntityObjectType? dataType,
            Guid targetId, Guid templateGroupId)
        {
            _connection.PsrServiceOperation(x => x.RemoveDataTagTemplate(dataId, tagId, dataType, targetId, templateGroupId));
        }

        /// <summary>
        /// Like RemoveAllLegitimateDataRightTemplate, it needs only dataId and is not limited by
        /// target or template group.
        /// </summary>
        public void RemoveAllDataTagTemplate(Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.RemoveAllDataTagTemplate(dataId));
        }

        /// <summary>
        /// Returns a single tag template for the four key values, while GetDataTagTemplates takes
        /// the same four values and returns a sequence.
        /// </summary>
        public JalrotorDataTagTemplate GetDataTagTemplate(Guid dataId, JalrotorEntityObjectType? dataType, Guid targetId, Guid templateGroupId)
        {
            return _connection.PsrServiceOperation(x =>
                x.GetDataTagTemplate(dataId, dataType, targetId, templateGroupId));
        }

        public IEnumerable<JalrotorDataTagTemplate> GetDataTagTemplates(Guid dataId, JalrotorEntityObjectType? dataType,
            Guid targetId, Guid templateGroupId)
        {
            return _connection.PsrServiceOperation(x =>
                x.GetDataTagTemplates(dataId, dataType, targetId, templateGroupId));
        }


        public IEnumerable<JalrotorDataTagTemplate> GetHierarchyDataTagTemplate(Guid dataId, JalrotorEntityObjectType? dataType,
            Guid targetId, Guid templateGroupId)
        {
            return _connection.PsrServiceOperation(x => x.GetHierarchyDataTagTemplate(
                dataId, dataType, targetId, templateGroupId));
        }

        /// <summary>
        /// The whole list is passed in one service call, so any batching or ordering is left to the
        /// service.
        /// </summary>
        public void BulkImportLegitimateDataRightTemplates(List<BulkDataRightTemplate> templates)
        {
            _connection.PsrServiceOperation(x => x.BulkImportLegitimateDataRightTemplates(templates));
        }

        /// <summary>
        /// Sends the whole tag template list in one service call, in the same way as the right
        /// template bulk import.
        /// </summary>
        public void BulkImportDataTagTemplates(List<BulkDataTagTemplate> templates)
        {
            _connection.PsrServiceOperation(x => x.BulkImportDataTagTemplates(templates));
        }
    }
}
