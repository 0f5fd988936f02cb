/*
 * Describes one named, typed column on DynamicBindingItem rows. Getting and setting cast the
 * component to DynamicBindingItem<T> and use the descriptor's name as the dictionary key.
 */
using System;
using System.ComponentModel;

namespace PsrClientLayer.BindingObjects
{
    public class DynamicPropertyDescriptor<T> : PropertyDescriptor
    {
        public DynamicPropertyDescriptor(string name, Attribute[] attrs, Type propertyType) : base(name, attrs)
        {
            PropertyType = propertyType;
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get { return typeof(T); }
        }

        public override object GetValue(object component)
        {
            // The dictionary indexer throws KeyNotFoundException when the row has no entry for
            // this name, so each row needs a value for every registered column. A component of
            // another type fails the cast.
            return ((DynamicBindingItem<T>)component)[Name];
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// This is the type passed to the constructor. SetValue stores any value without checking
        /// it against this type.
        /// </summary>
        public override Type PropertyType { get; }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            ((DynamicBindingItem<T>)component)[Name] = value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }
    }
}
