/*
 * Implementers raise DialogResultTrueEvent to signal that their dialog should close with a true
 * result.
 */
using System;

namespace BridaTix.Interfaces
{
  public interface IDialogResultVmHelper
  {
    event EventHandler DialogResultTrueEvent;
  }
}
