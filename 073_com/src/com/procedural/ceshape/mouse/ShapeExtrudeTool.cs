/*
 * Lets the user hover a face, edge or vertex of a buffer geometry and drag a push-pull handle to
 * extrude it, keeping hover and handle state in static fields that every instance shares. Mouse
 * moves and non-handle drags go through handleTimer, which starts a daemon thread. That thread
 * waits 2.5 seconds and then, on the event thread, disables the handle and pins preventComponent,
 * but only if a handle is still selected and no drag has started. Hovering a different component
 * later releases that lock. Dragging a PushPullHandle extrudes along its current axis, end
 * re-hovers the handle's resulting component, and cancel discards the handle.
 */
using System;
using System.Runtime.CompilerServices;
using com.esri.tool;
using com.esri.tool.@internal;
using com.procedural.ceshape.mouse;
using com.procedural.ceui.tools;
using IKVM.Attributes;
using IKVM.Runtime;
using java.lang;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;
using org.renleza.lib3d2.ui.tools;
using org.renleza.math;
using org.renleza.ui.hid;
using Runnable = java.lang.Runnable;

namespace com.procedural.ceshape.mouse
{
	[Modifiers(Modifiers.Super, true)]
	internal class ShapeExtrudeTool : MultiHandleTool
	{
		/// <summary>
		/// Shared by all tool instances: a handle creator assigns it, and cancel sets it back to
		/// null.
		/// </summary>
		public static PushPullHandle extrudeHandle;

		/// <summary>
		/// While true, setHandleEnabled ignores every request; the timer sets it and handleTimer
		/// clears it once hover leaves preventComponent.
		/// </summary>
		internal static bool preventEnabledChanges;

		/// <summary>
		/// Component that was hovered when the timer fired; handleTimer compares the current hover
		/// against it.
		/// </summary>
		internal static C3DBufferGeometry.Component preventComponent;

		internal static C3DBufferGeometry.Component hoveredComponent;

		/// <summary>
		/// Hover value before the latest change; the generalized handle creator passes it on only
		/// under the alternative option.
		/// </summary>
		internal static C3DBufferGeometry.Component previousHoveredComponent;

		private bool allowVertices;

		private bool allowEdges;

		/// <summary>
		/// Pending delayed-disable timer; it is non-null only between its start and its
		/// cancellation in handleTimer.
		/// </summary>
		internal ShapeExtrudeTool.EventThreadFunction currentTimer;

		protected internal Vector3Df handlePosition;

		[LineNumberTable(251)]
		public virtual Vector3Df getHandlePosition()
		{
			return handlePosition;
		}

