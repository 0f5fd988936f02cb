/*
 * Decrypts secret values of container items, answers protection and seal questions from the
 * session's data rights, compares and copies items, and converts typed values to and from text.
 * Most methods first get a HandlerSession for the SessionId from HandlerManager, then ask its
 * RightHandler for the legitimate data rights of the item's Id. The seal checks and Decrypt work
 * from that list. Seal queries look only at password and password memo items, while Decrypt also
 * accepts OTP items. Compare and HistoryCompare check almost the same fields but treat null and
 * empty text differently.
 */
using TorsaRo;
using JalrotorExceptionLib;
using JalrotorStringLib;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PrisaRio;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace PsrClientLayer.Extensions
{
  public static class ContainerItemExtensions
  {
    /// <summary>
    /// Returns the plaintext secret of an encrypted item. It returns null when the item is null or
    /// not encrypted, the session is unknown, no legitimate rights exist, or the stored secret
    /// value is null. It first tries to unlock the private key with the current user's key over all
    /// legitimate rights. If that fails, it walks the sealed rights and tries a seal key release.
    /// The reason and logbook event go to the call that fetches the secret value.
    /// </summary>
    public static string Decrypt(
      this JalrotorContainerItem item,
      SessionId sessionId,
      string reason = "",
      JalrotorLogbookEvent logbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow)
    {
      if (item == null || !item.IsEncrypted())
        return (string) null;
      HandlerSession session = HandlerManager.GetSession(sessionId);
      if (session == null)
        return (string) null;
      // The list is built once because it is counted, passed to both key decryption calls and
      // filtered for sealed rights.
      List<JalrotorDataRight> list = session.RightHandler.GetLegitimateDataRights(item.Id).ToList<JalrotorDataRight>();
      if (list.Count <= 0)
        return (string) null;
      // A null CurrentUserKey also gives null here, which falls through to the seal path.
      byte[] rsaPrivateKey = session.CurrentUserKey?.DecryptDataRight(list);
      if (rsaPrivateKey == null)
      {
        // Only rights carrying a SealId are tried, in list order. The loop stops at the first one
        // whose release yields a key.
        foreach (JalrotorDataRight mtoDataRight in list.Where<JalrotorDataRight>((Func<JalrotorDataRight, bool>) (r => r.SealId.HasValue)))
        {
          // The license check sits inside the loop, so it only throws when at least one right is
          // sealed. Items without sealed rights never need the Seal module.
          if (!CurrentSession.HasLicenseModule(PsrLicenseLib.Modules.Seal))
            throw new JalrotorException("Seal module is not available.", JalrotorExceptionCode.ModuleLocked);
          JalrotorSeal seal = session.SealHandler.BreakSeal(mtoDataRight.SealId.Value);
          // An expired release stops decryption with an exception that carries the seal's Id and
          // its AllowMultiBreak flag for the caller.
          if (seal.GetSealOpenType(sessionId, item.Id, session.CurrentUserId) == SealOpenType.SealBrokenExpired)
            throw new JalrotorSealReleaseExpiredException("The seal release is expired!")
            {
              SealId = seal.Id,
              IsMultiBreakAllowed = seal.AllowMultiBreak
            };
          // Without a release for the current user, this seal is skipped and the next sealed right
          // is tried.
          if (seal != null && session.SealHandler.HasRelease(seal, session.CurrentUserId))
          {
            rsaPrivateKey = session.CurrentUserKey?.DecryptDataRightWithSealKeyRelease(list, seal, CurrentSession.User.Id);
            if (rsaPrivateKey != null)
              break;
          }
        }
      }
      // Reached when neither the user key nor any seal release produced a key. The item Id goes
      // into AdditionalInfo.
      if (rsaPrivateKey == null)
        throw new JalrotorExceptionRight("No right key", JalrotorExceptionCode.NoRightKey)
        {
          AdditionalInfo = item.Id.ToString()
        };
      // The secret value is fetched only after a key is available, so a failed rights check never
      // reaches this fetch.
      JalrotorContainerItem itemWithSecretValue = session.ContainerHandler.GetContainerItemWithSecretValue(item.Id, reason, logbookEvent);
      // The stored value is Base64 text. It is decoded to bytes, decrypted with the recovered
      // private key and turned back into text. Text that is not valid Base64 makes
      // Convert.FromBase64String throw a FormatException.
      return itemWithSecretValue?.Value == null ? (string) null : JalrotorEncryption.DecryptWithPrivateKey(rsaPrivateKey, Convert.FromBase64String(itemWithSecretValue.Value)).GetText();
    }

    /// <summary>
    /// Without a session the item counts as protected (true). Otherwise AreSecuredDataRights
    /// decides over the item's legitimate rights.
    /// </summary>
    public static bool IsProtected(this JalrotorContainerItem item, SessionId sessionId)
    {
      HandlerSession session = HandlerManager.GetSession(sessionId);
      if (session == null)
        return true;
      return session.RightHandler.AreSecuredDataRights(session.RightHandler.GetLegitimateDataRights(item.Id).ToList());
    }

    /// <summary>
    /// True when no session exists, or when at least one legitimate right has SecuredData set,
    /// whoever that right belongs to.
    /// </summary>
    public static bool IsProtectedForAnyUser(this JalrotorContainerItem item, SessionId sessionId)
    {
      HandlerSession session = HandlerManager.GetSession(sessionId);
      return session == null || session.RightHandler.GetLegitimateDataRights(item.Id).ToList().Any(r => r.SecuredData);
    }

    /// <summary>
    /// Compares field by field with exact string equality, so null and empty text differ here. Both
    /// items must be non-null. Position is checked here but not in HistoryCompare.
    /// </summary>
    public static bool Compare(this JalrotorContainerItem item, JalrotorContainerItem itemToCompare)
    {
      if (item.Name != itemToCompare.Name)
        return false;
      if (item.Description != itemToCompare.Description)
        return false;
      if (item.Value != itemToCompare.Value)
        return false;
      DateTime? itemValueDate = item.ValueDate;
      DateTime? comparedValueDate = itemToCompare.ValueDate;
      // False when exactly one ValueDate is set, or both are set with different values, or when
      // ValueBool, ValueInt or ValueDecimal differ. Example: two items without dates and ValueInt
      // 3 against 4 return false here.
      if (((itemValueDate.HasValue == comparedValueDate.HasValue ? (itemValueDate.HasValue ? (itemValueDate.GetValueOrDefault() != comparedValueDate.GetValueOrDefault() ? 1 : 0) : 0) : 1) != 0 || !(item.ValueBool == itemToCompare.ValueBool) || item.ValueInt != itemToCompare.ValueInt ? 1 : (item.ValueDecimal != itemToCompare.ValueDecimal ? 1 : 0)) != 0)
        return false;
      if (item.Mandatory != itemToCompare.Mandatory)
        return false;
      if (item.Position != itemToCompare.Position)
        return false;
      if (item.MinLength != itemToCompare.MinLength)
        return false;
      if (item.MaxLength != itemToCompare.MaxLength)
        return false;
      if (item.AllowedChars != itemToCompare.AllowedChars)
        return false;
      if (item.Regex != itemToCompare.Regex)
        return false;
      if (item.ContainerId != itemToCompare.ContainerId)
        return false;
      if (item.ContainerItemType != itemToCompare.ContainerItemType)
        return false;
      if (item.SecretValueRequiredReason != itemToCompare.SecretValueRequiredReason)
        return false;
      if (item.AllowOnlyGeneratedPasswords != itemToCompare.AllowOnlyGeneratedPasswords)
        return false;
      Guid? itemPolicyId = item.PolicyId;
      Guid? comparedPolicyId = itemToCompare.PolicyId;
      // Two null PolicyIds count as equal. A set and an unset one, or two different Guids, do not.
      if (itemPolicyId.HasValue != comparedPolicyId.HasValue || itemPolicyId.HasValue && itemPolicyId.GetValueOrDefault() != comparedPolicyId.GetValueOrDefault())
        return false;
      if (item.ListItems != itemToCompare.ListItems)
        return false;
      if (item.CheckPolicy != itemToCompare.CheckPolicy)
        return false;
      return true;
    }

    /// <summary>
    /// Treats null and empty as the same text, so null against "" is equal. Any other pair must
    /// match exactly, and whitespace-only text is not treated as empty.
    /// </summary>
    private static bool AreEqualIgnoreNullOrWhitespace(string firstValue, string secondValue)
    {
      return string.IsNullOrEmpty(firstValue) && string.IsNullOrEmpty(secondValue) || firstValue == secondValue;
    }

    /// <summary>
    /// Makes the same checks as Compare but ignores Position. Name, Description, Value,
    /// AllowedChars and Regex go through AreEqualIgnoreNullOrWhitespace, so an item whose
    /// Description changed from null to "" still matches.
    /// </summary>
    public static bool HistoryCompare(this JalrotorContainerItem item, JalrotorContainerItem itemToCompare)
    {
      if (!AreEqualIgnoreNullOrWhitespace(item.Name, itemToCompare.Name))
        return false;
      if (!AreEqualIgnoreNullOrWhitespace(item.Description, itemToCompare.Description) || !AreEqualIgnoreNullOrWhitespace(item.Value, itemToCompare.Value))
        return false;
      DateTime? itemValueDate = item.ValueDate;
      DateTime? comparedValueDate = itemToCompare.ValueDate;
      if (((itemValueDate.HasValue == comparedValueDate.HasValue ? (itemValueDate.HasValue ? (itemValueDate.GetValueOrDefault() != comparedValueDate.GetValueOrDefault() ? 1 : 0) : 0) : 1) != 0 || !(item.ValueBool == itemToCompare.ValueBool) || item.ValueInt != itemToCompare.ValueInt ? 1 : (item.ValueDecimal != itemToCompare.ValueDecimal ? 1 : 0)) != 0 || item.Mandatory != itemToCompare.Mandatory || item.MinLength != itemToCompare.MinLength)
        return false;
      if (item.MaxLength != itemToCompare.MaxLength || !AreEqualIgnoreNullOrWhitespace(item.AllowedChars, itemToCompare.AllowedChars) || !AreEqualIgnoreNullOrWhitespace(item.Regex, itemToCompare.Regex) || item.ContainerId != itemToCompare.ContainerId || item.ContainerItemType != itemToCompare.ContainerItemType || item.SecretValueRequiredReason != itemToCompare.SecretValueRequiredReason || item.AllowOnlyGeneratedPasswords != itemToCompare.AllowOnlyGeneratedPasswords)
        return false;
      Guid? itemPolicyId = item.PolicyId;
      Guid? comparedPolicyId = itemToCompare.PolicyId;
      if (itemPolicyId.HasValue != comparedPolicyId.HasValue || itemPolicyId.HasValue && itemPolicyId.GetValueOrDefault() != comparedPolicyId.GetValueOrDefault() || item.ListItems != itemToCompare.ListItems || item.CheckPolicy != itemToCompare.CheckPolicy)
        return false;
      return true;
    }

    /// <summary>
    /// Builds a new item by assigning each listed property from the source. Collections and related
    /// objects such as DataRights, Container or LogbookEntries are assigned as they are, not
    /// rebuilt here.
    /// </summary>
    public static JalrotorContainerItem CopyContainerItem(this JalrotorContainerItem itemToCopy)
    {
      return new JalrotorContainerItem()
      {
        Id = itemToCopy.Id,
        Container = itemToCopy.Container,
        ContainerId = itemToCopy.ContainerId,
        BaseContainerItem = itemToCopy.BaseContainerItem,
        BaseContainerItemId = itemToCopy.BaseContainerItemId,
        AllowOnlyGeneratedPasswords = itemToCopy.AllowOnlyGeneratedPasswords,
        AllowedChars = itemToCopy.AllowedChars,
        ChangedOrganisationUnit = itemToCopy.ChangedOrganisationUnit,
        ChangedOrganisationUnitId = itemToCopy.ChangedOrganisationUnitId,
        ChildDataBindings = itemToCopy.ChildDataBindings,
        ContainerItemDescHighlightType = itemToCopy.ContainerItemDescHighlightType,
        ContainerItemType = itemToCopy.ContainerItemType,
        DataRights = itemToCopy.DataRights,
        DataStates = itemToCopy.DataStates,
        DataTags = itemToCopy.DataTags,
        Description = itemToCopy.Description,
        ExtensionData = itemToCopy.ExtensionData,
        HasTrigger = itemToCopy.HasTrigger,
        HasTriggerAlert = itemToCopy.HasTriggerAlert,
        IsFavorite = itemToCopy.IsFavorite,
        Mandatory = itemToCopy.Mandatory,
        MaxLength = itemToCopy.MaxLength,
        MinLength = itemToCopy.MinLength,
        Name = itemToCopy.Name,
        ParentDataBindings = itemToCopy.ParentDataBindings,
        Position = itemToCopy.Position,
        PublicKey = itemToCopy.PublicKey,
        Quality = itemToCopy.Quality,
        Regex = itemToCopy.Regex,
        SecretValueRequiredReason = itemToCopy.SecretValueRequiredReason,
        TimeStamp = itemToCopy.TimeStamp,
        ValidTimeStamp = itemToCopy.ValidTimeStamp,
        Value = itemToCopy.Value,
        ValueBool = itemToCopy.ValueBool,
        ValueDate = itemToCopy.ValueDate,
        ValueDecimal = itemToCopy.ValueDecimal,
        ValueHash = itemToCopy.ValueHash,
        ValueInt = itemToCopy.ValueInt,
        ListItems = itemToCopy.ListItems,
        PolicyId = itemToCopy.PolicyId,
        Policy = itemToCopy.Policy,
        ValueDateUtc = itemToCopy.ValueDateUtc,
        ValidTimeStampUtc = itemToCopy.ValidTimeStampUtc,
        TimeStampUtc = itemToCopy.TimeStampUtc,
        LogbookEntries = itemToCopy.LogbookEntries,
        NoPermission = itemToCopy.NoPermission,
        CheckPolicy = itemToCopy.CheckPolicy,
        HideInUi = itemToCopy.HideInUi
      };
    }

    /// <summary>
    /// A discovered value is kept as text already; a missing one gives an empty string.
    /// </summary>
    public static string GetValueAsString(this JalrotorDiscoveredContainerItem item) => item?.SerializedValue ?? string.Empty;

    /// <summary>
    /// Renders the item's value as text according to its type. Password, password memo and OTP
    /// values come only from the optional getPasswordValue callback; without it, the result is an
    /// empty string.
    /// </summary>
    public static string GetValueAsString(
      this JalrotorContainerItem item,
      Func<string> getPasswordValue = null)
    {
      // An item with an empty Name gives an empty string for every type, headers included.
      if (string.IsNullOrEmpty(item?.Name))
        return string.Empty;
      switch (item.ContainerItemType)
      {
        case JalrotorContainerItemType.ContainerItemCheck:
          bool? valueBool = item.ValueBool;
          return !valueBool.HasValue ? string.Empty : Convert.ToString(valueBool);
        case JalrotorContainerItemType.ContainerItemDate:
          DateTime? valueDate = item.ValueDate;
          // ToShortDateString follows the current culture, so the text depends on the machine's
          // date format.
          return !valueDate.HasValue ? string.Empty : Convert.ToString(item.ValueDate.Value.ToShortDateString());
        case JalrotorContainerItemType.ContainerItemDecimal:
          Decimal? valueDecimal = item.ValueDecimal;
          return !valueDecimal.HasValue ? string.Empty : Convert.ToString(valueDecimal);
        // Header items show their Name instead of a value.
        case JalrotorContainerItemType.ContainerItemHeader:
          return Convert.ToString(item.Name);
        case JalrotorContainerItemType.ContainerItemInt:
          int? valueInt = item.ValueInt;
          return !valueInt.HasValue ? string.Empty : Convert.ToString(valueInt);
        case JalrotorContainerItemType.ContainerItemPassword:
        case JalrotorContainerItemType.ContainerItemPasswordMemo:
        case JalrotorContainerItemType.ContainerItemOtp:
          return getPasswordValue == null ? string.Empty : getPasswordValue();
        // Memo returns Value unchanged, so a null Value stays null. The default branch, by
        // contrast, turns null into an empty string.
        case JalrotorContainerItemType.ContainerItemMemo:
          return item.Value;
        default:
          return item.Value == null ? string.Empty : item.Value;
      }
    }

    /// <summary>
    /// Parses text into the typed field that matches the item's type. A null item or a null value
    /// leaves the item unchanged. Text that fails to parse turns a date, decimal or int item into a
    /// text item holding the raw text.
    /// </summary>
    public static void SetValueAsString(this JalrotorContainerItem item, string value)
    {
      if (item == null || value == null)
        return;
      try
      {
        switch (item.ContainerItemType)
        {
          case JalrotorContainerItemType.ContainerItemCheck:
            // True only for "1", or for "true" or "wahr" in any letter case. Any other text,
            // including empty text, stores false.
            item.ValueBool = value == "1" || value.ToLower() == "wahr" || value.ToLower() == "true";
            break;
          case JalrotorContainerItemType.ContainerItemDate:
            // Blank text clears both the typed value and Value instead of switching the type.
            if (string.IsNullOrWhiteSpace(value))
            {
              item.ValueDate = null;
              item.Value = null;
              break;
            }
            DateTime dateResult;
            // DateTime.TryParse uses the current culture. On success Value is cleared, so only
            // ValueDate holds the date.
            if (DateTime.TryParse(value, out dateResult))
            {
              item.ValueDate = dateResult;
              item.Value = null;
            }
            else
            {
              // Switching the type keeps the text. Example: a date item given "soon" becomes a
              // text item with Value "soon".
              item.ContainerItemType = JalrotorContainerItemType.ContainerItemText;
              item.Value = value;
            }
            break;
          case JalrotorContainerItemType.ContainerItemDecimal:
            Decimal decimalResult;
            if (string.IsNullOrWhiteSpace(value))
            {
              item.ValueDecimal = null;
              item.Value = null;
              break;
            }
            if (Decimal.TryParse(value, out decimalResult))
            {
              item.ValueDecimal = decimalResult;
              item.Value = null;
              break;
            }
            item.ContainerItemType = JalrotorContainerItemType.ContainerItemText;
            item.Value = value;
            break;
          case JalrotorContainerItemType.ContainerItemInt:
            if (string.IsNullOrWhiteSpace(value))
            {
              item.ValueInt = null;
              item.Value = null;
              break;
            }
            int intResult;
            // Example: "42" sets ValueInt to 42. "12a" fails int.TryParse, so the item becomes a
            // text item with Value "12a" and ValueInt keeps its old value.
            if (int.TryParse(value, out intResult))
            {
              item.ValueInt = intResult;
              item.Value = null;
              break;
            }
            item.Value = value;
            item.ContainerItemType = JalrotorContainerItemType.ContainerItemText;
            break;
          case JalrotorContainerItemType.ContainerItemHeader:
            // For headers the text replaces the Name, which is also what GetValueAsString returns
            // for headers.
            item.Name = value;
            break;
          default:
            item.Value = value;
            break;
        }
      }
      catch (Exception ex)
      {
        // Exceptions from parsing or from the setters are written to the trace as a warning and
        // swallowed, so the caller gets no sign of failure.
        PsrTrace.ReportMessage(null, "Exception on setting item value as string '" + item.Name + "' => '" + value + "'", ex, PsrTraceCategories.Data, EscalationLevels.WarningMessage);
      }
    }

    /// <summary>
    /// Returns null for a null item or sessionId. Otherwise it asks the session's RightHandler for
    /// the item's right for that legitimate and those rights.
    /// </summary>
    public static JalrotorDataRight GetLegitimateDataRight(
      this JalrotorContainerItem item,
      SessionId sessionId,
      Guid legitimateId,
      Rights rights)
    {
      return item == null || sessionId == null ? null : HandlerManager.GetSession(sessionId).RightHandler.GetLegitimateDataRight(item.Id, legitimateId, rights);
    }

    public static bool IsPasswordItem(this JalrotorContainerItem item) =>
      item.ContainerItemType == JalrotorContainerItemType.ContainerItemPassword || item.ContainerItemType == JalrotorContainerItemType.ContainerItemPasswordMemo;

    public static bool IsOtpItem(this JalrotorContainerItem item) => item.ContainerItemType == JalrotorContainerItemType.ContainerItemOtp;

    /// <summary>
    /// Password, password memo and OTP items hold their value encrypted.
    /// </summary>
    public static bool IsEncrypted(this JalrotorContainerItem item) => item.IsPasswordItem() || item.IsOtpItem();

    /// <summary>
    /// True for password items that have at least one legitimate right carrying a SealId, whoever
    /// holds that right. OTP items and unknown sessions give false.
    /// </summary>
    public static bool IsSealed(this JalrotorContainerItem item, SessionId sessionId)
    {
      if (item == null || !item.IsPasswordItem())
        return false;
      IEnumerable<JalrotorDataRight> legitimateDataRights = HandlerManager.GetSession(sessionId)?.RightHandler.GetLegitimateDataRights(item.Id);
      return legitimateDataRights != null && legitimateDataRights.Any(dr => dr.SealId.HasValue);
    }

    /// <summary>
    /// Works like IsSealed but counts only sealed rights granted to the current user directly or to
    /// one of that user's roles.
    /// </summary>
    public static bool IsSealedForCurrentUser(this JalrotorContainerItem item, SessionId sessionId)
    {
      if (item == null || !item.IsPasswordItem())
        return false;
      IEnumerable<JalrotorDataRight> legitimateDataRights = HandlerManager.GetSession(sessionId)?.RightHandler.GetLegitimateDataRights(item.Id);
      IEnumerable<Guid> userRoleIds = HandlerManager.GetSession(sessionId)?.RoleHandler.GetCurrendUserRoles().Select(r => r.Id);
      return legitimateDataRights != null && legitimateDataRights.Any(dr => (dr.LegitimateId == CurrentSession.User.Id || userRoleIds != null && userRoleIds.Contains(dr.LegitimateId)) && dr.SealId.HasValue);
    }

    /// <summary>
    /// Requires a sealed password item whose rights share a single seal (see GetSealId) and whose
    /// seal can be loaded; otherwise the result is false.
    /// </summary>
    public static bool IsSealedAndSealNotBrokenForCurrentUser(
      this JalrotorContainerItem item,
      SessionId sessionId)
    {
      if (item == null || !item.IsPasswordItem() || !item.IsSealed(sessionId))
        return false;
      Guid? sealId = item.GetSealId(sessionId);
      if (!sealId.HasValue)
        return false;
      JalrotorSeal seal = SealUtils.GetSeal(sessionId, sealId.Value);
      if (seal == null)
        return false;
      // Only SealOpenTypeNone and SealBrokenByUser return false. Every other open type returns
      // true.
      switch (seal.GetSealOpenType(sessionId, item.Id, CurrentSession.User.Id, true))
      {
        case SealOpenType.SealOpenTypeNone:
        case SealOpenType.SealBrokenByUser:
          return false;
        default:
          return true;
      }
    }

    /// <summary>
    /// Returns the seal id shared by all sealed legitimate rights, skipping rights without a seal.
    /// It returns null for non-password items, items with no sealed rights, or items whose rights
    /// use different seals. Example: seals A, none, A give A; seals A then B give null.
    /// </summary>
    public static Guid? GetSealId(this JalrotorContainerItem item, SessionId sessionId)
    {
      if (item == null || !item.IsPasswordItem())
        return null;
      Guid? commonSealId = null;
      foreach (JalrotorDataRight legitimateDataRight in HandlerManager.GetSession(sessionId).RightHandler.GetLegitimateDataRights(item.Id))
      {
        // The first sealed right sets the common id and skips the comparison for itself.
        if (!commonSealId.HasValue)
        {
          Guid? sealId = legitimateDataRight.SealId;
          if (sealId.HasValue)
          {
            commonSealId = legitimateDataRight.SealId;
            continue;
          }
        }
        Guid? rightSealId = legitimateDataRight.SealId;
        if (rightSealId.HasValue)
        {
          if ((commonSealId.HasValue != rightSealId.HasValue ? 1 : (commonSealId.HasValue ? (commonSealId.GetValueOrDefault() != rightSealId.GetValueOrDefault() ? 1 : 0) : 0)) != 0)
          {
            return null;
          }
        }
      }
      return commonSealId;
    }
  }
}
