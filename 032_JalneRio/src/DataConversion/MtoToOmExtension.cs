/*
 * Builds Om model objects from Jalrotor source objects through overloads of the extension method
 * Convert, one per source type, each creating a new result. The class holds no state. Entity-like
 * results get their shared fields, including converted data tags, from SetOmDataEntityProperties,
 * and containers also get theirs from SetContainerBaseProperties. Two overloads only dispatch to
 * the others: one picks the overload from a caller-supplied entity type, and the organisation-unit
 * one picks it from the runtime type. Enums are mapped either by member name through Enum.Parse or
 * by numeric cast.
 */
using AlleRo;
using PelreTec.Structure;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

// 021 PsrSsoClient (and the tests) use the internal converters.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PSRClientAgent")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Security.Tests")]

namespace JalneRio.DataConversion {
    internal static class MtoToOmExtension
    {
        /// <summary>
        /// Maps ContainerType by member name, so the two enums may number their members
        /// differently. A name that OmContainerType lacks makes Enum.Parse throw ArgumentException.
        /// </summary>
        private static void SetContainerBaseProperties(JalrotorContainer src, OmContainerBase dst)
        {
            dst.Name = src.Name;
            dst.Description = src.Description;
            dst.ContainerType = (OmContainerBase.OmContainerType)Enum.Parse(typeof(OmContainerBase.OmContainerType), src.ContainerType.ToString());
        }
        
        /// <summary>
        /// Copies the fields every OmDataEntity carries. Each overload that calls it does so right
        /// after creating its result, before setting type-specific fields.
        /// </summary>
        private static void SetOmDataEntityProperties(JalrotorData src, OmDataEntity dst)
        {
            dst.Id = src.Id;

            dst.TimeStamp = src.TimeStamp;
            dst.ValidTimeStamp = src.ValidTimeStamp;

            dst.ChangedOrganisationUnitId = src.ChangedOrganisationUnitId;
            dst.IsFavorite = src.IsFavorite;
            dst.HasTrigger = src.HasTrigger;
            dst.HasTriggerAlert = src.HasTriggerAlert;

            // The new list is assigned before the null check, so a source with null DataTags still
            // yields an empty, non-null list.
            dst.DataTags = new List<OmDataTag>();
            dst.PublicKey = src.PublicKey;
            if (src.DataTags != null)
            {
                // Each tag goes through the JalrotorDataTag overload; a null element in the source list
                // would throw there.
                dst.DataTags.AddRange(src.DataTags.Select(t => t.Convert()));
            }
        }

