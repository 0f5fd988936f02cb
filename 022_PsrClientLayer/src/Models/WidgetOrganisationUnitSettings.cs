/*
 * Extends chart widget settings with a parent group filter, the chosen entity object types, and
 * whether sub-parents are included.
 */
using AlleRo;
using PsrClientLayer.Utils;
using System;
using System.Collections.Generic;

namespace PsrClientLayer.Models
{
    public class WidgetOrganisationUnitSettings: WidgetSettingsChartBase
    {
        public Guid? ParentGroupId { get; set; }

        public List<JalrotorEntityObjectType> SelectedEntityObjectTypes { get; set; }

        public bool IncludeSubParents { get; set; }
    }
}
