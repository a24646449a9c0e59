/*
 * Answers whether a command is the apply command and accepts a flushing action.
 */
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Mapping
{
  internal interface IFlushBindingActionCustomer
  {
    bool IsApplyCommand(ICommand command);
    void SetFlushingAction(Action action);
  }
}
