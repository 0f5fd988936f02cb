using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using AlleRo;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// Common part of password, form and document containers.
    /// </summary>
    public abstract class OmContainerBase : OmDataEntity
    {
        private string _name;
        private string _description;
        private OmContainerType _containerType;

        [Index]
        [MaxLength(255)]
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        [MaxLength]
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        [Index]
        public OmContainerType ContainerType
        {
            get => _containerType;
            set => SetProperty(ref _containerType, value);
        }

        public override JalrotorEntityObjectType DataType()
        {
            switch (ContainerType)
            {
                case OmContainerType.ContainerPassword:
                    return JalrotorEntityObjectType.EntityObjectTypePassword;
                case OmContainerType.ContainerDocument:
                    return JalrotorEntityObjectType.EntityObjectTypeDocument;
                case OmContainerType.ContainerItem:
                    return JalrotorEntityObjectType.EntityObjectTypeContainerItem;
            }
            return JalrotorEntityObjectType.EntityObjectTypeFormular;
        }

        /// <summary>
        /// d =&gt; (d as OmContainer).Name.Contains(search), on the mapped type, so LINQ to Entities translates it.
        /// </summary>
        public override Expression<Func<T, bool>> ContentSearchExpression<T>(string search)
        {
            ParameterExpression parm = Expression.Parameter(typeof(T), "d");
            return Expression.Lambda<Func<T, bool>>(
                Expression.Call(
                    Expression.Property(Expression.TypeAs(parm, typeof(OmContainer)), typeof(OmContainerBase).GetProperty(nameof(Name))),
                    typeof(string).GetMethod("Contains", new Type[] { typeof(string) }),
                    Expression.Constant(search)),
                parm);
        }

        /// <summary>
        /// Stored as numbers by position, so new members go at the end.
        /// </summary>
        public enum OmContainerType
        {
            ContainerPassword,
            ContainerFormular,
            ContainerDocument,
            ContainerItem,
        }
    }
}
