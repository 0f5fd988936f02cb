/*
 * Implements a WPF tag editor in which a list view shows the current tags followed by one embedded
 * text box item. Typing in the box queries an ITagActions implementation and shows the matches in
 * a popup. Return or a click adds a tag, and Backspace on an empty box removes the last tag. Every
 * add or remove raises TagItemsChanged with the resulting tags. Most operations go through
 * TagActionsInterface and return early when it is null. WorkingMode selects how tags are kept:
 * Search mode only reports chosen tags through the event, Memory mode keeps new tags as in-memory
 * items until SaveNewTags, and the default Live mode edits the list directly. Selecting a tag on
 * an editable control shows a contextual ribbon page whose commands act on SelectedTag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm;
using PrisaRio;
using BridaTix.Ribbon;

namespace BridaTix.Controls
{
    [PsrRibbonPage("PageTag", 4, "GroupActions")]
    public sealed partial class TagControl : Border, IDisposable
    {
        /// <summary>
        /// Holds the search string and the name typed for a new tag; it is hosted as the content of
        /// _listViewItem.
        /// </summary>
        private readonly TextBox _textBox;
        /// <summary>
        /// Kept as the last entry of TagListView: AddTagsRangeToTagListView inserts tags at
        /// Count-1, in front of it, and LoadTags and SetTagsRangeToTagListView append it again
        /// after clearing the list.
        /// </summary>
        private readonly ListViewItem _listViewItem;
        private bool _allowRemoveTagOnBackspace; // ist false wenn, ein backspace innerhalb des SearchStrings verwendet wird.

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TagControl"/> class.
        /// </summary>
        public TagControl()
        {
            // Must run first, because TagListView, TagManagementButton and the popup elements used
            // below are created here.
            InitializeComponent();

            // Key events from the embedded text box tunnel and bubble through these control-level
            // handlers.
            GotFocus += TagControl_OnGotFocus;
            LostFocus += TagControl_OnLostFocus;
            MouseUp += TagControl_OnMouseUp;
            PreviewKeyDown += TagControl_PreviewKeyDown;
            KeyUp += TagControl_OnKeyUp;
            _allowRemoveTagOnBackspace = true;

            // FindResource throws if either resource is missing, and the casts require the values
            // to be doubles.
            var listViewItemFontSize = (double)FindResource("ListViewItemFontSize");
            var listViewItemMaxHeight = (double)FindResource("ListViewItemMaxHeight");
            // MaxLength and IsReadOnly take the properties' values at construction time; later
            // changes reach the box through ChangeTextBoxMaxLength and UpdateIsReadonly.
            _textBox = new TextBox
            {
                MinWidth = 1,
                BorderThickness = new Thickness(0),
                MaxLength = TextBoxMaxLength,
                IsReadOnly = IsReadOnly,
                Margin = new Thickness(0, -1, 0, 0)
            };
            // These three handlers are the ones detached in Dispose(true).
            _textBox.GotFocus += _textBox_GotFocus;
            _textBox.PreviewKeyDown += _textBox_PreviewKeyDown;
            _textBox.KeyUp += _textBox_KeyUp;

            // The item is neither focusable nor a tab stop, so keyboard focus goes to the hosted
            // text box rather than to its container.
            _listViewItem = new ListViewItem
            {
                Content = _textBox,
                Focusable = false,
                FontSize = listViewItemFontSize,
                MaxHeight = listViewItemMaxHeight
            };
            _listViewItem.SetValue(KeyboardNavigation.IsTabStopProperty, false);
            // Until tags are loaded, the text-box item is the only entry in the list.
            TagListView.Items.Add(_listViewItem);

            // The button opens the tag management through ShowAllTags and adds the tags chosen
            // there.
            TagManagementButton.Command = ShowAllTagsCommand;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="TagControl"/> class.
        /// </summary>
        ~TagControl()
        {
            // Passes false, so nothing is detached when the object is finalized.
            Dispose(false);
        }
        #endregion

        #region Properties
        #region DependencyProperties
        /// <summary>
        /// Template for the tag items in TagListView; its change callback copies the value onto the
        /// list view.
        /// </summary>
        public static readonly DependencyProperty ListItemTemplateProperty =
            DependencyProperty.Register(
                nameof(ListItemTemplate), typeof(DataTemplate), typeof(TagControl),
                new UIPropertyMetadata(null, ListItemTemplateChanged));

        public DataTemplate ListItemTemplate
        {
            get => (DataTemplate)GetValue(ListItemTemplateProperty);
            set => SetValue(ListItemTemplateProperty, value);
        }

        /// <summary>
        /// Template for the search hits in PopupListView; its change callback copies the value onto
        /// that list.
        /// </summary>
        public static readonly DependencyProperty PopupItemTemplateProperty =
            DependencyProperty.Register(
                nameof(PopupItemTemplate), typeof(DataTemplate), typeof(TagControl),
                new UIPropertyMetadata(null, PopupItemTemplateChanged));

        public DataTemplate PopupItemTemplate
        {
            get => (DataTemplate)GetValue(PopupItemTemplateProperty);
            set => SetValue(PopupItemTemplateProperty, value);
        }

        /// <summary>
        /// Setting a non-null value reloads the tags from the interface and asks it whether the
        /// management button should be shown.
        /// </summary>
        public static readonly DependencyProperty TagActionsInterfaceProperty =
            DependencyProperty.Register(
                nameof(TagActionsInterface), typeof(ITagActions), typeof(TagControl),
                new UIPropertyMetadata(null, TagActionsInterfaceChanged));

        public ITagActions TagActionsInterface
        {
            get => (ITagActions)GetValue(TagActionsInterfaceProperty);
            set => SetValue(TagActionsInterfaceProperty, value);
        }

        /// <summary>
        /// Holds the tag currently selected in the list, or null when no tag is selected or
        /// IsSelectingAllowed is false; the ribbon color and description items act on it.
        /// </summary>
        public static readonly DependencyProperty SelectedTagProperty = DependencyProperty.Register(
            nameof(SelectedTag), typeof(object), typeof(TagControl), new UIPropertyMetadata(null));

        public object SelectedTag
        {
            get => GetValue(SelectedTagProperty);
            set => SetValue(SelectedTagProperty, value);
        }

        /// <summary>
        /// Changing the value shows or hides this control's contextual ribbon page through the
        /// interface's RibbonService.
        /// </summary>
        public static readonly DependencyProperty IsTagRibbonTabVisibleProperty = DependencyProperty.Register(
            nameof(IsTagRibbonTabVisible), typeof(bool), typeof(TagControl),
            new UIPropertyMetadata(false, IsTagRibbonTabVisibleChanged));

        public bool IsTagRibbonTabVisible
        {
            get => (bool)GetValue(IsTagRibbonTabVisibleProperty);
            set => SetValue(IsTagRibbonTabVisibleProperty, value);
        }

        /// <summary>
        /// When false, every selection change sets SelectedTag to null.
        /// </summary>
        public static readonly DependencyProperty IsSelectingAllowedProperty = DependencyProperty.Register(
            nameof(IsSelectingAllowed), typeof(bool), typeof(TagControl), new UIPropertyMetadata(true));

        public bool IsSelectingAllowed
        {
            get => (bool)GetValue(IsSelectingAllowedProperty);
            set => SetValue(IsSelectingAllowedProperty, value);
        }

        /// <summary>
        /// Read only by HandleTagEnter outside Memory mode, to decide whether an unknown name may
        /// be created as a new tag.
        /// </summary>
        public static readonly DependencyProperty IsAddingAllowedProperty = DependencyProperty.Register(
            nameof(IsAddingAllowed), typeof(bool), typeof(TagControl), new UIPropertyMetadata(true));

        public bool IsAddingAllowed
        {
            get => (bool)GetValue(IsAddingAllowedProperty);
            set => SetValue(IsAddingAllowedProperty, value);
        }

        /// <summary>
        /// When true, a Backspace on an empty box does not remove a tag while the popup is still
        /// open.
        /// </summary>
        public static readonly DependencyProperty BackspaceOnlyIfPopupClosedProperty = DependencyProperty.Register(
            nameof(BackspaceOnlyIfPopupClosed), typeof(bool), typeof(TagControl), new UIPropertyMetadata(true));

        public bool BackspaceOnlyIfPopupClosed
        {
            get => (bool)GetValue(BackspaceOnlyIfPopupClosedProperty);
            set => SetValue(BackspaceOnlyIfPopupClosedProperty, value);
        }

        /// <summary>
        /// Minimum text length before StartSearch queries; the default of 1 lets any non-empty text
        /// search.
        /// </summary>
        public static readonly DependencyProperty SearchValueMinLengthProperty = DependencyProperty.Register(
            nameof(SearchValueMinLength), typeof(int), typeof(TagControl), new UIPropertyMetadata(1));

        public int SearchValueMinLength
        {
            get => (int)GetValue(SearchValueMinLengthProperty);
            set => SetValue(SearchValueMinLengthProperty, value);
        }

        /// <summary>
        /// The button is visible only when this is true and IsReadOnly is false; the value is
        /// overwritten by the interface's answer whenever TagActionsInterface is set.
        /// </summary>
        public static readonly DependencyProperty ShowTagManagementButtonProperty = DependencyProperty.Register(
            nameof(ShowTagManagementButton), typeof(bool), typeof(TagControl),
            new UIPropertyMetadata(true, ShowTagManagementButtonChanged));

        public bool ShowTagManagementButton
        {
            get => (bool)GetValue(ShowTagManagementButtonProperty);
            set => SetValue(ShowTagManagementButtonProperty, value);
        }

        public static readonly DependencyProperty TagManagementButtonImageSourceProperty =
            DependencyProperty.Register(
                nameof(TagManagementButtonImageSource), typeof(ImageSource), typeof(TagControl),
                new UIPropertyMetadata(null, TagManagementButtonImageSourceChanged));

        public ImageSource TagManagementButtonImageSource
        {
            get => (ImageSource)GetValue(TagManagementButtonImageSourceProperty);
            set => SetValue(TagManagementButtonImageSourceProperty, value);
        }

        /// <summary>
        /// Search mode shows no tags and only reports them through TagItemsChanged; Memory mode
        /// routes new and removed tags through the interface's in-memory items.
        /// </summary>
        public static readonly DependencyProperty WorkingModeProperty = DependencyProperty.Register(
            nameof(WorkingMode), typeof(TagControlWorkingMode), typeof(TagControl),
            new UIPropertyMetadata(TagControlWorkingMode.WorkingModeLive));

        public TagControlWorkingMode WorkingMode
        {
            get => (TagControlWorkingMode)GetValue(WorkingModeProperty);
            set => SetValue(WorkingModeProperty, value);
        }

        /// <summary>
        /// Blocks adding and removing tags, makes the text box read-only, hides the management
        /// button and keeps the ribbon page hidden when a tag is selected.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            nameof(IsReadOnly), typeof(bool), typeof(TagControl),
            new UIPropertyMetadata(false, IsReadonlyChanged));

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>
        /// Set by RaiseItemsChangedEvent to the list it passes to TagItemsChanged, just before the
        /// handlers run.
        /// </summary>
        public static readonly DependencyProperty LastTimeRaisedItemsProperty = DependencyProperty.Register(
            nameof(LastTimeRaisedItems), typeof(IList), typeof(TagControl),
            new UIPropertyMetadata(default(IList), IsReadonlyChanged));

        public IList LastTimeRaisedItems
        {
            get => (IList)GetValue(LastTimeRaisedItemsProperty);
            set => SetValue(LastTimeRaisedItemsProperty, value);
        }

        /// <summary>
        /// Default length limit of 255 characters for the text box.
        /// </summary>
        public static readonly DependencyProperty TextBoxMaxLengthProperty = DependencyProperty.Register(
            nameof(TextBoxMaxLength), typeof(int), typeof(TagControl), new UIPropertyMetadata(255, TextBoxMaxLengthPropertyChanged));

        public int TextBoxMaxLength
        {
            get => (int)GetValue(TextBoxMaxLengthProperty);
            set => SetValue(TextBoxMaxLengthProperty, value);
        }
        #endregion

        #region RibbonCommands
        /// <summary>
        /// Ribbon entry that opens the tag management with false and ignores any result, unlike
        /// ShowAllTags, which passes true and adds the returned tags.
        /// </summary>
        [PsrRibbonItem("GroupActions", "TagManagement", "ImageTag", 0, true)]
        public void OpenTagManagement()
        {
            TagActionsInterface?.OpenTagManagement(false);
        }

        [PsrRibbonItem("GroupActions", "Color", "", 1, false, ItemType = RibbonItemType.ColorPicker)]
        public int TagColor
        {
            // ReSharper disable once PossibleNullReferenceException
            get => TagActionsInterface?.GetTagColor(SelectedTag) ?? 0;
            // Does nothing when no interface is set.
            set => TagActionsInterface?.SetTagColor(SelectedTag, value);
        }

        [PsrRibbonItem("GroupActions", "Description", "ImageEditMulti", 2, false)]
        public void TagDescription()
        {
            TagActionsInterface?.ChangeDescriptionInDialog(SelectedTag);
        }

        /// <summary>
        /// Returns null rather than false while the button is hidden, and true otherwise.
        /// </summary>
        public bool? OpenTagManagementEnabled()
        {
            if (!ShowTagManagementButton) return null;
            return true;
        }

        /// <summary>
        /// The description and color items are enabled only while a tag is selected.
        /// </summary>
        public bool? TagDescriptionEnabled()
        {
            return SelectedTag != null;
        }

        public bool? TagColorEnabled()
        {
            return SelectedTag != null;
        }
        #endregion
        #endregion
        #region Commands
        /// <summary>
        /// Each command is created on first access and cached in the fields below; RemoveTagCommand
        /// receives the tag to remove as its parameter.
        /// </summary>
        public ICommand RemoveTagCommand => _removeDataTagCommand ?? (_removeDataTagCommand = new DelegateCommand<object>(RemoveTag));

        public ICommand ShowAllTagsCommand => _showAllTagsCommand ?? (_showAllTagsCommand = new DelegateCommand(ShowAllTags));

        public ICommand ChangeDescriptionCommand => _changeDescriptionCommand ?? (_changeDescriptionCommand = new DelegateCommand(ChangeDescriptionInDialog));

        private ICommand _removeDataTagCommand;
        private ICommand _showAllTagsCommand;
        private ICommand _changeDescriptionCommand;
        #endregion

        #region Events
        /// <summary>
        /// Outside Search mode it carries all current tags; in Search mode it carries only the tags
        /// just added.
        /// </summary>
        public event EventHandler<TagControlItemsChangedEventArgs> TagItemsChanged;

        /// <summary>
        /// With no argument it snapshots the list view and drops Control instances, which excludes
        /// the text-box item: for example [A, B, text-box item] yields [A, B].
        /// </summary>
        private void RaiseItemsChangedEvent(IList items = null)
        {
            if (items == null) items = TagListView.Items.Cast<object>().Where(item => !(item is Control)).ToList();
            LastTimeRaisedItems = items;
            TagItemsChanged?.Invoke(this, new TagControlItemsChangedEventArgs(LastTimeRaisedItems));
        }

        /// <summary>
        /// When the selection is cleared, AddedItems is empty, so SelectedTag becomes null and the
        /// ribbon page is hidden.
        /// </summary>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedTag = IsSelectingAllowed ? e.AddedItems.OfType<object>().FirstOrDefault() : null;
            IsTagRibbonTabVisible = SelectedTag != null && !IsReadOnly;
        }

        /// <summary>
        /// Shows the ribbon page again when focus returns while a tag is still selected.
        /// </summary>
        private void TagControl_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (SelectedTag == null || IsReadOnly) return;
            IsTagRibbonTabVisible = true;
        }

        /// <summary>
        /// Leaving the control clears the selection and the ribbon page, and commits typed text as
        /// a tag unless the popup is open, in which case the text stays in the box.
        /// </summary>
        private void TagControl_OnLostFocus(object sender, RoutedEventArgs e)
        {
            IsTagRibbonTabVisible = false;
            SelectedTag = null;

            bool textBoxIsEmpty = string.IsNullOrWhiteSpace(_textBox.Text);

            if (!Popup.IsOpen && !textBoxIsEmpty)
            {
                HandleTagEnter();
            }
        }

        /// <summary>
        /// This tunnelling handler runs before the text box processes the key, so the text is read
        /// before Backspace deletes a character. For example, with "a" in the box, Backspace leaves
        /// the flag false and no tag is removed; the next Backspace finds the box empty and removes
        /// the last tag.
        /// </summary>
        private void TagControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // ist "true" wenn SearchString leerer String ist.
            _allowRemoveTagOnBackspace = string.IsNullOrEmpty(_textBox.Text);

            // Arrow navigation applies only while the popup is open and has items; otherwise the
            // keys pass through unhandled.
            if (!Popup.IsOpen || PopupListView.Items.Count <= 0) return;
            if (e.Key == Key.Up)
            {
                // Moving up from index 0 wraps to the last item. With nothing selected (-1), the
                // result is -2, which fails the check below, so the selection does not change.
                var selectedIndex = -1;

                if (PopupListView.SelectedIndex != 0)
                {
                    selectedIndex = (PopupListView.SelectedIndex - 1);
                }
                else
                {
                    selectedIndex = (PopupListView.SelectedIndex = PopupListView.Items.Count - 1);
                }

                if (selectedIndex >= 0)
                {
                    PopupListView.SelectedIndex = selectedIndex;
                    PopupListView.ScrollIntoView(PopupListView.SelectedItem);
                }

                // Marking the key handled keeps it from reaching the text box, so the caret does
                // not move.
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                // Moving down from the last item wraps to 0, and with nothing selected (-1) it
                // goes to 0; for example, with 3 items, index 2 becomes 0.
                var selectedIndex = -1;

                if (PopupListView.SelectedIndex != PopupListView.Items.Count - 1)
                {
                    selectedIndex = (PopupListView.SelectedIndex + 1);
                }
                else
                {
                    selectedIndex = (PopupListView.SelectedIndex = 0);
                }

                if (selectedIndex < PopupListView.Items.Count)
                {
                    PopupListView.SelectedIndex = selectedIndex;
                    PopupListView.ScrollIntoView(PopupListView.SelectedItem);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// KeyUp bubbles up here from the text box; Return is handled in _textBox_KeyUp instead.
        /// </summary>
        private void TagControl_OnKeyUp(object sender, KeyEventArgs e)
        {
            HandleKeyUp(e);
        }

        /// <summary>
        /// Up and Down were already handled in preview and Escape closes the popup. Backspace may
        /// remove the last tag and then searches again with the shortened text. Return adds the
        /// selected popup entry or the typed name, and any other key refreshes the search.
        /// </summary>
        private void HandleKeyUp(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                case Key.Down:
                    return;
                case Key.Escape:
                    ClosePopupListView();
                    return;
                case Key.Back:
                    // An emptied box closes the popup, so the check below only meets an open popup
                    // while text remains.
                    if (Popup.IsOpen && string.IsNullOrEmpty(_textBox.Text))
                    {
                        Popup.IsOpen = false;
                    }

                    if (_allowRemoveTagOnBackspace)
                    {
                        if (!(Popup.IsOpen && BackspaceOnlyIfPopupClosed))
                        {
                            RemoveLastTagItem();
                        }
                    }
                    StartSearch();
                    return;
                // A selected popup entry takes precedence over the typed text.
                case Key.Return:
                    if (Popup.IsOpen && PopupListView.SelectedItem != null)
                    {
                        AddSelectedPopupListTagItem();
                        _textBox.Clear();
                    }
                    else
                    {
                        HandleTagEnter();
                    }
                    break;
                default:
                    StartSearch();
                    break;
            }
            // Only Return and the default case reach this reset; Up, Down, Escape and Backspace
            // return earlier, and the next PreviewKeyDown recomputes the flag anyway.
            _allowRemoveTagOnBackspace = true;
        }

        /// <summary>
        /// Clicking the control while no tag is selected sends focus to the text box.
        /// </summary>
        private void TagControl_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedTag == null)
            {
                _textBox.Focus();
            }
        }

        /// <summary>
        /// Entering the text box clears the list selection and SelectedTag, so ribbon commands stop
        /// targeting a tag.
        /// </summary>
        private void _textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (TagListView.SelectedItem != null)
            {
                TagListView.SelectedItem = null;
            }

            if (SelectedTag != null)
            {
                SelectedTag = null;
            }
        }

        /// <summary>
        /// Adds the selected popup entry, if there is one, and then closes the popup.
        /// </summary>
        private void Popup_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (Popup.IsOpen)
            {
                AddSelectedPopupListTagItem();
                _textBox.Clear();
            }
        }

        /// <summary>
        /// Swallows Return on key-down so the text box does not act on it; the tag is committed on
        /// key-up.
        /// </summary>
        private static void _textBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) e.Handled = true;
        }

        private void _textBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marking the event handled before dispatching stops the bubbling KeyUp from
                // reaching TagControl_OnKeyUp, so Return is processed only once.
                e.Handled = true;
                HandleKeyUp(e);
            }
        }
        #endregion
        #region EventMethods
        /// <summary>
        /// These static callbacks only forward to instance methods; d is a TagControl because that
        /// is the owner type the properties are registered on.
        /// </summary>
        private static void ListItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TagControl)d).UpdateListItemTemplate();
        }

        private static void PopupItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TagControl)d).UpdatePopupListItemTemplate();
        }

        private static void TagActionsInterfaceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TagControl)d).UpdateTagActionsInterface();
        }

        private static void IsTagRibbonTabVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TagControl)d).TagRibbonVisibleChanged();
        }

        private static void ShowTagManagementButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TagControl)d).UpdateShowTagManagementButton();
        }

        private static void TagManagementButtonImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TagControl)d).UpdateTagManagementButtonImageSource();
        }

        private static void IsReadonlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TagControl)d).UpdateIsReadonly();
        }

        private static void TextBoxMaxLengthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TagControl)d).ChangeTextBoxMaxLength();
        }
        #endregion

        #region EventMethodActions
        /// <summary>
        /// Updates the ListItemTemplate.
        /// </summary>
        private void UpdateListItemTemplate()
        {
            TagListView.ItemTemplate = ListItemTemplate;
        }

        /// <summary>
        /// Updates the PopupListItemTemplate.
        /// </summary>
        private void UpdatePopupListItemTemplate()
        {
            PopupListView.ItemTemplate = PopupItemTemplate;
        }

        /// <summary>
        /// Updates the TagActionsInterface.
        /// </summary>
        private async void UpdateTagActionsInterface()
        {
            // Clearing the interface to null leaves the current tags untouched.
            if (TagActionsInterface == null) return;

            try
            {
                // LoadTags runs synchronously before the await. Exceptions from either call are
                // reported here, because exceptions escaping an async void method would be
                // rethrown on the dispatcher.
                LoadTags();
                // Assigning the property triggers UpdateShowTagManagementButton through its change
                // callback.
                ShowTagManagementButton = await TagActionsInterface.ShowTagManagementButton();
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "TagControl->UpdateTagActionsInterface->", e, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
            }
        }

        /// <summary>
        /// Updates the visibility of the TagManagementButton.
        /// </summary>
        private void UpdateShowTagManagementButton()
        {
            TagManagementButton.Visibility = !IsReadOnly && ShowTagManagementButton ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Tags Ribbon Visible state has changed.
        /// </summary>
        private void TagRibbonVisibleChanged()
        {
            // When the interface or its RibbonService is null, neither branch does anything.
            if (!IsTagRibbonTabVisible)
            {
                (TagActionsInterface?.RibbonService)?.HideContextualPage(this);
                return;
            }
            (TagActionsInterface?.RibbonService)?.ShowContextualPage(this);
        }

        /// <summary>
        /// Update Tag Management Button Image Source.
        /// </summary>
        private void UpdateTagManagementButtonImageSource()
        {
            TagManagementButtonImage.Source = TagManagementButtonImageSource;
        }

        /// <summary>
        /// Rebuilds the list from the interface. In Search mode, without an interface, or when it
        /// returns no items, only the text-box item remains.
        /// </summary>
        private void LoadTags()
        {
            if (WorkingMode == TagControlWorkingMode.WorkingModeSearch || TagActionsInterface == null)
            {
                TagListView.Items.Clear();
                TagListView.Items.Add(_listViewItem);
                return;
            }

            var items = TagActionsInterface.GetTagItemsToWorkWith();
            if (items == null || items.Count == 0)
            {
                TagListView.Items.Clear();
                TagListView.Items.Add(_listViewItem);
                return;
            }

            if (WorkingMode == TagControlWorkingMode.WorkingModeMemory)
            {
                // In Memory mode, items the interface reports as new are registered as in-memory
                // items before they are displayed.
                foreach (var dataTag in items.OfType<object>().Where(dataTag => TagActionsInterface.IsNewTag(dataTag)))
                {
                    TagActionsInterface.AddInMemoryItem(dataTag);
                }
            }

            // Replaces the list contents and appends the text-box item at the end again.
            SetTagsRangeToTagListView(items);
        }

        private void UpdateIsReadonly()
        {
            _textBox.IsReadOnly = IsReadOnly;
            UpdateShowTagManagementButton();
        }

        private void ChangeTextBoxMaxLength()
        {
            _textBox.MaxLength = TextBoxMaxLength;
        }
        #endregion
        #region EventMethodUtils
        /// <summary>
        /// Picks the last entry that is not the text-box item: [A, B, text-box item] removes B.
        /// When only the text box is left, LastOrDefault yields null and RemoveTag ignores it.
        /// </summary>
        private void RemoveLastTagItem()
        {
            if (TagListView.Items.Count == 0) return;
            var tagItem = TagListView.Items.OfType<object>().LastOrDefault(i => !Equals(i, _listViewItem));
            RemoveTag(tagItem);
        }

        private void ClosePopupListView()
        {
            Popup.IsOpen = false;
            PopupListView.SelectedItem = null;
        }

        /// <summary>
        /// Adds the name of the given tag string to the tag items list.
        /// </summary>
        /// <param name="tag">Ein SearchTag wie er von den SearchProvided zurck gegeben wird.</param>
        /// <param name="raiseItemsChangedEvent">if set to <c>true</c> [raise items changed event].</param>
        private void AddTagToTagListView(object tag, bool raiseItemsChangedEvent)
        {
            // Wraps the single tag in an array so the range logic, including the duplicate check,
            // applies.
            AddTagsRangeToTagListView(new[] { tag }, raiseItemsChangedEvent);
        }

        /// <summary>
        /// Empty input leaves the list unchanged, which is why LoadTags handles the empty case
        /// itself before calling this.
        /// </summary>
        private void SetTagsRangeToTagListView(IList tags)
        {
            if (tags == null || tags.Count <= 0) return;
            TagListView.Items.Clear();
            foreach (var tag in tags)
            {
                TagListView.Items.Add(tag);
            }

            TagListView.Items.Add(_listViewItem);
            _textBox.Focus();
            SelectedTag = null;
        }

        /// <summary>
        /// In Search mode nothing is inserted, and the event receives only the given tags.
        /// Otherwise each tag goes in front of the text-box item unless TagItemNameEquals matches
        /// an existing entry. For example, adding B to [A, text-box item] inserts at 1, giving [A,
        /// B, text-box item]. Because the check runs after each insert, repeated names within the
        /// input are also skipped.
        /// </summary>
        private void AddTagsRangeToTagListView(IList tags, bool raiseItemsChangedEvent)
        {
            if (tags == null || tags.Count <= 0) return;
            if (WorkingMode == TagControlWorkingMode.WorkingModeSearch)
            {
                if (raiseItemsChangedEvent)
                    RaiseItemsChangedEvent(tags);
                return;
            }

            foreach (var tag in tags)
            {
                var insertPosition = TagListView.Items.Count - 1;
                // The index is negative only when the list is empty, that is, when the text-box
                // item has been removed.
                if (insertPosition < 0) throw new Exception("The TagControl is in an invalid state because the TextEditor is missing!");
                // Without an interface, no duplicate check is possible and every tag is inserted.
                if (TagActionsInterface == null || !TagListView.Items.OfType<object>().Any(t => TagActionsInterface.TagItemNameEquals(t, tag)))
                {
                    TagListView.Items.Insert(insertPosition, tag);
                }
            }
            _textBox.Focus();
            SelectedTag = null;
            if (raiseItemsChangedEvent) RaiseItemsChangedEvent();
        }

        /// <summary>
        /// Adds the selected popup list item to the tag items list.
        /// </summary>
        private void AddSelectedPopupListTagItem()
        {
            // When the control is read-only, it returns before closing the popup.
            if (IsReadOnly) return;
            if (PopupListView.SelectedItem != null)
            {
                AddTagToTagListView(PopupListView.SelectedItem, true);
                // Set after AddTagToTagListView, which clears SelectedTag, so the newly added tag
                // ends up selected.
                SelectedTag = PopupListView.SelectedItem;
            }

            ClosePopupListView();
        }

        /// <summary>
        /// Text shorter than SearchValueMinLength closes the popup. For example, with a minimum of
        /// 3, "ab" closes it and "abc" runs a Full search. A null result keeps the previous
        /// ItemsSource but closes the popup.
        /// </summary>
        private void StartSearch()
        {
            var searchValue = _textBox.Text;

            if (string.IsNullOrEmpty(searchValue) || searchValue.Length < SearchValueMinLength)
            {
                ClosePopupListView();
                return;
            }

            var searchHit = TagActionsInterface?.SearchTags(searchValue, SearchMode.Full);
            if (searchHit != null) PopupListView.ItemsSource = searchHit;
            var isPopupOpen = searchHit != null && searchHit.Count > 0;
            Popup.IsOpen = isPopupOpen;
        }

        /// <summary>
        /// The box is cleared and the popup closed even when nothing is added. Blank names and
        /// names already in the list are ignored. An Exact search result is added as is.
        /// </summary>
        private void HandleTagEnter()
        {
            if (TagActionsInterface == null || IsReadOnly) return;
            var tagName = _textBox.Text;
            _textBox.Clear();
            ClosePopupListView();

            if (string.IsNullOrWhiteSpace(tagName)) return;
            if (TagListView.Items.OfType<object>().Any(item => TagActionsInterface.TagItemNameEquals(item, tagName)))
            {
                return;
            }

            // The Exact search and the duplicate check use the untrimmed name; Trim is applied
            // only when a new item is created.
            var tags = TagActionsInterface.SearchTags(tagName, SearchMode.Exact);
            var tag = tags?.OfType<object>().FirstOrDefault();
            if (tag == null)
            {
                // In Memory mode the new item is only registered with the interface; tag stays
                // null, so nothing is inserted into the list by this call.
                if (WorkingMode == TagControlWorkingMode.WorkingModeMemory)
                {
                    var tagItem = TagActionsInterface.CreateNewInMemoryItem(tagName.Trim());
                    TagActionsInterface.AddInMemoryItem(tagItem);
                }
                else if (IsAddingAllowed)
                {
                    tag = TagActionsInterface.AddNewTagItemByName(tagName.Trim());
                }
            }

            if (tag != null)
            {
                AddTagToTagListView(tag, true);
            }

            SelectedTag = null;
        }

        /// <summary>
        /// In Memory mode the interface is told to drop the item, and the event then reports the
        /// remaining tags.
        /// </summary>
        private void RemoveTag(object tagItem)
        {
            if (IsReadOnly || tagItem == null) return;
            if (WorkingMode == TagControlWorkingMode.WorkingModeMemory)
                TagActionsInterface?.RemoveInMemoryItem(tagItem);
            TagListView.Items.Remove(tagItem);
            RaiseItemsChangedEvent();
        }

        /// <summary>
        /// Opens the management dialog with true even when read-only, but a read-only control
        /// ignores the returned selection; otherwise the selection is added with the duplicate
        /// check and reported.
        /// </summary>
        private void ShowAllTags()
        {
            if (TagActionsInterface == null) return;
            var selectedTags = TagActionsInterface.OpenTagManagement(true);
            if (IsReadOnly || selectedTags == null) return;
            AddTagsRangeToTagListView(selectedTags, true);
        }

        /// <summary>
        /// After the dialog, the interface is asked to refresh the entry for the selected tag.
        /// </summary>
        private void ChangeDescriptionInDialog()
        {
            if (SelectedTag == null || TagActionsInterface == null) return;
            TagActionsInterface.ChangeDescriptionInDialog(SelectedTag);
            TagActionsInterface.UpdateTagList(SelectedTag);
        }

        /// <summary>
        /// Without an interface this returns silently; otherwise it requires Memory mode. It saves
        /// the in-memory items and adds the returned ones, skipping names already shown.
        /// </summary>
        public void SaveNewTags()
        {
            if (TagActionsInterface == null) return;
            if (WorkingMode != TagControlWorkingMode.WorkingModeMemory)
                throw new InvalidOperationException(
                    "WorkingMode must be WorkingModeMemory to save new tags");
            var newItems = TagActionsInterface.SaveInMemoryItems();
            if (newItems != null)
                AddTagsRangeToTagListView(newItems, true);
        }
        #endregion
        #region Dispose

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Nothing remains for the finalizer to do after this call, so finalization is
            // suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // Only the text-box handlers are detached; the control-level handlers attached in the
            // constructor stay in place.
            if (disposing)
            {
                _textBox.GotFocus -= _textBox_GotFocus;
                _textBox.KeyUp -= _textBox_KeyUp;
                _textBox.PreviewKeyDown -= _textBox_PreviewKeyDown;
            }
        }
        #endregion
    }
}
