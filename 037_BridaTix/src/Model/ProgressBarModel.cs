using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;

namespace BridaTix.Model
{
    /// <summary>
    /// Values of the progress popup: a main bar, a sub bar and the text shown in endless mode.
    /// </summary>
    public class ProgressBarModel : BindableBase
    {
        private string _endlessText;
        private bool _isEndless;
        private string _mainBarDisplayFormatString = "{0:0}%";
        private double _mainBarMinimumProgress;
        private double _mainBarMaximumProgress = 100;
        private double _mainBarCurrentProgress;
        private double _subBarCurrentProgress;

        public string EndlessText
        {
            get => _endlessText;
            set => SetProperty(ref _endlessText, value, nameof(EndlessText));
        }

        public bool IsEndless
        {
            get => _isEndless;
            set => SetProperty(ref _isEndless, value, nameof(IsEndless));
        }

        public string MainBarDisplayFormatString
        {
            get => _mainBarDisplayFormatString;
            set => SetProperty(ref _mainBarDisplayFormatString, value, nameof(MainBarDisplayFormatString));
        }

        public double MainBarMinimumProgress
        {
            get => _mainBarMinimumProgress;
            set => SetProperty(ref _mainBarMinimumProgress, value, nameof(MainBarMinimumProgress));
        }

        public double MainBarMaximumProgress
        {
            get => _mainBarMaximumProgress;
            set => SetProperty(ref _mainBarMaximumProgress, value, nameof(MainBarMaximumProgress));
        }

        public double MainBarCurrentProgress
        {
            get => _mainBarCurrentProgress;
            set => SetProperty(ref _mainBarCurrentProgress, value, nameof(MainBarCurrentProgress));
        }

        public double SubBarCurrentProgress
        {
            get => _subBarCurrentProgress;
            set => SetProperty(ref _subBarCurrentProgress, value, nameof(SubBarCurrentProgress));
        }

        public void ShowEndless(string endlessText)
        {
            EndlessText = endlessText;
            IsEndless = true;
        }

        public void ShowWithProgress()
        {
            IsEndless = false;
        }

        /// <summary>
        /// Runs the bars in the background up to maxPercentage; the sub bar fills once per main step
        /// in subStepCount steps.
        /// </summary>
        public void DemoProgressing(int maxPercentage, int subStepCount)
        {
            ShowWithProgress();
            Task.Run(() =>
            {
                for (var main = (int)MainBarCurrentProgress; main < maxPercentage; main++)
                {
                    for (var sub = 1; sub <= subStepCount; sub++)
                    {
                        SubBarCurrentProgress = sub * 100.0 / subStepCount;
                        Thread.Sleep(10);
                    }

                    MainBarCurrentProgress = main + 1;
                }
            });
        }
    }
}
