/*
 * Lets a group box be collapsed and expanded by clicking its title text. On each template
 * application the handler moves to the new first visual child, and a left press on a TextBlock
 * switches State from Normal to Minimized, otherwise back to Normal.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;

namespace BridaTix.Controls
{
    public class CustomGroupBox : DevExpress.Xpf.LayoutControl.GroupBox
    {
        protected Container TitleElement { get; set; }

        public override void OnApplyTemplate()
        {
            if (TitleElement != null) 
                TitleElement.MouseLeftButtonDown -= OnTitleElementMouseLeftButtonDown;

            base.OnApplyTemplate();
            // The cast assumes the template's first visual child is a Container.
            TitleElement = (Container) this.GetVisualChild(0);

            if (TitleElement != null) 
                TitleElement.MouseLeftButtonDown += OnTitleElementMouseLeftButtonDown;
        }

        private void OnTitleElementMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(e.OriginalSource is TextBlock)) { return; }

            State = State == GroupBoxState.Normal ? GroupBoxState.Minimized : GroupBoxState.Normal;
        }


    }
}
