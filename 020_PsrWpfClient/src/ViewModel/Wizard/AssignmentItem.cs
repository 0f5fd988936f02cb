/*
 * Models one source column of an import wizard: the column name it comes from, the list of target
 * fields it feeds, an action type, and the kind of container item it should become. The
 * constructor stores the column name and at once derives a default item type from it. KeePass CSV
 * columns named "Notes" and "ExpiryTime" map straight to memo and date. Any other name is
 * compared, ignoring case, with localized resource texts in German and in the invariant culture,
 * and falls back to text when nothing matches. Setting the action type or item type raises change
 * notification and then runs an optional callback for the owning view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using PsrClientLayer.Base;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using static PsrClientLayer.Models.BaseImportModel;

namespace PsrWpfClient.ViewModel.Wizard
{
    public class AssignmentItem : BaseErrorCheckedModel
    {
        /// <summary>
        /// Target fields this source column is assigned to; replacing the whole collection raises
        /// change notification through SetProperty, but changes inside the collection are not seen
        /// here.
        /// </summary>
        private ObservableCollection<WizardFieldAssignmentItemViewModel> _assignedToList;

        private AssignmentActionType _assignmentActionType;

        private JalrotorContainerItemType _containerItemType;

        /// <summary>
        /// The import type is nullable; with null, only the resource-based name matching runs and
        /// the KeePass-specific cases are skipped.
        /// </summary>
        public AssignmentItem(string assignedFrom, SupportedImportTypes? importType)
        {
            AssignedFrom = assignedFrom;
            // Must come after AssignedFrom is set, because every comparison in the default
            // selection reads it. Callbacks set in an object initializer are still null at this
            // point, so the default assignment does not run OnContainerItemTypeChangedAction.
            SetDefaultContainerItemType(importType);
        }

        /// <summary>
        /// Runs after every assignment to ContainerItemType, whatever SetProperty reports, so it
        /// fires even when the new value equals the old one.
        /// </summary>
        public Action OnContainerItemTypeChangedAction { get; set; }
        public string AssignedFrom { get; set; }

        public ObservableCollection<WizardFieldAssignmentItemViewModel> AssignedToList
        {
            get { return _assignedToList; }
            set { SetProperty(ref _assignedToList, value); }
        }

        /// <summary>
        /// Same pattern as ContainerItemType: the field is stored and notified first, then
        /// AssignmentActionTypeChangedAction runs on every set.
        /// </summary>
        public AssignmentActionType AssignmentActionType
        {
            get { return _assignmentActionType; }
            set
            {
                SetProperty(ref _assignmentActionType, value);
                AssignmentActionTypeChangedAction?.Invoke();
            }
        }

        public JalrotorContainerItemType ContainerItemType
        {
            get { return _containerItemType; }
            set
            {
                SetProperty(ref _containerItemType, value);
                // Runs after SetProperty, so a handler reading ContainerItemType already sees the
                // new value.
                OnContainerItemTypeChangedAction?.Invoke();
            }
        }

        public Action AssignmentActionTypeChangedAction { get; set; }

        /// <summary>
        /// Reads a wizard resource string for an explicit culture instead of the UI culture, so one
        /// column name can be checked against two languages. new CultureInfo("") is the invariant
        /// culture, so the neutral resources are used for it.
        /// </summary>
        private static string GetStringFromRessource(string ressourceKey, CultureInfo cultureInfo)
        {
            return WizardFieldAssignmentViewResource.ResourceManager.GetString(ressourceKey, cultureInfo);
        }

        private void SetDefaultContainerItemType(SupportedImportTypes? importType)
        {
            if (importType != null)
            {
                // KeePass CSV column names are fixed, so they are compared ordinally and
                // case-sensitively, unlike the resource checks below. Each match returns early so
                // the generic chain cannot overwrite the chosen type.
                if (importType == SupportedImportTypes.KeepassCsv)
                {
                    // For example, a KeePass column "Notes" becomes a memo item, while "notes" in
                    // lower case misses this check and goes on to the resource comparisons.
                    if (string.Equals(AssignedFrom, "Notes"))
                    {
                        ContainerItemType = JalrotorContainerItemType.ContainerItemMemo;
                        return;
                    }

                    if (string.Equals(AssignedFrom, "ExpiryTime"))
                    {
                        ContainerItemType = JalrotorContainerItemType.ContainerItemDate;
                        return;
                    }
                }
            }

            // Each branch accepts the column name if it equals the German or the invariant
            // resource text for that item type, ignoring case under the current culture. The
            // branches are tested in order and the first match wins, so a name equal to texts of
            // two types takes the earlier type.
            if (string.Equals(AssignedFrom,
                          GetStringFromRessource("ColumnContainerItemTypePassword", new CultureInfo("de")),
                          StringComparison.CurrentCultureIgnoreCase)
                      || string.Equals(AssignedFrom,
                          GetStringFromRessource("ColumnContainerItemTypePassword", new CultureInfo("")),
                          StringComparison.CurrentCultureIgnoreCase))
            {
                ContainerItemType = JalrotorContainerItemType.ContainerItemPassword;
            }

            else if (string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeEmail1", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeEmail1", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeEmail2", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeEmail2", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase))
            {
                // Email has two resource keys, each checked in both cultures, so four different
                // spellings lead here.
                ContainerItemType = JalrotorContainerItemType.ContainerItemEmail;
            }

            else if (string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeUrl", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeUrl", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase))
            {
                ContainerItemType = JalrotorContainerItemType.ContainerItemUrl;
            }

            else if (string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeUserName1", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeUserName1", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeUserName2", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeUserName2", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase))
            {
                // Like email, two user name keys across two cultures give four accepted spellings.
                ContainerItemType = JalrotorContainerItemType.ContainerItemUserName;
            }

            else if (string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeDate", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeDate", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase))
            {
                // Date can also be reached earlier through the KeePass "ExpiryTime" case, which
                // skips this comparison.
                ContainerItemType = JalrotorContainerItemType.ContainerItemDate;
            }
            else if (string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeIp1", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeIp1", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeIp2", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeIp2", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase))
            {
                // Two IP keys, each in both cultures, lead to the IP item type.
                ContainerItemType = JalrotorContainerItemType.ContainerItemIp;
            }
            else if (string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeMemo", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeMemo", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase))
            {
                // Memo is likewise reachable through the KeePass "Notes" shortcut; this branch
                // covers other import types and the resource texts.
                ContainerItemType = JalrotorContainerItemType.ContainerItemMemo;
            }

            else if (string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeHostname", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeHostname", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase))
            {
                ContainerItemType = JalrotorContainerItemType.ContainerItemHostName;
            }
            else if (string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeOtp", new CultureInfo("de")),
                         StringComparison.CurrentCultureIgnoreCase)
                     || string.Equals(AssignedFrom,
                         GetStringFromRessource("ColumnContainerItemTypeOtp", new CultureInfo("")),
                         StringComparison.CurrentCultureIgnoreCase))
            {
                // One key in two cultures selects the OTP item type.
                ContainerItemType = JalrotorContainerItemType.ContainerItemOtp;
            }
            else
            {
                // Any column name matching none of the resource texts, such as a free-form custom
                // header, becomes a plain text item.
                ContainerItemType = JalrotorContainerItemType.ContainerItemText;
            }
        }

        /// <summary>
        /// The base class requires this override; it does nothing here, and the collection and
        /// callbacks are not cleared on dispose.
        /// </summary>
        protected override void DisposeModel()
        {
        }
    }
}
