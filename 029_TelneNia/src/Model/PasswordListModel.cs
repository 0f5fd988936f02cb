using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PelreTec.Structure;

namespace TelneNia.Model
{
    /// <summary>
    /// Model of the password list: the selected passwords and the tag changes made on them.
    /// </summary>
    public class PasswordListModel : PsrListModelBase
    {
        private bool _isOutlookListVisible;

        public PasswordListModel(OmSessionId sessionId) : base(sessionId)
        {
            SelectedPasswords = new ObservableCollection<OmContainer>();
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
    }
}
