/*
 * Manages tags and their links to data entities, where each link joins a tag, a data entity and an
 * optional organisation unit. AddDataTag and RemoveDataTag check read rights through
 * OmRightManager before touching a link, and both quietly skip when there is nothing to do.
 * InternalCheckDataTags brings a data entity's links in line with a desired list, creating missing
 * tags through AddOrUpdateTag. Favorites are links to the tag named "SysTagFavorite", which is
 * looked up once in the constructor, and they store the user id in the organisation unit slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrisaRio;
using ElnoTra;
using PelreTec;
using PelreTec.Structure;
using ElnoTra.FilterObjects;
using JalrotorExceptionLib;

namespace DalvoFen.Manager
{
    internal class OmTagManager : OmManagerBase
    {
        readonly IGenericDataRepository<OmDataTag> _dataTagRepository;
        readonly OmTag _sysTagFavorite;

        private readonly IGenericDataRepository<OmTag> _tagRepository;

        internal OmTagManager(OmConnection connection)
            : base(connection)
        {

            _tagRepository = OmDatabase.GetRepository<OmTag>(connection);
            _dataTagRepository = OmDatabase.GetRepository<OmDataTag>(connection);
            // If no such tag exists this is null, and the favorite methods then do nothing.
            _sysTagFavorite = _tagRepository.GetSingle(t => t.Name == "SysTagFavorite");

        }

        /// <summary>
        /// Links are compared by TagId only, and the favorite link is ignored. For current tags {A,
        /// B} and desired {B, C}, C is added, A is removed and B is left alone.
        /// </summary>
        internal void InternalCheckDataTags(List<OmDataTag> dataTags, OmDataEntity data)
        {
            if (dataTags == null || data == null || CurrentConnection.User == null)
                return;

            // Looked up again rather than using the cached field; if no favourite tag exists no
            // link is excluded.
            var sysTagFavorite = _tagRepository.GetSingle(t => t.Name == "SysTagFavorite");
            var sysTagFavoriteId = sysTagFavorite?.Id;
            var currentDataTags = _dataTagRepository.GetList(d => d.DataId == data.Id && d.TagId != sysTagFavoriteId);

            var insertDataTags = dataTags.Where(d => currentDataTags.All(d2 => d2.TagId != d.TagId)); // new datatags
            var deleteDataTags = currentDataTags.Where(d => dataTags.All(d2 => d2.TagId != d.TagId)); // deleted datatags

            var currentTags = GetTags();

            foreach (var dataTag in insertDataTags)
            {
                // The tag comes from the link or from the non-system tags. If neither has it, the
                // exception fires after earlier links in the loop were already added.
                var tag = dataTag.Tag ?? currentTags.FirstOrDefault(t => t.Id == dataTag.TagId);
                if (tag == null)
                    throw new InvalidOperationException("dataTag.Tag was null!");

                // check tag id
                tag = AddOrUpdateTag(tag.Name, tag.Description, tag.SystemTag, tag.Color);

                // AddOrUpdateTag finds or creates the tag by name and system flag, so the new link
                // gets the stored tag's Id.
                AddDataTag(tag.Id, data.Id, dataTag.OrganisationUnitId);
            }

            foreach (var dataTag in deleteDataTags)
            {
                RemoveDataTag(dataTag.TagId, data.Id, dataTag.OrganisationUnitId);
            }
        }

        public void AddDataFavorite(Guid dataId, Guid? organisationUnitId)
        {
            if (_sysTagFavorite == null)
                return;

            // A favorite belongs to the user, so a call that passes an organisation unit adds
            // nothing.
            if (organisationUnitId != null)
            {
                // favorite is a user tag
                return;
            }


            // RemoveDataFavorite must pass the same user id to find this link again.
            AddDataTag(_sysTagFavorite.Id, dataId, CurrentConnection.User.Id);
        }

        public void AddDataTag(Guid tagId, Guid dataId, Guid? organisationUnitId = null)
        {
            using (OmRightManager rightManager = new OmRightManager(CurrentConnection))
            {
                rightManager.VerifyObjectRight(dataId, organisationUnitId == null ? OmRights.RightRead : OmRights.RightRead);
                if (organisationUnitId != null)
                    rightManager.VerifyObjectRight((Guid)organisationUnitId, OmRights.RightRead);
            }
            // If a link with the same tag, data and unit already exists, nothing is added.
            var dataTag = _dataTagRepository.GetSingle(d => d.TagId == tagId && d.DataId == dataId && d.OrganisationUnitId == organisationUnitId);
            if (dataTag != null)
                return; //Existiert schon

            dataTag = new OmDataTag { TagId = tagId, DataId = dataId, OrganisationUnitId = organisationUnitId, EntityState = OmEntityWithStringId.EntityStates.Added };
            _dataTagRepository.Add(dataTag);
        }

        public OmTag AddOrUpdateTag(string name, string description, bool systemTag, int? color)
        {
            // Whitespace-only names are rejected just like empty ones.
            if (String.IsNullOrWhiteSpace(name))
                throw new JalrotorExceptionNull($"AddOrUpdateTag: Empty names are not allowed.");
            if (name.Length > 255)
                throw new JalrotorExceptionPlausibility($"AddOrUpdateTag: The name must not exceed the maximum length of 255 chars.", JalrotorExceptionCode.Plausibility_MaxStringLength) { PlausibilityField = "name", PlausibilityObjectType = typeof(OmTag), PlausibilityType = JalrotorExceptionPlausibilityType.Logical };


            // Matching uses name plus system flag, so a system tag and a user tag may share a
            // name.
            var tag = _tagRepository.GetSingle(t => t.Name == name && t.SystemTag == systemTag);
            if (tag == null)
            {
                // add
                using (OmDataManager dataManager = new OmDataManager(CurrentConnection))
                {
                    tag = new OmTag();
                    // A new tag is registered through OmDataManager with the user id, then marked
                    // Added so it is stored with Add below.
                    dataManager.AddData(tag, CurrentConnection.User.Id);
                    tag.EntityState = OmEntityWithStringId.EntityStates.Added;
                }
            }
            else
            {
                // update
                if (tag.Name == name &&
                    tag.Description == description &&
                    tag.SystemTag == systemTag &&
                    tag.Color == color)
                    return tag;

                // An existing tag with all four values equal is returned without a write.
                tag.EntityState = OmEntityWithStringId.EntityStates.Modified;
            }

            tag.Name = name;
            tag.Description = description;
            tag.SystemTag = systemTag;
            // A null color leaves the current color as it was.
            if (color != null)
                tag.Color = (int)color;

            if (tag.EntityState == OmEntityWithStringId.EntityStates.Added)
                _tagRepository.Add(tag);
            else
                _tagRepository.Update(tag);

            return tag;
        }

        public void DeleteTag(string name)
        {
            // Only non-system tags are searched, so a system tag is reported as not found.
            var tag = _tagRepository.GetSingle(t => t.Name == name && t.SystemTag == false);
            if (tag == null)
                throw new JalrotorExceptionPlausibility($"DeleteTag: Tag not found", JalrotorExceptionCode.Plausibility_NotFound);

            var dataTags = _dataTagRepository.GetList(u => u.TagId == tag.Id);
            // A tag still linked to any data cannot be deleted.
            if (dataTags != null && dataTags.Any())
                throw new JalrotorExceptionPlausibility("DeleteTag: Tag in Use", JalrotorExceptionCode.Plausibility_TagInUse);

            _tagRepository.Remove(tag);
        }

        public List<OmTag> GetTags()
        {
            // Building the dictionary throws if two tags share an Id.
            var result = _tagRepository.GetList(t => t.SystemTag == false).ToDictionary(tag => tag.Id);
            return result.Values.ToList();
        }

        public void RemoveDataFavorite(Guid dataId)
        {
            if (_sysTagFavorite == null)
                return;

            RemoveDataTag(_sysTagFavorite.Id, dataId, CurrentConnection.User.Id);
        }

        public void RemoveDataTag(Guid tagId, Guid dataId, Guid? organisationUnitId)
        {
            using (OmRightManager rightManager = new OmRightManager(CurrentConnection))
            {
                rightManager.VerifyObjectRight(dataId, organisationUnitId == null ? OmRights.RightRead : OmRights.RightRead);
                if (organisationUnitId != null)
                    rightManager.VerifyObjectRight((Guid)organisationUnitId, OmRights.RightRead);
            }
            var dataTag = _dataTagRepository.GetSingle(d => d.TagId == tagId && d.DataId == dataId && d.OrganisationUnitId == organisationUnitId);
            // Removing a link that does not exist does nothing.
            if (dataTag == null)
                return;

            dataTag.EntityState = OmEntityWithStringId.EntityStates.Deleted;
            // The link is marked Deleted and its navigation references are cleared before Remove.
            dataTag.Data = null;
            dataTag.Tag = null;
            dataTag.OrganisationUnit = null;
            _dataTagRepository.Remove(dataTag);
        }

        /// <summary>
        /// Only name, description and color are copied, so the system flag stays as stored. An
        /// unknown Id is ignored, and the name checks of AddOrUpdateTag are not applied.
        /// </summary>
        public void UpdateTag(OmTag tag)
        {
            var currentTag = _tagRepository.GetSingle(t => t.Id == tag.Id);
            if (currentTag == null)
                return;

            currentTag.Name = tag.Name;
            currentTag.Description = tag.Description;
            currentTag.Color = tag.Color;

            currentTag.EntityState = OmEntityWithStringId.EntityStates.Modified;
            _tagRepository.Update(currentTag);

        }
    }
}
