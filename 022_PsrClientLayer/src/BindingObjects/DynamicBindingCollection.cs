/*
 * Lets list bindings work with rows whose columns are defined at run time. The collection
 * implements ITypedList, so when it is asked for item properties it returns one
 * DynamicPropertyDescriptor per registered name and type. Each row is a DynamicBindingItem, a
 * string-keyed dictionary that those descriptors read and write by name. DynamicItemColumn pairs a
 * field name with column settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class DynamicBindingCollection<T> : ObservableCollection<T>, ITypedList
    {
        public Dictionary<string, Type> Properties = new Dictionary<string, Type>();

        public void AddProperty(string propertyName, Type propertyType)
        {
            // Duplicate names are ignored, and the first registered type stays.
            if (!Properties.ContainsKey(propertyName))
                Properties.Add(propertyName, propertyType);
        }

        public void RemoveProperty(string propertyName)
        {
            if (Properties.ContainsKey(propertyName))
                Properties.Remove(propertyName);
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // listAccessors is not used, so every request gets the same flat set. A new descriptor
            // array is built on each call, in the dictionary's enumeration order.
            var ret = Properties.Select(c => new DynamicPropertyDescriptor<T>(c.Key, null, c.Value)).ToArray();
            return new PropertyDescriptorCollection(ret);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return typeof(T).Name;
        }
    }

    public class DynamicBindingItem<T> : Dictionary<string, object>
    {
        public T DynamicDataObject { get; }

        public DynamicBindingItem(T data)
        {
            DynamicDataObject = data;
        }

        /// <summary>
        /// Keeps the existing value instead of throwing, as Dictionary.Add would for a duplicate
        /// key.
        /// </summary>
        public void AddIfNotExists(string key, object value)
        {
            if (ContainsKey(key))
                return;

            Add(key, value);
        }
    }

    public class DynamicItemColumn
    {
        public string FieldName { get; set; }
        public ColumnSettingsType Settings { get; set; }
    }
}
