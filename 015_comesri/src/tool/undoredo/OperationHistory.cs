/*
 * Keeps an undo/redo list of shape operations, with top splitting applied entries from redoable
 * ones and a mark that starts a group of operations. Commit either applies a state as a transient
 * preview held outside the list, or applies it, drops the redo tail and appends it. Undo and Redo
 * move top one step and set the mark to it. ResetToMark returns to the mark with or without
 * undoing, and ConvertToComposite folds the entries between mark and top into one
 * CompositeOperation.
 */
using com.esri.collections;
using com.esri.lib3d;
using com.esri.shape;
using com.esri.util;
using System;
using System.Collections.Generic;

namespace com.esri.tool.undoredo
{
    internal sealed class OperationHistory
    {
        private readonly IToolSupport ts;
        /// <summary>
        /// Entries [0, top) are applied and [top, Count) can be redone.
        /// </summary>
        private readonly List<AbstractShapeOperationState> history = new List<AbstractShapeOperationState>();
        /// <summary>
        /// m_mark is the index where the current group of operations starts; Undo, Redo, Mark and
        /// ConvertToComposite move it to top.
        /// </summary>
        private int top, m_mark;
        /// <summary>
        /// The applied transient preview, held outside history so it never becomes an undo step.
        /// </summary>
        private AbstractShapeOperationState transOp;
        private readonly com.esri.tool.impl.Editor3DState est;

        /// <summary>
        /// est supplies the tool support used for logging and gets toolCursorInfoEnd after each
        /// non-transient commit, undo, redo and reset.
        /// </summary>
        internal OperationHistory(com.esri.tool.impl.Editor3DState est)
        {
            this.est = est;
            ts = est.getToolSupport();
        }

        internal void purge()
        {
            top = 0;
            SetMark(0);
            transOp = null;
            history.Clear();
        }

        internal delegate void OperationHistoryEventHandler(object sender, AbstractShapeOperationState evt, AbstractShapeOperationState.OperationHistoryEvent operation);
        /// <summary>
        /// Raised for committed, undone, redone and merged entries, never for transient commits or
        /// removals.
        /// </summary>
        internal event OperationHistoryEventHandler HistoryChanged;

        internal void Commit(AbstractShapeOperationState state, CommitType commit)
        {
            state.Commit = commit;
            // A previous transient of the same runtime type is undone so the new state replaces
            // it; two transient commits of one type leave only the second applied.
            if (transOp != null && (state.GetType() == transOp.GetType()))
            {
                undoTransOp();
            }
            else
            {
                // A transient of another type stays applied but is forgotten, so undoTransOp no
                // longer touches it.
                transOp = null;
            }

            if (commit == CommitType.TRANSIENT)
            {
                transOp = state.Do();
            }
            else
            {
                // Example: with history [A,B,C] and top 1, committing D removes B and C, leaving
                // [A,D] with top 2.
                Purge(top);
                history.Add(state.Do());
                top++;
                ts.Log(2, prefix() + "COMMIT OPERATION " + state.GetType().FullName);
                HistoryChanged?.Invoke(this, state, AbstractShapeOperationState.OperationHistoryEvent.DONE);
            }

            if (commit != CommitType.TRANSIENT)
            {
                est.toolCursorInfoEnd();
            }
        }

        private void undoTransOp()
        {
            if (transOp != null)
            {
                transOp.Undo();
                transOp = null;
            }
        }

        /// <summary>
        /// The parameter hides the field; the list is trimmed to that length, newest entries first.
        /// </summary>
        private void Purge(int top)
        {
            while (history.Count > top)
            {
                history.RemoveAt(history.Count - 1);
            }
        }

        private string prefix()
        {
            return "[" + m_mark + "/" + top + "/" + history.Count + "] ";
        }

