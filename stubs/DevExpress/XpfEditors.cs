// Stands in for DevExpress (DevExpress.Xpf.Editors and its Settings, Helpers and Flyout namespaces): editors.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    /// <summary>An editor of one value; EditValueChanged is raised whenever EditValue changes.</summary>
    public class BaseEdit : Control
    {
        static BaseEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseEdit), new FrameworkPropertyMetadata(typeof(BaseEdit)));
        }

        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue)));
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(BaseEdit), new PropertyMetadata(false));
        public static readonly DependencyProperty AllowNullInputProperty =
            DependencyProperty.Register("AllowNullInput", typeof(bool), typeof(BaseEdit), new PropertyMetadata(true));

        public object EditValue { get { return GetValue(EditValueProperty); } set { SetValue(EditValueProperty, value); } }
        public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }

        public event EditValueChangedEventHandler EditValueChanged;

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(oldValue, newValue));
        }
    }

    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Simple }
    public enum ContentDisplayMode { None, Value, Content }

    public class TextEditBase : BaseEdit
    {
        public MaskType MaskType { get; set; }

        public string Text
        {
            get { return Convert.ToString(EditValue); }
            set { EditValue = value; }
        }
    }

    public class TextEdit : TextEditBase { }
    /// <summary>What is typed in its password box becomes EditValue, and an EditValue set from elsewhere shows in the box.</summary>
    public class PasswordBoxEdit : TextEditBase
    {
        private PasswordBox _passwordBox;

        static PasswordBoxEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PasswordBoxEdit), new FrameworkPropertyMetadata(typeof(PasswordBoxEdit)));
        }

        public int MaxLength { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _passwordBox = GetTemplateChild("PART_Password") as PasswordBox;
            if (_passwordBox != null)
            {
                _passwordBox.Password = Text;
                _passwordBox.PasswordChanged += (sender, e) => EditValue = _passwordBox.Password;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == EditValueProperty && _passwordBox != null && _passwordBox.Password != Text)
                _passwordBox.Password = Text;
        }
    }
    public class SearchControl : Control
    {
        static SearchControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchControl), new FrameworkPropertyMetadata(typeof(SearchControl)));
        }

        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(SearchControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public string SearchText { get { return (string)GetValue(SearchTextProperty); } set { SetValue(SearchTextProperty, value); } }
    }

    public class ComboBoxEdit : TextEdit
    {
        public static readonly DependencyProperty AllowRejectUnknownValuesProperty =
            DependencyProperty.Register("AllowRejectUnknownValues", typeof(bool), typeof(ComboBoxEdit), new PropertyMetadata(false));
        public static readonly DependencyProperty AllowSpinOnMouseWheelProperty =
            DependencyProperty.Register("AllowSpinOnMouseWheel", typeof(bool), typeof(ComboBoxEdit), new PropertyMetadata(true));
    }

    public class DateEdit : TextEdit
    {
        static DateEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DateEdit), new FrameworkPropertyMetadata(typeof(DateEdit)));
        }

        public DateTime DateTime
        {
            get { return EditValue is DateTime value ? value : DateTime.MinValue; }
            set { EditValue = value; }
        }
    }

    public class ImageEdit : BaseEdit
    {
        public ImageSource Source
        {
            get { return EditValue as ImageSource; }
            set { EditValue = value; }
        }

        public void Clear() => EditValue = null;
    }
}

namespace DevExpress.Xpf.Editors.Flyout
{
    public enum FlyoutPlacement { Top, Bottom, Left, Right }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : FrameworkContentElement
    {
        public string NullText { get; set; }
    }

    public class TextEditSettings : BaseEditSettings { }
    public class PopupColorEditSettings : BaseEditSettings { }

    public class CheckEditSettings : BaseEditSettings
    {
        public object Content { get; set; }
    }

    public class LookUpEditSettingsBase : BaseEditSettings
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(LookUpEditSettingsBase), new PropertyMetadata(null));

        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public bool IsTextEditable { get; set; } = true;
        public bool AllowSpinOnMouseWheel { get; set; } = true;
    }

    public class ComboBoxEditSettings : LookUpEditSettingsBase { }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    public static class ModifierKeysHelper
    {
        public static ModifierKeys GetKeyboardModifiers(InputEventArgs e) => e.Device is KeyboardDevice keyboard ? keyboard.Modifiers : Keyboard.Modifiers;
        public static bool NoModifiers(ModifierKeys modifiers) => modifiers == ModifierKeys.None;
    }
}
