using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using AlleRo;

namespace PelreTec.Structure
{
    /// <summary>
    /// A group (node) of the organisation tree.
    /// </summary>
    public class OmOrganisationUnitGroup : OmOrganisationUnit
    {
        private string _groupName;

        [Index]
        [MaxLength(255)]
        public string GroupName { get => _groupName; set => SetProperty(ref _groupName, value); }

        public override JalrotorEntityObjectType DataType() => JalrotorEntityObjectType.EntityObjectTypeGroup;
        public override string DataName() => GroupName;

        public override Expression<Func<T, bool>> ContentSearchExpression<T>(string search) => PropertyContains<T, OmOrganisationUnitGroup>(nameof(GroupName), search);

        public override bool Compare(OmDataEntity otherData)
        {
            OmOrganisationUnitGroup other = otherData as OmOrganisationUnitGroup;
            return CompareBase(otherData) && other != null && GroupName == other.GroupName && Description == other.Description;
        }
    }
}