        /// <summary>
        /// Any transient preview is undone first; with trans true nothing else is undone, otherwise
        /// the newest applied entry is undone and the mark follows top down.
        /// </summary>
        internal void Undo(bool trans)
        {
            undoTransOp();
            if (top > 0 && !trans)
            {
                AbstractShapeOperationState op = history[--top];
                Undo(op);
                ts.Log(2, prefix() + "UNDO " + op.GetType().FullName);
                SetMark(top);
                HistoryChanged?.Invoke(this, op, AbstractShapeOperationState.OperationHistoryEvent.UNDONE);
            }

            est.toolCursorInfoEnd();
        }

        internal void Undo(AbstractShapeOperationState state)
        {
            state.Undo();
            if (transOp == state)
            {
                transOp = null;
            }
        }

        internal void Redo()
        {
            if (top < history.Count)
            {
                AbstractShapeOperationState op = history[top++];
                op.Do();
                ts.Log(2, prefix() + "REDO " + op.GetType().FullName);
                SetMark(top);
                HistoryChanged?.Invoke(this, op, AbstractShapeOperationState.OperationHistoryEvent.REDONE);
            }

            est.toolCursorInfoEnd();
        }

        internal void Mark()
        {
            SetMark(top);
            ts.Log(2, prefix() + "START OPERATIONS");
        }

        internal void SetMark(int mark)
        {
            m_mark = mark;
        }

        internal void ResetToMark(bool revert)
        {
            // The mark is read first because each Undo call resets m_mark to top; the loop needs
            // this saved value.
            int mark = m_mark;
            if (revert)
            {
                while (top > mark)
                {
                    Undo(false);
                }
            }
            else
            {
                // Nothing is undone here: entries past the mark keep their effects and stay in the
                // list as redo entries until a later Commit or ConvertToComposite purges them.
                top = mark;
            }

            ts.Log(2, prefix() + "RESET OPERATIONS " + (revert ? " (revert)" : ""));
            est.toolCursorInfoEnd();
        }

        /// <summary>
        /// The scan runs from the end so each removal leaves the indices still to be visited
        /// unchanged.
        /// </summary>
        internal void Remove(AbstractShapeOperationState op)
        {
            int i = history.Count;
            while (--i >= 0)
            {
                if (history[i] == op)
                {
                    remove(i);
                }
            }
        }

        /// <summary>
        /// Keeps top and the mark on the same entries after a removal; e.g. top 3, mark 2, removing
        /// index 1 gives top 2, mark 1.
        /// </summary>
        private AbstractShapeOperationState remove(int i)
        {
            AbstractShapeOperationState op = history[i];
            history.RemoveAt(i);
            if (top > i)
            {
                top--;
            }
            if (m_mark > i)
            {
                m_mark--;
            }

            return op;
        }

        internal void ConvertToComposite()
        {
            // Example: history [A,B,C,D,E], mark 1, top 4: D, C, B are removed in turn, comp is
            // [B,C,D] in original order and top falls to 1. If top equals the mark, an empty
            // composite is made.
            var comp = new AbstractShapeOperationState[top - m_mark];
            int n = comp.Length;
            while (--n >= 0)
            {
                comp[n] = remove(top - 1);
            }

            ConvertToComposite(comp);
        }

        /// <summary>
        /// The merged entries are already applied, so the composite is inserted without calling Do;
        /// in the example history becomes [A,X,E] with top and mark 2, then Purge drops E.
        /// </summary>
        private void ConvertToComposite(AbstractShapeOperationState[] comp)
        {
            AbstractShapeOperationState op = new CompositeOperation(comp);
            history.Insert(top++, op);
            ts.Log(2, prefix() + "MERGED OPERATIONS " + comp.Length);
            SetMark(top);
            Purge(top);
            HistoryChanged?.Invoke(this, op, AbstractShapeOperationState.OperationHistoryEvent.COMPOSITED);
        }

        internal AbstractShapeOperationState LastOperation => top <= 0 ? null : history[top - 1];

        internal int[] getHistoryIds()
        {
            var result = new int[history.Count];
            int j = 0;
            foreach (AbstractShapeOperationState i in history)
            {
                result[j++] = getOpId(i);
            }

            return result;
        }

        internal AbstractShapeOperationState[] History => history.ToArray();

