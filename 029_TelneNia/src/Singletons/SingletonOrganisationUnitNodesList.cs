/*
 * Keeps one organisation-unit node list per session: GetInstance creates it under a shared lock,
 * and DisposeInstance removes it. The node collection is filled lazily on the first read of
 * OrganisationUnitNodes. The unit structure is fetched from the session's handler and one node is
 * built per unit. A second pass then links each child to its parent by setting the parent node and
 * unit ids. The loading flag, stopwatch and completion callback are inherited members that are set
 * for the length of one load.
 */
using AlleRo;
using PrisaRio;
using TelneNia.BindingObjects;
using TelneNia.Handler;
using TelneNia.Model;
using DalvoFen.DataObjects;
using BridaTix.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace TelneNia.Singletons
{
  public sealed class SingletonOrganisationUnitNodesList : OrganisationUnitNodesBaseList
  {
    /// <summary>
    /// Keyed by session. The methods shown read and write it only while holding Synclock.
    /// </summary>
    private static readonly Dictionary<OmSessionId, SingletonOrganisationUnitNodesList> Instances = new Dictionary<OmSessionId, SingletonOrganisationUnitNodesList>();

    private SingletonOrganisationUnitNodesList(OmSessionId sessionId)
      : base(sessionId)
    {
      SelectedOrganisationUnitNodes = new ObservableCollection<OrganisationUnitNode>();
    }

    private AddRangeObservableCollection<OrganisationUnitNode> _organisationUnitNodes;
    public override AddRangeObservableCollection<OrganisationUnitNode> OrganisationUnitNodes
    {
      get
      {
        if (_organisationUnitNodes == null)
        {
          if (_organisationUnitNodes == null)
          {
            _organisationUnitNodes = new AddRangeObservableCollection<OrganisationUnitNode>();
          }
          // Runs only while the backing field is still null, so this getter never loads a second
          // time. That holds even when the first load returned early and left the list empty.
          LoadOrganisationUnitNodeList(null);
        }
        return _organisationUnitNodes;
      }
    }

    public override ObservableCollection<OrganisationUnitNode> SelectedOrganisationUnitNodes { get; }

    public static SingletonOrganisationUnitNodesList GetInstance(OmSessionId sessionId)
    {
      lock (Synclock)
      {
        if (!Instances.ContainsKey(sessionId))
        {
          Instances.Add(sessionId, new SingletonOrganisationUnitNodesList(sessionId));
        }

        return Instances[sessionId];
      }
    }

    /// <summary>
    /// The instance is removed from the map before it is cleared and disposed, so a later
    /// GetInstance for the same session builds a fresh instance.
    /// </summary>
    public static void DisposeInstance(OmSessionId sessionId)
    {
      lock (Synclock)
      {
        if (!Instances.ContainsKey(sessionId))
        {
          return;
        }

        var instance = Instances[sessionId];
        Instances.Remove(sessionId);

        // Clearing takes the instance's own lock, so it waits for any other code that holds that
        // lock on the instance.
        lock (instance)
        {
          instance._organisationUnitNodes?.Clear();
        }

        instance.Dispose();
      }
    }

    #region private methods

    private void LoadOrganisationUnitNodeList(Action loadingFinished)
    {
      // With no current user nothing is fetched, and the callback, loading flag and stopwatch are
      // left untouched.
      if (Session.CurrentUser == null)
      {
        return;
      }

      IEnumerable<OrganisationUnitStructure> orgList = null;

      LoadingFinished = loadingFinished;

      IsLoading = true;
      Watch = new Stopwatch();
      Watch.Start();

      try
      {
        // A failing call is logged and leaves orgList null, so the early-exit path below ends the
        // load with an empty list.
        orgList = Session.OrganisationUnitHandler.GetOrganisationUnitStructure(new ElnoTra.FilterObjects.ListFilter());
      }
      catch (Exception exception)
      {
        DebugHelper.AddDebugEntry(exception, PsrTraceCategories.ClientOfflineMode);
      }

      _organisationUnitNodes.Clear();

      // A null result ends loading early with an empty list.
      if (orgList == null)
      {
        Watch.Stop();
        LoadingFinished?.Invoke();

        IsLoading = false;
        Watch = null;
        return;
      }

      var childrenNodesDict = new Dictionary<Guid, IReadOnlyList<Guid>>();

      // create all organisations nodes
      foreach (var child in orgList)
      {
        // collect the ids of the children nodes
        var childrenNodes = child.ChildrenOrganisationUnits
          .Select(childrenOrganisationUnit => childrenOrganisationUnit.Id).ToList();

        // Dictionary.Add throws if the structure lists the same unit id twice.
        childrenNodesDict.Add(child.OrganisationUnit.Id, childrenNodes);

        var node = new OrganisationUnitNode(SessionId, child.OrganisationUnit);

        _organisationUnitNodes.Add(node);
      }

      // find children and add to parent
      foreach (var organisationUnitNode in _organisationUnitNodes)
      {
        // check if OrganisationUnit has any children
        if (!childrenNodesDict.ContainsKey(organisationUnitNode.OrganisationUnit.Id))
        {
          continue;
        }

        // get all childrenNodes of parents
        var childrenOrganisations = _organisationUnitNodes
          .Where(changingItem => childrenNodesDict[organisationUnitNode.OrganisationUnit.Id]
            .Contains(changingItem.OrganisationUnit.Id)).ToList();

        // set parents of child nodes
        foreach (var childOrganisation in childrenOrganisations)
        {
          childOrganisation.ParentNodeId = organisationUnitNode.NodeId;

          childOrganisation.ParentOrganisationUnitId =
            organisationUnitNode.OrganisationUnit.Id;
        }
      }

      // The stopwatch is still running here unless something else stopped or replaced it, so the
      // elapsed time is recorded and logged only in that case.
      if (Watch != null && Watch.IsRunning)
      {
        Watch.Stop();
        LoadingTime = Watch.ElapsedMilliseconds;
        DebugHelper.AddDebugEntry($"{_organisationUnitNodes.Count} OrganisationUnits loaded in {LoadingTime} ms.");
        
      }
      LoadingFinished?.Invoke();

      IsLoading = false;
      Watch = null;
    }

    protected override void DisposeOrganisationUnitNodeList()
    {
      // Handles an instance whose node list was never read and is therefore still null.
      foreach (var node in _organisationUnitNodes ?? Enumerable.Empty<OrganisationUnitNode>())
      {
        node.Dispose();
      }
      foreach (var node in SelectedOrganisationUnitNodes)
      {
        node.Dispose();
      }
    }

    #endregion
  }
}
