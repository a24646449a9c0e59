using com.esri.tool;

namespace com.esri.lib3d
{
    /// <summary>
    /// An edit of shapes that the operation history can do, undo and redo: Do and Undo run the
    /// edit's own steps and record what last happened to it.
    /// </summary>
    internal abstract class AbstractShapeOperationState
    {
        internal enum OperationHistoryEvent
        {
            DONE,
            UNDO,
            UNDONE,
            REDONE,
            COMPOSITED
        }

        /// <summary>How the history took the state: committed, or applied as a transient preview.</summary>
        internal CommitType Commit { get; set; } = CommitType.COMMIT;

        internal bool IsTransient => Commit != CommitType.COMMIT;

        internal OperationHistoryEvent EventType { get; private set; }

        internal AbstractShapeOperationState Do()
        {
            DoInternal();
            EventType = OperationHistoryEvent.REDONE;
            return this;
        }

        internal AbstractShapeOperationState Undo()
        {
            UndoInternal();
            EventType = OperationHistoryEvent.UNDONE;
            return this;
        }

        internal abstract AbstractShapeOperationState DoInternal();

        internal abstract AbstractShapeOperationState UndoInternal();

        /// <summary>The parameters of the edit, for the log.</summary>
        internal virtual string ParamString() => GetType().Name;

        public override string ToString() => GetType().Name;
    }
}
