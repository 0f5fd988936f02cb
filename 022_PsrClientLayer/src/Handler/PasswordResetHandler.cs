/*
 * Wraps the connection's password-reset operations for one session: creating, updating, deleting,
 * fetching and listing resets, binding them to password containers, running resets and credential
 * checks. When a reset is added under a parent unit with a right list, it applies those right
 * templates through an InheritanceModel. Errors from that model reach the caller through a
 * callback kept in a field, so the callback from the latest AddPasswordReset call is the one used.
 * The linked-lookup methods build data-binding filters and query through the session's handlers
 * from HandlerManager.
 */
using AlleRo;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace PsrClientLayer.Handler
{
  internal class PasswordResetHandler : HandlerBase 
  {
    /// <summary>
    /// Callback shared between AddPasswordReset and InheritanceErrorOccurred; each AddPasswordReset
    /// call overwrites it, and passing null clears it.
    /// </summary>
    private Action<Exception> _inheritanceExceptionOccurred;

    public PasswordResetHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
    {
    }

    public JalrotorPasswordReset AddPasswordReset(JalrotorPasswordReset reset, Guid? parentOrganisationUnitId = null,
        List<JalrotorDataRightTemplate> rightList = null, Guid? templateGroupId = null, Action<Exception> inheritanceExceptionOccurred = null)
    {
      // Stored before the service call so inheritance errors raised later in UseRightTemplate
      // reach this caller's callback.
      _inheritanceExceptionOccurred = inheritanceExceptionOccurred;
      var resultReset = Connection.PasswordResetOperations.AddPasswordReset(reset, parentOrganisationUnitId);
      // A null result from the service ends the call, so no rights are applied.
      if (resultReset == null)
        return null;

      // Templates apply only with a non-empty parent id and a non-null list; for example, a parent
      // of Guid.Empty returns the reset exactly as the service created it.
      if (parentOrganisationUnitId != null && parentOrganisationUnitId != Guid.Empty && rightList != null)
      {
        // UseRightTemplate hands back the same object it was given, so this keeps the same
        // reference.
        resultReset = UseRightTemplate(resultReset, parentOrganisationUnitId.Value, rightList, templateGroupId);
      }

      return resultReset;
    }

    public JalrotorPasswordReset UpdatePasswordReset(JalrotorPasswordReset reset)
    {
      return Connection.PasswordResetOperations.UpdatePasswordReset(reset);
    }

    public void DeletePasswordReset(Guid resetId)
    {
      Connection.PasswordResetOperations.DeletePasswordReset(resetId);
    }

    public JalrotorPasswordReset GetPasswordReset(Guid id)
    {
      return Connection.PasswordResetOperations.GetPasswordReset(id);
    }

    public List<JalrotorPasswordReset> GetPasswortResetList(ListFilter filter)
    {
      return Connection.PasswordResetOperations.GetPasswortResetList(filter).ToList();
    }

    /// <summary>
    /// Returns false for a null container, or as soon as the container or any one item fails the
    /// check for this session; a container with no items passes if the container itself passes.
    /// </summary>
    public bool ContainerAndItemsHaveRight(JalrotorContainer container, Rights right)
    {
      if (container == null)
        return false;

      if (!container.CheckRights(SessionId, right))
        return false;

      foreach (var containerItem in container.Items)
      {
        if (!containerItem.CheckRights(SessionId, right))
          return false;
      }

      return true;
    }

    public void AddPasswordResetContainer(JalrotorContainer container, JalrotorPasswordReset reset)
    {
      // Removing any existing binding for this container and reset first means the add below
      // starts with no binding for the pair.
      Connection.BindingOperations.RemoveDataBinding(container.Id, reset.Id);
      // The container is bound as a password-type object and the reset as a reset-type object,
      // which is the pairing the two Load methods below filter on.
      Connection.BindingOperations.AddDataBinding(container.Id, JalrotorEntityObjectType.EntityObjectTypePassword, reset.Id, JalrotorEntityObjectType.EntityObjectPasswordReset);
    }

    public void DeletePasswordResetContainer(JalrotorContainer container, JalrotorPasswordReset reset)
    {
      Connection.BindingOperations.RemoveDataBinding(container.Id, reset.Id);
    }

    public ListFilter GetPasswordResetListFilter(bool defaultFilter)
    {
      return Connection.PasswordResetOperations.GetPasswordResetListFilter(defaultFilter);
    }

    public void ExecuteResets(List<Guid> resetIds)
    {
      Connection.PasswordResetOperations.ExecuteResets(resetIds);
    }

    public JalrotorCredentialCheck CheckCredentialsWithReset(Guid containerId, Guid resetId)
    {
      return Connection.PasswordResetOperations.CheckCredentialsWithReset(containerId, resetId);
    }

    public IList<Guid> GetPasswordResetsForConnectedPassword(Guid containerId)
    {
      return Connection.PasswordResetOperations.GetPasswordResetsForConnectedPassword(containerId);
    }

    public void ResetCredentialCheck(Guid containerId)
    {
      Connection.PasswordResetOperations.ResetCredentialCheck(containerId);
    }

    public List<JalrotorPasswordReset> LoadLinkedPasswordResets(Guid dataId)
    {
      // An empty id returns an empty list without calling the service.
      if (dataId == Guid.Empty)
      {
        return new List<JalrotorPasswordReset>();
      }

      // One active child-binding filter on the password-type object with this id, selecting the
      // resets bound to it.
      ListFilterGroupDataBinding dataBindingGroup = new ListFilterGroupDataBinding()
      {
        BindingFilters = new List<ListFilterObjectDataBinding>()
        {
          new ListFilterObjectDataBinding()
          {
            FilterActive = true,
            BindingsType = ListFilterObjectBindingType.ChildBinding,
            ObjektType = JalrotorEntityObjectType.EntityObjectTypePassword,
            ObjectId = dataId
          }
        }
      };
      ListFilter filter = new ListFilter()
      {
        FilterGroups = new List<ListFilterGroup>()
        {
          dataBindingGroup
        }
      };

      // Queries through the session's handler from HandlerManager rather than through this
      // instance; GetPasswortResetList already returns a list, so ToList makes another copy.
      return HandlerManager.GetSession(SessionId).PasswordResetHandler.GetPasswortResetList(filter).ToList();
    }

    public List<JalrotorContainer> LoadLinkedContainers(Guid dataId)
    {
      if (dataId == Guid.Empty)
      {
        return new List<JalrotorContainer>();
      }

      // Mirror of LoadLinkedPasswordResets: a parent-binding filter on the reset-type object with
      // this id, selecting what it is bound to.
      ListFilterGroupDataBinding groupDataBinding = new ListFilterGroupDataBinding()
      {
        BindingFilters = new List<ListFilterObjectDataBinding>()
        {
          new ListFilterObjectDataBinding()
          {
            FilterActive = true,
            BindingsType = ListFilterObjectBindingType.ParentBinding,
            ObjektType = JalrotorEntityObjectType.EntityObjectPasswordReset,
            ObjectId = dataId
          }
        }
      };
      ContainerListFilter filter = new ContainerListFilter()
      {
        FilterGroups = new List<ListFilterGroup>()
        {
          groupDataBinding
        }
      };

      // Results are limited to password containers.
      return HandlerManager.GetSession(SessionId).ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, filter, null);
    }

    /// <summary>
    /// Builds a new list of three fixed entries on each call, each with Name, Description and User;
    /// nothing is read from the connection or session.
    /// </summary>
    public List<ExpandoObject> GetServiceDiscoveryList()
    {
      List<ExpandoObject> returnList = new List<ExpandoObject>();
      #region ExpandoWithoutFactory


      dynamic expandoAshServiceState = new ExpandoObject();
      expandoAshServiceState.Name = "ASP.NET State Service";
      expandoAshServiceState.Description = "Provides support for out-of-process session states for ASP.NET. If this service is stopped, out-of-process requests will not be processed. If this service is disabled, any services that explicitly depend on it will fail to start.";
      expandoAshServiceState.User = "example\\jdoe";
      returnList.Add(expandoAshServiceState);

      dynamic expandoAviraSearchEngineService = new ExpandoObject();
      expandoAviraSearchEngineService.Name = "Avira Browser-Schutz";
      expandoAviraSearchEngineService.Description = "Bietet Webbrowsern permanenten Schutz vor Viren und Malware mit der Avira Suchengine.";
      expandoAviraSearchEngineService.User = "example\\jdoe";
      returnList.Add(expandoAviraSearchEngineService);

      #endregion

      dynamic expandoDeviceAssociationDamonServiceExpando = new ExpandoObject();
      expandoDeviceAssociationDamonServiceExpando.Name = "Gerätezuordnungsdienst";
      expandoDeviceAssociationDamonServiceExpando.Description = "Ermöglicht die Kopplung zwischen dem System und verkabelten Geräten oder Drahtlosgeräten.";
      expandoDeviceAssociationDamonServiceExpando.User = "example\\jdoe";
      returnList.Add(expandoDeviceAssociationDamonServiceExpando);

      return returnList;
    }

    #region privat methods
    private JalrotorPasswordReset UseRightTemplate(JalrotorPasswordReset passwordreset, Guid parentId, List<JalrotorDataRightTemplate> rightList,
        Guid? templateGroupId)
    {
      // Returns the input unchanged on an empty parent, a null list or a null reset.
      if (parentId == Guid.Empty || rightList == null || passwordreset == null)
        return passwordreset;

      // A null templateGroupId becomes default, which for Guid is Guid.Empty.
      var inheritanceModel = new InheritanceModel(rightList, passwordreset, null)
      {
        ParentId = parentId,
        TemplateGroupId = templateGroupId ?? default
      };
      // Subscribed before Start so errors raised during Start are forwarded; the handler is not
      // unsubscribed afterwards.
      inheritanceModel.InheritanceErrorOccurred += InheritanceErrorOccurred;
      inheritanceModel.Start();

      // Returns the reset object passed in, not one fetched again after Start.
      return passwordreset;
    }

    private void InheritanceErrorOccurred(object sender, InheritanceExceptionEventArgs args)
    {
      // Passes on only the exception; with no callback stored, the error is dropped.
      _inheritanceExceptionOccurred?.Invoke(args.Exception);
    }
    #endregion
  }
}
