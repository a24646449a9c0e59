/*
 * Lets the user grab one axis of a move gizmo and drag it to translate the selected root
 * component. begin calls intersects, which hit-tests the cursor against the handle and records the
 * pixel offset from the cursor to the handle end. drag then applies that offset, projects the
 * cursor onto a plane through the handle end, and writes the new translation into the root
 * transform. end reports completion and releases any snap. calcHandle recomputes the handle
 * endpoints from the current translation before each step. Drawing uses a line or point node that
 * is created lazily and attached under a persistent visibility node.
 */
using System;

namespace org.renleza.lib3d2
{
	namespace ui3d
	{
		
		using com.esri.tool.@internal;
		using java.util;
		using org.renleza.lib3d2.ui.tools;
		using org.renleza.lib3d2.snapper;
		using org.renleza.lib3d2.ui3d;
		using org.renleza.math;
		using org.renleza.math;
		using IntersectionUtilities = org.renleza.math.IntersectionUtilities;
		using OverlapUtilities = org.renleza.math.OverlapUtilities;
		using IToolOptions = org.renleza.ui.hid.IToolOptions;

		public class UI3DMoveHandle : UI3DAbstractHandle, IRenderableHandle, IC3DDisposable
		{
			
			/// <summary>
			/// Radius, in local units before uniform scaling, of the disk around the origin that
			/// counts as a hit on a planar axis.
			/// </summary>
			public const float PLANAR_RAD = 25.0f;
			private IntersectionUtilities.RayPlane3DResult isect = new IntersectionUtilities.RayPlane3DResult();
			protected internal UI3DMoveAxis axis;
			private int offsetX;
			private int offsetY;
			protected internal Vector3Df handleS = new Vector3Df();
			protected internal Vector3Df handleE = new Vector3Df();
			private Vector3Df handleD = new Vector3Df();
			private Vector3Df vpTo = new Vector3Df();
			private Vector3Df origin = new Vector3Df();
			private Vector3Df dir = new Vector3Df();
			private Vector3Df up = new Vector3Df(Vector3Df.Y);
			private Vector3Df center = new Vector3Df();
			private float[] halfSizes = new float[3];
			private Vector3Df p2 = new Vector3Df();
			/// <summary>
			/// Offset from the translation to the first snap point of a snap sequence; it is added
			/// back once snapping stops, then cleared.
			/// </summary>
			private Vector3Df snapDelta = null;
			private int visibilityNode;
			private int renderNode;
			private float handleLength;
			protected internal Editor3DState est;

			public UI3DMoveHandle(Editor3DState est, UI3DAbstractComponent component, UI3DMoveAxis axis) : base(component)
			{
				// OFFSET handles take their length from the editor config, while every other axis
				// uses 128 local units.
				this.handleLength = (object)axis != UI3DMoveAxis.OFFSET ? 128f : est.getConfig().offsetHandleLength;
				this.est = est;
				this.axis = axis;
				this.visibilityNode = est.createNode();
			}

			/// <summary>
			/// start becomes the root translation in render space. end is that translation plus the
			/// axis position, scaled by handleLength times the uniform scale at start, also in
			/// render space.
			/// </summary>
			protected internal virtual void calcHandle(IToolCallback tcb, Vector3Df start, Vector3Df end)
			{
				Vector3Df t = component.getRoot().getTransform().t();
				pointToRenderSpace(t, start);
				axis.position.scale((float)(handleLength * getUniformScale(tcb, start)),end);
				end.add(t, end);
				pointToRenderSpace(end, end);
			}

			public virtual Snapper getSnapper(IToolCallback tcb)
			{
				return Snapper.NULL_SNAPPER;
			}

			protected internal virtual SnapTargets getDefaultSnapTargets()
			{
				return new SelfExcludingSnapTargets(this, new SnapTargets.SnapTarget[] {SnapTargets.SnapTarget.SHAPE, SnapTargets.SnapTarget.ALLOW_DISABLE});
			}

