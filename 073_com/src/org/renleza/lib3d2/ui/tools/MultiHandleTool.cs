/*
 * Lets the user edit a shape through several on-screen handles. When the tool is activated or
 * refreshed, the handle creator fills the handle list, and each handle's render node is hung under
 * one fresh node added to the editor's RENDER layer. Mouse moves pick the nearest handle and mark
 * it selected. Later begin, drag and end calls are forwarded only to that selected handle, and
 * each is followed by a scene redraw. Handle state lives in currentHandle, handles and the render
 * and renderNode fields, which initHandles and removeAll rebuild and tear down together.
 */
#pragma warning disable 1591

namespace org.renleza.lib3d2.ui.tools
{
	using PushPullHandle = com.procedural.ceshape.mouse.PushPullHandle;
	using ShapeExtrudeToolGeneralized = com.procedural.ceshape.mouse.ShapeExtrudeToolGeneralized;
	using IRenderableHandle = org.renleza.lib3d2.ui3d.IRenderableHandle;
	using IUI3DHandle = org.renleza.lib3d2.ui3d.IUI3DHandle;
	using Vector3Df = org.renleza.math.Vector3Df;
	using Editor3DState = com.esri.tool.@internal.Editor3DState;
	using IHandleCreator = org.renleza.lib3d2.ui3d.IHandleCreator;
	using IToolOptions = org.renleza.ui.hid.IToolOptions;

	public class MultiHandleTool : AbstractTool
	{
		public org.renleza.lib3d2.ui3d.IUI3DHandle currentHandle;
		private bool started;

		protected internal org.renleza.lib3d2.ui3d.IHandleCreator handleCreator;

		/// <summary>
		/// Id of the node that groups all handle render nodes; zero means no node exists.
		/// </summary>
		private int render;
		private bool active;
		/// <summary>
		/// Holds the render node of the last handle added; zero when that handle has none.
		/// </summary>
		private int renderNode;
		private java.util.List handles;

		public virtual void refreshPushPullHandle()
		{
			// Only the first child of the last handle's render node is updated, so every push-pull
			// handle in the list writes to that same child and the last one wins.
			if (renderNode != 0 && est.getChildren(renderNode).Length > 0)
			{
				java.util.Iterator iter = handles.iterator();
				while (iter.hasNext())
				{
					org.renleza.lib3d2.ui3d.IUI3DHandle handle = (org.renleza.lib3d2.ui3d.IUI3DHandle)(object)iter.next();
					if (handle is PushPullHandle)
					{
						PushPullHandle pushPullHandle = (PushPullHandle)handle;
						Vector3Df c = pushPullHandle.getPosition();
						est.setHandle(est.getChildren(renderNode)[0], c.c[0], c.c[1], c.c[2], pushPullHandle.getScale(est.getHandleSize(), c.c));
					}
				}
			}
		}

		/// <summary>
		/// Returns the handle closest to the pointer, or null when the list is empty or no handle
		/// reports a distance below float.MaxValue.
		/// </summary>
		private IUI3DHandle pickHandle(int x, int y)
		{
			IUI3DHandle ret = null;
			float mindist = float.MaxValue;
			java.util.Iterator iter = handles.iterator();
			while (iter.hasNext())
			{
				org.renleza.lib3d2.ui3d.IUI3DHandle handle = (org.renleza.lib3d2.ui3d.IUI3DHandle)(object)iter.next();
				// The current best distance is passed as a limit; because the test is strict, a
				// tie keeps the earlier handle.
				float dist = handle.intersects(x, y, mindist);
				if (dist < mindist)
				{
					mindist = dist;
					ret = handle;
				}
			}
			return ret;
		}

		private void redrawScene()
		{
			java.util.Iterator iter = handles.iterator();
			while (iter.hasNext())
			{
				object o = iter.next();
				if (o is IRenderableHandle)
				{
					((IRenderableHandle)o).render();
				}
			}
			est.redrawScene();
		}

		/// <summary>
		/// Reinitializes the set of handles and children of the render node. This is called
		/// when the tool is activated, and also after each call to execute() or refresh(),
		/// just in case something changed.
		/// </summary>
		public virtual void initHandles(org.renleza.ui.hid.IToolOptions options)
		{
			// The old group node is removed and disposed before a new one is made, so repeated
			// calls never stack nodes in the RENDER layer.
			removeAll();
			render = est.createNode(new int[]{});
			handles.clear();
			if (this is ShapeExtrudeToolGeneralized)
			{
				// Only an extrude tool supplies a starting position; every other tool lets the
				// creator place the handles from null.
				this.handleCreator.create(((ShapeExtrudeToolGeneralized)this).getHandlePosition(), handles, options);
			}
			else
			{
				this.handleCreator.create(null, handles, options);
			}
			java.util.Iterator iter = handles.iterator();
			while (iter.hasNext())
			{
				org.renleza.lib3d2.ui3d.IUI3DHandle handle = (org.renleza.lib3d2.ui3d.IUI3DHandle)(object)iter.next();
				addHandle(handle);
			}
			// The group is attached to RENDER only after all children are added.
			est.add(render, est.RENDER);
		}

