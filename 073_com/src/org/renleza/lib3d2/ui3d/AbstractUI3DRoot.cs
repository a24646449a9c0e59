/*
 * Builds and keeps the root of a 3D manipulator in the editor's scene graph, held as integer node
 * handles created through Editor3DState. The constructor makes a transform node nested under a
 * render node, a separate viewport node, and a group node holding three axis-coloured lines.
 * refresh detaches that group, fills origin, basis and radius through updateCoordSystem, resets
 * the UI transform's translation, rotation and scale, and reattaches the group. hasSelection and
 * hasNonZeroExtent report what the last refresh or coordinate update left behind.
 */
using System;
using System.Runtime.CompilerServices;

namespace org.renleza.lib3d2.ui3d
{
	using BasisUtilities = org.renleza.math.BasisUtilities;
	using GeometryUtilities = org.renleza.math.GeometryUtilities;
	using Matrix4x4f = org.renleza.math.Matrix4x4f;
	using Vector3Df = org.renleza.math.Vector3Df;
	using C3DUI3DTransform = org.renleza.lib3d2.trans.C3DUI3DTransform;
	using Editor3DState = com.esri.tool.@internal.Editor3DState;

	public class AbstractUI3DRoot : java.lang.Object
	{
		private readonly C3DUI3DTransform uiTransform;

		/// <summary>
		/// Bounding-sphere radius around the chosen origin; it is 0 until updateCoordSystem sets
		/// it, and a locked origin fixes it at 1.
		/// </summary>
		private float radius;

		private readonly Editor3DState est;

		/// <summary>
		/// Node handles from est.createNode; a handle of 0 makes the matching add/remove method do
		/// nothing.
		/// </summary>
		private int render;

		private int viewport;

		private bool selected;

		private int transform;

		private int bbLineX;

		private int bbLineY;

		private int bbLineZ;

		private int bbColor;

		/// <summary>
		/// Queried by isSelfIntersecting and emptied by refresh; this class itself never adds to
		/// it.
		/// </summary>
		protected internal java.util.Set intersectionMask;

		public AbstractUI3DRoot(Editor3DState est)
		{
			this.intersectionMask = new org.renleza.collections.IdentityHashSet();
			this.est = est;
			this.uiTransform = new C3DUI3DTransform(est);
			// The transform node is created first because the render node is created with it as
			// its child.
			this.transform = est.createNode(new int[0]);
			this.render = est.createNode(new int[]
			{
				this.transform
			});
			this.viewport = est.createNode(new int[0]);
			// One line per axis colour style, grouped under bbColor so refresh can attach and
			// detach all three with a single call.
			this.bbLineX = est.createLine(java.util.EnumSet.of(org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_X_AXIS));
			this.bbLineY = est.createLine(java.util.EnumSet.of(org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Y_AXIS));
			this.bbLineZ = est.createLine(java.util.EnumSet.of(org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Z_AXIS));
			this.bbColor = est.createNode(new int[]
			{
				this.bbLineX,
				this.bbLineY,
				this.bbLineZ
			});
		}

		public virtual C3DUI3DTransform getTransform()
		{
			return uiTransform;
		}

