/*
 * Flyout placements numbered 0 to 7, with the four stretched variants first.
 */
namespace PsrWpfClient.Wpf.Controls
{
    public enum MtoFlyoutPlacement
    {
        TopStretched = 0,
        BottomStretched = 1,
        LeftStretched = 2,
        RightStretched = 3,
        Top = 4,
        Bottom = 5,
        Left = 6,
        Right = 7,
    }
}
