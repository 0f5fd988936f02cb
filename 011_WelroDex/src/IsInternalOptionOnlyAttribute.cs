using System;

namespace WelroDex
{
    /// <summary>
    /// This attribute defines, whether it is forbidden to change the option manually from out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class IsInternalOptionOnlyAttribute : Attribute
    {
        /// <summary>
        /// Marker only; it carries no data, so presence of the attribute is the whole meaning.
        /// </summary>
        public IsInternalOptionOnlyAttribute()
        {
        }
    }
}
