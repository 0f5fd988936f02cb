/*
 * Holds shared state for edit views: the chosen template group, the right and tag template
 * bindings, and the tags derived from them for the edited object. Changing the tag template
 * collection, or calling BaseDataChanged, rebuilds BaseMtoDataTags from the current bindings on a
 * new thread. That happens only while IsNewData is true and BaseData is set. Derived classes
 * provide BaseData, IsNewData and BaseMtoDataTags through the virtual members.
 */
using TorsaRo;
using AlleRo;
using WelroDex;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using PsrClientLayer.Extensions;

namespace PsrClientLayer.Base
{
    public abstract class PsrEditModelBase : PsrModelBase
    {
        private bool _isSaving;

        protected PsrEditModelBase()
        {
            CurrentDataRightTemplates = new AddRangeObservableCollection<DataRightTemplateBinding>();
            CurrentDataTagTemplates = new AddRangeObservableCollection<DataTagTemplateBinding>();

            // Subscribing here makes every later change to the tag templates rebuild the derived
            // tags.
            CurrentDataTagTemplates.CollectionChanged += CurrentDataTagTemplatesChanged;
        }

        protected PsrEditModelBase(Handler.SessionId sessionId) : base(sessionId)
        {
            CurrentDataRightTemplates = new AddRangeObservableCollection<DataRightTemplateBinding>();
            CurrentDataTagTemplates = new AddRangeObservableCollection<DataTagTemplateBinding>();
            CurrentDataTagTemplates.CollectionChanged += CurrentDataTagTemplatesChanged;
        }

        private void CurrentDataTagTemplatesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // Existing data keeps its tags; only new data gets tags derived from the
                // templates.
                if (!IsNewData)
                {
                    return;
                }
                (new Thread(() =>
                {
                    // Runs on a thread that is started and not awaited; BaseData is rechecked
                    // there, and the collection is copied with ToList first. Exceptions thrown on
                    // that thread fall outside this try block.
                    if (BaseData != null)
                    {
                        BaseMtoDataTags = GetDataTagsFromDataTagTemplateBindings(CurrentDataTagTemplates.ToList(), false);
                    }
                })).Start();
            }
            catch (NotImplementedException)
            {
                //ignore
            }
        }

        internal void BaseDataChanged()
        {
            // Reuses the change handler with null arguments, which it never reads, to rebuild the
            // tags from the current templates.
            CurrentDataTagTemplatesChanged(null, null);
        }

        public bool IsSaving
        {
            get { return _isSaving; }
            set { SetProperty(ref _isSaving, value); }
        }

        private TemplateGroupBinding _selectedTemplateGroup;

        public TemplateGroupBinding SelectedTemplateGroup
        {
            get { return _selectedTemplateGroup; }
            set { SetProperty(ref _selectedTemplateGroup, value); }
        }

        public AddRangeObservableCollection<DataRightTemplateBinding> CurrentDataRightTemplates { get; }
        public AddRangeObservableCollection<DataTagTemplateBinding> CurrentDataTagTemplates { get; }

        internal virtual List<JalrotorDataTag> BaseMtoDataTags { get; set; }

        internal virtual JalrotorData BaseData { get; set; }

        internal virtual bool IsNewData { get; set; }

        /// <summary>
        /// Defaults to Guid.Empty unless a derived class overrides it.
        /// </summary>
        internal virtual Guid BaseParentId() => Guid.Empty;

        protected List<JalrotorDataTag> GetDataTagsFromDataTagTemplateBindings(List<DataTagTemplateBinding> dataTagTemplateBindings, bool skipBaseDataNullCheck = false)
        {
            // Without BaseData there is no owner for the tags, so null is returned unless the
            // caller skips this check.
            if (!skipBaseDataNullCheck && BaseData == null)
            {
                return null;
            }
            // Flattens the tags of all bindings and removes duplicates by the tag type's equality;
            // bindings with tags [X, Y] and [Y, Z] give X, Y and Z when both Y compare equal.
            var tags = dataTagTemplateBindings.SelectMany(x => x.DataTags).Distinct().ToList().Select(tagItem =>
            {
                // Each result wraps one tag for BaseData, or for Guid.Empty when the null check
                // was skipped and BaseData is null.
                var dataTag = new JalrotorDataTag
                {
                    TagId = tagItem.Id,
                    Tag = tagItem,
                    DataId = BaseData?.Id ?? Guid.Empty, // is set here for displaying the wanted tags in the edit view
                    Data = BaseData
                };
                return dataTag;
            });
            return tags.ToList();
        }
    }
}
