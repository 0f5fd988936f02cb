/*
 * Holds the shared state and behaviour of list documents that show a reading area (detail pane) to
 * the right, below or not at all, and that let the user toggle tags on the selected records.
 * Derived classes supply the selected records and do the actual adding and removing of tags, while
 * this base works out which tags to add or remove and collects the errors into one message. The
 * chosen layout and the list size are read from per-user options by LoadReadingAreaSettings and
 * written back by UpdateListOption. Writing happens straight after a reading-area command, or one
 * second after ListSize stops changing, through a one-shot timer. Tag add, edit and remove events
 * from the offline session's aggregators make the tag context menu rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm;
using JalrotorExceptionLib;
using static WelroDex.OptionListDefaults;
using PrisaRio;
using TelneNia;
using TelneNia.BindingObjects;
using TelneNia.Model;
using TelneNia.Utils;
using PelreTec.Structure;
using PsrOfflineWpfClient.Base;
using PsrOfflineWpfClient.ViewModel.Tag;
using PsrOfflineWpfClient.Wpf.ExceptionHandling;
using PsrOfflineWpfClient.Wpf.Helper;
using PsrOfflineWpfClient.Wpf.Utils;
using AlleLio;
using AlleLio.Language;
using BridaTix.Dialogs;
using BridaTix.Helpers;

namespace PsrOfflineWpfClient.ViewModel.Base
{
    /// <summary>
    /// Basis ViewModel einer Liste, die als Dokument dargestellt wird i.e. ProjectList
    /// </summary>
    public abstract class PsrListViewModelBase : PsrViewModelBase
    {
        #region Private Felder und Services

        /// <summary>
        /// One-shot debounce timer for saving the list size: each ListSize change stops it and, if
        /// the size differs from the last loaded or saved value, starts it again. Its Elapsed
        /// handler runs on a thread-pool thread, as System.Timers.Timer does.
        /// </summary>
        private readonly Timer _saveListSizeTimer;
        /// <summary>
        /// Shared by the all-tags dialog and the context menu; its last used tags and tag lookup
        /// feed both, and its callback applies the dialog selection.
        /// </summary>
        private readonly TagListViewModel _tagListViewModel;
        private readonly WpfUiWindowDialogService _tagListViewDialog;

        /// <summary>
        /// Orientation option as loaded by LoadReadingAreaSettings; while it is null,
        /// UpdateListOption saves only the size and not the orientation.
        /// </summary>
        private OmOptionList _orientationOption;
        private double _scale;
        /// <summary>
        /// Last size value loaded from or written to the options; ListSize compares against it with
        /// double.Equals, so NaN matches NaN and does not schedule a save.
        /// </summary>
        private double _initialSizeOption;
        private bool _isDisposed;

        #endregion

        #region Konstanten

        protected const double ConstScale = 1;
        protected const double ConstPercentageScale = 100;

        #endregion

        #region Protected Felder

        /// <summary>
        /// Option names set by derived classes; if either is null or empty, loading and saving the
        /// reading-area settings does nothing.
        /// </summary>
        protected string GridWidthOptionName;
        protected string OrientationOptionName;

        #endregion

        #region Konstruktor

        protected PsrListViewModelBase()
        {
            // Both sizes start as NaN until LoadReadingAreaSettings assigns stored or default
            // values.
            _listWidth = double.NaN;
            _listHeight = double.NaN;

            ListBaseModel = new PsrListModelBase(App.Client.SessionId);

            _tagListViewDialog =
                new WpfUiWindowDialogService();
            // The dialog's Close is handed to the callback, so the dialog closes after tags are
            // applied and also when adding is not allowed.
            _tagListViewModel = new TagListViewModel(isAddAllowed => { GetTagsFromTagListViewModel(_tagListViewDialog.Close, isAddAllowed); }, true);

            // Subscriptions are made only when aggregators exist; every tag event only raises a
            // change on TagsContextMenuItems, so the menu is rebuilt on its next read.
            if (OfflineSession.Aggregators != null)
            {
                OfflineSession.Aggregators.SubscribeAddEvent<OmTag>(OnTagChanged);
                OfflineSession.Aggregators.SubscribeEditEvent<OmTag>(OnTagChanged);
                OfflineSession.Aggregators.SubscribeRemoveEvent<OmTag>(OnTagChanged);
            }

            // Created with default settings; it is not configured or started in this class.
            QuickViewTimer = new Timer();
            _saveListSizeTimer = new Timer
            {
                Interval = 1000,
                AutoReset = false
            };
            _saveListSizeTimer.Elapsed += OnSaveListSizeTimerElapsed;
        }

        #endregion
        public abstract void Initialize();

        public Timer QuickViewTimer { get; }

        /// <summary>
        /// Builds a new list on every read: the open-all-tags entry, an empty ContextMenuItem, then
        /// one entry per last used tag whose command parameter is the tag id, which ToggleDataTag
        /// receives.
        /// </summary>
        public IList<ContextMenuItem> TagsContextMenuItems
        {
            get
            {
                var returnValue = new List<ContextMenuItem>();
                var tagIcon = Application.Current.FindResource("ImageTag") as ImageSource;

                returnValue.Add(new ContextMenuItem(PsrListViewModelBaseResource.OpenAllTags, ShowAllTagsCommand, tagIcon));
                returnValue.Add(new ContextMenuItem());
                returnValue.AddRange(_tagListViewModel.GetLastUsedTags.Select(tag =>
                    new ContextMenuItem(tag.Tag.Name, AddDataTagCommand, tag.Tag.Id, tag.Tag.Color)));

                return returnValue;
            }
        }

        #region Property AllowVerticalSizing

        private bool _allowVerticalSizing;

        public bool AllowVerticalSizing
        {
            get => _allowVerticalSizing;
            set => SetProperty(ref _allowVerticalSizing, value, () => AllowVerticalSizing);
        }

        #endregion

        #region Property AllowHorizontalSizing

        private bool _allowHorizontalSizing;

        public bool AllowHorizontalSizing
        {
            get => _allowHorizontalSizing;
            set => SetProperty(ref _allowHorizontalSizing, value, () => AllowHorizontalSizing);
        }

        #endregion

        #region Property DetailVisibility

        private Visibility _detailVisibility;

        public Visibility DetailVisibility
        {
            get => _detailVisibility;
            set => SetProperty(ref _detailVisibility, value, () => DetailVisibility);
        }

        #endregion

        #region Property Orientation

        private Orientation _orientation;

        public Orientation Orientation
        {
            get => _orientation;
            set => SetProperty(ref _orientation, value, () => Orientation);
        }

        #endregion

        #region Property UiOrientation

        private ReadingAreaOrientation _selectedUiOrientation;

        public ReadingAreaOrientation SelectedUiOrientation
        {
            get => _selectedUiOrientation;
            set => SetProperty(ref _selectedUiOrientation, value, () => SelectedUiOrientation);
        }

        #endregion

        #region Property ListSearchText

        private string _listSearchText;

        public string ListSearchText
        {
            get => _listSearchText;
            set => SetProperty(ref _listSearchText, value, () => ListSearchText);
        }

        #endregion

        #region Property AddTagCommand

        private DelegateCommand<Guid> _addTagCommand;

        public DelegateCommand<Guid> AddDataTagCommand =>
            _addTagCommand ?? (_addTagCommand = new DelegateCommand<Guid>(ToggleDataTag));

        #endregion

        #region Property ShowAllTagsCommand

        private DelegateCommand _showAllTagsCommand;

        public DelegateCommand ShowAllTagsCommand =>
            _showAllTagsCommand ?? (_showAllTagsCommand = new DelegateCommand(ShowAllTags));

        #endregion

        #region Methoden abkapseln

        /// <summary>
        /// A null result makes AddDataTagsFromContextMenu return without changing anything.
        /// </summary>
        protected abstract IList<OmContainer> GetSelectedDatas();
        /// <summary>
        /// Failures are reported by appending to errors; any entry there stops the removal step for
        /// that record and leaves the new tags out of its list.
        /// </summary>
        protected abstract void AddDataTags(IEnumerable<OmDataTag> dataTags, OmContainer editedDataObject,
             List<Exception> errors);

        protected abstract void RemoveDataTags(IEnumerable<OmDataTag> dataTags, OmContainer editedDataObject,
             List<Exception> errors);

        #endregion

        #region Abstrakte Methoden

        /// <summary>
        /// Called with true whenever the reading area is turned off, and with false when right or
        /// bottom is shown after it was off.
        /// </summary>
        protected abstract void ReadingAreaSwitched(bool switchedOff = false);
        protected abstract void DisposeListViewModel();

        #endregion

        #region Ereignisse

        /// <summary>
        /// Exceptions are only logged here, because this runs off the UI thread on the timer.
        /// </summary>
        private void OnSaveListSizeTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                UpdateListOption();
            }
            catch (Exception ex)
            {
                DebugHelper.AddDebugEntry(ex, PsrTraceCategories.WpfAndUi);
            }
        }

        /// <summary>
        /// The changed tag itself is not used; any tag change rebuilds the whole menu.
        /// </summary>
        private void OnTagChanged(OmTag jalrotorTag)
        {
            RaisePropertyChanged(() => TagsContextMenuItems);
        }

        /// <summary>
        /// The selection is cleared so the dialog opens with no tags pre-selected; it opens at 800
        /// by 600, resizable, at the application UI scale.
        /// </summary>
        private void ShowAllTags()
        {
            _tagListViewModel.SelectedTags.Clear();
            _tagListViewDialog.ShowDialog(TagEditControlResource.AllTags, _tagListViewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(800, 600) { AllowResize = true });
        }

        /// <summary>
        /// Ids no longer in the tag list are ignored; otherwise that single tag is toggled on every
        /// selected record.
        /// </summary>
        private void ToggleDataTag(Guid tagId)
        {
            if (!_tagListViewModel.TagList.ContainsKey(tagId))
            {
                return;
            }

            var contextMenuTag = _tagListViewModel.TagList[tagId];
            AddDataTagsFromContextMenu(new[] { contextMenuTag.Tag });
        }

        private void GetTagsFromTagListViewModel(Action closeAction, bool isAddAllowed)
        {
            if (isAddAllowed)
            {
                // Only selected entries whose key is still present in TagList are applied, so tags
                // removed in the meantime are skipped.
                var selectedTags = _tagListViewModel.SelectedTags
                    .Where(valuePair => _tagListViewModel.TagList.ContainsKey(valuePair.Key))
                    .Select(valuePair => valuePair.Value.Tag).ToList();

                AddDataTagsFromContextMenu(selectedTags);
            }

            closeAction();
        }

        /// <summary>
        /// Toggles the given tags on each selected record. Example: a record has tag A and tags A
        /// and B are passed; B is not there, so it goes to dataTags and is added; A is there, so it
        /// goes to killedDataTags and is removed; the record ends with B only. Both lists are
        /// computed from the record's tags before anything changes, so a tag added here is never
        /// removed in the same pass.
        /// </summary>
        private void AddDataTagsFromContextMenu(IList<OmTag> tags)
        {
            var errorList = new List<Tuple<Exception, string>>();

            var selectedDatas = GetSelectedDatas();
            if (selectedDatas == null)
            {
                return;
            }

            foreach (var selectedData in selectedDatas)
            {
                // Works on a copy, with null treated as empty, so the record's DataTags changes
                // only once, in the finally block.
                var allItems = new List<OmDataTag>(selectedData.DataTags ?? new List<OmDataTag>());
                var dataTags = new List<OmDataTag>();
                var killedDataTags = new List<OmDataTag>();
                dataTags.AddRange(tags.Where(tag => allItems.All(t => t.TagId != tag.Id)).Select(tag =>
                    new OmDataTag { DataId = selectedData.Id, TagId = tag.Id, Tag = tag }));
                // A tag counts as present only if an existing entry has both this record's id and
                // the tag id.
                killedDataTags.AddRange(tags.Where(tag => allItems.Any(t => t.DataId == selectedData.Id && t.TagId == tag.Id))
                    .Select(tag => new OmDataTag { DataId = selectedData.Id, TagId = tag.Id, Tag = tag }));

                try
                {
                    var errors = new List<Exception>();

                    if (dataTags.Count > 0)
                    {
                        AddDataTags(dataTags, selectedData, errors);
                    }

                    // After an add failure, continue skips the removal; the finally block still
                    // runs and writes back the list without the new tags.
                    if (errors.Count > 0)
                    {
                        errorList.AddRange(errors.Select(error => new Tuple<Exception, string>(error,
                            string.Format(PsrListViewModelBaseResource.AddDataTagErrorText,
                                selectedData.DataTypeName(), selectedData.DataName()))));
                        continue;
                    }

                    // New tags enter the local list only once AddDataTags reported no error.
                    allItems.AddRange(dataTags);

                    if (killedDataTags.Count > 0)
                    {
                        RemoveDataTags(killedDataTags, selectedData, errors);
                    }

                    if (errors.Count > 0)
                    {
                        errorList.AddRange(errors.Select(error => new Tuple<Exception, string>(error,
                            string.Format(PsrListViewModelBaseResource.AddDataTagErrorText,
                                selectedData.DataTypeName(), selectedData.DataName()))));
                        continue;
                    }

                    // Removed entries are matched by tag id alone.
                    allItems.RemoveAll(t => killedDataTags.Any(k => k.TagId == t.TagId));
                }
                catch (Exception ex)
                {
                    // An exception thrown (not reported through errors) is shown at once; the
                    // finally block then writes back whatever steps had completed.
                    ExceptionNotificationHelper.ShowMessage(ex);
                }
                finally
                {
                    // The record's DataTags is replaced by a new list instance, set to null first,
                    // instead of being changed in place.
                    var dataTagList = allItems.ToList();
                    selectedData.DataTags = null;
                    selectedData.DataTags = new List<OmDataTag>(dataTagList);

                    // errorList is filled over the loop, so the text covers failures of this
                    // record and any earlier ones; it has one header line per exception code,
                    // followed by one line per failed record.
                    if (errorList.Count > 0)
                    {
                        var errorText = string.Empty;
                        foreach (var jalrotorExceptionCode in CreateExceptionList(errorList))
                        {
                            if (errorText != string.Empty)
                            {
                                errorText += Environment.NewLine;
                            }

                            errorText += string.Format(PsrListViewModelBaseResource.AddDataTagErrorDataText,
                                ExceptionHelper.GetExceptionTextByExceptionCode(jalrotorExceptionCode.Key));

                            foreach (var item in jalrotorExceptionCode.Value)
                            {
                                errorText += Environment.NewLine;
                                errorText += item;
                            }
                        }

                        JalrotorMessageBoxHelper.ShowDialog(errorText,
                            PsrListViewModelBaseResource.ErrorTitle, MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Passes through to QuickViewHelper; null width or height is forwarded unchanged.
        /// </summary>
        protected void ShowQuickViewDialog(PsrViewModelBase previewViewModel, string quickDisplayHeaderText, int? customWidth = null, int? customHeight = null)
        {
            QuickViewHelper.ShowQuickViewDialog(previewViewModel, quickDisplayHeaderText, customWidth, customHeight);
        }

        public void RefreshBaseListViewModel()
        {
            RaisePropertyChanged(() => TagsContextMenuItems);
        }

        #endregion

        #region Commands Verhalten

        /// <summary>
        /// Puts the detail to the right with only horizontal sizing. ListWidth is set after
        /// SelectedUiOrientation, so it also sets ListSize to 0 and usually starts the save timer;
        /// LoadReadingAreaSettings then assigns the stored width.
        /// </summary>
        public void ShowReadingAreaRight()
        {
            // True only if the reading area was turned off before this call; only then are derived
            // classes told it was switched back on.
            var changedFromBottom = SelectedUiOrientation == ReadingAreaOrientation.UiOrientationDetailDisabled;
            SelectedUiOrientation = ReadingAreaOrientation.UiOrientationDetailRight;
            AllowHorizontalSizing = true;
            AllowVerticalSizing = false;
            Orientation = Orientation.Horizontal;
            DetailVisibility = Visibility.Visible;
            ListWidth = 0;
            if (changedFromBottom)
            {
                ReadingAreaSwitched(false);
            }
        }

        /// <summary>
        /// Unlike the right layout, this leaves ListWidth, ListHeight and ListSize as they are.
        /// </summary>
        public void ShowReadingAreaBottom()
        {
            var changedFromBottom = SelectedUiOrientation == ReadingAreaOrientation.UiOrientationDetailDisabled;
            SelectedUiOrientation = ReadingAreaOrientation.UiOrientationDetailBottom;
            AllowHorizontalSizing = false;
            AllowVerticalSizing = true;
            DetailVisibility = Visibility.Visible;
            Orientation = Orientation.Vertical;

            if (changedFromBottom)
            {
                ReadingAreaSwitched(false);
            }
        }

        /// <summary>
        /// Orientation is flipped relative to its current value (vertical becomes horizontal and
        /// the other way round), and ReadingAreaSwitched(true) is called even if the area was
        /// already off.
        /// </summary>
        public void ShowReadingAreaOff()
        {
            SelectedUiOrientation = ReadingAreaOrientation.UiOrientationDetailDisabled;

            AllowHorizontalSizing = false;
            AllowVerticalSizing = false;
            Orientation = Orientation == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical;

            DetailVisibility = Visibility.Collapsed;
            ReadingAreaSwitched(true);
        }

        /// <summary>
        /// Groups failed records by exception code for the error message. Example: errors (code X,
        /// "r1"), (a non-Jalrotor exception, "r2"), (code X, "r3") give X with r1 and r3, and
        /// Unknown with r2.
        /// </summary>
        private Dictionary<JalrotorExceptionCode, List<string>> CreateExceptionList(List<Tuple<Exception, string>> errorList)
        {
            var returnValue = new Dictionary<JalrotorExceptionCode, List<string>>();
            foreach (var error in errorList)
            {
                // Exceptions that are not JalrotorException are grouped under
                // JalrotorExceptionCode.Unknown. Each group lists its error text once, followed by
                // one line per failed record.
                var exceptionCode = (error.Item1 as JalrotorException)?.ExceptionCode ?? JalrotorExceptionCode.Unknown;

                // A key with a null list is treated like a missing key and gets a new list.
                if (!returnValue.ContainsKey(exceptionCode) || returnValue[exceptionCode] == null)
                {
                    returnValue[exceptionCode] = new List<string>();
                }

                returnValue[exceptionCode].Add(error.Item2);
            }

            return returnValue;
        }

        #endregion

        #region Funktionen für die Liste-Detail-Ansicht

        #region Properties

        public double Scale
        {
            get => _scale;
            set => SetProperty(ref _scale, value, () => Scale);
        }

        private double _listWidth;

        /// <summary>
        /// Always stores and notifies, but forwards to ListSize (and so to the save timer) only
        /// while the right layout is selected.
        /// </summary>
        public double ListWidth
        {
            get => _listWidth;
            set
            {
                _listWidth = value;
                if (SelectedUiOrientation == ReadingAreaOrientation.UiOrientationDetailRight)
                {
                    ListSize = value;
                }

                RaisePropertyChanged(() => ListWidth);
            }
        }

        private double _listHeight;

        /// <summary>
        /// Like ListWidth, this forwards to ListSize only while the bottom layout is selected.
        /// </summary>
        public double ListHeight
        {
            get => _listHeight;
            set
            {
                _listHeight = value;
                if (SelectedUiOrientation == ReadingAreaOrientation.UiOrientationDetailBottom)
                {
                    ListSize = value;
                }

                RaisePropertyChanged(() => ListHeight);
            }
        }

        private double _listSize;

        public double ListSize
        {
            get => _listSize;
            set
            {
                // Each assignment restarts the one-second window, so dragging a splitter produces
                // one save after the last change. An assignment equal to _initialSizeOption stops
                // a pending save.
                SetProperty(ref _listSize, value, () => ListSize);

                _saveListSizeTimer.Stop();
                if (!_listSize.Equals(_initialSizeOption))
                {
                    _saveListSizeTimer.Start();
                }
            }
        }

        /// <summary>
        /// Used as the width when no size option is stored.
        /// </summary>
        public int DefaultMinWidth => ConstReadingArea.DefaultWidth;

        public int DefaultMinHeight => ConstReadingArea.DefaultHeight;

        private PsrListModelBase ListBaseModel { get; }

        #endregion

        /// <summary>
        /// Runs as async void with its own catch, so errors are shown instead of lost. It returns
        /// early while a size save is pending, so a stored value cannot overwrite a size the user
        /// has just changed.
        /// </summary>
        protected async void LoadReadingAreaSettings()
        {
            if (string.IsNullOrEmpty(OrientationOptionName) || string.IsNullOrEmpty(GridWidthOptionName))
            {
                return;
            }

            if (_saveListSizeTimer.Enabled)
            {
                return;
            }

            try
            {
                // The orientation option and then the size option are awaited one after the other;
                // either cast yields null if the option has another type.
                _orientationOption = await AsyncHelper.LoadFuncAsync(() =>
                    OptionWpfHelper.GetOption(OrientationOptionName, ListBaseModel.CurrentUser)) as OmOptionList;

                var optionDouble = await AsyncHelper.LoadFuncAsync(() =>
                        OptionWpfHelper.GetOption(GridWidthOptionName, ListBaseModel.CurrentUser)) as OmOptionDouble;
                if (optionDouble != null)
                {
                    // A negative stored size is read as NaN, which _initialSizeOption then holds.
                    if (optionDouble.ValueDouble < 0d)
                    {
                        optionDouble.ValueDouble = double.NaN;
                    }

                    _initialSizeOption = optionDouble.ValueDouble;
                }

                // Without an orientation option the right layout is the default. Example: stored
                // size 350; ShowReadingAreaRight sets ListWidth to 0 and starts the timer, then
                // ListWidth 350 forwards ListSize 350, which equals _initialSizeOption, so the
                // timer is stopped and nothing is saved.
                if (_orientationOption == null)
                {
                    ShowReadingAreaRight();
                    ListWidth = optionDouble?.ValueDouble ?? DefaultMinWidth;
                    ListHeight = double.NaN;
                    return;
                }

                // The option holds the enum name, as UpdateListOption writes
                // SelectedUiOrientation.ToString(); a value matching no name leaves the layout
                // unchanged.
                if (ReadingAreaOrientation.UiOrientationDetailDisabled.ToString() == _orientationOption.ValueSelectedItem)
                {
                    ListWidth = double.NaN;
                    ListHeight = double.NaN;
                    ShowReadingAreaOff();
                }
                else if (ReadingAreaOrientation.UiOrientationDetailRight.ToString() == _orientationOption.ValueSelectedItem)
                {
                    // As above, ListWidth is assigned after ShowReadingAreaRight so that it
                    // replaces the 0 set there.
                    ShowReadingAreaRight();
                    ListWidth = optionDouble?.ValueDouble ?? DefaultMinWidth;
                    ListHeight = double.NaN;
                    ListSize = ListWidth;
                }
                else if (ReadingAreaOrientation.UiOrientationDetailBottom.ToString() == _orientationOption.ValueSelectedItem)
                {
                    // ListHeight is set while the old layout is still selected, so its setter may
                    // not forward; ListSize is assigned explicitly before the switch to the bottom
                    // layout.
                    ListWidth = double.NaN;
                    ListHeight = optionDouble?.ValueDouble ?? DefaultMinHeight;
                    ListSize = ListHeight;
                    ShowReadingAreaBottom();
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// Writes the orientation and the size for the current user; it returns without saving when
        /// there is no user or either option name is missing.
        /// </summary>
        private void UpdateListOption()
        {
            if (ListBaseModel.CurrentUser == null || string.IsNullOrEmpty(GridWidthOptionName) || string.IsNullOrEmpty(OrientationOptionName))
            {
                return;
            }

            // NaN is replaced by ConstReadingArea.DefaultNaNValue before saving, and
            // _initialSizeOption takes the saved value, so assigning it again does not schedule
            // another save.
            if (double.IsNaN(ListSize))
            {
                ListSize = ConstReadingArea.DefaultNaNValue;
            }
            _initialSizeOption = ListSize;

            try
            {
                if (_orientationOption != null)
                {
                    // A missing category is set to "OptionCategoryDisplay", and a system-group
                    // option is moved to the user-rights group before it is written with the
                    // current layout name.
                    if (_orientationOption.Category == null)
                    {
                        _orientationOption.Category = "OptionCategoryDisplay";
                    }

                    if (_orientationOption.Group == OmOptionGroup.OptionGroupSystem)
                    {
                        _orientationOption.Group = OmOptionGroup.OptionGroupUserRights;
                    }

                    OptionWpfHelper.UpdateOption<OmOptionList>(_orientationOption.Name, _orientationOption.Category, _orientationOption.Group, SelectedUiOrientation.ToString(), ListBaseModel.CurrentUser.Id);
                }

                // The size option is written under the system group with no category, keyed by the
                // current user's id.
                OptionWpfHelper.UpdateOption<OmOptionDouble>(GridWidthOptionName, null, OmOptionGroup.OptionGroupSystem, double.IsNaN(ListSize) ? ConstReadingArea.DefaultNaNValue : ListSize, ListBaseModel.CurrentUser.Id);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        #endregion

        #region ReadingArea Commands

        #region Common

        /// <summary>
        /// Each command passes its own property name, which picks the layout. Any other name only
        /// saves; the settings are written at once rather than through the timer.
        /// </summary>
        private void OnChangeReadingArea([CallerMemberName] string command = null)
        {
            if (string.IsNullOrEmpty(command))
            {
                return;
            }

            switch (command)
            {
                case nameof(ReadingAreaRightCommand):
                    ShowReadingAreaRight();
                    break;
                case nameof(ReadingAreaBottomCommand):
                    ShowReadingAreaBottom();
                    break;
                case nameof(ReadingAreaOffCommand):
                    ShowReadingAreaOff();
                    break;
            }

            UpdateListOption();
        }

        #endregion

        #region RightOrientation

        private DelegateCommand _readingAreaRightCommand;

        /// <summary>
        /// Show reading area right of the listview
        /// </summary>
        public DelegateCommand ReadingAreaRightCommand =>
            _readingAreaRightCommand ?? (_readingAreaRightCommand = new DelegateCommand(
                () => OnChangeReadingArea(nameof(ReadingAreaRightCommand)), false));

        #endregion

        #region BottomOrientation

        private DelegateCommand _readingAreaBottomCommand;

        /// <summary>
        /// Show reading area below the listview
        /// </summary>
        public DelegateCommand ReadingAreaBottomCommand =>
            _readingAreaBottomCommand ?? (_readingAreaBottomCommand = new DelegateCommand(
                () => OnChangeReadingArea(nameof(ReadingAreaBottomCommand)), false));

        #endregion

        #region Off

        private DelegateCommand _readingAreaOffCommand;

        /// <summary>
        /// Show listview without reading area
        /// </summary>
        public DelegateCommand ReadingAreaOffCommand =>
            _readingAreaOffCommand ?? (_readingAreaOffCommand = new DelegateCommand(
                () => OnChangeReadingArea(nameof(ReadingAreaOffCommand)), false));

        #endregion

        #endregion

        #region IDisposable

        /// <summary>
        /// A second call is only logged. The timer handler is detached before the tag view model
        /// and dialog are disposed, and the derived cleanup runs last.
        /// </summary>
        public override void Dispose()
        {
            if (_isDisposed)
            {
                DebugHelper.AddDebugEntry(new InvalidOperationException("Already disposed!"), PsrTraceCategories.WpfAndUi);
                return;
            }

            _saveListSizeTimer.Elapsed -= OnSaveListSizeTimerElapsed;
            _tagListViewModel?.Dispose();
            _tagListViewDialog?.Dispose();

            DisposeListViewModel();

            _isDisposed = true;
        }

        #endregion
    }
}
