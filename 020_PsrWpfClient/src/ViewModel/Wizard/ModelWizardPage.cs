using System;
using DevExpress.Mvvm;
using BridaTix.Interfaces;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Wizard page that edits its model directly; the page is finished while isFinished says so.
    /// </summary>
    public class ModelWizardPage : ViewModelBase, IBaseWizardPage
    {
        private readonly Func<bool> _isFinished;

        public ModelWizardPage(object model, Func<bool> isFinished)
        {
            Model = model;
            _isFinished = isFinished;
        }

        public object Model { get; }

        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        public virtual void PageEnter(bool fromPreviousPage) => CheckIfPageIsFinished();

        public void PageLeave(bool goToPreviousPage)
        {
        }

        public void CheckIfPageIsFinished() => FinishedAction?.Invoke(this, _isFinished());

        public void Dispose()
        {
        }
    }
}
