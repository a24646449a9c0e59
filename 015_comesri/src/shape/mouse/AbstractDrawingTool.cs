/*
 * Base for interactive drawing tools: it owns a drawing-plane heuristic, a generalized extrude
 * tool and a highlighted projection line, and ties them to the editor state's lifecycle. Activate
 * subscribes to the editor's event grabber, configures the snapper and creates the line, while
 * Deactivate unsubscribes, deactivates the extrude tool and disposes the line, so the two calls
 * must stay paired. Grabbed events can change drawing resolution, clear the length constraint,
 * toggle ad hoc guides or toggle the forced horizontal terrain plane, and ToggleMode replays the
 * toggles as synthetic character events. Subclasses supply ClickNumber and may override the snap
 * filter, resolution handling and UI hooks.
 */
using System;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui;
using com.esri.math;
using Event = com.esri.tool.impl.Event;

namespace com.esri.shape.mouse
{
	using SnapTargets = com.esri.lib3d.snapper.SnapTargets;
	using Style = com.esri.lib3d.ui.Style;
	using StyleUtils = com.esri.lib3d.ui.StyleUtils;
	using AbstractEditTool = com.esri.tool.AbstractEditTool;
	using ToolOptions = com.esri.tool.ToolOptions;
	using Editor3DState = com.esri.tool.impl.Editor3DState;

    internal abstract class AbstractDrawingTool : AbstractEditTool
	{
		/// <summary>
		/// Step in degrees that Est_EventGrabber passes to ChangeDrawingResolution for each
		/// resolution key or type 37 event; the sign is chosen there.
		/// </summary>
		protected internal const int ANGLE_DELTA = 5;
		protected internal const int MIN_ANGLE = 5;
		protected internal const int MAX_ANGLE = 120;
		protected internal const int DEFAULT_ANGLE_RESOLUTION_DEG = 15;
        /// <summary>
        /// Editor handle of the projection line; 0 means no line exists, and every method here
        /// checks for 0 before using it.
        /// </summary>
        protected internal int projectionLine;
		protected internal readonly DrawingPlaneHeuristic drawingPlane;
		protected internal readonly ShapeExtrudeTool extrudeTool;
		protected internal bool moved = false;
		protected internal bool dragged = false;
		protected internal Vector2Df dragMousePos;
		/// <summary>
		/// NaN means no length constraint, which is exactly what HasLengthConstraint tests.
		/// </summary>
		protected internal float lengthConstraint = float.NaN;
		
		internal AbstractDrawingTool(Editor3DState est) : base(est)
		{
			drawingPlane = new DrawingPlaneHeuristic(est);
			extrudeTool = new ShapeExtrudeToolGeneralized(est);

			InitSnapTargets();
		}
        internal abstract int ClickNumber { get; }

        internal virtual void SetupSnapper()
		{
        }

        internal virtual bool SetLengthConstraint(float l, ToolOptions options)
        {
            // float.CompareTo treats NaN as equal to NaN, so clearing an already cleared
            // constraint returns false, as does any other unchanged value, letting callers skip
            // redundant updates.
            if (l.CompareTo(lengthConstraint) == 0) return false;
            lengthConstraint = l;
            return true;
        }

        internal bool HasLengthConstraint
        {
            get { return !float.IsNaN(lengthConstraint);  }
        }

		internal virtual bool IsValidObjectForSnap(IC3DIntersectableObject obj)
		{
			return true;
		}

		internal sealed override void InitSnapTargets()
		{
            // The snap targets send object validity back to IsValidObjectForSnap, so subclasses
            // filter snapping by overriding that method, while IsValidSnap accepts every snap.
            snapTargets = new SnapTargetsAnonymousInnerClass(this);
            snapTargets.SnapTo(SnapTargets.SnapTarget.SHAPE, SnapTargets.SnapTarget.FACES, SnapTargets.SnapTarget.FEATURES, SnapTargets.SnapTarget.CENTER).AllowDisable().AllowAdHocGuides();
        }

        internal sealed class SnapTargetsAnonymousInnerClass : SnapTargets
        {
            private readonly AbstractDrawingTool tool;

            internal SnapTargetsAnonymousInnerClass(AbstractDrawingTool tool) : base()
            {
                this.tool = tool;
            }

            internal override bool IsValidObject(IC3DIntersectableObject obj)
            {
                return tool.IsValidObjectForSnap(obj);
            }

            internal override bool IsValidSnap(IC3DIntersectableObject obj)
            {
                return true;
            }
        }

		internal override void Activate(ToolOptions options)
		{
			extrudeTool.Activate(options);
            est.EventGrabber += Est_EventGrabber;
			SetupSnapper();
			InitUI();
		}
        
		internal override void Deactivate(ToolOptions options)
		{
            // Unsubscribes first, so no grabbed event reaches the tool while its extrude tool and
            // projection line are being torn down.
            est.EventGrabber -= Est_EventGrabber;
			extrudeTool.Deactivate(options);
			DisposeUI();
		}
        
