/*
 * Empty common base for backstage entries, giving them ViewModelBase change notification.
 */
using DevExpress.Mvvm;

namespace PsrOfflineWpfClient.Base
{
    public class BackstageItem : ViewModelBase
    {
    }
}
