using BridaTix.Controls;

namespace PsrWpfClient.Wpf.Controls.ContainerItemControl
{
    /// <summary>
    /// Layout group holding the item controls of the password in edit; the edit view model tells it
    /// when its items were replaced so the group is laid out anew.
    /// </summary>
    public class ContainerItemsLayoutGroup : JalrotorLayoutGroup
    {
        public void ContainerItemsChanged()
        {
            InvalidateMeasure();
            UpdateLayout();
        }
    }
}
