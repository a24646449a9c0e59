/*
 * Push-pull tool whose handle, handle-enabled flag and change guard are static fields shared by
 * all instances, and which tracks hover through IHoverManager's static hovered, previous and
 * prevent components. Move and non-handle Drag call HandleTimer. While a handle is selected and
 * the tool hasn't started, a background timer waits, then on the tool thread switches the handle
 * off, locks the flag and records the hovered component. Hovering a different component or edge
 * unlocks it again. A handle Drag projects the cursor onto the current axis and extrudes by that
 * value, and Cancel drops the handle and clears hover.
 */
extern alias comlib;

using System;
using System.Runtime.InteropServices;
using System.Threading;
using com.esri.lib3d.buffers;
using com.esri.math;

namespace com.esri.tool
{
    internal class ShapeExtrudeUITool : MultiHandleUITool, IHoverManager
    {
        internal static PushPullHandle extrudeHandle;
        internal static bool handleEnabled = true;
        /// <summary>
        /// While true, the HandleEnabled setter ignores every assignment; the timer callback sets
        /// it and HandleTimer clears it once hover moves to another component.
        /// </summary>
        internal static bool preventEnabledChanges = false;
        private bool allowVertices;
        internal EventThreadFunction currentTimer;
        protected internal Vector3Df handlePosition;
        private bool allowEdges = true;

        internal ShapeExtrudeUITool(Editor3DState est, PushPullHandleCreator handleCreator) : base(est, handleCreator)
        {
        }

        /// <summary>
        /// The value is stored only when it differs from the current one and preventEnabledChanges
        /// is false.
        /// </summary>
        internal virtual bool HandleEnabled
        {
            set
            {
                if (handleEnabled != value && !preventEnabledChanges)
                {
                    handleEnabled = value;
                }
            }
        }

        internal override bool Move(C3DCursor cursor)
        {
            bool res = base.Move(cursor);
            HandleTimer();
            return res;
        }

        internal override bool Drag(C3DCursor cursor)
        {
            PushPullHandle handle = currentHandle as PushPullHandle;
            if (handle != null)
            {

                // Once the handle's drag has ended, the call reports false and nothing is
                // extruded.
                if (handle.dragEnded)
                {
                    return false;
                }
                // 256 is M_IGNORE_3D (1 << 8), ORed into the cursor's modifiers before the axis is
                // picked.
                cursor = est.NewCursorModifiers(false, cursor, cursor.modifiers | 256);
                handle.snapped = false;
                float val = handle.PickAxis(cursor);
                est.RemoveChild(handle.handleUiRoot, handle.snapLine);
                // With a 3D cursor, the picked value is replaced by the projection of (snap or
                // cursor point minus drag start) onto the axis direction; e.g. axis (0,0,1) and
                // offset (2,1,3) give 3. tmpVecsDrag[4] serves as the output vector of the
                // subtraction.
                if (cursor.Use3DPosition && handle.currentAxis != null)
                {
                    Vector3Df dir = cursor.SnapOrCursor3D.Sub(handle.positionStart, PushPullHandle.tmpVecsDrag[4]);
                    val = handle.currentAxis.direction.Dot(dir);
                }
                handle.Extrude(cursor, handle.currentAxis, val, true);

                // Recorded after the extrusion, so prevAxis holds this step's axis when the next
                // Drag call runs.
                handle.prevAxis = handle.currentAxis;
                handle.InitEdgeHighlightLines();
                RefreshPushPullHandle();
            }
            else
            {
                base.Drag(cursor);
                HandleTimer();
            }
            return true;
        }

        internal override bool End(C3DCursor cursor)
        {
            if (extrudeHandle != null)
            {
                SetHoveredComponent(cursor, extrudeHandle.CurrentComponent);
            }
            return base.End(cursor);
        }

        /// <summary>
        /// Runs after every Move and after every Drag that isn't on a push-pull handle.
        /// </summary>
        private void HandleTimer()
        {
            if (!IsHandleSelected)
            {
                // we need to wait a certain time before we turn off the handle
                IHoverManager.preventComponent = IHoverManager.GetCurrentComponent(IHoverManager.preventComponent);
                // When hover has left the remembered component the lock is released, unless both
                // are edges with matching indices, so moving along one edge keeps the handle off.
                if (IHoverManager.hoveredComponent != IHoverManager.preventComponent)
                {

                    // if we hover over an edge, we want to test the whole edge, as we only need to test one vertex of its two possible parts for containment
                    bool sameEdge = IHoverManager.hoveredComponent is C3DBufferGeometry.Edge hoveredEdge
                        && IHoverManager.preventComponent is C3DBufferGeometry.Edge preventEdge
                        && hoveredEdge.CompareIndices(preventEdge);

                    if (!sameEdge)
                    {
                        preventEnabledChanges = false;
                        IHoverManager.preventComponent = null;
                    }
                }
            }
            // A running timer is cancelled as soon as the tool starts or the handle is no longer
            // selected. Otherwise at most one timer exists, started only for a selected, idle
            // handle with something hovered.
            if (currentTimer != null)
            {
                if (HasStarted || !IsHandleSelected)
                {
                    currentTimer.Cancel();
                    currentTimer = null;
                }
            }
            else if (IsHandleSelected && !HasStarted && IHoverManager.hoveredComponent != null)
            {
                currentTimer = new EventThreadFunction(this);
                // The returned task is discarded; the timer is stopped through its canceled flag,
                // not through the task.
                _ = System.Threading.Tasks.Task.Run(currentTimer.Run);
            }
        }

        /// <summary>
        /// Background delay run on the thread pool: the do-while waits at least once and exits once
        /// cancelled or when PreventHandleDeactivation turns false, then queues the switch-off onto
        /// the tool thread.
        /// </summary>
        internal sealed class EventThreadFunction
        {
            private readonly ShapeExtrudeUITool tool;
            internal bool canceled;

