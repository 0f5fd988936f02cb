using System.Windows;

namespace BridaTix.Helpers
{
    /// <summary>
    /// Carries a value (usually a data context) into places outside the visual tree, e.g. context
    /// menus, when declared as a resource.
    /// </summary>
    public class BindingProxy : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        protected override Freezable CreateInstanceCore() => new BindingProxy();
    }
}
