using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Editing
{
  internal static partial class EditUtil
  {
    /// <summary>Runs the action; an exception it throws is handled (see BlindCatchHandler(Exception)) and not raised again.</summary>
    internal static void BlindCatchHandler(Action action)
    {
      try
      {
        action?.Invoke();
      }
      catch (Exception e)
      {
        BlindCatchHandler(e);
      }
    }

    /// <summary>Lets the dispatcher's operation run without awaiting it, as NonAwaitCall(Task) does.</summary>
    internal static void NonAwaitCall(DispatcherOperation operation, Action afterwards = null, [System.Runtime.CompilerServices.CallerMemberName] string callerName = "") =>
      NonAwaitCall(operation.Task, afterwards, callerName);

    /// <summary>Runs the action on each item (none for no items).</summary>
    internal static void ForEach<T>(IEnumerable<T> items, Action<T> action)
    {
      foreach (T item in Safe(items))
        action(item);
    }

    internal static bool IsControlDown() => Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

    internal static bool IsShiftDown() => Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

    /// <summary>Throws where the caller is not on the UI thread.</summary>
    internal static void ValidateUIThread()
    {
      Dispatcher dispatcher = Application.Current?.Dispatcher;
      if (dispatcher != null && !dispatcher.CheckAccess())
        throw new InvalidOperationException("This must be called on the UI thread.");
    }

    /// <summary>The exceptions a caller may catch and retry after (not those that end the process or tell of a fault of the program).</summary>
    internal static bool ExceptionFilter(Exception e) =>
      !(e is OutOfMemoryException || e is StackOverflowException || e is AccessViolationException ||
        e is NullReferenceException || e is ArgumentException);
  }
}
