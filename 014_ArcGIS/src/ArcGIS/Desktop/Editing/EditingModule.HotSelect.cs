using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>The editing dialogs shown in a pane (the split and cut tools' dialogs) and the subscriptions to a layer's edits.</summary>
  internal sealed partial class EditingModule
  {
    /// <summary>The id of the dock pane that shows the editing dialogs now; null while none does.</summary>
    internal static string CurrentDialogPane { get; set; }

    /// <summary>The dialog the dialog pane shows; the pane takes it from here.</summary>
    internal static HostDialog CurrentDialog { get; private set; }

    /// <summary>Loads the module (the framework makes it on first request), so its state is there when the task ends.</summary>
    internal static Task Task
    {
      get
      {
        Model.FindModule(ModuleID);
        return System.Threading.Tasks.Task.CompletedTask;
      }
    }

    /// <summary>
    /// Shows the dialog in the pane with the id (the dialog shown before is shut down and released)
    /// and brings the pane up.
    /// </summary>
    internal static async Task ShowDialogInPane(string paneID, HostDialog dialog)
    {
      var previous = CurrentDialog;
      CurrentDialog = dialog;
      if (previous != null && !ReferenceEquals(previous, dialog))
      {
        await previous.ShutDown();
        previous.Dispose();
      }
      CurrentDialogPane = paneID;
      if (!string.IsNullOrEmpty(paneID))
        ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find(paneID)?.Activate();
    }

    /// <summary>
    /// Calls the action with each completed edit operation that changed the layer; the function given
    /// back ends the subscription. The name tells whose subscription it is.
    /// </summary>
    internal static Task<Func<Task>> Advise(Layer layer, Func<EditCompletedEventArgs, Task> action, string name)
    {
      Func<EditCompletedEventArgs, Task> handler = args =>
        args.CompletedType == EditCompletedType.Operation && layer != null && args.MapMemberChanged(layer) ? action(args) : System.Threading.Tasks.Task.CompletedTask;
      var token = EditCompletedEvent.Subscribe(handler, true);
      Func<Task> unadvise = () =>
      {
        EditCompletedEvent.Unsubscribe(token);
        return System.Threading.Tasks.Task.CompletedTask;
      };
      return System.Threading.Tasks.Task.FromResult(unadvise);
    }
  }
}
