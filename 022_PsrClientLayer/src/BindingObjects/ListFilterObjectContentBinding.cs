using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Wraps a content (text search) filter criterion.
    /// </summary>
    public class ListFilterObjectContentBinding : ListFilterObjectBinding<ListFilterObjectContent>
    {
        public ListFilterObjectContentBinding(ListFilterObjectContent filterObjectContent) : base(filterObjectContent)
        {
            UpdateDisplayText();
        }

        /// <summary>
        /// The display text shows the extended search of the criterion.
        /// </summary>
        public void UpdateDisplayText() => DisplayText = ListFilterObject.ExtendedSearch;

    }
}
