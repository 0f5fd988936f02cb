/*
 * Pairs an entity with an optional start and end time; either may be null.
 */
using PelreTec.Structure;
using System;

namespace TelneNia.Handler
{
    public class RightHandlerValidChanges
    {
        public OmDataEntity LegitimateData { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }
}
