using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using TorsaRo;
using JalrotorQualityLib;
using BridaTix.Annotations;
using BridaTix.Helpers;
using BridaTix.Services;
using BridaTix.ViewModel;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using BridaTix.BindingObjects;

namespace BridaTix.Controls
{
    /// <summary>
    /// Interaction logic for JalrotorPasswordBoxEdit.xaml
    /// </summary>
    public partial class JalrotorPasswordBoxEdit : UserControl
    {
        #region DependencyProperties

        /// <summary>
        /// The dependency property for IsPasswordVisibile
        /// </summary>
        public static readonly DependencyProperty IsPasswordVisibleProperty =
            DependencyProperty.Register(nameof(IsPasswordVisible),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new UIPropertyMetadata((d, e) => { ((JalrotorPasswordBoxEdit) d).PasswordVisibleChanged(); }));

        /// <summary>
        /// Gets or sets the is password visible.
        /// </summary>
        public bool IsPasswordVisible
        {
            // The change callback does nothing, so toggling visibility does not rescore the
            // current password. A new score only follows the next text change.
            get => (bool) GetValue(IsPasswordVisibleProperty);
            set => SetValue(IsPasswordVisibleProperty, value);
        }

        /// <summary>
        /// The dependency property for ShowPasswordQuality
        /// </summary>
        public static readonly DependencyProperty ShowPasswordQualityProperty =
            DependencyProperty.Register(nameof(ShowPasswordQuality),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new FrameworkPropertyMetadata(false,
                    (sender, args) =>
                    {
                        (sender as JalrotorPasswordBoxEdit)?.SetPasswordQualityText();
                    }));

