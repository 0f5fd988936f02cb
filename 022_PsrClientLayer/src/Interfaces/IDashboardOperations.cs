using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrClientLayer.Interfaces
{
    /// <summary>
    /// Operations a dashboard offers its widgets; T must derive from JalrotorData.
    /// </summary>
    public interface IDashboardOperations
    {
        void ChangeWidgetContent<T>(List<T> datas)
        where T: JalrotorData;
        string RenameWidget();
        void DashboardChanged(bool editMode);
    }
}
