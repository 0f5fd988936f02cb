using AlleLio.Language;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Logic of the password list: the passwords of the filter and the selected ones.
    /// </summary>
    public class PasswordListModel : PsrDataListModelBase
    {
        private ContainerListFilter _filter;

        public PasswordListModel(ContainerListFilter filter)
        {
            Filter = filter;
        }

        public static string GetDisplayName() => PasswordListViewResource.AllPasswords;

        public ContainerListFilter Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        public AddRangeObservableCollection<PasswordListItem> Passwords { get; } = new AddRangeObservableCollection<PasswordListItem>();

        public AddRangeObservableCollection<PasswordListItem> SelectedPasswords { get; } = new AddRangeObservableCollection<PasswordListItem>();

        public bool CanAddPasswords => Session.OptionHandler.GetBoolOption("UserRightOptionCanAddPassword");

        public bool PasswordsSelected() => SelectedPasswords.Count > 0;

        public bool IsOnePasswordSelected() => SelectedPasswords.Count == 1;

        public List<JalrotorContainer> GetFormulars()
        {
            return Session?.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, new ContainerListFilter());
        }

        /// <summary>
        /// Loads the passwords of the filter off the UI thread and replaces the list on the caller's context.
        /// </summary>
        public Task Load()
        {
            return Task.Run(() => Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, Filter)).ContinueWith(t =>
            {
                var passwords = t.GetAwaiter().GetResult() ?? new List<JalrotorContainer>();
                SelectedPasswords.Clear();
                Passwords.Clear();
                Passwords.AddRange(passwords.Select(p => new PasswordListItem(p, SessionId)));
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Deletes a password of the list; a password sealed for the current user is refused before the server delete
        /// (SimplePasswordListModel.ThrowIfSealed).
        /// </summary>
        public void DeletePassword(Guid passwordId)
        {
            var item = Passwords.FirstOrDefault(p => p.Password?.Id == passwordId);
            if (item == null)
                return;
            SimplePasswordListModel.ThrowIfSealed(this, item.Password);
            Session.ContainerHandler.DeleteContainer(item.Password);
            RunOnUiThread(() =>
            {
                Passwords.Remove(item);
                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, item.Password);
            });
        }
    }
}
