/*
 * Event handler signature taking a sender and AddColumnsToListEventArgs.
 */
using AlleRo;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public delegate void AddColumnsToListEventHandler(object sender, AddColumnsToListEventArgs e);
}
