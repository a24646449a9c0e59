using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// An undoable action. <see cref="OperationManager"/> does it (Do or DoAsync), keeps it on its
  /// undo stack, and undoes and redoes it.
  /// </summary>
  public abstract class Operation : IDisposable
  {
    /// <summary>Thrown by an operation that finds nothing to do; the manager then drops it quietly.</summary>
    public class RecoverableException : Exception
    {
      public RecoverableException() { }

      public RecoverableException(string message) : base(message) { }
    }

    /// <summary>The name shown in the undo list.</summary>
    public abstract string Name { get; }

    /// <summary>The category of the operation; redo entries of its category are dropped when it is done.</summary>
    public virtual string Category => string.Empty;

    public virtual string SubCategory => string.Empty;

    /// <summary>The ID the engine gave what the operation made (-1 until it has made it); undo and redo hand it back.</summary>
    public int ID { get => _id; protected set => _id = value; }

    protected int _id = -1;

    public virtual bool CanUndo => true;

    public virtual bool CanRedo => true;

    /// <summary>True when doing it changes the project, so the project needs saving.</summary>
    public virtual bool DirtiesProject => true;

    /// <summary>Does the operation; false means it did nothing and is not kept.</summary>
    protected internal virtual bool Do()
    {
      DoAsync().GetAwaiter().GetResult();
      return true;
    }

    protected internal virtual Task DoAsync() => Task.CompletedTask;

    protected internal virtual Task UndoAsync() => Task.CompletedTask;

    protected internal virtual Task RedoAsync() => DoAsync();

    public virtual void Dispose() { }
  }
}
