/*
 * Presents a notification that someone requested a right to a data entry, as a document combining
 * a header, a password preview and the rights editor for that entry. The ribbon attribute binds
 * the listed ribbon groups to the DataRightViewModel property. The constructor creates the model
 * and a rights view model for the single entry. Initialize then fills the header, starts the
 * asynchronous preview load and initializes the rights editor, in that order. Refresh repeats
 * Initialize, which rebuilds the header and preview view models and reuses the rights view model.
 */
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Ribbon;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Passwords;
using PsrWpfClient.Wpf.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace PsrWpfClient.ViewModel.Rights
{
    [PsrRibbonPage("PageStart", 0 , "GroupActions", "GroupRights", "GroupOpen", "GroupLegitimates", "GroupExtras", "BaseGroupRightTemplates", ViewModelPropertyName = "DataRightViewModel")]
    public class ShowDataRightRequestViewModel : PsrViewModelBase, IDocumentBase
    {
        private IDocumentOperations _documentOperations;

        public ShowDataRightRequestViewModel(NotificationModel notification, JalrotorData data, IDocumentOperations documentOperations) 
            : base()
        {
            _documentOperations = documentOperations;
            Model = new ShowDataRightRequestModel(notification, data);
            DataRightViewModel = new DataRightViewModel(new List<JalrotorData> {data}, _documentOperations);
            
            try
            {
                // FindResource throws when the key is missing, which falls back to orange; a
                // resource of another type gives null through the as cast instead.
                BackgroundBrush = System.Windows.Application.Current.FindResource("IconSignalWarningAColorBrush") as SolidColorBrush;
            }
            catch (Exception)
            {
                BackgroundBrush = Brushes.Orange;
            }
        }

        public ShowDataRightRequestModel Model { get; }

        private DataHeaderViewModel _dataHeaderViewModel;
        public DataHeaderViewModel DataHeaderViewModel
        {
            get => _dataHeaderViewModel;
            private set => SetProperty(ref _dataHeaderViewModel, value);
        }

        private DataRightViewModel _dataRightViewModel;
        public DataRightViewModel DataRightViewModel
        {
            get => _dataRightViewModel;
            private set => SetProperty(ref _dataRightViewModel, value);
        }

        private PsrViewModelBase _previewViewModel;
        public PsrViewModelBase PreviewViewModel
        {
            get => _previewViewModel;
            private set => SetProperty(ref _previewViewModel, value);
        }
        
        private SolidColorBrush _backgroundBrush;
        public SolidColorBrush BackgroundBrush
        {
            get => _backgroundBrush;
            set => SetProperty(ref _backgroundBrush, value);
        }

        private void InitializeHeader()
        {
            try
            {
                // The header gets a container holding only the notification time stamp, so it
                // shows the request time rather than a real container.
                var containerData = new JalrotorContainer
                {
                    TimeStamp = Model.Notification.TimeStamp
                };

                DataHeaderViewModel = new DataHeaderViewModel(false, _documentOperations);

                DataHeaderViewModel.ChangeData(containerData);

                // Without data the header keeps what ChangeData set, with no requested-from text
                // and no notification image.
                if (Model.Data != null)
                {
                    // The type name and data name, joined by a space, are formatted together with
                    // the name of the OU that triggered the notification.
                    var dataInfo = Model.Data.DataTypeName() + " " + Model.Data.DataName();
                    var originOu = Model.Notification.TriggerOuName;

                    DataHeaderViewModel.Model.DataName = string.Format(DataHeaderViewResource.RequestedRightFrom, dataInfo, originOu);

                    DataHeaderViewModel.Model.TimeStampText =
                        string.Format(DataHeaderViewResource.RequestedOn, Model.Notification.TimeStamp);

                    DataHeaderViewModel.DataImage = ImageResourceHelper.GetImageSource("ImageNotificationRelease");
                }
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }

        private void InitializeRights()
        {
            try
            {
                // The rights editor is embedded here, so its own header is hidden and it is drawn
                // at scale 1. This document is set as its owner before it initializes.
                DataRightViewModel.Model.IsHeaderVisible = false;
                DataRightViewModel.Scale = 1;
                DataRightViewModel.ChangeOwner(this);
                DataRightViewModel.Initialize();
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }
        

        /// <summary>
        /// As async void, this is not awaited by Initialize, so the preview can appear after the
        /// header and rights are ready. Exceptions after the await are handled by this catch rather
        /// than by the caller.
        /// </summary>
        private async void InitializePreview()
        {
            try
            {
                // Any other entity type raises a plausibility exception, which the catch below
                // shows as an error, so no preview is built.
                if (Model.EntityType != JalrotorEntityObjectType.EntityObjectTypeContainerItem)
                {
                    throw new JalrotorExceptionPlausibility("Only ContainerItem is supported", JalrotorExceptionCode.PARAMETER_INVALID_VALUE)
                    {
                        PlausibilityObjectType = typeof(JalrotorEntityObjectType),
                        PlausibilityField = nameof(Model.EntityType),
                        PlausibilityFieldValue = Model.EntityType.ToString()
                    };
                }
                
                // Data that is not a container item, including null, switches the document to the
                // no-access view.
                if (!(Model.Data is JalrotorContainerItem containerItem))
                {
                    _documentOperations.ShowNoAccessView(this, true);
                    return;
                }

                // A null container from the load is treated the same way, as missing access.
                var container = await Model.LoadAsync(() => Model.LoadContainer(containerItem.ContainerId));
                
                if (container == null)
                {
                    _documentOperations.ShowNoAccessView(this, true);
                    return;
                }

                var previewModel = new PasswordPreviewViewModel(_documentOperations, false);
                previewModel.Model.IsHeaderVisible = false;
                previewModel.ChangeData(container);

                // The requested item is found in the preview by id and marked as a history item
                // with the warning brush so it stands out. If the password or the item is absent,
                // nothing is highlighted.
                var historyItem = previewModel.Model.Password?.ContainerItems.FirstOrDefault(i => i.ContainerItem.Id == Model.Data.Id);
                if (historyItem != null)
                {
                    historyItem.BackgroundBrush = BackgroundBrush;
                    historyItem.IsHistoryItem = true;
                }

                // The preview is published only after the requested item has been marked.
                PreviewViewModel = previewModel;
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }

        public bool Prepare()
        {
            return true;
        }

        /// <summary>
        /// DocumentId has no setter and is not assigned here, so it stays null.
        /// </summary>
        public string DocumentId { get; }
        public ImageSource TabImage { get; set; }
        public double Scale { get; set; }
        public void Initialize()
        {
            InitializeHeader();
            InitializePreview();
            InitializeRights();
        }

        public void ActiveChanged(bool isActive)
        {
        }

        public void Refresh()
        {
            // Refresh creates a new header and a new preview but only re-initializes the existing
            // rights view model.
            Initialize();
        }

        public override void Dispose()
        {
        }
    }
}
