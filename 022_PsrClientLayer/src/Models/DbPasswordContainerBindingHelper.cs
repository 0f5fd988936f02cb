/*
 * Pairs a container binding with a numeric Id, and both raise change notifications.
 * PasswordCompareModel uses the Id to step through its candidates.
 */
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;

namespace PsrClientLayer.Models;

public class DbPasswordContainerBindingHelper : PsrBindableBase
{
    private int _id;
    public int Id
    {
        get => _id;
        set => SetProperty(ref _id, value);
    }

    private ContainerBinding _containerBinding;
    public ContainerBinding ContainerBinding
    {
        get => _containerBinding;
        set => SetProperty(ref _containerBinding, value);
    }
}
