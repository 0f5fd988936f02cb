using System;
using System.Linq;
using System.Windows.Media;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
	/// <summary>
	/// Default class for objects to be imported from the Active Directory
	/// </summary>
	public class ActiveDirectoryImportObject : PsrBindableBase, IDisposable
	{
		private readonly IActiveDirectoryOperations _activeDirectoryOperations;

		/// <summary>
		/// Constructor, fills all properties, sets ImageSource for the object
		/// </summary>
		/// <param name="activeDirectoryObject">Object of the Active Directory</param>
		/// <param name="activeDirectoryOperations">Operation object for the current Windows</param>
		public ActiveDirectoryImportObject(JalrotorActiveDirectoryObject activeDirectoryObject, IActiveDirectoryOperations activeDirectoryOperations)
		{
			if (activeDirectoryObject == null)
			{
				throw new ArgumentNullException(nameof(activeDirectoryObject));
			}

			if (activeDirectoryOperations == null)
			{
				throw new ArgumentNullException(nameof(activeDirectoryOperations));
			}

			DirectoryObject = activeDirectoryObject;
			_activeDirectoryOperations = activeDirectoryOperations;

			// Chooses the icon once from the object type; unknown types get the empty image.
			switch (activeDirectoryObject.ObjectType)
			{
				case JalrotorActiveDirectoryObjectType.User:
					ImageSource = ImageResourceHelper.GetImageSource("ImageOrganisationUnitUserMulti");
					break;
				case JalrotorActiveDirectoryObjectType.Role:
					ImageSource = ImageResourceHelper.GetImageSource("ImageRoleMulti");
					break;
				case JalrotorActiveDirectoryObjectType.Group:
				case JalrotorActiveDirectoryObjectType.WellknownGroup:
					ImageSource = ImageResourceHelper.GetImageSource("ImageOrganisationUnitGroupMulti");
					break;
				case JalrotorActiveDirectoryObjectType.RemoteDesktop:
					ImageSource = ImageResourceHelper.GetImageSource("ImageRemoteDesktop");
					break;
				case JalrotorActiveDirectoryObjectType.Domain:
					ImageSource = ImageResourceHelper.GetImageSource("ImageDomainMulti");
					break;
				case JalrotorActiveDirectoryObjectType.DomainUser:
					ImageSource = ImageResourceHelper.GetImageSource("ImageDomainCombi");
					break;
				default:
					ImageSource = ImageResourceHelper.GetImageSource("ImageEmpty");
					break;
			}
		}

		/// <summary>
		/// The current Object
		/// </summary>
		public JalrotorActiveDirectoryObject DirectoryObject { get; }

		/// <summary>
		/// Get/set if the object is checked
		/// </summary>
		public bool IsChecked
		{
			get { return DirectoryObject.IsChecked; }
			set
			{
				// Disabled directory objects ignore changes to IsChecked.
				if (!DirectoryObject.IsEnabled)
				{
					return;
				}

				// Unchanged values return early, so neither the change event nor CheckStateChanged
				// fires.
				if (DirectoryObject.IsChecked == value)
				{
					return;
				}

				DirectoryObject.IsChecked = value;
				OnPropertyChanged("IsChecked");
				// The operations object is told only after the value is stored and the change
				// raised.
				_activeDirectoryOperations.CheckStateChanged(this);
			}
		}

		/// <summary>
		/// Get/set if the object will be synchronised
		/// </summary>
		public bool Sync
		{
			get { return DirectoryObject.Sync; }
			set
			{
				// Same rules as IsChecked: ignored when disabled, no notification when unchanged.
				if (!DirectoryObject.IsEnabled)
				{
					return;
				}

				if (DirectoryObject.Sync == value)
				{
					return;
				}

				DirectoryObject.Sync = value;
				OnPropertyChanged("Sync");
				_activeDirectoryOperations.SyncStateChanged(this);
			}
		}

		/// <summary>
		/// Get the image for the object
		/// </summary>
		public ImageSource ImageSource { get; }

		private string _importedIn;

		/// <summary>
		/// Saves the organisation unit where the object was already imported
		/// </summary>
		public string ImportedIn
		{
			get { return _importedIn; }
			set { SetProperty(ref _importedIn, value); }
		}

		private ActiveDirectoryCheckState _checkState;

		/// <summary>
		/// Saves the given checkstate to compare the last value after setting a new one
		/// </summary>
		public ActiveDirectoryCheckState CheckState
		{
			get { return _checkState; }
			set { SetProperty(ref _checkState, value); }
		}

		/// <summary>
		/// Nothing to do so far
		/// </summary>
		public void Dispose()
		{
			//Nothing to kill here
		}
	}
}