        internal sealed class CompositeOperation : AbstractShapeOperationState
        {
            internal readonly AbstractShapeOperationState[] operations;
            internal CompositeOperation(AbstractShapeOperationState[] operations)
            {
                this.operations = operations;
            }

            /// <summary>
            /// Parts are undone newest first, the reverse of DoInternal's order, so each is undone
            /// after those applied on top of it.
            /// </summary>
            internal override AbstractShapeOperationState UndoInternal()
            {
                int i = operations.Length;
                while (--i >= 0)
                {
                    operations[i].Undo();
                }

                return this;
            }

            internal override AbstractShapeOperationState DoInternal()
            {
                foreach (AbstractShapeOperationState op in operations)
                {
                    op.Do();
                }

                return this;
            }

            public override string ToString()
            {
                return base.ToString() + TextUtilities.ToString(operations);
            }

            internal AbstractShapeOperationState[] getOperations()
            {
                return operations;
            }
        }

        /// <summary>
        /// The checks run in order, so a state of more than one listed type gets the first matching
        /// id; unlisted types give 0.
        /// </summary>
        private static int getOpId(AbstractShapeOperationState op)
        {
            if (op is ClosePolygonAlignNormalsCombineState)
            {
                return 1;
            }

            if (op is CompositeOperation)
            {
                return 2;
            }

            if (op is CreateShapeState)
            {
                return 3;
            }

            if (op is DeleteSelectionState)
            {
                return 4;
            }

            if (op is InsertVerticesState)
            {
                return 6;
            }

            if (op is MutableObjectsState)
            {
                return 13;
            }

            if (op is PushPullState)
            {
                return 7;
            }

            if (op is ReverseNormalState)
            {
                return 8;
            }

            if (op is SetHoleState)
            {
                return 9;
            }

            if (op is com.esri.texture.UVWriter.SetMaterialState)
            {
                return 12;
            }

            if (op is SplitShapePolylineState || op is SplitShapeState)
            {
                return 10;
            }

            if (op is CombineFacesState)
            {
                return 11;
            }

            if (op is ReplaceShapeGeometryState)
            {
                return 14;
            }

            return 0;
        }

        /// <summary>
        /// return true when the selections has element or it's super object  
        /// </summary>
        internal static bool selectionContainsSuperobj(ISet<ISelectable> selection, ISelectable element)
        {
            // Besides the summary's cases, it matches a selected component whose super object is
            // element or one sharing element's super object; all comparisons are by reference.
            object spr = (element as IC3DComponentObject)?.getSuperObject();
            foreach (ISelectable sel in selection)
            {
                if (sel is IC3DComponentObject q)
                {
                    object @object = q.getSuperObject();
                    if (@object == element)
                        return true;
                    else if (spr != null)
                    {
                        if (@object == spr)
                        {
                            return true;
                        }
                    }
                }

                if (spr != null)
                {
                    if (sel == spr)
                    {
                        return true;
                    }
                }

                if (sel == element)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each entry equal to op is handed to r.Remove; top and the mark drop by one for each such
        /// entry that lay before them.
        /// </summary>
        internal void deleteOperation(AbstractShapeOperationState op)
        {
            CollectionUtilities.Remove(history, r =>
            {
                var i = 0;
                for (IEnumerator<AbstractShapeOperationState> it = history.GetEnumerator(); it.MoveNext();)
                {
                    if (it.Current == op)
                    {
                        if (i < top)
                        {
                            top--;
                        }
                        if (i < m_mark)
                        {
                            m_mark--;
                        }

                        r.Remove(it);
                    }

                    i++;
                }
            });
        }

        /// <summary>
        /// Entries from top to the end, oldest first, so result[0] is what the next Redo would
        /// apply; empty when nothing is redoable.
        /// </summary>
        internal AbstractShapeOperationState[] getRedoHistory()
        {
            var result = new AbstractShapeOperationState[history.Count - top];
            int j = 0;
            for (int i = top; i < history.Count; i++)
            {
                result[j++] = history[i];
            }

            return result;
        }
    }
}
