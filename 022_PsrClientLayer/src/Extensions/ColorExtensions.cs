using System.Windows.Media;

namespace PsrClientLayer.Extensions
{
    /// <summary>
    /// Provides extension methods for Color class
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// Changes lightness of the specified color.
        /// </summary>
        /// <param name="color">Original color.</param>
        /// <param name="coef">Lightness scaling coefficient.</param>
        /// <returns>New color with the new lightness.</returns>
        public static System.Drawing.Color ChangeLightness(this System.Drawing.Color color, float coef)
        {
            // Each channel is scaled and then truncated toward zero. Alpha is not carried over, so
            // the result is always fully opaque. The coefficient must keep every channel within 0
            // to 255, or FromArgb throws. For example, R=200 with coef 1.5 gives 300, which
            // throws, while coef 0.5 gives 100.
            return System.Drawing.Color.FromArgb((int)(color.R * coef), (int)(color.G * coef), (int)(color.B * coef));
        }
    }



}
