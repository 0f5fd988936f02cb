/*
 * How a template group list is shown, as a combo box or a list.
 */
using System.Collections.Generic;

namespace PsrWpfClient.Wpf.Controls
{
    public enum TemplateGroupListDisplayMode
    {
        Combobox,
        List
    }
}
