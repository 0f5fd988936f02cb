using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Logic of the list of password resets: the password resets of the filter and the selected ones.
    /// </summary>
    public class PasswordResetListModel : PsrDataListModelBase
    {
        private ListFilter _filter;

        public PasswordResetListModel(ListFilter filter)
        {
            Filter = filter;
        }

        public ListFilter Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        public AddRangeObservableCollection<JalrotorPasswordReset> PasswordResets { get; } = new AddRangeObservableCollection<JalrotorPasswordReset>();

        public AddRangeObservableCollection<JalrotorPasswordReset> SelectedPasswordResets { get; } = new AddRangeObservableCollection<JalrotorPasswordReset>();

        public void ChangeFilter(ListFilter filter) => Filter = filter;

        /// <summary>
        /// Loads the password resets of the filter off the UI thread and replaces the list on the caller's context.
        /// </summary>
        public Task Load()
        {
            return Task.Run(() => Session.PasswordResetHandler.GetPasswortResetList(Filter)).ContinueWith(t =>
            {
                var items = t.GetAwaiter().GetResult() ?? new List<JalrotorPasswordReset>();
                SelectedPasswordResets.Clear();
                PasswordResets.Clear();
                PasswordResets.AddRange(items);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void DeletePasswordReset(Guid passwordResetId)
        {
            var passwordReset = PasswordResets.FirstOrDefault(p => p.Id == passwordResetId);
            if (passwordReset == null)
                return;
            Session.PasswordResetHandler.DeletePasswordReset(passwordReset.Id);
            RunOnUiThread(() =>
            {
                PasswordResets.Remove(passwordReset);
                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, passwordReset);
            });
        }
    }
}
