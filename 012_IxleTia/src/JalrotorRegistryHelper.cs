/*
 * Saves the public properties of a settings object to the registry and reads them back, using
 * reflection and the key wrapper opened at construction. Properties marked RegistryIgnore are
 * skipped. A property marked RegistryCategory holds a nested object, and its values go under a
 * sub-key named by the attribute's Name. A property marked RegistryList holds a collection, and
 * each item gets its own sub-key under the list's category key. Any other property is written as a
 * plain value. SaveToRegistry and LoadFromRegistry catch every exception and report failure as
 * false or default(T).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using System.Threading.Tasks;
using System.Collections;

namespace IxleTia {
    /// <summary>
    /// RegistryObject is both the source for saves and the target that loads fill in place.
    /// </summary>
    public class JalrotorRegistryHelper<T> : IDisposable {
        /// <summary>
        /// Every read or write made without an explicit parent key goes to the application key this
        /// wrapper opened.
        /// </summary>
        private readonly JalrotorRegistry _registry;

        public JalrotorRegistryHelper(T obj, RegistryKey key, string path) {
            _registry=new JalrotorRegistry(key, path);
            RegistryObject=obj;
        }

        public Task<bool> SaveToRegistryAsync() {
            return Task.Run(() => SaveToRegistry());
        }
        /// <summary>
        /// An exception from a property getter or from registry access yields false, and values
        /// written before the failure stay in the registry.
        /// </summary>
        public bool SaveToRegistry() {
            try {
                SavePropertiesToRegistry(RegistryObject, "");
            }
            catch (Exception) {
                return false;
            }
            return true;
        }

        public Task<T> LoadFromRegistryAsync() {
            return Task.Run(() => LoadFromRegistry());
        }
        /// <summary>
        /// On an exception this returns default(T), but properties already set on RegistryObject
        /// before the failure keep their new values.
        /// </summary>
        public T LoadFromRegistry() {
            try {
                LoadPropertiesFromRegistry(RegistryObject, "");
            }
            catch (Exception) {
                return default(T);
            }
            return RegistryObject;
        }

        #region internal

        #region Save

        /// <summary>
        /// Plain values are written to the sub-key named category, under key or under the
        /// application key when key is null.
        /// </summary>
        private void SavePropertiesToRegistry(object parent, string category = "", RegistryKey key = null) {
            var props = parent.GetType().GetProperties();
            foreach (var property in props) {
                if (HasAttribute(property, typeof(RegistryIgnore))) { continue; }

                //category kann sich ändern, es ist auch möglich dass category ein subkey ist.
                var currCategory = category;
                // Category attributes are only looked at while no category is passed in, so inside
                // a section a nested RegistryCategory property is handled like any other property.
                if (string.IsNullOrEmpty(currCategory)) {
                    foreach (var customAttr in property.GetCustomAttributes(true)) {
                        if (customAttr is RegistryCategory catAttribute) {
                            currCategory=catAttribute.Name;
                            var section = property.GetValue(parent, null);
                            // A null section writes nothing, yet the continue below still skips
                            // the property because currCategory was already set from the
                            // attribute.
                            if (section != null) { SavePropertiesToRegistry(section, currCategory, key); }
                        }
                    }

                    if (!string.IsNullOrEmpty(currCategory)) { continue; }
                }


                //objekt speichern, wenn registry list läd er die eingestellten properties automatisch
                if (HasAttribute(property, typeof(RegistryList))) { SaveRegistryList(parent, property, key); }
                else {
                    //Save entity
                    var obj = property.GetValue(parent, null);
                    // A null value is not written, so any value stored earlier for that property
                    // stays in the registry.
                    if (obj != null) { _registry.WriteValue(currCategory, property.Name, obj, key); }
                }
            }
        }

        private void SaveRegistryList(object instance, PropertyInfo property, RegistryKey key = null) {
            // A null value or one that is not IEnumerable is skipped without error.
            if (!(property.GetValue(instance, null) is IEnumerable collection)) { return; }

            var attrs = property.GetCustomAttributes(true);
            if (attrs == null || attrs.Length == 0) { return; }

            var keyField = "";
            var category = "";
            // If several RegistryList attributes are found, the last one wins.
            foreach (var attr in attrs) {
                if (attr is RegistryList itemCustomAttr) {
                    keyField=itemCustomAttr.NameField;
                    category=itemCustomAttr.CategoryName;
                }
            }


            // The list's section is cleared and recreated, so items no longer in the list are not
            // loaded again; its key becomes the parent for every item's sub-key.
            if (!string.IsNullOrEmpty(category)) { _registry.DeleteSubkeyTree(category); key = _registry.WriteSubkey(category); }
            // currCategory is not reset for each item, and "as string" gives null for a name field
            // that is not a string. With category "Users" and items named "A" and "B", the values
            // end up under Users\A and Users\B.
            var currCategory = "";
            foreach (var obj in collection) {
                foreach (var subProperty in obj.GetType().GetProperties()) {
                    if (subProperty.Name == keyField) { currCategory=subProperty.GetValue(obj, null) as string; } //den currCategory name holen um danach den Wert Objekt zu speichern
                }
                SavePropertiesToRegistry(obj, currCategory, key);
            }
        }
        #endregion

        #region Load

        /// <summary>
        /// Runtime types are compared exactly, so an attribute that derives from attr does not
        /// match.
        /// </summary>
        private bool HasAttribute(PropertyInfo property, Type attr) {
            if (property==null ||
                attr==null) {
                return false;
            }

            var attributes = property.GetCustomAttributes(true);
            if (attributes.Length==0) { return false; }

            return attributes.Any(a => a.GetType()==attr);
        }

        private void LoadPropertiesFromRegistry(object obj, string category = "", RegistryKey parent = null) {
            if (obj==null) { return; }

            var props = obj.GetType().GetProperties();
            foreach (var property in props) {
                var key = category; // default value is category
                if (HasAttribute(property, typeof(RegistryIgnore))) { continue; }

                //setze category falls im registryet ein RegistryCategory Attribute ist, dieses überschreibt category
                var hasCat = false;
                // RegistryCategory applies at any depth here, unlike saving. The property always
                // gets a new instance of its type, which needs a parameterless constructor, and
                // the section is read under the application key.
                foreach (var customAttr in property.GetCustomAttributes(true)) {
                    if (customAttr is RegistryCategory catAttribute) {
                        hasCat=true;
                        key=catAttribute.Name;
                        var newClass = Activator.CreateInstance(property.PropertyType);
                        property.SetValue(obj, newClass);
                        LoadPropertiesFromRegistry(newClass, key);
                    }
                }
                if (hasCat) { continue; }

                //objekt laden, wenn registry list läd er die eingestellten properties automatisch
                if (HasAttribute(property, typeof(RegistryList))) {
                    LoadRegistryList(obj, property, parent);
                }
                else {
                    // Load Entity
                    var valueObj = CastValue(property, _registry.ReadValue(key, property.Name, parent));
                    // An absent value leaves the property as it is, so defaults set by the object
                    // survive a load.
                    if (valueObj!=null) { property.SetValue(obj, valueObj); }
                }
            }
        }

        /// <summary>
        /// The list is rebuilt with one item for each sub-key of the category key under the
        /// application key, whatever the sub-keys are named.
        /// </summary>
        private void LoadRegistryList(object obj, PropertyInfo property, RegistryKey parent = null) {
            if (obj == null || property == null) { return; }

            //den key holen
            var category = "";
            foreach (var customAttr in property.GetCustomAttributes(true)) {
                if (customAttr is RegistryList itemCustomAttr) {
                    category=itemCustomAttr.CategoryName;
                    var _ = itemCustomAttr.NameField;
                }
            }

            // Only a property of exactly type List<X> is loaded. Otherwise the method returns and
            // the property keeps its value, although the category key has already been created by
            // then.
            var collection = Activator.CreateInstance(property.PropertyType) as IList;
            var list = _registry.GetSubkeyList(_registry.GetSubkey(category));

            Type itemType = null;
            if (collection != null && collection.GetType().IsGenericType && collection.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
                itemType=collection.GetType().GetGenericArguments()[0];
            }
            if (itemType==null) { return; }

            foreach (var key in list) {
                var item = Activator.CreateInstance(itemType);
                // The name-field property comes back too, because it was saved as a plain value in
                // the item's own sub-key.
                LoadPropertiesFromRegistry(item, "", key);
                collection.Add(item);
            }
            property.SetValue(obj, collection);
        }

        private object CastValue(PropertyInfo property, object value) {
            if (property == null || value == null) { return null; }

            // Only int, string, string[] and byte[] keep their type in the registry; every other
            // type is saved as its string form, so it is parsed back here.
            if (property.PropertyType == typeof(Guid)) { return new Guid(value as string); }
            if (property.PropertyType == typeof(bool)) { return bool.Parse(value.ToString()); }
            if (property.PropertyType.IsEnum) { return Enum.Parse(property.PropertyType, value.ToString()); }
            // A string is converted to the property type, so "42" for a long property becomes 42L.
            // Values of any other kind are returned unchanged.
            return value is string ? Convert.ChangeType(value, property.PropertyType) : value;
        }
        #endregion


        /// <summary>
        /// Closes the application key held by the wrapped registry.
        /// </summary>
        public void Dispose() {
            _registry?.Dispose();
        }
        #endregion

        #region Properties

        /// <summary>
        /// If this is null, SaveToRegistry returns false and LoadFromRegistry returns null.
        /// </summary>
        public T RegistryObject { get; set; }

        #endregion
    }
}
