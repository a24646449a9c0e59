/*
 * Implements a draggable direction gizmo: a line from an anchor position with a disk at its tip,
 * or a disk at each end when bidirectional, lying in a plane given by a normal. getRenderNode must
 * run first to create the render nodes. render then attaches or detaches those nodes with
 * visibility and places them at a constant screen size. intersects picks a disk and records the
 * side it hit in currentSide. drag then turns the cursor ray's hit on the plane into a new unit
 * direction.
 */
using System;
using C3DPickRay = org.renleza.lib3d2.C3DPickRay;

namespace org.renleza.lib3d2.ui3d
{
	using Editor3DState = com.esri.tool.@internal.Editor3DState;
	using IToolCallback = org.renleza.lib3d2.ui.tools.IToolCallback;
	using IntersectionUtilities = org.renleza.math.IntersectionUtilities;
	using Vector3Df = org.renleza.math.Vector3Df;
	using IToolOptions = org.renleza.ui.hid.IToolOptions;

	internal class UI3DDirectionHandle : UI3DAbstractHandle, IRenderableHandle, IC3DDisposable
	{

		/// <summary>
		/// Disk radius in viewport pixels, used both for the drawn disk size and as the pick
		/// tolerance in intersects.
		/// </summary>
		private const float HANDLE_RADIUS = 10f;
		/// <summary>
		/// Distance in viewport pixels from position to each disk centre; the line stops at 74,
		/// which is 10 pixels (one radius) shorter, so it ends at the disk edge.
		/// </summary>
		private const float DIRECTION_LENGTH = 84f;

		private Editor3DState est;
		internal Vector3Df position = new Vector3Df();
		internal Vector3Df planeNormal = new Vector3Df();
		internal Vector3Df direction = new Vector3Df();
		internal bool bidirectional;
		/// <summary>
		/// Either 1 or -1: the disk that intersects last hit; drag negates the direction for -1 so
		/// the grabbed disk follows the cursor.
		/// </summary>
		internal float currentSide = 1;

		private bool enabled = false;
		/// <summary>
		/// Id of the container node from getRenderNode, 0 until it is created; enabled records
		/// whether directionHandle is currently attached to it.
		/// </summary>
		private int enable = 0;
		private int directionHandle;
		private int diskHandle0;
		private int diskHandle1;
		private int lineHandle;

		/// <summary>
		/// Static scratch objects shared by all instances and reused by drag, intersects and
		/// getAlpha instead of allocating on each call.
		/// </summary>
		private static C3DPickRay tmpRay = new C3DPickRay();
		private static IntersectionUtilities.RayPlane3DResult tmpIsect = new IntersectionUtilities.RayPlane3DResult();
		private static Vector3Df tmpP = new Vector3Df();
		private static Vector3Df tmpPlane = new Vector3Df();
		/// <summary>
		/// Per-instance points computed by render: disk centres (1, 3) and line ends (2, 4) on the
		/// positive and negative sides.
		/// </summary>
		private Vector3Df tmpPos1 = new Vector3Df();
		private Vector3Df tmpPos2 = new Vector3Df();
		private Vector3Df tmpPos3 = new Vector3Df();
		private Vector3Df tmpPos4 = new Vector3Df();

		public UI3DDirectionHandle(Editor3DState est, bool bidirectional) : base(null)
		{
			this.est = est;
			this.bidirectional = bidirectional;
		}

		public override bool isSelected()
		{
			// Refreshes visibility and geometry before the base class reports the selection state.
			render();
			return base.isSelected();
		}

		public override void begin(int x, int y, IToolOptions options)
		{
		}

		public virtual Vector3Df getPosition()
		{
			return position;
		}

		public virtual Vector3Df getPlaneNormal()
		{
			return planeNormal;
		}

		public virtual void setDirection(Vector3Df dir)
		{
			direction.set(dir);
		}

		public override void drag(int cx, int cy, IToolOptions options)
		{
			est.getViewRay(cx, cy, tmpRay._getOrigin(), tmpRay._getDirection());
			// Plane through position with normal planeNormal, written as n·p + d = 0 with d =
			// -position·n; any non-intersecting result leaves the direction unchanged.
			if (C3DIntersection.rayPlane(tmpRay, planeNormal, -position.dot(planeNormal), tmpIsect).type != IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING)
			{
				return;
			}
			tmpIsect.point.subEq(position);
			// A hit within 0.01 units of the anchor (0.0001 squared) gives no usable direction to
			// normalize, so this drag step is ignored.
			if (tmpIsect.point.lengthSquared() < .0001f)
			{
				return;
			}
			direction.set(tmpIsect.point).normalize();
			// Example: the anchor is at the origin, the negative disk is grabbed and the cursor
			// hits (0,2,0); the direction becomes (0,-1,0), keeping that disk under the cursor.
			if (bidirectional && currentSide < 0)
			{
				direction.negateEq();
			}
			render();
		}

		public override void end(int x, int y, IToolOptions options)
		{
		}

		public virtual Vector3Df getDirection()
		{
			return direction;
		}

		public virtual void setPosition(Vector3Df pos)
		{
			position.set(pos);
		}

		public virtual void setPlaneNormal(Vector3Df n)
		{
			planeNormal.set(n);
		}

