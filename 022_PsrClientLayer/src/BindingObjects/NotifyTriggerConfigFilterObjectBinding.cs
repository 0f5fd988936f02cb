/*
 * Wraps a NotifyTriggerConfigFilterObject for binding and adds an object name and a type name that
 * raise change notification through SetProperty. The wrapped object is set once at construction.
 * Neither string is read from it or written back to it here.
 */
using System;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class NotifyTriggerConfigFilterObjectBinding : PsrBindableBase
    {
        private string _objectName;
        private string _typeName;

        public NotifyTriggerConfigFilterObjectBinding(NotifyTriggerConfigFilterObject configFilterObject)
        {
            // A null argument throws at once, so ConfigFilterObject is never null after
            // construction.
            ConfigFilterObject = configFilterObject ?? throw new ArgumentNullException(nameof(configFilterObject));
        }

        public NotifyTriggerConfigFilterObject ConfigFilterObject { get; }

        public string ObjectName
        {
            get
            {
                return _objectName;
            }
            set
            {
                SetProperty(ref _objectName, value);
            }
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                SetProperty(ref _typeName, value);
            }
        }
    }
}
