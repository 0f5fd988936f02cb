/*
 * Maintains the footer for one data item: which organisation units are involved and, once units
 * are selected, their names, roles and rights. ChangeData resets the state and calls Load, which
 * fetches the involved unit ids on a background task and builds at most four bindings. A
 * continuation on the caller's synchronization context then replaces InvolvedOrganisationUnits,
 * rebuilds the footer text and sets IsLoaded. SelectionChanged toggles a unit and loads the data
 * rights once per data item before recomputing the text. LoadOptions reads the collapsed and
 * detail options, and the Update methods write them back on background tasks.
 */
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PsrClientLib;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleRo;

namespace PsrClientLayer.Models
{
    public class DataFooterModel : PsrModelBase
    {
        #region private fields
        /// <summary>
        /// Rights entries for the current Data, keyed by LegitimateId, which is matched against
        /// both unit ids and role ids. LoadDataRights clears and refills this list, and
        /// SetFooterText and the rights helpers read it.
        /// </summary>
        private readonly List<JalrotorDataRight> _dataRights;
        /// <summary>
        /// Cleared by ChangeData, so the next SelectionChanged loads the rights of the new data
        /// item.
        /// </summary>
        private bool _dataRightsLoaded;
        private JalrotorData _data;
        private DataFooterTextBinding _dataFooterDisplayText;
        private bool _isLoaded;
        private bool _isCollapsed;
        #endregion private fields

        #region constructors and destructors
        public DataFooterModel()
        {
            // Starts collapsed until LoadOptions reads a stored value.
            IsCollapsed = true;

            InvolvedOrganisationUnits = new AddRangeObservableCollection<OrganisationUnitImageBinding>();
            _dataRights = new List<JalrotorDataRight>();
        }
        #endregion constructors and destructors

        #region public methods
        public void LoadOptions()
        {
            // The pattern match falls back to collapsed when there is no session, or when the
            // option is missing or is not a boolean option.
            if (Session?.OptionHandler.GetOption(IsCollapsedOptionName, CurrentSession.User, false) is MtoOptionBoolean isCollapsedOption)
            {
                IsCollapsed = isCollapsedOption.ValueBoolean;
            }
            else
            {
                IsCollapsed = true;
            }
            if (Session != null)
            {
                // Without a session, SelectedDetail keeps whatever value it already had.
                SelectedDetail = Session.OptionHandler.GetObjectOption<DataFooterDetail>(SelectedDetailOptionName, CurrentSession.User);
            }
        }

        public void UpdateSelectedDetailOption()
        {
            // Runs off the calling thread so the caller is not blocked. It does nothing when there
            // is no user id, and any exception is traced instead of thrown.
            Task.Run(() =>
            {
                if (CurrentSession.User?.Id == null)
                {
                    return;
                }

                try
                {
                    Session.OptionHandler.UpdateOptionObject(SelectedDetailOptionName, null, SelectedDetail,
                        CurrentSession.User.Id);
                }
                catch (Exception ex)
                {
                    PsrTrace.ReportMessage(null, "Exception on UpdateSelectedDetailOption", ex);
                }
            });
        }

        public void UpdateCollapsedOption()
        {
            Task.Run(() =>
            {
                if (CurrentSession.User?.Id == null)
                {
                    return;
                }

                // IsCollapsed is read when the task runs, not when the method is called, so a
                // later change made before the task starts is what gets stored.
                Session.OptionHandler.UpdateOption(typeof(MtoOptionBoolean), IsCollapsedOptionName,
                    null, JalrotorOptionGroup.OptionGroupSystem, IsCollapsed,
                    CurrentSession.User.Id);
            });
        }

        public IList<OrganisationUnitImageBinding> GetSelectedOrganisationUnits()
        {
            // Returns a new list in both branches, so callers may modify it without touching the
            // bound collection.
            return InvolvedOrganisationUnits.Count == 0
                ? new List<OrganisationUnitImageBinding>()
                : InvolvedOrganisationUnits.Where(ou => ou.IsSelected == true).ToList();
        }

        /// <summary>
        /// Being async void, the caller cannot await this method. A failure while loading rights
        /// goes to exceptionOccurred and skips the text update, but the selection toggle made
        /// before the load stays in place. An unknown id does nothing.
        /// </summary>
        public async void SelectionChanged(Guid organisationUnitId, Action<Exception> exceptionOccurred = null)
        {
            var organisationUnitBinding =
                InvolvedOrganisationUnits.FirstOrDefault(ou => ou.Id == organisationUnitId);
            if (organisationUnitBinding == null)
            {
                return;
            }

            organisationUnitBinding.IsSelected = !organisationUnitBinding.IsSelected;

            // Rights are loaded once per data item. Later toggles reuse _dataRights until
            // ChangeData clears the flag.
            if (!_dataRightsLoaded)
            {
                try
                {
                    await LoadAsync(LoadDataRights);
                }
                catch (Exception ex)
                {
                    exceptionOccurred?.Invoke(ex);
                    return;
                }
            }

            SetFooterText();
        }

