/*
 * Extension methods on JalrotorContainer for copying an item's value to the clipboard, comparing
 * and duplicating containers, picking a display-name item, and classifying containers as document
 * links or as sealed or protected password containers. The clipboard and seal/protection checks
 * need a SessionId, which is used to reach per-session state through HandlerManager or is passed
 * on to item-level extensions. The classification methods share one pattern: reject null or
 * non-matching containers early, require at least one password item, then return true if any item
 * passes the item-level test.
 */
using JalrotorClipboardLib;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Extensions
{
	public static class ContainerExtensions
	{
		public static void CopyToClipboard(this JalrotorContainer container, JalrotorContainerItemType type, SessionId sessionId)
		{
			// A null container, null item list or empty list does nothing, so callers need not
			// check first.
			if (container == null || container.Items == null || container.Items.Count == 0)
			{
				return;
			}

			// Only the first item of the requested type is copied; later items of the same type
			// are ignored.
			JalrotorContainerItem JalrotorContainerItem = container.Items.FirstOrDefault(i => i.ContainerItemType == type); ;

			if (JalrotorContainerItem == null)
			{
				return;
			}

			// The session's option decides whether the copied value is kept out of Windows
			// clipboard history; if the option is unset, it defaults to false.
			bool bypassWindowsClipboardHistory = HandlerManager.GetSession(sessionId).OptionHandler.GetBoolOption("BypassWindowsClipboardHistory", false);
			ClipboardHelper.CopyToClipboard(JalrotorContainerItem.GetValueAsString(), bypassWindowsClipboardHistory);
		}

		/// <summary>
		/// Returns true only when name, info config, base container id and tag ids all match; items
		/// and document fields are not compared.
		/// </summary>
		public static bool Compare(this JalrotorContainer container, JalrotorContainer containerToCompare)
		{
			if (container.Name != containerToCompare.Name)
				return false;
			if (container.ContainerInfoConfig != containerToCompare.ContainerInfoConfig)
				return false;
			if (container.BaseContainerId != containerToCompare.BaseContainerId)
				return false;
			// Tags count as equal when both references are the same (including both null), or when
			// both lists are non-null and hold the same TagIds in the same order, e.g. [1,2]
			// against [2,1] is unequal.
			if (container.DataTags != containerToCompare.DataTags
				&& (container.DataTags == null || containerToCompare.DataTags == null || !container.DataTags.Select(t => t.TagId).SequenceEqual(containerToCompare.DataTags.Select(t => t.TagId))))
				return false;

			return true;
		}

		/// <summary>
		/// Every property except Items is assigned by reference from the source, so the copy shares
		/// those objects with it.
		/// </summary>
		public static JalrotorContainer CopyContainer(this JalrotorContainer containerToCopy)
		{
			if (containerToCopy == null)
				return null;

			JalrotorContainer container = new JalrotorContainer()
			{
				Id = containerToCopy.Id,
				ChildDataBindings = containerToCopy.ChildDataBindings,
				DataRights = containerToCopy.DataRights,
				DataStates = containerToCopy.DataStates,
				DataTags = containerToCopy.DataTags,
				Description = containerToCopy.Description,
				DocumentDataId = containerToCopy.DocumentDataId,
				DocumentData = containerToCopy.DocumentData,
				DocumentCacheDeleteTime = containerToCopy.DocumentCacheDeleteTime,
				DocumentParams = containerToCopy.DocumentParams,
				DocumentPath = containerToCopy.DocumentPath,
				DocumentType = containerToCopy.DocumentType,
				DocumentMeta = containerToCopy.DocumentMeta,
				DocumentSize = containerToCopy.DocumentSize,
				HasTrigger = containerToCopy.HasTrigger,
				HasTriggerAlert = containerToCopy.HasTriggerAlert,
				Name = containerToCopy.Name,
				ValidTimeStamp = containerToCopy.ValidTimeStamp,
				TimeStamp = containerToCopy.TimeStamp,
				Info = containerToCopy.Info,
				PublicKey = containerToCopy.PublicKey,
				ParentDataBindings = containerToCopy.ParentDataBindings,
				ContainerInfoConfig = containerToCopy.ContainerInfoConfig,
				ContainerType = containerToCopy.ContainerType,
				BaseContainer = containerToCopy.BaseContainer,
				BaseContainerId = containerToCopy.BaseContainerId,
				ChangedOrganisationUnit = containerToCopy.ChangedOrganisationUnit,
				ChangedOrganisationUnitId = containerToCopy.ChangedOrganisationUnitId,
				IsFavorite = containerToCopy.IsFavorite,
				CredentialCheck = containerToCopy.CredentialCheck,
				Items = new List<JalrotorContainerItem>(),
			};

			// A fresh list is always built, so a source with null Items yields a copy with an
			// empty list rather than null.
			if (containerToCopy.Items != null)
			{
				foreach (var item in containerToCopy.Items)
				{
					container.Items.Add(item.CopyContainerItem());
				}
			}

			return container;
		}

		public static JalrotorContainerItem GetNameItem(this JalrotorContainer container)
		{
			if (container == null || container.Items == null)
			{
				return null;
			}

			// An item literally named "Name" is preferred; otherwise the first text item stands
			// in, and null is returned if neither exists.
			JalrotorContainerItem containerItem = container.Items.FirstOrDefault(i => i.Name.Equals("Name"));

			if (containerItem != null)
			{
				return containerItem;
			}

			containerItem = container.Items.FirstOrDefault(i => i.ContainerItemType.Equals(JalrotorContainerItemType.ContainerItemText));

			return containerItem;
		}

		public static bool IsDocumentLink(this JalrotorContainer container)
		{
			if (container == null)
				return false;

			if (container.ContainerType != JalrotorContainerType.ContainerDocument)
				return false;

			// A document container counts as a link when it has a path but no stored data id, i.e.
			// it points at a file instead of holding document data.
			if (container.DocumentPath != null && !container.DocumentDataId.HasValue)
				return true;

			return false;
		}

		public static bool IsSealed(this JalrotorContainer container, SessionId sessionId)
		{
			if (container == null)
				return false;

			if (container.ContainerType != JalrotorContainerType.ContainerPassword)
				return false;

			if (container.Items == null)
				return false;

			// At least one password item is required, but the following Any tests every item, not
			// only password items.
			if (container.Items.Count(i => i.IsPasswordItem()) < 1)
				return false;

			if (!container.Items.Any(i => i.IsSealed(sessionId)))
				return false;

			return true;
		}

		/// <summary>
		/// Unlike IsSealed, this checks neither container type nor null container, and only
		/// password items are tested.
		/// </summary>
		public static bool IsSealedForCurrentUser(this JalrotorContainer container, SessionId sessionId)
		{
			if (container.Items == null)
				return false;

            var passwordItems = container.Items.Where(x => x.IsPasswordItem()).ToList();
			if (!passwordItems.Any())
				return false;

			if (!passwordItems.Any(y => y.IsSealedForCurrentUser(sessionId)))
				return false;

			return true;
		}

		/// <summary>
		/// Follows the same gating as IsSealed, with the item-level IsProtected as the final test.
		/// </summary>
		public static bool IsProtected(this JalrotorContainer container, SessionId sessionId)
		{
			if (container == null)
				return false;

			if (container.ContainerType != JalrotorContainerType.ContainerPassword)
				return false;

			if (container.Items == null)
				return false;

			if (container.Items.Count(i => i.IsPasswordItem()) < 1)
				return false;

			if (!container.Items.Any(i => i.IsProtected(sessionId)))
				return false;

			return true;
		}

		/// <summary>
		/// Same gating again; the result depends only on whether some item reports
		/// IsProtectedForAnyUser for this session.
		/// </summary>
		public static bool IsProtectedForAnyUser(this JalrotorContainer container, SessionId sessionId)
		{
			if (container == null)
				return false;

			if (container.ContainerType != JalrotorContainerType.ContainerPassword)
				return false;

			if (container.Items == null)
				return false;

			if (container.Items.Count(i => i.IsPasswordItem()) < 1)
				return false;

			if (!container.Items.Any(i => i.IsProtectedForAnyUser(sessionId)))
				return false;

			return true;
		}
	}
}
