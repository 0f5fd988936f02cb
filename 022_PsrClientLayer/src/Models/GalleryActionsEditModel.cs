/*
 * Edits the list of actions shown in one of two galleries, selected by OptionName: the clipboard
 * gallery or the QuickStart gallery. For the clipboard, Initialize builds a pool of available
 * actions and moves the actions named in a semicolon-separated string out of that pool into
 * AssignedActions. The string is the user's stored option or the default list. In local mode the
 * string comes from the constructor, and nothing is read from or written to the option store.
 * Otherwise SaveAssignedActions writes the joined parameters back and ResetOption deletes them.
 * The static ClipboardGalleryCopy carries out a gallery click and returns the notification text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JalrotorClipboardLib;
using WelroDex;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class GalleryActionsEditModel : PsrModelBase
    {
        /// <summary>
        /// The clipboard default actions, with semicolon-separated entries
        /// </summary>
        private const string ClipboardDefaultActions = "ContainerItemUserName;ContainerItemPassword;ContainerItemUrl;ContainerItemIp;All;ClearClipboard";

        /// <summary>
        /// Action parameters that are not container item type names; ClipboardGalleryCopy tests for
        /// them before trying Enum.Parse.
        /// </summary>
        private const string CopyAll = "All";
        private const string ClearClipboard = "ClearClipboard";
        /// <summary>
        /// Option fetched by LoadClipboardActions in non-local mode; SaveAssignedActions reuses its
        /// category and group when it is set.
        /// </summary>
        private JalrotorOptionString _currentClipboardOption;
        /// <summary>
        /// Local-mode action string; replaced by the defaults when Initialize is called with reset.
        /// </summary>
        private string _displayItems;
        /// <summary>
        /// When true, LoadClipboardActions uses _displayItems, and SaveAssignedActions and
        /// ResetOption do nothing.
        /// </summary>
        private readonly bool _localMode;
        private ObservableCollection<BarItemBinding> _availableActions;
        private BarItemBinding _selectedAvailableAction;
        private ObservableCollection<BarItemBinding> _assignedActions;
        private JalrotorOptionGroup? _selectedGroup;
        private bool _isGlobalOption;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryActionsEditModel"/> class.
        /// </summary>
        /// <param name="optionName">Name of the option.</param>
        /// <param name="localMode">if set to <c>true</c> [local mode].</param>
        /// <param name="displayItems">The display items.</param>
        public GalleryActionsEditModel(string optionName, bool localMode = false, string displayItems = null, JalrotorOptionGroup? group = null)
        {
            OptionName = optionName;
            _localMode = localMode;
            _displayItems = displayItems;
            SelectedGroup = group;

            Initialize();
        }

        /// <summary>
        /// Initializes the actions.
        /// </summary>
        public void Initialize(bool reset = false)
        {
            // The current collections are emptied before new instances replace them through the
            // property setters.
            AvailableActions?.Clear();
            AssignedActions?.Clear();

            // Only local mode swaps in the defaults here. In non-local mode the stored option is
            // read again, so the defaults appear only when that option is missing or blank, for
            // example after ResetOption.
            if (reset && _localMode)
            {
                _displayItems = ClipboardDefaultActions;
            }

            if (OptionName.Equals("ClipboardGalleryActions"))
            {
                // Must come first: Load looks up and removes entries from AvailableActions, so
                // assigned actions vanish from the available pool.
                AvailableActions = new ObservableCollection<BarItemBinding>(GetAvailableClipboardActions());
                AssignedActions = new ObservableCollection<BarItemBinding>(LoadClipboardActions());
            }
            else if (OptionName.Equals("QuickStartGalleryActions"))
            {
                // QuickStart gets a fixed pair of actions and no available pool. Any other
                // OptionName leaves both lists empty, or null on the first call.
                AssignedActions = new ObservableCollection<BarItemBinding>(LoadQuickStartActions());
            }
        }

        /// <summary>
        /// Saves the assigned actions.
        /// </summary>
        public void SaveAssignedActions()
        {
            if (AssignedActions == null || _localMode)
            {
                return;
            }

            // For example, assigned UserName and Password items give
            // "ContainerItemUserName;ContainerItemPassword". An empty list gives "", which reloads
            // as the default list.
            string result = AssignedActions.Aggregate("", (current, a) => current + ($"{a.Parameter};")).TrimEnd(';');
            if (OptionName.Equals("ClipboardGalleryActions") && _currentClipboardOption != null)
            {

                // This uses the category and group of the option that was loaded, so it needs
                // LoadClipboardActions to have run in non-local mode first; when no option was
                // loaded, the empty category and default group below are used.
                Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), OptionName, _currentClipboardOption.Category,
                    _currentClipboardOption.Group, result, CurrentSession.User.Id);
            }
            else
            {
                // Used for QuickStart, and for the clipboard when no option was loaded: empty
                // category and group 0.
                Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), OptionName, string.Empty, 0, result,
                    CurrentSession.User.Id);
            }
        }

        /// <summary>
        /// Loads the clipboard actions.
        /// </summary>
        /// <returns></returns>
        private List<BarItemBinding> LoadClipboardActions()
        {
            string value;

            if (_localMode)
            {
                value = _displayItems;
            }
            else
            {
                // The as cast yields null when the option is absent or not a string option, and
                // the stored value is then treated as blank.
                _currentClipboardOption = Session.OptionHandler.GetOption(OptionName, CurrentSession.User) as JalrotorOptionString;
                value = _currentClipboardOption?.ValueString;
                // Falls back to the system group when no option was found.
                SelectedGroup = _currentClipboardOption?.Group ?? JalrotorOptionGroup.OptionGroupSystem;
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                // An option saved with every action removed is an empty string, so it reloads as
                // this default list.
                value = ClipboardDefaultActions;
            }

            return Load(value);
        }

        /// <summary>
        /// Loads the QuickStart actions
        /// </summary>
        /// <returns></returns>
        private List<BarItemBinding> LoadQuickStartActions()
        {
            // Not read from any option; the parameters "OpenUrl" and "StartApp" are fixed, and
            // only the start-application item is highlighted.
            BarItemBinding url = RibbonHelper.CreateGalleryItem(GalleryActionsEditViewResource.OpenUrl, ImageResourceHelper.GetImageSource("ImageWebMulti"), null, "OpenUrl");
            BarItemBinding startApp = RibbonHelper.CreateGalleryItem(GalleryActionsEditViewResource.StartApplication, ImageResourceHelper.GetImageSource("ImageLinkMulti"), null, "StartApp");
            startApp.HighlightElement = true;

            return new List<BarItemBinding>() { url, startApp };
        }

        /// <summary>
        /// Loads the specified actions.
        /// </summary>
        /// <param name="actionstring">The actionstring.</param>
        /// <returns></returns>
        private List<BarItemBinding> Load(string actionstring)
        {
            var actions = new List<BarItemBinding>();
            // Split keeps empty entries. They and unknown names match no available action and are
            // skipped.
            string[] s = actionstring.Split(';');

            foreach (string action in s)
            {
                // Relies on AvailableActions being set, which Initialize does before calling
                // LoadClipboardActions. The match is case-sensitive.
                BarItemBinding a = AvailableActions.FirstOrDefault(item => item.Parameter.Equals(action));

                if (a != null)
                {
                    // A new item copied from the pool entry is assigned; the pool entry itself is
                    // removed.
                    BarItemBinding binding = RibbonHelper.CreateGalleryItem(a.Caption, a.Icon, a.Command, a.Parameter);
                    actions.Add(binding);
                    // Because the match is removed, a repeated name is assigned once. For example,
                    // "All;All" yields a single All item.
                    AvailableActions.Remove(a);
                }
            }

            return actions;
        }

        /// <summary>
        /// Deletes the option.
        /// </summary>
        public void ResetOption()
        {
            if (!_localMode)
            {
                // Deletes the user's stored value, so the next non-local Initialize falls back to
                // ClipboardDefaultActions.
                Session.OptionHandler.DeleteOption(OptionName, CurrentSession.User.Id);
            }
        }

        private List<BarItemBinding> GetAvailableClipboardActions()
        {
            var availableActions = new List<BarItemBinding>();

            // Enum values are visited in declaration order, which becomes the order of the
            // available list.
            foreach (var itemType in Enum.GetValues(typeof(JalrotorContainerItemType)))
            {
                if (itemType.Equals(JalrotorContainerItemType.ContainerItemHeader))
                {
                    continue;
                }

                if (itemType.Equals(JalrotorContainerItemType.ContainerItemCheck))
                {
                    continue;
                }

                // The parameter is the enum name, the same text stored in the option string. If
                // Session is null, the caption is null.
                BarItemBinding binding = RibbonHelper.CreateGalleryItem(Session?.ContainerItemHandler.ContainerItemTypeToResource((JalrotorContainerItemType)itemType), GetIconSourceForParameter(itemType.ToString()), null, itemType.ToString());
                availableActions.Add(binding);
            }

            BarItemBinding copyAll = RibbonHelper.CreateGalleryItem(GalleryActionsEditViewResource.CopyAll, GetIconSourceForParameter(CopyAll), null, CopyAll);

            BarItemBinding clearClipboard = RibbonHelper.CreateGalleryItem(GalleryActionsEditViewResource.ClearClipboard, GetIconSourceForParameter(ClearClipboard), null, ClearClipboard);


            // The two special actions always follow the item types at the end of the pool.
            availableActions.Add(copyAll);
            availableActions.Add(clearClipboard);

            return availableActions;
        }

        /// <summary>
        /// Compared with case-sensitive Equals against "ClipboardGalleryActions" and
        /// "QuickStartGalleryActions".
        /// </summary>
        public string OptionName { get; set; }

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

        /// <summary>
        /// A new collection is built on each read, in the order system group, then security groups
        /// 1 to 4.
        /// </summary>
        public ObservableCollection<JalrotorOptionGroup> AllGroups => new ObservableCollection<JalrotorOptionGroup>()
            { JalrotorOptionGroup.OptionGroupSystem, JalrotorOptionGroup.OptionGroupSecurity1, JalrotorOptionGroup.OptionGroupSecurity2, JalrotorOptionGroup.OptionGroupSecurity3, JalrotorOptionGroup.OptionGroupSecurity4 };

        public JalrotorOptionGroup? SelectedGroup
        {
            get => _selectedGroup;
            set => SetProperty(ref _selectedGroup, value);
        }

        public bool IsGlobalOption
        {
            get => _isGlobalOption;
            set
            {
                SetProperty(ref _isGlobalOption, value);
                // ShowGroupSelection is derived from this field, so its change is raised by hand.
                OnPropertyChanged("ShowGroupSelection");
            }
        }

        /// <summary>
        /// Group selection is offered only in local mode when the option is global.
        /// </summary>
        public bool ShowGroupSelection => _localMode && _isGlobalOption;

        /// <summary>
        /// Gets the icon source for parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        private static ImageSource GetIconSourceForParameter(string parameter)
        {
            // Checked in order: empty text gets the copy icon, the two special actions come next,
            // then item type names. Any other text returns null.
            if (string.IsNullOrEmpty(parameter))
            {
                return ImageResourceHelper.GetImageSource("ImageCopyMulti");
            }

            if (parameter.Equals(CopyAll))
            {
                return ImageResourceHelper.GetImageSource("ImageClipboardMulti");
            }

            if (parameter.Equals(ClearClipboard))
            {
                return ImageResourceHelper.GetImageSource("ImageDelete");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemText.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeText2");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemUserName.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageProfileMulti");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemCheck.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeCheck");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemDate.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeDate");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemEmail.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeMail");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemDecimal.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeDecimal");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemUrl.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageWebMulti");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemList.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeList");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemMemo.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeMemo");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemPassword.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImagePasswordMulti");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemPasswordMemo.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeMemoPass");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemHostName.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageNodeMulti");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemPhone.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypePhone");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemInt.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeInt");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemIp.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeHostName");
            }

            if (parameter.Equals(JalrotorContainerItemType.ContainerItemOtp.ToString()))
            {
                return ImageResourceHelper.GetImageSource("ImageContainerItemTypeOtpMulti");
            }

            return null;
        }

        private static string GetCopyNotification(HandlerSession session, string parameter, bool successful)
        {
            // Clearing produces no copy message here; ClipboardGalleryCopy returns its own cleared
            // text instead.
            if (string.IsNullOrEmpty(parameter) || parameter.Equals(ClearClipboard))
            {
                return string.Empty;
            }

            // The label is "all fields" for All, the selected-item text for "SelectedItem", and
            // otherwise the item type's resource name. Empty text from that lookup ends in no
            // message.
            string result = parameter.Equals(CopyAll) ? GalleryActionsEditViewResource.AllFields :
                parameter.Equals("SelectedItem") ? GalleryActionsEditViewResource.CopySelectedItem :
                session.ContainerItemHandler.ContainerItemStringToResource(parameter);

            if (string.IsNullOrEmpty(result))
            {
                return string.Empty;
            }

            if (successful)
            {
                WelroDex.OptionListDefaults.ClipboardClearing clearTime = session.OptionHandler.ClipboardClearingTime;
                // Never gives a message without a time. Any other setting passes its numeric enum
                // value as the second format argument.
                return clearTime == WelroDex.OptionListDefaults.ClipboardClearing.Never
                    ? string.Format(GalleryActionsEditViewResource.CopyClipboardNotification, result)
                    : string.Format(GalleryActionsEditViewResource.CopyClipboardNotificationDuration, result, (int)clearTime);
            }

            // Reached when no matching field or no items exist.
            return string.Format(GalleryActionsEditViewResource.CopyClipboardFieldMissing, result);
        }

        /// <summary>
        /// Gets called when one clicks on an item get the clipboard gallery.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="container">The container.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="showInformationMessage">A delegate that gets called to display informations.</param>
        /// <param name="askIfBreakSeal">A delegate that gets invoked when the original value should be copied but the container is currently sealed.</param>
        /// <param name="requestSealPermission">A delegate that gets invoked when a copy request has been put up for approval.</param>
        /// <param name="showSealOverview">Show details of sealed container in a second window.</param>
        /// <param name="reason">Reason given for low reason containers.</param>
        public static string ClipboardGalleryCopy(SessionId sessionId, ContainerBinding container, string parameter, Action<string, string> showInformationMessage, Func<bool> askIfBreakSeal, Action<Guid> requestSealPermission, Action<Guid> showSealOverview, string reason = "")
        {
            // Checked before the session and container, so clearing works even without a
            // container.
            if (parameter.Equals(ClearClipboard))
            {
                Clipboard.Clear();
                return GalleryActionsEditViewResource.ClipboardCleared;
            }

            HandlerSession session = HandlerManager.GetSession(sessionId);

            // A null container or one without items returns the missing-field message, including
            // for All.
            if (container?.ContainerItems == null || container.ContainerItems.Count == 0)
            {
                return GetCopyNotification(session, parameter, false);
            }

            if (parameter.Equals(CopyAll))
            {
                // Each item becomes one line "Name: value" ending in a newline, the last line
                // included. For example, two items give "Login: abc\r\nPassword: xyz\r\n" on
                // Windows.
                string allValues = container.ContainerItems.Aggregate("", (current, it) => current + $"{it.ContainerItem.Name}: {it.ContainerItem.GetValueAsString()}" + Environment.NewLine);
                bool bypassClipboardHistory = session.OptionHandler.GetBoolOption("BypassWindowsClipboardHistory", false, false, false);
                ClipboardHelper.CopyToClipboard(allValues, bypassClipboardHistory);
                // The clearing timer starts only after a successful copy.
                session.OptionHandler.StartClearClipboardTimer();
                return GetCopyNotification(session, parameter, true);
            }

            // Any parameter other than the two special actions must name a
            // JalrotorContainerItemType member. Otherwise Enum.Parse throws to the caller.
            JalrotorContainerItemType itemType = (JalrotorContainerItemType)Enum.Parse(typeof(JalrotorContainerItemType), parameter);
            // Only the first item of that type is copied when a container holds several.
            ContainerItemBinding containerItem = container.ContainerItems.FirstOrDefault(i => i.ContainerItem.ContainerItemType.Equals(itemType));
            if (containerItem == null)
            {
                return GetCopyNotification(session, parameter, false);
            }

            // The item's own copy handles sealed containers through the passed delegates and the
            // reason.
            if (containerItem.CopyToClipboard(sessionId, askIfBreakSeal, showInformationMessage, requestSealPermission, showSealOverview, reason: reason))
            {
                session.OptionHandler.StartClearClipboardTimer();
                return GetCopyNotification(session, parameter, true);
            }
            // An unsuccessful copy returns null, unlike the empty string or missing-field text
            // returned on the other paths.
            return null;
        }
        public static string GetDisplayName()
        {
            return GalleryActionsEditViewResource.GalleryEditTitle;
        }
    }
}
