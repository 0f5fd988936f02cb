using System.Windows;
using System.Windows.Controls;

namespace BridaTix.Controls
{
    /// <summary>
    /// A horizontal wrap panel whose last child is stretched to fill the rest of its row.
    /// </summary>
    public class LastChildFillWrapPanel : WrapPanel
    {

        /// <summary>
        /// Defines how the items should be arranged
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // If the orientation is vertical no fancy stuff should be done
            if (Orientation == Orientation.Vertical)
            {
                // The base arrangement is used unchanged, and the full final size is reported.
                base.ArrangeOverride(finalSize);
                return finalSize;
            }

            double offset = 0;
            double rowHeight = 0;
            double tallestInRow = 0;

            // Save the last child for last :)
            int lastChildPosition = InternalChildren.Count - 1;

            for (int i = 0; i < InternalChildren.Count; i++)
            {
                // Children are placed left to right, and a new row starts when the next child does
                // not fit.
                double remainingWidth = finalSize.Width - offset;

                // This controls width and height remain constant during this layout
                double width = InternalChildren[i].DesiredSize.Width;
                double height = InternalChildren[i].DesiredSize.Height;

                // If we don't have enough width left in the row we need to skip to the next row
                if (remainingWidth < width)
                {
                    offset = 0;
                    // The new row starts below the tallest child in the row just finished.
                    rowHeight += tallestInRow;
                    tallestInRow = 0;
                }

                // Check if this is the last control in the list
                if (i == lastChildPosition)
                {
                    // Example: with a width of 300 and an offset of 120, the last child becomes
                    // 180 wide if it wanted less. It is never shrunk below its desired width.
                    double childWidth = finalSize.Width - offset;

                    if (childWidth > width)
                    {
                        width = childWidth;
                    }
                }

                // Arrange all the controls
                InternalChildren[i].Arrange(new Rect(offset, rowHeight, width, height));
                offset += width;
                if (height > tallestInRow)
                {
                    tallestInRow = height;
                }
            }

            return finalSize;
        }
    }

}
