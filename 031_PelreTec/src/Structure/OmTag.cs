using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using AlleRo;

namespace PelreTec.Structure
{
    /// <summary>
    /// A tag; "SysTagFavorite" is the system tag that marks favourites.
    /// </summary>
    public class OmTag : OmDataEntity
    {
        private string _name;
        private string _description;
        private int _color;
        private bool _systemTag;

        [Index]
        [MaxLength(255)]
        public string Name { get => _name; set => SetProperty(ref _name, value); }

        [MaxLength]
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        public int Color { get => _color; set => SetProperty(ref _color, value); }

        public bool SystemTag { get => _systemTag; set => SetProperty(ref _systemTag, value); }

        public int FilterUsageCount { get; set; }

        public DateTime LastFilterUsage { get; set; }

        public override JalrotorEntityObjectType DataType() => JalrotorEntityObjectType.EntityObjectTypeTag;
        public override string DataName() => Name;
        public override string TypedDataName() => Name;
        public override string DataTypeName() => string.Empty;
        public override string ExtendedDataName() => DataName();
        public override string GetImageName() => null;

        public override Expression<Func<T, bool>> ContentSearchExpression<T>(string search)
        {
            ParameterExpression parm = Expression.Parameter(typeof(T), "d");
            return Expression.Lambda<Func<T, bool>>(
                Expression.Call(
                    Expression.Property(Expression.TypeAs(parm, typeof(OmTag)), typeof(OmTag).GetProperty(nameof(Name))),
                    typeof(string).GetMethod("Contains", new Type[] { typeof(string) }),
                    Expression.Constant(search)),
                parm);
        }

        public override bool Compare(OmDataEntity otherData)
        {
            OmTag other = otherData as OmTag;
            return CompareBase(otherData) && other != null && Name == other.Name && Description == other.Description && SystemTag == other.SystemTag;
        }
    }
}
