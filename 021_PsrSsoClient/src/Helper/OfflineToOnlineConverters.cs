using System;
using System.Collections.Generic;
using PelreTec.Structure;
using QuaveVia.PsrService;

namespace PsrSsoClient.Helper
{
    /// <summary>
    /// Turns records from the offline cache into the service objects used while online, field by
    /// field, without touching the sources.
    /// </summary>
    public static class OfflineToOnlineConverters
    {
        /// <summary>
        /// Returns null for a null container, so the recursive BaseContainer conversion ends where
        /// a container has no base.
        /// </summary>
        public static JalrotorContainer ConvertOfflineContainer(OmContainer container)
        {
            if (container == null) return null;
            // BaseContainer is converted recursively, so the whole chain of base containers is
            // copied, one new object per level.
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
                TimeStamp = container.TimeStamp,
                ValidTimeStamp = container.ValidTimeStamp
            };
            // A null item list on the offline record becomes an empty list, never null; null
            // entries inside it stay null because the item converter returns null for them.
            if (container.Items != null)
                foreach (var omContainerItem in container.Items)
                    jalrotorContainer.Items.Add(ConvertOfflineContainerItem(omContainerItem));
            return jalrotorContainer;
        }

        /// <summary>
        /// Returns null for a null item, which also ends the recursion through BaseContainerItem.
        /// </summary>
        public static JalrotorContainerItem ConvertOfflineContainerItem(OmContainerItem item)
        {
            if (item == null) return null;
            // Every field is copied one to one except BaseContainerItem and the enum fields, which
            // go through the converters below.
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
                TimeStamp = item.TimeStamp,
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
        /// Maps each offline item type to the service type of the same name. A value with no case
        /// throws ArgumentOutOfRangeException, so an enum member added on either side needs a case
        /// here.
        /// </summary>
        public static JalrotorContainerItemType ConvertOfflineContainerItemType(OmContainerItem.OmContainerItemType containerItemType)
        {
            switch (containerItemType)
            {
                case OmContainerItem.OmContainerItemType.LabelText:
                    return JalrotorContainerItemType.LabelText;
                case OmContainerItem.OmContainerItemType.LabelPassword:
                    return JalrotorContainerItemType.LabelPassword;
                case OmContainerItem.OmContainerItemType.LabelTextArea:
                    return JalrotorContainerItemType.LabelTextArea;
                case OmContainerItem.OmContainerItemType.LabelDate:
                    return JalrotorContainerItemType.LabelDate;
                case OmContainerItem.OmContainerItemType.SecretText:
                    return JalrotorContainerItemType.SecretText;
                case OmContainerItem.OmContainerItemType.SecretPassword:
                    return JalrotorContainerItemType.SecretPassword;
                case OmContainerItem.OmContainerItemType.SecretTextArea:
                    return JalrotorContainerItemType.SecretTextArea;
                case OmContainerItem.OmContainerItemType.SecretDate:
                    return JalrotorContainerItemType.SecretDate;
                case OmContainerItem.OmContainerItemType.SecretNumericPassword:
                    return JalrotorContainerItemType.SecretNumericPassword;
                case OmContainerItem.OmContainerItemType.SingleSelectionCombo:
                    return JalrotorContainerItemType.SingleSelectionCombo;
                case OmContainerItem.OmContainerItemType.SingleSelectionRadio:
                    return JalrotorContainerItemType.SingleSelectionRadio;
                case OmContainerItem.OmContainerItemType.SingleSelectionList:
                    return JalrotorContainerItemType.SingleSelectionList;
                case OmContainerItem.OmContainerItemType.MultipleSelection:
                    return JalrotorContainerItemType.MultipleSelection;
                case OmContainerItem.OmContainerItemType.FileDocument:
                    return JalrotorContainerItemType.FileDocument;
                case OmContainerItem.OmContainerItemType.Autotype:
                    return JalrotorContainerItemType.Autotype;
                case OmContainerItem.OmContainerItemType.YesNo:
                    return JalrotorContainerItemType.YesNo;
                case OmContainerItem.OmContainerItemType.Header:
                    return JalrotorContainerItemType.Header;
                default:
                    throw new ArgumentOutOfRangeException(nameof(containerItemType), containerItemType, null);
            }
        }

        /// <summary>
        /// Same name-for-name mapping for the description highlight; an unmapped value throws
        /// instead of falling back to None.
        /// </summary>
        public static JalrotorContainerItemDescHighlight ConvertOfflineContainerItemDescHighlightType(OmContainerItem.OmContainerItemDescHighlight highlightType)
        {
            switch (highlightType)
            {
                case OmContainerItem.OmContainerItemDescHighlight.Important:
                    return JalrotorContainerItemDescHighlight.Important;
                case OmContainerItem.OmContainerItemDescHighlight.Info:
                    return JalrotorContainerItemDescHighlight.Info;
                case OmContainerItem.OmContainerItemDescHighlight.None:
                    return JalrotorContainerItemDescHighlight.None;
                case OmContainerItem.OmContainerItemDescHighlight.Warning:
                    return JalrotorContainerItemDescHighlight.Warning;
                default:
                    throw new ArgumentOutOfRangeException(nameof(highlightType), highlightType, null);
            }
        }

        /// <summary>
        /// Maps the three container kinds by name; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static JalrotorContainerType ConvertOfflineContainerType(OmContainerBase.OmContainerType containerType)
        {
            switch (containerType)
            {
                case OmContainerBase.OmContainerType.SubContainer:
                    return JalrotorContainerType.SubContainer;
                case OmContainerBase.OmContainerType.Template:
                    return JalrotorContainerType.Template;
                case OmContainerBase.OmContainerType.RootContainer:
                    return JalrotorContainerType.RootContainer;
                default:
                    throw new ArgumentOutOfRangeException(nameof(containerType), containerType, null);
            }
        }

        /// <summary>
        /// Offline changes are reported to the service as client-side states: Modified becomes
        /// ModifiedOnClient, Removed becomes RemovedOnClient and New becomes NewOnClient. Only
        /// Unchanged keeps its name.
        /// </summary>
        public static JalrotorEntityState ConvertOfflineEntityState(OmEntityWithStringId.EntityStates entityState)
        {
            switch (entityState)
            {
                case OmEntityWithStringId.EntityStates.Modified:
                    return JalrotorEntityState.ModifiedOnClient;
                case OmEntityWithStringId.EntityStates.Removed:
                    return JalrotorEntityState.RemovedOnClient;
                case OmEntityWithStringId.EntityStates.New:
                    return JalrotorEntityState.NewOnClient;
                case OmEntityWithStringId.EntityStates.Unchanged:
                    return JalrotorEntityState.Unchanged;
                default:
                    throw new ArgumentOutOfRangeException(nameof(entityState), entityState, null);
            }
        }

        /// <summary>
        /// Returns null for a null application. Its entity state and type go through the
        /// converters, so an unmapped value throws here.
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
                TimeStamp = application.TimeStamp,
                ValidTimeStamp = application.ValidTimeStamp,
                IsFavorite = application.IsFavorite,
                Id = application.Id,
                PublicKey = application.PublicKey,
                HasTrigger = application.HasTrigger,
                ApplicationType = ConvertOfflineApplicationType(application.ApplicationType)
            };
        }

        /// <summary>
        /// Maps the application types by name; a type without a case throws, so new types must be
        /// added here.
        /// </summary>
        public static JalrotorApplicationType ConvertOfflineApplicationType(OmApplication.OmApplicationType applicationType)
        {
            switch (applicationType)
            {
                case OmApplication.OmApplicationType.WebFormOldStyle:
                    return JalrotorApplicationType.WebFormOldStyle;
                case OmApplication.OmApplicationType.WindowsForm:
                    return JalrotorApplicationType.WindowsForm;
                case OmApplication.OmApplicationType.WebFormNewStyle:
                    return JalrotorApplicationType.WebFormNewStyle;
                case OmApplication.OmApplicationType.WebForm:
                    return JalrotorApplicationType.MtoApplicationWeb;
                case OmApplication.OmApplicationType.Combined:
                    return JalrotorApplicationType.Combined;
                default:
                    throw new ArgumentOutOfRangeException(nameof(applicationType), applicationType, null);
            }
        }
    }
}
