/*
 * Keeps a set of node handles that are currently enabled, and keeps the enabled state in ts in
 * step with the scene tree. refresh walks the tree from this root and enables every node that now
 * has a native handle but was not enabled, disables every node that was enabled but no longer has
 * one, and then updates the set. disable switches off a single node.
 */
using System.Runtime.CompilerServices;

namespace com.esri.tool.@internal
{
	public class SceneRoot : SceneNode
	{
		private IToolSupport ts;

		private global::org.renleza.util.SparseBitSet enabled;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SceneRoot(Editor3DState est, IToolSupport ts, int handle)
			: base(est, handle, new SceneNode[0])
		{
			enabled = new global::org.renleza.util.SparseBitSet();
			this.ts = ts;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void disable(SceneNode n)
		{
			// The call to ts is skipped if the node is not in the set, so calling this twice has
			// no further effect.
			if (enabled.get(n.handle))
			{
				ts.setEnabled(n.nativeHandle, false);
				enabled.clear(n.handle);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void refresh()
		{
			global::org.renleza.util.SparseBitSet sparseBitSet = new global::org.renleza.util.SparseBitSet();
			global::org.renleza.util.SparseBitSet sparseBitSet2 = new global::org.renleza.util.SparseBitSet();
			// toDisable starts as a copy of the current set; the tree walk removes each node it
			// still finds, so only nodes that have gone are left.
			sparseBitSet2.or(enabled);
			refresh(this, sparseBitSet, sparseBitSet2);
			// Example: enabled {1,2}, tree now has native nodes 2 and 3, so toEnable {2,3} and
			// toDisable {1}; after this line toEnable is {3}, so 3 is enabled, 1 is disabled, and
			// the set becomes {2,3}.
			sparseBitSet.andNot(enabled);
			for (int nextSetBit = sparseBitSet.nextSetBit(0); nextSetBit >= 0; nextSetBit = sparseBitSet.nextSetBit(nextSetBit + 1))
			{
				ts.setEnabled(est.toNode(nextSetBit).nativeHandle, true);
			}
			for (int nextSetBit2 = sparseBitSet2.nextSetBit(0); nextSetBit2 >= 0; nextSetBit2 = sparseBitSet2.nextSetBit(nextSetBit2 + 1))
			{
				ts.setEnabled(est.toNode(nextSetBit2).nativeHandle, false);
			}
			enabled.andNot(sparseBitSet2);
			enabled.or(sparseBitSet);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void refresh(SceneNode n, global::org.renleza.util.SparseBitSet toEnable, global::org.renleza.util.SparseBitSet toDisable)
		{
			if (n.children != null)
			{
				SceneNode[] children = n.children;
				foreach (SceneNode n2 in children)
				{
					// Children are visited before their parent, and the root itself counts if its
					// nativeHandle is nonzero.
					refresh(n2, toEnable, toDisable);
				}
			}
			if (n.nativeHandle != 0L)
			{
				toEnable.set(n.handle);
				toDisable.clear(n.handle);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string toString()
		{
			// Handles -1, -2 and -3 each pick a label; any other handle gives "UNKNOWN". The set
			// of enabled handles is appended in every case.
			switch (handle)
			{
			case -1:
				return "VIEWPORT_LINE" + (object)this.enabled;
			case -2:
				return "RENDER" + (object)this.enabled;
			case -3:
				return "RENDER_LINE" + (object)this.enabled;
			default:
				return "UNKNOWN" + (object)this.enabled;
			}
		}
	}
}
