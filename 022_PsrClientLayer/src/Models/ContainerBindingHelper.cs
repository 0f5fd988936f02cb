/*
 * Holds a container binding together with a parent id; the binding comes from the constructor and
 * the parent id is set afterwards.
 */
using System;
using PsrClientLayer.BindingObjects;

namespace PsrClientLayer.Models
{
	public class ContainerBindingHelper
	{
        public ContainerBindingHelper(ContainerBinding containerBinding)
        {
            ContainerBinding = containerBinding;
        }
        public ContainerBinding ContainerBinding { get; set; }
        public Guid ParentId { get; set; }
	}
}