		/// <summary>
		/// Picks origin, basis and radius in priority order: a locked basis comes first; otherwise
		/// world mode, a null selected object or one that is not an IC3DMutableObject uses the
		/// Cartesian basis around the state's vertices; otherwise the selected object's own
		/// vertices and basis are used.
		/// </summary>
		private void updateCoordSystem(MutableObjectsState state)
		{
			Vector3Df vector3Df = new Vector3Df();
			Matrix4x4f lockedCoordSystemBasis = est.getLockedCoordSystemBasis();
			// Only the first element the selection's iterator yields is used; with an empty
			// selection NO_OBJECT is used instead.
			org.renleza.lib3d2.IC3DObject iC3DObject = (!est.getSelection().isEmpty()) ? ((org.renleza.lib3d2.IC3DObject)est.getSelection().iterator().next()) : org.renleza.lib3d2.IC3DObject.NO_OBJECT;
			try
			{
				if (lockedCoordSystemBasis != null)
				{
					radius = 1f;
					if (est.getLockedCoordSystemOrigin() == null)
					{
						// Vertices are a flat x,y,z float array; the centroid is written into
						// vector3Df.c and the radius is measured from that centroid.
						float[] currentVertices = state.getCurrentVertices();
						GeometryUtilities.centroid3D(currentVertices, 0, currentVertices.Length, vector3Df.c);
						radius = GeometryUtilities.boundingSphereRadius3D(currentVertices, 0, currentVertices.Length, vector3Df.c);
					}
					else
					{
						vector3Df = est.getLockedCoordSystemOrigin();
					}
					uiTransform.setBasis(lockedCoordSystemBasis);
					uiTransform.setOrigin(vector3Df);
				}
				else if (est.getCoordSystemMode() == org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode.WORLD || iC3DObject == null || !(iC3DObject is IC3DMutableObject))
				{
					float[] currentVertices2 = state.getCurrentVertices();
					GeometryUtilities.centroid3D(currentVertices2, 0, currentVertices2.Length, vector3Df.c);
					radius = GeometryUtilities.boundingSphereRadius3D(currentVertices2, 0, currentVertices2.Length, vector3Df.c);
					uiTransform.setBasis(BasisUtilities.CARTESIAN_BASIS);
					uiTransform.setOrigin(vector3Df);
				}
				else
				{
					IC3DMutableObject iC3DMutableObject = (IC3DMutableObject)iC3DObject;
					// Three floats per vertex, e.g. 8 vertices give a 24-float array, which
					// copyVertices fills starting at index 0.
					float[] array = new float[iC3DMutableObject.getVertexCount() * 3];
					iC3DMutableObject.copyVertices(array, 0);
					GeometryUtilities.centroid3D(array, 0, array.Length, vector3Df.c);
					radius = GeometryUtilities.boundingSphereRadius3D(array, 0, array.Length, vector3Df.c);
					uiTransform.setBasis(iC3DMutableObject.getBasisTransformation(est.getCoordSystemMode()));
					uiTransform.setOrigin(vector3Df);
				}
			}
			catch (Exception)
            {
				// Any exception from the branches above is reported as a noninvertible basis;
				// radius and transform keep whatever had been set before the throw.
				est.warning("Noninvertible basis provided.");
			}
		}

		public virtual bool hasNonZeroExtent()
		{
			return radius > 0f;
		}

		/// <summary>
		/// The render node is the parent for added nodes; with handle 0 the call is skipped.
		/// </summary>
		public virtual void addRenderNode(int node)
		{
			if (render != 0)
			{
				est.addChild(render, node);
			}
		}

		public virtual void removeRenderNode(int node)
		{
			if (render != 0)
			{
				est.removeChild(render, node);
			}
		}

		public virtual void addViewportNode(int node)
		{
			if (viewport != 0)
			{
				est.addChild(viewport, node);
			}
		}

		public virtual void removeViewportNode(int node)
		{
			if (viewport != 0)
			{
				est.removeChild(viewport, node);
			}
		}

		/// <summary>
		/// selected is cleared first, so a null state or an empty selection leaves hasSelection
		/// false and the axis lines detached.
		/// </summary>
		public virtual void refresh(MutableObjectsState state)
		{
			selected = false;
			if (transform == 0) return;
			// Detaching on every refresh means the group is attached at most once after the
			// reattach below.
			est.removeChild(transform, bbColor);
			intersectionMask.clear();
			// A null state skips the selection query, since updateCoordSystem reads the state's
			// vertices.
			java.util.Set set = (state != null) ? est.getSelectedMutableObjects() : null;
			if (set != null && set.size() > 0)
			{
				updateCoordSystem(state);
				uiTransform.t(0, 0, new Vector3Df(), new Vector3Df());
				uiTransform.r(new Vector3Df());
				uiTransform.s(new Vector3Df(1f, 1f, 1f));
				// Half-length of each axis line, so every line runs from -val to val on its axis,
				// e.g. X from (-1,0,0) to (1,0,0).
				float val = 1f;
				est.setPoints(bbLineX, new float[]
				{
					-val,
					0f,
					0f,
					val,
					0f,
					0f
				});
				est.setPoints(bbLineY, new float[]
				{
					0f,
					-val,
					0f,
					0f,
					val,
					0f
				});
				est.setPoints(bbLineZ, new float[]
				{
					0f,
					0f,
					-val,
					0f,
					0f,
					val
				});
				est.addChild(transform, bbColor);
				selected = true;
			}
		}

		public virtual bool hasSelection()
		{
			return selected;
		}

		public virtual bool isSelfIntersecting(IC3DObject o)
		{
			return intersectionMask.contains(o);
		}
	}
}