		[LineNumberTable(new byte[]
		{
			159, 122, 98, 113, 141, 105, 130, 104, 107, 120, 
			113, 114, 117, 147, 112, 109, 103, 103, 108, 99, 
			106, 137
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void drag(int cx, int cy, IToolOptions options)
		{
			if (this.currentHandle is PushPullHandle)
			{
				PushPullHandle pushPullHandle = (PushPullHandle)this.currentHandle;
				// After the handle reports that its drag has ended, later drag events do nothing.
				if (pushPullHandle.dragEnded)
				{
					return;
				}
				pushPullHandle.snapped = false;
				// pickAxis gives a screen-based distance. In 3D with an axis, that distance is
				// replaced by the projection of (cursor point minus positionStart) onto the axis
				// direction, e.g. dir (0,0,1), start (0,0,2), cursor (1,0,5) gives d = 3.
				float d = pushPullHandle.pickAxis(options, cx, cy);
				// The snap line is detached on each drag step, before the extrusion is recomputed.
				est.removeChild(pushPullHandle.handleUiRoot, pushPullHandle.snapLine);
				if (options.is3D() && pushPullHandle.currentAxis != null)
				{
					Vector3Df.uk();
					Vector3Df vector3Df = new Vector3Df(options.xyz());
					Vector3Df p = vector3Df.sub(pushPullHandle.positionStart, PushPullHandle.tmpVecsDrag[4]);
					d = pushPullHandle.currentAxis.dir.dot(p);
				}
				pushPullHandle.extrude(options, pushPullHandle.currentAxis, d, true);
				// Records the axis used for this step.
				pushPullHandle.prevAxis = pushPullHandle.currentAxis;
				pushPullHandle.initEdgeHighlightLines();
				this.refreshPushPullHandle();
				est.redrawScene();
			}
			else
			{
				// Any other handle is dragged by the base class, then the delayed-disable timer is
				// re-evaluated.
				base.drag(cx, cy, options);
				this.handleTimer();
			}
		}

		[LineNumberTable(new byte[]
		{
			159,
			81,
			162,
			104
		})]
		public virtual void setHandlePosition(Vector3Df handlePosition)
		{
			this.handlePosition = handlePosition;
		}

		[LineNumberTable(new byte[]
		{
			159,
			126,
			161,
			67,
			112,
			135
		})]
		public virtual void setHandleEnabled(bool b)
		{
			int num = b ? 1 : 0;
			// Acts only on a real change, and is dropped while preventEnabledChanges is set;
			// handleEnabled is static, so the change reaches all instances.
			if ((ShapeExtrudeTool.handleEnabled ? 1 : 0) != num)
			{
				if (!ShapeExtrudeTool.preventEnabledChanges)
				{
					ShapeExtrudeTool.handleEnabled = (num != 0);
				}
			}
		}

		[LineNumberTable(new byte[]
		{
			159, 102, 66, 110, 120, 118, 117, 118, 117, 127, 
			0, 139
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setHoveredObject(Snapper snapper, IToolOptions options)
		{
			// Priority is face, then edge (if allowEdges), then vertex (if allowVertices); faces
			// are always accepted.
			if (snapper.getSnapFace() is C3DBufferGeometry.Face)
			{
				this.setHoveredComponent((C3DBufferGeometry.Face)snapper.getSnapFace(), options);
				return;
			}
			if (this.allowEdges && snapper.getSnapEdge() is C3DBufferGeometry.Edge)
			{
				this.setHoveredComponent((C3DBufferGeometry.Edge)snapper.getSnapEdge(), options);
				return;
			}
			if (this.allowVertices && snapper.getSnapVertex() is C3DBufferGeometry.Vertex)
			{
				this.setHoveredComponent((C3DBufferGeometry.Vertex)snapper.getSnapVertex(), options);
				return;
			}
			// If nothing matched and the snap object is a line, the current hover is kept;
			// otherwise hover is cleared.
			if (!est.isLine(est.toHandle(snapper.getSnapObject())))
			{
				this.setHoveredComponent(null, options);
			}
		}

		[LineNumberTable(new byte[]
		{
			159,
			124,
			130,
			107,
			103
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool move(int cx, int cy, IToolOptions options)
		{
			// The base move runs first, so handleTimer sees the updated hover and selection.
			int result = base.move(cx, cy, options) ? 1 : 0;
			this.handleTimer();
			return result != 0;
		}

		[LineNumberTable(new byte[]
		{
			159, 95, 66, 104, 104, 107, 103, 104, 107
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void cancel(IToolOptions options)
		{
			base.cancel(options);
			if (ShapeExtrudeTool.extrudeHandle != null)
			{
				// The handle is cancelled before the static reference is dropped; because
				// extrudeHandle is then null, the setHoveredComponent call below cannot call
				// clearCurrentComponent on it.
				ShapeExtrudeTool.extrudeHandle.cancel();
			}
			ShapeExtrudeTool.extrudeHandle = null;
			this.currentHandle = null;
			this.setHoveredComponent(null, options);
		}

		[LineNumberTable(new byte[]
		{
			159,
			115,
			66,
			104,
			114,
			108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void end(int cx, int cy, IToolOptions options)
		{
			// The component the handle ended on is hovered before base.end, so the hover follows
			// the geometry after the extrusion.
			if (ShapeExtrudeTool.extrudeHandle != null)
			{
				this.setHoveredComponent(ShapeExtrudeTool.extrudeHandle.getCurrentComponent(), options);
			}
			base.end(cx, cy, options);
		}

		[LineNumberTable(new byte[]
		{
			159, 93, 130, 104, 115, 107
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void deactivate(IToolOptions options)
		{
			base.deactivate(options);
			// Hover is kept only when the newly active tool implements IPreserveHover.
			if (!(est.getActiveTool() is IPreserveHover))
			{
				this.setHoverObj(null, options);
			}
		}

		[LineNumberTable(new byte[]
		{
			159,
			79,
			161,
			68,
			113,
			109,
			104,
			101,
			100,
			101,
			111,
			133,
			101,
			101,
			143,
			173
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void cyclePushPullHandles(IToolOptions options, int cx, int cy, bool forward)
		{
			int num = forward ? 1 : 0;
			if (this.currentHandle is PushPullHandle)
			{
				PushPullHandle pph = (PushPullHandle)this.currentHandle;
				// Indices wrap around: with 3 axes, forward from 2 gives 0 and backward from 0
				// gives 2; if the current axis is not in the list (-1), nothing happens.
				int currentAxisIndex = ShapeExtrudeTool.getCurrentAxisIndex(pph);
				if (currentAxisIndex >= 0)
				{
					if (num != 0)
					{
						currentAxisIndex++;
						if (currentAxisIndex >= pph.axes.size())
						{
							currentAxisIndex = 0;
						}
					}
					else
					{
						currentAxisIndex--;
						if (currentAxisIndex < 0)
						{
							currentAxisIndex = pph.axes.size() - 1;
						}
					}
					pph.selectAxis(options, cx, cy, currentAxisIndex);
				}
			}
		}

		[LineNumberTable(new byte[]
		{
			159,
			89,
			162,
			104,
			108,
			100,
			139
		})]
		public virtual void updateHoveredComponent(IToolOptions options)
		{
			// Looks the hovered component up again in its geometry; if the lookup yields null, the
			// old hover stays.
			if (ShapeExtrudeTool.hoveredComponent != null)
			{
				C3DBufferGeometry.Component currentComponent = ShapeExtrudeTool.getCurrentComponent(ShapeExtrudeTool.hoveredComponent);
				if (currentComponent != null)
				{
					this.setHoveredComponent(currentComponent, options);
				}
			}
		}

		[LineNumberTable(new byte[]
		{
			159,
			85,
			65,
			67,
			104,
			104
		})]
		public virtual bool setEnableVertexPushPull(bool enabled)
		{
			// Returns the previous setting so the caller can restore it.
			int num = enabled ? 1 : 0;
			int result = this.allowVertices ? 1 : 0;
			this.allowVertices = (num != 0);
			return result != 0;
		}

		[LineNumberTable(new byte[]
		{
			159, 106, 98, 105, 120, 105, 120, 38, 137, 105, 
			191, 22, 35, 162
		})]
		public static C3DBufferGeometry.Component getCurrentComponent(C3DBufferGeometry.Component old)
		{
			// Fetches a fresh component from the geometry by index: faces and vertices by
			// getIndex, edges by face index and relative position. Other component types give
			// null.
			try
			{
				if (old is C3DBufferGeometry.Face)
				{
					return old.getGeometry().getFace(old.getIndex());
				}
				if (old is C3DBufferGeometry.Edge)
				{
					return old.getGeometry().getEdge(((C3DBufferGeometry.Edge)old).getFaceIndex(), ((C3DBufferGeometry.Edge)old).getRelativePositionInFace());
				}
				if (!(old is C3DBufferGeometry.Vertex))
				{
					return null;
				}
				C3DBufferGeometry.Vertex vertex = old.getGeometry().getVertex(old.getIndex());
				return vertex;
			}
			catch (System.Exception ex)
			{
				// An out-of-range index means the component no longer exists, so null is returned;
				// every other exception propagates.
				if (ByteCodeHelper.MapException<ArrayIndexOutOfBoundsException>(ex, ByteCodeHelper.MapFlags.None) == null)
				{
					throw;
				}
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 113, 66, 105, 144, 159, 26, 136, 103, 199, 
			105, 113, 109, 138, 120, 141, 114, 104, 169
		})]
		private void handleTimer()
		{
			// With no handle selected, the lock is released once hover moves to a different
			// component. Two edges count as the same component when compareIndices matches,
			// because the lookup above can return a new Edge object.
			if (!this.isHandleSelected())
			{
				ShapeExtrudeTool.preventComponent = ShapeExtrudeTool.getCurrentComponent(ShapeExtrudeTool.preventComponent);
				if (ShapeExtrudeTool.hoveredComponent != ShapeExtrudeTool.preventComponent && (!(ShapeExtrudeTool.hoveredComponent is C3DBufferGeometry.Edge) || !(ShapeExtrudeTool.preventComponent is C3DBufferGeometry.Edge) || !((C3DBufferGeometry.Edge)ShapeExtrudeTool.hoveredComponent).compareIndices((C3DBufferGeometry.Edge)ShapeExtrudeTool.preventComponent)))
				{
					ShapeExtrudeTool.preventEnabledChanges = false;
					ShapeExtrudeTool.preventComponent = null;
				}
			}
			if (this.currentTimer != null)
			{
				// A running timer is cancelled as soon as a drag starts or the handle is
				// deselected.
				if (this.hasStarted() || !this.isHandleSelected())
				{
					this.currentTimer.cancel();
					this.currentTimer = null;
				}
			}
			else if (this.isHandleSelected() && !this.hasStarted() && ShapeExtrudeTool.hoveredComponent != null)
			{
				// Started only when a handle is selected, no drag has begun and something is
				// hovered; as a daemon thread it does not keep the process alive.
				this.currentTimer = new ShapeExtrudeTool.EventThreadFunction(this);
				Thread thread = new Thread(this.currentTimer);
				thread.setDaemon(true);
				thread.start();
			}
		}

		[LineNumberTable(new byte[]
		{
			159,
			99,
			66,
			105,
			107,
			103,
			109,
			107,
			141
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setHoveredComponent(C3DBufferGeometry.Component c, IToolOptions options)
		{
			// Compared by reference, so setting the same component again changes nothing.
			if (c != ShapeExtrudeTool.hoveredComponent)
			{
				ShapeExtrudeTool.previousHoveredComponent = ShapeExtrudeTool.hoveredComponent;
				ShapeExtrudeTool.hoveredComponent = c;
				this.setHoverObj(ShapeExtrudeTool.hoveredComponent, options);
				// When hover is cleared, the handle also forgets its current component.
				if (c == null && ShapeExtrudeTool.extrudeHandle != null)
				{
					ShapeExtrudeTool.extrudeHandle.clearCurrentComponent();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 97, 130, 115, 106
		})]
		private void setHoverObj(C3DBufferGeometry.Component c, IToolOptions options)
		{
			// Sends the component to the editor state as the hover object and then refreshes the
			// tool.
			this.est.setHoverObject(c, 2147483647, -1);
			this.refresh(options);
		}

		[LineNumberTable(new byte[]
		{
			159, 74, 130, 113, 117, 3, 167
		})]
		private static int getCurrentAxisIndex(PushPullHandle pph)
		{
			// Linear search by reference identity; returns -1 if the current axis is not in the
			// list.
			int num = 0;
			while (num < pph.axes.size())
			{
				if (pph.currentAxis == pph.axes.get(num))
				{
					return num;
				}
				num++;
			}
			return -1;
		}

		[LineNumberTable(new byte[]
		{
			159, 137, 66, 235, 73, 232, 160, 84, 232, 159,
			164
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ShapeExtrudeTool(Editor3DState est, PushPullHandleCreator handleCreator) : base(est, handleCreator)
		{
			// Edges are enabled by default; vertices stay disabled until
			// setEnableVertexPushPull(true) is called.
			this.allowEdges = true;
			this.currentTimer = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 91, 98, 117, 111, 105, 110, 131
		})]
		public override bool executeInternal(IToolOptions options, float[] args)
		{
			// Numeric entry with exactly one argument sets the extrusion length; outside 3D the
			// handle is ended at once with -1,-1 coordinates. Returns whether the input was used.
			if (this.isHandleSelected() && ShapeExtrudeTool.extrudeHandle != null && args.Length == 1)
			{
				ShapeExtrudeTool.extrudeHandle.setLength(options, args[0]);
				if (!options.is3D())
				{
					ShapeExtrudeTool.extrudeHandle.end(-1, -1, options);
				}
				return true;
			}
			return false;
		}

		[LineNumberTable(new byte[]
		{
			159, 83, 161, 67, 104, 104
		})]
		public virtual bool setEnableEdgePushPull(bool enabled)
		{
			int num = enabled ? 1 : 0;
			int result = this.allowEdges ? 1 : 0;
			this.allowEdges = (num != 0);
			return result != 0;
		}

		[LineNumberTable(23)]
		static ShapeExtrudeTool()
		{
			// The handle starts out enabled.
			ShapeExtrudeTool.handleEnabled = true;
		}

		internal static bool handleEnabled;

		[InnerClass(null, Modifiers.Public)]
		[Modifiers(Modifiers.Super, true)]
		[Implements(new[]
		{
			"java.lang.Runnable",
			"com.procedural.ceui.tools.IEventThreadFunction"
		})]
		internal class EventThreadFunction : java.lang.Object, Runnable, com.procedural.ceui.tools.IEventThreadFunction
		{
			[LineNumberTable(31)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public EventThreadFunction(ShapeExtrudeTool tool)
			{
				this.tool = tool;
			}

			[LineNumberTable(new byte[]
			{
				159, 133, 130, 126, 100, 242, 71
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual void run()
			{
				try
				{
					// Waits 2500 ms; an exception during the wait is mapped and swallowed, so the
					// callback is still posted.
					Thread.sleep(2500L);
				}
				catch (System.Exception ex)
				{
					ByteCodeHelper.MapException<System.Exception>(ex, ByteCodeHelper.MapFlags.None);
				}
				// Posts itself to the event thread, where onEventThread runs.
				this.tool.est.runOnEventThread(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159, 130, 162, 127, 4, 98, 103, 103, 107, 111
			})]
			public virtual void onEventThread()
			{
				// The conditions are checked again because they may have changed during the wait.
				if (!this.canceled && !this.tool.hasStarted() && this.tool.isHandleSelected())
				{
					ShapeExtrudeTool.handleEnabled = false;
					ShapeExtrudeTool.preventEnabledChanges = true;
					ShapeExtrudeTool.preventComponent = ShapeExtrudeTool.hoveredComponent;
					this.tool.refresh(null);
				}
			}

			[LineNumberTable(new byte[]
			{
				159,
				127,
				66,
				104
			})]
			public virtual bool cancel()
			{
				// Only sets the flag: the thread keeps sleeping, but its callback then does
				// nothing.
				this.canceled = true;
				return true;
			}

			internal bool canceled;

			[Modifiers(Modifiers.Final | Modifiers.Synthetic)]
			internal ShapeExtrudeTool tool;
		}
	}
}
