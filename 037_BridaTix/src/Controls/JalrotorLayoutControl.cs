/*
 * Caps each child of a layout control at the space left along the control's orientation. On every
 * size change, the handler first restores each child's remembered maximum size. It then sets the
 * child's maximum width (horizontal) or maximum height (vertical) to the control's actual extent
 * minus the first splitter and a 2-pixel margin, but never below the child's minimum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;

namespace BridaTix.Controls
{
    public class JalrotorLayoutControl : DevExpress.Xpf.LayoutControl.LayoutControl
    {
        #region Member Fields

        private const double DefaultOffset = 0;
        private const double DefaultSplitterOffset = 2.0;
        /// <summary>
        /// Shared by every instance. It maps a child's hash code to the maximum size the child had
        /// when first seen, so clamps from earlier resizes can be undone.
        /// </summary>
        private static readonly Dictionary<int, Size> DefaultSizes = new Dictionary<int, Size>();
        #endregion //Member Fields

        #region Constructors

        public JalrotorLayoutControl()
        {
            DragScrolling = false;
            Focusable = false;
            this.SizeChanged += LayoutControl_OnSizeChanged;
        }

        #endregion //Constructors

        #region Private Methods

        private static void LayoutControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            LayoutControl layoutControl = sender as LayoutControl;
            if (layoutControl == null)
            {
                return;
            }

            ElementSizer splitter = layoutControl.Children.OfType<ElementSizer>().FirstOrDefault();
            // Without a splitter the null propagation falls through to 0, so the full extent is
            // available to the children.
            double splitterWidth = splitter?.Width + DefaultSplitterOffset ?? DefaultOffset;
            double splitterHeight = splitter?.Height + DefaultSplitterOffset ?? DefaultOffset;

            var children = layoutControl.Children.OfType<FrameworkElement>().Where(f => !(f is ElementSizer));
            foreach (FrameworkElement child in children)
            {
                int hashCode = child.GetHashCode();
                // Restoring first lets a child's bound grow again after the control widens. On
                // first sight the current maximum is recorded instead, and the clamp below still
                // applies.
                if (DefaultSizes.ContainsKey(hashCode))
                {
                    Size defaultSize = DefaultSizes[hashCode];
                    child.MaxWidth = defaultSize.Width;
                    child.MaxHeight = defaultSize.Height;
                }
                else
                {
                    DefaultSizes.Add(hashCode, child.GetMaxSize());
                }

                if (layoutControl.Orientation == Orientation.Horizontal)
                {
                    // Example: width 500 with a 4-wide splitter gives 500 - 6 = 494. A child with
                    // MinWidth 600 still gets 600, and a negative remainder is floored at 0.
                    double maxWidth = Math.Max(layoutControl.ActualWidth - splitterWidth, DefaultOffset);
                    child.MaxWidth = Math.Max(maxWidth, child.MinWidth);
                }
                else if (layoutControl.Orientation == Orientation.Vertical)
                {
                    double maxHeight = Math.Max(layoutControl.ActualHeight - splitterHeight, DefaultOffset);
                    child.MaxHeight = Math.Max(maxHeight, child.MinHeight);
                }
            }
        }

        #endregion //Private Methods
    }
}
