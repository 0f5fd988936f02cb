/*
 * Pairs one loaded item with whether the right-restricted load also returned it.
 */
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    internal class FilterOperationItem
    {
        public JalrotorData ItemData { get; set; }
        public bool HasRightRight { get; set; }
    }
}
