/*
 * Wraps three groups of spreadsheet behavior settings (grouping, protection, data validation) as
 * WPF dependency properties of type DocumentCapability, each mirroring one property of a
 * DevExpress.XtraSpreadsheet options object reached through Source. Each class registers its
 * properties in a static constructor, with a change callback that forwards a new value to Source
 * through the base class's UpdateSourceProperty. Changes flow the other way through
 * UpdateProperty, which routes a single named Source change to its dependency property, and
 * UpdateAllProperties, which copies every Source value in. UpdateSourceProperties pushes outward
 * only the values that differ from their defaults. Property names are matched with nameof, so a
 * renamed Source member fails to compile rather than silently stop syncing.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.XtraSpreadsheet;

namespace DevExpress.Xpf.Spreadsheet {
	/// <summary>
	/// Exposes the seven grouping and outline settings of the XtraSpreadsheet group-behavior
	/// options as bindable properties, kept in step with the options object held in Source.
	/// </summary>
	public class SpreadsheetGroupBehaviorOptions : SpreadsheetOptionsBase<DevExpress.XtraSpreadsheet.SpreadsheetGroupBehaviorOptions> {

		/// <summary>
		/// Identifiers for the seven dependency properties. They are assigned once in the static
		/// constructor, and each pairs with a CLR property and a Source property of the same name.
		/// </summary>
		public static readonly DependencyProperty GroupProperty;
		public static readonly DependencyProperty UngroupProperty;
		public static readonly DependencyProperty CollapseProperty;
		public static readonly DependencyProperty ExpandProperty;
		public static readonly DependencyProperty ChangeSettingsProperty;
		public static readonly DependencyProperty CollapseExpandOnProtectedSheetProperty;
		public static readonly DependencyProperty CollapseExpandOnReadOnlyControlProperty;

		/// <summary>
		/// Registers every property with the same type and owner, a default of
		/// DocumentCapability.Default, and a callback that casts the sender back to this class so
		/// its handler can forward e.NewValue. WPF invokes the callback only when the effective
		/// value changes, so assigning the value a property already holds sends nothing to Source.
		/// </summary>
		static SpreadsheetGroupBehaviorOptions() {
			Type ownerType = typeof(SpreadsheetGroupBehaviorOptions);
			Type propertyType = typeof(DocumentCapability);

			// The registered name must match the CLR property name Group, because XAML and
			// bindings resolve the property by that name.
			GroupProperty = DependencyProperty.Register("Group", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetGroupBehaviorOptions)d).OnGroupChanged((DocumentCapability)e.NewValue);
				}));

			UngroupProperty = DependencyProperty.Register("Ungroup", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetGroupBehaviorOptions)d).OnUngroupChanged((DocumentCapability)e.NewValue);
				}));

			CollapseProperty = DependencyProperty.Register("Collapse", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetGroupBehaviorOptions)d).OnCollapseChanged((DocumentCapability)e.NewValue);
				}));

			ExpandProperty = DependencyProperty.Register("Expand", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetGroupBehaviorOptions)d).OnExpandChanged((DocumentCapability)e.NewValue);
				}));

			ChangeSettingsProperty = DependencyProperty.Register("ChangeSettings", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetGroupBehaviorOptions)d).OnChangeSettingsChanged((DocumentCapability)e.NewValue);
				}));

			CollapseExpandOnProtectedSheetProperty = DependencyProperty.Register("CollapseExpandOnProtectedSheet", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetGroupBehaviorOptions)d).OnCollapseExpandOnProtectedSheetChanged((DocumentCapability)e.NewValue);
				}));

			CollapseExpandOnReadOnlyControlProperty = DependencyProperty.Register("CollapseExpandOnReadOnlyControl", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetGroupBehaviorOptions)d).OnCollapseExpandOnReadOnlyControlChanged((DocumentCapability)e.NewValue);
				}));
		}

		/// <summary>
		/// The CLR wrappers only call GetValue and SetValue. XAML and bindings set the value
		/// through the dependency system directly, so logic added to a setter here would be
		/// skipped; put it in the change handler instead.
		/// </summary>
		[System.ComponentModel.Description("Gets or sets whether end-users can group data. This is a dependency property.")]
		public DocumentCapability Group {
			get { return (DocumentCapability)GetValue(GroupProperty); }
			set { SetValue(GroupProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets whether end-users can ungroup data. This is a dependency property.")]
		public DocumentCapability Ungroup {
			get { return (DocumentCapability)GetValue(UngroupProperty); }
			set { SetValue(UngroupProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets whether end-users can collapse groups. This is a dependency property.")]
		public DocumentCapability Collapse {
			get { return (DocumentCapability)GetValue(CollapseProperty); }
			set { SetValue(CollapseProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets whether end-users can expand groups. This is a dependency property.")]
		public DocumentCapability Expand {
			get { return (DocumentCapability)GetValue(ExpandProperty); }
			set { SetValue(ExpandProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets whether end-users can change group settings. This is a dependency property.")]
		public DocumentCapability ChangeSettings {
			get { return (DocumentCapability)GetValue(ChangeSettingsProperty); }
			set { SetValue(ChangeSettingsProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the document's capability to collapse or expand groups located on a protected worksheet. This is a dependency property.")]
		public DocumentCapability CollapseExpandOnProtectedSheet {
			get { return (DocumentCapability)GetValue(CollapseExpandOnProtectedSheetProperty); }
			set { SetValue(CollapseExpandOnProtectedSheetProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets whether end-users can collapse or expand groups when the SpreadsheetControl's ReadOnly property is set to true. This is a dependency property.")]
		public DocumentCapability CollapseExpandOnReadOnlyControl {
			get { return (DocumentCapability)GetValue(CollapseExpandOnReadOnlyControlProperty); }
			set { SetValue(CollapseExpandOnReadOnlyControlProperty, value); }
		}

		/// <summary>
		/// Each handler wraps the assignment to the matching Source property in a lambda and passes
		/// it to the base class's UpdateSourceProperty instead of writing Source itself.
		/// </summary>
		void OnGroupChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.Group = value; });
		}
		void OnUngroupChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.Ungroup = value; });
		}
		void OnCollapseChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.Collapse = value; });
		}
		void OnExpandChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.Expand = value; });
		}
		void OnChangeSettingsChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.ChangeSettings = value; });
		}
		void OnCollapseExpandOnProtectedSheetChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.CollapseExpandOnProtectedSheet = value; });
		}
		void OnCollapseExpandOnReadOnlyControlChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.CollapseExpandOnReadOnlyControl = value; });
		}

		/// <summary>
		/// Writes to Source only the properties whose value differs from what GetDefaultValue
		/// reports for them. A property left at its default therefore keeps whatever Source already
		/// holds. For example, if only Collapse differs, Source.Collapse is the single assignment
		/// made and the other six Source values stay as they were.
		/// </summary>
		protected override void UpdateSourceProperties() {
			if (Group != (DocumentCapability)GetDefaultValue(GroupProperty)) {
				Source.Group = Group;
			}
			if (Ungroup != (DocumentCapability)GetDefaultValue(UngroupProperty)) {
				Source.Ungroup = Ungroup;
			}
			if (Collapse != (DocumentCapability)GetDefaultValue(CollapseProperty)) {
				Source.Collapse = Collapse;
			}
			if (Expand != (DocumentCapability)GetDefaultValue(ExpandProperty)) {
				Source.Expand = Expand;
			}
			if (ChangeSettings != (DocumentCapability)GetDefaultValue(ChangeSettingsProperty)) {
				Source.ChangeSettings = ChangeSettings;
			}
			if (CollapseExpandOnProtectedSheet != (DocumentCapability)GetDefaultValue(CollapseExpandOnProtectedSheetProperty)) {
				Source.CollapseExpandOnProtectedSheet = CollapseExpandOnProtectedSheet;
			}
			if (CollapseExpandOnReadOnlyControl != (DocumentCapability)GetDefaultValue(CollapseExpandOnReadOnlyControlProperty)) {
				Source.CollapseExpandOnReadOnlyControl = CollapseExpandOnReadOnlyControl;
			}
		}
		/// <summary>
		/// Applies one change reported by Source. propertyName is compared with nameof of each
		/// Source member, and the first match updates the paired property and returns.
		/// SetCurrentValue changes the effective value while keeping any binding or local value
		/// already set on the property. An unmatched name changes nothing. value must be a
		/// DocumentCapability, because SetCurrentValue rejects a value of another type. If the
		/// value differs, the change callback still runs and writes the same value back to Source.
		/// </summary>
		protected override void UpdateProperty(string propertyName, object value) {
			if (propertyName == nameof(Source.Group)) { this.SetCurrentValue(GroupProperty, value); return; }
			if (propertyName == nameof(Source.Ungroup)) { this.SetCurrentValue(UngroupProperty, value); return; }
			if (propertyName == nameof(Source.Collapse)) { this.SetCurrentValue(CollapseProperty, value); return; }
			if (propertyName == nameof(Source.Expand)) { this.SetCurrentValue(ExpandProperty, value); return; }
			if (propertyName == nameof(Source.ChangeSettings)) { this.SetCurrentValue(ChangeSettingsProperty, value); return; }
			if (propertyName == nameof(Source.CollapseExpandOnProtectedSheet)) { this.SetCurrentValue(CollapseExpandOnProtectedSheetProperty, value); return; }
			if (propertyName == nameof(Source.CollapseExpandOnReadOnlyControl)) { this.SetCurrentValue(CollapseExpandOnReadOnlyControlProperty, value); return; }
		}
		/// <summary>
		/// Copies all seven Source values in through the CLR setters, which call SetValue and store
		/// each value as a local value. Every value that differs from the current one fires its
		/// change callback, which writes it straight back to Source.
		/// </summary>
		protected override void UpdateAllProperties() {
			Group = Source.Group;
			Ungroup = Source.Ungroup;
			Collapse = Source.Collapse;
			Expand = Source.Expand;
			ChangeSettings = Source.ChangeSettings;
			CollapseExpandOnProtectedSheet = Source.CollapseExpandOnProtectedSheet;
			CollapseExpandOnReadOnlyControl = Source.CollapseExpandOnReadOnlyControl;
		}
	}

	/// <summary>
	/// Exposes the five sheet and workbook protection settings of the XtraSpreadsheet protection
	/// options as bindable properties mirrored onto Source. It uses the same registration and
	/// synchronization scheme as the group options.
	/// </summary>
	public class SpreadsheetProtectionBehaviorOptions : SpreadsheetOptionsBase<DevExpress.XtraSpreadsheet.SpreadsheetProtectionBehaviorOptions> {

		/// <summary>
		/// One identifier per protection setting. Each is assigned in the static constructor and
		/// named after its CLR property and its Source property.
		/// </summary>
		public static readonly DependencyProperty ProtectSheetProperty;
		public static readonly DependencyProperty UnprotectSheetProperty;
		public static readonly DependencyProperty ProtectWorkbookProperty;
		public static readonly DependencyProperty UnprotectWorkbookProperty;
		public static readonly DependencyProperty AllowUsersToEditRangeProperty;

		/// <summary>
		/// Registers each property with a DocumentCapability.Default default and a callback that
		/// forwards the new value to the instance handler. The callback runs only on an actual
		/// change of effective value.
		/// </summary>
		static SpreadsheetProtectionBehaviorOptions() {
			Type ownerType = typeof(SpreadsheetProtectionBehaviorOptions);
			Type propertyType = typeof(DocumentCapability);

			ProtectSheetProperty = DependencyProperty.Register("ProtectSheet", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetProtectionBehaviorOptions)d).OnProtectSheetChanged((DocumentCapability)e.NewValue);
				}));

			UnprotectSheetProperty = DependencyProperty.Register("UnprotectSheet", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetProtectionBehaviorOptions)d).OnUnprotectSheetChanged((DocumentCapability)e.NewValue);
				}));

			ProtectWorkbookProperty = DependencyProperty.Register("ProtectWorkbook", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetProtectionBehaviorOptions)d).OnProtectWorkbookChanged((DocumentCapability)e.NewValue);
				}));

			UnprotectWorkbookProperty = DependencyProperty.Register("UnprotectWorkbook", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetProtectionBehaviorOptions)d).OnUnprotectWorkbookChanged((DocumentCapability)e.NewValue);
				}));

			AllowUsersToEditRangeProperty = DependencyProperty.Register("AllowUsersToEditRange", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetProtectionBehaviorOptions)d).OnAllowUsersToEditRangeChanged((DocumentCapability)e.NewValue);
				}));
		}

		[System.ComponentModel.Description("Gets or sets the document's capability to protect a worksheet. This is a dependency property.")]
		public DocumentCapability ProtectSheet {
			get { return (DocumentCapability)GetValue(ProtectSheetProperty); }
			set { SetValue(ProtectSheetProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the document's capability to remove the worksheet protection. This is a dependency property.")]
		public DocumentCapability UnprotectSheet {
			get { return (DocumentCapability)GetValue(UnprotectSheetProperty); }
			set { SetValue(UnprotectSheetProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the document's capability to protect a workbook. This is a dependency property.")]
		public DocumentCapability ProtectWorkbook {
			get { return (DocumentCapability)GetValue(ProtectWorkbookProperty); }
			set { SetValue(ProtectWorkbookProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the document's capability to remove the workbook protection. This is a dependency property.")]
		public DocumentCapability UnprotectWorkbook {
			get { return (DocumentCapability)GetValue(UnprotectWorkbookProperty); }
			set { SetValue(UnprotectWorkbookProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the document's capability to unlock ranges in a protected worksheet for editing by authenticated users. This is a dependency property.")]
		public DocumentCapability AllowUsersToEditRange {
			get { return (DocumentCapability)GetValue(AllowUsersToEditRangeProperty); }
			set { SetValue(AllowUsersToEditRangeProperty, value); }
		}

		/// <summary>
		/// Each handler hands UpdateSourceProperty a lambda that copies the new value to the Source
		/// property of the same name.
		/// </summary>
		void OnProtectSheetChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.ProtectSheet = value; });
		}
		void OnUnprotectSheetChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.UnprotectSheet = value; });
		}
		void OnProtectWorkbookChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.ProtectWorkbook = value; });
		}
		void OnUnprotectWorkbookChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.UnprotectWorkbook = value; });
		}
		void OnAllowUsersToEditRangeChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.AllowUsersToEditRange = value; });
		}

		/// <summary>
		/// Pushes only the non-default protection values to Source, so properties never set here do
		/// not overwrite Source. For example, with UnprotectWorkbook and AllowUsersToEditRange
		/// changed and the rest at their defaults, exactly two Source properties are assigned.
		/// </summary>
		protected override void UpdateSourceProperties() {
			if (ProtectSheet != (DocumentCapability)GetDefaultValue(ProtectSheetProperty)) {
				Source.ProtectSheet = ProtectSheet;
			}
			if (UnprotectSheet != (DocumentCapability)GetDefaultValue(UnprotectSheetProperty)) {
				Source.UnprotectSheet = UnprotectSheet;
			}
			if (ProtectWorkbook != (DocumentCapability)GetDefaultValue(ProtectWorkbookProperty)) {
				Source.ProtectWorkbook = ProtectWorkbook;
			}
			if (UnprotectWorkbook != (DocumentCapability)GetDefaultValue(UnprotectWorkbookProperty)) {
				Source.UnprotectWorkbook = UnprotectWorkbook;
			}
			if (AllowUsersToEditRange != (DocumentCapability)GetDefaultValue(AllowUsersToEditRangeProperty)) {
				Source.AllowUsersToEditRange = AllowUsersToEditRange;
			}
		}
		/// <summary>
		/// Routes a Source change notification by name to the matching dependency property through
		/// SetCurrentValue, leaving bindings in place. Names other than the five protection members
		/// are ignored. The change callback then echoes the value back to Source.
		/// </summary>
		protected override void UpdateProperty(string propertyName, object value) {
			if (propertyName == nameof(Source.ProtectSheet)) { this.SetCurrentValue(ProtectSheetProperty, value); return; }
			if (propertyName == nameof(Source.UnprotectSheet)) { this.SetCurrentValue(UnprotectSheetProperty, value); return; }
			if (propertyName == nameof(Source.ProtectWorkbook)) { this.SetCurrentValue(ProtectWorkbookProperty, value); return; }
			if (propertyName == nameof(Source.UnprotectWorkbook)) { this.SetCurrentValue(UnprotectWorkbookProperty, value); return; }
			if (propertyName == nameof(Source.AllowUsersToEditRange)) { this.SetCurrentValue(AllowUsersToEditRangeProperty, value); return; }
		}
		/// <summary>
		/// Reads all five Source values into local values. Each one that differs from the current
		/// value triggers its callback and is written back to Source.
		/// </summary>
		protected override void UpdateAllProperties() {
			ProtectSheet = Source.ProtectSheet;
			UnprotectSheet = Source.UnprotectSheet;
			ProtectWorkbook = Source.ProtectWorkbook;
			UnprotectWorkbook = Source.UnprotectWorkbook;
			AllowUsersToEditRange = Source.AllowUsersToEditRange;
		}
	}

	/// <summary>
	/// Exposes the three data-validation settings of the XtraSpreadsheet validation options as
	/// bindable properties mirrored onto Source, using the same scheme as the other two classes.
	/// </summary>
	public class SpreadsheetDataValidationBehaviorOptions : SpreadsheetOptionsBase<DevExpress.XtraSpreadsheet.SpreadsheetDataValidationBehaviorOptions> {

		/// <summary>
		/// Identifiers for the three validation properties. They are set once in the static
		/// constructor.
		/// </summary>
		public static readonly DependencyProperty ModifyValidationRulesProperty;
		public static readonly DependencyProperty CircleInvalidDataProperty;
		public static readonly DependencyProperty ClearValidationCirclesProperty;

		/// <summary>
		/// Registers the three properties with a default of DocumentCapability.Default and with
		/// callbacks that forward changes to the instance handlers.
		/// </summary>
		static SpreadsheetDataValidationBehaviorOptions() {
			Type ownerType = typeof(SpreadsheetDataValidationBehaviorOptions);
			Type propertyType = typeof(DocumentCapability);

			ModifyValidationRulesProperty = DependencyProperty.Register("ModifyValidationRules", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetDataValidationBehaviorOptions)d).OnModifyValidationRulesChanged((DocumentCapability)e.NewValue);
				}));

			CircleInvalidDataProperty = DependencyProperty.Register("CircleInvalidData", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetDataValidationBehaviorOptions)d).OnCircleInvalidDataChanged((DocumentCapability)e.NewValue);
				}));

			ClearValidationCirclesProperty = DependencyProperty.Register("ClearValidationCircles", propertyType, ownerType,
				new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => {
					((SpreadsheetDataValidationBehaviorOptions)d).OnClearValidationCirclesChanged((DocumentCapability)e.NewValue);
				}));
		}

		/// <summary>
		/// The wrappers do nothing beyond GetValue and SetValue; the syncing to Source happens in
		/// the change handlers below.
		/// </summary>
		[System.ComponentModel.Description("Gets or sets the document's capability to create, modify or clear data validation rules. This is a dependency property.")]
		public DocumentCapability ModifyValidationRules {
			get { return (DocumentCapability)GetValue(ModifyValidationRulesProperty); }
			set { SetValue(ModifyValidationRulesProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the document's capability to display circles around incorrect values entered into validated cells. This is a dependency property.")]
		public DocumentCapability CircleInvalidData {
			get { return (DocumentCapability)GetValue(CircleInvalidDataProperty); }
			set { SetValue(CircleInvalidDataProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the document's capability to hide data validation circles. This is a dependency property.")]
		public DocumentCapability ClearValidationCircles {
			get { return (DocumentCapability)GetValue(ClearValidationCirclesProperty); }
			set { SetValue(ClearValidationCirclesProperty, value); }
		}

		/// <summary>
		/// Forwards each new value to Source through the base class's UpdateSourceProperty, one
		/// handler per property.
		/// </summary>
		void OnModifyValidationRulesChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.ModifyValidationRules = value; });
		}
		void OnCircleInvalidDataChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.CircleInvalidData = value; });
		}
		void OnClearValidationCirclesChanged(DocumentCapability value) {
			UpdateSourceProperty(() => { Source.ClearValidationCircles = value; });
		}

		/// <summary>
		/// Sends Source only the validation values that differ from their defaults, checked one by
		/// one. If all three are still at their defaults, Source is not touched.
		/// </summary>
		protected override void UpdateSourceProperties() {
			if (ModifyValidationRules != (DocumentCapability)GetDefaultValue(ModifyValidationRulesProperty)) {
				Source.ModifyValidationRules = ModifyValidationRules;
			}
			if (CircleInvalidData != (DocumentCapability)GetDefaultValue(CircleInvalidDataProperty)) {
				Source.CircleInvalidData = CircleInvalidData;
			}
			if (ClearValidationCircles != (DocumentCapability)GetDefaultValue(ClearValidationCirclesProperty)) {
				Source.ClearValidationCircles = ClearValidationCircles;
			}
		}
		/// <summary>
		/// Maps a changed Source member name to its dependency property via SetCurrentValue. The
		/// first match returns, and any other name is ignored.
		/// </summary>
		protected override void UpdateProperty(string propertyName, object value) {
			if (propertyName == nameof(Source.ModifyValidationRules)) { this.SetCurrentValue(ModifyValidationRulesProperty, value); return; }
			if (propertyName == nameof(Source.CircleInvalidData)) { this.SetCurrentValue(CircleInvalidDataProperty, value); return; }
			if (propertyName == nameof(Source.ClearValidationCircles)) { this.SetCurrentValue(ClearValidationCirclesProperty, value); return; }
		}
		/// <summary>
		/// Pulls the three Source values in as local values. Each value that changed triggers its
		/// callback, which writes it back to Source.
		/// </summary>
		protected override void UpdateAllProperties() {
			ModifyValidationRules = Source.ModifyValidationRules;
			CircleInvalidData = Source.CircleInvalidData;
			ClearValidationCircles = Source.ClearValidationCircles;
		}
	}
}
