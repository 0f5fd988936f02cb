/*
 * Static helpers that create, update, fetch, break and request release of seals on a container or
 * a single container item, all through the handlers of a session looked up by its SessionId.
 * SaveSeal and UpdateSeal share one path. They resolve the target container, turn the wizard's
 * SealMembers into seal keys and a list of data rights, and persist the seal. They then grant
 * every collected right on the container and its items, encrypting password-item keys for each
 * member, and stamp the seal onto sealed members' password-item rights. Last, they publish an edit
 * event. Outcomes go through an optional finished callback: null on success, or the exception that
 * stopped the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TorsaRo;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrClientLib;
using QuaveVia.PsrService;

namespace PsrClientLayer.Utils
{
  public static class SealUtils
  {
    /// <summary>
    /// Looks the seal up through the session's SealHandler; the session is dereferenced without a
    /// null check.
    /// </summary>
    public static JalrotorSeal GetSeal(SessionId sessionId, Guid sealId)
    {
      return HandlerManager.GetSession(sessionId).SealHandler.GetSeal(sealId);
    }

    /// <summary>
    /// Reconciles the existing keys of sealWizardModel.Seal with the wizard members, updates the
    /// seal, then brings data rights and encrypted keys on the container and its items in line with
    /// the members. Each failing step reports its exception through finished and stops, so steps
    /// already sent to the handlers stay applied. When SealObject has the wrong type for
    /// isItemSeal, the method returns without calling finished.
    /// </summary>
    public static void UpdateSeal(SessionId sessionId, SealWizardModel sealWizardModel, Action<Exception> finished = null, bool isItemSeal = false)
    {
      var session = HandlerManager.GetSession(sessionId);

      JalrotorContainer container;
      if (!isItemSeal)
      {
        if (!(sealWizardModel.SealObject is JalrotorContainer)) return;
        container = (JalrotorContainer)sealWizardModel.SealObject;
      }
      else
      {
        if (!(sealWizardModel.SealObject is JalrotorContainerItem)) return;
        var item = (JalrotorContainerItem)sealWizardModel.SealObject;
        // For an item seal, a container carrying only the item's ContainerId and that one item
        // stands in for the real container. Everything below (DataType, allItems, the edit event)
        // therefore sees just this item.
        container = new JalrotorContainer { Id = item.ContainerId, Items = new List<JalrotorContainerItem> { item } };
      }

      if (sealWizardModel.CurrentTemplate != null)
      {
        session?.SealHandler?.AddNotifyTriggerAlertSealTemplateUse(sealWizardModel.CurrentTemplate.Id);
      }

      //SecretSharing Changes
      if (sealWizardModel.Seal.Keys == null)
      {
        // The key reconciliation below reads and edits this list, so a seal without keys starts
        // from an empty one.
        sealWizardModel.Seal.Keys = new List<JalrotorSealKey>();
      }
      // Deferred query: it is evaluated against Seal.Keys each time RemoveAll tests a key. It
      // selects members who can no longer release but still hold a key.
      var keysToDelete = sealWizardModel.SealMembers
                                        .Where(
                                          m => !m.CanRelease
                                            && sealWizardModel.Seal.Keys.Any(k => k.LegitimateId == m.LegitimateId)
                                        )
                                        .Select(k => k.LegitimateId);
      sealWizardModel.Seal.Keys.RemoveAll(k => keysToDelete.Contains(k.LegitimateId));

      // ToDictionary throws ArgumentException if two keys share a LegitimateId. That exception is
      // not caught here and so never reaches finished.
      var existingKeyIds = sealWizardModel.Seal.Keys.ToDictionary(key => key.LegitimateId, key => key.Id);
      // Releasers without a key get a new one. Required is the member's RequiredReleasesCount only
      // when mandatory, else 0. For example, a mandatory member with count 2 gets Required = 2,
      // and an additional releaser gets 0.
      foreach (var sealMember in sealWizardModel.SealMembers.Where(sm => sm.CanRelease && !existingKeyIds.ContainsKey(sm.LegitimateId)))
      {
        sealWizardModel.Seal.Keys.Add(new JalrotorSealKey
        {
          Legitimate = sealMember.LegitimateObject,
          LegitimateId = sealMember.LegitimateId,
          Required = sealMember.IsMandatory ? sealMember.RequiredReleasesCount : 0
        });
      }
      foreach (var sealMember in sealWizardModel.SealMembers.Where(sm => !sm.CanRelease && existingKeyIds.ContainsKey(sm.LegitimateId)))
      {
        var currentKey = sealWizardModel.Seal.Keys.FirstOrDefault(k => k.LegitimateId == sealMember.LegitimateId);
        if (currentKey == null) continue;
        sealWizardModel.Seal.Keys.Remove(currentKey); // Remove key to keep keys that are not updated by the user
      }
      // Releasers that already had a key get Required recomputed, so changes to the mandatory flag
      // or the count reach existing keys too.
      foreach (var member in sealWizardModel.SealMembers.Where(sm => sm.CanRelease))
      {
        var currentKey = sealWizardModel.Seal.Keys.FirstOrDefault(k => k.LegitimateId == member.LegitimateId);
        if (currentKey == null) continue;
        currentKey.Required = member.IsMandatory ? member.RequiredReleasesCount : 0;
      }

      // The seal must keep a key held by the current user directly or by one of their roles.
      // Otherwise the update is refused before anything is written.
      var userRoles = session.RoleHandler.GetCurrendUserRoles().Select(r => r.Id).ToList();
      if(!sealWizardModel.Seal.Keys.Any(k => k.LegitimateId == CurrentSession.User.Id || userRoles.Contains(k.LegitimateId)))
      {
        finished?.Invoke(new JalrotorExceptionPlausibility("UpdateSeal: Current user must have a seal key", JalrotorExceptionCode.SessionUserNotInitialized));
        return;
      }
      //End SecretSharing Changes

      var sealMembers = new List<JalrotorDataRight>();
      //Non sealed Sealmembers
      foreach (var sealMember in sealWizardModel.SealMembers.Where(sm => !sm.WasAddedFromRights))
      {
        // Members listed directly in the wizard get Read, plus Release when they can release.
        // Their LegitimateId is left unset; the grant loop below uses Legitimate.Id instead.
        sealMembers.Add(new JalrotorDataRight
        {
          Legitimate = sealMember.LegitimateObject,
          LegitimatePublicKey = sealMember.LegitimateObject.PublicKey,
          Rights = sealMember.CanRelease ? Rights.RightRead | Rights.Release : Rights.RightRead
        });
      }

      try
      {
        // Keys that came back without a Legitimate object are resolved by id, first as an
        // organisation unit user and then as a role. A key matching neither keeps a null
        // Legitimate.
        foreach (var sealKey in sealWizardModel.Seal.Keys.Where(k => k.Legitimate == null))
        {
          var user = session.OrganisationUnitHandler.GetOrganisationUnitUser(sealKey.LegitimateId);
          if (user != null)
          {
            sealKey.Legitimate = user;
          }
          else
          {
            var role = session.RoleHandler.GetRole(sealKey.LegitimateId);
            if (role != null)
            {
              sealKey.Legitimate = role;
            }
          }
        }
      }
      catch (Exception e)
      {
        finished?.Invoke(e);
        return;
      }

      //Sealed Sealmembers
      foreach (var r in sealWizardModel.SealMembers.Where(sm => sm.CanRelease))
      {
        // Only items whose ContainerId is non-empty are considered. Each right found here joins
        // the same list as the direct members, and that list is later granted on every entry of
        // allItems, not only on the item it came from.
        foreach (var item in container.Items.Where(i => i.ContainerId != Guid.Empty))
        {
          // A member that already holds Read on an item reuses that right and has Release
          // added. Members without Read on the item are skipped for that item.
          var sealMember = session.RightHandler.GetLegitimateDataRight(item.Id, r.LegitimateId, Rights.RightRead);
          if (sealMember == null) continue;
          sealMember.Rights |= Rights.Release;
          sealMember.Legitimate = r.LegitimateObject;
          sealMembers.Add(sealMember);
        }
      }

      JalrotorSeal createdSeal;
      try
      {
        // The seal is re-read after the update so that createdSeal carries the persisted state
        // used when stamping SealId below.
        session.SealHandler.UpdateSeal(sealWizardModel.Seal, container.Id, container.DataType());
        createdSeal = session.SealHandler.GetSeal(sealWizardModel.Seal.Id);
      }
      catch (Exception e)
      {
        finished?.Invoke(e);
        return;
      }

      // The container comes first in allItems and gets the same grants as its items. It is not a
      // JalrotorContainerItem, so it never gets an encrypted item key.
      var allItems = new List<JalrotorData> { container };
      allItems.AddRange(container.Items.Where(i => i.ContainerId != Guid.Empty));
      foreach (var item in allItems)
      {
        byte[] itemKey = null;
        // Only password items carry a key to share. It is decrypted from the item's rights with
        // the current user's key and stays null when the session has no user key.
        if (item is JalrotorContainerItem && ((JalrotorContainerItem)item).IsPasswordItem())
        {
          var rights = session.RightHandler.GetLegitimateDataRights(item.Id).ToList();
          itemKey = session.CurrentUserKey?.DecryptDataRight(rights);
        }
        foreach (var sealMember in sealMembers)
        {
          byte[] rightKey = null;
          if (itemKey != null)
          {
            // The item key is encrypted per member with that member's public key, so each
            // legitimate can decrypt it with its own private key.
            rightKey = JalrotorEncryption.EncryptWithPublicKey(sealMember.Legitimate.PublicKey, itemKey);
          }
          try
          {
            // The right is added before its key is written, because UpdateLegitimateDataRightKey
            // addresses the right by item and legitimate id.
            session.RightHandler.AddLegitimateDataRight(item.Id, sealMember.Legitimate.Id, sealMember.Rights);
            if (rightKey != null)
            {
              session.RightHandler.UpdateLegitimateDataRightKey(item.Id, sealMember.Legitimate.Id, rightKey);
            }
          }
          catch (Exception e)
          {
            finished?.Invoke(e);
            return;
          }
        }
      }

      // Second pass over stored rights: corrects rights whose sealed state or Release flag
      // disagrees with the member's wizard settings.
      foreach (var item in allItems)
      {
        foreach (var currentRight in session.RightHandler.GetLegitimateDataRights(item.Id).ToList())
        {
          var member = sealWizardModel.SealMembers.FirstOrDefault(sm => sm.LegitimateId == currentRight.LegitimateId);
          // Rights of legitimates not in the wizard are left alone, as are sealed members who
          // cannot release.
          if (member == null || (member.IsSealed && !member.CanRelease)) continue;
          // Example: a member with IsSealed false and CanRelease true whose right still has a
          // SealId fails this test (true vs false). The member then gets Read|Release, the SealId
          // is cleared and the data key is re-encrypted for them.
          if (currentRight.SealId.HasValue == member.IsSealed && currentRight.Rights.HasFlag(Rights.Release) == member.CanRelease) continue;

          currentRight.Rights |= Rights.RightRead | Rights.Release;
          try
          {
            session.RightHandler.UpdateLegitimateDataRight(currentRight.DataId, currentRight.LegitimateId, currentRight.Rights);
          }
          catch (Exception e)
          {
            finished?.Invoke(e);
            return;
          }

          // Only rights that were sealed need their SealId cleared and a fresh key; an unsealed
          // right already holds a usable one.
          if (!currentRight.SealId.HasValue) continue;
          try
          {
            session.RightHandler.UpdateLegitimateSealId(currentRight.DataId, currentRight.LegitimateId, null);
            // The data key is recovered from the current session's own Read right. Without that
            // right the key cannot be re-encrypted, and JalrotorExceptionRight is raised and
            // reported through finished.
            var sessionRight = session.RightHandler.GetCurrentSessionDataRight(item.Id, Rights.RightRead);
            if (sessionRight == null)
            {
              throw new JalrotorExceptionRight("UpdateSeal: Insufficient right", JalrotorExceptionCode.RightInsufficient);
            }
            var dataKey = session.Connection.CurrentUserKey.DecryptDataRight(sessionRight);
            var legitimateKey = JalrotorEncryption.EncryptWithPublicKey(currentRight.LegitimatePublicKey, dataKey);
            session.RightHandler.UpdateLegitimateDataRightKey(currentRight.DataId, currentRight.LegitimateId, legitimateKey);
          }
          catch (Exception e)
          {
            finished?.Invoke(e);
            return;
          }
        }
      }

      // Rights of members marked IsSealed are tied to the seal on each password item.
      // GenericRightHandler then saves the full right set through DataRightBinding objects.
      foreach (var containerItem in container.Items.Where(ci => ci.IsPasswordItem()))
      {
        var currentRights = session.RightHandler.GetLegitimateDataRights(containerItem.Id).ToList();
        foreach (var right in currentRights.Where(right => sealWizardModel.SealMembers.Any(sm => sm.IsSealed && sm.LegitimateId == right.LegitimateId)))
        {
          right.Seal = createdSeal;
          right.SealId = createdSeal.Id;
        }

        try
        {
          var rightHandler = new GenericRightHandler(sessionId, containerItem, true);
          rightHandler.ChangesFromDataRightBindings(currentRights.Select(dr => new DataRightBinding(dr)).ToList());
          rightHandler.SaveRights();
        }
        catch (Exception e)
        {
          finished?.Invoke(e);
          return;
        }
      }

      // For an item seal the real container is fetched, because the one built above holds only the
      // single item.
      CurrentSession.Aggregators.PublishEditEvent(sessionId, !isItemSeal ? container : session.ContainerHandler.GetContainer(container.Id));

      finished?.Invoke(null);
    }

    /// <summary>
    /// Creates a new seal from the wizard. Unlike UpdateSeal, it rebuilds Keys from scratch out of
    /// the releasers only, skips the check that the current user holds a key, and has no pass that
    /// unseals existing rights. The type mismatch on SealObject likewise returns without calling
    /// finished.
    /// </summary>
    public static void SaveSeal(SessionId sessionId, SealWizardModel sealWizardModel, Action<Exception> finished = null, bool isItemSeal = false)
    {
      var session = HandlerManager.GetSession(sessionId);

      JalrotorContainer container;
      if (!isItemSeal)
      {
        if (!(sealWizardModel.SealObject is JalrotorContainer)) return;
        container = (JalrotorContainer)sealWizardModel.SealObject;
      }
      else
      {
        if (!(sealWizardModel.SealObject is JalrotorContainerItem)) return;
        var item = (JalrotorContainerItem)sealWizardModel.SealObject;
        container = new JalrotorContainer { Id = item.ContainerId, Items = new List<JalrotorContainerItem> { item } };
      }

      if (sealWizardModel.CurrentTemplate != null)
      {
        session?.SealHandler?.AddNotifyTriggerAlertSealTemplateUse(sealWizardModel.CurrentTemplate.Id);
      }

      //SecretSharing Key Creation

      sealWizardModel.Seal.Keys = new List<JalrotorSealKey>();

      //Create all keys where CanRelease is true (Mandatory / Additional Releasers in Wizard)
      foreach (var m in sealWizardModel.SealMembers.Where(sm => sm.CanRelease))
      {
        // Keys exist only for releasers. Required follows the same rule as in UpdateSeal:
        // RequiredReleasesCount for mandatory members, 0 otherwise.
        sealWizardModel.Seal.Keys.Add(new JalrotorSealKey
        {
          Legitimate = m.LegitimateObject, 
          LegitimateId = m.LegitimateId, 
          Required = m.IsMandatory ? m.RequiredReleasesCount : 0
        });
      }

      // Create all Rights (Old seal key list without keys calculation logic)
      var sealMembers = new List<JalrotorDataRight>();
      //Non sealed Sealmembers
      foreach (var sealMember in sealWizardModel.SealMembers.Where(sm => !sm.WasAddedFromRights))
      {
        // Here LegitimateId is filled in as well, which the grant loop uses when Legitimate is
        // null.
        sealMembers.Add(new JalrotorDataRight
        {
          Legitimate = sealMember.LegitimateObject,
          LegitimateId = sealMember.LegitimateId,
          LegitimatePublicKey = sealMember.LegitimateObject.PublicKey,
          Rights = sealMember.CanRelease ? Rights.RightRead | Rights.Release : Rights.RightRead
        });
      }
      //Sealed Sealmembers
      foreach (var m in sealWizardModel.SealMembers.Where(sm => sm.CanRelease))
      {
        // Releasers that already have Read on an item reuse that stored right with Release added;
        // members lacking Read on an item are skipped for it.
        foreach (var item in container.Items.Where(i => i.ContainerId != Guid.Empty))
        {
          var sealMember = session.RightHandler.GetLegitimateDataRight(item.Id, m.LegitimateId, Rights.RightRead);
          if (sealMember == null) continue;
          sealMember.Rights |= Rights.Release;
          sealMember.Legitimate = m.LegitimateObject;
          sealMembers.Add(sealMember);
        }
      }

      //End SecretSharing Key Creation


      JalrotorSeal createdSeal;
      try
      {
        // AddSeal returns the created seal, whose Id is stamped onto sealed members' password-item
        // rights below.
        createdSeal = session.SealHandler.AddSeal(sealWizardModel.Seal, container.Id, container.DataType());
      }
      catch (Exception e)
      {
        finished?.Invoke(e);
        return;
      }

      var allItems = new List<JalrotorData> { container };
      allItems.AddRange(container.Items.Where(i => i.ContainerId != Guid.Empty));
      // The outer catch covers failures outside the inner try, such as reading rights, decrypting
      // the item key or encrypting it for a member.
      try
      {
        foreach (var item in allItems)
        {
          byte[] itemKey = null;
          if (item is JalrotorContainerItem && ((JalrotorContainerItem)item).IsPasswordItem())
          {
            var rights = session.RightHandler.GetLegitimateDataRights(item.Id).ToList();
            itemKey = session.CurrentUserKey?.DecryptDataRight(rights);
          }
          foreach (var sealMember in sealMembers)
          {
            byte[] rightKey = null;
            if (itemKey != null)
            {
              rightKey = JalrotorEncryption.EncryptWithPublicKey(sealMember.Legitimate.PublicKey, itemKey);
            }
            try
            {
              // The legitimate id falls back to LegitimateId when the right has no Legitimate
              // object.
              session.RightHandler.AddLegitimateDataRight(item.Id, sealMember.Legitimate?.Id ?? sealMember.LegitimateId, sealMember.Rights);
              if (rightKey != null)
              {
                session.RightHandler.UpdateLegitimateDataRightKey(item.Id, sealMember.Legitimate?.Id ?? sealMember.LegitimateId, rightKey);
              }
            }
            catch (Exception e)
            {
              finished?.Invoke(e);
              return;
            }
          }
        }
      }
      catch(Exception e)
      {
        finished?.Invoke(e);
        return;
      }

      // Rights of members marked IsSealed on each password item receive the new seal and are saved
      // through GenericRightHandler, as in UpdateSeal.
      foreach (var containerItem in container.Items.Where(ci => ci.IsPasswordItem()))
      {
        var currentRights = session.RightHandler.GetLegitimateDataRights(containerItem.Id).ToList();
        foreach (var right in currentRights.Where(right => sealWizardModel.SealMembers.Any(sm => sm.IsSealed && sm.LegitimateId == right.LegitimateId)))
        {
          right.Seal = createdSeal;
          right.SealId = createdSeal.Id;
        }
        try
        {
          var rightHandler = new GenericRightHandler(sessionId, containerItem, true);
          rightHandler.ChangesFromDataRightBindings(currentRights.Select(dr => new DataRightBinding(dr)).ToList());
          rightHandler.SaveRights();
        }
        catch(Exception e)
        {
          finished?.Invoke(e);
          return;
        }
      }

      CurrentSession.Aggregators.PublishEditEvent(sessionId, !isItemSeal ? container : session.ContainerHandler.GetContainer(container.Id));
      finished?.Invoke(null);
    }

    public static void CheckIfCanSendRequest(SessionId sessionId, Guid sealId)
    {
    }

    /// <summary>
    /// A permission request for a seal, with the container and reason passed on unchanged to the
    /// SealHandler.
    /// </summary>
    public static void SendSealPermissionRequest(SessionId sessionId, Guid sealId, JalrotorContainer breakContainer, string requestReason)
    {
      var session = HandlerManager.GetSession(sessionId);
      // Here a missing session raises InvalidOperationException instead of failing on dereference
      // later.
      if (session == null) throw new InvalidOperationException("Invalid session id!");
      session.SealHandler.SendSealPermissionRequest(sealId, breakContainer, requestReason);
    }

    /// <summary>
    /// Reports the outcome as a bool instead of through a callback. Any exception from the handler
    /// yields false.
    /// </summary>
    public static bool BreakSeal(SessionId sessionId, Guid sealId)
    {
      try
      {
        // With no session or no SealHandler, the call is skipped and the method still returns
        // true.
        HandlerManager.GetSession(sessionId)?.SealHandler?.BreakSeal(sealId);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Asks the SealHandler whether the seal can be broken in multi mode; the session is
    /// dereferenced without a null check.
    /// </summary>
    public static bool CanMultiBreak(SessionId sessionId, Guid sealId)
    {
      return HandlerManager.GetSession(sessionId).SealHandler.CanMultiBreak(sealId);
    }
  }
}
