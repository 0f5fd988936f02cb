using System.Collections.Generic;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;


namespace PsrWpfClient.ViewModel.DiscoveryService
{
    /// <summary>
    /// Preview view model specific to displaying discovery service items data
    /// </summary>
    public class DiscoveryServicePreviewViewModel : PreviewViewModel<DynamicBindingItem<JalrotorDiscoveredAccountSource>>
    {
        #region constructors

        /// <summary>
        /// Preview view model specific to displaying discovery service items data
        /// </summary>
        /// <param name="documentOperations">Operations related to hiding/showing preview image(image can be hidden as an option to improve performance), if loaded and created successfully</param>
        /// <param name="isDisplayedInQuickView"></param>
        public DiscoveryServicePreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
        {
            // The same quick-view flag is handed to the model so both know how the preview is
            // being shown.
            IsQuickView = isDisplayedInQuickView;
            Model = new PreviewModel<DynamicBindingItem<JalrotorDiscoveredAccountSource>>(isDisplayedInQuickView);
            Properties = new AddRangeObservableCollection<KeyValuePair<string, object>>();
            // Keeps the current header image when the data changes instead of clearing it on every
            // switch.
            DataHeaderViewModel = new DataHeaderViewModel(false, documentOperations) { ResetImageOnChangeData = false };
        }
        #endregion //constructors
        #region public_properties

        public PreviewModel<DynamicBindingItem<JalrotorDiscoveredAccountSource>> Model { get; }

        public AddRangeObservableCollection<KeyValuePair<string, object>> Properties { get; }
        #endregion //public_properties

        #region public_methods

        /// <inheritdoc />
        public override void ChangeData(DynamicBindingItem<JalrotorDiscoveredAccountSource> item)
        {
            // The model is updated first, so it also receives a null item, while the header keeps
            // its previous data in that case.
            Model.ChangeData(item);

            // A null item clears the property list and returns early, so the header is not
            // changed.
            if (item == null)
            {
                Properties.Clear();
                return;
            }

            // Replaces the whole property list in one call instead of adding entries one at a
            // time.
            Properties.SetRange(item);
            DataHeaderViewModel.ChangeData(item.DynamicDataObject);
        }

        /// <inheritdoc />
        public override void Initialize()
        {
        }

        /// <inheritdoc />
        public override void Refresh()
        {
        }

        /// <inheritdoc />
        public override void Dispose()
        {
        }
        #endregion //public_methods
    }
}
