using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using AlleRo;
using Newtonsoft.Json;

namespace PelreTec.Structure
{
    /// <summary>
    /// One field of a container. Long text lives in ValueMemo; secrets keep only a token in Value.
    /// </summary>
    public class OmContainerItem : OmDataEntity
    {
        private string _name;
        private string _description;
        private string _value;
        private string _valueMemo;
        private DateTime? _valueDate;
        private bool? _valueBool;
        private int? _valueInt;
        private decimal? _valueDecimal;
        private OmContainerItemType _containerItemType;
        private Guid _containerId;
        private Guid? _baseContainerItemId;
        private Guid? _policyId;
        private OmPolicy _policy;
        private bool _checkPolicy = true;
        private bool _noPermission;
        private bool _isProtected;
        private bool _mandatory;
        private int _minLength;
        private int _maxLength;
        private string _regex;
        private string _allowedChars;
        private bool _allowOnlyGeneratedPasswords;
        private bool _secretValueRequiredReason;
        private int _quality;
        private string _listItemsSerialized;
        private OmContainerItemDescHighlight _containerItemDescHighlightType;
        private string _oldVersionFieldName;
        private OmContainerItem _baseContainerItem;
        private List<OmDataBinding> _childDataBindings;

        public OmContainerItem()
        {
        }

        public OmContainerItem(OmContainerItemType containerItemType)
        {
            _containerItemType = containerItemType;
        }

        [Index]
        [MaxLength(255)]
        public string Name { get => _name; set => SetProperty(ref _name, value); }

        [MaxLength]
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        [Index]
        [MaxLength(450)]
        public string Value { get => _value; set => SetProperty(ref _value, value); }

        [MaxLength]
        public string ValueMemo { get => _valueMemo; set => SetProperty(ref _valueMemo, value); }

        public DateTime? ValueDate { get => _valueDate; set => SetProperty(ref _valueDate, value.CorrectDateTimeKindLocal()); }

        public bool? ValueBool { get => _valueBool; set => SetProperty(ref _valueBool, value); }

        public int? ValueInt { get => _valueInt; set => SetProperty(ref _valueInt, value); }

        public decimal? ValueDecimal { get => _valueDecimal; set => SetProperty(ref _valueDecimal, value); }

        [Index]
        public OmContainerItemType ContainerItemType { get => _containerItemType; set => SetProperty(ref _containerItemType, value); }

        [Index]
        public Guid ContainerId { get => _containerId; set => SetProperty(ref _containerId, value); }

        [Index]
        public Guid? BaseContainerItemId { get => _baseContainerItemId; set => SetProperty(ref _baseContainerItemId, value); }

        [ForeignKey("BaseContainerItemId")]
        [JsonIgnore]
        public virtual OmContainerItem BaseContainerItem { get => _baseContainerItem; set => SetProperty(ref _baseContainerItem, value); }

        [ForeignKey("ParentDataId")]
        [JsonIgnore]
        public virtual List<OmDataBinding> ChildDataBindings { get => _childDataBindings; set => SetProperty(ref _childDataBindings, value); }

        public OmContainerItemDescHighlight ContainerItemDescHighlightType { get => _containerItemDescHighlightType; set => SetProperty(ref _containerItemDescHighlightType, value); }

        [MaxLength]
        public string OldVersionFieldName { get => _oldVersionFieldName; set => SetProperty(ref _oldVersionFieldName, value); }

        [Index]
        public Guid? PolicyId { get => _policyId; set => SetProperty(ref _policyId, value); }

        [ForeignKey("PolicyId")]
        [JsonIgnore]
        public virtual OmPolicy Policy { get => _policy; set => SetProperty(ref _policy, value); }

        public bool CheckPolicy { get => _checkPolicy; set => SetProperty(ref _checkPolicy, value); }

        /// <summary>
        /// Placeholder for an item the user may not see; only Id and Position are set.
        /// </summary>
        public bool NoPermission { get => _noPermission; set => SetProperty(ref _noPermission, value); }

        public bool IsProtected { get => _isProtected; set => SetProperty(ref _isProtected, value); }

        public bool Mandatory { get => _mandatory; set => SetProperty(ref _mandatory, value); }

