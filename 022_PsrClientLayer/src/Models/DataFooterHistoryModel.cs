/*
 * Keeps the history shown in a footer for one selected container. LoadHistory asks the session for
 * the container's history entries and wraps each one as a read-only binding. FilterHistory copies
 * FullHistory into the observable History collection, optionally narrowed to given organisation
 * units, and then selects the first entry. LoadHistory only returns its list, so FullHistory has
 * to be assigned from it before FilterHistory runs.
 */
namespace PsrClientLayer.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using Base;
using BindingObjects;
using AlleRo;
using QuaveVia.PsrService;

public class DataFooterHistoryModel : PsrModelBase
{
	private JalrotorContainer? _container;
	private bool _isFooterVisible;
	private ContainerHistoryBinding? _selectedHistoryItem;
	private bool _isLoading;

	public DataFooterHistoryModel()
	{
		History = new AddRangeObservableCollection<ContainerHistoryBinding>();
	}

	public void ChangeContainer(JalrotorContainer? container)
	{
		Container = container;
	}

	public void FilterHistory(List<Guid>? organisationUnitIds)
	{
		// The selection is cleared before the collection is emptied, so it never points at an
		// entry that is no longer listed.
		SelectedHistoryItem = null;
		History.Clear();

		if (organisationUnitIds != null && organisationUnitIds.Count != 0)
		{
			// An entry with no changed organisation unit compares as Guid.Empty. Example:
			// filtering by {A} over entries from units A, B and none keeps only the A entry.
			var filteredHistory = FullHistory.Where(item => organisationUnitIds.Contains(item.History.Container.ChangedOrganisationUnitId.GetValueOrDefault())).ToList();
			History.AddRange(filteredHistory);
		}
		else
		{
			History.AddRange(FullHistory);
		}

		// This is null when the filter matched nothing.
		SelectedHistoryItem = History.FirstOrDefault();
	}

	public List<ContainerHistoryBinding> LoadHistory()
	{
		if (Session?.Connection?.IsLoggedIn != true || Container == null)
		{
			return [];
		}

		var historyConatinerList = new List<ContainerHistoryBinding>();

		if (Container == null || Container.Id == Guid.Empty)
		{
			return historyConatinerList;
		}

		var containerHistoryItemList = Session.ContainerHandler.GetContainerHistoryList(Container.ContainerType, Container.Id)?.ToList();
		
		if (containerHistoryItemList == null)
		{
			return [];
		}

		if (containerHistoryItemList.Count > 0)
		{
			for (var i = 0; i < containerHistoryItemList.Count; i++)
			{
				if (Container.ContainerType == JalrotorContainerType.ContainerPassword)
				{
					// Password entries are judged against the previous raw entry, not the last one
					// kept. The first entry is compared with null.
					var historyItem = i > 0 ? containerHistoryItemList[i - 1] : null;
					
					if (!ContainerHistoryModel.DisplayItemInHistory(containerHistoryItemList[i], historyItem))
					{
						continue;
					}
				}
				var containerBinding = new ContainerHistoryBinding(SessionId, containerHistoryItemList[i]);
				foreach (var item in containerBinding.ContainerBinding.ContainerItems)
				{
					// Every item is flagged as history and read-only, so past versions show up as
					// not editable.
					item.IsHistoryItem = true;
					item.IsReadonly = true;
				}
				historyConatinerList.Add(containerBinding);
			}
		}

		return historyConatinerList;
	}

	public JalrotorContainer? Container
	{
		get => _container;
		private set
		{
			SetProperty(ref _container, value);
			// The footer is visible exactly when a container is set.
			IsFooterVisible = value != null;
		}
	}

	public bool IsFooterVisible
	{
		get => _isFooterVisible;
		private set => SetProperty(ref _isFooterVisible, value);
	}

	public AddRangeObservableCollection<ContainerHistoryBinding> History { get; }

	public List<ContainerHistoryBinding> FullHistory { get; set; } = null!;

	public ContainerHistoryBinding? SelectedHistoryItem
	{
		get => _selectedHistoryItem;
		set => SetProperty(ref _selectedHistoryItem, value);
	}

	public bool IsLoading
	{
		get => _isLoading;
		set => SetProperty(ref _isLoading, value);
	}
}
