/*
 * View model for a user profile card widget. WidgetContentChanged picks a user, then Refresh fills
 * the contact fields at once, loads role memberships on a background task, and builds the user's
 * chain of parent organisation units from the node list for the session. Each of the three
 * visibility flags calls RefreshTabIndex when set, so the selected tab moves off a tab that became
 * hidden. Changes in the node list rebuild the tree on the dispatcher, and Dispose removes that
 * subscription.
 */
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using PsrWpfClient.ViewModel.Base;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace PsrWpfClient.ViewModel.Profiles
{
    public class UserProfileCardViewModel : PsrViewModelBase, IWidgetContentChanged, IWidgetBase
    {
        private readonly SingletonOrganisationUnitNodesList _organisationUnitNodesList;
        private bool _showGeneralInformations = true;
        private int _selectedTabIndex;
        private ImageSource _userProfileImageSource;
        private bool _isFocused;
        private JalrotorOrganisationUnitUser _user;
        private string _displayName;
        private bool _isContactGroupVisible;
        private bool _isOrganisationGroupVisible;
        private bool _isMembershipVisible;
        private ObservableCollection<OrganisationUnitNode> _organisationUnitNodes;

        /// <summary>
        /// The flags given here are kept for the view. The handler added below holds this instance
        /// from the node list until Dispose removes it.
        /// </summary>
        public UserProfileCardViewModel(bool showBorder = true, bool showContactTab = true)
        {
            this.ShowBorder = showBorder;
            this.ShowContactTab = showContactTab;
            this.AddTabDocumentOptions(showBorder, showContactTab);
            RolesMemberships = new AddRangeObservableCollection<JalrotorRole>();

            _organisationUnitNodesList = SingletonOrganisationUnitNodesList.GetInstance(App.Client.SessionId);
            _organisationUnitNodesList.PropertyChanged += OuListModelPropertyChanged;
        }

        private void OuListModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Invoke runs InitializeOuTree on the UI thread and blocks the thread raising the
            // event until it reaches its first await. With no Application or Dispatcher the call
            // is skipped.
            Application.Current?.Dispatcher?.Invoke(InitializeOuTree);
        }

        public bool ShowBorder { get; }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set => SetProperty(ref _selectedTabIndex, value, () => SelectedTabIndex);
        }

        public ImageSource UserProfileImageSource
        {
            get => _userProfileImageSource;
            private set => SetProperty(ref _userProfileImageSource, value, () => UserProfileImageSource);
        }

        public bool IsFocused
        {
            get => _isFocused;
            set => SetProperty(ref _isFocused, value, () => IsFocused);
        }

        public JalrotorOrganisationUnitUser User
        {
            get => _user;
            set => SetProperty(ref _user, value, () => User);
        }

        public string DisplayName
        {
            get => _displayName;
            private set => SetProperty(ref _displayName, value, () => DisplayName);
        }

        public bool IsContactGroupVisible
        {
            // ShowContactTab overrides the stored flag, so with the contact tab disabled the group
            // reads as hidden whatever RefreshContact set.
            get => ShowContactTab && _isContactGroupVisible;
            private set
            {
                SetProperty(ref _isContactGroupVisible, value, () => IsContactGroupVisible);
                // Runs on every assignment, even when SetProperty saw no change, so the selected
                // tab is checked each time contact data is refreshed.
                RefreshTabIndex();
            }
        }

        public bool IsOrganisationGroupVisible
        {
            get => _isOrganisationGroupVisible;
            private set
            {
                SetProperty(ref _isOrganisationGroupVisible, value, () => IsOrganisationGroupVisible);
                RefreshTabIndex();
            }
        }

        public bool IsMembershipVisible
        {
            get => _isMembershipVisible;
            private set
            {
                SetProperty(ref _isMembershipVisible, value, () => IsMembershipVisible);
                RefreshTabIndex();
            }
        }

        public AddRangeObservableCollection<JalrotorRole> RolesMemberships { get; }

        public ObservableCollection<OrganisationUnitNode> OrganisationUnitNodes
        {
            get => _organisationUnitNodes;
            private set => SetProperty(ref _organisationUnitNodes, value, () => OrganisationUnitNodes);
        }

        public bool ShowContactTab { get; set; }

        public bool ShowGeneralInformations
        {
            get => _showGeneralInformations;
            set => SetProperty(ref _showGeneralInformations, value, () => ShowGeneralInformations);
        }

        public string UserMailToLink
        {
            get
            {
                var user = this.User;

                if (user != null)
                {
                    // A user with a null Mail yields just "mailto:".
                    return $"mailto:{user.Mail}";
                }

                return "";
            }
        }

        /// <summary>
        /// Tab indices are 0 for contact, 1 for organisation and 2 for membership. If the selected
        /// tab is hidden, it moves to the first visible tab in that order. For example, index 0
        /// with contact and organisation hidden but membership visible becomes 2. If no tab is
        /// visible, or the index is outside 0 to 2, nothing changes.
        /// </summary>
        private void RefreshTabIndex()
        {
            if (SelectedTabIndex == 0 && !IsContactGroupVisible)
            {
                if (IsOrganisationGroupVisible)
                {
                    SelectedTabIndex = 1;
                }
                else if (IsMembershipVisible)
                {
                    SelectedTabIndex = 2;
                }
            }
            else if (SelectedTabIndex == 1 && !IsOrganisationGroupVisible)
            {
                if (IsContactGroupVisible)
                {
                    SelectedTabIndex = 0;
                }
                else if (IsMembershipVisible)
                {
                    SelectedTabIndex = 2;
                }
            }
            else if (SelectedTabIndex == 2 && !IsMembershipVisible)
            {
                if (IsContactGroupVisible)
                {
                    SelectedTabIndex = 0;
                }
                else if (IsOrganisationGroupVisible)
                {
                    SelectedTabIndex = 1;
                }
            }
        }

        /// <summary>
        /// Async void, so every exception is caught and logged here, otherwise it would surface on
        /// the dispatcher. Code after the await resumes on the caller's context, which is the UI
        /// thread when started from the dispatcher.
        /// </summary>
        private async void InitializeOuTree()
        {
            try
            {
                var user = this.User;

                if (user == null)
                {
                    // Clearing through UpdateOuTree also hides the organisation group.
                    UpdateOuTree(null);
                    return;
                }

                var newNodes = await AsyncHelper.LoadFuncAsync(LoadOrganisationUnitsTree);
                UpdateOuTree(newNodes);
            }
            catch (Exception ex)
            {
                DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Client);
            }
        }

        /// <summary>
        /// Walks up from the user's node. Each enumerated node that is a group advances one level:
        /// it adds every node whose id equals parentId and then follows the first match's parent.
        /// For example, user under A, A under B, B under Guid.Empty gives [A, B, synthetic root].
        /// The walk stops early, without a root, if no node matches or the loop runs out of group
        /// nodes.
        /// </summary>
        private List<OrganisationUnitNode> LoadOrganisationUnitsTree()
        {
            var newNodesTree = new List<OrganisationUnitNode>();

            var nodes = _organisationUnitNodesList.GetAllNodes();

            if (nodes == null)
            {
                return newNodesTree;
            }

            var user = this.User;

            // The user is matched by OrganisationUnit.Id. Without such a node the result is empty,
            // which later hides the organisation group.
            var currentUserNode = nodes.FirstOrDefault(u => u.OrganisationUnit != null && u.OrganisationUnit.Id == user.Id);

            if (currentUserNode == null)
            {
                return newNodesTree;
            }

            var parentId = currentUserNode.ParentOrganisationUnitId;

            foreach (var currentNode in nodes)
            {
                List<OrganisationUnitNode> currentOrganisationUnits;

                // Reaching Guid.Empty means the top has been reached. A synthetic root node named
                // from the resource is appended and the chain is complete.
                if (parentId == Guid.Empty)
                {
                    var organisationUnitNode = new OrganisationUnitNode(Guid.Empty, new JalrotorOrganisationUnitGroup { GroupName = HandlerResource.RootOrganisationUnitNode }, true);

                    newNodesTree.Add(organisationUnitNode);
                    return newNodesTree;
                }

                if (currentNode.OrganisationUnit is JalrotorOrganisationUnitGroup)
                {
                    currentOrganisationUnits = nodes.Where(node => node.OrganisationUnit.Id == parentId).ToList();

                    if (currentOrganisationUnits.Count == 0)
                    {
                        return newNodesTree;
                    }

                    foreach (var organisationUnit in currentOrganisationUnits)
                    {
                        newNodesTree.Add(organisationUnit);
                    }

                    // Only the first match decides the next level, even when several nodes share
                    // parentId.
                    parentId = currentOrganisationUnits[0].ParentOrganisationUnitId;
                }
            }

            return newNodesTree;
        }

        private void UpdateOuTree(List<OrganisationUnitNode> newNodes)
        {
            if (newNodes == null)
            {
                OrganisationUnitNodes = null;
            }
            else
            {
                // Any node that appears more than once makes the method return early. The previous
                // collection and visibility then stay as they were.
                var hasMoreThanOneElement = newNodes.GroupBy(x => x).Count(g => g.Count() > 1) != 0;

                if (hasMoreThanOneElement == true)
                {
                    return;
                }

                OrganisationUnitNodes = new ObservableCollection<OrganisationUnitNode>(newNodes);
            }

            // Visible only when at least one node was found.
            IsOrganisationGroupVisible = OrganisationUnitNodes != null && OrganisationUnitNodes.Count > 0;
        }

        private void LoadRoleMemberships()
        {
            var user = this.User;

            if (user == null)
            {
                RolesMemberships.Clear();
                IsMembershipVisible = false;
                return;
            }

            // The roles are fetched off the UI thread. The continuation runs on the
            // synchronization context captured here, so the collection and flag change on the
            // calling thread.
            Task
                .Run(() =>
                {
                    return RoleModel.GetUserRoles(App.Client.SessionId, user.Id);
                })
                .ContinueWith(t =>
                {
                    // If User changed while the fetch ran, the stale result is dropped so it can't
                    // overwrite the newer user's roles.
                    if (!ReferenceEquals(this.User, user))
                    {
                        return;
                    }

                    RolesMemberships.Clear();

                    // A null result leaves the list empty, so the membership group is hidden.
                    if (t.Result != null)
                    {
                        RolesMemberships.AddRange(t.Result);
                    }

                    IsMembershipVisible = RolesMemberships.Count > 0;
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void RefreshContact()
        {
            var user = this.User;

            if (user == null)
            {
                DisplayName = string.Empty;
                UserProfileImageSource = null;
                IsContactGroupVisible = false;
                return;
            }

            DisplayName = user.ExtendedDataName();
            UserProfileImageSource = OrganisationUnitHelper.GetOrganisationUnitImage(App.Client.SessionId, user.Id);

            // The contact group shows when any one of these nine fields has non-whitespace text.
            IsContactGroupVisible = !string.IsNullOrWhiteSpace(user.Mail)
                                   || !string.IsNullOrWhiteSpace(user.Phone)
                                   || !string.IsNullOrWhiteSpace(user.Mobilephone)
                                   || !string.IsNullOrWhiteSpace(user.Office)
                                   || !string.IsNullOrWhiteSpace(user.Street)
                                   || !string.IsNullOrWhiteSpace(user.ZipCode)
                                   || !string.IsNullOrWhiteSpace(user.Place)
                                   || !string.IsNullOrWhiteSpace(user.Province)
                                   || !string.IsNullOrWhiteSpace(user.Country);
        }

        /// <summary>
        /// With no user, it returns without resetting anything. Contact data is set right away,
        /// while roles and the tree finish later in no fixed order, and each completion settles the
        /// tab index again.
        /// </summary>
        public void Refresh()
        {
            var user = this.User;

            if (user == null)
            {
                return;
            }

            RefreshContact();
            LoadRoleMemberships();
            InitializeOuTree();
        }

        public override void Dispose()
        {
            // Removes the handler added in the constructor, so node list changes no longer reach
            // this instance.
            if (_organisationUnitNodesList != null)
            {
                _organisationUnitNodesList.PropertyChanged -= OuListModelPropertyChanged;
            }
        }

        public void WidgetContentChanged<T>(List<T> datas) where T : JalrotorData
        {
            // Only the first user in the list is used, and other data types are ignored. If there
            // is none, User becomes null and Refresh leaves the shown data unchanged.
            User = datas.OfType<JalrotorOrganisationUnitUser>().FirstOrDefault();
            Refresh();
        }

        private bool _showWidgetOptions;

        public bool ShowWidgetOptions
        {
            get
            {
                return _showWidgetOptions;
            }
            set
            {
                // Raises the change even when the value is the same.
                _showWidgetOptions = value;
                RaisePropertyChanged(() => ShowWidgetOptions);
            }
        }

        public string WidgetDisplayName
        {
            get
            {
                // Always the fixed resource name. The setter below discards the value it is given.
                return UserProfileBackstageViewResource.WidgetName;
            }
            set
            {

            }
        }
    }
}
