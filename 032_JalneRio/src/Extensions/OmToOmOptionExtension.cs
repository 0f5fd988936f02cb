/*
 * Converts the OmOption family of option objects into the matching Jalrotor/Mto option objects.
 * GetOption checks the runtime type of the source and hands it to one of eleven typed Convert
 * extension methods. Each Convert builds a new target object and copies the shared Id,
 * ParentDataId, DataId, Name and Category fields. It maps Group through GetGroup and then copies
 * the one value field that belongs to that option type. No state is kept between calls, so
 * conversions can run in any order.
 */
using QuaveVia.PsrService;
using PelreTec.Structure;

namespace JalneRio.Extensions
{
    internal static class OmToOmOptionExtension
    {
        private static JalrotorOptionGroup GetGroup(OmOption src)
        {
            // The group is mapped by enum member name, not by numeric value, so both enums must
            // share member names. A name missing from JalrotorOptionGroup makes Enum.Parse throw an
            // ArgumentException and stops the conversion of that option.
            return (JalrotorOptionGroup)System.Enum.Parse(typeof(JalrotorOptionGroup), src.Group.ToString());
        }

        /// <summary>
        /// GetGroup runs before the target object is built, so an unmappable group throws before
        /// anything is created. A null src throws a NullReferenceException inside GetGroup when it
        /// reads src.Group.
        /// </summary>
        public static JalrotorOptionString Convert(this OmOptionString src) { var group = GetGroup(src); return new JalrotorOptionString { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueString = src.ValueString }; }
        public static MtoOptionPassword Convert(this OmOptionPassword src) { var group = GetGroup(src); return new MtoOptionPassword { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, EncryptedPassword = src.EncryptedPassword }; }
        public static MtoOptionInteger Convert(this OmOptionInteger src) { var group = GetGroup(src); return new MtoOptionInteger { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueInteger = src.ValueInteger }; }
        /// <summary>
        /// The source bound properties ValueIntMin and ValueIntMax are copied into target
        /// properties with different names. The values are assigned as given, without comparing
        /// them: for example, a min of 0 and a max of 100 become ValueMinInteger 0 and
        /// ValueMaxInteger 100.
        /// </summary>
        public static MtoOptionIntegerExt Convert(this OmOptionIntegerExt src) { var group = GetGroup(src); return new MtoOptionIntegerExt { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueInteger = src.ValueInteger, ValueMinInteger = src.ValueIntMin, ValueMaxInteger = src.ValueIntMax }; }
        public static MtoOptionDouble Convert(this OmOptionDouble src) { var group = GetGroup(src); return new MtoOptionDouble { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueDouble = src.ValueDouble }; }
        public static MtoOptionDateTime Convert(this OmOptionDateTime src) { var group = GetGroup(src); return new MtoOptionDateTime { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueDateTime = src.ValueDateTime }; }
        public static MtoOptionBoolean Convert(this OmOptionBoolean src) { var group = GetGroup(src); return new MtoOptionBoolean { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueBoolean = src.ValueBoolean }; }
        /// <summary>
        /// The source property ValueItems is assigned to a target property named Items, while
        /// ValueSelectedItem keeps its name.
        /// </summary>
        public static MtoOptionList Convert(this OmOptionList src) { var group = GetGroup(src); return new MtoOptionList { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueSelectedItem = src.ValueSelectedItem, Items = src.ValueItems }; }
        public static MtoOptionFile Convert(this OmOptionFile src) { var group = GetGroup(src); return new MtoOptionFile { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueFilePath = src.ValueFilePath }; }
        public static MtoOptionFolder Convert(this OmOptionFolder src) { var group = GetGroup(src); return new MtoOptionFolder { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueFolderPath = src.ValueFolderPath }; }
        public static MtoOptionTime Convert(this OmOptionTime src) { var group = GetGroup(src); return new MtoOptionTime { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueTime = src.ValueTime }; }

        /// <summary>
        /// Each Convert return type must be convertible to JalrotorOption, so callers get one base
        /// type whatever the source subtype.
        /// </summary>
        public static JalrotorOption GetOption(this OmOption src)
        {
            // Cases are tested from top to bottom and the first type pattern that matches wins. A
            // type that derives from another listed type must therefore come before it, or the
            // base case would catch it.
            switch (src)
            {
                case OmOptionString t:       return t.Convert();
                case OmOptionPassword t:     return t.Convert();
                case OmOptionIntegerExt t:   return t.Convert();
                case OmOptionInteger t:      return t.Convert();
                case OmOptionDouble t:       return t.Convert();
                case OmOptionDateTime t:     return t.Convert();
                case OmOptionBoolean t:      return t.Convert();
                case OmOptionList t:         return t.Convert();
                case OmOptionFile t:         return t.Convert();
                case OmOptionFolder t:       return t.Convert();
                case OmOptionTime t:         return t.Convert();

                // A null src matches none of the type patterns and lands here. The src.GetType()
                // call then throws a NullReferenceException instead of the
                // NotImplementedException.
                default:
                    // Adding a new OmOption subtype requires both a Convert overload and a case
                    // above it. Without them, that subtype ends up here at runtime.
                    throw new System.NotImplementedException("Invalid option-type " + src.GetType().FullName);
            }
        }
    }
}
