/*
 * Preview model for a container. On each data change it clears the current selection and rebuilds
 * an observable list of the container's items for binding.
 */
using System.Collections.ObjectModel;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public  class FormularPreviewModel : PreviewModel<JalrotorContainer>
    {
        private ObservableCollection<JalrotorContainerItem> _containerItems;
        private JalrotorContainerItem _selectedItem;

        public FormularPreviewModel( bool isQuickView ) : base(isQuickView)
        {
        }



        public override void ChangeData(JalrotorContainer formular)
        {
            base.ChangeData(formular);
            // The selection is cleared before the list is replaced, so no item from the previous
            // container stays selected.
            SelectedItem = null;
            // A null container or null Items gives an empty collection instead of null. The items
            // are copied, so later changes to Data.Items do not show up here.
            ContainerItems = Data?.Items == null ? new ObservableCollection<JalrotorContainerItem>() : new ObservableCollection<JalrotorContainerItem>(Data.Items);
        }


        public ObservableCollection<JalrotorContainerItem> ContainerItems
        {
            get => _containerItems;
            set => SetProperty(ref _containerItems, value, nameof(ContainerItems));
        }

        public JalrotorContainerItem SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value, nameof(SelectedItem));
        }
        
    }
}
