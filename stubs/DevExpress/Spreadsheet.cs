// Stands in for DevExpress (DevExpress.XtraSpreadsheet options and DevExpress.Xpf.Spreadsheet.SpreadsheetOptionsBase): the spreadsheet behaviour options behind 002's bindable mirrors.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace DevExpress.XtraSpreadsheet
{
    public enum DocumentCapability { Default, Disabled, Enabled, Hidden }

    public class OptionChangedEventArgs : EventArgs
    {
        public OptionChangedEventArgs(string name, object newValue)
        {
            Name = name;
            NewValue = newValue;
        }

        public string Name { get; }
        public object NewValue { get; }
    }

    /// <summary>Engine-side options: each property starts at Default and reports every real change through Changed.</summary>
    public abstract class SpreadsheetBehaviorOptionsBase
    {
        readonly Dictionary<string, DocumentCapability> values = new Dictionary<string, DocumentCapability>();

        public event EventHandler<OptionChangedEventArgs> Changed;

        protected DocumentCapability Get([CallerMemberName] string name = null) => values.TryGetValue(name, out var value) ? value : DocumentCapability.Default;

        protected void Set(DocumentCapability value, [CallerMemberName] string name = null)
        {
            if (Get(name) == value)
                return;
            values[name] = value;
            Changed?.Invoke(this, new OptionChangedEventArgs(name, value));
        }
    }

    public class SpreadsheetColumnBehaviorOptions : SpreadsheetBehaviorOptionsBase
    {
        public DocumentCapability Insert { get => Get(); set => Set(value); }
        public DocumentCapability Delete { get => Get(); set => Set(value); }
        public DocumentCapability Resize { get => Get(); set => Set(value); }
        public DocumentCapability AutoFit { get => Get(); set => Set(value); }
        public DocumentCapability Hide { get => Get(); set => Set(value); }
        public DocumentCapability Unhide { get => Get(); set => Set(value); }
    }

    public class SpreadsheetRowBehaviorOptions : SpreadsheetBehaviorOptionsBase
    {
        public DocumentCapability Insert { get => Get(); set => Set(value); }
        public DocumentCapability Delete { get => Get(); set => Set(value); }
        public DocumentCapability Resize { get => Get(); set => Set(value); }
        public DocumentCapability AutoFit { get => Get(); set => Set(value); }
        public DocumentCapability Hide { get => Get(); set => Set(value); }
        public DocumentCapability Unhide { get => Get(); set => Set(value); }
    }

    public class SpreadsheetWorksheetBehaviorOptions : SpreadsheetBehaviorOptionsBase
    {
        public DocumentCapability Insert { get => Get(); set => Set(value); }
        public DocumentCapability Delete { get => Get(); set => Set(value); }
        public DocumentCapability Rename { get => Get(); set => Set(value); }
        public DocumentCapability Hide { get => Get(); set => Set(value); }
        public DocumentCapability Unhide { get => Get(); set => Set(value); }
        public DocumentCapability TabColor { get => Get(); set => Set(value); }
    }

    public class SpreadsheetGroupBehaviorOptions : SpreadsheetBehaviorOptionsBase
    {
        public DocumentCapability Group { get => Get(); set => Set(value); }
        public DocumentCapability Ungroup { get => Get(); set => Set(value); }
        public DocumentCapability Collapse { get => Get(); set => Set(value); }
        public DocumentCapability Expand { get => Get(); set => Set(value); }
        public DocumentCapability ChangeSettings { get => Get(); set => Set(value); }
        public DocumentCapability CollapseExpandOnProtectedSheet { get => Get(); set => Set(value); }
        public DocumentCapability CollapseExpandOnReadOnlyControl { get => Get(); set => Set(value); }
    }

    public class SpreadsheetProtectionBehaviorOptions : SpreadsheetBehaviorOptionsBase
    {
        public DocumentCapability ProtectSheet { get => Get(); set => Set(value); }
        public DocumentCapability UnprotectSheet { get => Get(); set => Set(value); }
        public DocumentCapability ProtectWorkbook { get => Get(); set => Set(value); }
        public DocumentCapability UnprotectWorkbook { get => Get(); set => Set(value); }
        public DocumentCapability AllowUsersToEditRange { get => Get(); set => Set(value); }
    }

    public class SpreadsheetDataValidationBehaviorOptions : SpreadsheetBehaviorOptionsBase
    {
        public DocumentCapability ModifyValidationRules { get => Get(); set => Set(value); }
        public DocumentCapability CircleInvalidData { get => Get(); set => Set(value); }
        public DocumentCapability ClearValidationCircles { get => Get(); set => Set(value); }
    }
}

namespace DevExpress.Xpf.Spreadsheet
{
    /// <summary>
    /// Mirrors engine options (Source) as dependency properties. When a Source is set, the values set
    /// here that are not default are pushed to it and then all values are read back; later engine
    /// changes come in through UpdateProperty, and local changes go out through UpdateSourceProperty.
    /// </summary>
    public abstract class SpreadsheetOptionsBase<T> : DependencyObject where T : DevExpress.XtraSpreadsheet.SpreadsheetBehaviorOptionsBase
    {
        T source;

        public T Source
        {
            get { return source; }
            set
            {
                if (source != null)
                    source.Changed -= OnSourceChanged;
                source = value;
                if (source == null)
                    return;
                UpdateSourceProperties();
                UpdateAllProperties();
                source.Changed += OnSourceChanged;
            }
        }

        void OnSourceChanged(object sender, DevExpress.XtraSpreadsheet.OptionChangedEventArgs e) => UpdateProperty(e.Name, e.NewValue);

        /// <summary>Runs the write to Source, or nothing while there is no Source.</summary>
        protected void UpdateSourceProperty(Action update)
        {
            if (Source != null)
                update();
        }

        protected object GetDefaultValue(DependencyProperty property) => property.GetMetadata(GetType()).DefaultValue;

        protected abstract void UpdateSourceProperties();
        protected abstract void UpdateProperty(string propertyName, object value);
        protected abstract void UpdateAllProperties();
    }
}
