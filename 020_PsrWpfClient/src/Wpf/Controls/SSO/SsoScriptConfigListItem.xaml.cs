/*
 * Backs a WPF list item control that shows one element of an SSO script configuration, keeping its
 * brushes, text, key and option flags in dependency properties so the XAML can bind to them. Most
 * CLR wrappers write the dependency property and then raise PropertyChanged under their own member
 * name; ScriptKey and ItemText only write the value. Copy builds a second control from this one's
 * values. The focus handlers give the item's text box a border while it holds focus and strip it
 * when focus leaves. When the text is left blank on an item whose data context shows the editor,
 * FocusLost is raised with this item so a listener can deal with the emptied element.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using PsrClientLayer.Annotations;
using PsrSsoLib;
using QuaveVia.PsrService;

namespace PsrWpfClient.Wpf.Controls.SSO
{
    /// <summary>
    /// Interaktionslogik für SsoScriptConfigListItem.xaml
    /// </summary>
    public partial class SsoScriptConfigListItem : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// InitializeComponent builds the XAML tree, including the KeyTextEdit box that the Loaded
        /// handler focuses.
        /// </summary>
        public SsoScriptConfigListItem()
        {
            this.InitializeComponent();
        }
          
        /// <summary>
        /// Values are assigned through the property setters, so they become local values on the new
        /// control; its PropertyChanged has no subscribers yet, so the setter notifications go
        /// nowhere.
        /// </summary>
        public SsoScriptConfigListItem Copy()
        {
            return new SsoScriptConfigListItem
            {
                ItemBackground = this.ItemBackground,
                IsOptionalItem = this.IsOptionalItem,
                
                ItemText = this.ItemText,
                ItemForeground = this.ItemForeground,
                ScriptKey = this.ScriptKey,
                ShowItemTextEdit = this.ItemIsTextEdit,
                ItemIsTextEdit = this.ItemIsTextEdit,

                KeyValue = this.KeyValue,
                AdditionalData = this.AdditionalData,
                ItemType = this.ItemType,
                ContainerItemType = ContainerItemType,

                CanSetText = this.CanSetText
            };
        }


        #region DependencyProperties

        

        /// <summary>
        /// None of these registrations supply a default value, so unset properties read as their
        /// type default: null for the brushes and ItemText, false for the bools and Key.None for
        /// ScriptKey.
        /// </summary>
        public static readonly DependencyProperty ItemBackgroundProperty =
            DependencyProperty.Register("ItemBackground",
            typeof(Brush), typeof(SsoScriptConfigListItem));

        public static readonly DependencyProperty ItemForegroundProperty =
            DependencyProperty.Register("ItemForeground",
            typeof(Brush), typeof(SsoScriptConfigListItem));

        public static readonly DependencyProperty ItemBorderBrushProperty =
            DependencyProperty.Register("ItemBorderBrush",
            typeof(Brush), typeof(SsoScriptConfigListItem));

        public static readonly DependencyProperty ScriptKeyProperty =
            DependencyProperty.Register("ScriptKey",
            typeof(Key), typeof(SsoScriptConfigListItem),
            new UIPropertyMetadata((d, e) =>
            {
                ((SsoScriptConfigListItem)d).ItemTextChanged();
            }));

        public static readonly DependencyProperty ItemTextProperty =
            DependencyProperty.Register("ItemText",
            typeof(string), typeof(SsoScriptConfigListItem),
            new UIPropertyMetadata((d, e) =>
            {
                ((SsoScriptConfigListItem)d).ItemTextChanged();
            }));


        public static readonly DependencyProperty ItemIsTextEditProperty =
            DependencyProperty.Register("ItemIsTextEdit",
            typeof(bool), typeof(SsoScriptConfigListItem)
            );

        public static readonly DependencyProperty ShowItemTextEditProperty =
            DependencyProperty.Register("ShowItemTextEdit", typeof(bool), typeof(SsoScriptConfigListItem));

        public static readonly DependencyProperty IsOptionalItemProperty =
            DependencyProperty.Register("IsOptionalItem", typeof(bool),
                typeof(SsoScriptConfigListItem));

        #endregion

        /// <summary>
        /// A plain auto-property rather than a dependency property, so it raises no change event
        /// and cannot be a binding target.
        /// </summary>
        public bool CanSetText { get; set; }


        /// <summary>
        /// A greyed out element that could be removed from a Script-Container
        /// </summary>
        public bool IsOptionalItem
        {
            get => (bool)GetValue(IsOptionalItemProperty);
            set
            {
                SetValue(IsOptionalItemProperty, value);
                // CallerMemberName fills in "IsOptionalItem"; a value written by a binding or a
                // direct SetValue call bypasses this setter and raises no PropertyChanged.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// To indicate that the script configuration was altered. E.g. Message Box text was changed by the user
        /// </summary>
        public bool IsDummyElement { get; set; }

        public Brush ItemBackground
        {
            get => (Brush)GetValue(ItemBackgroundProperty);
            set
            {
                SetValue(ItemBackgroundProperty, value);
                OnPropertyChanged();
            }
        }

        public Brush ItemForeground
        {
            get => (Brush)GetValue(ItemForegroundProperty);
            set
            {
                SetValue(ItemForegroundProperty, value);
                OnPropertyChanged();
            }
        }

        public Brush ItemBorderBrush
        {
            get => (Brush)GetValue(ItemBorderBrushProperty);
            set
            {
                SetValue(ItemBorderBrushProperty, value);
                OnPropertyChanged();
            }
        }

        public Key ScriptKey
        {
            get => (Key)GetValue(ScriptKeyProperty);
            // Unlike most wrappers here, this setter raises no PropertyChanged; only the
            // dependency property callback runs.
            set => SetValue(ScriptKeyProperty, value);
        }

        public string KeyValue { get; set; }

        public string ItemText
        {
            get => (string)GetValue(ItemTextProperty);
            // Like ScriptKey, writing ItemText raises no PropertyChanged from the wrapper.
            set => SetValue(ItemTextProperty, value);
        }

        /// <summary>
        /// The user can alter the output (e.g. message box text)        
        /// </summary>
        public bool ItemIsTextEdit
        {
            get => (bool)GetValue(ItemIsTextEditProperty);
            set
            {
                SetValue(ItemIsTextEditProperty, value);
                OnPropertyChanged();
            }
        }

        public bool ShowItemTextEdit
        {
            get => (bool)GetValue(ShowItemTextEditProperty);
            set
            {
                SetValue(ShowItemTextEditProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defines the Script Element Type for the SSO recording engine
        /// </summary>
        public SsoExecuteItemType ItemType { get; set; }

        public object AdditionalData { get; set; }

        /// <summary>
        /// Nullable, and Copy carries it over as it stands, including null.
        /// </summary>
        public JalrotorContainerItemType? ContainerItemType { get; set; }

        private void ItemTextChanged()
        {
            
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers the null-conditional call does nothing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        
        public event FocusLostEventHandler FocusLost;
        public delegate void FocusLostEventHandler(object sender, FocusLostEventArgs e);
        /// <summary>
        /// Virtual so a derived control can intercept or suppress the event before listeners see
        /// it.
        /// </summary>
        protected virtual void OnFocusLost(FocusLostEventArgs e)
        {
            FocusLost?.Invoke(this, e);
        }

        private void SsoScriptConfigListItem_OnLoaded(object sender, RoutedEventArgs e)
        {
            // ShowItemTextEdit is read from the control that raised Loaded, and only when that
            // source is one of these items.
            if (e.Source is SsoScriptConfigListItem i && i.ShowItemTextEdit)
            {
                // Set Keyboardfocus to the TextEdit if the user defined 
                // the corresponding property                
                this.KeyTextEdit.Focus();
                
            }
        }

        private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // If DataContext is null or another type, the blank-text check is skipped and only the
            // border is removed.
            var dataContext = this.DataContext as SsoScriptConfigListItem;
            var textBox = e.Source as TextBox;
            

            if (dataContext != null)
            {
                // A null textBox, meaning focus left from a non-TextBox source, also counts as
                // blank because IsNullOrWhiteSpace(null) is true. For example, text "  " with
                // ShowItemTextEdit true raises FocusLost and leaves the border at 1.
                if (string.IsNullOrWhiteSpace(textBox?.Text) && dataContext.ShowItemTextEdit)
                {
                    this.OnFocusLost(new FocusLostEventArgs
                    {
                        Item = this
                    });

                    // Returning here skips the border reset, so an emptied editor keeps its focus
                    // border.
                    return;
                }

            }

            if (textBox != null)
            {
                // Remove the borders if the user is done editing
                textBox.BorderThickness = new Thickness(0,0,0,0);
            }
        }

        private void UIElement_OnGotFocus(object sender, RoutedEventArgs e)
        {            
            // Unhide the whole element to give the user the opportunity to undo any complete 
            // Removal of the element by clearing out the text
            this.Visibility = Visibility.Visible;

            // Focus arriving from any other element only makes the item visible; the border
            // applies to text boxes alone.
            if (!(e.Source is TextBox textBox)) return;
            // Set the Borders of the textbox if one of its sub elements gets focus
            textBox.BorderThickness = new Thickness(1,1,1,1);
        }

        private void KeyTextEdit_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Only the release of Enter is handled; all other keys pass through untouched.
            if (e.Key != Key.Return) return;
            if (sender is TextBox)
            {
              // Clearing keyboard focus takes it off the text box, which ends the user's editing.
              Keyboard.ClearFocus();
            }            
        }
    }
}
