// Stands in for DevExpress (DevExpress.Mvvm.UI, DevExpress.Mvvm.UI.Interactivity): behaviors and view services.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Shell;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>A Freezable, so that bindings set on a behavior in XAML (ElementName, DataContext) resolve through its owner.</summary>
    public abstract class Behavior : Freezable
    {
        protected DependencyObject AssociatedObjectCore { get; private set; }

        public void Attach(DependencyObject obj)
        {
            AssociatedObjectCore = obj;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObjectCore = null;
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore() => (Freezable)System.Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject => (T)AssociatedObjectCore;
    }

    /// <summary>Attaches each behavior added to the collection to its owner, detaches each removed one.</summary>
    public class BehaviorCollection : FreezableCollection<Behavior>
    {
        public BehaviorCollection(DependencyObject owner)
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (sender, e) =>
            {
                foreach (Behavior item in e.OldItems ?? new Behavior[0])
                    item.Detach();
                foreach (Behavior item in e.NewItems ?? new Behavior[0])
                    item.Attach(owner);
            };
        }
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// A service attached to a view registers itself with the view model in the view's DataContext,
    /// where ViewModelBase.GetService finds it.
    /// </summary>
    public abstract class ServiceBase : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            Register(AssociatedObject.DataContext);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
            Unregister(AssociatedObject.DataContext);
            base.OnDetaching();
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Unregister(e.OldValue);
            Register(e.NewValue);
        }

        void Register(object dataContext)
        {
            (dataContext as ISupportServices)?.ServiceContainer.RegisterService(this);
        }

        void Unregister(object dataContext)
        {
            (dataContext as ISupportServices)?.ServiceContainer.UnregisterService(this);
        }
    }

    /// <summary>Shows ProgressState and ProgressValue on the taskbar button of the window it is attached to.</summary>
    public class TaskbarButtonService : ServiceBase
    {
        public static readonly DependencyProperty ProgressStateProperty =
            DependencyProperty.Register("ProgressState", typeof(TaskbarItemProgressState), typeof(TaskbarButtonService), new PropertyMetadata(TaskbarItemProgressState.None, (d, e) => ((TaskbarButtonService)d).Update()));

        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register("ProgressValue", typeof(double), typeof(TaskbarButtonService), new PropertyMetadata(0d, (d, e) => ((TaskbarButtonService)d).Update()));

        public TaskbarItemProgressState ProgressState
        {
            get { return (TaskbarItemProgressState)GetValue(ProgressStateProperty); }
            set { SetValue(ProgressStateProperty, value); }
        }

        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Update();
        }

        void Update()
        {
            var window = AssociatedObject as Window;
            if (window == null)
                return;
            if (window.TaskbarItemInfo == null)
                window.TaskbarItemInfo = new TaskbarItemInfo();
            window.TaskbarItemInfo.ProgressState = ProgressState;
            window.TaskbarItemInfo.ProgressValue = ProgressValue;
        }
    }
}
