/*
 * Handler signature with plain EventArgs for list filter loading finishing.
 */
using System;

namespace PsrWpfClient.ViewModel.Common
{
    public delegate void ListFilterLoadedFinishedEventHandler(object sender, EventArgs e);
}
