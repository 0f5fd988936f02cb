/*
 * Drives a progress display through a ProgressBarModel and shows it in a popup centred on its
 * owner via a PopupHelper. Most public methods forward straight to the model. The view model's
 * only state of its own is DisplayMode, which ShowEndless sets to content display and
 * ShowWithProgress sets to value display, raising PropertyChanged so bindings can follow. The
 * popup's lifetime goes through ShowPopup and ClosePopup, and Dispose releases the helper.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Xpf.Editors;
using BridaTix.Helpers;
using BridaTix.Model;

namespace BridaTix.ViewModel
{
    public class ProgressBarViewModel : INotifyPropertyChanged, IDisposable
    {
        public ProgressBarViewModel()
        {
            this.Model = new ProgressBarModel();
            // The helper gets this view model and a null size.
            this._popupHelper = new PopupHelper(this, PopupLocation.CenterOwner, default(Size?));
        }

        private readonly PopupHelper _popupHelper;
        /// <summary>
        /// Starts in Value mode, matching progress display until ShowEndless is called.
        /// </summary>
        private ContentDisplayMode _displayMode = ContentDisplayMode.Value;
        public ProgressBarModel Model { get; }

        public ContentDisplayMode DisplayMode
        {
            get => this._displayMode;
            // Only ShowEndless and ShowWithProgress change the mode; CallerMemberName makes the
            // event name "DisplayMode".
            private set
            {
                this._displayMode = value;
                this.OnPropertyChanged();
            }
        }

        public void ShowEndless(string endlessText)
        {
            this.Model.ShowEndless(endlessText);
            // Content mode shows the endless text instead of a numeric value.
            this.DisplayMode = ContentDisplayMode.Content;
        }

        public void ShowWithProgress()
        {
            this.Model.ShowWithProgress();
            this.DisplayMode = ContentDisplayMode.Value;
        }

        public void SetMainBarDisplayFormatString(string mainBarDisplayFormatString)
        {
            // Null is rejected here before it reaches the model; an empty string is passed
            // through.
            if (mainBarDisplayFormatString == null) throw new ArgumentNullException(nameof(mainBarDisplayFormatString));
            this.Model.MainBarDisplayFormatString = mainBarDisplayFormatString;
        }

        public void SetMainBarMinimumProgress(double mainBarMinimumProgress)
        {
            this.Model.MainBarMinimumProgress = mainBarMinimumProgress;
        }

        public void SetMainBarMaximumProgress(double mainBarMaximumProgress)
        {
            this.Model.MainBarMaximumProgress = mainBarMaximumProgress;
        }

        public void SetMainBarCurrentProgress(double mainBarCurrentProgress)
        {
            this.Model.MainBarCurrentProgress = mainBarCurrentProgress;
        }

        public void SetSubBarCurrentProgress(double subBarCurrentProgress)
        {
            this.Model.SubBarCurrentProgress = subBarCurrentProgress;
        }

        public void DemoProgressing(int maxPercentage, int subStepCount)
        {
            this.Model.DemoProgressing(maxPercentage, subStepCount);
        }

        public void ShowPopup()
        {
            this._popupHelper.ShowPopup();
        }

        public void ClosePopup()
        {
            this._popupHelper.ClosePopup();
        }

        public void MainBarCurrentProgressNext()
        {
            // Adds exactly 1, e.g. 4 becomes 5, with no clamp against the maximum at this level.
            this.Model.MainBarCurrentProgress++;
        }

        public void Dispose()
        {
            this._popupHelper?.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers, nothing is raised.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
