/*
 * Identifies the three backstage tabs: general settings, extras and account.
 */
namespace PsrOfflineWpfClient.Base
{
    public enum BackstageTabItemName
    {
        GeneralSettings,
        Extras,
        Account
    }
}
