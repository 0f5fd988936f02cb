/*
 * Target mobile app platforms, Android or iOS.
 */
namespace PsrWpfClient.Wpf.Const
{
    public enum AppType
    {
        AppTypeAndroid,
        AppTypeIOs
    }
}
