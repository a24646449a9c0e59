/*
 * Builds the push-pull handle for the component currently hovered in ShapeExtrudeTool, picking a
 * handle position and normal from it. create refreshes the static hoveredComponent, derives the
 * normal and position differently for a face, an edge or a vertex, and passes them to the abstract
 * createHandle that subclasses implement. The object then added to the result list is whatever
 * ShapeExtrudeTool.extrudeHandle holds once createHandle returns, so the two steps share that
 * static field.
 */
using System;
namespace com.procedural.ceshape.mouse
{
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Abstract | global::IKVM.Attributes.Modifiers.Super, true)]
	internal abstract class PushPullHandleCreator : global::java.lang.Object, global::org.renleza.lib3d2.ui3d.IHandleCreator
	{
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private global::org.renleza.lib3d2.buffers.IC3DConvexifier convexifier;
		
		/// <summary>
		/// firstNormal and secondNormal are non-null only for an edge with at least one or two
		/// adjacent faces; position stays null if the component is none of face, edge or vertex.
		/// </summary>
		protected internal abstract void createHandle(org.renleza.math.Vector3Df normal, org.renleza.math.Vector3Df position, org.renleza.math.Vector3Df firstNormal, org.renleza.math.Vector3Df secondNormal, org.renleza.ui.hid.IToolOptions options);
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] {
			159,
			139,
			130,
			105,
			104
		})]
		public PushPullHandleCreator(org.renleza.lib3d2.buffers.IC3DConvexifier convexifier) : 
				base()
		{
			this.convexifier = convexifier;
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.Signature("(Lorg/renleza/math/Vector3Df;Ljava/util/List<Lorg/renleza/lib3d2/ui3d/IUI3DHandle;>" +
			";Lorg/renleza/ui/hid/IToolOptions;)V")]
		[global::IKVM.Attributes.LineNumberTable(new byte[] {
			159,
			137,
			66,
			112,
			149,
			99,
			99,
			99,
			109,
			118,
			159,
			26,
			118,
			112,
			114,
			104,
			113,
			113,
			109,
			140,
			127,
			1,
			113,
			110,
			119,
			100,
			127,
			2,
			106,
			101,
			137,
			102,
			137,
			107,
			103,
			99,
			168,
			109,
			183,
			108,
			141
		})]
		public virtual void create(org.renleza.math.Vector3Df forcedPos, global::java.util.List result, org.renleza.ui.hid.IToolOptions options)
		{
			// The hovered component is refreshed before use; if it is null or handles are
			// disabled, nothing is added to result.
			ShapeExtrudeTool.hoveredComponent = ShapeExtrudeTool.getCurrentComponent(ShapeExtrudeTool.hoveredComponent);
			if ((object) ShapeExtrudeTool.hoveredComponent != null && ShapeExtrudeTool.handleEnabled)
			{
				var handlePos = (org.renleza.math.Vector3Df) null;
				var firstNormal = (org.renleza.math.Vector3Df) null;
				var secondNormal = (org.renleza.math.Vector3Df) null;
				org.renleza.math.Vector3Df normal;
				if ((object) ShapeExtrudeTool.hoveredComponent is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)
				{
					normal = ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) (object) ShapeExtrudeTool.hoveredComponent).getNormal();
					// The given position is used only when the options force the handle and one
					// was passed; otherwise a sampling point on the face is used.
					handlePos = options.isForceHandle() && (object) forcedPos != null ? 
							new org.renleza.math.Vector3Df(forcedPos) : 
							ShapeExtrudeTool.hoveredComponent.getGeometry().getSamplingPosOnFace(
									ShapeExtrudeTool.hoveredComponent.getIndex(), convexifier);
				}
				else
				{
					// This upward default remains the normal for a vertex and for an edge with no
					// adjacent faces.
					normal = new org.renleza.math.Vector3Df(0f, 1f, 0f);
					if ((object) ShapeExtrudeTool.hoveredComponent is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
					{
						var edge = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) (object) ShapeExtrudeTool.hoveredComponent;
						var weight = 0.3F;
						var start = edge.getVertex(0).getPosition(null);
						var end = edge.getVertex(1).getPosition(null);
						// Ordering by compareTo makes the point independent of vertex order: it
						// always lies 70% of the way toward the greater vertex, e.g. 0.7·start +
						// 0.3·end when start compares greater.
						if (start.compareTo(end) > 0)
						{
							weight = (1 - weight);
						}
						
						handlePos = start.mul(weight).@add(end.mul(1 - weight));
						var faces = global::org.renleza.lib3d2.buffers.C3DBufferGeometry.findFacesFromEdge(edge.getGeometry(), edge);
						if (faces.size() > 0)
						{
							// The normal is zeroed so it becomes the normalized sum of adjacent
							// face normals, e.g. (0,1,0) and (1,0,0) give about (0.707,0.707,0).
							normal.@set(0f, 0f, 0f);
							var count = 0;
							var iterator = faces.iterator();
							while (iterator.hasNext())
							{
								var face = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) (object) iterator.next();
								var faceNormal = face.getNormal();
								// Only the first two faces' normals are kept separately; any
								// further faces only add to the sum.
								if (count == 0)
								{
									firstNormal = new org.renleza.math.Vector3Df(faceNormal);
								}
								
								if (count == 1)
								{
									secondNormal = new org.renleza.math.Vector3Df(faceNormal);
								}
								
								normal.@add(faceNormal, normal);
								count++;
							}
							
							normal.normalize();
						}
					}
					
					// A separate check rather than an else branch: a vertex takes its own position
					// and keeps the upward normal.
					if ((object) ShapeExtrudeTool.hoveredComponent is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)
					{
						handlePos = ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex) (object) ShapeExtrudeTool.hoveredComponent).getPosition(null);
					}
				}
				
				createHandle(normal, handlePos, firstNormal, secondNormal, options);
				result.@add((object) ShapeExtrudeTool.extrudeHandle);
			}
		}
	}
}
