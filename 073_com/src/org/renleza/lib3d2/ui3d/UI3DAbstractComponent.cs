/*
 * Manages a set of 3D editor handles as one component. It keeps the handle list and owns three
 * scene nodes (pre-render, render and viewport) created from the editor state, and it hangs each
 * handle's own nodes beneath them. activate must run first: it creates the nodes, links the
 * handles already in the list and registers the nodes with the UI root. refresh then follows the
 * root's selection. It puts the nodes on the editor's render and viewport lines and shows the
 * handles while something is selected, and takes them off again when nothing is; it also restyles
 * the move handles. deactivate tears the nodes down but keeps the handles, while dispose also
 * disposes and drops them.
 */
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using org.renleza.lib3d2.ui.tools;
using com.esri.tool.@internal;
using org.renleza.math;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.ui.hid;
using com.procedural.cemodel;
using java.lang;

namespace org.renleza.lib3d2.ui3d
{
	public abstract class UI3DAbstractComponent : java.lang.Object, IC3DDisposable
	{
		/// <summary>
		/// Ordered list of IUI3DHandle. Iteration order sets render order and decides which handle
		/// wins a tie when picking.
		/// </summary>
		private java.util.List handles;

		/// <summary>
		/// Cast from the IToolCallback passed to the constructor. It creates, links, places and
		/// disposes the component's scene nodes.
		/// </summary>
		protected internal Editor3DState est;

		/// <summary>
		/// Set by activate and cleared by dispose. Null means inactive, and refresh and dispose
		/// check it before touching any node.
		/// </summary>
		private UI3DRoot uiRoot;

