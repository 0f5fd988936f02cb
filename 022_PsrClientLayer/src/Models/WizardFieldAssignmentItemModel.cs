using System;
using System.Windows;
using System.Windows.Media;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// One field shown in the field assignment page of an import wizard.
    /// </summary>
    public class WizardFieldAssignmentItemModel
    {
        /// <summary>Id of the field the item stands for.</summary>
        public Guid Guid { get; set; }

        /// <summary>Text shown for the item.</summary>
        public string ItemText { get; set; }

        /// <summary>Text colour of the item.</summary>
        public Brush ItemForeground { get; set; }

        /// <summary>Background of the item.</summary>
        public Brush ItemBackground { get; set; }

        /// <summary>Border colour of the item.</summary>
        public Brush ItemBorderBrush { get; set; }

        /// <summary>Image shown beside the text.</summary>
        public ImageSource ItemImage { get; set; }

        /// <summary>Kind of target field.</summary>
        public FieldAssignmentItemType FieldAssignmentItemType { get; set; }

        /// <summary>Type of the container item the field becomes.</summary>
        public JalrotorContainerItemType ItemContainerType { get; set; }

        /// <summary>Whether the 'X' button is shown.</summary>
        public Visibility IsCloseVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>Whether the item may be edited.</summary>
        public bool IsEditEnabled { get; set; }

        /// <summary>Whether the item may be removed.</summary>
        public bool IsDeleteEnabled { get; set; }
    }
}
