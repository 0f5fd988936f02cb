/*
 * Backs a toast notification by subscribing, on construction, to ToastNotificationData events from
 * the current session's aggregators. Each event overwrites the message, button text, notification
 * type and button command, then makes the toast visible. Every property raises change notification
 * through DevExpress SetProperty, so bound views update.
 */
using DevExpress.Mvvm;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Common;

public class ToastNotificationViewModel : ViewModelBase
{
    private PsrDelegateCommand _buttonCommand;
    private string _buttonContent;
    private bool _isButtonVisible;
    private bool _isVisible;
    private string _message;


    private NotificationType _notificationType;

    public ToastNotificationViewModel()
    {
        // When Aggregators is null, no subscription is made and this view model never receives
        // notifications.
        CurrentSession.Aggregators?.SubscribeAddEvent<ToastNotificationData>(OnToastNotificationAdded);
    }

    private void OnToastNotificationAdded(ToastNotificationData notificationData)
    {
        Message = notificationData.NotificationText;
        ButtonContent = notificationData.ButtonText;
        // Missing or whitespace-only button text hides the button.
        IsButtonVisible = !string.IsNullOrWhiteSpace(ButtonContent);

        NotificationType = notificationData.NotificationType;
        // Without a supplied action the button only hides the toast; a supplied action replaces
        // that dismissal.
        ButtonCommand = notificationData.ButtonAction == null
            ? new PsrDelegateCommand(() => { IsVisible = false; })
            : new PsrDelegateCommand(notificationData.ButtonAction);
        // Set last, so the toast appears only after its message, button and type are already in
        // place.
        IsVisible = true;
    }

    #region Properties

    public bool IsVisible
    {
        get => _isVisible;
        set => SetProperty(ref _isVisible, value, () => IsVisible);
    }

    public string Message
    {
        get => _message;
        set => SetProperty(ref _message, value, () => Message);
    }

    public bool IsButtonVisible
    {
        get => _isButtonVisible;
        set => SetProperty(ref _isButtonVisible, value, () => IsButtonVisible);
    }

    public string ButtonContent
    {
        get => _buttonContent;
        set => SetProperty(ref _buttonContent, value, () => ButtonContent);
    }

    public NotificationType NotificationType
    {
        get => _notificationType;
        set => SetProperty(ref _notificationType, value, () => NotificationType);
    }

    public PsrDelegateCommand ButtonCommand
    {
        get => _buttonCommand;
        set => SetProperty(ref _buttonCommand, value, () => ButtonCommand);
    }

    #endregion
}
