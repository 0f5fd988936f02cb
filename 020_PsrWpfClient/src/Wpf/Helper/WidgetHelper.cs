/*
 * Wraps a widget view model as a dependency object that a docking layout can bind to, with a
 * generated name, a display name, state flags and a set of Allow flags for docking operations. The
 * constructor switches those Allow flags on through SetActive. It stores the content, with a fresh
 * name, only when the content has an Option and implements IWidgetBase. Changing Content copies
 * the widget's display name into DisplayName, and changing DisplayName writes it back into the
 * widget, so the two stay in step in both directions.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Docking;
using PsrClientLayer.Interfaces;
using PsrWpfClient.ViewModel.Base;
using System;
using System.Windows;

namespace PsrWpfClient.Wpf.Helper
{
    public class WidgetHelper : DependencyObject
    {
        public WidgetHelper(PsrViewModelBase content)
        {
            // Tags this object with the DevExpress MVVM target name PanelHost before any other
            // setup.
            MVVMHelper.SetTargetName(this, "PanelHost");

            // Runs before the checks below, so a helper that returns early still has its Allow
            // flags set and IsVisible true, but Content and Name stay null.
            Initialize();
            if (content == null)
                throw new ArgumentNullException("content");
            // Content without an Option, or not implementing IWidgetBase, leaves the helper
            // without content instead of throwing.
            if (content.Option == null)
                return;
            if (!(content is IWidgetBase))
                return;

            // Name has no registered default, so it is null on a new instance; the generated value
            // is "w" followed by the 32 hex digits of a Guid with its dashes removed, 33
            // characters that begin with a letter even when the Guid starts with a digit.
            if (Name == null)
                Name = "w" + Guid.NewGuid().ToString().Replace("-", "");

            // Setting Content fires ContentChanged, which pulls the widget's display name into
            // DisplayName; Name is assigned first so the Name notification raised there already
            // carries the generated value.
            Content = content;
        }

        private void Initialize()
        {
            SetActive(true);
            IsVisible = true;
        }

        /// <summary>
        /// Does nothing while Content is null.
        /// </summary>
        private void SetWidgetDisplayNameByName(string name)
        {
            if (Content is IWidgetBase content)
                content.WidgetDisplayName = name;
        }

        /// <summary>
        /// Returns an empty string rather than null when Content is not set.
        /// </summary>
        private string GetWidgetDisplayName()
        {
            if (Content is IWidgetBase content)
                return content.WidgetDisplayName;
            else return string.Empty;
        }

        /// <summary>
        /// Enables or disables the docking operations as one group; AllowFloat and AllowHide are
        /// set to false for both values, so this method can never let a widget float or be hidden.
        /// </summary>
        public void SetActive(bool active)
        {
            AllowActivate = active;
            AllowFloat = false;
            AllowClose = active;
            AllowDock = active;
            AllowDrop = active;
            AllowDrag = active;
            AllowHide = false;
            AllowSizing = active;
            AllowMove = active;
            AllowDockToDocumentGroup = active;
        }
        public string DisplayName
        {
            get => (string)GetValue(DisplayNameProperty);
            set => SetValue(DisplayNameProperty, value);
        }
        public bool IsSaved
        {
            get => (bool)GetValue(IsSavedProperty);
            set => SetValue(IsSavedProperty, value);
        }
        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }
        /// <summary>
        /// The getter casts to PsrViewModelBase while the dependency property is registered for
        /// IWidgetBase, so a stored value has to be of both types.
        /// </summary>
        public PsrViewModelBase Content
        {
            get => (PsrViewModelBase)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        public bool AllowActivate
        {
            get => (bool)GetValue(AllowActivateProperty);
            set => SetValue(AllowActivateProperty, value);
        }

        public bool AllowFloat
        {
            get => (bool)GetValue(AllowFloatProperty);
            set => SetValue(AllowFloatProperty, value);
        }

        public bool AllowClose
        {
            get => (bool)GetValue(AllowCloseProperty);
            set => SetValue(AllowCloseProperty, value);
        }
        public bool AllowDock
        {
            get => (bool)GetValue(AllowDockProperty);
            set => SetValue(AllowDockProperty, value);
        }
        public bool AllowDrop
        {
            get => (bool)GetValue(AllowDropProperty);
            set => SetValue(AllowDropProperty, value);
        }
        public bool AllowMove
        {
            get => (bool)GetValue(AllowMoveProperty);
            set => SetValue(AllowMoveProperty, value);
        }
        public bool AllowSizing
        {
            get => (bool)GetValue(AllowSizingProperty);
            set => SetValue(AllowSizingProperty, value);
        }
        public bool AllowDockToDocumentGroup
        {
            get => (bool)GetValue(AllowDockToDocumentGroupProperty);
            set => SetValue(AllowDockToDocumentGroupProperty, value);
        }
        public bool AllowDrag
        {
            get => (bool)GetValue(AllowDragProperty);
            set => SetValue(AllowDragProperty, value);
        }
        public bool AllowHide
        {
            get => (bool)GetValue(AllowHideProperty);
            set => SetValue(AllowHideProperty, value);
        }

        #region " Dependency Property Registrations "

        /// <summary>
        /// The registered type IWidgetBase makes SetValue reject values that do not implement it;
        /// WPF runs the callback only when the new value differs from the old one, so reassigning
        /// the same view model does not refresh DisplayName.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(IWidgetBase), typeof(WidgetHelper),
            new UIPropertyMetadata((d, e) => ((WidgetHelper)d).ContentChanged()));

        /// <summary>
        /// Null metadata gives this and the properties below the type default, null for strings and
        /// false for bools, with no change callback.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
            "Name", typeof(string), typeof(WidgetHelper), null);
        /// <summary>
        /// Every change of DisplayName, whether from a binding or from ContentChanged, is forwarded
        /// to the widget through DisplayNameChanged.
        /// </summary>
        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register(
            "DisplayName", typeof(string), typeof(WidgetHelper),
            new UIPropertyMetadata((d, e) => ((WidgetHelper)d).DisplayNameChanged()));
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            "IsActive", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty IsSavedProperty = DependencyProperty.Register(
            "IsSaved", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(
            "IsVisible", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowActivateProperty = DependencyProperty.Register(
            "AllowActivate", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowCloseProperty = DependencyProperty.Register(
            "AllowClose", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowFloatProperty = DependencyProperty.Register(
            "AllowFloat", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowDockProperty = DependencyProperty.Register(
            "AllowDock", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowDropProperty = DependencyProperty.Register(
            "AllowDrop", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowMoveProperty = DependencyProperty.Register(
            "AllowMove", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowSizingProperty = DependencyProperty.Register(
            "AllowSizing", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowDockToDocumentGroupProperty = DependencyProperty.Register(
            "AllowDockToDocumentGroup", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.Register(
            "AllowDrag", typeof(bool), typeof(WidgetHelper), null);
        public static readonly DependencyProperty AllowHideProperty = DependencyProperty.Register(
            "AllowHide", typeof(bool), typeof(WidgetHelper), null);

        #endregion

        #region " Change INotifyProperty "
        /// <summary>
        /// Within this class it is raised only from ContentChanged, for Name; the dependency
        /// properties notify bindings through WPF, not through this event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the caller's member name when the argument is
        /// omitted.
        /// </summary>
        [PsrClientLayer.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        #endregion

        #region " ChangedEvent Callback Methods "

        /// <summary>
        /// Setting DisplayName here triggers DisplayNameChanged, which writes the same value back
        /// into the widget: for a widget named "Chart 1", DisplayName becomes "Chart 1" and
        /// WidgetDisplayName is set to "Chart 1" again; if DisplayName already holds that value, no
        /// callback runs.
        /// </summary>
        private void ContentChanged()
        {
            DisplayName = GetWidgetDisplayName();
            OnPropertyChanged("Name");
        }

        /// <summary>
        /// Runs on any change of DisplayName, so a binding that edits it renames the widget; with
        /// no Content the new value is dropped.
        /// </summary>
        private void DisplayNameChanged() => SetWidgetDisplayNameByName(DisplayName);

        #endregion
    }
}
