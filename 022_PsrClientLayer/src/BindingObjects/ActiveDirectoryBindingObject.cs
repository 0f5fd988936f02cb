using System;
using System.Collections.Generic;
using PsrClientLayer.Base;

namespace PsrClientLayer.BindingObjects
{
	/// <summary>
	/// Default class for ActiveDirectoryViewModels 
	/// </summary>
	public sealed class ActiveDirectoryBindingObject : PsrBindableBase, IDisposable
	{
		/// <summary>
		/// Default constructor 
		/// </summary>
		/// <param name="isSearchTreeObject">is the object in searching mode or not</param>
		/// <param name="importObject">related import object</param>
		/// <param name="hierarchicalGuids">guids of the related parents, needed to check if the mouseover can travel thought attached code behind</param>
		public ActiveDirectoryBindingObject(bool isSearchTreeObject, ActiveDirectoryImportObject importObject, IList<Guid> hierarchicalGuids)
		{
			if (importObject == null)
			{
				throw new ArgumentNullException(nameof(importObject));
			}
			if (hierarchicalGuids == null)
			{
				throw new ArgumentNullException(nameof(hierarchicalGuids));
			}

			IsSearchTreeObject = isSearchTreeObject;
			// Copied into a HashSet, so later changes to the caller's list do not affect it and
			// duplicates collapse.
			HierarchicalGuids = new HashSet<Guid>(hierarchicalGuids);
			ImportObject = importObject;
			_isExpanded = false;
			// Only user and remote desktop nodes start with an empty child list; for other types
			// Children stays null until set.
			if (importObject.DirectoryObject.ObjectType == AlleRo.JalrotorActiveDirectoryObjectType.User
				|| importObject.DirectoryObject.ObjectType == AlleRo.JalrotorActiveDirectoryObjectType.RemoteDesktop)
			{
				Children = new List<ActiveDirectoryBindingObject>();
			}
		}

		/// <summary>
		/// guids of the hierarchical parents of this element
		/// </summary>
		public HashSet<Guid> HierarchicalGuids { get; }

		/// <summary>
		/// propertie children, child nodes of the current object
		/// </summary>
		public IList<ActiveDirectoryBindingObject> Children { get; set; }

		/// <summary>
		/// Current import object
		/// </summary>
		public ActiveDirectoryImportObject ImportObject { get; }

		/// <summary>
		/// <para><c>true</c> if this object is loaded via search, otherwise <c>false</c></para>
		/// </summary>
		public bool IsSearchTreeObject { get; }

		private bool _isExpanded;

		/// <summary>
		/// Contains whether the current node is expanded within the user interface
		/// </summary>
		public bool IsExpanded
		{
			get { return _isExpanded; }
			set { SetProperty(ref _isExpanded, value); }
		}

		/// <summary>
		/// Dispose method for nice releasing of resources
		/// </summary>
		public void Dispose()
		{
			//Nothing to kill here
		}
	}
}
