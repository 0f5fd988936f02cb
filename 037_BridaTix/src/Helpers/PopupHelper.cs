using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BridaTix.Helpers
{
    /// <summary>
    /// Shows a view model in a popup, either centred on the active window or at the mouse
    /// position. A popup at the mouse closes when the user clicks elsewhere.
    /// </summary>
    public class PopupHelper : IDisposable
    {
        private readonly object _viewModel;
        private readonly PopupLocation _popupLocation;
        private readonly Size? _size;
        private Popup _popup;

        public PopupHelper(object viewModel, PopupLocation popupLocation, Size? size)
        {
            _viewModel = viewModel;
            _popupLocation = popupLocation;
            _size = size;
        }

        public void ShowPopup()
        {
            ClosePopup();

            var content = new ContentControl { Content = _viewModel };
            if (_size.HasValue)
            {
                content.Width = _size.Value.Width;
                content.Height = _size.Value.Height;
            }

            _popup = new Popup
            {
                Child = new Border { Child = content },
                AllowsTransparency = true,
                StaysOpen = _popupLocation != PopupLocation.MousePosition
            };

            if (_popupLocation == PopupLocation.MousePosition)
            {
                _popup.Placement = PlacementMode.MousePoint;
            }
            else
            {
                _popup.Placement = PlacementMode.Center;
                _popup.PlacementTarget = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current?.MainWindow;
            }

            _popup.IsOpen = true;
        }

        public void ClosePopup()
        {
            if (_popup == null)
                return;

            _popup.IsOpen = false;
            _popup = null;
        }

        public void Dispose()
        {
            ClosePopup();
        }
    }
}
