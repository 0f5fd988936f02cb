/*
 * Extension methods on OmContainerItem for type checks, field comparison, copying, string
 * conversion of typed values, decryption of secret values and right lookups through the session.
 * The session-based methods resolve the session with HandlerManager and delegate to its right and
 * container handlers. GetValueAsString and SetValueAsString pick the value field by
 * ContainerItemType: check, date, decimal and int items use their own nullable fields, while the
 * other types use the Value string. Compare is the item-level check that HasChanged uses to tell
 * Unchanged from Modified.
 */
using TorsaRo;
using JalrotorStringLib;
using TelneNia.Handler;
using PelreTec.Structure;
using System;
using System.Linq;

namespace TelneNia.Extensions
{
    public static class ContainerItemExtensions
    {
        /// <summary>
        /// Returns the plain text of an encrypted item (OTP, password or password memo). A
        /// non-encrypted item, a missing session, an item without legitimate data rights or one
        /// without a stored secret value all yield null. The method throws only when no right key
        /// can be obtained from the current user's key.
        /// </summary>
        public static string Decrypt(this OmContainerItem item, OmSessionId sessionId, string reason = "")
        {
            if (item == null || !item.IsEncrypted())
                return null;

            var session = HandlerManager.GetSession(sessionId);
            if (session == null)
                return null;

            // Rights are checked before the secret value is requested, so an item the user holds
            // no right on never triggers that request.
            var rights = session.RightHandler.GetLegitimateDataRights(item.Id).ToList();

            if (rights.Count <= 0)
                return null;

            // The current user's key unlocks one of the data rights, which gives the key that the
            // value was encrypted with.
            var key = session.CurrentUserKey?.DecryptDataRight(rights);
            if (key == null)
                throw new JalrotorExceptionLib.JalrotorExceptionRight("No right key");

            // The reason is sent along with the request for the secret value; it is empty by
            // default.
            var valueItem = session.ContainerHandler.GetContainerItemWithSecretValue(item.Id, reason);
            // Without a value there is nothing to decrypt. Otherwise the stored value is Base64
            // text that is decoded to bytes, decrypted with the right key and turned back into a
            // string.
            if (valueItem?.Value == null)
                return null;

            //Chiffre auflösen
            return JalrotorStringFunc.GetText(TorsaRo.JalrotorEncryption.DecryptWithPrivateKey(key, Convert.FromBase64String(valueItem.Value)));
        }

        /// <summary>
        /// Return if the item is a password item
        /// </summary>
        /// <param name="item">item for the check</param>
        /// <returns>true if the item is a password item</returns>
        public static bool IsPasswordItem(this OmContainerItem item)
        {
            // Covers password and password memo items; unlike IsEncrypted, it excludes OTP items.
            return item.CompareType(OmContainerItem.OmContainerItemType.ContainerItemPassword, OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo);
        }

        /// <summary>
        /// Returns if the item is encrypted
        /// </summary>
        /// <param name="item">item for the check</param>
        /// <returns>true if the item is an encrypted item</returns>
        public static bool IsEncrypted(this OmContainerItem item)
        {
            // OTP items count as encrypted along with both password types, so Decrypt accepts all
            // three.
            return item.CompareType(OmContainerItem.OmContainerItemType.ContainerItemOtp, OmContainerItem.OmContainerItemType.ContainerItemPassword, OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo);
        }

        /// <summary>
        /// Returns if the item has one of the given types
        /// </summary>
        /// <param name="item"></param>
        /// <param name="types"></param>
        /// <returns></returns>
        public static bool CompareType(this OmContainerItem item, params OmContainerItem.OmContainerItemType[] types)
        {
            // True if any listed type matches. With no types passed, the result is false.
            return types.Any(type => type == item.ContainerItemType);
        }

