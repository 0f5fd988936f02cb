using System;
using System.Collections.ObjectModel;
using System.Linq;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds a container (password, form or document) and one binding per item. The item rights come
    /// from itemRights, else with extendedRights from the server per item, else all items are writable.
    /// </summary>
    public class ContainerBinding : PsrBindableBase
    {
        private readonly Rights? _itemRights;
        private readonly bool _showQuality;
        private readonly bool _extendedRights;
        private readonly bool _isReadonly;
        private readonly bool _showPasswordValues;
        private readonly bool _plausibilityCheckEnabled;

        public ContainerBinding(SessionId sessionId, JalrotorContainer container, Rights? itemRights = null, bool showQuality = false,
            bool extendedRights = true, bool isReadonly = false, bool showPasswordValues = false, bool plausibilityCheckEnabled = true) : base(sessionId)
        {
            _itemRights = itemRights;
            _showQuality = showQuality;
            _extendedRights = extendedRights;
            _isReadonly = isReadonly;
            _showPasswordValues = showPasswordValues;
            _plausibilityCheckEnabled = plausibilityCheckEnabled;
            SetContainer(container);
        }

        private JalrotorContainer _container;
        public JalrotorContainer Container
        {
            get => _container;
            set => SetProperty(ref _container, value);
        }

        private ObservableCollection<ContainerItemBinding> _containerItems;
        public ObservableCollection<ContainerItemBinding> ContainerItems
        {
            get => _containerItems;
            set => SetProperty(ref _containerItems, value);
        }

        /// <summary>
        /// Takes the container and builds the item bindings anew from its items, in position order.
        /// </summary>
        public void SetContainer(JalrotorContainer container)
        {
            Container = container;
            ContainerItems = new ObservableCollection<ContainerItemBinding>((container?.Items ?? Enumerable.Empty<JalrotorContainerItem>())
                .OrderBy(i => i.Position).Select(CreateItemBinding));
        }

        /// <summary>
        /// Takes the saved container and gives each item binding its saved item (matched by name), so
        /// the bindings keep their state.
        /// </summary>
        public void UpdateContainer(JalrotorContainer container)
        {
            Container = container;
            foreach (var itemBinding in ContainerItems)
            {
                var item = container?.Items?.FirstOrDefault(i => i.Name == itemBinding.ContainerItem.Name);
                if (item != null)
                {
                    itemBinding.ContainerItem = item;
                }
            }
        }

        public void EnablePasswordGenerator(System.Windows.Input.ICommand generatePasswordCommand)
        {
            foreach (var itemBinding in ContainerItems.Where(i => i.IsPasswordItem))
            {
                itemBinding.GeneratePasswordCommand = generatePasswordCommand;
            }
        }

        public void ConfigurePasswordQuality(bool showQuality)
        {
            foreach (var itemBinding in ContainerItems.Where(i => i.IsPasswordItem))
            {
                itemBinding.ShowPasswordQuality = showQuality;
            }
        }

        private ContainerItemBinding CreateItemBinding(JalrotorContainerItem item)
        {
            var rights = _itemRights ?? (_extendedRights && item.Id != Guid.Empty ? item.GetRights(SessionId) : null);
            var itemBinding = new ContainerItemBinding(SessionId, item, rights)
            {
                ShowPasswordQuality = _showQuality && item.IsPasswordItem(),
                PlausibilityCheckEnabled = _plausibilityCheckEnabled
            };
            if (_isReadonly)
            {
                itemBinding.IsReadonly = true;
            }
            if (_showPasswordValues)
            {
                itemBinding.ShowOrHidePasswordValues(true);
            }

            return itemBinding;
        }
    }
}
