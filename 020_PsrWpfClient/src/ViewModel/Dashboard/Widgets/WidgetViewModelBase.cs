using AlleLio.Language;
using BridaTix.Helpers;
using PsrClientLayer.Interfaces;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;
using System.Windows.Media;

namespace PsrWpfClient.ViewModel.Dashboard.Widgets
{
    /// <summary>
    /// What the dashboard asks of every widget: it is hosted as a document (Initialize, Refresh)
    /// and named like its entry in the widget list until the user renames it.
    /// </summary>
    public abstract class WidgetViewModelBase : PsrViewModelBase, IDocumentBase, IWidgetBase
    {
        private bool _showWidgetOptions;
        private string _widgetDisplayName;
        private double _scale = 100d;

        protected WidgetViewModelBase(WidgetType widgetType)
        {
            _widgetDisplayName = LanguageHelper.GetStringResourceByName(widgetType.ToString(), typeof(DashboardViewResource));
        }

        public bool ShowWidgetOptions { get => _showWidgetOptions; set => SetProperty(ref _showWidgetOptions, value); }

        public string WidgetDisplayName { get => _widgetDisplayName; set => SetProperty(ref _widgetDisplayName, value); }

        public double Scale { get => _scale; set => SetProperty(ref _scale, value); }

        public string DocumentId => null;

        public ImageSource TabImage => null;

        public bool Prepare() => true;

        public abstract void Initialize();

        public void ActiveChanged(bool isActive)
        {
        }

        public void Refresh() => Initialize();

        internal override void OnRefreshTimer() => Refresh();
    }
}
