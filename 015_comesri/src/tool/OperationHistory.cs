/*
 * Keeps an undo/redo stack of shape operations for the 3D editor state. The `history` list holds
 * the recorded operations, and `top` counts how many of them are currently applied, so entries
 * from `top` upward can be redone. `mark` is a saved position that ResetToMark returns to and
 * ConvertToComposite merges from. Commit runs a state's Do and either holds the result as a single
 * transient operation, undone before the next matching commit, or cuts off the redo tail and
 * appends it. Undo, Redo and ConvertToComposite raise HistoryChanged, and so does Commit for
 * non-transient commits.
 */
using System;
using System.Collections.Generic;

using com.esri.lib3d;
using com.esri.util;
using com.esri.shape;
using com.esri.texture;

namespace com.esri.tool
{
  internal sealed class OperationHistory
  {
    /// <summary>
    /// Count of applied entries: history[top - 1] is the last applied operation.
    /// </summary>
    private int top = 0;
    /// <summary>
    /// Index into history; Remove lowers it when an earlier entry is deleted, so it keeps its place
    /// among the surviving entries.
    /// </summary>
    private int mark = 0;
    /// <summary>
    /// Result of Do for the latest transient commit; it is never added to history.
    /// </summary>
    private AbstractShapeOperationState transOp;
    private readonly List<AbstractShapeOperationState> history = new List<AbstractShapeOperationState>();
    private readonly Editor3DState est;

    internal OperationHistory( Editor3DState est )
    {
      this.est = est;
    }

    internal void Purge()
    {
      top = 0;
      SetMark(0);
      transOp = null;
      history.Clear();
    }

    internal delegate void OperationHistoryEventHandler( object sender, AbstractShapeOperationState evt, AbstractShapeOperationState.OperationHistoryEvent operation );
    internal event OperationHistoryEventHandler HistoryChanged;

    internal void Commit( AbstractShapeOperationState state, CommitType commit )
    {
      state.Commit = commit;

      // A pending transient op of the same type, or none at all, is undone so the new state
      // replaces it. A pending op of another type, or any op under TRANSIENT_IGNORE_TRANS_OP, is
      // only forgotten, so its effect stays applied.
      if ( ( commit != CommitType.TRANSIENT_IGNORE_TRANS_OP ) && ( ( transOp == null ) || ( state.GetType() == transOp.GetType() ) ) )
        this.UndoTransOp();
      else
        transOp = null;

      if ( commit == CommitType.TRANSIENT ) // transient op
        transOp = state.Do();
      else
      {
        // Drops the redo tail first: with five entries and two undone, committing leaves four.
        Purge( top );
        history.Add( state.Do() );
        top++;

        Editor3DState.Info( this.Prefix() + "COMMIT OPERATION " + state.GetType().FullName );

        if ( HistoryChanged != null )
          HistoryChanged( this, state, AbstractShapeOperationState.OperationHistoryEvent.DONE );

        est.UpdateForSnapping = true;
      }

      if ( commit == CommitType.COMMIT )
        est.ToolCursorInfoEnd();
    }

    private void UndoTransOp()
    {
      transOp?.Undo();
      transOp = null;
    }
    
    private void Purge( int top )
    {
      while ( history.Count > top )
        history.RemoveAt( history.Count - 1 );
    }

    /// <summary>
    /// Always undoes the pending transient op; with trans true, nothing else is undone and top is
    /// unchanged.
    /// </summary>
    internal void Undo( bool trans )
    {
      this.UndoTransOp();

      if ( ( top > 0 ) && ( trans == false ) )
      {
        AbstractShapeOperationState state = history[ --top ];
        Undo( state );

        Editor3DState.Info( this.Prefix() + "UNDO " + state.GetType().FullName );
        SetMark( top );

        if ( HistoryChanged != null )
          HistoryChanged( this, state, AbstractShapeOperationState.OperationHistoryEvent.UNDONE );
      }

      est.ToolCursorInfoEnd();
    }

    /// <summary>
    /// Returns the last index holding state, or int.MaxValue if absent; the state is undone either
    /// way and top is not changed.
    /// </summary>
    internal int Undo( AbstractShapeOperationState state )
    {
      int opIndex = int.MaxValue;

      for ( int i = history.Count ; --i >= 0 ; )
      {
        if ( history[ i ] == state )
        {
          opIndex = i;
          break;
        }
      }

      state.Undo();

      if ( transOp == state )
        transOp = null;

      return opIndex;
    }

    internal void Redo()
    {
      if ( top < history.Count )
      {
        AbstractShapeOperationState state = history[ top++ ];
        state.Do();

        Editor3DState.Info( this.Prefix() + "REDO " + state.GetType().FullName );
        SetMark( top );

        if ( HistoryChanged != null )
          HistoryChanged( this, state, AbstractShapeOperationState.OperationHistoryEvent.REDONE );
      }

      est.ToolCursorInfoEnd();
    }

    internal void Mark()
    {
      SetMark( top );
      Editor3DState.Info( this.Prefix() + "START OPERATIONS" );
    }

    internal void SetMark( int mark )
    {
      this.mark = mark;
    }

