/*
 * Keeps an undo/redo stack of shape operations. Entries below top in history are applied and the
 * rest are redoable, while markIndex records where a group of operations began so it can be
 * reverted or merged into one composite. A transient operation is applied outside the history and
 * undone before the next commit or undo. Commit, undo, redo and merge each log with a
 * "[mark/top/size]" prefix and notify the registered listeners.
 */
namespace com.esri.tool.undoredo {

	using Editor3DState = com.esri.tool.@internal.Editor3DState;

	using IC3DComponentObject = org.renleza.lib3d2.IC3DComponentObject;
	using IC3DMutableObject = org.renleza.lib3d2.IC3DMutableObject;
	using IShapeOperationState = org.renleza.lib3d2.IShapeOperationState;
	using MutableObjectsState = org.renleza.lib3d2.MutableObjectsState;
	using OperationHistoryEvent = org.renleza.lib3d2.IShapeOperationState.OperationHistoryEvent;

	using TextUtilities = org.renleza.util.TextUtilities;

	internal class OperationHistory : java.lang.Object {
		private IToolSupport ts;
		private java.util.List history;
		/// <summary>
		/// Count of applied entries; history entries from top on form the redo tail and are dropped
		/// on the next non-transient commit.
		/// </summary>
		private int top;
		/// <summary>
		/// Start of the current group of operations; undo keeps it at most top, and resetToMark and
		/// convertToComposite work back to it.
		/// </summary>
		private int markIndex;
		/// <summary>
		/// The current transient operation, applied but not stored in history.
		/// </summary>
		private IShapeOperationState transOp;
		private Editor3DState est;
		private java.util.List listeners;

		public OperationHistory(Editor3DState est, IToolSupport ts) {
			history = new java.util.ArrayList();
			top = 0;
			markIndex = 0;
			listeners = new java.util.ArrayList();
			this.est = est;
			this.ts = ts;
		}

		public virtual void commit(IShapeOperationState state) {
			commit(state, false);
		}

		/// <summary>
		/// A transient state replaces the previous one: the old one is undone, the new one is
		/// applied and held in transOp, and history, listeners and cursor info are left alone. A
		/// normal commit cuts off the redo tail, stores what dodo returns and advances top.
		/// </summary>
		public virtual void commit(IShapeOperationState state, bool trans) {
			int b_trans = trans ? 1 : 0;
			state.setTransient(b_trans != 0);
			UndoTransOp();
			if (b_trans != 0) {
				transOp = state.dodo();
			} else {
				// Example: with size 5 and top 3, entries 3 and 4 are dropped, the new one becomes
				// entry 3 and top becomes 4.
				purge(top);
				history.add(state.dodo());
				top++;
				ts.log(2, java.lang.String.instancehelper_getBytes(Prefix() + "COMMIT OPERATION " + java.lang.Object.instancehelper_getClass(state).getName()));
				java.util.Iterator it = listeners.iterator();
				while (it.hasNext()) {
					IOperationHistoryListener ohl = (IOperationHistoryListener) it.next();
					ohl.historyNotification(state, OperationHistoryEvent.DONE);
				}
			}
			if (b_trans == 0)
				est.toolCursorInfoEnd();
		}

		/// <summary>
		/// Clears transOp only when the undone state is that same object.
		/// </summary>
		public virtual void undo(IShapeOperationState state) {
			state.undo();
			if (transOp == state) transOp = null;
		}

		/// <summary>
		/// Any transient operation is undone first; a history entry is undone only when trans is
		/// false and top is above zero, and the cursor info end is signalled either way.
		/// </summary>
		public virtual void undo(bool trans) {
			int b_trans = trans ? 1 : 0;
			UndoTransOp();
			if (top > 0 && b_trans == 0) {
				IShapeOperationState op = (IShapeOperationState) history.get(--top);
				undo(op);
				ts.log(2, java.lang.String.instancehelper_getBytes(Prefix() + "UNDO " + java.lang.Object.instancehelper_getClass(op).getName()));
				// Keeps the mark from pointing past the applied entries: with mark 4, top falling
				// to 3 moves the mark to 3.
				if (markIndex > top) setMark(top);
				java.util.Iterator it = listeners.iterator();
				while (it.hasNext()) {
					IOperationHistoryListener ohl = (IOperationHistoryListener) it.next();
					ohl.historyNotification(op, OperationHistoryEvent.UNDONE);
				}
			}
			est.toolCursorInfoEnd();
		}