		/// <summary>
		/// Only event types 2 and 37 are handled; within type 2 the key code is checked first, and
		/// the character is looked at only for other key codes.
		/// </summary>
		protected virtual void Est_EventGrabber(object sender, com.esri.tool.impl.Event e)
        {
            // Subclasses opt in to resolution changes; by default those events are ignored here.
            if (!AcceptChangeToDrawingResolution && (e.type == 37 || (e.type == 2 && (e.keyCode == 16777217 || e.keyCode == 16777218))))
            {
                return;
            }
            
			switch (e.type)
			{
				case 2:
					switch (e.keyCode)
					{
						case 16777217:
							ChangeDrawingResolution(-ANGLE_DELTA, false);
                            break;
						case 16777218:
							ChangeDrawingResolution(ANGLE_DELTA, false);
							break;
                        case 27:
                            // Key code 27 clears the constraint by passing NaN with fresh default
                            // options.
                            SetLengthConstraint(float.NaN, new ToolOptions());
                            break;
                       default:
                       		switch(e.character) {
                       			case 'g':
                       				est.Snapper.ToggleAdHocGuide();
					                // SetupSnapper runs again after the toggle so overrides can
					                // reconfigure the snapper for the new guide state, and the
					                // scene is then redrawn to show it.
					                SetupSnapper();
					                est.RedrawScene();
					                break;
                       			case 't':
                       				drawingPlane.ForceHorizontalPlaneForTerrain = !drawingPlane.ForceHorizontalPlaneForTerrain;
                       				break;
                       		}
                            break;
					}
					break;
				case 37:
					// A negative count raises the resolution by ANGLE_DELTA and a zero or positive
					// count lowers it: count -1 passes +5 and count 3 passes -5, and absolute is
					// false so the change is relative.
					ChangeDrawingResolution(e.count < 0 ? ANGLE_DELTA : -ANGLE_DELTA, false);
					break;
			}
		}
        
		internal override void Refresh(ToolOptions options)
		{
			base.Refresh(options);
			extrudeTool.Refresh(options);
		}
        
		internal override void Cancel(ToolOptions options)
		{
			extrudeTool.Cancel(options);
			// Reset runs after the extrude tool is cancelled, and the redraw then takes the hidden
			// projection line off the screen.
			Reset(options);
			est.RedrawScene();
		}

		internal virtual void Reset(ToolOptions options)
		{
            // Reset only removes the line from the RENDER_LINE layer and keeps its handle for
            // reuse; DisposeUI is what frees it.
            if (projectionLine != 0)
            {
                est.Remove(projectionLine, est.RENDER_LINE);
            }
			dragMousePos = null;
		}

		internal virtual void DisposeUI()
		{
			// RemoveAndDispose ignores handle 0, and the field is zeroed afterwards so a later
			// InitUI creates a new line instead of reusing a freed handle.
			RemoveAndDispose(projectionLine);
			projectionLine = 0;
		}

		internal virtual void InitUI()
		{
			if (projectionLine == 0) {
				// Created only when missing, so repeated activation reuses one line.
				projectionLine = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT));
            }
		}
        
		internal virtual void UpdateProjectionLine(DrawingPlaneHeuristic.PositionAndOffset projPos)
		{
            // The line is removed on every call, so it stays hidden when projPos is null or no
            // scene point is found.
            if (projectionLine != 0)
            {
                est.Remove(projectionLine, est.RENDER_LINE);
                if (projPos == null)
                {
                    return;
                }
                var onScene = projPos.positionOnTerrain;
                if (onScene == null)
                {
                    // Without a terrain hit, the snapper position is used only while ClickNumber
                    // is 0 or 1; on later clicks the line stays hidden.
                    onScene = ClickNumber <= 1 ? est.Snapper.SnapPosition : null;
                }
                if (onScene != null)
                {
                    est.SetPoints(projectionLine, new [] {projPos.positionOnPlane, onScene});
                    est.Add(projectionLine, est.RENDER_LINE);
                }
            }
		}
        internal virtual bool AcceptChangeToDrawingResolution
        {
            get
            {
                return false;
            }
        }
		internal virtual void ChangeDrawingResolution(int angle, bool absolute)
		{
		}

		internal void RemoveAndDispose(int l)
		{
            if (l != 0)
            {
                est.Remove(l, est.RENDER_LINE);
                est.Dispose(l, true);
            }
		}
		
        internal static void RemoveAndDispose(IC3DDisposable d)
        {
            if (d != null) d.Dispose();
        }

        /// <summary>
        /// Modes 1, 2 and 3 become the characters 'g', 't' and 'a' sent through Est_EventGrabber,
        /// so overrides of that handler see them too; other modes do nothing.
        /// </summary>
        internal virtual void ToggleMode(int mode, int modifiers)
		{
			switch (mode)
			{
				case 1:
					Est_EventGrabber(est, new Event('g', false));
					break;
				case 2:
					Est_EventGrabber(est, new Event('t', false));
					break;
				case 3:
					Est_EventGrabber(est, new Event('a', false));
					break;
			}
		}
        
		internal virtual bool IsArcMode
		{
			get
			{
				return false;
			}
		}
        
		internal virtual void ToolCursorInfo(int line, ToolState toolState)
		{
			// The line's first point is reported as the origin and the vector from point 0 to
			// point 1 as the direction; the state comes from dragged, MANIPULATING while dragging
			// and CONSTRUCTION otherwise.
			var p = est.GetPoint(line, 0);
			var d = est.GetPoint(line, 1);
			est.ToolCursorInfo(p, d.Sub(p), 1, dragged ? ToolState.MANIPULATING : ToolState.CONSTRUCTION);
		}

		internal bool IsHandleSelected
		{
			get
			{
                return extrudeTool.IsHandleSelected;
			}
		}
	}
    
}
