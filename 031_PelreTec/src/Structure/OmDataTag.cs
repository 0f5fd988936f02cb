using System;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace PelreTec.Structure
{
    /// <summary>
    /// A tag set on a data object, either for everyone or, with OrganisationUnitId, for one unit
    /// (favourites are tags of the user).
    /// </summary>
    public class OmDataTag : OmEntityWithGuid
    {
        private Guid _dataId;
        private Guid _tagId;
        private Guid? _organisationUnitId;
        private OmTag _tag;
        private OmDataEntity _data;
        private OmOrganisationUnit _organisationUnit;

        [Index]
        public Guid DataId { get => _dataId; set => SetProperty(ref _dataId, value); }

        [Index]
        public Guid TagId { get => _tagId; set => SetProperty(ref _tagId, value); }

        [Index]
        public Guid? OrganisationUnitId { get => _organisationUnitId; set => SetProperty(ref _organisationUnitId, value); }

        [ForeignKey("TagId")]
        [JsonIgnore]
        public virtual OmTag Tag { get => _tag; set => SetProperty(ref _tag, value); }

        [NotMapped]
        [JsonIgnore]
        public OmDataEntity Data { get => _data; set => SetProperty(ref _data, value); }

        public override string TypedDataName() => Data?.TypedDataName() ?? base.TypedDataName();

        [NotMapped]
        [JsonIgnore]
        public OmOrganisationUnit OrganisationUnit { get => _organisationUnit; set => SetProperty(ref _organisationUnit, value); }
    }
}
