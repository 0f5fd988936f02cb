// Stands in for DevExpress (DevExpress.Data, DevExpress.Data.Filtering, DevExpress.Utils, DevExpress.Utils.Serializing).
using System;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator { }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}

namespace DevExpress.Utils.Serializing
{
    [AttributeUsage(AttributeTargets.Property)]
    public class XtraSerializablePropertyAttribute : Attribute { }
}
