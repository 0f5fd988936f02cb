/*
 * Event data carrying the OrganisationUnitNode a change refers to; the node is set by the
 * constructor and cannot be changed from outside.
 */
using System;
using PsrClientLayer.BindingObjects;

namespace PsrWpfClient.Wpf.CustomEventArgs
{
    public class OrganisationUnitNodeChangedEventArgs : EventArgs
    {
        public OrganisationUnitNodeChangedEventArgs(OrganisationUnitNode organisationUnitNode)
        {
            OrganisationUnitNode = organisationUnitNode;
        }

        public OrganisationUnitNode OrganisationUnitNode { get; private set; }
    }
}
