/*
 * Mirrors six row-editing capability settings of a spreadsheet options object, held in Source, as
 * WPF dependency properties that can be set or bound like any other. A change to one of them runs
 * a static callback that forwards the new value, as an assignment to the same-named Source
 * property, through UpdateSourceProperty. In the other direction, UpdateProperty applies a single
 * named value from outside and UpdateAllProperties reloads all six from Source.
 * UpdateSourceProperties pushes to Source only the values that differ from their defaults.
 */
namespace DevExpress.Xpf.Spreadsheet {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using DevExpress.XtraSpreadsheet;

    public class SpreadsheetRowBehaviorOptions : SpreadsheetOptionsBase<DevExpress.XtraSpreadsheet.SpreadsheetRowBehaviorOptions> {
        /// <summary>
        /// Set once in the static constructor. Each property is registered with
        /// DocumentCapability.Default as its default and under a name that UpdateProperty looks up
        /// as a literal string.
        /// </summary>
        public static readonly DependencyProperty InsertProperty;
        public static readonly DependencyProperty DeleteProperty;
        public static readonly DependencyProperty ResizeProperty;
        public static readonly DependencyProperty AutoFitProperty;
        public static readonly DependencyProperty HideProperty;
        public static readonly DependencyProperty UnhideProperty;

        /// <summary>
        /// Each registration's callback casts the sender back to this class and the new value to
        /// DocumentCapability. The callback only runs when the effective value really changes, so
        /// repeating the current value does not reach Source.
        /// </summary>
        static SpreadsheetRowBehaviorOptions() {
            Type behaviorOptionsType = typeof(SpreadsheetRowBehaviorOptions);
            Type propertyType = typeof(DocumentCapability);
            InsertProperty = DependencyProperty.Register("Insert", propertyType, behaviorOptionsType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetRowBehaviorOptions)d).OnInsertChanged((DocumentCapability)e.NewValue)));
            DeleteProperty = DependencyProperty.Register("Delete", propertyType, behaviorOptionsType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetRowBehaviorOptions)d).OnDeleteChanged((DocumentCapability)e.NewValue)));
            ResizeProperty = DependencyProperty.Register("Resize", propertyType, behaviorOptionsType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetRowBehaviorOptions)d).OnResizeChanged((DocumentCapability)e.NewValue)));
            AutoFitProperty = DependencyProperty.Register("AutoFit", propertyType, behaviorOptionsType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetRowBehaviorOptions)d).OnAutoFitChanged((DocumentCapability)e.NewValue)));
            HideProperty = DependencyProperty.Register("Hide", propertyType, behaviorOptionsType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetRowBehaviorOptions)d).OnHideChanged((DocumentCapability)e.NewValue)));
            UnhideProperty = DependencyProperty.Register("Unhide", propertyType, behaviorOptionsType, new FrameworkPropertyMetadata(DocumentCapability.Default, (d, e) => ((SpreadsheetRowBehaviorOptions)d).OnUnhideChanged((DocumentCapability)e.NewValue)));
        }

        #region Properties
        /// <summary>
        /// Reading and writing go through GetValue and SetValue on the registered identifier, so
        /// setting the property in code or through a binding takes the same change path.
        /// </summary>
        [Description("Gets or sets the document's capability to insert new rows. This is a dependency property.")]
        public DocumentCapability Insert {
            get { return (DocumentCapability)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }

        [Description("Gets or sets the document's capability to delete rows. This is a dependency property.")]
        public DocumentCapability Delete {
            get { return (DocumentCapability)GetValue(DeleteProperty); }
            set { SetValue(DeleteProperty, value); }
        }

        [Description("Gets or sets the document's capability to change row heights. This is a dependency property.")]
        public DocumentCapability Resize {
            get { return (DocumentCapability)GetValue(ResizeProperty); }
            set { SetValue(ResizeProperty, value); }
        }

        [Description("Gets or sets the document's capability to adjust row height to accommodate cell content. This is a dependency property.")]
        public DocumentCapability AutoFit {
            get { return (DocumentCapability)GetValue(AutoFitProperty); }
            set { SetValue(AutoFitProperty, value); }
        }

        [Description("Gets or sets the document's capability to hide rows. This is a dependency property.")]
        public DocumentCapability Hide {
            get { return (DocumentCapability)GetValue(HideProperty); }
            set { SetValue(HideProperty, value); }
        }

        [Description("Gets or sets the document's capability to unhide rows. This is a dependency property.")]
        public DocumentCapability Unhide {
            get { return (DocumentCapability)GetValue(UnhideProperty); }
            set { SetValue(UnhideProperty, value); }
        }
        #endregion

        #region OnPropertyChanged
        /// <summary>
        /// Wraps the write to Source.Insert in a lambda for UpdateSourceProperty instead of
        /// assigning it here. The lambda captures value, so the row value in effect at this change
        /// is what gets written.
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
        /// Copies a property to Source only when it differs from its default as reported by
        /// GetDefaultValue. For example, if Hide stays at DocumentCapability.Default while Resize
        /// was set to another value, only Source.Resize is written and Source.Hide keeps its own
        /// setting.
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
        /// Matches the name against the six property names and updates only that one. Any other
        /// name leaves every property unchanged. SetCurrentValue alters the effective value but
        /// keeps a local value or binding in place, and the change callback still forwards the
        /// value to UpdateSourceProperty.
        /// </summary>
        protected override void UpdateProperty(string propertyName, object value) {
            if ("Insert" == propertyName) {
                this.SetCurrentValue(SpreadsheetRowBehaviorOptions.InsertProperty, value);
                return;
            }
            if ("Delete" == propertyName) {
                // DeleteProperty and the other identifiers below are the same static fields as the
                // class-qualified SpreadsheetRowBehaviorOptions.InsertProperty used above.
                this.SetCurrentValue(DeleteProperty, value);
                return;
            }
            if ("Resize" == propertyName) {
                this.SetCurrentValue(ResizeProperty, value);
                return;
            }
            if ("AutoFit" == propertyName) {
                this.SetCurrentValue(AutoFitProperty, value);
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
        }

        /// <summary>
        /// Copies all six values from Source through the setters, so they become local values. Each
        /// one that differs from the current value fires its callback and is forwarded back through
        /// UpdateSourceProperty.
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
