using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using BridaTix.Interfaces;

namespace BridaTix.Helpers
{
    /// <summary>
    /// One wizard page: its content, texts and the pages (by index) that must be ready before it
    /// can be entered.
    /// </summary>
    public class WizardPageHelper : BindableBase
    {
        private Visibility _visibility = Visibility.Collapsed;
        private bool _isEnabled = true;
        private bool _pageReady;

        public string Title { get; set; }

        public string Desc { get; set; }

        public IBaseWizardPage Content { get; set; }

        public bool RequiredToFinish { get; set; }

        public IEnumerable<RequiredPages> RequiredPagesOk { get; set; }

        public Visibility Visibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value, nameof(Visibility));
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value, nameof(IsEnabled));
        }

        public bool PageReady
        {
            get => _pageReady;
            set => SetProperty(ref _pageReady, value, nameof(PageReady));
        }

        /// <summary>
        /// Enabled when every required page is ready.
        /// </summary>
        public void UpdateEnabledState()
        {
            IsEnabled = RequiredPagesOk == null || RequiredPagesOk.All(requiredPage => requiredPage == null || requiredPage.IsOk);
        }
    }
}
