using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one tag.
    /// </summary>
    public class TagBinding : PsrBindableBase
    {
        public TagBinding(JalrotorTag tag)
        {
            Tag = tag;
        }

        private JalrotorTag _tag;
        public JalrotorTag Tag
        {
            get => _tag;
            set => SetProperty(ref _tag, value);
        }
    }
}
