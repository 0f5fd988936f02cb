/*
 * A backstage tab entry that pairs a fixed caption and a BackstageTabItemName with a
 * PsrViewModelBase. The view model can be assigned after construction, and assigning it raises
 * change notification.
 */
using PsrOfflineWpfClient.ViewModel.Base;
using DevExpress.Xpf.Core.Native;

namespace PsrOfflineWpfClient.Base
{
    public class BackstageTabItem : BackstageItem
    {
        public BackstageTabItem(string displayString, BackstageTabItemName name)
        {
            DisplayString = displayString;
            Name = name;
        }

        public string DisplayString { get; }
        public BackstageTabItemName Name { get; }
        private PsrViewModelBase _viewModel;

        public PsrViewModelBase ViewModel
        {
            get => _viewModel;
            // The expression overload of SetProperty stores the new value and raises
            // PropertyChanged for ViewModel only when the value differs from the current one.
            set => SetProperty(ref _viewModel, value, () => ViewModel);
        }
    }
}
