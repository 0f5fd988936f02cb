/*
 * Holds a tag template's group id, its target id and the tag objects resolved for display. The
 * parameterless constructor gives an empty tag list and empty ids. The other constructor copies
 * the ids from a JalrotorDataTagTemplate and resolves its TagIds to tags through the session's tag
 * handler.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class DataTagTemplateBinding: PsrBindableBase
    {
        #region Public Properties

        private List<JalrotorTag> _dataTags;
        /* Public property DataTags */
        public List<JalrotorTag> DataTags
        {
            get => _dataTags;
            set
            {
                _dataTags = value;
                OnPropertyChanged(nameof(DataTags));
            }
        }

        private Guid _groupId;
        /* Public property GroupId */
        public Guid GroupId
        {
            get => _groupId;
            set
            {
                _groupId = value;
                OnPropertyChanged(nameof(GroupId));
            }
        }

        private Guid _targetId;
        /* Public property TargetId */
        public Guid TargetId
        {
            get => _targetId;
            set
            {
                _targetId = value;
                OnPropertyChanged(nameof(TargetId));
            }
        }
        #endregion
        
        public DataTagTemplateBinding()
        {
            DataTags = new List<JalrotorTag>();
            GroupId = Guid.Empty;
            TargetId = Guid.Empty;
        }

        /// <summary>
        /// The template must be non-null, because it is dereferenced at once.
        /// </summary>
        public DataTagTemplateBinding(JalrotorDataTagTemplate template)
        {
            GroupId = template.TemplateGroupId;
            TargetId = template.TargetId;

            // When TagIds is null, this uses an empty list instead of calling the tag handler.
            if (template.TagIds != null)
                DataTags = Session.TagHandler.GetTagsFromTagIds(template.TagIds);
            else
                DataTags = new List<JalrotorTag>();
        }
    }
}
