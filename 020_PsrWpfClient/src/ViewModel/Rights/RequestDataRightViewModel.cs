/*
 * Shows a modal dialog that lets the user request a data right for one entity. The static entry
 * point builds the view model, starts loading whether a reason is required, and passes the view
 * model to the message box helper as custom content with empty title and text. The request command
 * sends the request through the model and then closes the dialog.
 */
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;
using System;
using System.Windows;
using AlleRo;

namespace PsrWpfClient.ViewModel.Rights
{
    public class RequestDataRightViewModel : PsrViewModelBase, IMessageBoxCustomContent
    {
        public static void ShowRequestDataRight(Guid dataId, JalrotorEntityObjectType entityType, string externalLink, string alternativeMessage = null)
        {
            var dialog = new RequestDataRightViewModel(dataId, entityType, externalLink, alternativeMessage);

            dialog.Initialize();
            JalrotorMessageBoxHelper.ShowDialog(string.Empty, string.Empty, dialog, false);
        }
        
        private RequestDataRightViewModel(Guid dataId, JalrotorEntityObjectType entityType, string externalLink, string alternativeMessage)
        {
            Title = RequestDataRightViewResource.RequestDataRightTitle;
            
            // The entity type's enum name is used as the resource key for its display name.
            var dataName = entityType.ToString().GetStringResourceByName(typeof(RequestDataRightViewResource));
            // A non-null alternativeMessage replaces the formatted text, even when it is empty.
            InformationText = alternativeMessage ?? string.Format(RequestDataRightViewResource.RequestDataRightForObject, dataName);
                
            Model = new RequestDataRightModel(dataId, entityType, externalLink);
        }

        public async void Initialize()
        {
            Model.ReasonRequired = await Model.LoadAsync(Model.LoadEnableRequestDataRightReason);
        }

        public RequestDataRightModel Model { get; }

        public Action ConfirmAction { get; set; }
        public Action CancelAction { get; set; }
        public Action DeclineAction { get; set; }
        public Action CloseAction { get; set; }

        public string Title { get; }
        public string InformationText { get; }
        
        private string _errorMessage;
        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        private PsrDelegateCommand _requestRightsCommand;
        public PsrDelegateCommand RequestRightsCommand => _requestRightsCommand ?? (_requestRightsCommand = new PsrDelegateCommand(RequestRights));

        private PsrDelegateCommand _closeCommand;
        /// <summary>
        /// The command wraps whatever CloseAction holds when this property is first read; assigning
        /// CloseAction later does not change a command that already exists.
        /// </summary>
        public PsrDelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new PsrDelegateCommand(CloseAction));
        
        private void RequestRights()
        {
            // The dialog closes only if RequestDataRight returns normally; an exception is traced
            // at error level and the dialog stays open.
            try
            {
                Model.RequestDataRight();
                CloseCommand?.Execute(null);
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "Exception on RequestRights", e, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
            }
        }
        
        public override void Dispose()
        {
        }
    }
}
