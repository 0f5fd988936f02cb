/*
 * Builds Jalrotor service objects from the Om model: applications, containers and their items,
 * roles, users, groups, tags, data bindings, rights, document data and password policies. Results
 * that are JalrotorData first pass through SetJalrotorDataProperties for the common fields, then
 * get their own fields; containers also pass through SetContainerBaseProperties. Two dispatchers
 * pick an overload at run time: Convert(OmDataEntity, type) uses an explicit object-type value,
 * and Convert(OmOrganisationUnit) uses the runtime type. SyncJalrotorDataProperties updates an
 * existing destination in place instead of creating one. Most enums are mapped by member name
 * through Enum.Parse; the application type is the exception, mapped by a numeric cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlleRo;
using PelreTec.Structure;
using QuaveVia.PsrService;

namespace JalneRio.Extensions
{
    static class OmToJalrotorExtension
    {
        /// <summary>
        /// The container type is matched by member name. A named source value with no
        /// JalrotorContainerType member of the same name makes Enum.Parse throw ArgumentException.
        /// </summary>
        static void SetContainerBaseProperties(OmContainerBase src, JalrotorContainer dst)
        {
            dst.Name = src.Name;
            dst.Description = src.Description;
            dst.ContainerType = (JalrotorContainerType) Enum.Parse(typeof(JalrotorContainerType), src.ContainerType.ToString());
        }

        /// <summary>
        /// Fills the fields every JalrotorData shares. DataStates is forced to StateActive whatever
        /// the source state, and a null TimeStamp becomes the default value of its type. DataTags
        /// is always replaced by a new list, so the result has an empty list rather than null when
        /// src.DataTags is null.
        /// </summary>
        static void SetJalrotorDataProperties(OmDataEntity src, JalrotorData dst)
        {
            dst.Id = src.Id;
            dst.TimeStamp = src.TimeStamp.GetValueOrDefault();
            dst.ValidTimeStamp = src.ValidTimeStamp;
            dst.ChangedOrganisationUnitId = src.ChangedOrganisationUnitId;
            dst.DataStates = DataStates.StateActive;
            dst.IsFavorite = src.IsFavorite;
            dst.HasTrigger = src.HasTrigger;
            dst.HasTriggerAlert = src.HasTriggerAlert;
            dst.DataTags = new List<JalrotorDataTag>();
            dst.PublicKey = src.PublicKey;

            if (src.DataTags != null)
            {
                // Each tag goes through Convert(OmDataTag), which copies only the id fields.
                dst.DataTags.AddRange(src.DataTags.Select(t => t.Convert()));
            }
        }

        /// <summary>
        /// The type argument, not the runtime type of src, chooses the overload; Password, Formular
        /// and Document all produce a JalrotorContainer. If src is not of the cast type, the
        /// as-cast yields null, and the chosen overload fails with NullReferenceException when it
        /// first reads src. A type value not listed here throws ArgumentOutOfRangeException.
        /// </summary>
        public static JalrotorData Convert(this OmDataEntity src, JalrotorEntityObjectType type)
        {
            switch (type)
            {
                case JalrotorEntityObjectType.EntityObjectTypePassword:
                case JalrotorEntityObjectType.EntityObjectTypeFormular:
                case JalrotorEntityObjectType.EntityObjectTypeDocument:
                    return (src as OmContainer).Convert();

                case JalrotorEntityObjectType.EntityObjectTypeRole:
                    return (src as OmRole).Convert();

                case JalrotorEntityObjectType.EntityObjectTypeUser:
                    return (src as OmOrganisationUnitUser).Convert();

                case JalrotorEntityObjectType.EntityObjectTypeGroup:
                    return (src as OmOrganisationUnitGroup).Convert();

                case JalrotorEntityObjectType.EntityObjectTypeContainerItem:
                    return (src as OmContainerItem).Convert();

                case JalrotorEntityObjectType.EntityObjectTypeApplication:
                    return (src as OmApplication).Convert();

                case JalrotorEntityObjectType.EntityObjectTypeTag:
                    return (src as OmTag).Convert();

                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }


        public static JalrotorApplication Convert(this OmApplication src)
        {
            var result = new JalrotorApplication();

            SetJalrotorDataProperties(src, result);

            result.Name = src.Name;
            result.Description = src.Description;
            // Unlike the name-based enum mappings in this class, the application type is cast by
            // its numeric value. A member therefore lands on whichever JalrotorApplicationType has
            // the same number, whatever its name.
            result.ApplicationType = (JalrotorApplicationType)src.ApplicationType;
            result.ApplicationSettings = src.ApplicationSettings;

            return result;
        }


        public static JalrotorContainer Convert(this OmContainer src)
        {
            var result = new JalrotorContainer();

            SetJalrotorDataProperties(src, result);
            SetContainerBaseProperties(src, result);
            result.BaseContainerId = src.BaseContainerId;
            // Items uses a null-conditional Select, so a container without items yields Items null
            // rather than an empty list, unlike DataTags. Each item is converted through
            // Convert(OmContainerItem).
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


        public static JalrotorContainerItem Convert(this OmContainerItem src)
        {
            // The item type is parsed by member name before the result is created, so an unmatched
            // name throws ArgumentException before any other work is done. The highlight type
            // further down is parsed the same way.
            var jalrotorContainerItemType = (JalrotorContainerItemType) Enum.Parse(typeof(JalrotorContainerItemType), src.ContainerItemType.ToString());

            var result = new JalrotorContainerItem();

            SetJalrotorDataProperties(src, result);

            result.ContainerItemType = jalrotorContainerItemType;
            result.Name = src.Name;
            result.Description = src.Description;
            result.ContainerItemDescHighlightType = (MtoContainerItemDescHighlight) Enum.Parse(typeof(MtoContainerItemDescHighlight), src.ContainerItemDescHighlightType.ToString());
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
            result.CheckPolicy = src.CheckPolicy;
            result.OldVersionFieldName = src.OldVersionFieldName;

            // Picks which source field becomes Value. Memo, Url and PasswordMemo items, plus any
            // item for which IsSecret() returns true, take ValueMemo; every other item takes
            // Value. For example, a Url item copies ValueMemo even when IsSecret() is false.
            if (src.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemMemo || src.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUrl || src.IsSecret() || src.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo)
            {
                result.Value = src.ValueMemo;
            }
            else
            {
                result.Value = src.Value;
            }

            result.NoPermission = src.NoPermission;

            return result;
        }


        /// <summary>
        /// Bindings carry only ids and types; no JalrotorData common fields are set here.
        /// </summary>
        public static JalrotorDataBinding Convert(this OmDataBinding src)
        {
            return new JalrotorDataBinding
            {
                DataId = src.DataId,
                DataType = src.DataType,
                ParentDataId = src.ParentDataId,
                ParentDataType = src.ParentDataType,
            };
        }


        public static JalrotorDataRight Convert(this OmDataRight src)
        {
            // Rights is matched by member name through Enum.Parse, so an unmatched name throws
            // ArgumentException; the remaining fields are copied unchanged.
            return new JalrotorDataRight
            {
                LegitimateId = src.LegitimateId,
                DataId = src.DataId,
                LegitimatePublicKey = src.LegitimatePublicKey,
                Rights = (Rights) Enum.Parse(typeof(Rights), src.Rights.ToString()),
                RightKey = src.RightKey,
                OwnerRight = src.OwnerRight,
                ValidFrom = src.ValidFrom,
                ValidTo = src.ValidTo,
                SecuredData = src.SecuredData,
                HasRightKey = src.HasRightKey,
            };
        }


        public static JalrotorDataTag Convert(this OmDataTag src)
        {
            return new JalrotorDataTag
            {
                Id = src.Id,
                DataId = src.DataId,
                TagId = src.TagId,
                OrganisationUnitId = src.OrganisationUnitId,
            };
        }


        public static JalrotorDocumentData Convert(this OmDocumentData src)
        {
            return new JalrotorDocumentData
            {
                Id = src.Id,
                DocumentData = src.Data,
            };
        }


        /// <summary>
        /// Dispatches by runtime type, testing user first and then group. Any other subclass throws
        /// NotImplementedException. A null src fails both casts and throws NullReferenceException
        /// at GetType.
        /// </summary>
        public static JalrotorOrganisationUnit Convert(this OmOrganisationUnit src)
        {
            var user = src as OmOrganisationUnitUser;
            if (user != null)
                return user.Convert();

            var group = src as OmOrganisationUnitGroup;
            if (group != null)
                return group.Convert();

            throw new NotImplementedException("OU-Type not implemented: " + src.GetType().FullName);
        }


        public static JalrotorOrganisationUnitUser Convert(this OmOrganisationUnitUser src)
        {
            var result = new JalrotorOrganisationUnitUser();

            SetJalrotorDataProperties(src, result);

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


        public static JalrotorOrganisationUnitGroup Convert(this OmOrganisationUnitGroup src)
        {
            var result = new JalrotorOrganisationUnitGroup();

            SetJalrotorDataProperties(src, result);

            result.Description = src.Description;
            result.Color = src.Color;
            result.GroupName = src.GroupName;

            return result;
        }


        /// <summary>
        /// Policies are not JalrotorData, so no common data properties or DataStates are set here.
        /// </summary>
        public static JalrotorPolicy Convert(this OmPolicy src)
        {
            return new JalrotorPolicy
            {
                Id = src.Id,
                Name = src.Name,
                PasswordLenght = src.PasswordLenght,
                UpperCase = src.UpperCase,
                LowerCase = src.LowerCase,
                Numbers = src.Numbers,
                SpecialChars = src.SpecialChars,
                Space = src.Space,
                SimilarChars = src.SimilarChars,
                NotAllowedChars = src.NotAllowedChars,
                SpecialCharList = src.SpecialCharList,
                NotAllowedPasswords = src.NotAllowedPasswords,
                NotAllowedPasswordCount = src.NotAllowedPasswordCount,
                NotAllowedPasswordUsername = src.NotAllowedPasswordUsername,
                Description = src.Description,
                RequiredCategories = src.RequiredCategories,
                MinimumPasswordQuality = src.MinimumPasswordQuality,
            };
        }


        public static JalrotorRole Convert(this OmRole src)
        {
            var result = new JalrotorRole();

            SetJalrotorDataProperties(src, result);

            result.RoleName = src.RoleName;
            // RoleDescription is filled from the source's Description property.
            result.RoleDescription = src.Description;

            return result;
        }


        public static JalrotorTag Convert(this OmTag src)
        {
            var result = new JalrotorTag();

            SetJalrotorDataProperties(src, result);

            result.Name = src.Name;
            result.Description = src.Description;
            result.Color = src.Color;
            result.SystemTag = src.SystemTag;
            result.FilterUsageCount = src.FilterUsageCount;
            result.LastFilterUsage = src.LastFilterUsage;

            return result;
        }

        /// <summary>
        /// Updates an existing destination in place and touches only the fields set below. Id,
        /// DataStates, DataTags, PublicKey and all type-specific fields keep their current values.
        /// As in SetJalrotorDataProperties, a null TimeStamp becomes the default value.
        /// </summary>
        public static void SyncJalrotorDataProperties(this JalrotorData dst, OmDataEntity src)
        {
            dst.ChangedOrganisationUnitId = src.ChangedOrganisationUnitId;
            dst.HasTrigger = src.HasTrigger;
            dst.HasTriggerAlert = src.HasTriggerAlert;
            dst.IsFavorite = src.IsFavorite;
            dst.TimeStamp = src.TimeStamp.GetValueOrDefault();
            dst.ValidTimeStamp = src.ValidTimeStamp;
        }
    }
}
