/*
 * Holds a list of authentication fields; assigning a new list notifies Fields, but editing the
 * existing list does not.
 */
using System.Collections.Generic;

namespace PsrServiceClientLayer.Authentication.BindingObjects
{
	public class DynamicFillableAuthentication : FillableAuthentication
	{
		private List<AuthenticationField> _fields;

		public List<AuthenticationField> Fields
		{
			get { return _fields; }
			set
			{
				_fields = value;
				OnPropertyChanged("Fields");
			}
		}
	}
}
