/*
 * Names the three modules whose rights and navigation menus IMainWindowActions handles.
 */
using DevExpress.Xpf.Ribbon;

namespace PsrOfflineWpfClient.Wpf.Enums
{
    public enum ModuleType
    {
        Passwords,
        Documents,
        Applications
    }
}