        /// <summary>
        /// The dependency property for ShowPasswordSuggestion
        /// </summary>
        public static readonly DependencyProperty ShowPasswordSuggestionProperty =
            DependencyProperty.Register(nameof(ShowPasswordSuggestion),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the show password quality.
        /// </summary>
        public bool ShowPasswordQuality
        {
            // Changing this only refreshes the text from the current score. It does not rescore
            // the password.
            get => (bool) GetValue(ShowPasswordQualityProperty);
            set => SetValue(ShowPasswordQualityProperty, value);
        }

        /// <summary>
        /// Gets or sets the show password suggestion.
        /// </summary>
        public bool ShowPasswordSuggestion
        {
            get => (bool) GetValue(ShowPasswordSuggestionProperty);
            set => SetValue(ShowPasswordSuggestionProperty, value);
        }

        /// <summary>
        /// The dependency property for ShowPasswordQualityIndicator
        /// </summary>
        public static readonly DependencyProperty ShowPasswordQualityIndicatorProperty =
            DependencyProperty.Register(nameof(ShowPasswordQualityIndicator),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new FrameworkPropertyMetadata(false,
                    (sender, args) =>
                    {
                        (sender as JalrotorPasswordBoxEdit)?.SetPasswordQualityText();
                    }));

        /// <summary>
        /// Gets or sets the show password quality indicator.
        /// </summary>
        public bool ShowPasswordQualityIndicator
        {
            get => (bool) GetValue(ShowPasswordQualityIndicatorProperty);
            set => SetValue(ShowPasswordQualityIndicatorProperty, value);
        }

        /// <summary>
        /// The dependency property for IndicatorLevel1Percentage
        /// </summary>
        public static readonly DependencyProperty IndicatorLevel1PercentageProperty =
            DependencyProperty.Register(nameof(IndicatorLevel1Percentage),
                typeof(int),
                typeof(JalrotorPasswordBoxEdit),
                new FrameworkPropertyMetadata(0,
                    (sender, args) =>
                    {
                        (sender as JalrotorPasswordBoxEdit)?.SetPasswordQualityText();
                    }));

        /// <summary>
        /// Gets or sets the indicator level1 percentage.
        /// </summary>
        public int IndicatorLevel1Percentage
        {
            // Scores at or above this and below level 2 show the good text. Changing it
            // re-evaluates the text against the current score.
            get => (int) GetValue(IndicatorLevel1PercentageProperty);
            set => SetValue(IndicatorLevel1PercentageProperty, value);
        }
        
        /// <summary>
        /// The dependency property for IndicatorLevel2Percentage
        /// </summary>
        public static readonly DependencyProperty IndicatorLevel2PercentageProperty =
            DependencyProperty.Register(nameof(IndicatorLevel2Percentage),
                typeof(int),
                typeof(JalrotorPasswordBoxEdit),
                new FrameworkPropertyMetadata(0,
                    (sender, args) =>
                    {
                        (sender as JalrotorPasswordBoxEdit)?.SetPasswordQualityText();
                    }));

        /// <summary>
        /// Gets or sets the indicator level2 percentage.
        /// </summary>
        public int IndicatorLevel2Percentage
        {
            // Scores at or above this show the very good text, whatever level 1 is.
            get => (int) GetValue(IndicatorLevel2PercentageProperty);
            set => SetValue(IndicatorLevel2PercentageProperty, value);
        }

        /// <summary>
        /// The dependency property for PasswordQuality
        /// </summary>
        public static readonly DependencyProperty PasswordQualityProperty =
            DependencyProperty.Register(nameof(PasswordQuality),
                typeof(int),
                typeof(JalrotorPasswordBoxEdit),
                new FrameworkPropertyMetadata(0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (sender, args) =>
                    {
                        (sender as JalrotorPasswordBoxEdit)?.SetPasswordQualityText();
                    }));

        /// <summary>
        /// Gets or sets the password quality.
        /// </summary>
        public int PasswordQuality
        {
            // This binds two-way by default, so a score computed here flows back to the bound
            // source. Any change refreshes PasswordQualityText.
            get => (int) GetValue(PasswordQualityProperty);
            set => SetValue(PasswordQualityProperty, value);
        }

        /// <summary>
        /// The dependency property for PasswordSuggestions
        /// </summary>
        public static readonly DependencyProperty PasswordSuggestionsProperty =
            DependencyProperty.Register(nameof(PasswordSuggestions),
                typeof(List<Suggestion>),
                typeof(JalrotorPasswordBoxEdit),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the password suggestions.
        /// </summary>
        public List<Suggestion> PasswordSuggestions
        {
            get => (List<Suggestion>) GetValue(PasswordSuggestionsProperty);
            set => SetValue(PasswordSuggestionsProperty, value);
        }

        /// <summary>
        /// The dependency property for PasswordText
        /// </summary>
        public static readonly DependencyProperty PasswordTextProperty =
            DependencyProperty.Register(nameof(PasswordText),
                typeof(string),
                typeof(JalrotorPasswordBoxEdit),
                new UIPropertyMetadata(((d, e) => { ((JalrotorPasswordBoxEdit) d).PasswordTextChanged(); })));

        /// <summary>
        /// Gets or sets the password text.
        /// </summary>
        public string PasswordText
        {
            get => (string) GetValue(PasswordTextProperty);
            set => SetValue(PasswordTextProperty, value);
        }

        /// <summary>
        /// The dependency property for Readonly
        /// </summary>
        public static readonly DependencyProperty ReadonlyProperty =
            DependencyProperty.Register(nameof(Readonly),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the readonly.
        /// </summary>
        public bool Readonly
        {
            get => (bool) GetValue(ReadonlyProperty);
            set => SetValue(ReadonlyProperty, value);
        }

        /// <summary>
        /// The dependency property for AllowHiddenPasswordEntry
        /// </summary>
        public static readonly DependencyProperty AllowHiddenPasswordEntryProperty =
            DependencyProperty.Register(nameof(AllowHiddenPasswordEntry),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the allow hidden password entry.
        /// </summary>
        public bool AllowHiddenPasswordEntry
        {
            // When this is false, typing into a hidden password leaves PasswordQuality at its last
            // value.
            get => (bool) GetValue(AllowHiddenPasswordEntryProperty);
            set => SetValue(AllowHiddenPasswordEntryProperty, value);
        }

        /// <summary>
        /// The dependency property for NullText
        /// </summary>
        public static readonly DependencyProperty NullTextProperty =
            DependencyProperty.Register(nameof(NullText),
                typeof(string),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the null text.
        /// </summary>
        public string NullText
        {
            get => (string) GetValue(NullTextProperty);
            set => SetValue(NullTextProperty, value);
        }

        /// <summary>
        /// The dependency property for IsMultiline
        /// </summary>
        public static readonly DependencyProperty IsMultilineProperty =
            DependencyProperty.Register(nameof(IsMultiline),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the is multiline.
        /// </summary>
        public bool IsMultiline
        {
            get => (bool) GetValue(IsMultilineProperty);
            set => SetValue(IsMultilineProperty, value);
        }

        /// <summary>
        /// The dependency property for LeftImageSource
        /// </summary>
        public static readonly DependencyProperty LeftImageSourceProperty =
            DependencyProperty.Register(nameof(LeftImageSource),
                typeof(ImageSource),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the left image source.
        /// </summary>
        public ImageSource LeftImageSource
        {
            get => (ImageSource)GetValue(LeftImageSourceProperty);
            set => SetValue(LeftImageSourceProperty, value);
        }

        /// <summary>
        /// The dependency property for LeftImageVisible
        /// </summary>
        public static readonly DependencyProperty LeftImageVisibleProperty =
            DependencyProperty.Register(nameof(LeftImageVisible),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the left image visible.
        /// </summary>
        public bool LeftImageVisible
        {
            // The null passed to PropertyMetadata binds to the PropertyChangedCallback overload,
            // not the default-value one, so the property has no callback and starts as false.
            get => (bool)GetValue(LeftImageVisibleProperty);
            set => SetValue(LeftImageVisibleProperty, value);
        }

        /// <summary>
        /// The dependency property for LeftImageCommand
        /// </summary>
        public static readonly DependencyProperty LeftImageCommandProperty =
            DependencyProperty.Register(nameof(LeftImageCommand),
                typeof(DelegateCommand),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the left image command.
        /// </summary>
        public DelegateCommand LeftImageCommand
        {
            get => (DelegateCommand)GetValue(LeftImageCommandProperty);
            set => SetValue(LeftImageCommandProperty, value);
        }
        

        /// <summary>
        /// The dependency property for ShowLockedTemplate
        /// </summary>
        public static readonly DependencyProperty ShowLockedTemplateProperty =
            DependencyProperty.Register(nameof(ShowLockedTemplate),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit));

        /// <summary>
        /// Gets or sets the show locked template.
        /// </summary>
        public bool ShowLockedTemplate
        {
            get => (bool) GetValue(ShowLockedTemplateProperty);
            set => SetValue(ShowLockedTemplateProperty, value);
        }

        /// <summary>
        /// The dependency property for LockedText
        /// </summary>
        public static readonly DependencyProperty LockedTextProperty =
            DependencyProperty.Register(nameof(LockedText),
                typeof(string),
                typeof(JalrotorPasswordBoxEdit));

        /// <summary>
        /// Gets or sets the locked text.
        /// </summary>
        public string LockedText
        {
            get => (string) GetValue(LockedTextProperty);
            set => SetValue(LockedTextProperty, value);
        }

        /// <summary>
        /// The dependency property for SetFocus
        /// </summary>
        public static readonly DependencyProperty SetFocusProperty =
            DependencyProperty.Register(nameof(SetFocus),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new UIPropertyMetadata((d, e) => { ((JalrotorPasswordBoxEdit) d).SetPasswordBoxFocus(); }));

        /// <summary>
        /// Gets or sets the set focus.
        /// </summary>
        public bool SetFocus
        {
            // This works as a one-shot request: it is cleared back to false once focus has been
            // given.
            get => (bool) GetValue(SetFocusProperty);
            set => SetValue(SetFocusProperty, value);
        }
        /// <summary>
        /// The dependency property for RightImageSource.
        /// </summary>
        public static readonly DependencyProperty RightImageSourceProperty =
            DependencyProperty.Register(nameof(RightImageSource),
                typeof(ImageSource),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the RightImageSource
        /// </summary>
        public ImageSource RightImageSource
        {
            get => (ImageSource)GetValue(RightImageSourceProperty);
            set => SetValue(RightImageSourceProperty, value);
        }

        /// <summary>
        /// The dependency property for RightImageVisible.
        /// </summary>
        public static readonly DependencyProperty RightImageVisibleProperty =
            DependencyProperty.Register(nameof(RightImageVisible),
                typeof(bool),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the RightImageVisible
        /// </summary>
        public bool RightImageVisible
        {
            // As with LeftImageVisible, the null selects the callback overload, so the default is
            // false rather than null.
            get => (bool)GetValue(RightImageVisibleProperty);
            set => SetValue(RightImageVisibleProperty, value);
        }

        /// <summary>
        /// The dependency property for RightImageCommand.
        /// </summary>
        public static readonly DependencyProperty RightImageCommandProperty =
            DependencyProperty.Register(nameof(RightImageCommand),
                typeof(ICommand),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the RightImageCommand
        /// </summary>
        public ICommand RightImageCommand
        {
            get => (ICommand)GetValue(RightImageCommandProperty);
            set => SetValue(RightImageCommandProperty, value);
        }

        /// <summary>
        /// The dependency property for RightImageCommandParameter.
        /// </summary>
        public static readonly DependencyProperty RightImageCommandParameterProperty =
            DependencyProperty.Register(nameof(RightImageCommandParameter),
                typeof(object),
                typeof(JalrotorPasswordBoxEdit),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the RightImageCommandParameter
        /// </summary>
        public object RightImageCommandParameter
        {
            get => GetValue(RightImageCommandParameterProperty);
            set => SetValue(RightImageCommandParameterProperty, value);
        }

        /// <summary>
        /// Sets the password quality text to show to user.
        /// </summary>
        private void SetPasswordQualityText()
        {
            // Turning ShowPasswordQuality off clears the text. A null PasswordQualityTextValues
            // also leaves the text null in every branch below, because of ?.
            if (!ShowPasswordQuality)
            {
                PasswordQualityText = null;
                return;
            }

            // Level 2 is tested first, so it should be at least level 1. Otherwise a score at or
            // above level 2 shows the very good text even when it is below level 1. Example with
            // level 1 = 40 and level 2 = 70: 75 gives very good, 50 good, 10 weak, and -5 no text.
            // With both at their default 0, every non-negative score reads as very good.
            if (PasswordQuality >= IndicatorLevel2Percentage)
            {
                PasswordQualityText = PasswordQualityTextValues?.PasswordVeryGoodText;
            }
            else
            {
                if (PasswordQuality >= IndicatorLevel1Percentage)
                {
                    PasswordQualityText = PasswordQualityTextValues?.PasswordGoodText;
                }
                else if (PasswordQuality < IndicatorLevel1Percentage && PasswordQuality >= 0 || PasswordQuality == 0)
                {
                    PasswordQualityText = PasswordQualityTextValues?.PasswordWeakText;
                }
                else
                {
                    PasswordQualityText = null;
                }
            }

        }

        /// <summary>
        /// The dependency property for PasswordQualityText
        /// </summary>
        public static readonly DependencyProperty PasswordQualityTextProperty =
            DependencyProperty.Register(nameof(PasswordQualityText),
                typeof(string),
                typeof(JalrotorPasswordBoxEdit),
                new FrameworkPropertyMetadata(null));


        /// <summary>
        /// Gets or sets the password quality text.
        /// </summary>
        public string PasswordQualityText
        {
            get => (string) GetValue(PasswordQualityTextProperty);
            set => SetValue(PasswordQualityTextProperty, value);
        }

        /// <summary>
        /// The dependency property for PasswordQualityTextValues
        /// </summary>
        public static readonly DependencyProperty PasswordQualityTextValuesProperty =
            DependencyProperty.Register(nameof(PasswordQualityTextValues),
                typeof(PasswordBoxQualityTexts),
                typeof(JalrotorPasswordBoxEdit),
                new FrameworkPropertyMetadata(null,
                    (sender, args) =>
                    {
                        (sender as JalrotorPasswordBoxEdit)?.SetPasswordQualityText();
                    }));

        /// <summary>
        /// Gets or sets the password quality text values.
        /// </summary>
        public PasswordBoxQualityTexts PasswordQualityTextValues
        {
            // While this is null, PasswordQualityText stays null whatever the score.
            get => (PasswordBoxQualityTexts) GetValue(PasswordQualityTextValuesProperty);
            set => SetValue(PasswordQualityTextValuesProperty, value);
        }

        #endregion //DependencyProperties

        #region Variables

        private PasswordGenerator _passwordGenerator;
        private PasswordSuggestionsViewModel _passwordSuggestionViewModel;
        /// <summary>
        /// This is set once in PasswordboxLoaded and never reset. Focus requests wait for it.
        /// </summary>
        private bool _loaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="JalrotorPasswordBoxEdit"/> class.
        /// </summary>
        public JalrotorPasswordBoxEdit()
        {
            InitializeComponent();
            // The inner content binds to the control itself, while the UserControl's own
            // DataContext stays inherited. Bindings the consumer places on this control therefore
            // still resolve against the consumer's data context.
            PasswordContent.DataContext = this;
            // This runs before the consumer's XAML attributes are applied, so ShowPasswordQuality
            // is still false here and the text starts as null. The property callbacks recompute it
            // later.
            SetPasswordQualityText();
        }

        #endregion //Variables

        #region EventHandlers

        /// <summary>
        /// Handles the change of Password Text 
        /// </summary>
        private void PasswordTextChanged()
        {
            // With quality off nothing is computed, and turning quality on later does not rate the
            // current text until that text changes again.
            if (!ShowPasswordQuality)
            {
                return;
            }
        
            //Init password generator if not done
            if (_passwordGenerator == null)
            {
                // The generator is created on first need and reused for later changes.
                _passwordGenerator = new PasswordGenerator(null);
            }

            //Calculate password quality only if password is visible or hidden entry is allowed
            if (IsPasswordVisible || AllowHiddenPasswordEntry)
            {
                // Quality is rescored only when the password is visible or hidden entry is
                // allowed; otherwise PasswordQuality keeps its previous value. Writing it fires
                // its callback, which refreshes the quality text, and the two-way default pushes
                // the score to the bound source.
                PasswordQuality = _passwordGenerator.CheckPasswordStrength(PasswordText);
            }

            //Fill password suggestions
            if (ShowPasswordSuggestion)
            {
                // Suggestions are refreshed whether or not the password is visible.
                PasswordSuggestions = _passwordGenerator.GetPasswordSuggestions(PasswordText);
            }
        }

        /// <summary>
        /// Handles the change of password visiblity.
        /// </summary>
        private void PasswordVisibleChanged()
        {
        }

        /// <summary>
        /// Sets the password box focus after initializing.
        /// </summary>
        private void SetPasswordBoxFocus()
        {
            // Before loading, the visual children may not exist. PasswordboxLoaded picks up a
            // pending request.
            if (!_loaded) return;
            var control = ControlHelper.FindVisualChildren<BaseEdit>(this);
            if (control == null) return;
            control.FirstOrDefault()?.Focus();
            // Resetting to false makes the property a one-shot trigger. A change callback only
            // fires on a value change, so a later true fires again. The reset itself re-enters
            // this method once, which calls Focus again and then sets false without another
            // change.
            SetFocus = false;
        }

        #endregion //EventHandlers
        

        #region INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion //INotifyPropertyChanged

        /// <summary>
        /// The backing field for OpenPasswordSuggestionsCommand
        /// </summary>
        private DelegateCommand<UIElement> _openPasswordSuggestionsCommand;

        /// <summary>
        /// Gets the open password suggestions command.
        /// </summary>
        public DelegateCommand<UIElement> OpenPasswordSuggestionsCommand
        {
            get
            {
                // The command is created on first access, and the same instance is returned
                // afterwards.
                return _openPasswordSuggestionsCommand ??
                       (_openPasswordSuggestionsCommand =
                           new DelegateCommand<UIElement>(OpenPasswordSuggestions));
            }
        }

        /// <summary>
        /// Opens the password suggestion popup.
        /// </summary>
        private void OpenPasswordSuggestions(UIElement element)
        {
            // Nothing is scheduled without suggestions. The list is only filled by
            // PasswordTextChanged, and only while both quality and suggestions are shown.
            if (!ShowPasswordSuggestion || PasswordSuggestions == null || PasswordSuggestions.Count == 0) return;
            DelayedExecutionService.DelayedExecute(() =>
            {
                // This is checked again when the delay ends, so a pointer that left the element
                // during the 0.5 delay shows no popup.
                if (!element.IsMouseOver) return;
                if(_passwordSuggestionViewModel == null) _passwordSuggestionViewModel = new PasswordSuggestionsViewModel();
                // PasswordSuggestions is read when the delay ends, not when the command ran, so
                // text changed during the delay is reflected. The view model is created once and
                // reused, and its data is replaced on each opening.
                _passwordSuggestionViewModel.SetData(PasswordSuggestions);
                var popupHelper = new PopupHelper(_passwordSuggestionViewModel, PopupLocation.MousePosition, new Size(350, double.NaN));
                popupHelper.ShowPopup();
            }, 0.5);
        }

        private void UIElement_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A visible multiline password is the only case where the inner editor keeps the
            // wheel, so it can scroll its own lines.
            if (IsMultiline && IsPasswordVisible)
                return;

            // Marking the original event handled stops the inner editor from acting on the wheel.
            // The copy raised from this control bubbles on to its parents, such as an enclosing
            // scroll viewer.
            e.Handled = true;
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = sender
            };
            RaiseEvent(eventArg);
        }

        private void PasswordboxLoaded(object sender, RoutedEventArgs e)
        {
            // SetPasswordBoxFocus ignores a SetFocus request that arrives before loading, because
            // _loaded is still false. The request is applied here once the visual tree exists.
            if (SetFocus)
            {
                var control = ControlHelper.FindVisualChildren<BaseEdit>(this);
                if (control == null) return;
                control.FirstOrDefault()?.Focus();
                SetFocus = false;
            }

            // This is set only after the focus step, so the SetFocus = false reset above re-enters
            // SetPasswordBoxFocus while _loaded is still false and returns early instead of
            // focusing a second time.
            _loaded = true;
        }
        
    }
}
