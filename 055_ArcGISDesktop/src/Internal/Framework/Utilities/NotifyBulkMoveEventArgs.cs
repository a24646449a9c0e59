using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>The moves of one change of a collection that moves several items at once, each item with its old and new index.</summary>
  public class NotifyBulkMoveEventArgs : NotifyCollectionChangedEventArgs
  {
    public NotifyBulkMoveEventArgs(IList<ItemMove> moves)
      : base(NotifyCollectionChangedAction.Move, (IList)moves.Select(move => move.Item).ToList(), moves.Count > 0 ? moves[0].NewIndex : -1, moves.Count > 0 ? moves[0].CurrentIndex : -1)
    {
      Moves = moves;
    }

    /// <summary>The moves, in the order they were made.</summary>
    public IList<ItemMove> Moves { get; }
  }

  /// <summary>The insertions of one change of a collection that inserts several items at once, each item with its index.</summary>
  public class NotifyBulkInsertEventArgs : NotifyCollectionChangedEventArgs
  {
    public NotifyBulkInsertEventArgs(IList<ItemMove> insertions)
      : base(NotifyCollectionChangedAction.Add, (IList)insertions.Select(insertion => insertion.Item).ToList(), insertions.Count > 0 ? insertions[0].NewIndex : -1)
    {
      Insertions = insertions;
    }

    /// <summary>The insertions, in the order they were made.</summary>
    public IList<ItemMove> Insertions { get; }
  }
}