        /// <summary>
        /// Dispatches on the caller-supplied type, not on the runtime type of src. If src is not of
        /// the type the case expects, the as cast yields null. The chosen overload then reads src
        /// members and throws NullReferenceException. Any type without a case throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static OmDataEntity Convert(this JalrotorData src, JalrotorEntityObjectType type)
        {
            switch (type)
            {
                case JalrotorEntityObjectType.EntityObjectTypePassword:
                case JalrotorEntityObjectType.EntityObjectTypeFormular:
                case JalrotorEntityObjectType.EntityObjectTypeDocument:
                    // Password, formular and document all become an OmContainer. The kind travels
                    // only in the container's own ContainerType, copied by
                    // SetContainerBaseProperties.
                    return (src as JalrotorContainer).Convert();
                case JalrotorEntityObjectType.EntityObjectTypeRole:
                    return (src as JalrotorRole).Convert();
                case JalrotorEntityObjectType.EntityObjectTypeUser:
                    return (src as JalrotorOrganisationUnitUser).Convert();
                case JalrotorEntityObjectType.EntityObjectTypeGroup:
                    return (src as JalrotorOrganisationUnitGroup).Convert();
                case JalrotorEntityObjectType.EntityObjectTypeContainerItem:
                    return (src as JalrotorContainerItem).Convert();
                case JalrotorEntityObjectType.EntityObjectTypeApplication:
                    return (src as JalrotorApplication).Convert();
                case JalrotorEntityObjectType.EntityObjectTypeTag:
                    return (src as JalrotorTag).Convert();
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        /// <summary>
        /// Copies the shared entity fields, then name, description, type and settings.
        /// ApplicationSettings is assigned by reference as it stands.
        /// </summary>
        public static OmApplication Convert(this JalrotorApplication src)
        {
            var result = new OmApplication();
            SetOmDataEntityProperties(src, result);

            result.Name = src.Name;
            result.Description = src.Description;
            // Mapped by value: both enums list the application types in the same order.
            result.ApplicationType = (OmApplication.OmApplicationType)src.ApplicationType;
            result.ApplicationSettings = src.ApplicationSettings;
            return result;
        }

        /// <summary>
        /// Combines the shared entity fields, the container base fields and the container's own
        /// item and document fields.
        /// </summary>
        public static OmContainer Convert(this JalrotorContainer src)
        {
            var result = new OmContainer();
            SetOmDataEntityProperties(src, result);

            SetContainerBaseProperties(src, result);

            result.BaseContainerId = src.BaseContainerId;
            // Unlike DataTags, a null Items list stays null here. A non-null list is converted
            // element by element with the container-item overload.
            result.Items = src.Items?.Select(i => i.Convert()).ToList();
            result.ContainerInfoConfig = src.ContainerInfoConfig;
            result.ContainerQuality = src.ContainerQuality;

            result.DocumentDataId = src.DocumentDataId;
            result.DocumentPath = src.DocumentPath;
            result.DocumentType = src.DocumentType;
            result.DocumentSize = src.DocumentSize;
            result.DocumentMeta = src.DocumentMeta;
            result.DocumentParams = src.DocumentParams;
            result.DocumentCacheDeleteTime = src.DocumentCacheDeleteTime;

            return result;
        }

        /// <summary>
        /// The item type is parsed by name and passed to the constructor, so an unknown type name
        /// throws before any field is copied. The highlight type is mapped by name as well.
        /// </summary>
        public static OmContainerItem Convert(this JalrotorContainerItem src)
        {
            var result = new OmContainerItem((OmContainerItem.OmContainerItemType)Enum.Parse(typeof(OmContainerItem.OmContainerItemType), src.ContainerItemType.ToString()));

            SetOmDataEntityProperties(src, result);

            result.Name = src.Name;
            result.Description = src.Description;
            result.ContainerItemDescHighlightType = (OmContainerItem.OmContainerItemDescHighlight)Enum.Parse(typeof(OmContainerItem.OmContainerItemDescHighlight), src.ContainerItemDescHighlightType.ToString());
            result.ValueDate = src.ValueDate;
            result.ValueBool = src.ValueBool;
            result.ValueInt = src.ValueInt;
            result.ValueDecimal = src.ValueDecimal;
            result.Mandatory = src.Mandatory;
            result.Position = src.Position;
            result.MinLength = src.MinLength;
            result.MaxLength = src.MaxLength;
            result.AllowedChars = src.AllowedChars;
            result.Regex = src.Regex;
            result.Quality = src.Quality;
            result.AllowOnlyGeneratedPasswords = src.AllowOnlyGeneratedPasswords;
            result.SecretValueRequiredReason = src.SecretValueRequiredReason;
            result.PolicyId = src.PolicyId;
            result.ContainerId = src.ContainerId;
            result.BaseContainerItemId = src.BaseContainerItemId;
            result.ListItems = src.ListItems;
            // Memo and URL items put their value in ValueMemo, and any other type leaves it null.
            // For example, a URL item with value "x" gets ValueMemo "x" and Value "x".
            result.ValueMemo = (src.ContainerItemType == JalrotorContainerItemType.ContainerItemMemo || src.ContainerItemType == JalrotorContainerItemType.ContainerItemUrl) ? src.Value : null;
            // Only memo items drop Value. A memo item with value "x" ends with ValueMemo "x" and
            // Value null, and a non-memo, non-URL item keeps only Value.
            result.Value = (src.ContainerItemType != JalrotorContainerItemType.ContainerItemMemo) ? src.Value : null;
            result.NoPermission = src.NoPermission;
            result.CheckPolicy = src.CheckPolicy;

            result.OldVersionFieldName = src.OldVersionFieldName;

            return result;
        }

        /// <summary>
        /// The OmDataBinding constructor takes its arguments in this order: child id and type, then
        /// parent id and type.
        /// </summary>
        public static OmDataBinding Convert(this JalrotorDataBinding src)
        {
            return new OmDataBinding(src.DataId, src.DataType, src.ParentDataId, src.ParentDataType);
        }

        /// <summary>
        /// Rights is mapped by member name through Enum.Parse, so a name that OmRights lacks throws
        /// ArgumentException. All other fields are copied directly.
        /// </summary>
        public static OmDataRight Convert(this JalrotorDataRight src)
        {
            return new OmDataRight
            {
                LegitimateId = src.LegitimateId,
                DataId = src.DataId,
                LegitimatePublicKey = src.LegitimatePublicKey,
                Rights = (OmRights) Enum.Parse(typeof (OmRights), src.Rights.ToString()),
                RightKey = src.RightKey,
                OwnerRight = src.OwnerRight,
                ValidFrom = src.ValidFrom,
                ValidTo = src.ValidTo,
                SecuredData = src.SecuredData,
                HasRightKey = src.HasRightKey
            };
        }

        /// <summary>
        /// A data tag carries only ids, so SetOmDataEntityProperties is not used. It copies the
        /// tag's own Id, the tagged data's id, the tag id and the organisation unit id.
        /// </summary>
        public static OmDataTag Convert(this JalrotorDataTag src)
        {
            var result = new OmDataTag();

            result.Id = src.Id;

            result.DataId = src.DataId;
            result.TagId = src.TagId;
            result.OrganisationUnitId = src.OrganisationUnitId;

            return result;
        }

        /// <summary>
        /// The source's DocumentData becomes Data on the result, alongside the Id.
        /// </summary>
        public static OmDocumentData Convert(this JalrotorDocumentData src)
        {
            var result = new OmDocumentData();

            result.Id = src.Id;
            result.Data = src.DocumentData;

            return result;
        }

        /// <summary>
        /// Picks the overload by runtime type, testing user before group. Any other subtype throws
        /// NotImplementedException naming its full type. A null src matches neither pattern and
        /// fails on src.GetType() in the default branch.
        /// </summary>
        public static OmOrganisationUnit Convert(this JalrotorOrganisationUnit src)
        {
            switch (src)
            {
                case JalrotorOrganisationUnitUser user:
                    return user.Convert();
                case JalrotorOrganisationUnitGroup group:
                    return group.Convert();
                default:
                    throw new NotImplementedException("OU-Type not implemented: " + src.GetType().FullName);
            }
        }

        /// <summary>
        /// Copies the shared entity fields, then the user's personal, contact, address and login
        /// data one to one.
        /// </summary>
        public static OmOrganisationUnitUser Convert(this JalrotorOrganisationUnitUser src)
        {
            var result = new OmOrganisationUnitUser();
            SetOmDataEntityProperties(src, result);
            result.Description = src.Description;
            result.Color = src.Color;

            result.FirstName = src.FirstName;
            result.LastName = src.LastName;
            result.UserName = src.UserName;
            result.Initials = src.Initials;
            result.Language = src.Language;

            result.Office = src.Office;
            result.Phone = src.Phone;
            result.Mobilephone = src.Mobilephone;
            result.Mail = src.Mail;

            result.ZipCode = src.ZipCode;
            result.Street = src.Street;
            result.Place = src.Place;
            result.Province = src.Province;
            result.Country = src.Country;

            result.LastLogin = src.LastLogin;
            result.HasToChangePasswordOnNextLogin = src.HasToChangePasswordOnNextLogin;
            result.LastPasswordChange = src.LastPasswordChange;

            return result;
        }

        /// <summary>
        /// Only description, color and group name are added to the shared entity fields.
        /// </summary>
        public static OmOrganisationUnitGroup Convert(this JalrotorOrganisationUnitGroup src)
        {
            var result = new OmOrganisationUnitGroup();

            SetOmDataEntityProperties(src, result);
            result.Description = src.Description;
            result.Color = src.Color;

            result.GroupName = src.GroupName;

            return result;
        }

        /// <summary>
        /// A policy is not built through SetOmDataEntityProperties. Of the entity fields, only Id
        /// is copied, followed by the password rule fields one to one.
        /// </summary>
        public static OmPolicy Convert(this JalrotorPolicy src)
        {
            var result = new OmPolicy();

            result.Id = src.Id;
            result.Name = src.Name;
            result.PasswordLenght = src.PasswordLenght;
            result.UpperCase = src.UpperCase;
            result.LowerCase = src.LowerCase;
            result.Numbers = src.Numbers;
            result.SpecialChars = src.SpecialChars;
            result.Space = src.Space;
            result.SimilarChars = src.SimilarChars;
            result.NotAllowedChars = src.NotAllowedChars;
            result.SpecialCharList = src.SpecialCharList;
            result.NotAllowedPasswords = src.NotAllowedPasswords;
            result.NotAllowedPasswordCount = src.NotAllowedPasswordCount;
            result.NotAllowedPasswordUsername = src.NotAllowedPasswordUsername;
            result.Description = src.Description;
            result.RequiredCategories = src.RequiredCategories;
            result.MinimumPasswordQuality = src.MinimumPasswordQuality;

            return result;
        }

        /// <summary>
        /// The source field RoleDescription is written to the result's Description.
        /// </summary>
        public static OmRole Convert(this JalrotorRole src)
        {
            var result = new OmRole();
            SetOmDataEntityProperties(src, result);

            result.RoleName = src.RoleName;
            result.Description = src.RoleDescription;

            return result;
        }

        /// <summary>
        /// Besides the shared entity fields, copies display data and the filter usage count and
        /// last usage.
        /// </summary>
        public static OmTag Convert(this JalrotorTag src)
        {
            var result = new OmTag();
            SetOmDataEntityProperties(src, result);

            result.Name = src.Name;
            result.Description = src.Description;
            result.Color = src.Color;
            result.SystemTag = src.SystemTag;

            result.FilterUsageCount = src.FilterUsageCount;
            result.LastFilterUsage = src.LastFilterUsage;

            return result;
        }
    }
}
