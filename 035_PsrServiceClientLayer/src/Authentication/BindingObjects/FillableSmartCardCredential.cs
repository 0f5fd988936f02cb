/*
 * Smart-card input whose chosen provider raises a Fields notification, so bindings reread the
 * field list.
 */
namespace PsrServiceClientLayer.Authentication.BindingObjects
{
	public class FillableSmartCardCredential : DynamicFillableAuthentication
	{
		private string? _selectedProvider;

		public string? SelectedProvider
		{
			get { return _selectedProvider; }
			set
			{
				_selectedProvider = value;
				OnPropertyChanged("Fields");
			}
		}
	}
}