    /// <summary>
    /// Moves mark to the last index holding state; on a miss it returns false and mark stays as it
    /// was.
    /// </summary>
    internal bool SetMark( AbstractShapeOperationState state )
    {
      for ( int i = history.Count ; --i >= 0 ; )
      {
        if ( history[ i ] == state )
        {
          mark = i;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// With revert, entries above mark are undone one by one through Undo(false); without it, top
    /// simply drops to mark and those entries stay applied but count as redoable.
    /// </summary>
    internal void ResetToMark( bool revert )
    {
      int mark = this.mark;

      if ( revert )
      {
        while ( top > mark )
          Undo( false );
      }
      else
        top = mark;

      Editor3DState.Info( this.Prefix() + "RESET OPERATIONS " + ( revert ? " (revert)" : "" ) );
      est.ToolCursorInfoEnd();
    }

    /// <summary>
    /// Scans from the end so each removal cannot shift an index not yet visited; every occurrence
    /// is removed.
    /// </summary>
    internal void Remove( AbstractShapeOperationState op )
    {
      for ( int i = history.Count ; --i >= 0 ; )
      {
        if ( history[ i ] == op )
          Remove( i );
      }
    }

    /// <summary>
    /// With top 5 and mark 3, removing index 1 gives top 4 and mark 2.
    /// </summary>
    private AbstractShapeOperationState Remove( int i )
    {
      AbstractShapeOperationState op = history[ i ];
      history.RemoveAt( i );

      if ( top > i )
        top--;

      if ( mark > i )
        mark--;

      return op;
    }

    /// <summary>
    /// Each pass removes history[top - 1] and fills comp from the back, which keeps the original
    /// order: with mark 2 and top 5, comp holds old entries 2, 3 and 4, and top falls to 2.
    /// </summary>
    internal void ConvertToComposite()
    {
      AbstractShapeOperationState[] comp = new AbstractShapeOperationState[ top - mark ];

      for ( int i = comp.Length ; --i >= 0 ; )
        comp[ i ] = this.Remove( top - 1 );

      this.ConvertToComposite( comp );
    }

    private void ConvertToComposite( AbstractShapeOperationState[] comp )
    {
      AbstractShapeOperationState op = new CompositeOperation( comp );
      // Inserted without calling Do, since its parts are already applied; in the example top
      // becomes 3.
      history.Insert( top++, op );

      Editor3DState.Info( this.Prefix() + "MERGED OPERATIONS " + comp.Length );

      // Mark moves past the composite, and any redo tail is discarded.
      this.SetMark( top );
      this.Purge( top );

      if ( HistoryChanged != null )
        HistoryChanged( this, op, AbstractShapeOperationState.OperationHistoryEvent.COMPOSITED );
    }

    internal AbstractShapeOperationState LastOperation
    {
      get { return ( top > 0 ) ? history[ top - 1 ] : null; }
    }

    internal int[] HistoryIds
    {
      get
      {
        int[] ids = new int[ history.Count ];

        int i = 0;
        foreach ( AbstractShapeOperationState op in history )
          ids[ i++ ] = GetOpId( op );

        return ids;
      }
    }

    internal AbstractShapeOperationState[] History
    {
      get { return history.ToArray(); }
    }

    /// <summary>
    /// Fixed numeric ids per operation type; unlisted types get 0, and both split types share 10.
    /// </summary>
    private static int GetOpId( AbstractShapeOperationState op )
    {
      if ( op is ClosePolygonAlignNormalsCombineState ) return 1;
      if ( op is CompositeOperation ) return 2;
      if ( op is CreateShapeState ) return 3;
      if ( op is DeleteSelectionState ) return 4;
      if ( op is InsertVerticesState ) return 6;
      if ( op is MutableObjectsState ) return 13;
      if ( op is PushPullState ) return 7;
      if ( op is ReverseNormalState ) return 8;
      if ( op is SetHoleState ) return 9;
      if ( op is UVWriter.SetMaterialState ) return 12;
      if ( ( op is SplitShapePolylineState ) || ( op is SplitShapeState ) ) return 10;
      if ( op is CombineFacesState ) return 11;
      if ( op is ReplaceShapeGeometryState ) return 14;
      return 0;
    }

    /// <summary>
    /// Entries from top to the end, in the order Redo would apply them.
    /// </summary>
    internal AbstractShapeOperationState[] RedoHistory
    {
      get
      {
        AbstractShapeOperationState[] hist = new AbstractShapeOperationState[ history.Count - top ];

        int i = 0;
        for ( int j = top ; j < history.Count ; j++ )
          hist[ i++ ] = history[ j ];

        return hist;
      }
    }

    internal sealed class CompositeOperation : AbstractShapeOperationState
    {
      internal readonly AbstractShapeOperationState[] operations;

      public CompositeOperation( AbstractShapeOperationState[] operations ) : base()
      {
        this.operations = operations;
      }

      /// <summary>
      /// Parts are undone last-to-first, while DoInternal reapplies them first-to-last.
      /// </summary>
      internal override AbstractShapeOperationState UndoInternal()
      {
        for ( int i = operations.Length ; --i >= 0 ; )
          operations[ i ].Undo();

        return this;
      }

      internal override AbstractShapeOperationState DoInternal()
      {
        foreach ( AbstractShapeOperationState op in operations )
          op.Do();

        return this;
      }

      internal AbstractShapeOperationState[] Operations
      {
        get { return operations; }
      }

      public override string ToString()
      {
        return base.ToString() + TextUtilities.ToString( operations );
      }
    }

    /// <summary>
    /// Shows mark/top/count, for example "[2/3/3] ".
    /// </summary>
    private string Prefix()
    {
      return "[" + mark + "/" + top + "/" + history.Count + "] ";
    }

    /// <summary>
    /// Removes indexes from minHistory up to maxHistory - 1, capped at the list size, from the end
    /// down, so top and mark shift through Remove.
    /// </summary>
    internal void DeleteOperationRange( int minHistory, int maxHistory )
    {
      for ( int i = Math.Min( maxHistory, history.Count ); --i >= minHistory ; )
        Remove( i );
    }
  }
}
