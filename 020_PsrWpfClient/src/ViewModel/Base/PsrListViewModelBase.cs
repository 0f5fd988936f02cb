using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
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

        protected string GridWidthOptionName;
        protected string OrientationOptionName;

        protected PsrListViewModelBase()
        {
            _saveListSizeTimer.Elapsed += OnSaveListSizeTimerElapsed;
        }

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

        public int DefaultMinWidth => 280;

        public int DefaultMinHeight => 280;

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
                    ListWidth = optionDouble?.ValueDouble ?? DefaultMinWidth;
                    ListHeight = double.NaN;
                    ListSize = ListWidth;
                    ShowReadingAreaRight();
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
                    double.IsNaN(ListSize) ? -1 : ListSize, user.Id);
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
            DisposeListViewModel();
            _isDisposed = true;
        }
    }
}
