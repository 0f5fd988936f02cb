/*
 * Adds to a culture item an IsLocalized flag whose setter raises PropertyChanged, so bound views
 * can react when the flag is set.
 */
using DevExpress.XtraReports.Localization.Native;
using System.ComponentModel;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors.Native {
    class CultureItemWrapper : CultureItem, INotifyPropertyChanged {
        bool isLocalized;

        public bool IsLocalized {
            get { return isLocalized; }
            set {
                isLocalized = value;
                // Each assignment raises the event, even with an unchanged value; with no
                // subscribers the null-conditional call does nothing.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLocalized)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public CultureItemWrapper(string name) : base(name) {}
        public CultureItemWrapper(string name, string displayName) : base(name, displayName) {}
    }
}
