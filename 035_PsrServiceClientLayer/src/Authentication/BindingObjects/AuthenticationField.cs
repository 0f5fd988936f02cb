using PsrAuthenticationObjectLib.Authentication.Enums;

namespace PsrServiceClientLayer.Authentication.BindingObjects
{
	/// <summary>
	/// One input of a form, copied into the server field of the same key when sent.
	/// </summary>
	public class AuthenticationField : System.ComponentModel.INotifyPropertyChanged
	{
		private bool _setUiFocus;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string Key { get; set; }

		/// <summary>
		/// The view moves the keyboard focus to this field when it turns true.
		/// </summary>
		public bool SetUiFocus
		{
			get => _setUiFocus;
			set
			{
				_setUiFocus = value;
				PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(SetUiFocus)));
			}
		}

		public string Value { get; set; }

		public AuthenticationFieldType FieldType { get; set; }
	}
}
