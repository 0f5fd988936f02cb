using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// The field assignment page of the import wizard: the columns of the file are assigned to
    /// fields on the model's column bindings.
    /// </summary>
    public class WizardFieldAssignmentViewModel : ModelWizardPage
    {
        public WizardFieldAssignmentViewModel(ImportHandler importHandler) : base(importHandler, () => importHandler.CurrentConfigViewModel?.Model?.ListViewColumnBindingList != null)
        {
            ImportHandler = importHandler;
        }

        public ImportHandler ImportHandler { get; }

        /// <summary>
        /// One assignment per column of the file, rebuilt when the page is entered from the settings.
        /// </summary>
        public ObservableCollection<AssignmentItem> AssignmentItems { get; } = new ObservableCollection<AssignmentItem>();

        public override void PageEnter(bool fromPreviousPage)
        {
            if (fromPreviousPage)
            {
                AssignmentItems.Clear();
                foreach (var field in ImportHandler.CurrentConfigViewModel?.Model?.FieldList ?? new List<string>())
                    AssignmentItems.Add(new AssignmentItem(field, ImportHandler.ImportType));
            }
            base.PageEnter(fromPreviousPage);
        }
    }
}
