/*
 * Turns a mouse position in screen pixels into a world point for editor tools. screenToWorldPoint
 * first runs a snap, which also marks the snapped face as the hover object. It then returns the
 * snapped position, or the terrain cursor when nothing was snapped. checkWorldPoint rejects points
 * outside the camera's near/far depth range, and checkedScreenToWorldPoint chains the two steps.
 * unsnap undoes a snap and clears the hover object.
 */
using System;
using System.Runtime.CompilerServices;

using com.esri.prt.clients.ce;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using com.procedural.ceui;
using com.procedural.cga;
using org.renleza.math;
using org.renleza.lib3d2;
using org.renleza.lib3d2.snapper;
using org.renleza.ui.hid;
using IKVM.Attributes;


namespace com.procedural.ceui.tools
{
	[Modifiers(Modifiers.Final | Modifiers.Super, true)]
	internal sealed class ToolUtilities : global::java.lang.Object
	{
		/// <summary>
		/// Built once in the static constructor; getLastTerrainMap hands out this same instance
		/// each time rather than a new one.
		/// </summary>
		private static Vector3Df lastTerrainMap;

		[LineNumberTable(new byte[]
		{
			159, 129, 162, 109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Vector3Df checkedScreenToWorldPoint(Editor3DState est, int x, int y, SnapTargets snapTargets, IToolOptions options)
		{
			Vector3Df vector = screenToWorldPoint(est, x, y, snapTargets, options);
			return checkWorldPoint(est, vector);
		}

		[LineNumberTable(new byte[]
		{
			159, 133, 162, 104, 100, 103,
			108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void unsnap(Editor3DState est)
		{
			// The snapper may be absent here, so it is checked, but the hover object is cleared
			// either way.
			Snapper snapper = est.getSnapper();
			if (snapper != null)
			{
				snapper.unsnap();
			}
			est.setHoverObject(null, -1, -1);
		}

		[LineNumberTable(new byte[]
		{
			159, 134, 98, 104, 111, 113
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void snap(Editor3DState est, int x, int y, SnapTargets snapTargets, IToolOptions options)
		{
			// Precondition: est must have a snapper, because unlike unsnap this method does not
			// test for null before calling it.
			Snapper snapper = est.getSnapper();
			snapper.snap((float)x, (float)y, snapTargets, options);
			est.setHoverObject(snapper.getSnapFace(), -1, -1);
		}

		[LineNumberTable(new byte[]
		{
			159, 131, 130, 104, 108, 105,
			138
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Vector3Df screenToWorldPoint(Editor3DState est, int x, int y, SnapTargets snapTargets, IToolOptions options)
		{
			Snapper snapper = est.getSnapper();
			// The snap has to run before getSnapPosition, since the position read next is the
			// result of this snap.
			snap(est, x, y, snapTargets, options);
			Vector3Df vector = snapper.getSnapPosition();
			// A null snap position falls back to the terrain cursor; checkWorldPoint accepts a
			// null point and returns null for it.
			if (vector != null)
			{
				return vector;
			}
			return est.getTerrainCursor();
		}

		[LineNumberTable(new byte[]
		{
			159, 138, 66, 100, 131, 99,
			104, 137, 110, 138, 121, 113,
			99
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Vector3Df checkWorldPoint(Editor3DState est, Vector3Df pos)
		{
			if (pos == null)
			{
				return null;
			}
			Vector3Df vector = pos;
			Vector3Df camPosition = est.getCamPosition();
			// Negating the negated view vector gives the forward direction, and its dot product
			// with the camera-to-point offset is the point's signed depth along that direction.
			// Example: camera at the origin looking along (0,0,1), point (2,0,5): depth 5 is kept
			// for near 0.1 and far 1000, while a point at z = -3 gives -3 and is rejected as
			// behind the camera.
			Vector3Df v1 = vector.sub(camPosition);
			Vector3Df v2 = est.getNegatedViewVector().negate(null);
			float val = v2.dot(v1);
			// A perspective camera uses getNear and any other camera uses getSceneNear; both
			// bounds are strict, so a point exactly on either plane is rejected.
			float val2 = (!est.isCamPerspective()) ? est.getSceneNear() : est.getNear();
			if (val > val2 && val < est.getFar())
			{
				return pos;
			}
			return null;
		}

		[LineNumberTable(12)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private ToolUtilities()
		{
		}

		[LineNumberTable(62)]
		public static Vector3Df getLastTerrainMap()
		{
			return lastTerrainMap;
		}

		[LineNumberTable(60)]
		static ToolUtilities()
		{
			lastTerrainMap = new Vector3Df();
		}
	}
}
