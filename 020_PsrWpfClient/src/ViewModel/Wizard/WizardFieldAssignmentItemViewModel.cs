/*
 * Wraps a WizardFieldAssignmentItemModel in a view model, exposing its fields as properties that
 * read and write straight through to that model. Only ItemText and ItemContainerType raise change
 * notifications. Removing the item is handed to an optional callback passed in at construction,
 * which receives the item itself so its owner can take it out of its own collection. Dispose
 * releases nothing.
 */
using System;
using System.Windows;
using System.Windows.Media;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// WizardFieldAssignmentItemViewModel layer model implementation.
    /// </summary>
    public class WizardFieldAssignmentItemViewModel : PsrViewModelBase
    {
        #region fields

        /// <summary>
        /// Close "Handler"
        /// </summary>
        private readonly Action<WizardFieldAssignmentItemViewModel> _closeAction;

        /// <summary>
        /// Command to remove container item.
        /// </summary>
        private PsrDelegateCommand _removeItemCommand;

        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public WizardFieldAssignmentItemViewModel(Action<WizardFieldAssignmentItemViewModel> closeAction = null)
        {
            // The callback may be null, in which case RemoveItem and its command do nothing, so an
            // item built without a callback can never be removed through its own button.
            _closeAction = closeAction;
            // A model is created up front so every property getter below can read through Model
            // without a null check.
            Model = new WizardFieldAssignmentItemModel();
        }

        #endregion

        #region FieldAssignmentItemViewModel methods

        /// <summary>
        /// Removes the item. Raises the 'X' button click on skipped container items.
        /// </summary>
        public void RemoveItem()
        {
            // Hands this instance to the owner's callback; the item does not detach or dispose
            // itself, so what removal actually does depends entirely on the owner.
            _closeAction?.Invoke(this);
        }

        #endregion FieldAssignmentItemViewModel methods

        #region Properties

        /// <summary>
        /// Replacing the model through this setter redirects every property below to the new
        /// object, but raises no change notification for any of them.
        /// </summary>
        public WizardFieldAssignmentItemModel Model { get; set; }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.Guid"/>
        public Guid Guid
        {
            get => Model.Guid;
            set => Model.Guid = value;
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.ItemText"/>
        public string ItemText
        {
            get => Model.ItemText;
            set
            {
                Model.ItemText = value;
                // The notification is raised after the model is written, so bound views read the
                // new value. Guid, the brushes, the image and the flags write through without
                // notifying, so views bound to them do not refresh if they change after binding.
                RaisePropertyChanged(nameof(ItemText));
            }
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.ItemForeground"/>
        public Brush ItemForeground
        {
            get => Model.ItemForeground;
            set => Model.ItemForeground = value;
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.ItemBackground"/>
        public Brush ItemBackground
        {
            get => Model.ItemBackground;
            set => Model.ItemBackground = value;
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.ItemBorderBrush"/>
        public Brush ItemBorderBrush
        {
            get => Model.ItemBorderBrush;
            set => Model.ItemBorderBrush = value;
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.ItemImage"/>
        public ImageSource ItemImage
        {
            get => Model.ItemImage;
            set => Model.ItemImage = value;
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.FieldAssignmentItemType"/>
        public FieldAssignmentItemType FieldAssignmentItemType
        {
            get => Model.FieldAssignmentItemType;
            set => Model.FieldAssignmentItemType = value;
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.ItemContainerType"/>
        public JalrotorContainerItemType ItemContainerType
        {
            get => Model.ItemContainerType;
            set
            {
                Model.ItemContainerType = value;
                // Same pattern as ItemText: the model is written first, then a notification is
                // raised.
                RaisePropertyChanged(nameof(ItemContainerType));
            }
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.IsCloseVisibility"/>
        public Visibility IsCloseVisibility
        {
            get => Model.IsCloseVisibility;
            set => Model.IsCloseVisibility = value;
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.IsEditEnabled"/>
        public bool IsEditEnabled
        {
            get => Model.IsEditEnabled;
            set => Model.IsEditEnabled = value;
        }

        /// <inheritdoc cref="WizardFieldAssignmentItemModel.IsDeleteEnabled"/>
        public bool IsDeleteEnabled
        {
            get => Model.IsDeleteEnabled;
            set => Model.IsDeleteEnabled = value;
        }

        /// <summary>
        /// Command to remove container item.
        /// </summary>
        /// <see cref="RemoveItem"/>
        public PsrDelegateCommand RemoveItemCommand => _removeItemCommand
                                                      ?? (_removeItemCommand = new PsrDelegateCommand(RemoveItem));

        #endregion

        #region PsrViewModelBase Methods

        /// <summary>
        /// Executes all necessary release actions in derived classes.
        /// </summary>
        /// <remarks>In this class: do nothing specific.</remarks>
        public override void Dispose()
        {
            // No secure release needed
        }

        #endregion PsrViewModelBase Methods
    }
}
