/*
 * Copies option objects from the Jalrotor and Mto model into the matching Om option types.
 * GetOption is the entry point. It finds the concrete source type through a chain of casts and
 * hands the object to one of the typed Convert overloads. Each overload copies the shared identity
 * fields (Id, ParentDataId, DataId, Name, Category), translates Group through GetGroup, and then
 * copies the value fields of that option kind. No state is kept between calls, and each call
 * builds a new destination object from a source it only reads.
 */
using System;
using PelreTec.Structure;
using QuaveVia.PsrService;

namespace JalneRio.Extensions
{
    static class JalrotorToOmOptionExtension
    {
        /// <summary>
        /// The group is carried across by member name, not by number: the source value's name is
        /// parsed as an OmOptionGroup. If a named source member has no member of the same name in
        /// OmOptionGroup, Enum.Parse throws ArgumentException, and that exception comes out of
        /// whichever Convert overload called it.
        /// </summary>
        private static OmOptionGroup GetGroup(JalrotorOption src)
        {
            return (OmOptionGroup) Enum.Parse(typeof(OmOptionGroup), src.Group.ToString());
        }

        /// <summary>
        /// String options keep their text in ValueString on both sides; the remaining fields follow
        /// the common identity-plus-group pattern.
        /// </summary>
        public static OmOptionString Convert(this JalrotorOptionString src)
        {
            var group = GetGroup(src);
            return new OmOptionString { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueString = src.ValueString };
        }

        /// <summary>
        /// EncryptedPassword is copied as stored; nothing here decrypts or re-encrypts it.
        /// </summary>
        public static OmOptionPassword Convert(this MtoOptionPassword src)
        {
            var group = GetGroup(src);
            return new OmOptionPassword { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, EncryptedPassword = src.EncryptedPassword };
        }

        public static OmOptionInteger Convert(this MtoOptionInteger src)
        {
            var group = GetGroup(src);
            return new OmOptionInteger { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueInteger = src.ValueInteger };
        }

        /// <summary>
        /// Field names differ across the boundary: ValueMinInteger and ValueMaxInteger land in
        /// ValueIntMin and ValueIntMax. No check is made here that ValueInteger lies inside that
        /// range.
        /// </summary>
        public static OmOptionIntegerExt Convert(this MtoOptionIntegerExt src)
        {
            var group = GetGroup(src);
            return new OmOptionIntegerExt { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueInteger = src.ValueInteger, ValueIntMin = src.ValueMinInteger, ValueIntMax = src.ValueMaxInteger };
        }

        public static OmOptionDouble Convert(this MtoOptionDouble src)
        {
            var group = GetGroup(src);
            return new OmOptionDouble { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueDouble = src.ValueDouble };
        }

        /// <summary>
        /// The double range keeps the same names on both sides, ValueDoubleMin and ValueDoubleMax,
        /// and is copied without checking that ValueDouble lies inside it.
        /// </summary>
        public static OmOptionDoubleExt Convert(this MtoOptionDoubleExt src)
        {
            var group = GetGroup(src);
            return new OmOptionDoubleExt { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueDouble = src.ValueDouble, ValueDoubleMin = src.ValueDoubleMin, ValueDoubleMax = src.ValueDoubleMax };
        }

        public static OmOptionDateTime Convert(this MtoOptionDateTime src)
        {
            var group = GetGroup(src);
            return new OmOptionDateTime { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueDateTime = src.ValueDateTime };
        }

        public static OmOptionBoolean Convert(this MtoOptionBoolean src)
        {
            var group = GetGroup(src);
            return new OmOptionBoolean { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueBoolean = src.ValueBoolean };
        }

        /// <summary>
        /// The selected item and the item collection are assigned as they are; the source property
        /// Items becomes ValueItems.
        /// </summary>
        public static OmOptionList Convert(this MtoOptionList src)
        {
            var group = GetGroup(src);
            return new OmOptionList { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueSelectedItem = src.ValueSelectedItem, ValueItems = src.Items };
        }

        public static OmOptionFile Convert(this MtoOptionFile src)
        {
            var group = GetGroup(src);
            return new OmOptionFile { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueFilePath = src.ValueFilePath };
        }

        public static OmOptionFolder Convert(this MtoOptionFolder src)
        {
            var group = GetGroup(src);
            return new OmOptionFolder { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueFolderPath = src.ValueFolderPath };
        }

        public static OmOptionTime Convert(this MtoOptionTime src)
        {
            var group = GetGroup(src);
            return new OmOptionTime { Id = src.Id, ParentDataId = src.ParentDataId, DataId = src.DataId, Name = src.Name, Category = src.Category, Group = group, ValueTime = src.ValueTime };
        }

        /// <summary>
        /// Tests run from the most derived type to the least. Ext types are checked before their
        /// base types, because if MtoOptionIntegerExt derives from MtoOptionInteger,
        /// testing the base first would drop the min and max values. Keep that order when adding
        /// types.
        /// </summary>
        public static OmOption GetOption(this JalrotorOption src)
        {
            // Only the first successful cast converts. For example, an MtoOptionIntegerExt
            // instance stops at the extIntOption test and never reaches the plain integer branch,
            // so its min and max survive.
            var textOption = src as JalrotorOptionString;
            if (textOption != null)
            {
                return textOption.Convert();
            }

            var passwordOption = src as MtoOptionPassword;
            if (passwordOption != null)
            {
                return passwordOption.Convert();
            }

            var extIntOption = src as MtoOptionIntegerExt;
            if (extIntOption != null)
            {
                return extIntOption.Convert();
            }

            var intOption = src as MtoOptionInteger;
            if (intOption != null)
            {
                return intOption.Convert();
            }

            var extDoubleOption = src as MtoOptionDoubleExt;
            if (extDoubleOption != null)
            {
                return extDoubleOption.Convert();
            }

            var doubleOption = src as MtoOptionDouble;
            if (doubleOption != null)
            {
                return doubleOption.Convert();
            }

            var dateTimeOption = src as MtoOptionDateTime;
            if (dateTimeOption != null)
            {
                return dateTimeOption.Convert();
            }

            var booleanOption = src as MtoOptionBoolean;
            if (booleanOption != null)
            {
                return booleanOption.Convert();
            }

            var listOption = src as MtoOptionList;
            if (listOption != null)
            {
                return listOption.Convert();
            }

            var fileOption = src as MtoOptionFile;
            if (fileOption != null)
            {
                return fileOption.Convert();
            }

            var folderOption = src as MtoOptionFolder;
            if (folderOption != null)
            {
                return folderOption.Convert();
            }

            var timeOption = src as MtoOptionTime;
            if (timeOption != null)
            {
                return timeOption.Convert();
            }


            // Reached when no cast matched. A null src also ends here, because every as-cast
            // yields null, and then src.GetType() throws NullReferenceException instead of this
            // exception.
            throw new NotImplementedException("Invalid option-type " + src.GetType().FullName);
        }
    }
}
