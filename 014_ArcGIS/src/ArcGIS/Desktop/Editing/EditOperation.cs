using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// One undoable edit: the edits queued on it run together, in the order they were queued, when
  /// the operation is executed. An operation runs once; it fails as a whole when one of its edits
  /// fails, and <see cref="ErrorMessage"/> then tells why.
  /// </summary>
  public sealed class EditOperation
  {
    private static readonly object _runningLock = new object();
    private static EditOperation _running;

    private readonly List<QueuedEdit> _edits = new List<QueuedEdit>();
    private bool _executed;

    /// <summary>The name shown for the operation in the undo list.</summary>
    public string Name { get; set; }

    /// <summary>The message shown while the operation runs.</summary>
    public string ProgressMessage { get; set; }

    /// <summary>The message shown when the operation is cancelled.</summary>
    public string CancelMessage { get; set; }

    /// <summary>The message given when the operation fails; an edit that fails with a message of its own replaces it.</summary>
    public string ErrorMessage { get; set; }

    /// <summary>Whether a failed operation shows its error message in a message box.</summary>
    public bool ShowModalMessageAfterFailure { get; set; }

    /// <summary>Whether the features the operation creates are selected afterwards.</summary>
    public bool SelectNewFeatures { get; set; }

    /// <summary>Whether no edit has been queued.</summary>
    public bool IsEmpty => _edits.Count == 0;

    /// <summary>Whether the operation ran and every edit succeeded.</summary>
    public bool IsSucceeded { get; private set; }

    /// <summary>
    /// Runs the queued edits. On the worker thread they run at once (and an operation that is
    /// already running there makes this one throw); elsewhere they run on the worker thread and
    /// this call waits for them.
    /// </summary>
    public bool Execute()
    {
      if (QueuedTask.OnWorker)
        return ExecuteOnWorker();
      return QueuedTask.Run(ExecuteOnWorker).GetAwaiter().GetResult();
    }

    /// <summary>Runs the queued edits on the worker thread.</summary>
    public Task<bool> ExecuteAsync()
    {
      if (QueuedTask.OnWorker)
        return Task.FromResult(ExecuteOnWorker());
      return QueuedTask.Run(ExecuteOnWorker);
    }

    /// <summary>Awaiting the operation executes it.</summary>
    public TaskAwaiter<bool> GetAwaiter() => ExecuteAsync().GetAwaiter();

    /// <summary>
    /// Queues an edit made by a callback. The callback returns whether it succeeded and, when it
    /// did not, its message. The map members (and datastores) are those the edit changes.
    /// </summary>
    internal void AddCallback(Func<Tuple<bool, string>> callback, IEnumerable<MapMember> mapMembers, IEnumerable<Datastore> datastores)
    {
      if (callback == null)
        throw new ArgumentNullException(nameof(callback));
      _edits.Add(new QueuedEdit(callback, mapMembers?.ToList() ?? new List<MapMember>(), datastores?.ToList() ?? new List<Datastore>()));
    }

    private bool ExecuteOnWorker()
    {
      lock (_runningLock)
      {
        if (_running != null)
          throw new InvalidOperationException($"The edit operation '{_running.Name}' is still running.");
        if (_executed)
          throw new InvalidOperationException($"The edit operation '{Name}' has already been executed.");
        _executed = true;
        _running = this;
      }
      try
      {
        IsSucceeded = !IsEmpty && RunEdits();
      }
      finally
      {
        lock (_runningLock)
          _running = null;
      }
      if (!IsSucceeded && ShowModalMessageAfterFailure && !IsEmpty)
        ShowFailure();
      return IsSucceeded;
    }

    // Kept apart so that running an operation loads no window types unless a message is shown.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowFailure() => ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ErrorMessage ?? string.Empty, Name ?? string.Empty);

    private bool RunEdits()
    {
      foreach (var edit in _edits)
      {
        Tuple<bool, string> result;
        try
        {
          result = edit.Callback();
        }
        catch (Exception ex)
        {
          ErrorMessage = ex.Message;
          return false;
        }
        if (result == null || !result.Item1)
        {
          if (!string.IsNullOrEmpty(result?.Item2))
            ErrorMessage = result.Item2;
          return false;
        }
      }
      return true;
    }

    private sealed class QueuedEdit
    {
      internal QueuedEdit(Func<Tuple<bool, string>> callback, List<MapMember> mapMembers, List<Datastore> datastores)
      {
        Callback = callback;
        MapMembers = mapMembers;
        Datastores = datastores;
      }

      internal Func<Tuple<bool, string>> Callback { get; }
      internal List<MapMember> MapMembers { get; }
      internal List<Datastore> Datastores { get; }
    }
  }
}
