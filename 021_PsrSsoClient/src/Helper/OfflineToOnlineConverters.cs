/*
 * Translates offline model objects (Om types) into the service's Jalrotor types: containers,
 * container items, applications and the enums they carry. Container conversion recurses into the
 * base container and each item, and item conversion recurses into the base item. Every nested enum
 * goes through one of the switch converters, which throw ArgumentOutOfRangeException on any value
 * they do not name. Such a throw is not caught here and aborts the whole enclosing conversion.
 * Null objects convert to null, and nullable timestamps become their default value.
 */
using System;
using System.Collections.Generic;
using PelreTec.Structure;
using QuaveVia.PsrService;

namespace PsrSsoClient.Helper
{
    public static class OfflineToOnlineConverters
    {
        /// <summary>
        /// Builds the result in one initializer, then fills its item list.
        /// </summary>
        public static JalrotorContainer ConvertOfflineContainer(OmContainer container)
        {
            if (container == null) return null;
            // BaseContainer is converted recursively, so a chain of base containers is rebuilt to
            // its end, and a null base yields a null BaseContainerId. Items starts as an empty
            // list, so the result never carries a null list. Enum properties go through the
            // converters below, and the remaining properties are assigned directly without
            // conversion.
            var jalrotorContainer = new JalrotorContainer
            {
                BaseContainerId = container.BaseContainer?.Id,
                BaseContainer = ConvertOfflineContainer(container.BaseContainer),
                ChangedOrganisationUnitId = container.ChangedOrganisationUnitId,
                ContainerInfoConfig = container.ContainerInfoConfig,
                ContainerQuality = container.ContainerQuality,
                ContainerType = ConvertOfflineContainerType(container.ContainerType),
                Description = container.Description,
                DocumentCacheDeleteTime = container.DocumentCacheDeleteTime,
                DocumentMeta = container.DocumentMeta,
                DocumentDataId = container.DocumentDataId,
                DocumentParams = container.DocumentParams,
                DocumentPath = container.DocumentPath,
                DocumentSize = container.DocumentSize,
                DocumentType = container.DocumentType,
                EntityState = ConvertOfflineEntityState(container.EntityState),
                HasTrigger = container.HasTrigger,
                HasTriggerAlert = container.HasTriggerAlert,
                Id = container.Id,
                IsFavorite = container.IsFavorite,
                Items = new List<JalrotorContainerItem>(),
                Name = container.Name,
                PublicKey = container.PublicKey,
                TimeStamp = container.TimeStamp.GetValueOrDefault(),
                ValidTimeStamp = container.ValidTimeStamp
            };
            // A null source list leaves the empty list in place. A null element is still added, as
            // a null entry, because the item converter returns null for it.
            if (container.Items != null)
                foreach (var omContainerItem in container.Items)
                    jalrotorContainer.Items.Add(ConvertOfflineContainerItem(omContainerItem));
            return jalrotorContainer;
        }

        /// <summary>
        /// Converts a single item; a null item gives null, so the recursion on BaseContainerItem
        /// stops where the source chain ends.
        /// </summary>
        public static JalrotorContainerItem ConvertOfflineContainerItem(OmContainerItem item)
        {
            if (item == null) return null;
            // The type, highlight and entity-state enums are mapped by the converters below and
            // may throw. TimeStamp uses GetValueOrDefault, so a missing source value becomes the
            // default of its type. The other properties are assigned directly.
            var jalrotorItem = new JalrotorContainerItem
            {
                AllowedChars = item.AllowedChars,
                AllowOnlyGeneratedPasswords = item.AllowOnlyGeneratedPasswords,
                BaseContainerItem = ConvertOfflineContainerItem(item.BaseContainerItem),
                BaseContainerItemId = item.BaseContainerItemId,
                ChangedOrganisationUnitId = item.ChangedOrganisationUnitId,
                ContainerId = item.ContainerId,
                ContainerItemDescHighlightType = ConvertOfflineContainerItemDescHighlightType(item.ContainerItemDescHighlightType),
                ContainerItemType = ConvertOfflineContainerItemType(item.ContainerItemType),
                Description = item.Description,
                EntityState = ConvertOfflineEntityState(item.EntityState),
                HasTrigger = item.HasTrigger,
                HasTriggerAlert = item.HasTriggerAlert,
                Id = item.Id,
                IsFavorite = item.IsFavorite,
                ListItems = item.ListItems,
                Mandatory = item.Mandatory,
                MaxLength = item.MaxLength,
                MinLength = item.MinLength,
                Name = item.Name,
                PolicyId = item.PolicyId,
                Position = item.Position,
                PublicKey = item.PublicKey,
                Quality = item.Quality,
                Regex = item.Regex,
                SecretValueRequiredReason = item.SecretValueRequiredReason,
                TimeStamp = item.TimeStamp.GetValueOrDefault(),
                ValidTimeStamp = item.ValidTimeStamp,
                Value = item.Value,
                ValueBool = item.ValueBool,
                ValueDate = item.ValueDate,
                ValueDecimal = item.ValueDecimal,
                ValueHash = item.ValueMemo,
                ValueInt = item.ValueInt
            };
            return jalrotorItem;
        }

