/*
 * Disposable wizard page with direction-aware enter and leave calls and a settable FinishedAction
 * callback taking the page and a flag.
 */
using System;

namespace BridaTix.Interfaces
{
  public interface IBaseWizardPage : IDisposable
  {
    Action<IBaseWizardPage, bool> FinishedAction { get; set; }

    void PageEnter(bool fromPreviousPage);

    void PageLeave(bool goToPreviousPage);

    void CheckIfPageIsFinished();
  }
}
