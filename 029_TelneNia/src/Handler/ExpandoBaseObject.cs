/*
 * Base for objects that hold a string Value and print as it.
 */
using System.Dynamic;

namespace TelneNia.Handler
{
    public abstract class ExpandoBaseObject
    {
        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