        /// <summary>
        /// Maps seventeen item kinds one to one by name, for example ContainerItemOtp to
        /// ContainerItemOtp.
        /// </summary>
        public static JalrotorContainerItemType ConvertOfflineContainerItemType(OmContainerItem.OmContainerItemType containerItemType)
        {
            switch (containerItemType)
            {
                case OmContainerItem.OmContainerItemType.ContainerItemText:
                    return JalrotorContainerItemType.ContainerItemText;
                case OmContainerItem.OmContainerItemType.ContainerItemPassword:
                    return JalrotorContainerItemType.ContainerItemPassword;
                case OmContainerItem.OmContainerItemType.ContainerItemDate:
                    return JalrotorContainerItemType.ContainerItemDate;
                case OmContainerItem.OmContainerItemType.ContainerItemCheck:
                    return JalrotorContainerItemType.ContainerItemCheck;
                case OmContainerItem.OmContainerItemType.ContainerItemUrl:
                    return JalrotorContainerItemType.ContainerItemUrl;
                case OmContainerItem.OmContainerItemType.ContainerItemEmail:
                    return JalrotorContainerItemType.ContainerItemEmail;
                case OmContainerItem.OmContainerItemType.ContainerItemPhone:
                    return JalrotorContainerItemType.ContainerItemPhone;
                case OmContainerItem.OmContainerItemType.ContainerItemList:
                    return JalrotorContainerItemType.ContainerItemList;
                case OmContainerItem.OmContainerItemType.ContainerItemHeader:
                    return JalrotorContainerItemType.ContainerItemHeader;
                case OmContainerItem.OmContainerItemType.ContainerItemMemo:
                    return JalrotorContainerItemType.ContainerItemMemo;
                case OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo:
                    return JalrotorContainerItemType.ContainerItemPasswordMemo;
                case OmContainerItem.OmContainerItemType.ContainerItemInt:
                    return JalrotorContainerItemType.ContainerItemInt;
                case OmContainerItem.OmContainerItemType.ContainerItemDecimal:
                    return JalrotorContainerItemType.ContainerItemDecimal;
                case OmContainerItem.OmContainerItemType.ContainerItemUserName:
                    return JalrotorContainerItemType.ContainerItemUserName;
                case OmContainerItem.OmContainerItemType.ContainerItemIp:
                    return JalrotorContainerItemType.ContainerItemIp;
                case OmContainerItem.OmContainerItemType.ContainerItemHostName:
                    return JalrotorContainerItemType.ContainerItemHostName;
                case OmContainerItem.OmContainerItemType.ContainerItemOtp:
                    return JalrotorContainerItemType.ContainerItemOtp;
                default:
                    // Any value outside the cases throws here, including an integer cast to the
                    // enum. The exception propagates through ConvertOfflineContainerItem and
                    // ConvertOfflineContainer.
                    throw new ArgumentOutOfRangeException(nameof(containerItemType), containerItemType, null);
            }
        }

        /// <summary>
        /// Maps the four highlight values Error, Info, None and Warning to the Mto enum of the same
        /// name.
        /// </summary>
        public static MtoContainerItemDescHighlight ConvertOfflineContainerItemDescHighlightType(OmContainerItem.OmContainerItemDescHighlight highlightType)
        {
            switch (highlightType)
            {
                case OmContainerItem.OmContainerItemDescHighlight.ContainerItemDescHighlightError:
                    return MtoContainerItemDescHighlight.ContainerItemDescHighlightError;
                case OmContainerItem.OmContainerItemDescHighlight.ContainerItemDescHighlightInfo:
                    return MtoContainerItemDescHighlight.ContainerItemDescHighlightInfo;
                case OmContainerItem.OmContainerItemDescHighlight.ContainerItemDescHighlightNone:
                    return MtoContainerItemDescHighlight.ContainerItemDescHighlightNone;
                case OmContainerItem.OmContainerItemDescHighlight.ContainerItemDescHighlightWarning:
                    return MtoContainerItemDescHighlight.ContainerItemDescHighlightWarning;
                default:
                    // A value outside the four cases throws and aborts the conversion of the item
                    // that holds it.
                    throw new ArgumentOutOfRangeException(nameof(highlightType), highlightType, null);
            }
        }

