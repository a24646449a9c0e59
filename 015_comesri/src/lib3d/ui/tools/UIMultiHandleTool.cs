/*
 * Runs an editing tool built from several 3D handles. handleCreator fills the handle list, and
 * each handle's render node goes under one node attached to the RENDER layer. Move selects the
 * handle nearest the cursor, and Begin, Drag and End are passed on to that handle. Activate builds
 * the handles, Refresh rebuilds them while active, and Deactivate disposes the node. Changes end
 * with redrawScene, which re-renders renderable handles before redrawing the scene.
 */
using System.Collections.Generic;

namespace com.esri.lib3d.ui.tools
{
	using Editor3DState = com.esri.tool.impl.Editor3DState;
	using IUI3DHandle = com.esri.lib3d.ui3d.IUI3DHandle;
	using IHandleCreator = com.esri.lib3d.ui3d.IHandleCreator;
	using IRenderableHandle = com.esri.lib3d.ui3d.IRenderableHandle;
	using PushPullHandle = com.esri.shape.mouse.PushPullHandle;
	using ToolCursor = com.esri.tool.ToolCursor;
	using ToolOptions = com.esri.tool.ToolOptions;

	using Vector3Df = com.esri.math.Vector3Df;

	internal class UIMultiHandleTool : AbstractUITool
	{
		    /// <summary>
		    /// The handle under the pointer: it is the selected one and receives Begin, Drag and
		    /// End, and null means no handle is picked.
		    /// </summary>
		    internal IUI3DHandle currentHandle = null;

		    private bool started = false;
		protected internal IHandleCreator handleCreator;

		    private readonly IList<IUI3DHandle> handles = new List<IUI3DHandle>();

		    /// <summary>
		    /// Id of the node holding all handle nodes; 0 means none exists, which removeAll relies
		    /// on to skip disposal.
		    /// </summary>
		    private int render = 0;

		    private bool active = false;

		    /// <summary>
		    /// Render node of the last handle passed to addHandle, even when that is 0;
		    /// refreshPushPullHandle reads its first child.
		    /// </summary>
		    private int renderNode = 0;

		    internal UIMultiHandleTool(Editor3DState est, IHandleCreator handleCreator) : base(est)
		    {
			    this.handleCreator = handleCreator;
		    }

