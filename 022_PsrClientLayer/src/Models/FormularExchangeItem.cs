using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using BridaTix;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Represents a container item for the exchange formular.
    /// </summary>
    public class FormularExchangeItem : PsrBindableBase
    {

        private readonly IFormularExchangeModelOperations _exchangeModelOperations;

        #region Fields

        /// <summary>
        /// The new field name
        /// </summary>
        private string _newFieldName;

        private FormularExchangeOldItem _selectedFormularExchangeOldItem;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FormularExchangeItem"/> class.
        /// </summary>
        /// <param name="newContainerItem">The new container item.</param>
        /// <param name="filteredContainerItemNames">The filtered container item names.</param>
        /// <param name="exchangeModelOperations">The operations of the exchange model.</param>
        /// <exception cref="System.ArgumentNullException">
        /// newContainerItem
        /// or
        /// exchangeModelOperations
        /// </exception>
        public FormularExchangeItem(JalrotorContainerItem newContainerItem, IEnumerable<FormularExchangeOldItem> filteredContainerItemNames, IFormularExchangeModelOperations exchangeModelOperations)
        {
            if (newContainerItem == null)
            {
                throw new ArgumentNullException(nameof(newContainerItem));
            }

            if (exchangeModelOperations == null)
            {
                throw new ArgumentNullException(nameof(exchangeModelOperations));
            }

            NewFieldName = newContainerItem.Name;
            NewContainerItemType = newContainerItem.ContainerItemType;
            _exchangeModelOperations = exchangeModelOperations;
            // The old items are copied into a new collection, so later changes to the source
            // sequence do not show here; a null sequence throws.
            FilteredFormularExchangeOldItems = new ObservableCollection<FormularExchangeOldItem>(filteredContainerItemNames);
        }
        #endregion

        #region Public Properties

        #region NewFieldName - Name of the new field

        /// <summary>
        /// Gets or sets the name of the new field.
        /// </summary>
        public string NewFieldName
        {
            get => _newFieldName;
            set => SetProperty(ref _newFieldName, value);
        }

        #endregion

        #region NewContainerItemType - Type of the new container item

        /// <summary>
        /// Gets or sets the type of the new container item.
        /// </summary>
        public JalrotorContainerItemType NewContainerItemType { get; set; }

        #endregion

        #region FilteredFormularExchangeOldItems

        /// <summary>
        /// Gets the filtered old container item names.
        /// </summary>
        public ObservableCollection<FormularExchangeOldItem> FilteredFormularExchangeOldItems { get; }

        /// <summary>
        /// Gets or sets the selected old container item.
        /// </summary>
        public FormularExchangeOldItem SelectedFormularExchangeOldItem
        {
            get => _selectedFormularExchangeOldItem;
            set
            {
                // The previous selection is read before SetProperty overwrites it, so it can be
                // refreshed below.
                var previousFormulararExchangeOldItem = SelectedFormularExchangeOldItem;
                SetProperty(ref _selectedFormularExchangeOldItem, value);
                // Raises a change for the old item list too, so bindings to it re-evaluate when
                // the selection changes.
                OnPropertyChanged(nameof(FilteredFormularExchangeOldItems));

                if (previousFormulararExchangeOldItem != null)
                {
                    // The old item that was left must be refreshed as well as the new one, so its
                    // assignment state can change after it is deselected.
                    _exchangeModelOperations.RefreshExchangeOldItemAssignment(previousFormulararExchangeOldItem);
                }

                if (value != null)
                {
                    // Refreshed after the new value is stored, so the assignment check already
                    // sees this item as selected.
                    _exchangeModelOperations.RefreshExchangeOldItemAssignment(value);
                }
            }
        }

        #endregion

        #endregion
    }
}
