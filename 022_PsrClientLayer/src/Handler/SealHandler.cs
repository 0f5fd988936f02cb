/*
 * Creates, checks and maintains seals on data for one session, and forwards templates, key
 * releases, permission requests and queries to SealOperations. Adding or updating a seal follows a
 * fixed order: get the private key, encrypt it once per key with the legitimate's public key, run
 * CheckSeal, then send the seal to the server. DeleteSeal first strips the seal from the data
 * rights of the affected items, then deletes the seal, then publishes an edit event for the
 * container. Other session handlers are reached through HandlerManager.GetSession with this
 * SessionId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Utils;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using TorsaRo.RSA;
using TorsaRo;

namespace PsrClientLayer.Handler
{
  internal class SealHandler : HandlerBase
  {
    #region Private Methods

    /// <summary>
    /// Throws unless the seal is complete. The name may have at most 255 characters, and a null
    /// name passes. There must be at least one key, and every key needs a legitimate. Enough users
    /// must stand behind the keys to meet RequiredReleases. A public key and every SealKey must be
    /// set.
    /// </summary>
    private void CheckSeal(JalrotorSeal seal)
    {
      if (seal == null)
        throw new ArgumentNullException("seal");

      if (seal.Name?.Length > 255)
        throw new JalrotorExceptionPlausibility("CheckSeal: The name must not exceed the maximum length of 255 chars.", JalrotorExceptionCode.SealMaxLengthExceeded);

      if (seal.Keys == null || !seal.Keys.Any())
        throw new JalrotorExceptionPlausibility("CheckSeal: No Key configured.", JalrotorExceptionCode.SealNoKeyConfigured);

      if (seal.Keys.Any(k => k.LegitimateId == Guid.Empty))
        throw new JalrotorExceptionPlausibility("CheckSeal: One or more Keys without Legitimate", JalrotorExceptionCode.SealKeyWithoutLegitimate);

      // A user key counts once, and any other legitimate counts as many users as RoleHandler
      // returns for its id. Example: one user key plus a role with 3 users gives 4, so
      // RequiredReleases of 4 passes and 5 throws.
      int effectiveKeyCount = 0;
      foreach (var key in seal.Keys)
      {
        if (key.Legitimate is JalrotorOrganisationUnitUser)
          effectiveKeyCount++;
        else
          effectiveKeyCount += HandlerManager.GetSession(this.SessionId).RoleHandler.GetUsersInRole(key.Legitimate.Id).Count;
      }
      if (effectiveKeyCount < seal.RequiredReleases)
        throw new JalrotorExceptionPlausibility("CheckSeal: Configured to a few required keys.", JalrotorExceptionCode.SealToFewRequiredKeys);

      //no Password saved yet.
      if (seal.PublicKey == null || seal.Keys.Any(k => k.SealKey == null))
        throw new JalrotorExceptionPlausibility("CheckSeal: Private / Public Key missing.", JalrotorExceptionCode.SealIncompleteKeyPair);
    }

    #endregion

    public SealHandler(SessionId sessionId, Connection connection)
       : base(sessionId, connection)
    {

    }

    public JalrotorSeal AddSeal(JalrotorSeal seal, Guid dataId, JalrotorEntityObjectType dataType)
    {
      // A new JalrotorRsa is created on every call. Its PublicKey goes onto the seal, and its
      // PrivateKey reaches the seal only in encrypted form, once per key.
      JalrotorRsa rsa = new JalrotorRsa();

      seal.PublicKey = rsa.PublicKey;

      foreach (var key in seal.Keys)
      {
        // set encrypted seal key
        key.SealKey = JalrotorEncryption.EncryptWithPublicKey(key.Legitimate.PublicKey, rsa.PrivateKey);
      }

      // check values
      this.CheckSeal(seal);

      // add to server
      return this.Connection.SealOperations.AddSeal(seal, dataId, dataType);
    }

    public void UpdateSeal(JalrotorSeal seal, Guid dataId, JalrotorEntityObjectType dataType)
    {
      // The stored seal is loaded by id instead of using the passed one. The user's access is
      // therefore judged by the keys already saved, not by the edited key list.
      var orgSeal = HandlerManager.GetSession(this.SessionId).SealHandler.GetSeal(seal.Id);

      var key = orgSeal.Keys.FirstOrDefault(k => k.LegitimateId == CurrentSession.User.Id);

      // user no self key... maybe Role
      if (key == null)
      {
        // This is the fallback when the user holds no key directly: the first key whose legitimate
        // is one of the current user's roles is used.
        var role = HandlerManager.GetSession(this.SessionId).RoleHandler.GetCurrendUserRoles().Select(r => r.Id);
        key = orgSeal.Keys.FirstOrDefault(k => role.Contains(k.LegitimateId));
        if (key == null)
          throw new InvalidOperationException("No seal key, can not update seal");
      }
      key = this.Connection.SealOperations.GetSealKey(key.Id, key.LegitimateId);

      // exception - no key
      if (key == null)
        throw new InvalidOperationException("Server didn't return seal key");

      // check current el. key
      var encKey = CurrentSession.CurrentUserKey.DecryptSealKey(key);

      // set new el. key for other
      foreach (var k in seal.Keys)
      {
        // encKey is the private key recovered with the current user's key. Every legitimate in the
        // edited list gets that same key, wrapped with their own public key. No new key pair is
        // made, so seal.PublicKey stays as it was passed in.
        k.SealKey = JalrotorEncryption.EncryptWithPublicKey(k.Legitimate.PublicKey, encKey);
      }

      CheckSeal(seal);
      this.Connection.SealOperations.UpdateSeal(seal, dataId, dataType);
    }

    public void DeleteSeal(Guid sealId, JalrotorData data)
    {
      if (data == null)
        throw new ArgumentNullException("data");

      HandlerSession session = HandlerManager.GetSession(this.SessionId);

      // remove rights on container and items
      var items = new List<JalrotorContainerItem>();
      // data must be a container or a container item. For a container, only its items that pass
      // IsPasswordItem are processed; for an item, just that item.
      var container = data as JalrotorContainer;
      var item = data as JalrotorContainerItem;
      if (container == null && item == null)
        throw new InvalidOperationException("container and containerItem must not both be null");

      if (container != null)
      {
        items.AddRange(container.Items.Where(i => i.IsPasswordItem()));
      }
      if (item != null)
      {
        items.Add(item);
      }

      foreach (var i in items)
      {
        // get and remove seals from rights
        var rights = session.RightHandler.GetLegitimateDataRights(i.Id).ToList();

        foreach (var r in rights)
        {
          // Both Seal and SealId are cleared, and the rights are saved per item before the seal
          // itself is deleted.
          r.Seal = null;
          r.SealId = null;
        }

        // save changes
        var drrOpt = new GenericRightHandler(SessionId, i);

        drrOpt.ChangesFromDataRightBindings(rights.Select(dr => new DataRightBinding(dr)).ToList());

        drrOpt.SaveRights();
      }

      // delete seal
      this.Connection.SealOperations.DeleteSeal(sealId);

      // Update
      var con = container ?? this.Connection.ContainerOperations.GetContainer(item.ContainerId, null);
      // The edit event goes to the passed container, or, when an item was passed, to the container
      // loaded by its ContainerId.
      CurrentSession.Aggregators.PublishEditEvent(this.SessionId, con);
    }

    public JalrotorSealTemplate AddSealTemplate(JalrotorSealTemplate sealTemplate)
    {
      return this.Connection.SealOperations.AddSealTemplate(sealTemplate);
    }

    public JalrotorSealTemplate UpdateSealTemplate(JalrotorSealTemplate sealTemplate)
    {
      return this.Connection.SealOperations.UpdateSealTemplate(sealTemplate);
    }

    public void DeleteSealTemplate(Guid sealTemplateId)
    {
      this.Connection.SealOperations.DeleteSealTemplate(sealTemplateId);
    }

    public void SendSealPermissionRequest(Guid sealId, JalrotorContainer breakContainer, string requestReason)
    {
      this.Connection.SealOperations.SendSealPermissionRequest(sealId, breakContainer, requestReason);
    }

    public bool HasSentSealPermissionRequest(Guid sealId, Guid? userId = null)
    {
      return this.Connection.SealOperations.HasSentSealPermissionRequest(sealId, userId);
    }

    public void UpdateSealKeyRelease(JalrotorSealKeyRelease release, Guid passwordId)
    {
      this.Connection.SealOperations.UpdateSealKeyRelease(release, passwordId);
    }

    public JalrotorSeal GetSeal(Guid sealId)
    {
      return this.Connection.SealOperations.GetSeal(sealId);
    }

    public JalrotorSeal BreakSeal(Guid sealId)
    {
      return this.Connection.SealOperations.BreakSeal(sealId);
    }

    public JalrotorSealKey GetSealKey(Guid sealKeyId, Guid legitimateId)
    {
      return this.Connection.SealOperations.GetSealKey(sealKeyId, legitimateId);
    }

    public int GetSealCountByOrganisationUnit(Guid orgaId)
    {
      return this.Connection.SealOperations.GetSealCountByOrganisationUnit(orgaId);
    }

    public void DeleteKeyReleasesForUser(JalrotorSeal seal, Guid legitimateId)
    {
      this.Connection.SealOperations.DeleteKeyReleasesForUser(seal, legitimateId);
    }

    public IEnumerable<JalrotorSealTemplate> GetSealTemplateList(ListFilter filter)
    {
      return this.Connection.SealOperations.GetSealTemplateList(filter);
    }

    public JalrotorSealTemplate GetSealTemplate(Guid id)
    {
      return this.Connection.SealOperations.GetSealTemplate(id);
    }

    public ListFilter GetSealTemplateListFilter(bool defaultFilter)
    {
      return this.Connection.SealOperations.GetSealTemplateListFilter(defaultFilter);
    }

    public SealOpenType GetSealOpenType(JalrotorSeal seal, Guid dataId, Guid userId, bool ignoreSealKey = false)
    {
      return this.Connection.SealOperations.GetSealOpenType(seal, dataId, userId, ignoreSealKey);
    }

    public bool HasRelease(JalrotorSeal seal, Guid legitimateId)
    {
      return this.Connection.SealOperations.HasRelease(seal, legitimateId);
    }

    public bool CanMultiBreak(Guid sealId)
    {
      return this.Connection.SealOperations.CanMultiBreak(sealId);
    }

    public SealOverviewData GetSealOverviewData(Guid sealId, Guid dataId)
    {
      return this.Connection.SealOperations.GetSealOverviewData(sealId, dataId);
    }

    public void AddNotifyTriggerAlertSealTemplateUse(Guid id)
    {
      this.Connection.SealOperations.AddNotifyTriggerAlertSealTemplateUse(id);
    }
  }
}
