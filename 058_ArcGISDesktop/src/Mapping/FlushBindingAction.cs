using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Flushes a text box's pending binding before its customer's apply command runs. When a button whose command is the customer's
  /// apply command (IFlushBindingActionCustomer.IsApplyCommand) is pressed while the focused text box holds text that its binding
  /// has not pushed yet, the press is taken, the customer is given the action that runs the command
  /// (IFlushBindingActionCustomer.SetFlushingAction), and the binding pushes the text: the customer runs the action when the value
  /// arrives (the customer's setter), so the command sees the typed value.
  /// </summary>
  internal class FlushBindingAction
  {
    private static readonly List<WeakReference<FlushBindingAction>> _actions = new List<WeakReference<FlushBindingAction>>();
    private static bool _registered;

    private readonly WeakReference<IFlushBindingActionCustomer> _customer;

    public FlushBindingAction(IFlushBindingActionCustomer customer)
    {
      _customer = new WeakReference<IFlushBindingActionCustomer>(customer);
      lock (_actions)
      {
        _actions.RemoveAll(a => !a.TryGetTarget(out _));
        _actions.Add(new WeakReference<FlushBindingAction>(this));
        if (!_registered)
        {
          _registered = true;
          EventManager.RegisterClassHandler(typeof(ButtonBase), UIElement.PreviewMouseLeftButtonDownEvent,
            new MouseButtonEventHandler(OnButtonPreviewMouseLeftButtonDown), true);
        }
      }
    }

    private static void OnButtonPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var button = sender as ButtonBase;
      if (button?.Command == null)
        return;
      List<FlushBindingAction> actions = new List<FlushBindingAction>();
      lock (_actions)
      {
        foreach (var reference in _actions)
        {
          if (reference.TryGetTarget(out var action))
            actions.Add(action);
        }
      }
      foreach (var action in actions)
      {
        if (action.Flush(button.Command, button.CommandParameter))
        {
          e.Handled = true;
          return;
        }
      }
    }

    /// <summary>Whether the command is the customer's apply command and a pending binding was pushed with the command set to follow.</summary>
    internal bool Flush(ICommand command, object parameter)
    {
      if (!_customer.TryGetTarget(out var customer) || !customer.IsApplyCommand(command))
        return false;
      var binding = (Keyboard.FocusedElement as TextBox)?.GetBindingExpression(TextBox.TextProperty);
      if (binding == null || !binding.IsDirty)
        return false;
      customer.SetFlushingAction(() => command.Execute(parameter));
      binding.UpdateSource();
      return true;
    }
  }
}
