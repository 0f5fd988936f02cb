using System;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// Common part of users and groups of the organisation tree; the tree itself is made of parent
    /// bindings.
    /// </summary>
    public abstract class OmOrganisationUnit : OmDataEntity
    {
        private string _description;
        private byte[] _image;

        [MaxLength]
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        public byte[] Image { get => _image; set => SetProperty(ref _image, value); }

        /// <summary>
        /// Avatar colour.
        /// </summary>
        public int Color { get; set; }

        public override string ExtendedDataName() => DataName();
        public override string TypedDataName() => DataName();
        public override string DataTypeName() => string.Empty;
        public override string GetImageName() => null;

        protected static Expression<Func<T, bool>> PropertyContains<T, TUnit>(string propertyName, string search)
        {
            ParameterExpression parm = Expression.Parameter(typeof(T), "d");
            return Expression.Lambda<Func<T, bool>>(
                Expression.Call(
                    Expression.Property(Expression.TypeAs(parm, typeof(TUnit)), typeof(TUnit).GetProperty(propertyName)),
                    typeof(string).GetMethod("Contains", new Type[] { typeof(string) }),
                    Expression.Constant(search)),
                parm);
        }
    }
}
