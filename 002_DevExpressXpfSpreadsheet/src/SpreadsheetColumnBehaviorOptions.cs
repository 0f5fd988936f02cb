/*
 * Exposes six column-editing capability settings of a spreadsheet options object as WPF dependency
 * properties and keeps them in step with that object, reached through Source. A change to any of
 * these properties runs its change callback, which hands an assignment to the matching Source
 * property to UpdateSourceProperty. The three overridden hooks carry values between the two sides.
 * UpdateSourceProperties copies non-default values to Source, UpdateProperty applies one named
 * value back to this object, and UpdateAllProperties reads every value from Source. None of these
 * hooks is called within this class itself.
 */
namespace DevExpress.Xpf.Spreadsheet {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using DevExpress.XtraSpreadsheet;

    public class SpreadsheetColumnBehaviorOptions : SpreadsheetOptionsBase<DevExpress.XtraSpreadsheet.SpreadsheetColumnBehaviorOptions> {
        /// <summary>
        /// Each identifier is set in the static constructor with DocumentCapability.Default as the
        /// default value. The name passed to Register must stay equal to the string UpdateProperty
        /// matches for that property.
        /// </summary>
        public static readonly DependencyProperty InsertProperty;
        public static readonly DependencyProperty DeleteProperty;
        public static readonly DependencyProperty ResizeProperty;
        public static readonly DependencyProperty AutoFitProperty;
        public static readonly DependencyProperty HideProperty;
        public static readonly DependencyProperty UnhideProperty;

