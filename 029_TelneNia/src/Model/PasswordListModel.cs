using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using AlleRo;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using TelneNia.BindingObjects;

namespace TelneNia.Model
{
    /// <summary>
    /// Model of the password list: the passwords (as list items and as table rows), the selected
    /// passwords and the tag changes made on them.
    /// </summary>
    public class PasswordListModel : PsrListModelBase
    {
        /// <summary>
        /// The table row's hidden column that holds the password's id (see ExpandoHandler).
        /// </summary>
        private const string RowIdField = "bc2a41d46f494f23bdd9421a97da8df8";

        private readonly DataSearchModel _searchModel;
        private bool _isOutlookListVisible;
        private List<ExpandoObject> _passwordRows;
        private object _selectedRow;

        public PasswordListModel(OmSessionId sessionId) : base(sessionId)
        {
            SelectedPasswords = new ObservableCollection<OmContainer>();
            _searchModel = new DataSearchModel(sessionId, new List<JalrotorEntityObjectType> { JalrotorEntityObjectType.EntityObjectTypePassword }, false);
        }

        public AddRangeObservableCollection<PasswordListItem> Passwords { get; } = new AddRangeObservableCollection<PasswordListItem>();

        public List<ExpandoObject> PasswordRows
        {
            get => _passwordRows;
            private set => SetProperty(ref _passwordRows, value);
        }

        /// <summary>
        /// The selected row of the list (a PasswordListItem) or of the table (a row whose id column
        /// names the password); it selects that one password.
        /// </summary>
        public object SelectedRow
        {
            get => _selectedRow;
            set
            {
                if (!SetProperty(ref _selectedRow, value))
                {
                    return;
                }

                var rowId = (value as IDictionary<string, object>)?[RowIdField]?.ToString();
                var password = (value as PasswordListItem)?.Password ?? Passwords.Select(p => p.Password).FirstOrDefault(p => Convert.ToString(p.Id) == rowId);
                SelectedPasswords.Clear();
                if (password != null)
                {
                    SelectedPasswords.Add(password);
                }
                OnPropertyChanged(nameof(SelectedPassword));
            }
        }

        public OmContainer SelectedPassword => SelectedPasswords.FirstOrDefault();

        /// <summary>
        /// Loads the passwords the user may read, or with a search text those the search finds.
        /// </summary>
        public void Load(string searchText = null)
        {
            var passwords = (string.IsNullOrWhiteSpace(searchText)
                ? Session.ContainerHandler.GetContainerList(OmContainerBase.OmContainerType.ContainerPassword, new ContainerListFilter())
                : _searchModel.Search(searchText).Select(result => result.Data).OfType<OmContainer>().ToList()) ?? new List<OmContainer>();

            SelectedRow = null;
            Passwords.Clear();
            Passwords.AddRange(passwords.Select(password => new PasswordListItem(password)));
            PasswordRows = Session.ExpandoHandler.ContainerToExpandoList(passwords);
        }

        /// <summary>
        /// True while the compact list is shown instead of the table.
        /// </summary>
        public bool IsOutlookListVisible
        {
            get => _isOutlookListVisible;
            set => SetProperty(ref _isOutlookListVisible, value);
        }

        public ObservableCollection<OmContainer> SelectedPasswords { get; }

        /// <summary>
        /// Each failed assignment is added to errors; the others are still made.
        /// </summary>
        public void AddDataTags(IEnumerable<OmDataTag> dataTags, List<Exception> errors)
        {
            foreach (var dataTag in dataTags)
            {
                try
                {
                    Session.TagHandler.AddDataTag(dataTag.TagId, dataTag.DataId);
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                }
            }
        }

        public void RemoveDataTags(IEnumerable<OmDataTag> dataTags, List<Exception> errors)
        {
            foreach (var dataTag in dataTags)
            {
                try
                {
                    Session.TagHandler.RemoveDataTag(dataTag.TagId, dataTag.DataId);
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                }
            }
        }

        protected override void DisposeModel()
        {
            _searchModel.Dispose();
        }
    }
}
