// Stands in for DevExpress (DevExpress.Mvvm): view model base with the services attached to its view.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }

    public interface IServiceContainer
    {
        void RegisterService(object service);
        void UnregisterService(object service);
        T GetService<T>() where T : class;
    }

    /// <summary>Services registered by the view (see Mvvm.UI.ServiceBase); the latest one of a type wins.</summary>
    public class ServiceContainer : IServiceContainer
    {
        readonly List<object> services = new List<object>();

        public void RegisterService(object service)
        {
            services.Remove(service);
            services.Add(service);
        }

        public void UnregisterService(object service)
        {
            services.Remove(service);
        }

        public T GetService<T>() where T : class
        {
            return services.OfType<T>().LastOrDefault();
        }
    }

    public abstract class ViewModelBase : BindableBase, ISupportServices
    {
        IServiceContainer serviceContainer;

        protected IServiceContainer ServiceContainer => serviceContainer ?? (serviceContainer = new ServiceContainer());

        IServiceContainer ISupportServices.ServiceContainer => ServiceContainer;

        protected T GetService<T>() where T : class
        {
            return ServiceContainer.GetService<T>();
        }
    }
}
