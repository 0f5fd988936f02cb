using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrClientLayer.Interfaces
{
    /// <summary>
    /// Notified with new widget data; T must derive from JalrotorData.
    /// </summary>
    public interface IWidgetContentChanged
    {
        void WidgetContentChanged<T>(List<T> datas)
        where T : JalrotorData;
    }
}