        /// <summary>
        /// Maps the three container kinds Password, Formular and Document by name.
        /// </summary>
        public static JalrotorContainerType ConvertOfflineContainerType(OmContainerBase.OmContainerType containerType)
        {
            switch (containerType)
            {
                case OmContainerBase.OmContainerType.ContainerPassword:
                    return JalrotorContainerType.ContainerPassword;
                case OmContainerBase.OmContainerType.ContainerFormular:
                    return JalrotorContainerType.ContainerFormular;
                case OmContainerBase.OmContainerType.ContainerDocument:
                    return JalrotorContainerType.ContainerDocument;
                default:
                    // A value outside the three cases throws, so the whole container conversion
                    // fails.
                    throw new ArgumentOutOfRangeException(nameof(containerType), containerType, null);
            }
        }

        /// <summary>
        /// Maps the entity states by name; any other value throws ArgumentOutOfRangeException.
        /// </summary>
        public static JalrotorEntityState ConvertOfflineEntityState(OmEntityWithStringId.EntityStates entityState)
        {
            switch (entityState)
            {
                case OmEntityWithStringId.EntityStates.Modified:
                    return JalrotorEntityState.Modified;
                case OmEntityWithStringId.EntityStates.Deleted:
                    return JalrotorEntityState.Deleted;
                case OmEntityWithStringId.EntityStates.Added:
                    return JalrotorEntityState.Added;
                case OmEntityWithStringId.EntityStates.Unchanged:
                    return JalrotorEntityState.Unchanged;
                default:
                    // The exception reaches whichever container, item or application conversion
                    // called this method.
                    throw new ArgumentOutOfRangeException(nameof(entityState), entityState, null);
            }
        }

        /// <summary>
        /// Converts a single application without recursion; a null application gives null.
        /// ApplicationSettings is assigned unchanged, and TimeStamp falls back to its default when
        /// missing.
        /// </summary>
        public static JalrotorApplication ConvertOfflineApplication(OmApplication application)
        {
            if (application == null) return null;
            return new JalrotorApplication()
            {
                HasTriggerAlert = application.HasTriggerAlert,
                ChangedOrganisationUnitId = application.ChangedOrganisationUnitId,
                Description = application.Description,
                Name = application.Name,
                EntityState = ConvertOfflineEntityState(application.EntityState),
                ApplicationSettings = application.ApplicationSettings,
                TimeStamp = application.TimeStamp.GetValueOrDefault(),
                ValidTimeStamp = application.ValidTimeStamp,
                IsFavorite = application.IsFavorite,
                Id = application.Id,
                PublicKey = application.PublicKey,
                HasTrigger = application.HasTrigger,
                ApplicationType = ConvertOfflineApplicationType(application.ApplicationType)
            };
        }

        /// <summary>
        /// Source and target names differ only in prefix, Jalrotor versus Mto. The five kinds Sso,
        /// Rdp, Ssh, Web and Saml are matched by their suffix.
        /// </summary>
        public static JalrotorApplicationType ConvertOfflineApplicationType(OmApplication.OmApplicationType applicationType)
        {
            switch (applicationType)
            {
                case OmApplication.OmApplicationType.JalrotorApplicationSso:
                    return JalrotorApplicationType.MtoApplicationSso;
                case OmApplication.OmApplicationType.JalrotorApplicationRdp:
                    return JalrotorApplicationType.MtoApplicationRdp;
                case OmApplication.OmApplicationType.JalrotorApplicationSsh:
                    return JalrotorApplicationType.MtoApplicationSsh;
                case OmApplication.OmApplicationType.JalrotorApplicationWeb:
                    return JalrotorApplicationType.MtoApplicationWeb;
                case OmApplication.OmApplicationType.JalrotorApplicationSaml:
                    return JalrotorApplicationType.MtoApplicationSaml;
                default:
                    throw new ArgumentOutOfRangeException(nameof(applicationType), applicationType, null);
            }
        }
    }
}
