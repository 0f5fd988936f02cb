/*
 * Holds plain binding models for field assignment and container creation, plus a record of import
 * settings. CsvField keeps a field name, its assigned items and two new-form settings. A change to
 * either new-form setting raises NewFormSettingChanged, so listeners can react to that pair
 * without watching each property. AssignmentItemBinding describes one assigned entry with its
 * text, image, item type, action and flags for the close, edit and delete controls.
 * CreateContainerInfo bundles what a new container needs: its binding, tags, parent organisation
 * unit and parent node id. LastImportConfiguration stores the options of an import: type,
 * encoding, parent unit and the CSV header, qualifier and separator choices.
 */
using DevExpress.Mvvm;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using AlleLio.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JalrotorClipboardLib;
using System.Windows.Media;
using WelroDex;
using System.Security.Cryptography.X509Certificates;
using PsrSsoLib;
using System.Windows;
using System.ComponentModel;
using PrisaRio;

namespace PsrClientLayer.Models
{
    public class CsvField : BindableBase
    {
        #region public properties
        public string FieldName
        {
            get => _fieldName;
            set => SetProperty(ref _fieldName, value, () => FieldName);
        }

        public ObservableCollection<AssignmentItemBinding> AssignedItems
        {
            get => _assignedItems;
            set => SetProperty(ref _assignedItems, value, () => AssignedItems);
        }

        public AssignmentActionType NewFormAction
        {
            get => _newFormAction;
            set
            {
                // SetProperty returns true only when the value actually differs, so assigning the
                // same action again raises neither PropertyChanged nor NewFormSettingChanged.
                if (SetProperty(ref _newFormAction, value, () => NewFormAction))
                {
                    NewFormSettingChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public JalrotorContainerItemType NewFormFieldItemType
        {
            get => _newFormFieldItemType;
            set
            {
                // Same rule as NewFormAction: the event fires only on a real change, and nothing
                // happens when no handler is subscribed.
                if (SetProperty(ref _newFormFieldItemType, value, () => NewFormFieldItemType))
                {
                    NewFormSettingChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised with empty event args after either new-form setting changes, so subscribers must
        /// read the current values from the sender.
        /// </summary>
        public event EventHandler NewFormSettingChanged;

        #endregion

        #region private properties
        // private backing variables
        private string _fieldName;
        private ObservableCollection<AssignmentItemBinding> _assignedItems;
        private AssignmentActionType _newFormAction;
        private JalrotorContainerItemType _newFormFieldItemType;
        #endregion

    }


    public class AssignmentItemBinding : BindableBase
    {
        #region public/internal properties
        public Guid Guid { get; set; }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value, () => Text);
        }

        /// <summary>
        /// Unlike Text and ContainerItemType, Image, the width, the flags, Action and
        /// AssignmentItemType are auto-properties and raise no change notification, so a bound view
        /// is not told when they change later.
        /// </summary>
        public ImageSource Image { get; set; }
        /// <summary>
        /// Nullable, so an item can carry no container item type at all.
        /// </summary>
        public JalrotorContainerItemType? ContainerItemType
        {
            get => _containerItemType;
            set => SetProperty(ref _containerItemType, value, () => ContainerItemType);
        }

        public double ElementMaxWidth { get; set; } = 340;

        public bool IsCloseVisible { get; set; }
        public bool IsEditEnabled { get; set; }
        public bool IsDeleteEnabled { get; set; }

        public AssignmentActionType? Action { get; set; }
        public FieldAssignmentItemType AssignmentItemType { get; set; }
        #endregion

        #region private properties
        private string _text;
        private JalrotorContainerItemType? _containerItemType;
        #endregion
    }

    public class CreateContainerInfo
    {
        #region Public Properties
        public ContainerBinding ContainerBinding { get; set; }
        public List<JalrotorTag> Tags { get; set; }
        public JalrotorOrganisationUnit ParentOrganisationUnit { get; set; }
        public Guid ParentNodeId { get; set; }
        #endregion
        public override string ToString()
        {
            // Falls back to the object's default ToString, the type name, when ContainerBinding or
            // its Container is null.
            return ContainerBinding?.Container?.ToString() ?? base.ToString();
        }
    }

    public class LastImportConfiguration
    {
        #region Public Properties
        public Enums.PasswordImportType Type { get; set; }
        public string EncodingName { get; set; }
        public Guid SelectedParentOrganisationUnit { get; set; }
        public bool CsvFirstLineFieldNames { get; set; }
        public string CsvTextQualifier { get; set; }
        public Enums.CsvSeparator CsvSeparator { get; set; }
        public string CustomSeparator { get; set; }
        #endregion
    }
}
