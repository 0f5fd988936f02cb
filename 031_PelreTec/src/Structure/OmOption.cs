using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// A setting, stored for one data object (user, role, organisation unit) or globally when
    /// DataId is null. The subtype holds the value; all share the Options table.
    /// </summary>
    public abstract class OmOption : OmEntityWithGuid
    {
        private Guid? _dataId;
        private Guid? _parentDataId;
        private string _name;
        private string _category;
        private OmOptionGroup _group;
        private bool _onlyForAdmin;
        private string _description;

        [Index]
        public Guid? DataId { get => _dataId; set => SetProperty(ref _dataId, value); }

        /// <summary>
        /// The object the option was looked up for, which may differ from DataId; not stored.
        /// </summary>
        [NotMapped]
        public Guid? ParentDataId { get => _parentDataId; set => SetProperty(ref _parentDataId, value); }

        [Index]
        [MaxLength(450)]
        public string Name { get => _name; set => SetProperty(ref _name, value); }

        [MaxLength(500)]
        public string Category { get => _category; set => SetProperty(ref _category, value); }

        [Index]
        public OmOptionGroup Group { get => _group; set => SetProperty(ref _group, value); }

        public bool OnlyForAdmin { get => _onlyForAdmin; set => SetProperty(ref _onlyForAdmin, value); }

        [MaxLength]
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        /// <summary>
        /// The member of OmOptionTypes named as the subtype.
        /// </summary>
        [NotMapped]
        public OmOptionTypes OptionType => (OmOptionTypes)Enum.Parse(typeof(OmOptionTypes), GetType().Name);
    }

    public class OmOptionString : OmOption
    {
        private string _valueString;

        [MaxLength]
        public string ValueString { get => _valueString; set => SetProperty(ref _valueString, value); }
    }

    public class OmOptionDateTime : OmOption
    {
        private DateTime _valueDateTime;

        public DateTime ValueDateTime { get => _valueDateTime; set => SetProperty(ref _valueDateTime, value); }
    }

    public class OmOptionBoolean : OmOption
    {
        private bool _valueBoolean;

        public bool ValueBoolean { get => _valueBoolean; set => SetProperty(ref _valueBoolean, value); }
    }

    public class OmOptionList : OmOption
    {
        private string _valueSelectedItem;
        private string _valueItems;

        [MaxLength]
        public string ValueSelectedItem { get => _valueSelectedItem; set => SetProperty(ref _valueSelectedItem, value); }

        /// <summary>
        /// The choices of the list as stored text.
        /// </summary>
        [MaxLength]
        public string ValueItems { get => _valueItems; set => SetProperty(ref _valueItems, value); }
    }

    public class OmOptionFile : OmOption
    {
        private string _valueFilePath;

        [MaxLength]
        public string ValueFilePath { get => _valueFilePath; set => SetProperty(ref _valueFilePath, value); }
    }

    public class OmOptionFolder : OmOption
    {
        private string _valueFolderPath;

        [MaxLength]
        public string ValueFolderPath { get => _valueFolderPath; set => SetProperty(ref _valueFolderPath, value); }
    }

    public class OmOptionTime : OmOption
    {
        private TimeSpan _valueTime;

        [NotMapped]
        public TimeSpan ValueTime { get => _valueTime; set => SetProperty(ref _valueTime, value); }

        /// <summary>
        /// ValueTime as stored: SQLite has no time column type.
        /// </summary>
        public long ValueTimeTicks { get => ValueTime.Ticks; set => ValueTime = TimeSpan.FromTicks(value); }
    }

    public class OmOptionInteger : OmOption
    {
        private int _valueInteger;

        public int ValueInteger { get => _valueInteger; set => SetProperty(ref _valueInteger, value); }
    }

    public class OmOptionDouble : OmOption
    {
        private double _valueDouble;

        public double ValueDouble { get => _valueDouble; set => SetProperty(ref _valueDouble, value); }
    }

    public class OmOptionPassword : OmOption
    {
        private byte[] _encryptedPassword;

        public byte[] EncryptedPassword { get => _encryptedPassword; set => SetProperty(ref _encryptedPassword, value); }
    }

    public class OmOptionIntegerExt : OmOptionInteger
    {
        private int _valueIntMin;
        private int _valueIntMax;

        public int ValueIntMin { get => _valueIntMin; set => SetProperty(ref _valueIntMin, value); }

        public int ValueIntMax { get => _valueIntMax; set => SetProperty(ref _valueIntMax, value); }
    }

    public class OmOptionDoubleExt : OmOptionDouble
    {
        private double? _valueDoubleMin;
        private double? _valueDoubleMax;

        public double? ValueDoubleMin { get => _valueDoubleMin; set => SetProperty(ref _valueDoubleMin, value); }

        public double? ValueDoubleMax { get => _valueDoubleMax; set => SetProperty(ref _valueDoubleMax, value); }
    }
}