        /// <summary>
        /// Compares the item's definition and value fields one by one and stops at the first
        /// difference. Members such as Id, time stamps, data rights, data tags, IsFavorite and the
        /// offline flags are not compared, so a change limited to them leaves HasChanged reporting
        /// the item as Unchanged. Neither argument may be null.
        /// </summary>
        public static bool Compare(this OmContainerItem item, OmContainerItem itemToCompare)
        {
            if (item.Name != itemToCompare.Name)
                return false;
            if (item.Description != itemToCompare.Description)
                return false;
            if (item.Value != itemToCompare.Value)
                return false;
            // Nullable values compare equal when both are null; a null against a set value counts
            // as a difference.
            if (item.ValueDate != itemToCompare.ValueDate)
                return false;
            if (item.ValueBool != itemToCompare.ValueBool)
                return false;
            if (item.ValueInt != itemToCompare.ValueInt)
                return false;
            if (item.ValueDecimal != itemToCompare.ValueDecimal)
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
            if(item.PolicyId != itemToCompare.PolicyId)
                return false;
            // ListItems is compared with !=, which is reference equality unless its type overloads
            // the operator.
            if (item.ListItems != itemToCompare.ListItems)
                return false;
            if (item.CheckPolicy != itemToCompare.CheckPolicy)
                return false;
            return true;
        }

        /// <summary>
        /// Builds a new item of the same type and copies its members one by one. EntityState is not
        /// among them, so the copy has whatever state the constructor gives it. Object members such
        /// as DataRights, DataTags, ListItems and Policy are assigned from the source rather than
        /// rebuilt.
        /// </summary>
        public static OmContainerItem CopyContainerItem(this OmContainerItem itemToCopy)
        {
            var item = new OmContainerItem(itemToCopy.ContainerItemType)
            {
                Id = itemToCopy.Id,
                ContainerId = itemToCopy.ContainerId,
                BaseContainerItemId = itemToCopy.BaseContainerItemId,
                AllowOnlyGeneratedPasswords = itemToCopy.AllowOnlyGeneratedPasswords,
                AllowedChars = itemToCopy.AllowedChars,
                ChangedOrganisationUnitId = itemToCopy.ChangedOrganisationUnitId,
                DataRights = itemToCopy.DataRights,
                DataTags = itemToCopy.DataTags,
                Description = itemToCopy.Description,
                IsFavorite = itemToCopy.IsFavorite,
                Mandatory = itemToCopy.Mandatory,
                MaxLength = itemToCopy.MaxLength,
                MinLength = itemToCopy.MinLength,
                Name = itemToCopy.Name,
                NoPermission = itemToCopy.NoPermission,
                Position = itemToCopy.Position,
                Quality = itemToCopy.Quality,
                Regex = itemToCopy.Regex,
                SecretValueRequiredReason = itemToCopy.SecretValueRequiredReason,
                TimeStamp = itemToCopy.TimeStamp,
                ValidTimeStamp = itemToCopy.ValidTimeStamp,
                Value = itemToCopy.Value,
                ValueBool = itemToCopy.ValueBool,
                ValueDate = itemToCopy.ValueDate,
                ValueDecimal = itemToCopy.ValueDecimal,
                ValueInt = itemToCopy.ValueInt,
                ListItems = itemToCopy.ListItems,
                PolicyId = itemToCopy.PolicyId,
                Policy = itemToCopy.Policy,
                DeletedInOfflineMode = itemToCopy.DeletedInOfflineMode,
                LastOfflineChangeTime = itemToCopy.LastOfflineChangeTime,
                CheckPolicy = itemToCopy.CheckPolicy,
                PublicKey = itemToCopy.PublicKey
            };

            return item;
        }
  
