/*
 * Handler signature that carries only the sender, with no event arguments.
 */
using System;

namespace PsrWpfClient.ViewModel.Import
{
    public delegate void OrganisationUnitChangedEventHandler(Object sender);
}
