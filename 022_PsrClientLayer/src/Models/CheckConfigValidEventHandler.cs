/*
 * Event handler signature taking a sender and CheckConfigValidEventArgs.
 */
namespace PsrClientLayer.Models
{
    public delegate void CheckConfigValidEventHandler(object sender, CheckConfigValidEventArgs e);
}
