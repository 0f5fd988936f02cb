/*
 * Keeps the list of document containers linked to one data object, shown in a footer, in step with
 * the server and with session-wide events. ChangeData sets the current data object, which also
 * sets footer visibility. AddDocuments, Remove and RemoveAll first change data bindings off the
 * calling thread and only then change Documents. The constructor subscribes edit, remove and
 * rights-changed handlers that update Documents in place, and DisposeModel unsubscribes the same
 * three handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLib;
using PsrCredentialExchangeLib;
using AlleLio;
using PsrServiceClientLayer;
using QuaveVia.PsrService;
using BridaTix;
namespace PsrClientLayer.Models;
public class DataFooterDocumentsModel : PsrModelBase
		
{
	private JalrotorData _data;
	private bool _isFooterVisible;
	private JalrotorContainer _selectedDocument;
	private bool _isLoading;

	public DataFooterDocumentsModel()
	{
		// Each subscription here is matched by an unsubscription in DisposeModel. The
		// null-conditional skips subscribing when the session has no aggregators.
		CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorContainer>(OnContainerChanged);
		CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorContainer>(OnContainerRemoved);
		CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightChanged);
		Documents = new AddRangeObservableCollection<JalrotorContainer>();
	}

	public void ChangeData(JalrotorData data)
	{
		Data = data;
	}

	public void AddDocuments(IEnumerable<JalrotorData> newDocuments)
	{
		// Only JalrotorContainer items are kept. A null input, or one with no containers, returns
		// before any work starts.
		var documents = newDocuments?.OfType<JalrotorContainer>().ToList();
		if (documents is not { Count: > 0 })
		{
			return;
		}

		_ = Task.Run(() =>
		{
			// Bindings are made only for document-type containers not already bound to Data, so
			// repeating an add creates no duplicate bindings. Data is read inside the task, so
			// ChangeData must have set it first.
			foreach (var container in documents.Where(container => container.ContainerType == JalrotorContainerType.ContainerDocument && !Session.DataBindingHandler.BindingExists(container.Id, Data.Id)))
			{
				Session.DataBindingHandler.AddDataBinding(container.Id, container.DataType(), Data.Id, Data.DataType());
			}
		}).ContinueWith(s =>
		{
			// The continuation runs on the synchronization context captured when AddDocuments is
			// called. If any binding call threw, nothing is added to Documents.
			if (s.IsFaulted)
			{
				return;
			}

			// The whole container list is added, including containers that the binding filter
			// above skipped.
			Documents.AddRange(documents);
		}, TaskScheduler.FromCurrentSynchronizationContext());
	}

	public async void Remove(JalrotorContainer removeContainer, Action<Exception> exceptionOccurred = null)
	{
		try
		{
			// The first delegate removes the binding and the second removes the item from
			// Documents. An exception from the await reaches exceptionOccurred instead of escaping
			// this async void method.
			await AsyncHelper.ExecuteFuncAsync(() =>
			{
				Session.DataBindingHandler.RemoveDataBinding(removeContainer.Id, Data.Id);
			}, () =>
			{
				_ = Documents.Remove(removeContainer);
			});
		}
		catch(Exception e)
		{
			exceptionOccurred?.Invoke(e) ;
		}
	}

	public async void RemoveAll(Action<Exception> exceptionOccurred = null)
	{
		try
		{
			// The binding between Data and every listed document is removed before Documents is
			// cleared. Failures go to exceptionOccurred.
			await AsyncHelper.ExecuteFuncAsync(() =>
			{
				foreach (var item in Documents)
				{
					Session.DataBindingHandler.RemoveDataBinding(item.Id, Data.Id);
				}
			}, () =>
			{
				Documents.Clear();
			});
		}
		catch(Exception e)
		{
			exceptionOccurred?.Invoke(e);
		}
	}

	public JalrotorOrganisationUnit GetOrganisationUnitById(Guid id)
	{
		return Session.OrganisationUnitHandler.GetCachedOrganisationUnit(id);
	}

	public List<JalrotorContainer> LoadDocuments()
	{
		// Returns an empty list when there is no session, no connection, no login or no Data. The
		// check `!= true` also treats a null login state as logged out.
		return Session?.Connection?.IsLoggedIn != true || Data == null ? new List<JalrotorContainer>() : Session.DocumentHandler.GetLinkedDocuments(Data.Id);
	}

	#region Properties
	public JalrotorData Data
	{
		get => _data;
		private set
		{
			_ = SetProperty(ref _data, value, nameof(Data));
			// The footer is shown whenever Data is non-null, and ChangeData(null) hides it.
			IsFooterVisible = value != null;
		}
	}

	public bool IsFooterVisible
	{
		get => _isFooterVisible;
		private set => SetProperty(ref _isFooterVisible, value, nameof(IsFooterVisible));
	}

	public AddRangeObservableCollection<JalrotorContainer> Documents { get; }

	public List<JalrotorContainer> UnfilteredDocuments { get; set; }


	public JalrotorContainer SelectedDocument
	{
		get => _selectedDocument;
		set => SetProperty(ref _selectedDocument, value, nameof(SelectedDocument));
	}

	public bool IsLoading
	{
		get => _isLoading;
		set => SetProperty(ref _isLoading, value, nameof(IsLoading));
	}
	#endregion

	public bool CanAddDocuments => Session.OptionHandler.GetBoolOption("UserRightOptionCanAddDocument");

	private void OnContainerChanged(JalrotorContainer changedContainer)
	{
		// The continuation has no scheduler, so it reads Documents off the UI thread and sends
		// each write through RunOnUiThread. A false check ignores the event.
		_ = Task.Run(() => CheckContainer(changedContainer)).ContinueWith(b =>
		{
			if (b.Result == false)
			{
				return;
			}

			var currentDocuments = Documents.Where(f => f != null && f.Id == changedContainer.Id).ToList();
			if (currentDocuments.Count > 0)
			{
				var newContainer = changedContainer;
				// Each entry with the edited Id is replaced at its index by the new instance. An
				// edit event for an Id that is not listed appends the container instead.
				foreach (var i in currentDocuments.Select(documentModel => Documents.IndexOf(documentModel)).Where(i => i > -1))
				{
					RunOnUiThread(() =>
					{
						Documents[i] = newContainer;
					});
				}
			}
			else
			{
				var addContainer = changedContainer;
				RunOnUiThread(() =>
				{
					Documents.Add(addContainer);
				});
			}
		});
	}

	private void OnContainerRemoved(JalrotorContainer removedContainer)
	{
		if (Documents == null || removedContainer.Id == Guid.Empty)
		{
			return;
		}

		var currentDocuments = Documents.Where(f => f != null && f.Id == removedContainer.Id).ToList();
		// Remove them
		if (currentDocuments.Count <= 0)
		{
			return;
		}

		RunOnUiThread(() =>
		{
			// Every entry with the removed Id is removed, so duplicates are cleared too.
			for (var i = (currentDocuments.Count - 1); i > -1; i--)
			{
				_ = Documents.Remove(currentDocuments[i]);
			}
		});
	}

	private bool CheckContainer(JalrotorContainer container)
	{
		// A valid container is non-null, has a non-empty Id and is of document type.
		return container != null && container.Id != Guid.Empty && container.ContainerType == JalrotorContainerType.ContainerDocument;
	}

	private void OnDataRightChanged(DataRightChangedEvent rightBindingObject)
	{
		if (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeDocument || rightBindingObject.DataId == Guid.Empty)
		{
			return;
		}


		BeginRunOnUiThread(() => ChangeDataRights(rightBindingObject.DataId));
	}

	private void ChangeDataRights(Guid dataId)
	{
		// The container is fetched on a worker, and the continuation runs on the context captured
		// on the UI thread. A null result removes any listed entry. Otherwise the first entry with
		// that Id is replaced, or the container is appended if none exists.
		_ = Task.Run(() => Session.ContainerHandler.GetContainer(dataId)).ContinueWith(task =>
		{
			var beforeContainer = Documents.FirstOrDefault(d => d.Id == dataId);
			if (task.Result == null)
			{
				if (beforeContainer != null)
				{
					_ = Documents.Remove(beforeContainer);
				}
			}
			else
			{
				if (beforeContainer != null)
				{
					Documents[Documents.IndexOf(beforeContainer)] = task.Result;
				}
				else
				{
					Documents.Add(task.Result);
				}
			}
		}, TaskScheduler.FromCurrentSynchronizationContext());
	}

	protected override void DisposeModel()
	{
		CurrentSession.Aggregators?.UnSubscribeEditEvent<JalrotorContainer>(OnContainerChanged);
		CurrentSession.Aggregators?.UnSubscribeRemoveEvent<JalrotorContainer>(OnContainerRemoved);
		CurrentSession.Aggregators?.UnSubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightChanged);
	}
}
