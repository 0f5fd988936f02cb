using System.Collections.Generic;
using DevExpress.Xpf.Core;
using PsrSsoClient.Helper;

namespace PsrSsoClient.View
{
    /// <summary>
    /// Modal choice between several containers for one Windows fill; the chosen binding is left in Tag.
    /// </summary>
    public class SsoSelectApplicationWindow : DXWindow
    {
        public SsoSelectApplicationWindow(List<SelectApplicationBinding> applicationBindings)
        {
            Width = 400;
            Height = 300;
            DataContext = applicationBindings;
        }

        public void Select(SelectApplicationBinding binding)
        {
            Tag = binding;
            DialogResult = true;
        }
    }
}
