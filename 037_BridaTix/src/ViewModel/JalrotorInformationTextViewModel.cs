/*
 * Wraps a single text string in a view model that a dialog can bind to.
 */
using DevExpress.Mvvm;

namespace BridaTix.ViewModel
{
	public class JalrotorInformationTextViewModel : ViewModelBase
	{
		public JalrotorInformationTextViewModel(string text)
		{
			Text = text;
		}

		public string Text { get; set; }
	}
}
