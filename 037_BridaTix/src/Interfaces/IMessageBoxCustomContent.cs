/*
 * Custom message box content holding settable callbacks for confirm, cancel, decline and close.
 */
using System;

namespace BridaTix.Interfaces
{
  public interface IMessageBoxCustomContent
  {
    Action ConfirmAction { get; set; }

    Action CancelAction { get; set; }

    Action DeclineAction { get; set; }

    Action CloseAction { get; set; }
  }
}
