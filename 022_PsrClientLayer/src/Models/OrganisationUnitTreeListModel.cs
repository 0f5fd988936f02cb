/*
 * Keeps a flat, observable list of organisation unit nodes for user and group units, along with
 * the current selection; each node records its parent through ParentNodeId and
 * ParentOrganisationUnitId. LoadOrganisationUnitNodes rebuilds the list from the per-session
 * singleton node list and then restores the selection by unit ID. After construction, add, edit
 * and remove events from the session's aggregators keep the list current. New units are appended,
 * changed units get their data swapped in place, removed units leave both lists, and data bindings
 * set or clear a node's parent. Nodes are looked up on the calling thread, and every collection or
 * node change is handed to RunOnUiThread.
 */
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PsrClientLayer.Models;

public class OrganisationUnitTreeListModel : PsrModelBase
{
	/// <summary>
	/// Set once from the session's application type and passed to every node this model creates.
	/// </summary>
	private readonly bool _isWpfClient;
	private bool _isLoading;

	/// <summary>
	/// True only while LoadOrganisationUnitNodes rebuilds the list; the setter raises a
	/// notification only when the value really changes.
	/// </summary>
	public bool IsLoading
	{
		get => _isLoading;
		private set
		{
			if (IsLoading == value) return;
			_isLoading = value;
			OnPropertyChanged();
		}
	}

	public AddRangeObservableCollection<OrganisationUnitNode> OrganisationUnitNodes { get; }
	public ObservableCollection<OrganisationUnitNode> SelectedOrganisationUnitNodes { get; }
	/// <summary>
	/// Placeholder node with the reserved empty-node ID, a blank group and a ParentNodeId of
	/// Guid.Empty; the same instance is added again on every load.
	/// </summary>
	public OrganisationUnitNode EmptyOrganisationUnitNode { get; }

