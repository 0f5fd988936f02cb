/*
 * Passes the container type and the default-filter flag to the session's list filter handler and
 * returns the filter it gives back.
 */
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class DashboardModel : PsrModelBase
    {
        public ContainerListFilter GetContainerListFilter(JalrotorContainerType containerType, bool defaultFilter = false)
        {            
            return Session.ListFilterHandler.GetContainerListFilter(containerType, defaultFilter);
        }
    }
}
