/*
 * The three login states: logged off, logged on and pending.
 */
namespace PsrClientLayer.Models
{
    public class LoginState
    {
        public enum State
        {
            LoggedOff,
            LoggedOn,
            Pending
        }
    }
}
