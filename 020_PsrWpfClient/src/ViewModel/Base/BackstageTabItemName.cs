/*
 * Names the six backstage tabs, from Extras to Administration.
 */
namespace PsrWpfClient.ViewModel.Base
{
    public enum BackstageTabItemName
    {
        Extras,
        GeneralSettings,
        Import,
        Export,
        Account,
        Administration
    }
}
