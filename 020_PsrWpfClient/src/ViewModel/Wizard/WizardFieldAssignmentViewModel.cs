using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// The field assignment page of the import wizard: the columns of the file are assigned to
    /// fields on the model's column bindings. Finished once it has built the assignments for the
    /// current columns: the type and settings pages set HasSettingsChanged, building clears it.
    /// </summary>
    public class WizardFieldAssignmentViewModel : ModelWizardPage
    {
        public WizardFieldAssignmentViewModel(ImportHandler importHandler) : base(importHandler, () => !importHandler.HasSettingsChanged)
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
                ImportHandler.HasSettingsChanged = false;
            }
            base.PageEnter(fromPreviousPage);
        }
    }
}
