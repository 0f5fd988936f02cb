using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one option of the option list. Setting its value or group marks it changed (saved by the list).
    /// </summary>
    public class OptionsBinding : PsrBindableBase
    {
        public OptionsBinding(JalrotorOption option)
        {
            Option = option;
        }

        private JalrotorOption _option;
        public JalrotorOption Option
        {
            get => _option;
            set => SetProperty(ref _option, value);
        }

        public Type OptionType => Option.GetType();

        public string Name => Option.Name;

        public string Category => Option.Category;

        public JalrotorOptionGroup Group
        {
            get => Option.Group;
            set
            {
                Option.Group = value;
                OptionChanged = true;
                OnPropertyChanged();
            }
        }

        public Guid? DataId
        {
            get => Option.DataId;
            set
            {
                Option.DataId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The value in the option's own type; time options in seconds, as the server takes them.
        /// </summary>
        public dynamic Value
        {
            get
            {
                switch (Option)
                {
                    case JalrotorOptionString o: return o.ValueString;
                    case MtoOptionInteger o: return o.ValueInteger;
                    case MtoOptionDouble o: return o.ValueDouble;
                    case MtoOptionBoolean o: return o.ValueBoolean;
                    case MtoOptionDateTime o: return o.ValueDateTime;
                    case MtoOptionFile o: return o.ValueFilePath;
                    case MtoOptionFolder o: return o.ValueFolderPath;
                    case MtoOptionList o: return o.ValueSelectedItem;
                    case MtoOptionTime o: return (int)o.ValueTime.TotalSeconds;
                    default: return null;
                }
            }
            set
            {
                switch (Option)
                {
                    case JalrotorOptionString o: o.ValueString = value; break;
                    case MtoOptionInteger o: o.ValueInteger = Convert.ToInt32(value); break;
                    case MtoOptionDouble o: o.ValueDouble = Convert.ToDouble(value); break;
                    case MtoOptionBoolean o: o.ValueBoolean = Convert.ToBoolean(value); break;
                    case MtoOptionDateTime o: o.ValueDateTime = Convert.ToDateTime(value); break;
                    case MtoOptionFile o: o.ValueFilePath = value; break;
                    case MtoOptionFolder o: o.ValueFolderPath = value; break;
                    case MtoOptionList o: o.ValueSelectedItem = value; break;
                    case MtoOptionTime o: o.ValueTime = TimeSpan.FromSeconds(Convert.ToDouble(value)); break;
                }
                OptionChanged = true;
                OnPropertyChanged();
            }
        }

        private string _encryptedValue;
        /// <summary>
        /// The plain text of an encrypted global option, decrypted with the current user's key on first read.
        /// </summary>
        public string EncryptedValue
        {
            get => _encryptedValue ?? (_encryptedValue = (Option as MtoOptionGlobalEncrypted)?.ValueEncrypted == null ? null : Session.OptionHandler.GetEncryptedOption(Name));
            set
            {
                _encryptedValue = value;
                OptionChanged = true;
                OnPropertyChanged();
            }
        }

        public bool OptionChanged { get; set; }

        private string _inheritedFrom;
        /// <summary>
        /// Name of the object the value is inherited from; empty when set on the shown object.
        /// </summary>
        public string InheritedFrom { get => _inheritedFrom; set => SetProperty(ref _inheritedFrom, value); }

        private ImageSource _inheritedFromImage;
        public ImageSource InheritedFromImage { get => _inheritedFromImage; set => SetProperty(ref _inheritedFromImage, value); }

        private IList<OptionChange> _optionChanges;
        /// <summary>
        /// The changes of this option between the versions the list shows.
        /// </summary>
        public IList<OptionChange> OptionChanges { get => _optionChanges; set => SetProperty(ref _optionChanges, value); }
    }
}
