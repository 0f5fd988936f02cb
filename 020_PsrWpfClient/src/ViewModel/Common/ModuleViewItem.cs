/*
 * Bindable pairing of an optional module type with its view model, plus an IsVisible flag that
 * raises change notification through SetProperty.
 */
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Common;

public class ModuleViewItem:PsrBindableBase
{
    private bool _isVisible = false;

    public ModuleViewItem( ModuleType? moduleType, PsrViewModelBase viewModel)
    {
        ModuleType = moduleType;
        ViewModel = viewModel;
    }

    public ModuleType? ModuleType { get;  }
    public PsrViewModelBase ViewModel { get; }

    public bool IsVisible
    {
        get => _isVisible;
        set => SetProperty(ref _isVisible, value);
    }
}
