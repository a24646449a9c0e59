/*
 * Keeps a set of 3D manipulation handles made by an IHandleCreator and sends cursor events to the
 * one under the cursor. Activate and Refresh rebuild the handles through InitHandles, which
 * disposes the old scene node, asks the creator for new handles, attaches their render nodes under
 * a fresh node and adds that node to the scene. Move picks the nearest handle and marks it as
 * selected. Begin, Drag and End then go only to that currentHandle, and each Move, Drag and
 * Execute step repositions the push-pull stub and re-renders.
 */
using System.Collections.Generic;
using com.esri.math;
using com.esri.lib3d.ui3d;


namespace com.esri.tool
{
	/// <summary>
	/// <b>MultiHandleUITool</b>
	/// </summary>
	class MultiHandleUITool : AbstractUITool
	{
		/// <summary>
		/// Set by Move to the picked handle, and null when nothing is under the cursor; Begin, Drag
		/// and End do nothing without it.
		/// </summary>
		internal UI3DAbstractHandle currentHandle = null;
		readonly List<UI3DAbstractHandle> handles = new List<UI3DAbstractHandle>();
		bool started = false;
		protected internal IHandleCreator handleCreator;
		/// <summary>
		/// Scene node that holds every handle render node; 0 when none exists.
		/// </summary>
		int render;
		bool active = false;
		/// <summary>
		/// Holds the value returned for the last handle that AddHandle processed, which is 0 if
		/// that handle made no node.
		/// </summary>
		int renderNode; // parent of handle stub

		internal MultiHandleUITool(Editor3DState est, IHandleCreator handleCreator)
			: base(est)
		{
			this.handleCreator = handleCreator;
		}

		internal override bool Move(C3DCursor cursor)
		{
			RefreshPushPullHandle();
			UI3DAbstractHandle handle = PickHandle(cursor);
			if (handle == null)
			{
				handle = PickHandle(cursor);
			}

			if (handle == null)
			{
				// Leaving all handles deselects the previous one and re-renders once.
				if (currentHandle != null)
				{
					currentHandle.Selected = false;
					Render();
				}
				currentHandle = null;
				return false;
			}
			else
				est.Cursor = ToolCursor.HANDLE;

			if (currentHandle != null)
			{
				// Moving onto another handle deselects the old one and selects the new one in its
				// place.
				if (handle != currentHandle)
				{
					currentHandle.Selected = false;
					currentHandle = handle;
					currentHandle.Selected = true;
				}
				else
				{
					// The same handle is marked as selected again and re-rendered on every move.
					currentHandle.Selected = true;
				}
				Render();
			}
			else
			{
				currentHandle = handle;
				currentHandle.Selected = true;
				Render();
			}

			return true;
		}

		private void Render()
		{
			foreach (UI3DAbstractHandle h in handles)
			{
				IRenderableHandle handle = h as IRenderableHandle;
				if (handle != null)
					handle.Render();
			}
		}

		internal override bool Begin(C3DCursor cursor)

		{
			// Set even when no handle is picked, so HasStarted reports a press and not an active
			// drag.
			started = true;

			if (currentHandle == null)
			{
				return false;
			}

			currentHandle.Begin(cursor);

			return true;
		}

		UI3DAbstractHandle PickHandle(C3DCursor cursor)
		{
			UI3DAbstractHandle pickedHandle = null;
			float dist = float.MaxValue;
			foreach (UI3DAbstractHandle handle in handles)
			{
				// The best distance so far is passed in, and the closest handle wins. A handle
				// that returns a distance that is not below the best never replaces it. Only a
				// value below float.MaxValue is picked, so the result is null if no handle does
				// better than that.
				float d = handle.Intersects(cursor, dist);
				if (d < dist)
				{
					dist = d;
					pickedHandle = handle;
				}
			}
			return pickedHandle;
		}

		internal override bool Drag(C3DCursor cursor)
		{
			if (currentHandle == null)
				return false;

			currentHandle.Drag(cursor);

			// Keeps the stub under renderNode on the push-pull handle's new position after the
			// drag.
			RefreshPushPullHandle();

			Render();

			return true;
		}

		internal virtual void RefreshPushPullHandle()
		{
			// If we have created the handle, set it
			if (renderNode != 0 && est.GetChildren(renderNode).Length > 0)
			{
				foreach (UI3DAbstractHandle handle in handles)
				{
					PushPullHandle pushPullHandle = handle as PushPullHandle;
					if (pushPullHandle != null)
					{
						Vector3Df pos = pushPullHandle.Position;
						est.SetHandle(est.GetChildren(renderNode)[0], pos, est.HANDLE_SIZE);
					}
				}
			}
		}

		internal override bool End(C3DCursor cursor)
		{
			started = false;

			if (currentHandle == null)
				return false;

			currentHandle.End(cursor);

			Render();

			return true;
		}

		internal override void Cancel(C3DCursor cursor)
		{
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
		internal override void Activate(C3DCursor cursor)
		{
			active = true;
			InitHandles(cursor);
			Refresh();
			Render();
		}

		internal override void Deactivate(C3DCursor cursor)
		{
			RemoveAll();
			// The flag is cleared before Refresh, so that call only renders and does not rebuild
			// the handles.
			active = false;

			Refresh();
		}
		internal override sealed void Refresh()
		{
			if (active)
			{
				// Rebuilds the handles from the editor's last known cursor, since no cursor is
				// passed to Refresh.
				InitHandles(est.lastCursor);
			}
			Render();
		}
		internal virtual void InitHandles(C3DCursor cursor)

		{
			// Disposes the old scene node first, so repeated rebuilds do not stack up nodes in the
			// scene.
			RemoveAll();
			render = est.CreateNode();
			handles.Clear();

			if (this is ShapeExtrudeGeneralizedUITool)
			{
				// Only ShapeExtrudeGeneralizedUITool passes a handle position to the creator;
				// every other tool passes null.
				handleCreator.Create(cursor, ((ShapeExtrudeGeneralizedUITool)this).HandlePosition, handles);
			}
			else
			{
				handleCreator.Create(cursor, null, handles);
			}

			foreach (UI3DAbstractHandle handle in handles)
			{
				AddHandle(handle);
			}

			// The node goes into the scene only after all handle nodes are attached.
			est.AddSceneNode(render);
		}

		internal virtual void RemoveAll()
		{
			if (render != 0)
			{
				est.RemoveSceneNode(render);
				est.Dispose(ref render, true);
				// Resetting to 0 makes a second RemoveAll call do nothing.
				render = 0;
			}
		}

		internal virtual void AddHandle(UI3DAbstractHandle handle)
		{
			renderNode = handle.CreateRenderNodeHandle();

			if (renderNode != 0)
				est.AddChild(render, renderNode);
		}

		/// <summary>
		/// Base version does nothing and reports failure; subclasses override it to apply typed
		/// values.
		/// </summary>
		internal virtual bool ExecuteInternal(C3DCursor cursor, float[] args) { return false; }

		internal override bool Execute(C3DCursor cursor, bool relative, bool angle, float[] args)
		{
			bool res = ExecuteInternal(cursor, args);

			// The handles are rebuilt after executing, since the operation may have moved them.
			Refresh();
			Render();

			return res;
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
