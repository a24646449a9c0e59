/*
 * Root of one scene layer: it keeps a bit set, indexed by node handle, of the nodes enabled in the
 * tool support, and Refresh brings that set into line with the reachable nodes that have native
 * handles.
 */
using com.esri.lib3d;
using com.esri.util;
using BitSet = com.esri.util.BitSet;

namespace com.esri.tool.impl
{

	internal sealed class SceneRoot : SceneNode
	{
		private readonly BitSet enabled = new BitSet();
		internal SceneRoot(Editor3DState est, int handle) : base(est, handle, new SceneNode[0])
		{
		}
		internal void Disable(SceneNode n)
		{
			if (enabled[n.handle])
			{
				est.ToolSupport.SetEnabled(n.nativeHandle, false);
				enabled[n.handle] = false;
			}
		}
		/// <summary>
		/// Example: with enabled {1,2} and reachable native nodes {2,3}, toEnable becomes {3} and
		/// toDisable {1}, so only node 3 is enabled, node 1 is disabled and enabled ends as {2,3}.
		/// </summary>
		internal void Refresh()
		{
			BitSet toEnable = new BitSet(), toDisable = new BitSet();
			toDisable.Or(enabled);
			Refresh(this, toEnable, toDisable);
			toEnable.AndNot(enabled);
			IToolSupport ts = est.ToolSupport;
            for (var i = toEnable.NextSetBit(0); i >= 0; i = toEnable.NextSetBit(i + 1))
            {
                ts.SetEnabled(est.ToNode(i).nativeHandle, true);
            }
            for (var i = toDisable.NextSetBit(0); i >= 0; i = toDisable.NextSetBit(i + 1))
            {
                ts.SetEnabled(est.ToNode(i).nativeHandle, false);
            }
			enabled.AndNot(toDisable);
			enabled.Or(toEnable);
		}
		private void Refresh(SceneNode n, BitSet toEnable, BitSet toDisable)
		{
			if (n.children != null)
			{
				foreach (SceneNode c in n.children)
				{
					Refresh(c, toEnable, toDisable);
				}
			}
			if (n.nativeHandle != 0)
			{
				toEnable[n.handle] = true;
				toDisable[n.handle] = false;
			}
		}
		public override string ToString()
		{
			switch (handle)
			{
			// Handles -1 to -3 get the names of the three root layers.
			case -1:
				return "VIEWPORT_LINE" + enabled;
			case -2:
				return "RENDER" + enabled;
			case -3:
				return "RENDER_LINE" + enabled;
			default:
				return "UNKNOWN" + enabled;
			}
		}
	}

}
