using System;
using System.Windows.Media;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using BridaTix;

namespace PsrClientLayer.Models
{
    public class FormularExchangeOldItem : PsrBindableBase
    {

        #region Fields
        private bool _isAssignedToNewField;
        private ImageSource _assignmentImage;
        #endregion
        #region Constructors

        #region FormularExchangeOldItem

        /// <summary>
        /// Initializes a new Instance of the <see cref="FormularExchangeOldItem"/> class.
        /// </summary>
        public FormularExchangeOldItem()
        {
            // Each item starts as unassigned, showing the error image until IsAssignedToNewField
            // becomes true.
            _assignmentImage = ImageResourceHelper.GetImageSource("ImageCloseSignalError");
        }

        /// <summary>
        /// Initializes a new Instance of the <see cref="FormularExchangeOldItem"/> class.
        /// </summary>
        /// <param name="containerItem">The container item.</param>
        public FormularExchangeOldItem(JalrotorContainerItem containerItem) : this()
        {
            // A null item gives an item with no name and the default type, still showing the
            // unassigned image.
            if (containerItem == null)
            {
                return;
            }

            ContainerItemName = containerItem.Name;
            ContainerItemType = containerItem.ContainerItemType;
        }

        #endregion

        #endregion
        #region Public Properties
        #region ContainerItemName - Name of the container item

        /// <summary>
        /// Gets the name of the container item.
        /// </summary>
        public string ContainerItemName { get; }

        #endregion


        #region ContainerItemType - Type of the container item

        /// <summary>
        /// Gets the type of the container item.
        /// </summary>
        public JalrotorContainerItemType ContainerItemType { get; }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="FormularExchangeOldItem"/> is assigned to new field.
        /// </summary>
        public bool IsAssignedToNewField
        {
            get => _isAssignedToNewField;
            set
            {
                SetProperty(ref _isAssignedToNewField, value);
                // The image is swapped on every set, even when the value has not changed, so it
                // always matches the flag.
                AssignmentImage = ImageResourceHelper.GetImageSource(value ? "ImageSelectSingleSignalOk" : "ImageCloseSignalError");
            }
        }

        /// <summary>
        /// Gets the assignment image.
        /// </summary>
        public ImageSource AssignmentImage
        {
            get => _assignmentImage;
            private set => SetProperty(ref _assignmentImage, value);
        }

        #endregion
    }
}
