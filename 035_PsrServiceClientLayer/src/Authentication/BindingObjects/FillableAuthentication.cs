using System.ComponentModel;

namespace PsrServiceClientLayer.Authentication.BindingObjects
{
	/// <summary>
	/// Base of the input forms; AuthType is the class name of the server requirement it answers.
	/// </summary>
	public abstract class FillableAuthentication : INotifyPropertyChanged
	{
		public string AuthType { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
