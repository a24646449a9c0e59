/*
 * Routes begin, move, drag, end and cancel cursor events of a sketch tool to its UI tool, with an
 * option to hand control to a temporary move tool. Before forwarding, the handlers may swap the
 * cursor for a 2D one when the CGA rule tool is enabled and the cursor lacks a valid 3D position,
 * and they add modifier bit 1 << 8 while a face is hovered. A double-click on a vertex or edge
 * starts the move-tool fallback, but only once moveBackoffTimeMs has passed since the last history
 * commit, or when the last operation inserted vertices, which is undone first. EndMoveTool counts
 * end events and restores the sketch state after two.
 */
using System;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.shape;
using com.esri.util;
namespace com.esri.tool
{
	abstract class AbstractSketchTool : AbstractTool, IExtrudeTool, IForceDistance
	{
		/// <summary>
		/// Milliseconds after a history commit during which a double-click will not start the move
		/// tool, unless the last operation is InsertVerticesState.
		/// </summary>
		internal static long moveBackoffTimeMs = 1000;
		/// <summary>
		/// Shared by all instances and 0 until the first one is built; only that first instance
		/// subscribes to history changes, and its handler keeps the shared timestamp current.
		/// </summary>
		private static long lastCommit;

		public abstract float ForceDistance { set; }
		public abstract void CycleHandles(bool forward);

		internal abstract AbstractUITool UITool {get;}

		internal abstract void Reset(C3DCursor cursor, bool keepDrawingPlane);
		internal abstract IC3DIntersectableObject SnapObject(C3DCursor cursor);
		internal abstract SnapTargets SnapTargets(C3DCursor cursor);
		internal abstract int ClickNumber {get;}

		/// <summary>
		/// Number of End calls the move fallback must receive before it is torn down; StartMoveTool
		/// sets it to 2 only when it is not already positive.
		/// </summary>
		private int fallbackEndCountdown = 0;
		/// <summary>
		/// The last edge hit by a double-click; after an InsertVerticesState is undone, it takes
		/// the place of the hit object as the selection.
		/// </summary>
		private IC3DIntersectableObject snapEdge;

		internal AbstractSketchTool(Editor3DState est) : base(est)
		{
			if (lastCommit == 0)
			{
				lastCommit = DateTimeOffset.Now.ToUnixTimeMilliseconds();
				est.history.HistoryChanged += History_HistoryChanged;
			}
		}

		private void History_HistoryChanged(object sender, AbstractShapeOperationState evt, AbstractShapeOperationState.OperationHistoryEvent operation)
		{
			if (operation == AbstractShapeOperationState.OperationHistoryEvent.DONE || operation == AbstractShapeOperationState.OperationHistoryEvent.COMPOSITED)
			{
				lastCommit = DateTimeOffset.Now.ToUnixTimeMilliseconds();
			}
		}
		protected override bool ToolBegin(C3DCursor cursor)
		{
			if (PreventHandleDeactivation(cursor))
			{
				return false;
			}
			UITool?.DidSnapOnMove = false;

			// With a click count above 1, ToolMove runs first so the UI tool sees this position
			// before Begin.
			if (cursor.clickCount > 1)
			{
				ToolMove(cursor);
			}

			// On the first click, the default plane keeps its normal and moves to the snapped
			// height.
			if (cursor.IsValid3D && ClickNumber == 0)
			{
				est.DefaultPlane.Set(est.DefaultPlane.Normal, cursor.SnapOrCursor3D.Y);
			}

			cursor = HandleCGARuleFace(cursor);

			if (ClickNumber == 0 && !IsHandleSelected)
			{
				if (est.CGARuleTool.Enabled)
				{
					// On a first click with no handle selected, a face hit that is a rule
					// candidate while a material exists gets the material and consumes the click.
					// In stereo, the CGA rule tool is also activated and begun if it was already
					// the active tool.
					if (est.Snapper.Snap(est.NewCursorModifiers(false, cursor, cursor.modifiers | 4096), com.esri.lib3d.snapper.SnapTargets.FACES(cursor)))
					{
						C3DBufferGeometry.Face f = AbstractSnapper.SnapFace(est.Snapper.SnapResults);
						if (est.CGARuleTool.IsRuleCandidate(f) && est.material.HasMaterial)
						{
							est.BakeAllPRTMaterials();
							IdentityHashSet<ISelectable> faces = new IdentityHashSet<ISelectable>();
							faces.Add(f);
							est.material.ApplyMaterialToObjects(faces, true);
							if (cursor.IsStereo)
							{
								bool returnToSketch = est.ActiveTool == est.CGARuleTool;
								est.CGARuleTool.Activate();
								if (returnToSketch)
								{
									est.CGARuleTool.Begin(cursor);
								}
							}
							return true;
						}
					}
				}
			}

			cursor = est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? (1 << 8) : 0));

