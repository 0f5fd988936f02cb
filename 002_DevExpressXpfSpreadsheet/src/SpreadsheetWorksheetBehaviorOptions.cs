/*
 * Gives WPF code six worksheet-level capability settings, held by an options object in Source, as
 * dependency properties. These settings cover inserting, deleting, renaming, hiding and unhiding
 * sheets and changing tab color. Each property's change callback passes an assignment of the new
 * value to the matching Source property to UpdateSourceProperty. The overridden hooks move values
 * the other way or in bulk. UpdateSourceProperties writes non-default values to Source,
 * UpdateProperty sets one property by name, and UpdateAllProperties reloads all six from Source.
 */
namespace DevExpress.Xpf.Spreadsheet {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using DevExpress.XtraSpreadsheet;

    public class SpreadsheetWorksheetBehaviorOptions : SpreadsheetOptionsBase<DevExpress.XtraSpreadsheet.SpreadsheetWorksheetBehaviorOptions> {
        /// <summary>
        /// Each field is assigned in the static constructor. All six share DocumentCapability as
        /// their type and DocumentCapability.Default as their default, and each is registered under
        /// the exact name UpdateProperty compares against.
        /// </summary>
        public static readonly DependencyProperty InsertProperty;
        public static readonly DependencyProperty DeleteProperty;
        public static readonly DependencyProperty RenameProperty;
        public static readonly DependencyProperty HideProperty;
        public static readonly DependencyProperty UnhideProperty;
        public static readonly DependencyProperty TabColorProperty;

