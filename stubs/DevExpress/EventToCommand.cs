// Stands in for DevExpress (DevExpress.Mvvm.UI.EventToCommand): runs a command when an event of the element it is attached to fires.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Runs Command when the event EventName of its element fires; the event's arguments are the parameter when
    /// PassEventArgsToCommand is set, CommandParameter otherwise.
    /// </summary>
    public class EventToCommand : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(EventToCommand), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventToCommand), new PropertyMetadata(null));

        Delegate handler;
        EventInfo eventInfo;

        public string EventName { get; set; }

        public bool PassEventArgsToCommand { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            eventInfo = AssociatedObject.GetType().GetEvent(EventName ?? "Loaded");
            if (eventInfo == null)
                return;
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, GetType().GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            eventInfo.AddEventHandler(AssociatedObject, handler);
        }

        protected override void OnDetaching()
        {
            if (eventInfo != null && handler != null)
                eventInfo.RemoveEventHandler(AssociatedObject, handler);
            base.OnDetaching();
        }

        void OnEvent(object sender, object args)
        {
            var parameter = PassEventArgsToCommand ? args : CommandParameter;
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
