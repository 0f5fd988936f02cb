/*
 * Settings for an activity chart widget, adding to the chart base settings an activity type, lists
 * of organisation unit and data IDs, and a data-count choice. Both lists start out null.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.Utils;
using PsrClientLayer.Enums;

namespace PsrClientLayer.Models
{
	public class WidgetActivitySettings : WidgetSettingsChartBase
	{
		public Guid? ParentGroupId { get; set; }
		public WidgetActivityType WidgetActivityType { get; set; }
		public List<Guid> ActivityOrganisationUnitIds { get; set; }
		public List<Guid> ActivityDataIds { get; set; }
		public bool WidgetContentChangedActive { get; set; }
		public WidgetDataCount SelectedWidgetDataCount { get; set; }
	}
}