            internal EventThreadFunction(ShapeExtrudeUITool tool)
            {
                this.tool = tool;
            }

            internal void Run()
            {
                do
                {
                    try
                    {
                        // 250 * 10 = 2500 ms per wait. If PreventHandleDeactivation stays true,
                        // the wait repeats until the timer is cancelled.
                        Thread.Sleep(250 * 10);
                    }
                    catch (Exception)
                    {
                    }
                } while (!Volatile.Read(ref canceled) && tool.est.ToolSupport.PreventHandleDeactivation);
                // State is rechecked on the tool thread, because cancellation, a tool start or
                // deselection can happen between the wait and this callback. Only then is the
                // handle disabled, the guard set and the hovered component recorded as
                // preventComponent.
                tool.est.vps.RunOnToolThread(() =>
                {
                    if (canceled || tool.HasStarted || !tool.IsHandleSelected)
                    {
                        return;
                    }
                    handleEnabled = false;
                    preventEnabledChanges = true;
                    IHoverManager.preventComponent = IHoverManager.hoveredComponent;
                    tool.Refresh();
                });
            }

            /// <summary>
            /// Only sets the flag: a sleeping Run leaves its loop after the current wait, and the
            /// queued tool-thread check reads it too. Returns true in every case.
            /// </summary>
            internal bool Cancel()
            {
                canceled = true;
                return true;
            }
        }

        /// <summary>
        /// Does nothing for the same component. The old component becomes previousHoveredComponent,
        /// which the generalized handle creator uses when snapping is off. Clearing hover also
        /// clears the handle's current component.
        /// </summary>
        internal virtual void SetHoveredComponent(C3DCursor cursor, C3DBufferGeometry.Component c)
        {
            if (c != IHoverManager.hoveredComponent)
            {
                IHoverManager.previousHoveredComponent = IHoverManager.hoveredComponent;
                IHoverManager.hoveredComponent = c;
                SetHoverObj(IHoverManager.hoveredComponent);
                if (c == null && extrudeHandle != null)
                {
                    extrudeHandle.ClearCurrentComponent();
                }
            }
        }

        private void SetHoverObj(C3DBufferGeometry.Component c)
        {
            est.SetHoverObject(c, true);
            Refresh();
        }

        /// <summary>
        /// The handle is cancelled and dropped before hover is cleared; because extrudeHandle is
        /// null by then, SetHoveredComponent only resets the hover.
        /// </summary>
        internal override void Cancel(C3DCursor cursor)
        {
            base.Cancel(cursor);
            extrudeHandle?.Cancel();
            extrudeHandle = null;
            currentHandle = null;
            SetHoveredComponent(cursor, null);
        }

        internal override void Deactivate(C3DCursor cursor)
        {
            base.Deactivate(cursor);
            // Hover is kept when the newly active tool implements IPreserveHover.
            if (!(est.ActiveTool is comlib::com.esri.tool.IPreserveHover))
            {
                SetHoverObj(null);
            }
        }

        /// <summary>
        /// A single numeric argument sets the handle's extrusion distance directly. Without a 3D
        /// position, the handle is also ended with a fresh cursor that keeps only the tool-phase
        /// bits (M_TOOL_MASK) of the modifiers. Any other argument count, or no selected handle,
        /// returns false.
        /// </summary>
        internal override bool ExecuteInternal(C3DCursor cursor, float[] args)
        {
            if (IsHandleSelected && extrudeHandle != null && args.Length == 1)
            {
                extrudeHandle.ForceDistance(cursor, args[0]);
                if (!cursor.Use3DPosition)
                {
                    extrudeHandle.End(est.NewCursor(cursor.modifiers & ToolConst.M_TOOL_MASK, 0u));
                }
                return true;
            }
            return false;
        }

        internal virtual bool EnableVertexPushPull
        {
            get => allowVertices;
            set => allowVertices = value;
        }

        internal virtual bool EnableEdgePushPull
        {
            get => allowEdges;
            set => allowEdges = value;
        }

        internal virtual Vector3Df HandlePosition
        {
            get => handlePosition;
            set => handlePosition = value;
        }

        public bool AllowEdges
        {
            get { return allowEdges; }
        }

        public bool AllowVertices
        {
            get { return allowVertices; }
        }

        /// <summary>
        /// Steps to the neighbouring axis with wrap-around: with three axes, forward from index 2
        /// gives 0 and backward from 0 gives 2. Nothing happens when the current axis isn't found
        /// in the list.
        /// </summary>
        internal virtual void CyclePushPullHandles(C3DCursor cursor, bool forward)
        {
            PushPullHandle pph = currentHandle as PushPullHandle;
            if (pph != null)
            {
                int ind = GetCurrentAxisIndex(pph);
                if (ind >= 0)
                {
                    if (forward)
                    {
                        ind++;
                        if (ind >= pph.axes.Count)
                        {
                            ind = 0;
                        }
                    }
                    else
                    {
                        ind--;
                        if (ind < 0)
                        {
                            ind = pph.axes.Count - 1;
                        }
                    }
                    pph.SelectAxis(cursor, ind);
                }
            }
        }

        private static int GetCurrentAxisIndex(PushPullHandle pph)
        {
            for (int i = 0; i < pph.axes.Count; i++)
            {
                if (pph.currentAxis == pph.axes[i])
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Explicit interface implementation that routes IHoverManager calls to the virtual method,
        /// so subclass overrides apply.
        /// </summary>
        void IHoverManager.SetHoveredComponent(C3DCursor cursor, C3DBufferGeometry.Component c)
        {
            SetHoveredComponent(cursor, c);
        }
    }
}
