/*
 * Bindable row describing one error: an optional id and name for the affected data, the error and
 * info texts, and whether that data sits in the recycle bin. Each setter goes through SetProperty,
 * which raises a change notification only when the new value differs from the stored one.
 */
using System;
using DevExpress.Mvvm;

namespace BridaTix.ViewModel {
    public class ErrorListItem : ViewModelBase {
        private Guid? _dataId;
        private string _dataName;
        private string _errorText;
        private string _infoText;
        private bool _dataInRecycleBin;

        public Guid? DataId {
            get => _dataId;
            set => SetProperty(ref _dataId, value, () => DataId);
        }

        public string DataName {
            get => _dataName;
            set => SetProperty(ref _dataName, value, () => DataName);
        }


        public string ErrorText {
            get => _errorText;
            set => SetProperty(ref _errorText, value, () => ErrorText);
        }

        public string InfoText {
            get => _infoText;
            set => SetProperty(ref _infoText, value, () => InfoText);
        }

        public bool DataInRecycleBin {
            get => _dataInRecycleBin;
            set => SetProperty(ref _dataInRecycleBin, value, () => DataInRecycleBin);
        }
    }
}