        public static string GetValueAsString(this OmContainerItem item)
        {
            // An item without a name yields an empty string, whatever its value.
            if (String.IsNullOrEmpty(item?.Name))
                return String.Empty;

            switch (item.ContainerItemType)
            {
                // Typed values go through Convert.ToString, so a ValueBool of true gives "True"
                // and a ValueInt of 42 gives "42". A missing typed value yields an empty string
                // rather than null.
                case OmContainerItem.OmContainerItemType.ContainerItemCheck:
                    if (!item.ValueBool.HasValue)
                        return String.Empty;
                    return Convert.ToString(item.ValueBool);
                // Dates and decimals are formatted by Convert.ToString using the current culture.
                case OmContainerItem.OmContainerItemType.ContainerItemDate:
                    if (!item.ValueDate.HasValue)
                        return String.Empty;
                    return Convert.ToString(item.ValueDate);
                case OmContainerItem.OmContainerItemType.ContainerItemDecimal:
                    if (!item.ValueDecimal.HasValue)
                        return String.Empty;
                    return Convert.ToString(item.ValueDecimal);
                case OmContainerItem.OmContainerItemType.ContainerItemUrl:
                    return Convert.ToString(item.Name);
                case OmContainerItem.OmContainerItemType.ContainerItemInt:
                    if (!item.ValueInt.HasValue)
                        return String.Empty;
                    return Convert.ToString(item.ValueInt);
                // All other types, text and password items included, return the raw Value string,
                // or an empty string when it is null.
                default:
                    if (item.Value == null)
                        return String.Empty;
                    return item.Value;
            }
        }

        /// <summary>
        /// Parses value according to ContainerItemType and stores it in the matching field. A null
        /// or empty string is ignored and leaves the current value in place.
        /// </summary>
        public static void SetValueAsString(this OmContainerItem item, string value)
        {
            if (item == null || String.IsNullOrEmpty(value))
                return;

            try
            {
                switch (item.ContainerItemType)
                {
                    case OmContainerItem.OmContainerItemType.ContainerItemCheck:
                        // Convert.ToBoolean accepts "True" or "false" in any letter case. A string
                        // such as "1" throws FormatException and ends in the catch below.
                        item.ValueBool = Convert.ToBoolean(value);
                        break;
                    case OmContainerItem.OmContainerItemType.ContainerItemDate:
                        item.ValueDate = Convert.ToDateTime(value);
                        break;
                    case OmContainerItem.OmContainerItemType.ContainerItemDecimal:
                        item.ValueDecimal = Convert.ToDecimal(value);
                        break;
                    case OmContainerItem.OmContainerItemType.ContainerItemInt:
                        // Convert.ToInt32 rejects "12.5" and values outside the Int32 range. The
                        // field is assigned only after a successful parse, so the old value stays.
                        item.ValueInt = Convert.ToInt32(value);
                        break;
                    default:
                        item.Value = value;
                        break;
                }
            }
            catch (Exception)
            {
                // Conversion failures are only logged as a debug entry; the caller gets no error
                // and the item keeps its previous value.
                BridaTix.Helpers.DebugHelper.AddDebugEntry($"Exception on setting item value as string {item.Name}, {value}", 
                    PrisaRio.PsrTraceCategories.Data, false);
            }
            
        }

        /// <summary>
        /// Gibt ein legitimiertes DataRights Item für die ContainerItem zurück mit den angegeben OmRight.
        /// Es werden nur die Daten zurückgegeben in dts der angegbene OmRights enthalten sind in 
        /// der Variable rights
        /// </summary>
        /// <param name="item">ContainerItem</param>
        /// <param name="sessionId">Session ID</param>
        /// <param name="legitimateId">OrganisationUnit-ID</param>
        /// <param name="rights">OmRights</param>
        /// <returns></returns>
        public static OmDataRight GetLegitimateDataRight(this OmContainerItem item, OmSessionId sessionId, Guid legitimateId, OmRights rights)
        {
            // Returns null for a null item or session id; otherwise the lookup is handed to the
            // session's right handler.
            if (item == null || sessionId == null)
                return null;

            var session = HandlerManager.GetSession(sessionId);
            return session.RightHandler.GetLegitimateDataRight(item.Id, legitimateId, rights);
        }

        /// <summary>
        /// Gibt zurück ob ein Container mit einem Schutzrecht belegt ist.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public static bool IsProtected(this OmContainerItem item, OmSessionId sessionId)
        {
            // Without a session, the item is treated as protected and the method returns true.
            // Otherwise the item's legitimate data rights are collected and the right handler
            // decides whether they are secured.
            var session = HandlerManager.GetSession(sessionId);

            if (session == null)
                return true;

            var datarights = session.RightHandler.GetLegitimateDataRights(item.Id).ToList();
            return session.RightHandler.AreSecuredDataRights(datarights);
        }
    }
}
