/*
 * Simple-mode module actions: showing a view model in a popup and reporting a configuration error.
 */
using PsrWpfClient.Wpf.Const;

namespace PsrWpfClient.ViewModel.SimpleMode
{
    public interface ISimpleModeModuleActions
    {
        /// <summary>
        /// Size defaults: min and max width NaN, min height 100, max height positive infinity.
        /// </summary>
        void ShowPopup(DevExpress.Mvvm.ViewModelBase content, string title, double minWidth = double.NaN,
            double minHeight = 100, double maxWidth = double.NaN, double maxHeight = double.PositiveInfinity);

        /// <summary>
        /// errorCode defaults to Unknown, which is 0.
        /// </summary>
        void ShowConfigurationNotCorrectMessage(LightClientErrorCode errorCode = LightClientErrorCode.Unknown);
    }
}
