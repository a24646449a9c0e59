/*
 * Maintains the scene-graph nodes that the editor uses for interaction rendering, viewport lines
 * and a three-axis cross marking the local coordinate system. The constructor creates and
 * registers the nodes. The two refresh overloads recompute the coordinate system's origin, basis
 * and radius, reset the cross geometry and set the selection flag returned by hasSelection. The
 * cross group is attached to or detached from the transform node by refresh and showCross. After
 * dispose, the render and viewport handles are zero, which turns the add and remove node methods
 * into no-ops.
 */
using System;
using System.Runtime.CompilerServices;
namespace org.renleza.lib3d2.ui3d
{
	using Object3D = org.renleza.lib3d2.IC3DObject;
	using MutableObject3D = org.renleza.lib3d2.IC3DMutableObject;
	using C3DUI3DTransform = org.renleza.lib3d2.trans.C3DUI3DTransform;
	using IC3DBasisProvider = org.renleza.lib3d2.trans.IC3DBasisProvider;
	using Editor3DState = com.esri.tool.@internal.Editor3DState;
	using IdentityHashSet = org.renleza.collections.IdentityHashSet;
	using ArrayUtilities = org.renleza.util.ArrayUtilities;
	using Matrix4x4f = org.renleza.math.Matrix4x4f;
	using Vector3Df = org.renleza.math.Vector3Df;

	using Collection = java.util.Collection;
	using EnumSet = java.util.EnumSet;
	using Set = java.util.Set;
	using RenderLine = org.renleza.lib3d2.ui.tools.IToolCallback.Style;



	/// 
	/// <summary> * User interface root class. The UI 3D root holds the scene graph branches for interaction
	/// * visualization (render nodes), for the viewport (viewport nodes), and for coordinate system
	/// * visualization (transform nodes). In addition the UI transform defines the base transformation
	/// * for the local coordinate system. </summary>
	/// 
	public class UI3DRoot : global::java.lang.Object, IC3DDisposable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public C3DUI3DTransform getTransform()
		{
			return uiTransform;
		}