		/// <summary>
		/// Re-applies the entry at top and moves the mark to the new top; unlike commit and undo,
		/// it does not undo a transient operation first.
		/// </summary>
		public virtual void redo() {
			if (top < history.size()) {
				IShapeOperationState op = (IShapeOperationState) history.get(top++);
				op.dodo();
				ts.log(2, java.lang.String.instancehelper_getBytes(Prefix() + "REDO " + java.lang.Object.instancehelper_getClass(op).getName()));
				setMark(top);
				java.util.Iterator it = listeners.iterator();
				while (it.hasNext()) {
					IOperationHistoryListener ohl = (IOperationHistoryListener) it.next();
					ohl.historyNotification(op, OperationHistoryEvent.REDONE);
				}
			}
			est.toolCursorInfoEnd();
		}

		public virtual void mark() {
			setMark(top);
			ts.log(2, java.lang.String.instancehelper_getBytes(Prefix() + "START OPERATIONS"));
		}

		public virtual void setMark(int mark) {
			markIndex = mark;
		}

		/// <summary>
		/// With revert, entries are undone one by one down to the mark, each undo notifying
		/// listeners. Without revert, top simply drops to the mark, so the entries above it stay
		/// applied but now count as the redo tail.
		/// </summary>
		public virtual void resetToMark(bool revert) {
			int b_revert = revert ? 1 : 0;
			int mark = markIndex;
			if (b_revert != 0)
				while (top > mark) {
					undo(false);
				}
			else
				top = mark;
			ts.log(2, java.lang.String.instancehelper_getBytes(Prefix() + "RESET OPERATIONS " + (b_revert == 0 ? "" : " (revert)")));
			est.toolCursorInfoEnd();
		}

		/// <summary>
		/// Takes the entries from markIndex up to top off the history, filling comp from its last
		/// slot so their order is kept, and reinserts them as one composite. Example: mark 2 and
		/// top 5 put entries 2, 3 and 4 into comp[0..2], top falls to 2, and the composite becomes
		/// entry 2 with top 3. Needs markIndex not above top, or the array size is negative.
		/// </summary>
		public virtual void convertToComposite() {
			IShapeOperationState[] comp = new IShapeOperationState[top - markIndex];
			for (int i = comp.Length; --i >= 0; ) {
				comp[i] = Remove(top - 1);
			}
			ConvertToComposite(comp);
		}

		/// <summary>
		/// Scans from the end so that removing index j does not shift entries still to be checked;
		/// Remove adjusts top and the mark for each match.
		/// </summary>
		public virtual void remove(IShapeOperationState op) {
			for (int j = history.size(); --j >= 0; ) {
				if (history.get(j) == op) {
					Remove(j);
				}
			}
		}

		public virtual void addOperationHistoryListener(IOperationHistoryListener listener) {
			listeners.add(listener);
		}

		/// <summary>
		/// Removes every registration of this listener by reference, including repeated ones.
		/// </summary>
		public virtual void removeOperationHistoryListener(IOperationHistoryListener listener) {
			java.util.Iterator it = listeners.iterator();
			while (it.hasNext()) {
				IOperationHistoryListener l = (IOperationHistoryListener) it.next();
				if (l == listener)
					it.remove();
			}
		}

		/// <summary>
		/// This is top, the count of applied entries, not the index of the last one.
		/// </summary>
		public virtual int getLastOperation() {
			return top;
		}

		/// <summary>
		/// Maps each history entry, in order, to a numeric kind through GetOpId, with 0 for kinds
		/// not listed there.
		/// </summary>
		public virtual int[] getHistoryIds() {
			int[] ids = new int[history.size()];
			int c = 0;
			java.util.Iterator it = history.iterator();
			while (it.hasNext()) {
				IShapeOperationState ss = (IShapeOperationState) it.next();
				ids[c++] = GetOpId(ss);
			}
			return ids;
		}

		public virtual IShapeOperationState[] getHistory() {
			return (IShapeOperationState[]) history.toArray(new IShapeOperationState[history.size()]);
		}

		/// <summary>
		/// Unlike remove, this leaves markIndex unchanged and lowers top only for matches below it;
		/// nothing is undone.
		/// </summary>
		public virtual void deleteOperation(IShapeOperationState op) {
			int i = 0;
			java.util.Iterator it = history.iterator();
			while (it.hasNext()) {
				if (it.next() == op) {
					if (i < top) top--;
					it.remove();
				}
				i++;
			}
		}

		/// <summary>
		/// Entries from top to the end, in redo order.
		/// </summary>
		public virtual IShapeOperationState[] getRedoHistory() {
			IShapeOperationState[] ih = new IShapeOperationState[history.size() - top];
			for (int i = 0, j = top; j < history.size(); i++, j++) {
				ih[i] = (IShapeOperationState) history.get(j);
			}
			return ih;
		}

		/// <summary>
		/// Drops all history and forgets any transient operation without undoing it.
		/// </summary>
		public virtual void purge() {
			top = 0;
			setMark(0);
			transOp = null;
			history.clear();
		}

