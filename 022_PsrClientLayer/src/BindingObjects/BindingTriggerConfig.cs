/*
 * Plain holder recording whether a data object, given by id and entity type, has a trigger.
 */
using System;
using AlleRo;

namespace PsrClientLayer.BindingObjects
{
    public class BindingTriggerConfig
    {
        public Guid DataId { get; set; }
        public JalrotorEntityObjectType ObjectType { get; set; }

        public bool HasTrigger { get; set; }
    }
}
