using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one history entry of a container. The container binding shows the fields of that
    /// version (from ItemHistoryBindings), read-only.
    /// </summary>
    public class ContainerHistoryBinding : PsrBindableBase
    {
        public ContainerHistoryBinding(SessionId sessionId, ContainerHistory history) : base(sessionId)
        {
            History = history;
            if (history.Container != null && history.ItemHistoryBindings != null)
            {
                history.Container.Items = history.ItemHistoryBindings.Select(i => i.ContainerItem).ToList();
            }
            ContainerBinding = new ContainerBinding(sessionId, history.Container, null, false, false, true);
        }

        public ContainerHistory History { get; }

        public ContainerBinding ContainerBinding { get; }

        private bool _isCompareItem;
        public bool IsCompareItem { get => _isCompareItem; set => SetProperty(ref _isCompareItem, value); }

        private Color _compareColor = Colors.Transparent;
        public Color CompareColor { get => _compareColor; set => SetProperty(ref _compareColor, value); }
    }
}
