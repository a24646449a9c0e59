using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// One undoable edit: the edits queued on it run together, in the order they were queued, when
  /// the operation is executed. An operation runs once; it fails as a whole when one of its edits
  /// fails, and <see cref="ErrorMessage"/> then tells why.
  /// </summary>
  public sealed partial class EditOperation
  {
    private static readonly object _runningLock = new object();
    private static EditOperation _running;

    private readonly List<QueuedEdit> _edits = new List<QueuedEdit>();
    private readonly Dictionary<MapMember, List<long>> _modifies = new Dictionary<MapMember, List<long>>();
    // The values the modified rows had and were given, by map member and object id, for undo and redo.
    private readonly List<(MapMember MapMember, long Oid, Dictionary<string, object> Before, Dictionary<string, object> After)> _changed = new List<(MapMember, long, Dictionary<string, object>, Dictionary<string, object>)>();
    private bool _executed;

    /// <summary>The id that the row events of this operation carry.</summary>
    internal Guid Guid { get; } = Guid.NewGuid();

    /// <summary>The name shown for the operation in the undo list.</summary>
    public string Name { get; set; }

    /// <summary>The message shown while the operation runs.</summary>
    public string ProgressMessage { get; set; }

    /// <summary>The message shown when the operation is cancelled.</summary>
    public string CancelMessage { get; set; }

    /// <summary>The message given when the operation fails; an edit that fails with a message of its own replaces it.</summary>
    public string ErrorMessage { get; set; }

    /// <summary>Whether a progressor showing <see cref="ProgressMessage"/> is shown while the operation runs.</summary>
    public bool ShowProgressor { get; set; }

    /// <summary>Whether a failed operation shows its error message in a message box.</summary>
    public bool ShowModalMessageAfterFailure { get; set; }

    /// <summary>Whether the features the operation creates are selected afterwards.</summary>
    public bool SelectNewFeatures { get; set; }

    /// <summary>Whether the features the operation changes are selected once it has run.</summary>
    public bool SelectModifiedFeatures { get; set; }

    /// <summary>Whether no edit has been queued.</summary>
    public bool IsEmpty => _edits.Count == 0;

    /// <summary>Whether the operation ran and every edit succeeded.</summary>
    public bool IsSucceeded { get; private set; }

    /// <summary>Whether the operation has been executed.</summary>
    public bool IsDone => _executed;

    /// <summary>Whether an edit of the operation stopped it (aborted through its context).</summary>
    public bool IsCancelled => _edits.Any(edit => edit.Context?.IsAborted == true);

    /// <summary>The token that the operation's events carry (its id).</summary>
    public object EventToken => Guid;

    private Action _onUndone;

    /// <summary>Sets the action run once the operation has been undone.</summary>
    public void SetOnUndone(Action onUndone) => _onUndone = onUndone;

    /// <summary>
    /// Runs the queued edits. On the worker thread they run at once (and an operation that is
    /// already running there makes this one throw); elsewhere they run on the worker thread and
    /// this call waits for them.
    /// </summary>
    public bool Execute() => Start().GetAwaiter().GetResult();

    /// <summary>Runs the queued edits on the worker thread.</summary>
    public Task<bool> ExecuteAsync() => Start();

    // The worker runs the edits at once when it is the caller; the progressor, when one is shown,
    // is shown from the first edit to the last.
    // Once the operation has succeeded, the edit completed event is raised; it is not awaited,
    // so that a subscriber that waits for the worker thread can't block an operation run on it.
    private async Task<bool> Start()
    {
      bool succeeded;
      if (!ShowProgressor)
        succeeded = await QueuedTask.Run(ExecuteOnWorker);
      else
      {
        var progressorSource = new ProgressorSource(ProgressMessage ?? Name ?? string.Empty);
        succeeded = await QueuedTask.Run(ExecuteOnWorker, progressorSource.Progressor);
      }
      if (succeeded && _chainedTo != null)
        _chainedTo._changed.AddRange(_changed);
      else if (succeeded && _changed.Count > 0)
        _changed[0].MapMember.Map?.OperationManager.AddUndoOperation(new UndoableEdit(this));
      if (succeeded && (SelectNewFeatures || SelectModifiedFeatures))
        await SelectEdited();
      if (succeeded)
        _ = EditCompletedEvent.PublishAsync(new EditCompletedEventArgs(EditCompletedType.Operation, CreatedSet(), SelectionSet.FromDictionary(_modifies), null) { EventToken = EventToken });
      return succeeded;
    }

    /// <summary>Awaiting the operation executes it.</summary>
    public TaskAwaiter<bool> GetAwaiter() => ExecuteAsync().GetAwaiter();

    /// <summary>
    /// Queues an edit made by a callback. The callback returns whether it succeeded and, when it
    /// did not, its message. The map members are those the edit changes; the features (map member
    /// and object id) are those to redraw once it has run.
    /// </summary>
    internal void AddCallback(Func<Tuple<bool, string>> callback, IEnumerable<MapMember> mapMembers, IEnumerable<Tuple<MapMember, long>> invalidateFeatures)
    {
      if (callback == null)
        throw new ArgumentNullException(nameof(callback));
      _edits.Add(new QueuedEdit(callback, mapMembers?.ToList() ?? new List<MapMember>(), invalidateFeatures?.ToList() ?? new List<Tuple<MapMember, long>>(), new List<Dataset>(), null));
    }

    /// <summary>
    /// Queues an edit made by an action on the datasets it names. The action marks through its
    /// context the rows and datasets it changed, or aborts the operation with a message.
    /// </summary>
    public void Callback(Action<IEditContext> action, params Dataset[] datasets) => Callback(action, (IEnumerable<Dataset>)datasets);

    /// <summary>Queues an edit made by an action on the datasets it names.</summary>
    public void Callback(Action<IEditContext> action, IEnumerable<Dataset> datasets)
    {
      if (action == null)
        throw new ArgumentNullException(nameof(action));
      var context = new EditContext();
      _edits.Add(new QueuedEdit(() =>
      {
        action(context);
        return Tuple.Create(!context.IsAborted, context.AbortMessage);
      }, new List<MapMember>(), new List<Tuple<MapMember, long>>(), datasets?.Where(dataset => dataset != null).ToList() ?? new List<Dataset>(), context));
    }

    /// <summary>
    /// Queues the change of the inspector's changed values on each of its rows. Each row's table
    /// hears of the change first (the row changed event); a subscriber that cancels it fails the operation.
    /// </summary>
    public void Modify(Inspector inspector)
    {
      if (inspector == null)
        throw new ArgumentNullException(nameof(inspector));
      var mapMember = inspector.MapMember;
      var oids = inspector.OIDSet.ToList();
      var values = inspector.GetChangedValues();
      if (mapMember == null || oids.Count == 0 || values.Count == 0)
        return;
      if (!_modifies.TryGetValue(mapMember, out var modified))
        _modifies[mapMember] = modified = new List<long>();
      modified.AddRange(oids.Except(modified));
      _edits.Add(new QueuedEdit(() => ModifyRows(mapMember, oids, values), new List<MapMember> { mapMember },
        oids.Select(oid => Tuple.Create(mapMember, oid)).ToList(), new List<Dataset>(), null));
    }

    /// <summary>Queues the deletion of the map member's rows with the object ids.</summary>
    public void Delete(MapMember mapMember, IEnumerable<long> oids)
    {
      if (mapMember == null)
        throw new ArgumentNullException(nameof(mapMember));
      var ids = oids?.ToList() ?? new List<long>();
      _edits.Add(new QueuedEdit(() =>
      {
        using (var table = Inspector.GetTable(mapMember))
        using (var cursor = table.Search(new QueryFilter { ObjectIDs = ids }, false))
          while (cursor.MoveNext())
            using (var row = cursor.Current)
              row.Delete();
        return Tuple.Create(true, (string)null);
      }, new List<MapMember> { mapMember }, ids.Select(oid => Tuple.Create(mapMember, oid)).ToList(), new List<Dataset>(), null));
    }

    private Tuple<bool, string> ModifyRows(MapMember mapMember, List<long> oids, Dictionary<string, object> values)
    {
      using (var table = Inspector.GetTable(mapMember))
      using (var cursor = table.Search(new QueryFilter { ObjectIDs = oids }, false))
      {
        while (cursor.MoveNext())
        {
          using (var row = cursor.Current)
          {
            _changed.Add((mapMember, row.GetObjectID(), values.ToDictionary(value => value.Key, value => row is Feature shaped && value.Value is ArcGIS.Core.Geometry.Geometry ? shaped.GetShape() : row[value.Key]), values));
            SetValues(row, values);
            var args = new RowChangedEventArgs(row, EditType.Change, Guid);
            ArcGIS.Desktop.Internal.Framework.FrameworkApplication.EventAggregator.GetEvent<RowChangedEvent>().Publish(args);
            if (args.IsCanceled)
            {
              if (args.ShowCancelMessage)
                ShowModalMessageAfterFailure = true;
              args.CancelCallback?.Invoke();
              return Tuple.Create(false, args.CancelMessage);
            }
            row.Store();
          }
        }
      }
      return Tuple.Create(true, (string)null);
    }

    private static void SetValues(Row row, Dictionary<string, object> values)
    {
      foreach (var value in values)
      {
        if (row is Feature feature && value.Value is ArcGIS.Core.Geometry.Geometry shape)
          feature.SetShape(shape);
        else
          row[value.Key] = value.Value;
      }
    }

    // Puts the rows' values back (undo) or gives them again (redo), row by row.
    private void Rewrite(bool undo)
    {
      RewriteCreates(undo);
      foreach (var changed in undo ? Enumerable.Reverse(_changed) : _changed)
      {
        using (var table = Inspector.GetTable(changed.MapMember))
        using (var cursor = table.Search(new QueryFilter { ObjectIDs = new[] { changed.Oid } }, false))
        {
          if (!cursor.MoveNext())
            continue;
          using (var row = cursor.Current)
          {
            SetValues(row, undo ? changed.Before : changed.After);
            row.Store();
          }
        }
      }
    }

    /// <summary>The operation on its map's undo stack, in the editing category: undone and redone on the worker thread.</summary>
    private sealed class UndoableEdit : ArcGIS.Desktop.Framework.Contracts.Operation
    {
      private readonly EditOperation _operation;

      internal UndoableEdit(EditOperation operation) => _operation = operation;

      public override string Name => _operation.Name ?? string.Empty;

      public override string Category => EditingModule.EditCategory;

      protected override async Task UndoAsync()
      {
        await QueuedTask.Run(() => _operation.Rewrite(true));
        _operation._onUndone?.Invoke();
      }

      protected override async Task RedoAsync()
      {
        await QueuedTask.Run(() => _operation.Rewrite(false));
        _operation._onRedone?.Invoke();
      }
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
        EditStartedEvent.Publish(new EditStartedEventArgs(this));
        IsSucceeded = !IsEmpty && RunEdits();
        EditCompletingEvent.Publish(new EditCompletingEventArgs(this));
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
      internal QueuedEdit(Func<Tuple<bool, string>> callback, List<MapMember> mapMembers, List<Tuple<MapMember, long>> invalidateFeatures, List<Dataset> datasets, EditContext context)
      {
        Callback = callback;
        MapMembers = mapMembers;
        InvalidateFeatures = invalidateFeatures;
        Datasets = datasets;
        Context = context;
      }

      internal Func<Tuple<bool, string>> Callback { get; }
      internal List<MapMember> MapMembers { get; }
      internal List<Tuple<MapMember, long>> InvalidateFeatures { get; }
      internal List<Dataset> Datasets { get; }

      /// <summary>The context of an action edit, which records what it changed; null for other edits.</summary>
      internal EditContext Context { get; }
    }

    /// <summary>What an action edit tells its operation: the rows and datasets it changed, or that the operation must stop.</summary>
    public interface IEditContext
    {
      /// <summary>Marks the row as changed by the edit.</summary>
      void Invalidate(Row row);

      /// <summary>Marks the dataset as changed by the edit as a whole.</summary>
      void Invalidate(Dataset dataset);

      /// <summary>Stops the operation: it fails with the message, and its later edits don't run.</summary>
      void Abort(string message);
    }

    /// <summary>The context of one action edit: the object ids it changed by dataset name, the datasets it changed whole, and its abort.</summary>
    internal sealed class EditContext : IEditContext
    {
      internal Dictionary<string, HashSet<long>> InvalidatedRows { get; } = new Dictionary<string, HashSet<long>>(StringComparer.OrdinalIgnoreCase);
      internal HashSet<string> InvalidatedDatasets { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      internal bool IsAborted { get; private set; }
      internal string AbortMessage { get; private set; }

      public void Invalidate(Row row)
      {
        if (row == null)
          throw new ArgumentNullException(nameof(row));
        using (var table = row.GetTable())
        {
          string name = table.GetName();
          if (!InvalidatedRows.TryGetValue(name, out var objectIds))
            InvalidatedRows[name] = objectIds = new HashSet<long>();
          objectIds.Add(row.GetObjectID());
        }
      }

      public void Invalidate(Dataset dataset)
      {
        if (dataset == null)
          throw new ArgumentNullException(nameof(dataset));
        InvalidatedDatasets.Add(dataset.GetName());
      }

      public void Abort(string message)
      {
        IsAborted = true;
        AbortMessage = message;
      }
    }
  }
}