		private void UndoTransOp() {
		if (transOp != null) {
			transOp.undo();
			transOp = null;
		}
	}

		/// <summary>
		/// Trims history from the end down to the given size; the parameter hides the field of the
		/// same name.
		/// </summary>
		private void purge(int top) {
		while (history.size() > top) {
			history.remove(history.size() - 1);
		}
	}

		/// <summary>
		/// Example: mark 1, top 3 and size 4 give "[1/3/4] ".
		/// </summary>
		private string Prefix() {
		return "[" + markIndex + "/" + top + "/" + history.size() + "] ";
	}

		/// <summary>
		/// Entries after index i shift down by one, so top and markIndex each drop when they lie
		/// above i.
		/// </summary>
		private IShapeOperationState Remove(int i) {
		IShapeOperationState op = (IShapeOperationState) history.remove(i);
		if (top > i) top--;
		if (markIndex > i) markIndex--;
		return op;
	}

		/// <summary>
		/// The composite goes in at top without being re-applied, since its parts are already
		/// applied. The mark moves just past it, and any entries after it are dropped.
		/// </summary>
		private void ConvertToComposite(IShapeOperationState[] comp) {
		OperationHistory.CompositeOperation c = new OperationHistory.CompositeOperation(comp);
		history.add(top++, c);
		ts.log(2, java.lang.String.instancehelper_getBytes(Prefix() + "MERGED OPERATIONS " + comp.Length));
		setMark(top);
		purge(top);
		java.util.Iterator it = listeners.iterator();
		while (it.hasNext()) {
			IOperationHistoryListener ohl = (IOperationHistoryListener) it.next();
			ohl.historyNotification(c, OperationHistoryEvent.COMPOSITED);
		}
	}

		/// <summary>
		/// The first matching test decides the code, so the order of these checks matters for a
		/// type that passes more than one.
		/// </summary>
		private static int GetOpId(IShapeOperationState op) {
			if (op is com.procedural.ceshape.ClosePolygonAlignNormalsCombineState)
				return 1;
			if (op is OperationHistory.CompositeOperation)
				return 2;
			if (op is com.procedural.ceshape.CreateShapeState)
				return 3;
			if (op is com.procedural.ceshape.DeleteSelectionState)
				return 4;
			if (op is com.procedural.ceshape.ExtrudeFaceState)
				return 5;
			if (op is com.procedural.ceshape.InsertVerticesState)
				return 6;
			if (op is MutableObjectsState)
				return 13;
			if (op is com.procedural.ceshape.PushPullState)
				return 7;
			if (op is com.procedural.ceshape.ReverseNormalState)
				return 8;
			if (op is com.procedural.ceshape.SetHoleState)
				return 9;
			if (op is com.esri.texture.preparation.texturing.UVWriter.SetMaterialState)
				return 12;
			if (op is com.procedural.ceshape.SplitShapePolylineState || op is com.procedural.ceshape.SplitShapeState)
				return 10;
			if (op is com.procedural.ceshape.CombineFacesState)
				return 11;
			if (op is com.procedural.ceshape.ReplaceShapeGeometryState)
				return 14;
			return 0;
		}

		/// <summary>
		/// True when the element itself is selected, or when the super object of any selected
		/// component is the element. For a component element it is also true when its super object
		/// is selected or shares a super object with a selected component.
		/// </summary>
		public static bool selectionContainsSuperobj(java.util.Set selection, object element) {
		IC3DMutableObject datask = (element is IC3DComponentObject ? ((IC3DComponentObject) element).getSuperObject() : null);
		java.util.Iterator it = selection.iterator();
		while (it.hasNext()) {
			object o = it.next();
			if (o is IC3DComponentObject) {
				IC3DMutableObject cs = ((IC3DComponentObject) o).getSuperObject();
				if (cs == element) {
					return true;
				} else if (datask != null && cs == datask) {
					return true;
				}
			}

			if (datask != null && o == datask) {
				return true;
			}

			if (o == element) {
				return true;
			}
		}
		return false;
	}

		/// <summary>
		/// Undoes its parts from last to first and redoes them from first to last.
		/// </summary>
		internal class CompositeOperation : IShapeOperationState {
			internal IShapeOperationState[] operations;
			public CompositeOperation(IShapeOperationState[] operations) {
			this.operations = operations;
		}

			protected internal override IShapeOperationState undoInternal() {
			for (int i = operations.Length; --i >= 0; ) {
				operations[i].undo();
			}
			return this;
		}

			protected internal override IShapeOperationState doInternal() {
			foreach (IShapeOperationState op in operations) {
				op.dodo();
			}
			return this;
		}

			public override string toString() {
			return base.toString() + TextUtilities.toString(operations);
		}

			public virtual IShapeOperationState[] getOperations() {
				return operations;
			}
		}
	}

}
