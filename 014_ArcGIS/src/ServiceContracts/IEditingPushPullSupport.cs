/*
 * Declares a COM interface, reached through IUnknown, by which managed code creates, updates and
 * destroys shapes, handles and lines in a viewer, sets materials and colors, and queries the
 * camera, snapping and coordinate transforms. Every call takes a viewer ID first. The shape-level
 * calls also name their target by a 64-bit shape ID, which the Create, Set, SetEnabled and Destroy
 * calls all share.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ServiceContracts
{
	/// <summary>
	/// ComImport with this Guid binds the declaration to an existing COM interface, so the members
	/// must stay in this order to match its vtable. Reordering or inserting a method would make
	/// calls land on the wrong slot.
	/// </summary>
	[ComImport()]
	[Guid("EF02DB3A-71BB-449B-8714-2E225F3DB79B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IEditingPushPullSupport
	{
		// Methods:
		void Start(Int32 viewerID, Int32 layerID, System.Int64 oid);
		void Stop(Int32 viewerID);
		void CreateHandle(Int32 viewerID, System.Int64 shapeID, float x, float y, float z, float s);
		void CreateLine(Int32 viewerID, System.Int64 shapeID, Int32 style, Int32 numPoints);
		void CreateShape(Int32 viewerID, System.Int64 shapeID);
		void Destroy(Int32 viewerID, System.Int64 shapeID);
		void GetCamera(Int32 viewerID, out Int32 width, out Int32 height, out double x, out double y, out double z, out double ux, out double uy, out double uz, out double ax, out double ay, out double az, out double near, out double far, out double fov, out double[] cameraTransform);
		void SetEnabled(Int32 viewerID, System.Int64 shapeID, bool enabled);
		void SetHandle(Int32 viewerID, System.Int64 shapeID, float x, float y, float z, float s);
		void SetPoints(Int32 viewerID, System.Int64 shapeID, float[] floats);
		void SetShape(Int32 viewerID, System.Int64 shapeID, Int32[] indexes, float[] edges, float[] positions, Int32[] faceTriangles, float[] triangles, Int32[] materialIDs, bool hasUVs, bool closedPolygon, Int32[] selectedFaceIndices, Int32[] selectedEdgeIndices, Int32[] selectedVertexIndices);
		void SetStyle(Int32 viewerID, System.Int64 shapeID, Int32 style);
		void SetMaterial(Int32 viewerID, Int32 materialID, byte[] textureBuffer, Int32 width, Int32 height, Int32 bpp, bool isJPEG);
		void SetMaterialColor(Int32 viewerID, Int32 materialID, Int32 red255, Int32 green255, Int32 blue255, Int32 alpha100);
		void SnapClientToWorld(Int32 viewerID, Int32 cx, Int32 cy, out bool didSnap, out double snapX, out double snapY, out double worldSnapX, out double worldSnapY, out double worldSnapZ);
		/// <summary>
		/// In and Out marshal the array as a SAFEARRAY of doubles in both directions, so the
		/// results are written back into coords. The forward flag picks which way the transform
		/// runs.
		/// </summary>
		void TransformCoords(Int32 viewerID, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] coords, bool forward);
		void SetMultipatchLocation(Int32 viewerID, double x, double y, double z);
		void SetColor(Int32 viewerID, string color, string edgeColor);
		double ConvertDistanceToMapUnits(Int32 viewerID, double x, double y, double z, double dist);
		void IsStereoMode(out bool isStereoMode);
		void WorldToClient(Int32 viewerID, double x, double y, double z, out Int32 cx, out Int32 cy);
	}
}
