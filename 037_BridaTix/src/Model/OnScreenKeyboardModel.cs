namespace BridaTix.Model
{
    /// <summary>
    /// Model behind the on-screen keyboard view.
    /// </summary>
    public class OnScreenKeyboardModel
    {
    }
}
