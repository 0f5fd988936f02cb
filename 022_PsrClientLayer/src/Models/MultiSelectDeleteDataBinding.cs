/*
 * Pairs an id with a display name for one entry in a multi-select delete list.
 */
using System;

namespace PsrClientLayer.Models
{
    public class MultiSelectDeleteDataBinding
    {
        public MultiSelectDeleteDataBinding(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