		/// <summary>
		/// The radius is set by updateCoordSystem, from a bounding sphere or fixed at 1, so it is
		/// zero only until a refresh has computed a degenerate or missing extent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public bool hasNonZeroExtent()
		{
			return radius > 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public bool hasSelection()
		{
			// Returns the flag set only by refresh. It is cleared at the start of each refresh and
			// set once a non-empty selection has been processed.
			return sg;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public void addRenderNode(int node)
		{
			if (render != 0)
			{
				est.addChild(render, node);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public void addViewportNode(int node)
		{
			if (viewport != 0)
			{
				est.addChild(viewport, node);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public void refresh(MutableObjectsState state)
		{
			sg = false;
			if (transform == 0)
			{
				return;
			}
			est.removeChild(transform, bbColor);
			intersectionMask.clear();
			Set selection = state == null ? null : est.getSelectedMutableObjects();
			if ((selection != null) && (selection.size() > 0))
		   {
			   updateCoordSystem(state);
			   uiTransform.t(0, 0, new Vector3Df(), new Vector3Df());
			   uiTransform.r(new Vector3Df());
			   uiTransform.s(new Vector3Df(1, 1, 1));
			   float l = 1;
			   // Each line gets two endpoints of three floats, from -1 to +1 along one axis,
			   // giving a unit cross around the origin of the UI transform.
			   est.setPoints(bbLineX, new float[] {-l, 0, 0, l, 0, 0});
			   est.setPoints(bbLineY, new float[] {0, -l, 0, 0, l, 0});
			   est.setPoints(bbLineZ, new float[] {0, 0, -l, 0, 0, l});
			   est.addChild(transform, bbColor);
			   sg = true;
		   }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public void removeRenderNode(int node)
		{
			if (render != 0)
			{
				est.removeChild(render, node);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public void removeViewportNode(int node)
		{
			if (viewport != 0)
			{
				est.removeChild(viewport, node);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public void showCross(bool show)
		{
			bool b = show;
			// The containment check keeps the cross group from being added to the transform node
			// twice when show is requested repeatedly.
			if (b)
			{
				if (!ArrayUtilities.contains(est.getChildren(transform), bbColor))
				{
					est.addChild(transform, bbColor);
				}
				hasCross = true;
			}
			else
			{
				est.removeChild(transform, bbColor);
				hasCross = false;
			}
		}

		/// <summary>
		/// The three axis lines, each with its own axis colour style, are grouped under one node so
		/// the whole cross can be attached or detached as a unit. Only the render and viewport
		/// branches are registered with the editor state's categories.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UI3DRoot(Editor3DState est)
		{
			hasCross = true;
			intersectionMask = new IdentityHashSet();
			this.est = est;
			uiTransform = new C3DUI3DTransform(est);
			transform = est.createNode();
			render = est.createNode(transform);
			viewport = est.createNode();
			bbLineX = est.createLine(EnumSet.of(RenderLine.COL_X_AXIS));
			bbLineY = est.createLine(EnumSet.of(RenderLine.COL_Y_AXIS));
			bbLineZ = est.createLine(EnumSet.of(RenderLine.COL_Z_AXIS));
			bbColor = est.createNode();
			est.addChild(bbColor, bbLineX);
			est.addChild(bbColor, bbLineY);
			est.addChild(bbColor, bbLineZ);
			est.add(render, est.RENDER);
			est.add(viewport, est.VIEWPORT_LINE);
		}

		/// <summary>
		/// The guard uses the render handle only as a sign that dispose has not run; the node
		/// itself is unregistered from the line-render category.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public void removeLineRenderNode(int node)
		{
			if (render != 0)
			{
				est.remove(node, est.RENDER_LINE);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public void addLineRenderNode(int node)
		{
			if (render != 0)
			{
				est.add(node, est.RENDER_LINE);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public bool isSelfIntersecting(Object3D o)
		{
			return intersectionMask.contains(o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void updateCoordSystem(float rad, Vector3Df orig, Matrix4x4f bas)
		{
			radius = (float) rad;
			uiTransform.setOrigin(orig);
		   try
		   {
				uiTransform.setBasis(bas);
		   }
		   catch (Exception)
		   {
			   est.warning("Noninvertible basis provided.");
		   }
		}

		protected internal virtual void refreshIntersectionMask(Collection selection, Set intersectionMask)
		{
		}

		/// <summary>
		/// With a locked basis, the radius defaults to 1 and the origin is either the locked origin
		/// or the centroid of the current vertices, with a bounding-sphere radius. Otherwise, world
		/// mode, or a first selected item that is null or not mutable, falls back to the Cartesian
		/// basis around the current vertices. Only a mutable first item supplies its own basis for
		/// the current mode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void updateCoordSystem(MutableObjectsState state)
		{
			Vector3Df c = new Vector3Df();
			Matrix4x4f b = est.getLockedCoordSystemBasis();
			try
			{
				// For an empty selection, the selection object itself is taken as the candidate,
				// so the type test below decides whether it is used.
				object a = !est.getSelection().isEmpty() ? (object) est.getSelection().iterator().next() : est.getSelection();
				if (b != null)
				{
					radius = 1;
					if (est.getLockedCoordSystemOrigin() == null)
					{
						 float[] v3translated = state.getCurrentVertices();
						 org.renleza.math.GeometryUtilities.centroid3D(v3translated, 0, v3translated.Length, c.c);
						 radius = org.renleza.math.GeometryUtilities.boundingSphereRadius3D(v3translated, 0, v3translated.Length, c.c);
					}
					else
					{
						c = est.getLockedCoordSystemOrigin();
					}
					uiTransform.setBasis(b);
					uiTransform.setOrigin(c);
				}
				else
				{
					if (est.getCoordSystemMode() == IC3DBasisProvider.CoordinateSystemMode.WORLD || (a == null) || !(a is MutableObject3D))
					{
						 float[] v3translated = state.getCurrentVertices();
						 org.renleza.math.GeometryUtilities.centroid3D(v3translated, 0, v3translated.Length, c.c);
						 radius = org.renleza.math.GeometryUtilities.boundingSphereRadius3D(v3translated, 0, v3translated.Length, c.c);
						uiTransform.setBasis(org.renleza.math.BasisUtilities.CARTESIAN_BASIS);
						uiTransform.setOrigin(c);
					}
					else
					{
						MutableObject3D o = ((MutableObject3D) a);
						 // Vertices are copied three floats per vertex; an object with 4 vertices
						 // fills a 12-float array.
						 float[] vs = new float[o.getVertexCount() * 3];
						o.copyVertices(vs, 0);
						 org.renleza.math.GeometryUtilities.centroid3D(vs, 0, vs.Length, c.c);
						 radius = org.renleza.math.GeometryUtilities.boundingSphereRadius3D(vs, 0, vs.Length, c.c);
						uiTransform.setBasis(o.getBasisTransformation(est.getCoordSystemMode()));
						uiTransform.setOrigin(c);
					}
				}
			}
			catch (Exception)
			{
				est.warning("Noninvertible basis provided.");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		virtual public void refresh(float rad, Vector3Df orig, Matrix4x4f bas)
		{
			sg = false;
			if (transform == 0)
			{
				return;
			}
			if (hasCross)
			{
				est.removeChild(transform, bbColor);
			}
			intersectionMask.clear();
			Set selection = est.getSelectedMutableObjects();
			if (selection != null)
			{
				updateCoordSystem(rad, orig, bas);
				uiTransform.t(0, 0, new Vector3Df(), new Vector3Df());
				uiTransform.r(new Vector3Df());
				uiTransform.s(new Vector3Df(1, 1, 1));
				float l = 1;
				est.setPoints(bbLineX, new float[] {-l, 0, 0, l, 0, 0});
				est.setPoints(bbLineY, new float[] {0, -l, 0, 0, l, 0});
				est.setPoints(bbLineZ, new float[] {0, 0, -l, 0, 0, l});
				if (hasCross)
				{
					est.addChild(transform, bbColor);
				}
				refreshIntersectionMask(selection, intersectionMask);
				sg = selection.size() > 0;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void dispose()
		{
			est.dispose(bbColor, true);
			est.remove(viewport, est.VIEWPORT_LINE);
			est.remove(render, est.RENDER);
			viewport = 0;
			render = 0;
		}

		private C3DUI3DTransform uiTransform;
		private float radius;
		private int render;
		private int viewport;
		private bool sg;
		private int bbLineX;
		private int bbLineY;
		private int bbLineZ;
		private int bbColor;
		private bool hasCross;
		private int transform;
		private Editor3DState est;
		protected internal Set intersectionMask;
	}

}