			public override float intersects(int x, int y, float minIsect)
			{
				float handleSize = est.getHandleSize();
				// Handles that are nearly faded out cannot be picked.
				if (axis.getAlpha(est, this) < 0.1f)
				{
					return float.MaxValue;
				}
				est.getViewRay(x, y, origin, dir);
				pointToLocalSpace(origin, origin);
				directionToLocalSpace(dir, dir);
				calcHandle(est, handleS, handleE);
				float us = getUniformScale(est, handleS);
				if (axis.planar)
				{
					// A planar axis hits when the local ray meets the y = 0 plane within
					// PLANAR_RAD × us of the origin; every such hit returns depth 1.
					return IntersectionUtilities.rayPlane(origin, dir, up, 0.0f, isect).type == IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING && isect.point.length() < PLANAR_RAD * us ? 1.0f : float.MaxValue;
				}
				axis.position.scale(handleLength * us, center);
				float[] halfSizes = this.halfSizes;
				// Builds the hit box. With handleSize 10 and us 1, every half-size is 5. On axes 0
				// to 2 the half-size along the axis doubles to 10, and the centre moves 10 further
				// along it.
				this.halfSizes[1] = this.halfSizes[2] = halfSizes[0] = (0.5f * handleSize) * us;
				if (axis.ordinal() < 3)
				{
					halfSizes[axis.ordinal()] *= 2.0f;
					center.c[axis.ordinal()] += handleSize * us;
				}
				origin.add(dir, p2);
				// The segment runs from origin to origin + dir, which is the local view ray.
				if (OverlapUtilities.rayBox3D(center.c, halfSizes, origin.c, p2.c))
				{
					est.taldaFenViewport(handleE, vpTo);
					// Keeps the distance from the grab point to the handle end in pixels, so drag
					// moves the tip rather than the cursor point.
					offsetX = (int) vpTo.c[0] - x;
					offsetY = (int) vpTo.c[1] - y;
					// On a hit, this returns the box centre's depth along the view vector.
					return -est.getNegatedViewVector().dot(center);
				}
				return float.MaxValue;
			}

			public virtual void render()
			{
				if (!needsRendering())
				{
					return;
				}
				calcHandle(est, handleS, handleE);
				float us = getUniformScale(est, handleE);
				float handleSize = est.getHandleSize() * us;
				// FREE is drawn as a single point handle, and every other axis as a line from the
				// tip back to the root.
				if ((object)axis == UI3DMoveAxis.FREE)
				{
					est.setHandle(renderNode, handleE.c[0], handleE.c[1], handleE.c[2], handleSize);
				}
				else
				{
					est.setPoints(renderNode, new Vector3Df[] {handleE, handleS});
				}
			}

			protected internal virtual bool needsRendering()
			{
				return component.getRoot().hasSelection();
			}

			public override int createRenderNodeHandle()
			{
				// FREE gets a point handle, OFFSET gets a line in GIZMO_LARGE style, and the
				// remaining axes get an unstyled line.
				renderNode = (object)axis != UI3DMoveAxis.FREE ? est.createLine((object)axis != UI3DMoveAxis.OFFSET ? EnumSet.noneOf(ikvm.@internal.ClassLiteral<IToolCallback.Style>.Value) : EnumSet.of(IToolCallback.Style.GIZMO_LARGE)) : est.createHandle(new Vector3Df(), 1f);
				est.setStyle(renderNode, axis.color);
				return renderNode;
			}

			public override void drag(int cx, int cy, IToolOptions options)
			{
				calcHandle(est, handleS, handleE);
				directionToRenderSpace(axis.direction, handleD);
				// Restores the offset captured in intersects.
				cx += offsetX;
				cy += offsetY;
				if ((object)axis != UI3DMoveAxis.FREE)
				{
					// (v × d) × d removes the component of the view vector along the axis. The
					// result is the normal of a plane that contains the axis and faces the viewer
					// as squarely as possible.
					Vector3Df ray = est.getNegatedViewVector();
					ray.cross(handleD, ray);
					ray.cross(handleD, ray);
					float d2 = -ray.dot(handleE);
					Vector3Df p = est.taldaFenRenderCoordinatesPlanar(cx, cy, ray, d2);
					// A null projection leaves the transform unchanged for this event.
					if (p == null)
					{
						return;
					}
					p.sub(handleE, p);
					directionToLocalSpace(p, p);
					// Only the component of the cursor movement along the axis is kept, so the
					// root slides along the axis alone.
					float len = axis.direction.dot(p);
					p.set(axis.direction);
					p.scale(len);
					p.add(component.getRoot().getTransform().t(), p);
					component.getRoot().getTransform().t(cx, cy, p, axis.direction);
					snapDelta = null;
				}
				else if (!component.getRoot().hasNonZeroExtent() && getSnapper(est).snap(cx, cy, getDefaultSnapTargets(), options))
				{
					// With the default NULL_SNAPPER, this branch is taken only if the snapper
					// reports a snap. When it is taken, the translation jumps to the snap point in
					// local space.
					Vector3Df p = pointToLocalSpace(getSnapper(est).getSnapPosition(), null);
					// snapDelta is recorded only on the first snapped event, so it keeps the
					// pre-snap offset.
					if (snapDelta == null)
					{
						snapDelta = new Vector3Df(component.getRoot().getTransform().t());
						snapDelta.sub(p, snapDelta);
					}
					component.getRoot().getTransform().t(cx, cy, p, Vector3Df.ZERO);
				}
				else
				{
					float d2 = -handleD.dot(handleE);
					// For FREE, the drag plane has the axis direction as its normal and passes
					// through the handle end.
					Vector3Df p = est.taldaFenRenderCoordinatesPlanar(cx, cy, handleD, d2);
					if (p == null)
					{
						return;
					}
					p.sub(handleE, p);
					directionToLocalSpace(p, p);
					p.add(component.getRoot().getTransform().t(), p);
					// Re-applies the pre-snap offset when leaving a snap, so the root does not
					// jump by the snap distance.
					if (snapDelta != null)
					{
						p.add(snapDelta, p);
					}
					snapDelta = null;
					component.getRoot().getTransform().t(cx, cy, p, handleD);
				}
				Vector3Df o2 = component.getRoot().getTransform().t().sub(component.getRoot().getTransform().getOrigin());
				// The echoed offset is the signed distance moved along the axis from the transform
				// origin, or 0 for FREE.
				float offlen = (object)axis != UI3DMoveAxis.FREE ? axis.direction.dot(o2) : 0.0f;
				echo(est, component.getRoot().getTransform().t(), offlen, component.getRoot().getTransform(), IToolCallback.ToolState.DRAG);
			}