			// While a fallback runs, it receives the begin instead of the UI tool.
			if (fallback != null)
			{
				return fallback.Begin(cursor);
			}

			if (!active)
			{
				return false;
			}

			// The move tool can start only on the first or second click.
			if (fallbackTool is MoveTool && ClickNumber <= 1)
			{
				if (StartMoveTool(cursor))
				{
					return true;
				}
			}
			if (UITool != null)
			{
				return UITool.Begin(cursor);
			}
            return false;
		}

		private bool IsHandleSelected
		{
			get
			{
				return (UITool as AbstractDrawingUITool)?.IsHandleSelected ?? false;
			}
		}
		/// <summary>
		/// With a fallback running, it is cancelled, EndMoveTool decrements the countdown, and
		/// control passes to the next tool; otherwise the UI tool is cancelled.
		/// </summary>
		internal override void ToolCancel(int modifiers)
		{
			if (!active)
			{
			  return;
			}
			C3DCursor cursor = est.NewCursorModifiers(false, est.NewCursor(modifiers), modifiers | (est.HoverObj is C3DBufferGeometry.Face ? (1 << 8) : 0));
			if(fallback != null)
			{
				fallback.ToolCancel(modifiers);
				EndMoveTool(cursor);
				est.HandleNextTool();
			}
			else
			{
				UITool?.Cancel(cursor);
			}
		}
		protected override void ToolEnd(C3DCursor cursor)
		{
			if (PreventHandleDeactivation(cursor))
			{
				return;
			}
			cursor = HandleCGARuleFace(cursor);
			cursor = est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? (1 << 8) : 0));
			// EndMoveTool returns true while the fallback is a MoveTool, and then the UI tool gets
			// no End. HandleNextTool runs on both paths unless the tool is inactive or
			// deactivation is prevented.
			if (!EndMoveTool(cursor))
			{
				if (!active)
				{
					return;
				}

				UITool?.End(cursor);
			}
			est.HandleNextTool();
		}

		internal virtual bool StartMoveTool(C3DCursor cursor)
		{
			if (cursor.IsDoubleClick)
			{
				IC3DIntersectableObject o = SnapObject(cursor);
				if (o is C3DBufferGeometry.Edge)
					snapEdge = o;
				if (o is C3DBufferGeometry.Vertex || o is C3DBufferGeometry.Edge)
				{
					if (fallbackTool is MoveTool)
					{
						if (DateTimeOffset.Now.ToUnixTimeMilliseconds() > lastCommit + moveBackoffTimeMs || est.history.LastOperation is InsertVerticesState)
						{
							if (est.history.LastOperation is InsertVerticesState)
							{
								est.history.Undo(false);
								o = snapEdge;
							}

							// The hit object becomes the only selection, the sketch resets but
							// keeps its drawing plane, and the move tool begins with a click count
							// of 1 and all points snappable.
							est.SetModelSelection(CollectionUtilities.Singleton<ISelectable>(o), SelectionMode.REPLACE);
							Reset(cursor, true);
							fallback = fallbackTool;
							fallback.ToolActivate(cursor);
							fallback.Begin(est.NewCursor2DModifiersClickCount(cursor, cursor.modifiers | (1 << 8), C3DCursor.SNAP_ALL_POINTS, 1));
							if (fallbackEndCountdown <= 0)
							{
								fallbackEndCountdown = 2;
							}
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The countdown drops before each End. Starting from 2, the first end leaves 1 and the
		/// move continues; the second reaches 0, which clears the selection, deactivates the move
		/// tool, sets an undo mark and resets the sketch.
		/// </summary>
		internal virtual bool EndMoveTool(C3DCursor cursor)
		{
			if (fallback is MoveTool)
			{
				cursor = est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? (1 << 8) : 0));
				this.fallbackEndCountdown--;
				fallback.End(cursor);
				if (fallbackEndCountdown == 0)
				{
					est.SetModelSelection(Editor3DState.EMPTY_SELECTION, SelectionMode.REPLACE);
					if (fallbackTool is MoveTool)
						((MoveTool) fallbackTool).ToolDeactivate(cursor);
					fallback = null;
					snapEdge = null;
					est.SetUndoMark();
					Reset(cursor, true);
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Shields when the UI tool asks to, when it snapped during the move, or when any geometry
		/// component is hovered.
		/// </summary>
		internal virtual bool Shield3D(C3DCursor cursor)
		{
			return UITool != null && (UITool.Shield3D(cursor) || UITool.DidSnapOnMove || est.HoverObj is C3DBufferGeometry.Component);
		}

		/// <summary>
		/// Defers to the ToolSupport flag, except when an active fallback is receiving a move or
		/// end cursor, so a running move can always finish.
		/// </summary>
		protected virtual bool PreventHandleDeactivation(C3DCursor cursor)
		{
			return ((fallback == null || !fallback.active || !(cursor.IsMove || cursor.IsEnd)) && est.ToolSupport.PreventHandleDeactivation);
		}
		private C3DCursor HandleCGARuleFace(C3DCursor cursor)
		{
			if (!cursor.IsValid3D && est.DefaultPlane.HasHeight && est.CGARuleTool.Enabled)
			{
				return est.NewCursor2D(false, cursor);
			}
			return cursor;
		}
		protected override void ToolMove(C3DCursor cursor)
		{
			if (PreventHandleDeactivation(cursor))
			{
				return;
			}
			if (fallback != null)
			{
				fallback.Move(cursor);
				return;
			}

			cursor = HandleCGARuleFace(cursor);
			UITool?.DidSnapOnMove = false;
			cursor = est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? (1 << 8) : 0));
			UITool?.Move(cursor);
		}
		protected override void ToolDrag(C3DCursor cursor)
		{
			if (PreventHandleDeactivation(cursor))
			{
				return;
			}
			if (fallback != null)
			{
				fallback.Drag(cursor);
				return;
			}

			cursor = HandleCGARuleFace(cursor);
			UITool?.DidSnapOnMove = false;
			cursor = est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? (1 << 8) : 0));
			UITool?.Drag(cursor);
		}
		/// <summary>
		/// Simulates a finishing click: a begin with click count 2, then an end with click count 0.
		/// Only the 4096 and 32 bits carry over from the cursor; bits 0x70000 are cleared, and
		/// 0x20000 or 0x40000 is set on the respective cursor.
		/// </summary>
		internal virtual void Finish(C3DCursor cursor)
		{
			int flags = (cursor.DoRaySnap ? 4096 : 0) | (cursor.Debug ? 32 : 0);
			cursor = est.NewCursor2DModifiersClickCount(cursor, (flags & ~0x70000) | 0x20000, C3DCursor.SNAP_ALL_POINTS, 2);
			ToolBegin(cursor);
			cursor = est.NewCursorModifiersClickCount(cursor, (flags & ~0x70000) | 0x40000, C3DCursor.SNAP_ALL_POINTS, 0);
			ToolEnd(cursor);
		}
	}
}