        public int MinLength { get => _minLength; set => SetProperty(ref _minLength, value); }

        public int MaxLength { get => _maxLength; set => SetProperty(ref _maxLength, value); }

        [MaxLength]
        public string Regex { get => _regex; set => SetProperty(ref _regex, value); }

        [MaxLength]
        public string AllowedChars { get => _allowedChars; set => SetProperty(ref _allowedChars, value); }

        public bool AllowOnlyGeneratedPasswords { get => _allowOnlyGeneratedPasswords; set => SetProperty(ref _allowOnlyGeneratedPasswords, value); }

        public bool SecretValueRequiredReason { get => _secretValueRequiredReason; set => SetProperty(ref _secretValueRequiredReason, value); }

        /// <summary>
        /// Password quality of a password item.
        /// </summary>
        public int Quality { get => _quality; set => SetProperty(ref _quality, value); }

        [MaxLength]
        public string ListItemsSerialized { get => _listItemsSerialized; set => SetProperty(ref _listItemsSerialized, value); }

        /// <summary>
        /// The choices of a list item, stored as JSON in ListItemsSerialized.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<string> ListItems
        {
            get => _listItemsSerialized == null ? null : JsonConvert.DeserializeObject<List<string>>(_listItemsSerialized);
            set => ListItemsSerialized = value == null ? null : JsonConvert.SerializeObject(value);
        }

        public bool IsSecret() => ContainerItemType == OmContainerItemType.ContainerItemPassword || ContainerItemType == OmContainerItemType.ContainerItemPasswordMemo;

        public bool IsOtpItem() => ContainerItemType == OmContainerItemType.ContainerItemOtp;

        public override JalrotorEntityObjectType DataType() => JalrotorEntityObjectType.EntityObjectTypeContainerItem;
        public override string DataName() => Name;
        public override string TypedDataName() => Name;
        public override string DataTypeName() => string.Empty;
        public override string ExtendedDataName() => DataName();
        public override string GetImageName() => null;

        public override Expression<Func<T, bool>> ContentSearchExpression<T>(string search)
        {
            ParameterExpression parm = Expression.Parameter(typeof(T), "d");
            return Expression.Lambda<Func<T, bool>>(
                Expression.Call(
                    Expression.Property(Expression.TypeAs(parm, typeof(OmContainerItem)), typeof(OmContainerItem).GetProperty(nameof(Value))),
                    typeof(string).GetMethod("Contains", new Type[] { typeof(string) }),
                    Expression.Constant(search)),
                parm);
        }

        public override bool Compare(OmDataEntity otherData)
        {
            OmContainerItem other = otherData as OmContainerItem;
            return CompareBase(otherData) && other != null && Name == other.Name && Value == other.Value && ValueMemo == other.ValueMemo
                && ValueDate == other.ValueDate && ValueBool == other.ValueBool && ValueInt == other.ValueInt && ValueDecimal == other.ValueDecimal
                && ContainerItemType == other.ContainerItemType && ContainerId == other.ContainerId;
        }

        /// <summary>
        /// Same members and order as the service's container item types; stored as numbers by position.
        /// </summary>
        public enum OmContainerItemType
        {
            ContainerItemText,
            ContainerItemPassword,
            ContainerItemDate,
            ContainerItemCheck,
            ContainerItemUrl,
            ContainerItemEmail,
            ContainerItemPhone,
            ContainerItemList,
            ContainerItemHeader,
            ContainerItemMemo,
            ContainerItemPasswordMemo,
            ContainerItemInt,
            ContainerItemDecimal,
            ContainerItemUserName,
            ContainerItemIp,
            ContainerItemHostName,
            ContainerItemOtp,
            ContainerItemHtml,
            ContainerItemCommand,
            // Person and area fields of the field editor layout (028 ValidationService); no stored item has them
            PERSON, PERSON_MEMBER, AREA, OM_PERSON,
        }

        /// <summary>
        /// Same members as the service's description highlight.
        /// </summary>
        public enum OmContainerItemDescHighlight
        {
            ContainerItemDescHighlightNone,
            ContainerItemDescHighlightInfo,
            ContainerItemDescHighlightWarning,
            ContainerItemDescHighlightError,
        }
    }
}
