using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm;
using AlleRo;
using AlleLio;
using AlleLio.Language;
using JalrotorExceptionLib;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Tag;
using PsrWpfClient.Wpf.Const;
using static WelroDex.OptionListDefaults;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Base of a list shown as a document (with its reading area): the reading area's position and
    /// the list's size are kept per user in the options named by OrientationOptionName and
    /// GridWidthOptionName.
    /// </summary>
    public abstract class PsrListViewModelBase : PsrViewModelBase
    {
        /// <summary>
        /// One-shot debounce timer that writes the list size option once resizing has stopped.
        /// </summary>
        private readonly Timer _saveListSizeTimer = new Timer { Interval = 1000, AutoReset = false };

        private MtoOptionList _orientationOption;
        private double _scale = 1;
        private double _initialSizeOption;
        private double _listWidth = double.NaN;
        private double _listHeight = double.NaN;
        private double _listSize;
        private bool _allowVerticalSizing;
        private bool _allowHorizontalSizing;
        private Visibility _detailVisibility;
        private Orientation _orientation;
        private ReadingAreaOrientation _selectedUiOrientation;
        private string _listSearchText;
        private bool _isDisposed;
        private DelegateCommand _readingAreaRightCommand;
        private DelegateCommand _readingAreaBottomCommand;
        private DelegateCommand _readingAreaOffCommand;
        private DelegateCommand<Guid> _addDataTagCommand;
        private DelegateCommand _showAllTagsCommand;
        private readonly WpfUiWindowDialogService _tagListViewDialog = new WpfUiWindowDialogService();
        private readonly TagListViewModel _tagListViewModel;

        protected string GridWidthOptionName;
        protected string OrientationOptionName;

        protected PsrListViewModelBase()
        {
            _saveListSizeTimer.Elapsed += OnSaveListSizeTimerElapsed;
            // The dialog's take button applies the chosen tags to the selected rows; the dialog closes either way.
            _tagListViewModel = new TagListViewModel(isAddAllowed => GetTagsFromTagListViewModel(_tagListViewDialog.Close, isAddAllowed), true);
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorTag>(OnTagChanged);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorTag>(OnTagChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorTag>(OnTagChanged);
        }

        /// <summary>
        /// Rebuilt on every read: "all tags", a separator, then one item per recently used tag (the tag id is the parameter).
        /// </summary>
        public IList<ContextMenuItem> TagsContextMenuItems
        {
            get
            {
                var items = new List<ContextMenuItem>
                {
                    new ContextMenuItem(PsrListViewModelBaseResource.OpenAllTags, ShowAllTagsCommand, Application.Current?.TryFindResource("ImageTag") as ImageSource),
                    new ContextMenuItem()
                };
                items.AddRange(_tagListViewModel.GetLastUsedTags.Select(tag => new ContextMenuItem(tag.Tag.Name, AddDataTagCommand, tag.Tag.Id, tag.Tag.Color)));
                return items;
            }
        }

        public DelegateCommand<Guid> AddDataTagCommand => _addDataTagCommand ??= new DelegateCommand<Guid>(ToggleDataTag);

        public DelegateCommand ShowAllTagsCommand => _showAllTagsCommand ??= new DelegateCommand(ShowAllTags);

        public Timer QuickViewTimer { get; } = new Timer();

        /// <summary>
        /// When set, the next Initialize skips loading once.
        /// </summary>
        public bool IgnoreLoad { get; set; }

        public bool AllowVerticalSizing { get => _allowVerticalSizing; set => SetProperty(ref _allowVerticalSizing, value, () => AllowVerticalSizing); }

        public bool AllowHorizontalSizing { get => _allowHorizontalSizing; set => SetProperty(ref _allowHorizontalSizing, value, () => AllowHorizontalSizing); }

        public Visibility DetailVisibility { get => _detailVisibility; set => SetProperty(ref _detailVisibility, value, () => DetailVisibility); }

        public Orientation Orientation { get => _orientation; set => SetProperty(ref _orientation, value, () => Orientation); }

        public ReadingAreaOrientation SelectedUiOrientation { get => _selectedUiOrientation; set => SetProperty(ref _selectedUiOrientation, value, () => SelectedUiOrientation); }

        public string ListSearchText { get => _listSearchText; set => SetProperty(ref _listSearchText, value, () => ListSearchText); }

        public double Scale { get => _scale; set => SetProperty(ref _scale, value, () => Scale); }

        public double ListWidth
        {
            get => _listWidth;
            set
            {
                _listWidth = value;
                if (SelectedUiOrientation == ReadingAreaOrientation.UiOrientationDetailRight)
                    ListSize = value;
                RaisePropertyChanged(() => ListWidth);
            }
        }

        public double ListHeight
        {
            get => _listHeight;
            set
            {
                _listHeight = value;
                if (SelectedUiOrientation == ReadingAreaOrientation.UiOrientationDetailBottom)
                    ListSize = value;
                RaisePropertyChanged(() => ListHeight);
            }
        }

        public double ListSize
        {
            get => _listSize;
            set
            {
                SetProperty(ref _listSize, value, () => ListSize);
                _saveListSizeTimer.Stop();
                if (!_listSize.Equals(_initialSizeOption))
                    _saveListSizeTimer.Start();
            }
        }

        public int DefaultMinWidth => ConstReadingArea.DefaultWidth;

        public int DefaultMinHeight => ConstReadingArea.DefaultHeight;

        public DelegateCommand ReadingAreaRightCommand => _readingAreaRightCommand ??= new DelegateCommand(() => ChangeReadingArea(ShowReadingAreaRight), false);

        public DelegateCommand ReadingAreaBottomCommand => _readingAreaBottomCommand ??= new DelegateCommand(() => ChangeReadingArea(ShowReadingAreaBottom), false);

        public DelegateCommand ReadingAreaOffCommand => _readingAreaOffCommand ??= new DelegateCommand(() => ChangeReadingArea(ShowReadingAreaOff), false);

        public virtual void Initialize()
        {
        }

        public virtual void Refresh()
        {
        }

        public abstract string GetDefaultTabTitle();

        protected abstract IList<JalrotorData> GetSelectedData();

        protected abstract void AddDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors);

        protected abstract void RemoveDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors);

        protected abstract void ReadingAreaSwitched(bool switchedOff = false);

        protected abstract void DisposeListViewModel();

        private void OnTagChanged(JalrotorTag tag) => RaisePropertyChanged(() => TagsContextMenuItems);

        private void ShowAllTags()
        {
            _tagListViewModel.SelectedTags.Clear();
            _tagListViewDialog.ShowDialog(TagEditControlResource.AllTags, _tagListViewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(800, 600) { AllowResize = true });
        }

        private void ToggleDataTag(Guid tagId)
        {
            if (_tagListViewModel.TagList.ContainsKey(tagId))
                AddDataTagsFromContextMenu(new[] { _tagListViewModel.TagList[tagId].Tag });
        }

        private void GetTagsFromTagListViewModel(Action closeAction, bool isAddAllowed)
        {
            if (isAddAllowed)
                AddDataTagsFromContextMenu(_tagListViewModel.SelectedTags.Where(pair => _tagListViewModel.TagList.ContainsKey(pair.Key)).Select(pair => pair.Value.Tag).ToList());
            closeAction();
        }

        /// <summary>
        /// Toggles each tag on every selected row: a tag the row lacks is added, one it has is removed.
        /// </summary>
        private void AddDataTagsFromContextMenu(IList<JalrotorTag> tags)
        {
            var errorList = new List<Tuple<Exception, string>>();
            var selectedData = GetSelectedData();
            if (selectedData == null)
                return;

            foreach (var data in selectedData)
            {
                var current = data.DataTags ?? new List<JalrotorDataTag>();
                var added = tags.Where(tag => current.All(t => t.TagId != tag.Id)).Select(tag => new JalrotorDataTag { DataId = data.Id, TagId = tag.Id, Tag = tag }).ToList();
                var removed = tags.Where(tag => current.Any(t => t.TagId == tag.Id)).Select(tag => new JalrotorDataTag { DataId = data.Id, TagId = tag.Id, Tag = tag }).ToList();
                try
                {
                    var errors = new List<Exception>();
                    if (added.Count > 0)
                        AddDataTags(added, data, errors);
                    if (errors.Count == 0 && removed.Count > 0)
                        RemoveDataTags(removed, data, errors);
                    errorList.AddRange(errors.Select(error => Tuple.Create(error, string.Format(PsrListViewModelBaseResource.AddDataTagErrorText, data.DataTypeName(), data.DataName()))));
                }
                catch (Exception ex)
                {
                    ExceptionNotificationHelper.ShowMessage(ex);
                }
            }

            if (errorList.Count == 0)
                return;
            var errorText = string.Join(Environment.NewLine, errorList.GroupBy(error => (error.Item1 as JalrotorException)?.ExceptionCode ?? JalrotorExceptionCode.Unknown)
                .Select(group => string.Format(PsrListViewModelBaseResource.AddDataTagErrorDataText, ExceptionHelper.GetExceptionTextByExceptionCode(group.Key))
                    + string.Concat(group.Select(error => Environment.NewLine + error.Item2))));
            JalrotorMessageBoxHelper.ShowDialog(errorText, PsrListViewModelBaseResource.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        protected void ShowQuickViewDialog(PsrViewModelBase previewViewModel, string quickDisplayHeaderText, int? customWidth = null, int? customHeight = null)
        {
            using (var dialog = new WpfUiWindowDialogService())
            {
                dialog.ShowDialog(quickDisplayHeaderText, previewViewModel, OptionWpfHelper.ApplicationUiScale,
                    new DialogOptions(customWidth ?? 800, customHeight ?? 600) { AllowResize = true });
            }
        }

        public void ShowReadingAreaRight()
        {
            // Subclasses are told only when the reading area comes back from off.
            var switchedOn = SelectedUiOrientation == ReadingAreaOrientation.UiOrientationDetailDisabled;
            SelectedUiOrientation = ReadingAreaOrientation.UiOrientationDetailRight;
            AllowHorizontalSizing = true;
            AllowVerticalSizing = false;
            Orientation = Orientation.Horizontal;
            DetailVisibility = Visibility.Visible;
            ListWidth = 0;
            if (switchedOn)
                ReadingAreaSwitched(false);
        }

        public void ShowReadingAreaBottom()
        {
            var switchedOn = SelectedUiOrientation == ReadingAreaOrientation.UiOrientationDetailDisabled;
            SelectedUiOrientation = ReadingAreaOrientation.UiOrientationDetailBottom;
            AllowHorizontalSizing = false;
            AllowVerticalSizing = true;
            DetailVisibility = Visibility.Visible;
            Orientation = Orientation.Vertical;
            if (switchedOn)
                ReadingAreaSwitched(false);
        }

        public void ShowReadingAreaOff()
        {
            SelectedUiOrientation = ReadingAreaOrientation.UiOrientationDetailDisabled;
            AllowHorizontalSizing = false;
            AllowVerticalSizing = false;
            Orientation = Orientation == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical;
            DetailVisibility = Visibility.Collapsed;
            ReadingAreaSwitched(true);
        }

        private void ChangeReadingArea(Action show)
        {
            show();
            UpdateListOption();
        }

        /// <summary>
        /// Reads the stored orientation and list size; without a stored orientation the reading area
        /// is shown on the right. A negative stored size means "not sized".
        /// </summary>
        protected async void LoadReadingAreaSettings()
        {
            if (string.IsNullOrEmpty(OrientationOptionName) || string.IsNullOrEmpty(GridWidthOptionName) || _saveListSizeTimer.Enabled)
                return;

            try
            {
                var user = CurrentSession.User;
                _orientationOption = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetOption(OrientationOptionName, user)) as MtoOptionList;
                var optionDouble = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetOption(GridWidthOptionName, user)) as MtoOptionDouble;
                if (optionDouble != null)
                {
                    if (optionDouble.ValueDouble < 0d)
                        optionDouble.ValueDouble = double.NaN;
                    _initialSizeOption = optionDouble.ValueDouble;
                }

                if (_orientationOption == null || ReadingAreaOrientation.UiOrientationDetailRight.ToString() == _orientationOption.ValueSelectedItem)
                {
                    // ShowReadingAreaRight sets the width to 0; the stored width replaces it afterwards.
                    ShowReadingAreaRight();
                    ListWidth = optionDouble?.ValueDouble ?? DefaultMinWidth;
                    ListHeight = double.NaN;
                    ListSize = ListWidth;
                }
                else if (ReadingAreaOrientation.UiOrientationDetailDisabled.ToString() == _orientationOption.ValueSelectedItem)
                {
                    ListWidth = double.NaN;
                    ListHeight = double.NaN;
                    ShowReadingAreaOff();
                }
                else if (ReadingAreaOrientation.UiOrientationDetailBottom.ToString() == _orientationOption.ValueSelectedItem)
                {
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

        private void OnSaveListSizeTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread: nothing above would catch an exception.
            try
            {
                UpdateListOption();
            }
            catch (Exception)
            {
            }
        }

        private void UpdateListOption()
        {
            var user = CurrentSession.User;
            if (user == null || string.IsNullOrEmpty(GridWidthOptionName) || string.IsNullOrEmpty(OrientationOptionName))
                return;

            _initialSizeOption = ListSize;
            try
            {
                OptionWpfHelper.UpdateOption(typeof(MtoOptionList), OrientationOptionName, _orientationOption?.Category ?? "OptionCategoryDisplay",
                    JalrotorOptionGroup.OptionGroupUserRights, SelectedUiOrientation.ToString(), user.Id);
                OptionWpfHelper.UpdateOption(typeof(MtoOptionDouble), GridWidthOptionName, null, JalrotorOptionGroup.OptionGroupSystem,
                    double.IsNaN(ListSize) ? ConstReadingArea.DefaultNaNValue : ListSize, user.Id);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        public override void Dispose()
        {
            if (_isDisposed)
                return;

            _saveListSizeTimer.Elapsed -= OnSaveListSizeTimerElapsed;
            _saveListSizeTimer.Dispose();
            CurrentSession.Aggregators?.UnSubscribeAddEvent<JalrotorTag>(OnTagChanged);
            CurrentSession.Aggregators?.UnSubscribeEditEvent<JalrotorTag>(OnTagChanged);
            CurrentSession.Aggregators?.UnSubscribeRemoveEvent<JalrotorTag>(OnTagChanged);
            _tagListViewModel.Dispose();
            _tagListViewDialog.Dispose();
            DisposeListViewModel();
            _isDisposed = true;
        }
    }
}
