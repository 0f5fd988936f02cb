/*
 * Quality scale from Perfect at 0 to Bad at 4, with Unknown at -1.
 */
namespace PsrWpfClient.ViewModel.Common
{
    public enum ConnectionQuality : int
    {
        Unknown = -1,
        Perfect = 0,
        Good = 1,
        Medium = 2,
        Low = 3,
        Bad = 4,
    }
}