        /// <summary>
        /// The callbacks cast the sender to this class and e.NewValue to DocumentCapability. They
        /// run only when a property's effective value changes, so setting an unchanged value causes
        /// no write to Source.
        /// </summary>
        static SpreadsheetWorksheetBehaviorOptions() {
            Type ownerType = typeof(SpreadsheetWorksheetBehaviorOptions);
            Type propertyType = typeof(DocumentCapability);
            InsertProperty = DependencyProperty.Register("Insert", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetWorksheetBehaviorOptions)d).OnInsertChanged((DocumentCapability)e.NewValue)));
            DeleteProperty = DependencyProperty.Register("Delete", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetWorksheetBehaviorOptions)d).OnDeleteChanged((DocumentCapability)e.NewValue)));
            RenameProperty = DependencyProperty.Register("Rename", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetWorksheetBehaviorOptions)d).OnRenameChanged((DocumentCapability)e.NewValue)));
            HideProperty = DependencyProperty.Register("Hide", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetWorksheetBehaviorOptions)d).OnHideChanged((DocumentCapability)e.NewValue)));
            UnhideProperty = DependencyProperty.Register("Unhide", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetWorksheetBehaviorOptions)d).OnUnhideChanged((DocumentCapability)e.NewValue)));
            TabColorProperty = DependencyProperty.Register("TabColor", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetWorksheetBehaviorOptions)d).OnTabColorChanged((DocumentCapability)e.NewValue)));
        }

        #region Properties
        [Description("Gets or sets the document's capability to insert new worksheets.  This is a dependency property.")]
        public DocumentCapability Insert {
            get { return (DocumentCapability)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }

        [Description("Gets or sets the document's capability to delete worksheets. This is a dependency property.")]
        public DocumentCapability Delete {
            get { return (DocumentCapability)GetValue(DeleteProperty); }
            set { SetValue(DeleteProperty, value); }
        }

        [Description("Gets or sets the document's capability to rename worksheets. This is a dependency property.")]
        public DocumentCapability Rename {
            get { return (DocumentCapability)GetValue(RenameProperty); }
            set { SetValue(RenameProperty, value); }
        }

        [Description("Gets or sets the document's capability to hide worksheets. This is a dependency property.")]
        public DocumentCapability Hide {
            get { return (DocumentCapability)GetValue(HideProperty); }
            set { SetValue(HideProperty, value); }
        }

        [Description("Gets or sets the document's capability to unhide worksheets. This is a dependency property.")]
        public DocumentCapability Unhide {
            get { return (DocumentCapability)GetValue(UnhideProperty); }
            set { SetValue(UnhideProperty, value); }
        }

        /// <summary>
        /// TabColor holds a DocumentCapability like the other five, not a color. Its value goes to
        /// Source.TabColor through the same change path.
        /// </summary>
        [Description("Gets or sets the capability to use the DevExpress.XtraSpreadsheet.Commands.FormatTabColorCommand to change the color of the worksheet tabs. This is a dependency property.")]
        public DocumentCapability TabColor {
            get { return (DocumentCapability)GetValue(TabColorProperty); }
            set { SetValue(TabColorProperty, value); }
        }
        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// Hands the write to Source.Insert to UpdateSourceProperty as a lambda. The new value is
        /// captured in that lambda and written when it is invoked.
        /// </summary>
        void OnInsertChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Insert = value);
        }

        void OnDeleteChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Delete = value);
        }

        void OnRenameChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Rename = value);
        }

        void OnHideChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Hide = value);
        }

        void OnUnhideChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Unhide = value);
        }

        void OnTabColorChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.TabColor = value);
        }
        #endregion

        #region Update Source Properties
        /// <summary>
        /// Writes a property to Source only if it differs from the value GetDefaultValue gives for
        /// it. For example, with Rename changed from DocumentCapability.Default and everything else
        /// left at the default, only Source.Rename is assigned and the other five Source values
        /// stay as they were.
        /// </summary>
        protected override void UpdateSourceProperties() {
            if (Insert != (DocumentCapability)GetDefaultValue(InsertProperty)) {
                Source.Insert = Insert;
            }
            if (Delete != (DocumentCapability)GetDefaultValue(DeleteProperty)) {
                Source.Delete = Delete;
            }
            if (Rename != (DocumentCapability)GetDefaultValue(RenameProperty)) {
                Source.Rename = Rename;
            }
            if (Hide != (DocumentCapability)GetDefaultValue(HideProperty)) {
                Source.Hide = Hide;
            }
            if (Unhide != (DocumentCapability)GetDefaultValue(UnhideProperty)) {
                Source.Unhide = Unhide;
            }
            if (TabColor != (DocumentCapability)GetDefaultValue(TabColorProperty)) {
                Source.TabColor = TabColor;
            }
        }
        #endregion

        /// <summary>
        /// Updates just the property whose name matches and ignores any unknown name.
        /// SetCurrentValue sets the effective value while keeping an existing local value or
        /// binding. Because the effective value changes, the property's callback still runs and
        /// hands the value to UpdateSourceProperty.
        /// </summary>
        protected override void UpdateProperty(string propertyName, object value) {
            if ("Insert" == propertyName) {
                this.SetCurrentValue(InsertProperty, value);
                return;
            }
            if ("Delete" == propertyName) {
                this.SetCurrentValue(DeleteProperty, value);
                return;
            }
            if ("Rename" == propertyName) {
                this.SetCurrentValue(RenameProperty, value);
                return;
            }
            if ("Hide" == propertyName) {
                this.SetCurrentValue(HideProperty, value);
                return;
            }
            if ("Unhide" == propertyName) {
                this.SetCurrentValue(UnhideProperty, value);
                return;
            }
            if ("TabColor" == propertyName) {
                this.SetCurrentValue(TabColorProperty, value);
                return;
            }
        }

        /// <summary>
        /// Reads all six settings from Source and assigns them through the setters as local values.
        /// Each assignment that changes a value fires its callback, which forwards that same value
        /// back to UpdateSourceProperty.
        /// </summary>
        protected override void UpdateAllProperties() {
            Insert = Source.Insert;
            Delete = Source.Delete;
            Rename = Source.Rename;
            Hide = Source.Hide;
            Unhide = Source.Unhide;
            TabColor = Source.TabColor;
        }
    }
}
