using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using AlleRo;

namespace PelreTec.Structure
{
    /// <summary>
    /// A role: members get its key through a right on the role.
    /// </summary>
    public class OmRole : OmDataEntity
    {
        private string _roleName;
        private string _description;

        [Index]
        [MaxLength(256)]
        public string RoleName { get => _roleName; set => SetProperty(ref _roleName, value); }

        [MaxLength]
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        public override JalrotorEntityObjectType DataType() => JalrotorEntityObjectType.EntityObjectTypeRole;
        public override string DataName() => RoleName;
        public override string TypedDataName() => RoleName;
        public override string DataTypeName() => string.Empty;
        public override string ExtendedDataName() => DataName();
        public override string GetImageName() => null;

        public override Expression<Func<T, bool>> ContentSearchExpression<T>(string search)
        {
            ParameterExpression parm = Expression.Parameter(typeof(T), "d");
            return Expression.Lambda<Func<T, bool>>(
                Expression.Call(
                    Expression.Property(Expression.TypeAs(parm, typeof(OmRole)), typeof(OmRole).GetProperty(nameof(RoleName))),
                    typeof(string).GetMethod("Contains", new Type[] { typeof(string) }),
                    Expression.Constant(search)),
                parm);
        }

        public override bool Compare(OmDataEntity otherData)
        {
            OmRole other = otherData as OmRole;
            return CompareBase(otherData) && other != null && RoleName == other.RoleName && Description == other.Description;
        }
    }
}
