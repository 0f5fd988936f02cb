using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;

namespace BridaTix.Controls
{
    /// <summary>
    /// Base of the product's behaviors.
    /// </summary>
    public abstract class PsrBehavior<T> : Behavior<T> where T : DependencyObject
    {
    }
}
