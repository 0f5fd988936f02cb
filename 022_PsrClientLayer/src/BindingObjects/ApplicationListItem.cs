using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.BindingObjects
{
	/// <summary>
	/// ApplicationListItem asociated with each Password
	/// </summary>
	public class ApplicationListItem : PsrBindableBase
	{
		/// <summary>
		/// Create an new ApplicationListItem
		/// </summary>
		/// <param name="application">The application</param>
		public ApplicationListItem(JalrotorApplication application)
		{
			Application = application;
		}

		/// <summary>
		/// Load the application images
		/// </summary>
		private void LoadApplicationImages()
		{
			// Runs on a pool thread; the result is assigned on the UI thread because ImageBinding
			// is bound to the interface.
			var image = SingletonDataImages.GetInstance(SessionId).GetImageByDataId(SessionId, Application.Id);

			if (image != null)
			{
				// Handlers are added for each load and never removed, so setting Application again
				// adds another subscription.
				image.PropertyChanged += ImageBinding_PropertyChanged;
			}

			RunOnUiThread(() => { ImageBinding = image; });
		}

		/// <summary>
		/// Called when something changes on the Icon or the Logo
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event parameters</param>
		private void ImageBinding_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only icon and logo path changes refresh the bound image.
			if (new[] { "IconPath", "LogoPath" }.Contains(e.PropertyName))
			{
				OnPropertyChanged("ImageBinding");
			}
		}

		private JalrotorApplication _application;

		/// <summary>
		/// Data Object of the current node
		/// </summary>
		public JalrotorApplication Application
		{
			get
			{
				return _application;
			}
			set
			{
				_application = value;
				OnPropertyChanged("Application");

				// Image loading runs in the background so setting Application does not block the
				// caller.
				Task.Run(() =>
				{
					LoadApplicationImages();
				});
			}
		}

		private DataImageBinding _imageBinding;

		/// <summary>
		/// Image of the given Object, bound to the user interface
		/// </summary>
		public DataImageBinding ImageBinding
		{
			get { return _imageBinding; }
			set { SetProperty(ref _imageBinding, value); }
		}

		private bool _forceShowIcon;

		/// <summary>
		/// Is set to <c>true</c> whenever the treelist held by DataImages is loaded
		/// </summary>
		public bool ForceShowIcon
		{
			get { return _forceShowIcon; }
			set { SetProperty(ref _forceShowIcon, value); }
		}
	}
}
