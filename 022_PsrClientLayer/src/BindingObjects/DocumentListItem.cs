/*
 * Wraps a container as a document list row, exposing its data tags and whether it is a link, and
 * raises property change notification itself.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PsrClientLayer.Annotations;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class DocumentListItem : INotifyPropertyChanged
    {
        #region Construction

        public DocumentListItem(JalrotorContainer document)
        {
            Document = document;
        }

        #endregion

        #region Public Properties

        public JalrotorContainer Document { get; set; }

        public List<JalrotorDataTag> DataTags {
            get => Document?.DataTags;
            set {
                // Tags are only assigned to an existing container with a non-empty Id; otherwise
                // the value is dropped and no notification is raised.
                if (Document == null || Document.Id == System.Guid.Empty)
                    return;

                if (Document.DataTags == null)
                    Document.DataTags = new List<JalrotorDataTag>();

                Document.DataTags = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A link has a path but no stored data id; a null Document yields false.
        /// </summary>
        public bool ContainerIsLink => Document?.DocumentDataId == null && Document?.DocumentPath != null;

        #endregion

        #region INotifyPropertie

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
