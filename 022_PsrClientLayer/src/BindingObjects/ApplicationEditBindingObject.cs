using System;
using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
	/// <summary>
	/// Current binding object for the Edit Application popup
	/// </summary>
	public class ApplicationEditBindingObject : PsrBindableBase
	{
		private JalrotorApplication _application;

		/// <summary>
		/// Default constructor, fills all properties
		/// </summary>
		/// <param name="application">Object to use</param>
		public ApplicationEditBindingObject(JalrotorApplication application)
		{
			Application = application;
			// Application must not be null; its ApplicationType is read here.
			ApplicationType = application.ApplicationType;
		}

		/// <summary>
		/// Current object
		/// </summary>
		public JalrotorApplication Application
		{
			get { return _application; }
			set
			{
				// Raises a change only for Application; bindings on Name and the other properties
				// are not refreshed when it is replaced.
				_application = value;
				OnPropertyChanged("Application");
			}
		}

		/// <summary>
		/// Type of the current application
		/// </summary>
		public JalrotorApplicationType ApplicationType
		{
			get { return Application.ApplicationType; }
			set
			{
				Application.ApplicationType = value;
				OnPropertyChanged("ApplicationType");
			}
		}

		/// <summary>
		/// Name of the current application
		/// </summary>
		public string Name
		{
			get { return Application.Name; }
			set
			{
				Application.Name = value;
				OnPropertyChanged("Name");
			}
		}

		/// <summary>
		/// Description of the current application
		/// </summary>
		public string Description
		{
			get { return Application.Description; }
			set
			{
				Application.Description = value;
				OnPropertyChanged("Description");
			}
		}

		/// <summary>
		/// ValidTimeStamp of the current application
		/// </summary>
		public DateTime? ValidTimeStamp
		{
			get { return Application.ValidTimeStamp; }
			set
			{
				Application.ValidTimeStamp = value;
				OnPropertyChanged("ValidTimeStamp");
			}
		}
	}
}