		    internal override bool Move(int cx, int cy, ToolOptions options)
		    {
			    refreshPushPullHandle();
			    IUI3DHandle pickedHandle = pickHandle(cx, cy);

			    // A miss deselects the old handle and returns false, while a hit sets the handle
			    // cursor and returns true.
			    if (pickedHandle == null)
			    {
				    if (!ReferenceEquals(currentHandle, null))
				    {
					    currentHandle.setSelected(false, options);
					    redrawScene();
				    }


				    currentHandle = null;
				    return false;
			    }


			    est.setCursor(ToolCursor.HANDLE);

			    if (!ReferenceEquals(currentHandle, null))
			    {
				    // When the pick moves to another handle, the old one is deselected and the new
				    // one is selected in its place.
				    if (pickedHandle != currentHandle)
				    {
					    currentHandle.setSelected(false, options);
					    currentHandle = pickedHandle;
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
				    currentHandle = pickedHandle;
				    currentHandle.setSelected(true, options);
				    redrawScene();
			    }

			    return true;
		    }

		    private void redrawScene()
		    {
			    foreach (IUI3DHandle h in handles)
			    {
				    if (h is IRenderableHandle)
				    {
					    ((IRenderableHandle)h).Render();
				    }
			    }
			    est.RedrawScene();
		    }

		    internal override bool Begin(int cx, int cy, ToolOptions options)
		    {
			    // started is set before the null check, so it is true after Begin even when no
			    // handle is picked.
			    started = true;

			    if (ReferenceEquals(currentHandle, null))
			    {
				    return false;
			    }

			    currentHandle.Begin(cx, cy, options);

			    return true;
		    }


		    /// <summary>
		    /// Each handle gets the best distance so far and wins only with a strictly smaller one,
		    /// so ties keep the earlier handle. The result is null when no handle reports less than
		    /// float.MaxValue.
		    /// </summary>
		    private IUI3DHandle pickHandle(int x, int y)
		    {
			    IUI3DHandle pickedHandle = null;
			    float minDistance = float.MaxValue;

			    foreach (IUI3DHandle h in handles)
			    {
				    float intersects = h.Intersects(x, y, minDistance);

				    if (intersects < minDistance)
				    {
					    minDistance = intersects;
					    pickedHandle = h;
				    }
			    }

			    return pickedHandle;
		    }


		    internal override bool Drag(int cx, int cy, ToolOptions options)
		    {
			    if (ReferenceEquals(currentHandle, null))
			    {
				    return false;
			    }

			    currentHandle.Drag(cx, cy, options);
			    refreshPushPullHandle();
			    redrawScene();

			    return true;
		    }

		    internal virtual void refreshPushPullHandle()
		    {
			    if (renderNode != 0)
			    {
				    // The handle at children[0] is moved to each PushPullHandle's position, using
				    // the current handle size.
				    int[] children = est.getChildren(renderNode);
				    if (children.Length != 0)
				    {
					    foreach (IUI3DHandle h in handles)
					    {
						    if (h is PushPullHandle)
						    {
							    Vector3Df pos = ((PushPullHandle)h).getPosition();
							    est.SetHandle(children[0], pos.c[0], pos.c[1], pos.c[2], est.getHandleSize());
						    }
					    }
				    }
			    }
		    }

		    internal override bool End(int cx, int cy, ToolOptions options)
		    {
			    started = false;

			    if (ReferenceEquals(currentHandle, null))
			    {
				    return false;
			    }

			    currentHandle.End(cx, cy, options);
			    redrawScene();

			    return true;
		    }

		    internal override void cancel(ToolOptions options)
		    {
			    started = false;
		    }

		    internal virtual bool isHandleSelected()
		    {
			    return !ReferenceEquals(currentHandle, null);
		    }

		    internal virtual bool hasStarted()
		    {
			    return started;
		    }

		    internal override void Activate(ToolOptions options)
		    {
			    active = true;

			    initHandles(options);

			    Refresh(options);
			    redrawScene();
		    }

		    internal override void Deactivate(ToolOptions options)
		    {
			    // removeAll runs before active is cleared, and the following Refresh then only
			    // redraws because active is false.
			    removeAll();
			    active = false;

			    Refresh(options);
		    }

		internal sealed override void Refresh(ToolOptions options)
		{
			if (active)
			{
				initHandles(options);
			}

				redrawScene();
		}

		internal virtual void initHandles(ToolOptions options)
		{
			// The previous node is disposed before a new one is created, and the handle list is
			// emptied before the creator refills it.
			removeAll();

			render = est.createNode();
			handles.Clear();

			// Only a ShapeExtrudeToolGeneralized supplies a handle position; other tools pass null
			// to the creator.
			if (this is com.esri.shape.mouse.ShapeExtrudeToolGeneralized)
			{
				handleCreator.create(((com.esri.shape.mouse.ShapeExtrudeToolGeneralized) this).getHandlePosition(), handles, options);
			}
			else
			{
				handleCreator.create(null, handles, options);
			}

			foreach (IUI3DHandle h in handles)
			{
				addHandle(h);
			}

			est.Add(render, est.RENDER);
		}

		    internal virtual void removeAll()
		    {
			    if (render != 0)
			    {
				    est.Remove(render, est.RENDER);
				    est.dispose(render, true);
				    render = 0;
			    }
		    }

		    internal virtual void addHandle(IUI3DHandle handle)
		    {
			    renderNode = handle.CreateRenderNodeHandle();

			    if (renderNode != 0)
			    {
				    est.addChild(render, renderNode);
			    }
		    }

		    internal virtual bool executeInternal(ToolOptions options, float[] args)
		    {
			    return false;
		    }

		    internal override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
		    {
			    // executeInternal returns false unless overridden, and the handles are rebuilt
			    // afterwards whether or not it succeeded.
			    bool success = executeInternal(options, args);

			    Refresh(options);
			    redrawScene();

			    return success;
		    }

		    internal virtual IHandleCreator getHandleCreator()
		    {
			    return handleCreator;
		    }
	}

}
