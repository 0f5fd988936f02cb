/*
 * A WPF user control that exposes two dependency properties, PanelType and Text, which callers can
 * set, bind or style on the control.
 */
using System.Windows;
using System.Windows.Controls;
using BridaTix.Enums;

namespace BridaTix.Controls
{
    /// <summary>
    /// Interaction logic for TextPanelControl.xaml
    /// </summary>
    public partial class TextPanelControl : UserControl
    {
        /// <summary>
        /// When PanelType is not set, it reads as TextPanelType.PanelTypeInfo, the default given in
        /// this metadata.
        /// </summary>
        public static readonly DependencyProperty PanelTypeProperty = DependencyProperty.Register(
            "PanelType",
            typeof(TextPanelType),
            typeof(TextPanelControl),
            new PropertyMetadata(TextPanelType.PanelTypeInfo));

        public TextPanelType PanelType
        {
            get => (TextPanelType)GetValue(PanelTypeProperty);
            set => SetValue(PanelTypeProperty, value);
        }
        /// <summary>
        /// Text defaults to null, so a panel with nothing assigned holds no string.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(TextPanelControl),
            new PropertyMetadata(null));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public TextPanelControl()
        {
            InitializeComponent();
        }
    }
}