		private float getAlpha()
		{
			tmpPlane.set(planeNormal);
			tmpPlane.normalize();
			// Fade comes from the view vector at position against the normalized plane normal;
			// render and intersects treat values below 0.1 as hidden.
			return UI3DAbstractHandle.getAlpha(est.getNegatedViewVectorRelative(position.c), tmpPlane, true, 0);
		}

		private float getScale()
		{
			// Render units per viewport pixel at position; lengths multiplied by it keep a
			// constant size on screen.
			return est.mapViewportToRenderScale(position, 1);
		}

		public virtual void render()
		{
			if (!isVisible())
			{
				// Hidden handles are only detached from the container node, so showing them again
				// just re-adds directionHandle.
				if (enabled)
				{
					est.removeChild(enable, directionHandle);
					enabled = false;
				}
				return;
			}
			if (!enabled)
			{
				est.addChild(enable, directionHandle);
				enabled = true;
			}

			float alpha = getAlpha();
			if (alpha >= .1f)
			{
				float s = getScale();
				// Example: with s = 0.5, position at the origin and direction (1,0,0), the disk
				// centre is (42,0,0) and the line end is (37,0,0).
				tmpPos1.set(direction).mulEq(DIRECTION_LENGTH * s).addEq(position);
				tmpPos2.set(direction).mulEq(74 * s).addEq(position);
				if (bidirectional)
				{
					tmpPos3.set(direction).mulEq(-DIRECTION_LENGTH * s).addEq(position);
					tmpPos4.set(direction).mulEq(-74 * s).addEq(position);
				}

				est.setHandle(diskHandle0, tmpPos1.x(), tmpPos1.y(), tmpPos1.z(), est.mapViewportToRenderScale(tmpPos1, HANDLE_RADIUS));
				if (bidirectional)
				{
					est.setHandle(diskHandle1, tmpPos3.x(), tmpPos3.y(), tmpPos3.z(), est.mapViewportToRenderScale(tmpPos3, HANDLE_RADIUS));
				}
				// The line runs from position to the positive end, or spans both sides from
				// tmpPos4 to tmpPos2 when bidirectional.
				est.setPoints(lineHandle, new Vector3Df[] {!bidirectional ? position : tmpPos4, tmpPos2});
			}
		}

		public override float intersects(int x, int y, float minIsect)
		{
			// Returns the pick distance in viewport pixels to a disk, or float.MaxValue on a miss;
			// it also sets currentSide for the following drag.
			float alpha = getAlpha();
			if (alpha < 0.1f)
			{
				return float.MaxValue;
			}
			est.getViewRay(x, y, tmpRay._getOrigin(), tmpRay._getDirection());
			if (C3DIntersection.rayPlane(tmpRay, planeNormal, -position.dot(planeNormal), tmpIsect).type != IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING)
			{
				return float.MaxValue;
			}

			float s = getScale();
			tmpP.set(direction).mulEq(DIRECTION_LENGTH * s).addEq(position);
			// Dividing by s turns render units back into pixels; a hit 3 units from the centre at
			// s = 0.5 is 6 pixels, inside the 10-pixel radius.
			float d1 = (float)(tmpP.distance(tmpIsect.point) / s);

			// The positive disk is tested first, so it wins when both disks are in range.
			if (d1 < HANDLE_RADIUS)
			{
				this.currentSide = 1;
				return d1;
			}
			if (bidirectional)
			{
				tmpP.set(direction).mulEq(-DIRECTION_LENGTH * s).addEq(position);
				float d2 = (float)(tmpP.distance(tmpIsect.point) / s);
				if (d2 < HANDLE_RADIUS)
				{
					currentSide = -1;
					return d2;
				}
			}
			return float.MaxValue;
		}

		public override int createRenderNodeHandle()
		{
			return est.createHandle(position, est.mapViewportToRenderScale(position, est.getHandleSize()));
		}

		public override int getRenderNode()
		{
			// The nodes are created only once; later calls return the same container id.
			if (enable == 0)
			{
				diskHandle0 = est.createHandle(Vector3Df.ZERO, getScale());
				// diskHandle1 is created in both modes but is added to the node only when
				// bidirectional.
				diskHandle1 = est.createHandle(Vector3Df.ZERO, getScale());
				lineHandle = est.createLine(java.util.EnumSet.of(IToolCallback.Style.COL_AXIS_FREE));
				if (bidirectional)
				{
					directionHandle = est.createNode(new int[] {diskHandle0, diskHandle1, lineHandle});
				}
				else
				{
					directionHandle = est.createNode(new int[] {diskHandle0, lineHandle});
				}

				// The container starts empty; render adds directionHandle to it while the handle
				// is visible.
				enable = est.createNode(new int[0]);
			}
			return enable;
		}

		public override void setVisible(bool visible)
		{
			base.setVisible(visible);
			// Applies the new visibility to the render nodes immediately.
			render();
		}

		public virtual void dispose()
		{
			if (!enabled)
			{
				directionHandle = est.dispose(directionHandle, true);
			}
			if (!bidirectional)
			{
				diskHandle1 = est.dispose(diskHandle1, true);
			}
			enable = est.dispose(enable, true);
			enabled = false;
		}
	}

}