		/// <summary>
		/// Node ids from est.createNode. 0 means no node, which is the value before activate and
		/// after dispose.
		/// </summary>
		private int preRender;
		private int rx;
		private int viewport;
		/// <summary>
		/// True while the three nodes are on the editor's lines. Each handle's visibility is kept
		/// in step with it through setHandlesVisible and addHandle.
		/// </summary>
		private bool visible;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 118, 98, 127, 2, 105, 44, 131, 110 })]
		public virtual void removeHandles()
		{
			// dispose is called only on handles that are IRenderableHandle; every handle is
			// dropped by the clear below.
			var iterator = this.handles.iterator();
			while (iterator.hasNext())
			{
				var tmp = ((IUI3DHandle)iterator.next());
				if (tmp is IRenderableHandle)
					((IRenderableHandle)tmp).dispose();
			}
			this.handles.clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 120, 162, 110, 109 })]
		public virtual IUI3DHandle addHandle(IUI3DHandle handle)
		{
			// Only records the handle and matches its visibility. Its nodes are linked under the
			// component's nodes only in activate, so a handle added after activation is linked on
			// the next activate.
			this.handles.add(handle);
			handle.setVisible(this.visible);
			return handle;
		}

		[LineNumberTable(142)]
		public virtual UI3DRoot getRoot()
		{
			return this.uiRoot;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 131, 98, 146, 120, 120, 152, 127, 2, 138, 114, 114, 116 })]
		public virtual void activate()
		{
			// The three parent nodes are created empty and filled below with the nodes of the
			// handles already listed.
			this.uiRoot = est.getUIRoot();
			this.preRender = this.est.createNode(new int[0]);
			this.rx = this.est.createNode(new int[0]);
			this.viewport = this.est.createNode(new int[0]);
			var iterator = this.handles.iterator();
			while (iterator.hasNext())
			{
				var tmpHandle = ((IUI3DHandle)iterator.next());
				this.add(tmpHandle);
			}
			// Registration with the root happens after linking, so the nodes passed already hold
			// every current handle's children.
			this.uiRoot.addRenderNode(this.preRender);
			this.uiRoot.addRenderNode(this.rx);
			this.uiRoot.addViewportNode(this.viewport);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 95, 161, 67, 106, 104, 127, 2, 106, 137 })]
		public virtual void setHandlesVisible(bool visible)
		{
			var visible2 = visible;
			// Does nothing when the flag already matches. Otherwise it updates each handle and
			// calls render, which draws only when showing.
			if (this.visible != visible2)
			{
				this.visible = visible2;
				var iterator = this.handles.iterator();
				while (iterator.hasNext())
				{
					var tmpHandle = ((IUI3DHandle)iterator.next());
					tmpHandle.setVisible(visible2);
				}
				this.render();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 127, 66, 106 })]
		public virtual void deactivate()
		{
			// Keeps the handle list, so a later activate can relink the same handles.
			this.dispose(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 96, 66, 127, 2, 105, 35, 131 })]
		public virtual bool isAnyHandleVisible()
		{
			var iterator = this.handles.iterator();
			while (iterator.hasNext())
			{
				var tmpHandle = ((IUI3DHandle)iterator.next());
				if (tmpHandle.isVisible())
					return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(200)]
		public virtual Vector3Df directionToLocalSpace(Vector3Df vector, Vector3Df result)
		{
			// Uses the root's render-to-local transform, so it works only while active; uiRoot is
			// null otherwise.
			return this.uiRoot.getTransform().getRenderToLocalSpaceTransform().multiply3v(vector, result);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(204)]
		public virtual Vector3Df directionToRenderSpace(Vector3Df vector, Vector3Df result)
		{
			return this.uiRoot.getTransform().getLocalToRenderSpaceTransform().multiply3v(vector, result);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 90, 65, 72, 100, 143, 108, 100, 106, 111, 106, 143, 143, 173, 147 })]
		public static java.util.EnumSet calcColor(IToolCallback.Style color, float alpha, bool enabled, bool selected, bool transparent)
		{
			var transparent2 = transparent;
			var enabled2 = enabled;
			var selected2 = selected;
			// Example: alpha 0.9 with transparent set is capped to 0.75 and yields ALPHA100. Alpha
			// 0.3 yields ALPHA40, and 0.1 yields ALPHA20.
			if (transparent2)
				alpha = Math.min(alpha, 0.75f);
			var colorSchem = java.util.EnumSet.noneOf(ikvm.@internal.ClassLiteral<IToolCallback.Style>.Value);
			// A disabled handle always gets ALPHA40, whatever the alpha.
			if (enabled2)
			{
				if (alpha <= 0.2f)
					colorSchem.add(IToolCallback.Style.ALPHA20); else
				if (alpha <= 0.4f)
					colorSchem.add(IToolCallback.Style.ALPHA40); else
					colorSchem.add(IToolCallback.Style.ALPHA100);
			} else
				colorSchem.add( IToolCallback.Style.ALPHA40);
			// The selection colour replaces the requested colour instead of being added to it.
			colorSchem.add(selected2 ? IToolCallback.Style.COL_SELECTION : color);
			return colorSchem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 134, 130, 104, 150, 104, 150, 104, 120 })]
		private void add(IUI3DHandle handle)
		{
			// A handle reports 0 for a node it lacks, and only non-zero nodes are linked under the
			// matching parent.
			var node = handle.getPreRenderNode();
			if (node != 0)
				this.est.addChild(this.preRender, node);
			node = handle.getRenderNode();
			if (node != 0)
				this.est.addChild(this.rx, node);
			node = handle.getViewportNode();
			if (node != 0)
				this.est.addChild(this.viewport, node);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 126, 65, 67, 141, 100, 135, 105, 125, 125, 125, 168, 114, 114, 146, 116, 116, 148, 104, 104, 104, 104 })]
		private void dispose(bool removeHandles)
		{
			var removeHandles2 = removeHandles;
			// Never activated or already disposed: no nodes exist, so at most the handle list is
			// cleared.
			if (this.uiRoot == null)
			{
				if (removeHandles2)
					this.removeHandles();
				return;
			}
			this.uiRoot.refresh((MutableObjectsState)null);
			if (removeHandles2)
				this.removeHandles();
			if (this.visible)
			{
				// The nodes sit on the lines only while visible, so removal is skipped otherwise.
				// setHandlesVisible then clears the flag, and its render call draws nothing.
				this.est.remove(this.preRender, this.est.RENDER_LINE);
				this.est.remove(this.rx, this.est.RENDER_LINE);
				this.est.remove(this.viewport, this.est.VIEWPORT_LINE);
				this.setHandlesVisible(false);
			}
			this.uiRoot.removeRenderNode(this.preRender);
			this.uiRoot.removeRenderNode(this.rx);
			this.uiRoot.removeViewportNode(this.viewport);
			this.est.dispose(this.preRender, true);
			this.est.dispose(this.rx, true);
			this.est.dispose(this.viewport, true);
			// Resetting the ids to 0 and uiRoot to null sends a second dispose or deactivate to
			// the early return above.
			this.preRender = 0;
			this.rx = 0;
			this.viewport = 0;
			this.uiRoot = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 109, 130, 105, 127, 2, 105, 44, 163 })]
		public virtual void render()
		{
			// A hidden component draws nothing, and handles that are not IRenderableHandle are
			// never drawn here.
			if (this.visible)
			{
				var iterator = this.handles.iterator();
				while (iterator.hasNext())
				{
					var tmpHandle = ((IUI3DHandle)iterator.next());
					if (tmpHandle is IRenderableHandle)
						((IRenderableHandle)tmpHandle).render();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 135, 98, 233, 56, 236, 73, 109 })]
		protected internal UI3DAbstractComponent(IToolCallback est)
			: base()
		{
			
			// Handles start hidden, because visible defaults to false.
			this.handles = new java.util.ArrayList();
			this.est = (Editor3DState)est;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 116, 66, 106, 109, 118, 125, 125, 125, 106, 118, 125, 125, 125, 136, 99, 121, 125, 125, 125, 251, 60, 234, 70, 101, 106, 127, 6, 106, 47, 163, 105 })]
		public virtual void refresh(MutableObjectsState state)
		{
			if (this.uiRoot == null) return;
			this.uiRoot.refresh(state);
			// When a selection appears, the nodes join the render and viewport lines and the
			// handles are shown. When it goes, they leave the lines and the handles are hidden.
			if (!this.visible && this.uiRoot.hasSelection())
			{
				this.est.add(this.preRender, this.est.RENDER_LINE);
				this.est.add(this.rx, this.est.RENDER_LINE);
				this.est.add(this.viewport, this.est.VIEWPORT_LINE);
				this.setHandlesVisible(true);
			} else
			if (this.visible && !this.uiRoot.hasSelection())
			{
				this.est.remove(this.preRender, this.est.RENDER_LINE);
				this.est.remove(this.rx, this.est.RENDER_LINE);
				this.est.remove(this.viewport, this.est.VIEWPORT_LINE);
				this.setHandlesVisible(false);
			}
			// Keeps the highest enum ordinal among the move styles of the bound objects. Example:
			// with a vertex and a face both bound, it keeps whichever of MOVE_VERTEX and MOVE_FACE
			// comes later in the enum. A value of -1 means no matching object, and the handle
			// styles stay unchanged.
			int style = -1;
			foreach (var item in state.getBoundObjects())
			{
				if (item is C3DBufferGeometry.Vertex) style = Math.max(style, IToolCallback.Style.MOVE_VERTEX.ordinal()); else
				if (item is C3DBufferGeometry.Edge) style = Math.max(style, IToolCallback.Style.MOVE_EDGE.ordinal()); else
				if (item is C3DBufferGeometry.Face) style = Math.max(style, IToolCallback.Style.MOVE_FACE.ordinal()); else
				if (item is IShape) style = Math.max(style, IToolCallback.Style.MOVE_SHAPE.ordinal());
			}
			if (style >= 0)
			{
				var c = IToolCallback.Style.values()[style];
				var iterator = this.handles.iterator();
				while (iterator.hasNext())
				{
					var item = ((IUI3DHandle)iterator.next());
					if (item is UI3DMoveHandle)
						((UI3DMoveHandle)item).setStyle(c);
				}
			}
			// Runs even when visibility did not change, so restyled handles get drawn.
			this.render();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 106, 130, 131, 105, 103, 127, 2, 108, 102, 100, 131, 163 })]
		public virtual IUI3DHandle pickHandle(int x, int y)
		{
			IUI3DHandle rv = null;
			// Returns null when hidden, or when no handle reports a distance below float max. Each
			// handle receives the best distance so far, and on a tie the earlier handle is kept.
			if (this.visible)
			{
				var nearest = System.Single.MaxValue;
				var iterator = this.handles.iterator();
				while (iterator.hasNext())
				{
					var tmpHandle = ((IUI3DHandle)iterator.next());
					var distance = tmpHandle.intersects(x, y, nearest);
					if (distance < nearest)
					{
						nearest = distance;
						rv = tmpHandle;
					}
				}
			}
			return rv;
		}

		[LineNumberTable(163)]
		public virtual java.util.List getHandles()
		{
			return this.handles;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 101, 162, 131, 103, 127, 2, 105, 99, 108, 102, 100, 131, 131 })]
		protected internal virtual IUI3DHandle intersectAllHandles(int x, int y)
		{
			IUI3DHandle rv = null;
			var nearest = float.MaxValue;
			var iterator = this.handles.iterator();
			while (iterator.hasNext())
			{
				var tmpHandle = ((IUI3DHandle)iterator.next());

				// Unlike pickHandle, this ignores the component's visible flag and tests each
				// handle's own visibility instead.
				if (!tmpHandle.isVisible()) continue;
				var distance = tmpHandle.intersects(x, y, nearest);
				if (distance < nearest)
				{
					nearest = distance;
					rv = tmpHandle;
				}
			}
			return rv;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 85, 130, 106 })]
		public virtual void dispose()
		{
			// Also disposes and drops the handles, unlike deactivate.
			this.dispose(true);
		}
	}
}
