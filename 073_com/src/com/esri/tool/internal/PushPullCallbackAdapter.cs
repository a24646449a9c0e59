/*
 * Adapts one Editor3DState so that tool code written against any of the four implemented callback
 * interfaces (two named IToolCallback, plus IC3DConvexifier and IShapeOperationsUtils) reaches the
 * same editor state. Each public method passes its arguments to the same-named method on the held
 * state and returns that method's result. The class holds no state besides that one reference. The
 * state must be supplied at construction, because every call reads it. Logging, handle drawing,
 * picking, mesh cleanup, undo and scene edits from a tool all go through this single object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.ui.tools;
using IKVM.Attributes;
using org.renleza.math;
using java.util;
using com.procedural.cemodel;
using com.procedural.ceshape;
using com.esri.prt.clients.ce;
using com.procedural.ceui.tools;
namespace com.esri.tool.@internal
{
	/// <summary>
	/// The IKVM Modifiers attribute records the Java-level final and super flags; together with
	/// sealed, no subclass can replace the forwarding behaviour.
	/// </summary>
	[Modifiers(Modifiers.Final | Modifiers.Super)]
	internal sealed class PushPullCallbackAdapter : java.lang.Object, com.procedural.ceui.tools.IToolCallback, IC3DConvexifier, org.renleza.lib3d2.ui.tools.IToolCallback, IShapeOperationsUtils
	{
		/// <summary>
		/// Stores the reference without a null check, so a null state is only noticed when the
		/// first forwarded call throws NullReferenceException.
		/// </summary>
		public PushPullCallbackAdapter(Editor3DState est)
		{
			this.est = est;
		}

		/// <summary>
		/// Returns whatever array est.convexify produces; the adapter neither copies nor inspects
		/// it.
		/// </summary>
		public float[] convexify(float[] vertices)
		{
			return est.convexify(vertices);
		}

		public void severe(string msg)
		{
			est.severe(msg);
		}

		public void warning(string msg)
		{
			est.warning(msg);
		}

		public void info(string msg)
		{
			est.info(msg);
		}

		public int createLine(java.util.EnumSet style)
		{
			return est.createLine(style);
		}

		public Vector3Df taldaFenViewplane(int x, int y)
		{
			return est.taldaFenViewplane(x, y);
		}

		/// <summary>
		/// Two overloads share this name: this one takes a viewplane and a screen vector, and the
		/// one further down takes a single position; each forwards to the matching overload on est.
		/// </summary>
		public Vector3Df taldaFenViewport(Vector3Df viewplane, Vector3Df screen)
		{
			return est.taldaFenViewport(viewplane, screen);
		}

		public bool sameLayer(IShape targetGeometry, IShape geometry)
		{
			return est.sameLayer(targetGeometry, geometry);
		}

		public java.util.List getLayerObjects(object layer)
		{
			return est.getLayerObjects(layer);
		}

		public C3DGeometryData createGeometryData(IShape shape)
		{
			return est.createGeometryData(shape);
		}

		public float getHandleSize()
		{
			return est.getHandleSize();
		}

		public int createQuad(java.util.EnumSet style)
		{
			return est.createQuad(style);
		}

		public int createArc(java.util.EnumSet style)
		{
			return est.createArc(style);
		}

		public int createHandle(Vector3Df position, float s)
		{
			return est.createHandle(position, (float)s);
		}

		/// <summary>
		/// Because of params, callers may pass child handles one by one or as an array; either way
		/// the array reference itself is handed to est.
		/// </summary>
		public int createNode(params int[] children)
		{
			return est.createNode(children);
		}

		public int createEdgeRoot()
		{
			return est.createEdgeRoot();
		}

		public int[] getChildren(int n)
		{
			return est.getChildren(n);
		}

		public void removeChild(int parent, int child)
		{
			est.removeChild(parent, child);
		}

		public void addChild(int parent, int child)
		{
			est.addChild(parent, child);
		}

		public void setStyle(int handle, org.renleza.lib3d2.ui.tools.IToolCallback.Style style)
		{
			est.setStyle(handle, style);
		}

		public void setColorTo(int dst, int src)
		{
			est.setColorTo(dst, src);
		}

		public Vector3Df getPoint(int handle, int idx)
		{
			return est.getPoint(handle, idx);
		}

		public void setPoints(int handle, params float[] positions)
		{
			est.setPoints(handle, positions);
		}

		public void setPointsTo(int dst, int src)
		{
			est.setPointsTo(dst, src);
		}

		/// <summary>
		/// The bool goes through an int and back: true becomes 1, and 1 != 0 gives true; false
		/// becomes 0, giving false. So est receives exactly the caller's flag, and the float cast
		/// leaves radius unchanged.
		/// </summary>
		public void setArc(int handle, float radius, Vector3Df center, Vector3Df dirStart, Vector3Df dirEnd, bool fullCircle)
		{
			int num = fullCircle ? 1 : 0;
			est.setArc(handle, (float)radius, center, dirStart, dirEnd, num != 0);
		}

		public void setHandle(int handle, float x, float y, float z, float s)
		{
			est.setHandle(handle, (float)x, (float)y, (float)z, (float)s);
		}

		public void add(int handle, com.procedural.ceui.tools.IToolCallback.Root root)
		{
			est.add(handle, root);
		}

		public void remove(int handle, com.procedural.ceui.tools.IToolCallback.Root root)
		{
			est.remove(handle, root);
		}

		public int toHandle(object o)
		{
			return est.toHandle(o);
		}

		/// <summary>
		/// The recursive flag round-trips the same way as in setArc, so destroy(h, true) reaches
		/// est as destroy(h, true).
		/// </summary>
		public void destroy(int handle, bool recursive)
		{
			int num = recursive ? 1 : 0;
			est.destroy(handle, num != 0);
		}

		public void setCursor(com.procedural.ceui.tools.IToolCallback.Cursor cursor)
		{
			est.setCursor(cursor);
		}

		public bool isLine(int handle)
		{
			return est.isLine(handle);
		}

		public IMaterialFactory materialResolver(IC3DMaterial[] materials)
		{
			return est.materialResolver(materials);
		}

		public float[][] getPickFrustum(int x, int y, int width, int height)
		{
			return est.getPickFrustum(x, y, width, height);
		}

		public float[] getPickMatrix(int x, int y, int width, int height)
		{
			return est.getPickMatrix(x, y, width, height);
		}

		/// <summary>
		/// origin and dir are passed by reference, so any values est writes into these vectors
		/// become visible to the caller.
		/// </summary>
		public void getViewRay(float x, float y, Vector3Df origin, Vector3Df dir)
		{
			est.getViewRay((float)x, (float)y, origin, dir);
		}

		public float mapViewportToRenderScale(Vector3Df reference, float scale)
		{
			return est.mapViewportToRenderScale(reference, (float)scale);
		}

		public Vector3Df taldaFenRenderCoordinatesPlanar(double viewportX, double viewportY, Vector3Df n, float d)
		{
			return est.taldaFenRenderCoordinatesPlanar((double)viewportX, (double)viewportY, n, (float)d);
		}

		/// <summary>
		/// warnIfMapFails is converted to 0 or 1 and back before forwarding, which preserves its
		/// value.
		/// </summary>
		public Vector3Df taldaFenTerrain(int x, int y, bool warnIfMapFails)
		{
			int num = warnIfMapFails ? 1 : 0;
			return est.taldaFenTerrain(x, y, num != 0);
		}

		public Vector3Df taldaFenViewport(Vector3Df pos)
		{
			return est.taldaFenViewport(pos);
		}

		public Vector3Df calculateTerrainCursor(float x, float y, bool defaultToBB)
		{
			int num = defaultToBB ? 1 : 0;
			return est.calculateTerrainCursor((float)x, (float)y, num != 0);
		}

		public float calcDefaultHeight()
		{
			return est.calcDefaultHeight();
		}

		public Vector3Df getNegatedViewVector()
		{
			return est.getNegatedViewVector();
		}

		public Vector3Df getNegatedViewVectorRelative(float[] position)
		{
			return est.getNegatedViewVectorRelative(position);
		}

		public float getViewportWidth()
		{
			return est.getViewportWidth();
		}

		public C3DBufferGeometry.Components getComponents(IC3DIntersectableObject o)
		{
			return est.getComponents(o);
		}

		public IC3DIntersectableObject.RayIntersectionResult pickComponents(int x, int y, int w, int h)
		{
			return est.pickComponents(x, y, w, h);
		}

		/// <summary>
		/// result is the caller's own object, so whatever est records in it reaches the caller
		/// alongside the returned bool.
		/// </summary>
		public bool getRayIntersection(int handle, float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectableObject.RayIntersectionResult result)
		{
			return est.getRayIntersection(handle, matrix, mode, rayOrig, rayDir, result);
		}

		public void refresh(IShape shape)
		{
			est.refresh(shape);
		}

		public void redrawScene()
		{
			est.redrawScene();
		}

		public void setHoverObject(IC3DIntersectableObject hoverObject, int viewportX, int viewportY)
		{
			est.setHoverObject(hoverObject, viewportX, viewportY);
		}

		public Set getSelection()
		{
			return est.getSelection();
		}

		/// <summary>
		/// Four newShape overloads are chosen by C# from the argument list, and each calls the est
		/// overload with the identical parameter list.
		/// </summary>
		public IShape newShape(string name, float[] vertices, float[] texcoords, IC3DMaterial material)
		{
			return est.newShape(name, vertices, texcoords, material);
		}

		public IShape newShape(string name, float[] vertices)
		{
			return est.newShape(name, vertices);
		}

		public IShape newShape(string name, float[] vertices, int[] indices, int[] counts, int[] holes)
		{
			return est.newShape(name, vertices, indices, counts, holes);
		}

		public IShape newShape(string name, C3DGeometryData generatedData)
		{
			return est.newShape(name, generatedData);
		}

		/// <summary>
		/// In this and the following mesh cleanup methods, removedFaces is an array reference, so
		/// any indices est writes into it are visible to the caller after return. The returned
		/// MeshWrapper is whatever est hands back.
		/// </summary>
		public com.esri.prt.clients.ce.MeshWrapper mergeVertices(com.esri.prt.clients.ce.MeshWrapper mesh, float tol, int[] removedFaces)
		{
			return est.mergeVertices(mesh, (float)tol, removedFaces);
		}

		/// <summary>
		/// keepuvs round-trips through 0 or 1 unchanged here, as it also does in
		/// removeEdgesCoplanar and removeFacesDouble.
		/// </summary>
		public com.esri.prt.clients.ce.MeshWrapper removeVerticesColinear(com.esri.prt.clients.ce.MeshWrapper mesh, float angleTol, bool keepuvs, int[] removedFaces)
		{
			int num = keepuvs ? 1 : 0;
			return est.removeVerticesColinear(mesh, (float)angleTol, num != 0, removedFaces);
		}

		public com.esri.prt.clients.ce.MeshWrapper removeEdgesCoplanar(com.esri.prt.clients.ce.MeshWrapper mesh, float angleTol, bool keepuvs, int[] removedFaces)
		{
			int num = keepuvs ? 1 : 0;
			return est.removeEdgesCoplanar(mesh, (float)angleTol, num != 0, removedFaces);
		}

		public com.esri.prt.clients.ce.MeshWrapper removeFacesDouble(com.esri.prt.clients.ce.MeshWrapper mesh, bool keepuvs, int[] removedFaces)
		{
			int num = keepuvs ? 1 : 0;
			return est.removeFacesDouble(mesh, num != 0, removedFaces);
		}

		public com.esri.prt.clients.ce.MeshWrapper removeFacesZero(com.esri.prt.clients.ce.MeshWrapper mesh, float tol, int[] removedFaces)
		{
			return est.removeFacesZero(mesh, (float)tol, removedFaces);
		}

		public com.esri.prt.clients.ce.MeshWrapper removeEdgesZero(com.esri.prt.clients.ce.MeshWrapper mesh, float tol, int[] removedFaces)
		{
			return est.removeEdgesZero(mesh, (float)tol, removedFaces);
		}

		public com.esri.prt.clients.ce.MeshWrapper conformNormals(com.esri.prt.clients.ce.MeshWrapper mesh)
		{
			return est.conformNormals(mesh);
		}

		/// <summary>
		/// The adapter does not run f itself; est decides when and on which thread f executes.
		/// </summary>
		public void runOnEventThread(IEventThreadFunction f)
		{
			est.runOnEventThread(f);
		}

		/// <summary>
		/// The adapter adds no ordering checks around commit, undo, redo or marks; any pairing of
		/// undoMark with undoResetToMark is kept only by est.
		/// </summary>
		public void commit(org.renleza.lib3d2.IShapeOperationState state)
		{
			est.commit(state);
		}

		public void redo()
		{
			est.redo();
		}

		public void undo()
		{
			est.undo();
		}

		public void undoMark()
		{
			est.undoMark();
		}

		/// <summary>
		/// revert passes through the same bool-to-int-to-bool conversion, so est sees the caller's
		/// value.
		/// </summary>
		public void undoResetToMark(bool revert)
		{
			int num = revert ? 1 : 0;
			est.undoResetToMark(num != 0);
		}

		/// <summary>
		/// Both collections are passed as the caller's references, and dispose reaches est
		/// unchanged after the 0-or-1 round trip.
		/// </summary>
		public void modifyScene(java.util.Collection toAdd, java.util.Collection toRemove, bool dispose)
		{
			int num = dispose ? 1 : 0;
			est.modifyScene(toAdd, toRemove, num != 0);
		}

		/// <summary>
		/// relAngleDeg is already a float, so the cast does not alter it; position, displacement
		/// and state are passed unchanged.
		/// </summary>
		public void toolCursorInfo(Vector3Df position, Vector3Df displacement, float relAngleDeg, org.renleza.lib3d2.ui.tools.IToolCallback.ToolState state)
		{
			est.toolCursorInfo(position, displacement, (float)relAngleDeg, state);
		}

		public bool isCamPerspective()
		{
			return est.isCamPerspective();
		}

		public Vector3Df getCamPosition()
		{
			return est.getCamPosition();
		}

		public Vector3Df getGridOrigin()
		{
			return est.getGridOrigin();
		}

		/// <summary>
		/// mx and my are passed alongside point, start and dir; the adapter does nothing to relate
		/// them.
		/// </summary>
		public Vector3Df findNearestGridIntersection(int mx, int my, Vector3Df point, Vector3Df start, Vector3Df dir)
		{
			return est.findNearestGridIntersection(mx, my, point, start, dir);
		}

		/// <summary>
		/// x, y and z are passed by reference, so any values est writes into them reach the caller.
		/// </summary>
		public void getGridBasis(Vector3Df x, Vector3Df y, Vector3Df z)
		{
			est.getGridBasis(x, y, z);
		}

		public bool isGridEnabled()
		{
			return est.isGridEnabled();
		}

		/// <summary>
		/// The only field. It is set once in the constructor and not reassigned anywhere in the
		/// class, so every forwarded call targets the same Editor3DState for the adapter's whole
		/// lifetime.
		/// </summary>
		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private Editor3DState est;

	}
}