        /// <summary>
        /// Each callback casts d to this class and e.NewValue to DocumentCapability. WPF runs a
        /// property-changed callback only when the effective value changes, so assigning the value
        /// a property already holds sends nothing toward Source.
        /// </summary>
        static SpreadsheetColumnBehaviorOptions() {
            Type ownerType = typeof(SpreadsheetColumnBehaviorOptions);
            Type propertyType = typeof(DocumentCapability);
            InsertProperty = DependencyProperty.Register("Insert", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetColumnBehaviorOptions)d).OnInsertChanged((DocumentCapability)e.NewValue)));
            DeleteProperty = DependencyProperty.Register("Delete", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetColumnBehaviorOptions)d).OnDeleteChanged((DocumentCapability)e.NewValue)));
            ResizeProperty = DependencyProperty.Register("Resize", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetColumnBehaviorOptions)d).OnResizeChanged((DocumentCapability)e.NewValue)));
            AutoFitProperty = DependencyProperty.Register("AutoFit", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetColumnBehaviorOptions)d).OnAutoFitChanged((DocumentCapability)e.NewValue)));
            HideProperty = DependencyProperty.Register("Hide", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetColumnBehaviorOptions)d).OnHideChanged((DocumentCapability)e.NewValue)));
            UnhideProperty = DependencyProperty.Register("Unhide", propertyType, ownerType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetColumnBehaviorOptions)d).OnUnhideChanged((DocumentCapability)e.NewValue)));
        }

        #region Properties
        /// <summary>
        /// Every property here goes through GetValue and SetValue, so a value from code, a style or
        /// a binding that changes the effective value reaches the same change callback.
        /// </summary>
        [Description("Gets or sets the document's capability to insert new columns. This is a dependency property.")]
        public DocumentCapability Insert {
            get { return (DocumentCapability)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }

        [Description("Gets or sets the document's capability to delete columns. This is a dependency property.")]
        public DocumentCapability Delete {
            get { return (DocumentCapability)GetValue(DeleteProperty); }
            set { SetValue(DeleteProperty, value); }
        }

        [Description("Gets or sets the document's capability to change column width. This is a dependency property.")]
        public DocumentCapability Resize {
            get { return (DocumentCapability)GetValue(ResizeProperty); }
            set { SetValue(ResizeProperty, value); }
        }

        [Description("Gets or sets the document's capability to adjust the column width to accommodate cell content. This is a dependency property.")]
        public DocumentCapability AutoFit {
            get { return (DocumentCapability)GetValue(AutoFitProperty); }
            set { SetValue(AutoFitProperty, value); }
        }

        [Description("Gets or sets the document's capability to hide columns. This is a dependency property.")]
        public DocumentCapability Hide {
            get { return (DocumentCapability)GetValue(HideProperty); }
            set { SetValue(HideProperty, value); }
        }

        [Description("Gets or sets the document's capability to unhide columns. This is a dependency property.")]
        public DocumentCapability Unhide {
            get { return (DocumentCapability)GetValue(UnhideProperty); }
            set { SetValue(UnhideProperty, value); }
        }
        #endregion

        #region OnPropertyChanged
        /// <summary>
        /// The assignment is handed to UpdateSourceProperty as a delegate rather than run here. The
        /// lambda captures value, so Source.Insert receives the new value whenever that delegate is
        /// invoked.
        /// </summary>
        void OnInsertChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Insert = value);
        }

        void OnDeleteChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Delete = value);
        }

        void OnResizeChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Resize = value);
        }

        void OnAutoFitChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.AutoFit = value);
        }

        void OnHideChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Hide = value);
        }

        void OnUnhideChanged(DocumentCapability value) {
            UpdateSourceProperty(() => Source.Unhide = value);
        }
        #endregion

        #region Update Source Properties
        /// <summary>
        /// Only properties whose value differs from what GetDefaultValue returns are written to
        /// Source. For example, with Insert still at DocumentCapability.Default and Delete set to
        /// another value, Source.Insert keeps what it held and only Source.Delete is overwritten.
        /// </summary>
        protected override void UpdateSourceProperties() {
            if (Insert != (DocumentCapability)GetDefaultValue(InsertProperty)) {
                Source.Insert = Insert;
            }
            if (Delete != (DocumentCapability)GetDefaultValue(DeleteProperty)) {
                Source.Delete = Delete;
            }
            if (Resize != (DocumentCapability)GetDefaultValue(ResizeProperty)) {
                Source.Resize = Resize;
            }
            if (AutoFit != (DocumentCapability)GetDefaultValue(AutoFitProperty)) {
                Source.AutoFit = AutoFit;
            }
            if (Hide != (DocumentCapability)GetDefaultValue(HideProperty)) {
                Source.Hide = Hide;
            }
            if (Unhide != (DocumentCapability)GetDefaultValue(UnhideProperty)) {
                Source.Unhide = Unhide;
            }
        }
        #endregion

        /// <summary>
        /// Applies one value by its property name. A name that matches none of the six strings is
        /// ignored. SetCurrentValue changes the effective value without replacing a local value or
        /// binding already set on the property, and it still fires the change callback, so the
        /// value also goes to UpdateSourceProperty.
        /// </summary>
        protected override void UpdateProperty(string propertyName, object value) {
            if ("Insert" == propertyName) {
                this.SetCurrentValue(SpreadsheetColumnBehaviorOptions.InsertProperty, value);
                return;
            }
            if ("Delete" == propertyName) {
                this.SetCurrentValue(SpreadsheetColumnBehaviorOptions.DeleteProperty, value);
                return;
            }
            if ("Resize" == propertyName) {
                this.SetCurrentValue(SpreadsheetColumnBehaviorOptions.ResizeProperty, value);
                return;
            }
            if ("AutoFit" == propertyName) {
                this.SetCurrentValue(SpreadsheetColumnBehaviorOptions.AutoFitProperty, value);
                return;
            }
            if ("Hide" == propertyName) {
                this.SetCurrentValue(SpreadsheetColumnBehaviorOptions.HideProperty, value);
                return;
            }
            if ("Unhide" == propertyName) {
                this.SetCurrentValue(SpreadsheetColumnBehaviorOptions.UnhideProperty, value);
                return;
            }
        }

        /// <summary>
        /// All six values are read from Source and assigned through the setters, which store them
        /// as local values. Every assignment that changes a value fires its callback, so that value
        /// is passed straight back to UpdateSourceProperty.
        /// </summary>
        protected override void UpdateAllProperties() {
            Insert = Source.Insert;
            Delete = Source.Delete;
            Resize = Source.Resize;
            AutoFit = Source.AutoFit;
            Hide = Source.Hide;
            Unhide = Source.Unhide;
        }
    }
}