	public OrganisationUnitTreeListModel()
	{
		_isWpfClient = CurrentSession.ApplicationType == ApplicationType.Wpf;
		OrganisationUnitNodes = [];
		SelectedOrganisationUnitNodes = [];

		// Events are subscribed only when the session has aggregators; without them, this model
		// changes the list only when LoadOrganisationUnitNodes runs.
		if (CurrentSession.Aggregators != null)
		{
			CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitUserAdded);
			CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitGroupAdded);
			CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitUserChanged);
			CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitGroupChanged);
			CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitUserRemoved);
			CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitGroupRemoved);
			CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorDataBinding>(OnDataBindingAdded);
			CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorDataBinding>(OnDataBindingRemoved);
		}

		EmptyOrganisationUnitNode = new OrganisationUnitNode(OrganisationUnitNode.EmptyNodeGuid, new JalrotorOrganisationUnitGroup(), _isWpfClient)
		{
			ParentNodeId = Guid.Empty
		};
	}

	/// <summary>
	/// The fixed order is empty placeholder, then a new root node, then every node from the
	/// singleton list, whose result may be null. Selected unit IDs are captured before Clear
	/// because the old node objects are dropped, and Guid.Empty IDs are not carried over.
	/// </summary>
	public void LoadOrganisationUnitNodes()
	{
		IsLoading = true;

		// Store currently selected node IDs before loading
		var selectedNodeIds = SelectedOrganisationUnitNodes
			.Select(n => n.OrganisationUnit.Id)
			.Where(id => id != Guid.Empty)
			.ToList();

		var nodes = SingletonOrganisationUnitNodesList.GetInstance(SessionId).GetAllNodes();
		OrganisationUnitNodes.Clear();
		OrganisationUnitNodes.Add(EmptyOrganisationUnitNode);

		var rootOrganisationUnitNode = new OrganisationUnitNode(OrganisationUnitNode.RootNodeGuid, new JalrotorOrganisationUnitGroup(), _isWpfClient);
			
		OrganisationUnitNodes.Add(rootOrganisationUnitNode);

		if (nodes != null)
		{
			OrganisationUnitNodes.AddRange(nodes);
		}

		// IsLoading turns false before the selection is rebuilt.
		IsLoading = false;

		// Restore selection after reload
		SelectedOrganisationUnitNodes.Clear();
		foreach (var selectedOuId in selectedNodeIds)
		{
			// Only the first node carrying a unit ID is reselected, so a unit with several nodes
			// ends up with one selected entry.
			var node = OrganisationUnitNodes.FirstOrDefault(n => n.OrganisationUnit.Id == selectedOuId);
			if (node != null)
			{
				SelectedOrganisationUnitNodes.Add(node);
			}
		}

		// If no nodes were restored, fall back to the first node without a parent
		if (SelectedOrganisationUnitNodes.Count == 0)
		{
			// The empty placeholder sits first and was given a ParentNodeId of Guid.Empty, so it
			// is chosen here unless that parent has since been changed.
			var rootNode = OrganisationUnitNodes.FirstOrDefault(n => n.ParentNodeId == Guid.Empty);
			if (rootNode != null)
			{
				SelectedOrganisationUnitNodes.Add(rootNode);
			}
		}
	}

	/// <summary>
	/// The node object is built on the event's thread; only the Add is handed to RunOnUiThread,
	/// which appends it at the end of the list.
	/// </summary>
	private void OnOrganisationUnitUserAdded(JalrotorOrganisationUnitUser newUser)
	{
		if (newUser == null) return;

		var userNode = new OrganisationUnitNode(newUser, _isWpfClient);
		
		RunOnUiThread(() => OrganisationUnitNodes.Add(userNode));
	}

	private void OnOrganisationUnitGroupAdded(JalrotorOrganisationUnitGroup newGroup)
	{
		if (newGroup == null) return;
		
		var groupNode = new OrganisationUnitNode(newGroup, _isWpfClient);

		RunOnUiThread(() => OrganisationUnitNodes.Add(groupNode));
	}

	/// <summary>
	/// Every node with the changed unit's ID receives the new data object, and that ID's image
	/// cache is cleared once per matching node; if no node matches, nothing happens.
	/// </summary>
	private void OnOrganisationUnitUserChanged(JalrotorOrganisationUnitUser changedUser)
	{
		if (changedUser == null) return;

		// Update the OrganisationUnit on all existing nodes referencing this data.
		var existingNodes = OrganisationUnitNodes
			.Where(n => n.OrganisationUnit != null && n.OrganisationUnit.Id == changedUser.Id)
			.ToList();

		foreach (var node in existingNodes)
		{
			RunOnUiThread(() => node.OrganisationUnit = changedUser);
			Session?.OrganisationUnitHandler.ClearOrganisationUnitImageCache(changedUser.Id);
		}
	}

	/// <summary>
	/// Same as the user case, for group units.
	/// </summary>
	private void OnOrganisationUnitGroupChanged(JalrotorOrganisationUnitGroup changedGroup)
	{
		if (changedGroup == null) return;

		var existingNodes = OrganisationUnitNodes
			.Where(n => n.OrganisationUnit != null && n.OrganisationUnit.Id == changedGroup.Id)
			.ToList();

		foreach (var node in existingNodes)
		{
			RunOnUiThread(() => node.OrganisationUnit = changedGroup );
			Session?.OrganisationUnitHandler.ClearOrganisationUnitImageCache(changedGroup.Id);
		}
	}

	private void OnOrganisationUnitUserRemoved(JalrotorOrganisationUnitUser removedUser)
	{
		if (removedUser == null) return;

		RemoveOrganisationUnitById(removedUser.Id);
	}

	private void OnOrganisationUnitGroupRemoved(JalrotorOrganisationUnitGroup removedGroup)
	{
		if (removedGroup == null) return;

		RemoveOrganisationUnitById( removedGroup.Id);
	}
	
	/// <summary>
	/// Matching nodes are gathered into a separate list first, so the observable collection is not
	/// modified while the query enumerates it.
	/// </summary>
	private void RemoveOrganisationUnitById(Guid organisationUnitId)
	{
		// Find all nodes referencing the removed unit
		var nodesToRemove = OrganisationUnitNodes
			.Where(n => n.OrganisationUnit != null && n.OrganisationUnit.Id == organisationUnitId)
			.ToList();

		// Remove them from the main list
		for (var i = nodesToRemove.Count - 1; i >= 0; i--)
		{
			var nodeToRemove = nodesToRemove[i];
			RunOnUiThread(() => OrganisationUnitNodes.Remove(nodeToRemove));
		}

		// Remove them also from the selected ones (on UI thread if needed)
		var selectedNodes = SelectedOrganisationUnitNodes
			.Where(n => n.OrganisationUnit != null && n.OrganisationUnit.Id == organisationUnitId)
			.ToList();

		for (var i = selectedNodes.Count - 1; i >= 0; i--)
		{
			// The for-loop variable is shared across iterations, so each queued lambda needs its
			// own copy to remove the intended entry.
			var index = i;
			RunOnUiThread(() => SelectedOrganisationUnitNodes.Remove(selectedNodes[index]));
		}
		
		// When nothing is left selected, the first node in the list is selected; right after a
		// load this is the empty placeholder, unless it has since been removed.
		if (SelectedOrganisationUnitNodes.Count == 0)
		{
			var first = OrganisationUnitNodes.FirstOrDefault();

			if (first != null)
			{
				RunOnUiThread(() => SelectedOrganisationUnitNodes.Add(first));
			}
		}
	}
	
	/// <summary>
	/// Attaches a node to its parent: only the first node for DataId whose parent unit ID is still
	/// Guid.Empty is changed. If no node holds ParentDataId, the parent unit ID is still set, but
	/// ParentNodeId stays Guid.Empty.
	/// </summary>
	private void OnDataBindingAdded(JalrotorDataBinding dataBinding)
	{
		if(dataBinding == null) return;
		if(dataBinding.DataId == Guid.Empty || dataBinding.ParentDataId == Guid.Empty) return;

		var node = OrganisationUnitNodes?.FirstOrDefault(n => n.OrganisationUnit != null && n.OrganisationUnit.Id == dataBinding.DataId && n.ParentOrganisationUnitId == Guid.Empty);
		if(node == null) return;

		var parentNode = OrganisationUnitNodes?.FirstOrDefault(n => n.OrganisationUnit.Id == dataBinding.ParentDataId);
		var parentNodeId = parentNode?.NodeId ?? Guid.Empty;

		RunOnUiThread( () =>
		{
			node.ParentOrganisationUnitId = dataBinding.ParentDataId;
			node.ParentNodeId = parentNodeId; 
		});
	}

	/// <summary>
	/// Detaches the first node for DataId whose parent unit ID equals ParentDataId, turning it back
	/// into a top-level node; bindings with an empty ID on either side are ignored.
	/// </summary>
	private void OnDataBindingRemoved(JalrotorDataBinding dataBinding)
	{
		if(dataBinding == null) return;
		if(dataBinding.DataId == Guid.Empty || dataBinding.ParentDataId == Guid.Empty) return;
		
		var node = OrganisationUnitNodes?.FirstOrDefault(n => n.OrganisationUnit != null && n.OrganisationUnit.Id == dataBinding.DataId && n.ParentOrganisationUnitId == dataBinding.ParentDataId);
		if(node == null) return;
		
		RunOnUiThread( () =>
		{
			node.ParentOrganisationUnitId = Guid.Empty;
			node.ParentNodeId = Guid.Empty; 
		});
	}
}
