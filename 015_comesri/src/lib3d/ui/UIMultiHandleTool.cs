/*
 * Holds the handles produced by an IHandleCreator and forwards mouse events to whichever one is
 * under the cursor. InitHandles rebuilds the list and a render node whose children are the
 * handles' render nodes; Activate, Refresh and Execute go through it while active, and Deactivate
 * removes the node. Move picks the nearest handle and keeps at most one selected, and Begin, Drag
 * and End are delegated to that currentHandle, so a gesture does nothing unless Move found a
 * handle first. Each redraw first renders the renderable handles.
 */
using System.Collections.Generic;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.shape.mouse;
using com.esri.tool;
using com.esri.tool.impl;

namespace com.esri.lib3d.ui
{
	/// <summary>Base class for UI meta tools, holding a set of {@link IUI3DHandle}'s</summary>
	internal class UIMultiHandleTool : AbstractUITool
	{
		  private readonly IList<IUI3DHandle> handles = new List<IUI3DHandle>();

		  /// <summary>
		  /// Handle found by the last Move; while null, Begin, Drag and End return false.
		  /// </summary>
		  internal IUI3DHandle currentHandle;

		  /// <summary>
		  /// Set by Begin and cleared by End and Cancel, even when no handle is current.
		  /// </summary>
		  private bool started;

		  protected internal IHandleCreator handleCreator;

		  /// <summary>
		  /// Parent render node of all handle nodes; 0 means none exists.
		  /// </summary>
		  private int render;

		  private bool active;

		  /// <summary>
		  /// Render node of the most recently added handle, as AddHandle overwrites it for each
		  /// handle; RefreshPushPullHandle moves its first child.
		  /// </summary>
		  private int renderNode;

		  internal UIMultiHandleTool(Editor3DState est, IHandleCreator handleCreator) : base(est)
		  {
			this.handleCreator = handleCreator;
		  }

		  internal override bool Move(int cx, int cy, ToolOptions options)
		  {
			RefreshPushPullHandle();
			// Push-pull handle graphics are repositioned before picking.
			IUI3DHandle h = PickHandle(cx, cy);
			if (h == null)
			{
			  if (currentHandle != null)
			  {
				currentHandle.SetSelected(false, options);
				RedrawScene();
			  }
			  currentHandle = null;
			  return false;
			}

			est.Cursor = ToolCursor.HANDLE;

			if (currentHandle != null)
			{
			  // Switching handles deselects the old one and selects the new one in its place.
			  if (h != currentHandle)
			  {
				currentHandle.SetSelected(false, options);
				currentHandle = h;
				currentHandle.SetSelected(true, options);
			  }
			  else
			  {
				currentHandle.SetSelected(true, options);
			  }
			  RedrawScene();
			}
			else
			{
			  currentHandle = h;
			  currentHandle.SetSelected(true, options);
			  RedrawScene();
			}
			return true;
		  }

		  private void RedrawScene()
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
			started = true;

			if (currentHandle == null)
			{
			  return false;
			}
			currentHandle.Begin(cx, cy, options);
			return true;
		  }

		  private IUI3DHandle PickHandle(int x, int y)
		  {
			IUI3DHandle h = null;
			// Each handle gets the best distance so far and returns its own; only a strictly
			// smaller value replaces the pick, so ties keep the earlier handle and a result of
			// float.MaxValue is never picked.
			float l = float.MaxValue;
			foreach (IUI3DHandle _h in handles)
			{
			  float _l = _h.Intersects(x, y, l);
			  if (_l < l)
			  {
				l = _l;
				h = _h;
			  }
			}
			return h;
		  }

		  internal override bool Drag(int cx, int cy, ToolOptions options)
		  {
			if (currentHandle == null)
			{
			  return false;
			}

			currentHandle.Drag(cx, cy, options);
			RefreshPushPullHandle();
			RedrawScene();
			return true;
		  }

		  internal virtual void RefreshPushPullHandle()
		  {
			// Skipped until a handle node with at least one child exists; each PushPullHandle then
			// writes its Position into that same child, at the editor's HandleSize.
			if (renderNode != 0 && est.GetChildren(renderNode).Length > 0)
			{
			  foreach (IUI3DHandle handle in handles)
			  {
				if (handle is PushPullHandle)
				{
				  Vector3Df pos = ((PushPullHandle)handle).Position;
				  est.SetHandle(est.GetChildren(renderNode)[0], pos.c[0], pos.c[1], pos.c[2], est.HandleSize);
				}
			  }
			}
		  }

		  internal override bool End(int cx, int cy, ToolOptions options)
		  {
			started = false;

			if (currentHandle == null)
			{
			  return false;
			}

			currentHandle.End(cx, cy, options);
			RedrawScene();
			return true;
		  }

		  internal override void Cancel(ToolOptions options)
		  {
			// Only the started flag is reset; the current handle receives no call.
			started = false;
		  }

		  internal virtual bool IsHandleSelected
		  {
			  get
			  {
				return currentHandle != null;
			  }
		  }

		  internal virtual bool HasStarted
		  {
			  get
			  {
				return started;
			  }
		  }

		  internal override void Activate(ToolOptions options)
		  {
			active = true;
			InitHandles(options);
			// Because active is already true, Refresh runs InitHandles a second time before
			// redrawing.
			Refresh(options);
			RedrawScene();
		  }

		  internal override void Deactivate(ToolOptions options)
		  {
			// RemoveAll comes before clearing active, so the following Refresh only redraws and
			// does not rebuild.
			RemoveAll();
			active = false;
			Refresh(options);
		  }

		  internal sealed override void Refresh(ToolOptions options)
		  {
			if (active)
			{
			  InitHandles(options);
			}
			RedrawScene();
		  }

		  internal virtual void InitHandles(ToolOptions options)
		  {
			// The previous render node is removed and disposed before a new one is created, so a
			// rebuild leaves no old handle graphics in the RENDER layer.
			RemoveAll();

			render = est.CreateNode();
			handles.Clear();

			// Only ShapeExtrudeToolGeneralized supplies a handle position; other tools pass null.
			if (this is ShapeExtrudeToolGeneralized)
			{
			  handleCreator.Create(((ShapeExtrudeToolGeneralized)this).HandlePosition, handles, options);
			}
			else
			{
			  handleCreator.Create(null, handles, options);
			}
			foreach (IUI3DHandle handle in handles)
			{
			  AddHandle(handle);
			}
			est.Add(render, est.RENDER);
		  }

		  internal virtual void RemoveAll()
		  {
			// The handles list and renderNode are left as they are; InitHandles clears the list
			// itself.
			if (render != 0)
			{
			  est.Remove(render, est.RENDER);
			  est.Dispose(render, true);
			  render = 0;
			}
		  }

		  internal virtual void AddHandle(IUI3DHandle handle)
		  {
			renderNode = handle.CreateRenderNodeHandle();
			// A handle returning 0 has no render node and adds nothing.
			if (renderNode != 0)
			{
			  est.AddChild(render, renderNode);
			}
		  }

		  internal virtual bool ExecuteInternal(ToolOptions options, float[] args)
		  {
			return false;
		  }

		  internal override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
		  {
			// Subclasses override ExecuteInternal; afterwards Refresh rebuilds the handles when
			// active and the scene is redrawn.
			bool ret = ExecuteInternal(options, args);
			Refresh(options);
			RedrawScene();
			return ret;
		  }

		  internal virtual IHandleCreator HandleCreator
		  {
			  get
			  {
				return handleCreator;
			  }
		  }
	}
}