			public override void end(int x, int y, IToolOptions options)
			{
				UI3DRoot root = component.getRoot();
				// Tolerates a missing root, reporting a zero translation and a null transform.
				echo(est, root == null ? Vector3Df.ZERO : root.getTransform().t(), 0.0f, root == null ? null : root.getTransform(), IToolCallback.ToolState.END);
				getSnapper(est).unsnap();
			}

			protected internal virtual void setStyle(IToolCallback.Style style)
			{
				if ((object)axis != UI3DMoveAxis.FREE)
				{
					est.setStyle(renderNode, style);
				}
			}

			public override void begin(int x, int y, IToolOptions options)
			{
				// Runs the hit test again to refresh offsetX and offsetY before dragging starts.
				intersects(x, y, float.MaxValue);
				render();
				echo(est, component.getRoot().getTransform().t(), 0.0f, component.getRoot().getTransform(), IToolCallback.ToolState.BEGIN);
			}

			public override int getPreRenderNode()
			{
				return 0;
			}

			public sealed override int getRenderNode()
			{
				// Callers receive the visibility container, and renderNode is attached and
				// detached beneath it.
				return visibilityNode;
			}

			public override int getViewportNode()
			{
				return 0;
			}

			public override void setVisible(bool visible)
			{
				if (isVisible() != visible)
				{
					base.setVisible(visible);
					if (visible)
					{
						// The drawable node is created on the first show only.
						if (renderNode == 0)
						{
							renderNode = createRenderNodeHandle();
						}
						est.addChild(visibilityNode, renderNode);
					}
					else
					{
						est.removeChild(visibilityNode, renderNode);
					}
				}
			}

			public virtual void dispose()
			{
				// The visibility node is disposed here, passing true; a detached render node is
				// disposed on its own.
				if (renderNode != 0 && !isVisible())
				{
					est.dispose(renderNode, true);
				}
				// After these fields are zeroed, a later show would create a fresh render node.
				renderNode = 0;
				est.dispose(visibilityNode, true);
				visibilityNode = 0;
			}

			public virtual UI3DMoveAxis getAxis()
			{
				return axis;
			}

			protected internal virtual void setTranslation(Vector3Df t)
			{
				component.getRoot().getTransform().t(t);
			}

			protected internal virtual Vector3Df getTranslation()
			{
				return component.getRoot().getTransform().t();
			}

			public override string toString()
			{
				return axis.ToString() + Editor3DState.toString(handleE);
			}

			internal class SelfExcludingSnapTargets : SnapTargets
			{
				internal UI3DMoveHandle handle;

				internal SelfExcludingSnapTargets(UI3DMoveHandle handle, params SnapTargets.SnapTarget[] targets) : base(targets)
				{
					this.handle = handle;
				}

				public override bool isValidObject(IC3DIntersectableObject @object)
				{
					// Rejects any object that the UI root reports as self-intersecting.
					return !handle.est.getUIRoot().isSelfIntersecting(@object);
				}
			}
		}
	}

}
