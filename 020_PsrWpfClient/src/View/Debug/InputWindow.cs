using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.View.Debug
{
    /// <summary>
    /// Asks for one line of text; ShowDialog returns true when it is confirmed with OK.
    /// </summary>
    public class InputWindow : Window
    {
        private readonly TextBox _textBox = new TextBox { Margin = new Thickness(8) };

        public InputWindow()
        {
            var okButton = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
            okButton.Click += (s, e) => DialogResult = true;
            var panel = new StackPanel();
            panel.Children.Add(_textBox);
            panel.Children.Add(okButton);
            Content = panel;
            SizeToContent = SizeToContent.WidthAndHeight;
            MinWidth = 200;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public string ResponseText
        {
            get => _textBox.Text;
            set => _textBox.Text = value;
        }
    }
}