		public sealed override void refresh(org.renleza.ui.hid.IToolOptions options)
		{
			// Handles are rebuilt only while active, so a refresh after deactivation only redraws.
			if (active)
			{
				initHandles(options);
			}
			redrawScene();
		}

		internal virtual void removeAll()
		{
			if (render != 0)
			{
				est.remove(render, est.RENDER);
				est.dispose(render, true);
				// Resetting to zero makes a second call a no-op.
				render = 0;
			}
		}

		/// <summary>
		/// Adds an additional handle, which must be a type or IHandle or IUI3DHandle.
		/// </summary>
		protected internal virtual void addHandle(org.renleza.lib3d2.ui3d.IUI3DHandle handle)
		{
			renderNode = handle.createRenderNodeHandle();
			if (renderNode != 0)
				est.addChild(render, renderNode);
		}

		/// <summary>
		/// The base tool changes nothing and reports false; execute still refreshes and redraws.
		/// </summary>
		public virtual bool executeInternal(org.renleza.ui.hid.IToolOptions options, float[] args)
		{
			return false;
		}

		public MultiHandleTool(Editor3DState est, org.renleza.lib3d2.ui3d.IHandleCreator handleCreator) : base(est)
		{
			started = false;
			handles = new java.util.ArrayList();
			this.handleCreator = handleCreator;
		}

		/// <summary>
		/// Returns true when a handle ends up selected. When the pointer moves from one handle to
		/// another, the old one is deselected and the new one is marked selected.
		/// </summary>
		public override bool move(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			refreshPushPullHandle();
			org.renleza.lib3d2.ui3d.IUI3DHandle nearest = pickHandle(cx, cy);
			if (nearest == null)
			{
				if (currentHandle != null)
				{
					currentHandle.setSelected(false, options);
					redrawScene();
				}
				currentHandle = null;
			}
			else
			{
				// The handle cursor is set on every move over a handle, even when the selection
				// stays the same.
				est.setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.HANDLE);
				if (currentHandle != null)
				{
					if (nearest != currentHandle)
					{
						currentHandle.setSelected(false, options);
						currentHandle = nearest;
						currentHandle.setSelected(true, options);
					}
					else
					{
						currentHandle.setSelected(true, options);
					}
					redrawScene();
				}
				else
				{
					currentHandle = nearest;
					currentHandle.setSelected(true, options);
					redrawScene();
				}
			}
			if (currentHandle != null)
				return true;
			else
				return false;
		}

		public override bool begin(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			// The started flag is set even when no handle is under the pointer and false is
			// returned.
			started = true;
			if (currentHandle == null)
			{
				return false;
			}
			else
			{
				currentHandle.begin(cx, cy, options);
				return true;
			}
		}

		public override void drag(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			if (currentHandle == null)
				return;
			currentHandle.drag(cx, cy, options);
			refreshPushPullHandle();
			redrawScene();
		}

		public override void end(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			started = false;
			if (currentHandle == null)
				return;
			currentHandle.end(cx, cy, options);
			redrawScene();
		}

		public override void cancel(org.renleza.ui.hid.IToolOptions options)
		{
			// Only the flag is reset; the selected handle is not told about the cancel.
			started = false;
		}

		public virtual bool isHandleSelected()
		{
			return currentHandle != null;
		}

		public virtual bool hasStarted()
		{
			return started;
		}

		public override void activate(org.renleza.ui.hid.IToolOptions options)
		{
			active = true;
			// Because active is already true, the refresh that follows rebuilds the handles a
			// second time.
			initHandles(options);
			refresh(options);
			redrawScene();
		}

		public override void deactivate(org.renleza.ui.hid.IToolOptions options)
		{
			removeAll();
			// Clearing active before the refresh keeps it from recreating the nodes just removed.
			active = false;
			refresh(options);
		}

		public override bool execute(org.renleza.ui.hid.IToolOptions options, bool relative, bool angle, float[] args)
		{
			// The relative and angle flags are not passed on; only options and args reach
			// executeInternal.
			bool ret = executeInternal(options, args);
			refresh(options);
			redrawScene();
			return ret;
		}

		protected internal virtual org.renleza.lib3d2.ui3d.IHandleCreator getHandleCreator()
		{
			return handleCreator;
		}
	}

}