        public void ChangeData(JalrotorData data)
        {
            // The flag and the text are cleared before Data changes, so no text from the previous
            // item stays visible while the new one loads. Load runs even when Data did not change,
            // because the setter skips only the notification.
            _dataRightsLoaded = false;
            DataFooterDisplayText = null;
            Data = data;
            Load();
        }
        #endregion public methods

        #region private methods
        private void Load()
        {
            // On an early return, InvolvedOrganisationUnits keeps its previous contents and
            // IsLoaded is not touched.
            if (Session?.Connection?.IsLoggedIn != true || Data == null || Data.Id == Guid.Empty)
            {
                return;
            }

            // Captures the item being loaded, so the background work uses it and the continuation
            // can tell whether a later ChangeData replaced it.
            var data = Data;
            Task.Run(() =>
            {
                    var result = new List<OrganisationUnitImageBinding>();

                    IList<Guid> involvedOrganisationUnitIds = null;
                    try
                    {
                        involvedOrganisationUnitIds = Session.OrganisationUnitHandler.GetInvolvedOrganisationUnit(data);
                    }
                    catch (Exception ex)
                    {
                        // A failure is traced and leaves the ids null, so the task returns an
                        // empty list.
                        PsrTrace.ReportMessage(null, "Exception on DataFooterModel LoadTemplateGroups", ex,
                            category: PsrTraceCategories.Wcf);
                    }

                    if (involvedOrganisationUnitIds == null || involvedOrganisationUnitIds.Count == 0)
                    {
                        return result;
                    }

                    if (involvedOrganisationUnitIds.Contains(Guid.Empty))
                    {
                        // Removes the empty id before the cap is applied, so it does not take one
                        // of the four slots.
                        involvedOrganisationUnitIds.Remove(Guid.Empty);
                    }

                    // For example, with six ids only the first four (OrganisationUnitCounts) get
                    // bindings.
                    foreach (var organisationUnitId in involvedOrganisationUnitIds.Take(OrganisationUnitCounts))
                    {
                        var organisationUnitBinding = new OrganisationUnitImageBinding(organisationUnitId,
                            Session.OrganisationUnitHandler.GetCachedOrganisationUnit(organisationUnitId));
                        result.Add(organisationUnitBinding);
                    }

                    return result;
            }).ContinueWith(t =>
            {
                // Stale results are dropped by reference comparison when Data was replaced while
                // the task ran.
                if (!ReferenceEquals(data, Data))
                {
                    return;
                }

                InvolvedOrganisationUnits.Clear();
                // For a faulted task the collection stays empty, and Result is never read.
                if (!t.IsFaulted && t.Result != null && t.Result.Count > 0)
                {
                    InvolvedOrganisationUnits.AddRange(t.Result);
                }

                // New bindings start unselected, so this shows all unit names.
                SetFooterText();
                IsLoaded = true;

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Joins the display names with ", ". A unit that is not a user is passed as null through
        /// the as-cast. The separator is added only once the text is non-empty, so if the first
        /// name is empty the second name gets no leading separator.
        /// </summary>
        private static string GetUnitNames(ICollection<OrganisationUnitImageBinding> organisationUnitImageBindings)
        {
            var unitNames = string.Empty;
            foreach (var organisationUnitImageBinding in organisationUnitImageBindings)
            {
                if (!string.IsNullOrEmpty(unitNames))
                {
                    unitNames += ", ";
                }

                unitNames += OrganisationUnitHelper.GetUserDisplayName(organisationUnitImageBinding.OrganisationUnit as JalrotorOrganisationUnitUser);
            }

            return unitNames;
        }

        /// <summary>
        /// Chooses the text as follows. With no selection, all unit names are shown. With several
        /// selected and rights loaded, the selected names are shown. Otherwise the first selected
        /// unit is described with its roles and rights.
        /// </summary>
        private void SetFooterText()
        {
            var selectedOrganisationUnits = GetSelectedOrganisationUnits();
            if (selectedOrganisationUnits.Count == 0)
            {
                DataFooterDisplayText = new DataFooterTextBinding(GetUnitNames(InvolvedOrganisationUnits), null) { IsFirstTextStrong = true };
                return;
            }

            // When several units are selected but no rights are loaded, control falls through and
            // only the first selected unit is described.
            if (selectedOrganisationUnits.Count != 1)
            {
                if (_dataRights.Count > 0)
                {
                    DataFooterDisplayText = new DataFooterTextBinding(GetUnitNames(selectedOrganisationUnits), null) { IsFirstTextStrong = true };
                    return;
                }
            }

            var firstUnitBinding = selectedOrganisationUnits.FirstOrDefault();
            if (firstUnitBinding?.OrganisationUnit == null)
            {
                DataFooterDisplayText = new DataFooterTextBinding(PsrClientLayer.Utils.OrganisationUnitHelper.GetUserDisplayName(null), null) { IsFirstTextStrong = true };
                return;
            }

            string userDisplayName = OrganisationUnitHelper.GetUserDisplayName(firstUnitBinding.OrganisationUnit as JalrotorOrganisationUnitUser, firstUnitBinding.OrganisationUnit.Id);
            // A unit with its own rights entry uses the RightsText set in LoadDataRights.
            // Otherwise its rights are derived from those of its roles that have entries.
            if (_dataRights.FirstOrDefault(e => e.LegitimateId == firstUnitBinding.OrganisationUnit.Id) == null)
            {
                // Gets the session from HandlerManager by SessionId rather than from the Session
                // property.
                var session = HandlerManager.GetSession(SessionId);
                var ownRoles = session.RoleHandler.GetUserRoles(firstUnitBinding.OrganisationUnit.Id);
                var roleNames = string.Empty;
                var roleRightList = new List<Rights>();
                if (ownRoles.Count == 0)
                {
                    // A unit without roles shows its existing RightsText, which is empty if it had
                    // no rights entry.
                    DataFooterDisplayText = new DataFooterTextBinding(userDisplayName, firstUnitBinding.RightsText) { IsFirstTextStrong = true };
                    return;
                }

                foreach (var role in ownRoles)
                {
                    var ownRole = _dataRights.FirstOrDefault(e => e.LegitimateId == role.Id);
                    if (ownRole != null)
                    {
                        if (!string.IsNullOrEmpty(roleNames))
                        {
                            roleNames += ", ";
                        }

                        roleNames += role.RoleName;

                        // Merges the rights of all matching roles without duplicates. For example,
                        // Read and Write plus Write and Delete gives Read, Write, Delete.
                        var ownRightList = LoadRights(ownRole.LegitimateId).Where(right => !roleRightList.Contains(right));
                        foreach (var ownRight in ownRightList)
                        {
                            roleRightList.Add(ownRight);
                        }
                    }
                }

                // Overwrites the binding's RightsText, which falls back to the NoRight resource
                // when nothing was collected.
                firstUnitBinding.RightsText = LoadRightsTextByRightList(roleRightList);
                if (string.IsNullOrWhiteSpace(firstUnitBinding.RightsText))
                {
                    firstUnitBinding.RightsText = DataFooterViewResource.NoRight;
                }

                if (string.IsNullOrEmpty(roleNames))
                {
                    DataFooterDisplayText = new DataFooterTextBinding(userDisplayName, firstUnitBinding.RightsText) { IsFirstTextStrong = true };
                    return;
                }

                // The resource format receives the display name as argument 0 and the comma-joined
                // role names as argument 1.
                DataFooterDisplayText = new DataFooterTextBinding(string.Format(DataFooterViewResource.ExtendedOrganisationUnitName, userDisplayName, roleNames), firstUnitBinding.RightsText) { IsFirstTextStrong = true };
                return;
            }

            DataFooterDisplayText = new DataFooterTextBinding(userDisplayName, firstUnitBinding.RightsText) { IsFirstTextStrong = true };
        }

        private string LoadRightsText(Guid organisationsUnitId)
        {
            if (_dataRights.Count == 0)
            {
                return string.Empty;
            }

            var dataRight = _dataRights.FirstOrDefault(r => r.LegitimateId == organisationsUnitId);
            if (dataRight == null)
            {
                return string.Empty;
            }

            // Keeps each Rights value whose bits all lie within dataRight.Rights. A zero-valued
            // member, if one exists, always passes this test.
            var flags = Enum.GetValues(typeof(Rights)).OfType<Rights>().Where(right => (dataRight.Rights | right) == dataRight.Rights).ToList();
            return string.Join(", ", LoadRightsTextByRightList(flags));
        }

        /// <summary>
        /// Maps each right to text through RightHandler.GetRightsString and joins the results with
        /// ", ". An empty list gives an empty string.
        /// </summary>
        private string LoadRightsTextByRightList(List<Rights> rightList)
        {
            if (rightList.Count == 0)
            {
                return string.Empty;
            }

            var loadRightsText = rightList.Select(r => Session.RightHandler.GetRightsString(r));
            return string.Join(", ", loadRightsText);
        }

        /// <summary>
        /// Uses the same bit-subset filter as LoadRightsText but returns the enum values, which
        /// SetFooterText merges across roles.
        /// </summary>
        private List<Rights> LoadRights(Guid organisationsUnitId)
        {
            if (_dataRights.Count == 0)
            {
                return new List<Rights>();
            }

            var dataRight = _dataRights.FirstOrDefault(r => r.LegitimateId == organisationsUnitId);
            if (dataRight == null)
            {
                return new List<Rights>();
            }

            return Enum.GetValues(typeof(Rights)).OfType<Rights>().Where(right => (dataRight.Rights | right) == dataRight.Rights).ToList();
        }

        private bool LoadDataRights()
        {
            // Cleared first so entries from the previous data item never survive. Returning false
            // with no Data leaves _dataRightsLoaded false, so the next SelectionChanged tries
            // again.
            _dataRights.Clear();
            if (Data == null)
            {
                return false;
            }

            var rights = Session.RightHandler.GetLegitimateDataRights(Data.Id);
            // A null result is tolerated, and the units then get empty rights text.
            if (rights != null)
            {
                _dataRights.AddRange(rights);
            }

            foreach (var organisationUnitImageBinding in InvolvedOrganisationUnits)
            {
                // Precomputes the direct-rights text for every involved unit. SetFooterText later
                // shows it or replaces it with role-derived text.
                organisationUnitImageBinding.RightsText = LoadRightsText(organisationUnitImageBinding.Id);
            }
            _dataRightsLoaded = true;
            return true;
        }
        #endregion private methods

        #region public properties
        public const double ReadingAreaMaxHeight = 300;
        /// <summary>
        /// Maximum number of involved units that Load turns into bindings.
        /// </summary>
        public const int OrganisationUnitCounts = 4;
        public const int LoadFooterDelay = 1000;

        public JalrotorData Data
        {
            get => _data;
            set
            {
                // When the value is the same, no notification is raised.
                if (Data == value)
                {
                    return;
                }

                _data = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Always notifies, even for an equal value, so setting null in ChangeData always refreshes
        /// the binding.
        /// </summary>
        public DataFooterTextBinding DataFooterDisplayText
        {
            get => _dataFooterDisplayText;
            set
            {
                _dataFooterDisplayText = value;
                OnPropertyChanged();
            }
        }

        public bool IsLoaded
        {
            get => _isLoaded;
            set => SetProperty(ref _isLoaded, value);
        }
        public bool IsCollapsed
        {
            get => _isCollapsed;
            set => SetProperty(ref _isCollapsed, value);
        }
        public DataFooterDetail SelectedDetail { get; set; }
        /// <summary>
        /// Option keys are assigned from outside and used both to read and to write the options.
        /// They must be set before LoadOptions or the Update methods run.
        /// </summary>
        public string IsCollapsedOptionName { get; set; }
        public string SelectedDetailOptionName { get; set; }
        public AddRangeObservableCollection<OrganisationUnitImageBinding> InvolvedOrganisationUnits { get; }
        #endregion public properties
    }

    /// <summary>
    /// Footer entry for one involved unit. Only IsSelected raises a change notification; changes to
    /// RightsText or OrganisationUnit do not.
    /// </summary>
    public class OrganisationUnitImageBinding : PsrBindableBase
    {
        #region private fields
        private bool _isSelected;
        #endregion private fields

        #region constructors and destructors
        /// <summary>
        /// Keeps the id separately from the unit, since SetFooterText allows OrganisationUnit to be
        /// null.
        /// </summary>
        public OrganisationUnitImageBinding(Guid id, JalrotorOrganisationUnit unit)
        {
            Id = id;
            OrganisationUnit = unit;
        }
        #endregion constructors and destructors

        #region public properties
        public Guid Id { get; set; }
        public JalrotorOrganisationUnit OrganisationUnit { get; set; }
        public string RightsText { get; set; }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }
        #endregion public properties
    }

    /// <summary>
    /// Two-part footer text: the first part holds names and roles and the second holds rights.
    /// Every setter notifies unconditionally, including the IsFirstTextStrong value set by the
    /// object initializers after construction.
    /// </summary>
    public class DataFooterTextBinding : PsrBindableBase
    {
        #region private fields
        private string _firstText;
        private bool _isFirstTextStrong;
        private string _secondText;
        #endregion private fields

        #region constructors and destructors
        public DataFooterTextBinding(string firstText, string secondText)
        {
            FirstText = firstText;
            SecondText = secondText;
        }
        #endregion constructors and destructors

        #region public properties
        public string FirstText
        {
            get => _firstText;
            set
            {
                _firstText = value;
                OnPropertyChanged();
            }
        }
        public bool IsFirstTextStrong
        {
            get => _isFirstTextStrong;
            set
            {
                _isFirstTextStrong = value;
                OnPropertyChanged();
            }
        }
        public string SecondText
        {
            get => _secondText;
            set
            {
                _secondText = value;
                OnPropertyChanged();
            }
        }
        #endregion public properties
    }
}
