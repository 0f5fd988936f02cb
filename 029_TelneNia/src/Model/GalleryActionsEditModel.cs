/*
 * Builds and saves the two lists behind a gallery editor: the actions that can still be added and
 * the actions already assigned. For "ClipboardGalleryActions", Initialize builds every clipboard
 * action, then reads the stored semicolon-separated option (or the defaults) and moves each
 * matching action from AvailableActions into AssignedActions. SaveAssignedActions writes the
 * assigned Parameters back in list order. "QuickStartGalleryActions" gets a fixed pair of assigned
 * items instead. The static ClipboardGalleryCopy runs one clipboard action on a container and
 * returns the text built by GetCopyNotification.
 */
namespace TelneNia.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using BindingObjects;

    using Handler;

    using JalrotorClipboardLib;

    using Base;

    using WelroDex;

    using TelneNia.Extensions;

    using PelreTec.Structure;

    using DalvoFen;

    using AlleLio.Language;

    using Utils;

    public class GalleryActionsEditModel : PsrModelBase
    {
        #region constants

        /// <summary>
        /// Default clipboard actions, in display order, used when the stored option is missing or
        /// empty. Each entry must equal the Parameter of an available action, because Load drops
        /// any entry that matches none.
        /// </summary>
        private const string ClipboardDefaultActions = "ContainerItemUserName;ContainerItemPassword;ContainerItemUrl;ContainerItemIp;All;ClearClipboard";

        /// <summary>
        /// The copy all.
        /// </summary>
        private const string CopyAll = "All";

        /// <summary>
        /// ClipboardGalleryCopy handles this action before any session or container work, and
        /// GetCopyNotification returns no text for it.
        /// </summary>
        private const string ClearClipboard = "ClearClipboard";

        #endregion

        #region member vars

        /// <summary>
        /// Set by LoadClipboardActions. It is null when no clipboard load has run, or when the
        /// stored option is missing or is not an OmOptionString; in those cases saving takes the
        /// generic branch.
        /// </summary>
        private OmOptionString _currentClipboardOption;

        private ObservableCollection<BarItemBinding> _availableActions;

        private BarItemBinding _selectedAvailableAction;

        private ObservableCollection<BarItemBinding> _assignedActions;

        #endregion

        #region constructor

        /// <summary>
        /// OptionName must be set before Initialize, which calls Equals on it and so throws on
        /// null.
        /// </summary>
        public GalleryActionsEditModel(string optionName, OmSessionId sessionId)
            : base(sessionId)
        {
            OptionName = optionName;
            Initialize();
        }

        public void Initialize()
        {

            // The old collections are emptied before being replaced, so anything still holding
            // them sees them empty.
            AvailableActions?.Clear();
            AssignedActions?.Clear();
            // For an option name matching neither branch, both collections stay empty, or null on
            // the first call.
            if (OptionName.Equals("ClipboardGalleryActions"))
            {
                // AvailableActions must be assigned before LoadClipboardActions, because Load
                // looks entries up in it and removes them. As a result each action sits in only
                // one of the two lists.
                AvailableActions = new ObservableCollection<BarItemBinding>(GetAvailableClipboardActions());
                AssignedActions = new ObservableCollection<BarItemBinding>(LoadClipboardActions());
            }
            else if (OptionName.Equals("QuickStartGalleryActions"))
            {
                // AvailableActions is left empty, or null on the first call, so the quick start
                // editor offers nothing to add.
                AssignedActions = new ObservableCollection<BarItemBinding>(LoadQuickStartActions());
            }
        }

        public void SaveAssignedActions()
        {
            // A null list, for example after Initialize matched neither option name, saves
            // nothing.
            if (AssignedActions == null)
            {
                return;
            }

            // Joins the Parameters in list order, for example "ContainerItemUrl", "All" becomes
            // "ContainerItemUrl;All". An empty list saves an empty string, which the next load
            // replaces with the defaults.
            var newValue = AssignedActions.Aggregate(string.Empty, (current, a) => current + (a.Parameter + ";")).TrimEnd(';');
            if (OptionName.Equals("ClipboardGalleryActions") && _currentClipboardOption != null)
            {
                // Uses the category and group of the option loaded by Initialize.
                Session.OptionHandler.UpdateOption<OmOptionString>(OptionName, _currentClipboardOption.Category, _currentClipboardOption.Group, newValue, Session.CurrentUserId);
            }
            else
            {
                // Every other option, including a clipboard option not stored yet, is saved with
                // an empty category and the White group.
                Session.OptionHandler.UpdateOption<OmOptionString>(OptionName, string.Empty, OmOptionGroup.OptionGroupSystem, newValue, Session.CurrentUserId);
            }
        }

        /// <summary>
        /// An absent, non-string or empty stored value falls back to ClipboardDefaultActions. The
        /// loaded option is kept for SaveAssignedActions.
        /// </summary>
        private List<BarItemBinding> LoadClipboardActions()
        {
            _currentClipboardOption = Session.OptionHandler.GetOption(OptionName, Session.CurrentUser) as OmOptionString;
            var actionstring = _currentClipboardOption?.ValueString;
            if (string.IsNullOrEmpty(actionstring))
            {
                actionstring = ClipboardDefaultActions;
            }

            return Load(actionstring);
        }

        /// <summary>
        /// Two fixed items with null commands and the Parameters "OpenUrl" and "StartApp". They are
        /// built in code, so a stored quick start value is not read back here.
        /// </summary>
        private List<BarItemBinding> LoadQuickStartActions()
        {
            BarItemBinding waitForPageLoaded = RibbonHelper.CreateGalleryItem(SessionId, GalleryActionsEditViewResource.OpenUrl, ImageResourceHelper.GetImageSource("ImageWebMulti"), null, "OpenUrl");
            BarItemBinding startProcess = RibbonHelper.CreateGalleryItem(SessionId, GalleryActionsEditViewResource.StartApplication, ImageResourceHelper.GetImageSource("ImageLinkMulti"), null, "StartApp");
            startProcess.HighlightElement = true;

            return new List<BarItemBinding> { waitForPageLoaded, startProcess };
        }

        /// <summary>
        /// Turns a semicolon list into new items copied from AvailableActions, in string order,
        /// matching on exact Parameter equality. Each match is removed from AvailableActions, so
        /// repeated or unknown tokens are skipped. For example,
        /// "ContainerItemUrl;Foo;ContainerItemUrl" yields a single Url item and leaves
        /// AvailableActions one shorter.
        /// </summary>
        private List<BarItemBinding> Load(string actionstring)
        {
            List<BarItemBinding> assignedItems = new List<BarItemBinding>();

            var actions = actionstring.Split(';');
            foreach (var action in actions)
            {
                var actionAvailable = AvailableActions.FirstOrDefault(a => a.Parameter.Equals(action));
                if (actionAvailable != null)
                {
                    // A new item is created rather than reusing actionAvailable, so the assigned
                    // entry is a separate object with the same caption, icon, command and
                    // parameter.
                    var assignedAction = RibbonHelper.CreateGalleryItem(
                        SessionId,
                        actionAvailable.Caption,
                        actionAvailable.Icon,
                        actionAvailable.Command,
                        actionAvailable.Parameter);

                    assignedItems.Add(assignedAction);
                    AvailableActions.Remove(actionAvailable);
                }
            }

            return assignedItems;
        }

        #endregion

        public string OptionName { get; set; }

        /// <summary>
        /// Deletes the current user's stored value. The collections in memory keep their contents
        /// until Initialize runs again.
        /// </summary>
        public void ResetOption()
        {
            Session.OptionHandler.DeleteOption(OptionName, Session.CurrentUserId);
        }

        /// <summary>
        /// Creates one action per OmContainerItemType value except ContainerItemCheck, in
        /// Enum.GetValues order, and then appends "All" and "ClearClipboard". Each enum name
        /// becomes the Parameter that Load matches and that ClipboardGalleryCopy parses back with
        /// Enum.Parse.
        /// </summary>
        private List<BarItemBinding> GetAvailableClipboardActions()
        {
            List<BarItemBinding> availableActions = new List<BarItemBinding>();

            foreach (OmContainerItem.OmContainerItemType x in System.Enum.GetValues(typeof(OmContainerItem.OmContainerItemType)))
            {
                if (!x.Equals(OmContainerItem.OmContainerItemType.ContainerItemCheck))
                {
                    var itemTypeString = Session.ContainerItemHandler.ContainerItemTypeToResource(x);
                    var action = RibbonHelper.CreateGalleryItem(SessionId, itemTypeString, GetIconSourceForParameter(x.ToString()), null, x.ToString());
                    availableActions.Add(action);
                }
            }

            var copyAll = RibbonHelper.CreateGalleryItem(SessionId, GalleryActionsEditViewResource.CopyAll, GetIconSourceForParameter(CopyAll), null, CopyAll);
            var clearClipboard = RibbonHelper.CreateGalleryItem(SessionId, GalleryActionsEditViewResource.ClearClipboard, GetIconSourceForParameter(ClearClipboard), null, ClearClipboard);

            availableActions.Add(copyAll);
            availableActions.Add(clearClipboard);

            return availableActions;
        }

        #region member functions

        /// <summary>
        /// Compares the parameter by exact, case-sensitive equality. A null or empty parameter gets
        /// the copy image, and any parameter not listed returns null.
        /// </summary>
        private static System.Windows.Media.ImageSource GetIconSourceForParameter(string parameter)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                return ImageResourceHelper.GetImageSource("ImageCopyMulti");
            }

            if (parameter.Equals("All"))
            {
                return ImageResourceHelper.GetImageSource("ImageClipboardMulti");
            }

            if (parameter.Equals(nameof(ClearClipboard)))
            {
                return ImageResourceHelper.GetImageSource("ImageDelete");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemText)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeText2");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemUserName)))
            {
                return ImageResourceHelper.GetImageSource("ImageProfileMulti");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemCheck)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeCheck");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemDate)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeDate");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemEmail)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeMail");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemDecimal)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeDecimal");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemUrl)))
            {
                return ImageResourceHelper.GetImageSource("ImageWebMulti");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemList)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeList");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemMemo)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeMemo");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemPassword)))
            {
                return ImageResourceHelper.GetImageSource("ImagePasswordMulti");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeMemoPass");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemHostName)))
            {
                return ImageResourceHelper.GetImageSource("ImageNodeMulti");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemPhone)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypePhone");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemInt)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeInt");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemIp)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeHostName");
            }

            if (parameter.Equals(nameof(OmContainerItem.OmContainerItemType.ContainerItemOtp)))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeOtpMulti");
            }


            return null;
        }

        /// <summary>
        /// Returns empty text for a null or empty parameter, for ClearClipboard, and whenever no
        /// display name resolves. The name comes from AllFields for "All", from CopySelectedItem
        /// for "SelectedItem", and otherwise from the container item handler. A success message
        /// includes the clearing time unless clearing is Never, and a failure message reports the
        /// field as missing.
        /// </summary>
        private static string GetCopyNotification(HandlerSession session, string parameter, bool successful)
        {
            if (string.IsNullOrEmpty(parameter) || parameter.Equals(ClearClipboard))
            {
                return string.Empty;
            }

            string containerItemName =
                parameter.Equals(CopyAll)
                    ? GalleryActionsEditViewResource.AllFields
                    : parameter.Equals("SelectedItem")
                        ? GalleryActionsEditViewResource.CopySelectedItem
                        : session.ContainerItemHandler.ContainerItemStringToResource(parameter);

            if (string.IsNullOrEmpty(containerItemName))
            {
                return string.Empty;
            }

            if (successful)
            {
                OptionListDefaults.ClipboardClearing clipboardSeconds = session.OptionHandler.ClipboardClearingTime;

                if (clipboardSeconds == OptionListDefaults.ClipboardClearing.Never)
                {
                    return string.Format(GalleryActionsEditViewResource.CopyClipboardNotification, containerItemName);
                }

                return string.Format(GalleryActionsEditViewResource.CopyClipboardNotificationDuration, containerItemName, (int)clipboardSeconds);
            }

            return string.Format(GalleryActionsEditViewResource.CopyClipboardFieldMissing, containerItemName);
        }

        /// <summary>
        /// Returns empty text for ClearClipboard, and a failure message when the container has no
        /// items or no item of the requested type. It returns a success message after a copy, and
        /// null when the item's CopyToClipboard reports false. A null parameter throws at the first
        /// Equals.
        /// </summary>
        public static string ClipboardGalleryCopy(OmSessionId sessionId, ContainerBinding container, string parameter, Action<string, string> showInformationMessage, string reason = "")
        {
            // This check comes first so that clearing works even with a null or empty container.
            if (parameter.Equals(ClearClipboard))
            {
                System.Windows.Clipboard.Clear();
                return string.Empty;
            }

            var session = HandlerManager.GetSession(sessionId);

            if (container?.ContainerItems == null || container.ContainerItems.Count == 0)
            {
                return GetCopyNotification(session, parameter, false);
            }

            if (parameter.Equals(CopyAll))
            {
                // Each item adds "Name: value" plus Environment.NewLine. For items named User and
                // Url this gives "User: u1" NewLine "Url: site" NewLine, including the trailing
                // newline.
                var copyText = container.ContainerItems.Aggregate(string.Empty, (current, it) => current + it.ContainerItem.Name + ": " + it.ContainerItem.GetValueAsString() + System.Environment.NewLine);
                bool bypassWindowsClipboardHistory = HandlerManager.GetSession(sessionId).OptionHandler.GetBoolOption("BypassWindowsClipboardHistory");
                ClipboardHelper.CopyToClipboard(copyText, bypassWindowsClipboardHistory);
                session.OptionHandler.StartClearClipboardTimer();
                return GetCopyNotification(session, parameter, true);
            }
            else
            {
                // Any other parameter must be an OmContainerItemType name, or Enum.Parse throws
                // ArgumentException. Only the first item of that type is copied.
                OmContainerItem.OmContainerItemType itemType = (OmContainerItem.OmContainerItemType)System.Enum.Parse(typeof(OmContainerItem.OmContainerItemType), parameter);
                var item = container.ContainerItems.FirstOrDefault(i => i.ContainerItem.ContainerItemType.Equals(itemType));
                if (item == null)
                {
                    return GetCopyNotification(session, parameter, false);
                }

                // When this returns false, no timer starts and the method falls through to return
                // null.
                if (item.CopyToClipboard(sessionId, showInformationMessage, reason))
                {
                    session.OptionHandler.StartClearClipboardTimer();
                    return GetCopyNotification(session, parameter, true);
                }
            }

            return null;
        }

        public static string GetDisplayName()
        {
            return GalleryActionsEditViewResource.GalleryEditTitle;
        }

        #endregion

        #region properties

        public ObservableCollection<BarItemBinding> AvailableActions
        {
            get => _availableActions;
            set => SetProperty(ref _availableActions, value);
        }

        public BarItemBinding SelectedAvailableAction
        {
            get => _selectedAvailableAction;
            set => SetProperty(ref _selectedAvailableAction, value);
        }

        public ObservableCollection<BarItemBinding> AssignedActions
        {
            get => _assignedActions;
            set => SetProperty(ref _assignedActions, value);
        }

        #endregion
    }
}
