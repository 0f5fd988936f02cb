using System.Windows;
using BridaTix.ViewModel;

namespace BridaTix.Windows
{
    /// <summary>
    /// Non-modal window over the in-memory debug log.
    /// </summary>
    public class DebugLogWindow : Window
    {
        public DebugLogWindow()
        {
            Title = "Debug log";
            Width = 900;
            Height = 600;
            DataContext = new DebugLogViewModel();
            Content = DataContext;
        }
    }
}
