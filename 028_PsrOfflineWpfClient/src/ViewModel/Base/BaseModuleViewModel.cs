using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using PsrOfflineWpfClient.Wpf.DockingBase;
using PsrOfflineWpfClient.Wpf.Utils;
using AlleLio.Language;
using BridaTix.Helpers;

namespace PsrOfflineWpfClient.ViewModel.Base
{
    /// <summary>
    /// View model of a module: the panels and documents shown in its dock layout.
    /// </summary>
    public abstract class BaseModuleViewModel : PsrViewModelBase
    {
        public ObservableCollection<PanelViewModel> Panels { get; } = new ObservableCollection<PanelViewModel>();

        public void ClosePanel(PanelViewModel panelViewModel)
        {
            Panels.Remove(panelViewModel);
        }

        /// <summary>
        /// Asks whether documents that are being edited may be closed; true when the user agrees.
        /// </summary>
        public bool AskIfDocumentClosingIsAllowed()
        {
            var isAllowed = false;
            JalrotorMessageBoxHelper.ShowDialog(BaseModuleViewModelResource.CloseEditedDocumentMessage, BaseModuleViewModelResource.CloseEditedDocumentTitle,
                MessageBoxButton.YesNo, MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale, () => isAllowed = true);
            return isAllowed;
        }
    }
}
