using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Analyst3D
{
  /// <summary>
  /// An undoable operation made of two steps: the one that does (and redoes) it and the one that
  /// undoes it, under a name and a category. It stands here, in a namespace enclosing its callers,
  /// so that their System.ComponentModel import does not hide it.
  /// </summary>
  internal class AsyncOperation : Operation
  {
    private readonly string _name;
    private readonly string _category;
    private readonly Func<Task> _doAction;
    private readonly Func<Task> _undoAction;

    public AsyncOperation(string name, string category, Func<Task> doAction, Func<Task> undoAction)
    {
      _name = name;
      _category = category;
      _doAction = doAction;
      _undoAction = undoAction;
    }

    public override string Name => _name;

    public override string Category => _category;

    protected override Task DoAsync() => _doAction?.Invoke() ?? Task.CompletedTask;

    protected override Task UndoAsync() => _undoAction?.Invoke() ?? Task.CompletedTask;
  }
}
