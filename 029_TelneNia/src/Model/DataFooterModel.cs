/*
 * Keeps the state behind a data footer. For the entry passed to ChangeData, a background task
 * loads the organisation units involved and the data rights held on the entry. The result is then
 * moved to the calling synchronization context, where it fills InvolvedOrganisationUnits and
 * builds the footer text. The footer text is rebuilt as a new DataFooterTextBinding whenever the
 * unit list or a unit's selection changes, and shows either a comma-separated list of names or one
 * unit's name with its rights. The collapsed state and the selected detail are stored as per-user
 * options under names the owner assigns beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleRo;
using TelneNia.Base;
using TelneNia.Extensions;
using TelneNia.Handler;
using TelneNia.Utils;
using PelreTec.Structure;

namespace TelneNia.Model
{
    public class DataFooterModel : PsrModelBase
    {
        #region fields

        // Maximale Höhe der Lese-Anzeige: 5 Zeilen (ohne Scrollbalken) (HB-3847)
        public const double ReadingAreaMaxHeight = 300.0;
        // Gibt die maximale Anzahl der anzuzeigenden Organisationseinheiten mit der Ebene '1' an (HB-3113).
        public const int OrganisationUnitCounts = 4;

        public const int LoadFooterDelay = 1000;
        /// <summary>
        /// Rights entries for the loaded entry. Load refills them, SetFooterText uses the count to
        /// pick a layout, and the rights methods search them for one unit's entry.
        /// </summary>
        private readonly List<OmDataRight> _dataRights;
        private OmDataEntity _data;
        private DataFooterTextBinding _dataFooterDisplayText;
        private bool _isLoaded;
        private bool _isCollapsed;

        #endregion

        #region constructor

        public DataFooterModel(OmSessionId sessionId) : base(sessionId)
        {
            // Starts collapsed. LoadOptions later replaces this with the stored option.
            this.IsCollapsed = true;
            this.InvolvedOrganisationUnits = new AddRangeObservableCollection<OrganisationUnitImageBinding>();
            this._dataRights = new List<OmDataRight>();
        }

        #endregion

        #region Methods

        #region public methods

        /// <summary>
        /// Load the delayed options
        /// </summary>
        public void LoadOptions()
        {
            // Both option names must be assigned before this call, because they are the keys of
            // both lookups.
            OmOption option = this.Session.OptionHandler.GetOption(this.IsCollapsedOptionName, this.Session.CurrentUser);
            // A missing option, or one that is not a boolean option, yields true. The footer
            // therefore stays collapsed unless a stored boolean says false.
            this.IsCollapsed = option is not OmOptionBoolean booleanOption || booleanOption.ValueBoolean;

            this.SelectedDetail = this.Session.OptionHandler.GetObjectOption<DataFooterDetail>(this.SelectedDetailOptionName, this.Session.CurrentUser);
        }

        /// <summary>
        /// Update the selected detail option and save it
        /// </summary>
        public void UpdateSelectedDetailOption()
        {
            // The save runs on a background task, so SelectedDetail is read when the task runs,
            // not when this method is called.
            Task.Run(() =>
            {
                Guid? currentUserId = this.Session.CurrentUser?.Id;
                // Without a signed-in user there is no owner for the option, so nothing is saved.
                if (currentUserId == null)
                {
                    return;
                }

                this.Session.OptionHandler.UpdateOptionObject(this.SelectedDetailOptionName, null, this.SelectedDetail, currentUserId);
            });
        }

        /// <summary>
        /// Update the collapse option and save it
        /// </summary>
        public void UpdateCollapsedOption()
        {
            // Like the detail option, IsCollapsed is read when the task runs and is saved only for
            // a signed-in user.
            Task.Run(() =>
            {
                Guid? currentUserId = this.Session.CurrentUser?.Id;
                if (currentUserId == null)
                {
                    return;
                }

                this.Session.OptionHandler.UpdateOption<OmOptionBoolean>(this.IsCollapsedOptionName, null, OmOptionGroup.OptionGroupSystem, this.IsCollapsed, currentUserId);
            });
        }

        public IList<OrganisationUnitImageBinding> GetSelectedOrganisationUnits()
        {
            // Returns a new list on every call, so callers can change it without touching the
            // collection. The list is empty when nothing is selected.
            return this.InvolvedOrganisationUnits.Count != 0 ? this.InvolvedOrganisationUnits.Where(ou => ou.IsSelected).ToList() : new List<OrganisationUnitImageBinding>();
        }

        public void SelectionChanged(Guid organisationUnitId)
        {
            // Unknown ids are ignored. A found unit has its selection flipped and the text
            // rebuilt, so a second call with the same id restores the previous text.
            OrganisationUnitImageBinding organisationUnitImageBinding = this.InvolvedOrganisationUnits.FirstOrDefault(ou => ou.Id == organisationUnitId);
            if (organisationUnitImageBinding == null)
            {
                return;
            }

            organisationUnitImageBinding.IsSelected = !organisationUnitImageBinding.IsSelected;
            this.SetFooterText();
        }

        public void ChangeData(OmDataEntity data)
        {
            // Clearing the text first stops the previous entry's footer from showing while the new
            // one loads. A null or unsaved entry leaves the text cleared, because Load returns
            // early.
            this.DataFooterDisplayText = null;
            this.Data = data;
            this.Load();
        }

        #endregion

        #region private methods

        private void Load()
        {
            // Null data or an empty id leaves the unit collection, the rights and IsLoaded as they
            // were.
            if (this.Data == null || this.Data.Id == Guid.Empty)
            {
                return;
            }

            // The id is copied before the task starts, so the background work loads the entry
            // asked for even if Data changes meanwhile.
            Guid dataId = this.Data.Id;
            Task.Run(() =>
                {
                    List<OrganisationUnitImageBinding> bindings = new();

                    // Only the current user is added as an involved unit, with the user id as the
                    // binding id.
                    OrganisationUnitImageBinding organisationUnitImageBinding = new(this.SessionId, this.Session.CurrentUserId, this.Session.CurrentUser)
                    {
                        OrganisationUnit = this.Session.CurrentUser
                    };
                    bindings.Add(organisationUnitImageBinding);

                    // The list is cleared before the lookup, so a null result leaves it empty
                    // rather than holding the previous entry's rights.
                    this._dataRights.Clear();
                    IEnumerable<OmDataRight> dataRights = this.Session.RightHandler.GetLegitimateDataRights(dataId);
                    if (dataRights != null)
                    {
                        this._dataRights.AddRange(dataRights);
                    }

                    return bindings;
                })
                .ContinueWith(t =>
                {
                    // This continuation runs on the synchronization context that was current when
                    // Load was called, so the observable collection and the text change there.
                    // FromCurrentSynchronizationContext throws when no context is set.
                    this.InvolvedOrganisationUnits.Clear();

                    // IsFaulted is tested first so Result, which would rethrow, is not read on a
                    // failed task. After a failure the collection stays empty, but the text is
                    // still rebuilt and IsLoaded is still set.
                    if (!t.IsFaulted && t.Result != null && t.Result.Count > 0)
                    {
                        this.InvolvedOrganisationUnits.AddRange(t.Result);
                    }

                    this.SetFooterText();
                    this.IsLoaded = true;
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Joins display names with ", ", so units A and B give "A, B". The separator is added only
        /// after non-empty text, so an empty first name gets no leading comma. The as-cast passes
        /// null for units that are not users.
        /// </summary>
        private static string GetUnitNames(ICollection<OrganisationUnitImageBinding> organisationUnitImageBindings)
        {
            string unitNames = string.Empty;

            foreach (OrganisationUnitImageBinding organisationUnitImageBinding in organisationUnitImageBindings)
            {
                if (!string.IsNullOrEmpty(unitNames))
                {
                    unitNames += ", ";
                }

                unitNames += OrganisationUnitHelper.GetUserDisplayName(organisationUnitImageBinding.OrganisationUnit as OmOrganisationUnitUser);
            }

            return unitNames;
        }

        /// <summary>
        /// Chooses one of three layouts. With no unit selected, all involved names are shown. With
        /// two or more selected and rights loaded, the selected names are shown. In every other
        /// case, the first selected unit's name is shown with its rights. For example, two selected
        /// units with an empty rights list take that last path and get an empty second line.
        /// </summary>
        private void SetFooterText()
        {
            IList<OrganisationUnitImageBinding> organisationUnits = this.GetSelectedOrganisationUnits();
            if (organisationUnits.Count == 0)
            {
                this.DataFooterDisplayText = new DataFooterTextBinding(this.SessionId, GetUnitNames(this.InvolvedOrganisationUnits), null) { IsFirstTextStrong = true };
            }
            else if (organisationUnits.Count != 1 && this._dataRights.Count > 0)
            {
                this.DataFooterDisplayText = new DataFooterTextBinding(this.SessionId, GetUnitNames(organisationUnits), null) { IsFirstTextStrong = true };
            }
            else
            {
                OrganisationUnitImageBinding organisationUnitImageBinding = organisationUnits.FirstOrDefault();
                // A binding without an organisation unit falls back to the parameterless display
                // name and no second line.
                if (organisationUnitImageBinding?.OrganisationUnit == null)
                {
                    this.DataFooterDisplayText = new DataFooterTextBinding(this.SessionId, OrganisationUnitHelper.GetUserDisplayName(), null) { IsFirstTextStrong = true };
                    return;
                }

                string userName = OrganisationUnitHelper.GetUserDisplayName(organisationUnitImageBinding.OrganisationUnit as OmOrganisationUnitUser, organisationUnitImageBinding.OrganisationUnit.Id);
                // The second line lists the rights this unit holds on the loaded entry.
                this.DataFooterDisplayText = new DataFooterTextBinding(this.SessionId, userName, this.LoadRightsText(organisationUnitImageBinding.OrganisationUnit.Id)) { IsFirstTextStrong = true };
            }
        }

        private string LoadRightsText(Guid organisationsUnitId)
        {
            if (this._dataRights.Count == 0)
            {
                return string.Empty;
            }

            // Only the first rights entry found for the unit is used.
            OmDataRight dataRight = this._dataRights.FirstOrDefault(r => r.LegitimateId == organisationsUnitId);

            if (dataRight == null)
            {
                return string.Empty;
            }

            // Keeps each OmRights value whose bits are all set in the entry's rights. With Rights
            // 0b0101, the value 0b0001 gives 0b0101 and is kept, while 0b0010 gives 0b0111 and is
            // dropped. A member with value zero would always pass.
            List<OmRights> rights = Enum.GetValues(typeof(OmRights)).OfType<OmRights>().Where(right => (dataRight.Rights | right) == dataRight.Rights).ToList();

            return string.Join(", ", this.LoadRightsTextByRightList(rights));
        }

        private string LoadRightsTextByRightList(List<OmRights> rightList)
        {
            if (rightList.Count == 0)
            {
                return string.Empty;
            }

            // Each right is turned into text by the right handler. An empty list returns before
            // any lookup.
            IEnumerable<string> rights = rightList.Select(r => this.Session.RightHandler.GetRightsString(r));

            return string.Join(", ", rights);
        }

        /// <summary>
        /// Uses the same lookup and bit test as LoadRightsText but returns the rights themselves.
        /// The result is an empty list when no rights are loaded or the unit has no entry.
        /// </summary>
        private List<OmRights> LoadRights(Guid organisationsUnitId)
        {
            if (this._dataRights.Count == 0)
            {
                return new List<OmRights>();
            }

            OmDataRight dataRight = this._dataRights.FirstOrDefault(r => r.LegitimateId == organisationsUnitId);

            if (dataRight == null)
            {
                return new List<OmRights>();
            }

            return Enum.GetValues(typeof(OmRights)).OfType<OmRights>().Where(right => (dataRight.Rights | right) == dataRight.Rights).ToList();
        }

        #endregion

        #endregion

        #region properties

        /// <summary>
        /// loaded data (parentObject or the selected item)
        /// </summary>
        public OmDataEntity Data
        {
            get => this._data;
            set
            {
                // Assigning the value already held raises no notification.
                if (this.Data == value)
                {
                    return;
                }

                this._data = value;
                this.OnPropertyChanged(nameof(this.Data));
            }
        }

        public DataFooterTextBinding DataFooterDisplayText
        {
            get => this._dataFooterDisplayText;
            set
            {
                // Notifies on every assignment. SetFooterText always assigns a new binding rather
                // than changing the current one.
                this._dataFooterDisplayText = value;
                this.OnPropertyChanged(nameof(this.DataFooterDisplayText));
            }
        }

        public bool IsLoaded
        {
            get => this._isLoaded;
            // Set only by the continuation in Load. ChangeData does not reset it.
            set => this.SetProperty(ref this._isLoaded, value);
        }

        public bool IsCollapsed
        {
            get => this._isCollapsed;
            set => this.SetProperty(ref this._isCollapsed, value);
        }

        /// <summary>
        /// The selected data view option from <see cref="DataFooterDetail"/>
        /// </summary>
        public DataFooterDetail SelectedDetail { get; set; }

        /// <summary>
        /// The is collapsed option name, for loading of unformatted option
        /// </summary>
        public string IsCollapsedOptionName { get; set; }

        /// <summary>
        /// The selected detail option name, for loading of unformatted option
        /// </summary>
        public string SelectedDetailOptionName { get; set; }  

        // ReSharper disable once MemberCanBePrivate.Global
        /// <summary>
        /// Involved Organisation Units (Eigentümer, Freigabe für)
        /// </summary>
        public AddRangeObservableCollection<OrganisationUnitImageBinding> InvolvedOrganisationUnits { get; }

        #endregion
    }
}
