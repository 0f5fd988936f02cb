using BridaTix.Helpers;

namespace PsrWpfClient.ViewModel.SimpleMode
{
    public class SimpleModeModuleBindingProxy : BindingProxy
    {
        public SimpleModeModuleViewModel Data
        {
            // The cast throws if DataProperty holds a different type.
            get { return (SimpleModeModuleViewModel)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}
