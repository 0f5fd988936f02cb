/*
 * Bindable pair of a module type and its display caption, both fixed at construction.
 */
using PsrClientLayer.Base;
using PsrClientLayer.Enums;

namespace PsrWpfClient.ViewModel.Common;

public class ModuleNavigationItem : PsrBindableBase
{
    public ModuleNavigationItem(ModuleType moduleType, string caption)
    {
        ItemModuleType = moduleType;
        Caption = caption;
    }

    public string Caption { get; }

    public ModuleType ItemModuleType { get; }
}
