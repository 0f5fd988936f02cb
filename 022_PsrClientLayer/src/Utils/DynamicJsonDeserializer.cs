using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Web.Script.Serialization;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Lets <see cref="JavaScriptSerializer"/> give JSON objects as dynamic objects, so their members
    /// are read by name (e.g. template.Command).
    /// </summary>
    public class DynamicJsonDeserializer : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes => new[] { typeof(object) };

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer) =>
            dictionary == null ? null : new DynamicJsonObject(dictionary);

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) =>
            throw new NotSupportedException();

        private class DynamicJsonObject : DynamicObject
        {
            private readonly IDictionary<string, object> _dictionary;

            public DynamicJsonObject(IDictionary<string, object> dictionary)
            {
                _dictionary = dictionary;
            }

            /// <summary>
            /// A missing member reads as null; nested objects and lists are wrapped the same way.
            /// </summary>
            public override bool TryGetMember(GetMemberBinder binder, out object result)
            {
                _dictionary.TryGetValue(binder.Name, out result);
                result = Wrap(result);
                return true;
            }

            private static object Wrap(object value)
            {
                if (value is IDictionary<string, object> dictionary)
                    return new DynamicJsonObject(dictionary);
                if (value is IList list && !(value is string))
                    return list.Cast<object>().Select(Wrap).ToList();
                return value;
            }
        }
    }
}
