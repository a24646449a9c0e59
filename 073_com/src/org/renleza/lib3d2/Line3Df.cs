/*
 * Holds a line segment between two endpoints and answers intersection and vertex queries for it.
 * getIntersection maps both endpoints through a matrix and tests them against the box spanned by
 * Vector3Df.ZERO and Vector3Df.ONE. Depending on the mode, it checks either that the segment
 * overlaps the box or that both endpoints lie inside it. getRayIntersection reuses the overlap
 * test before computing a point against the ray. The static scratch buffers are shared by all
 * instances and are overwritten on each call.
 */
using System;

using org.renleza.lib3d2;
using org.renleza.math;
using java.lang;
using java.util;

namespace org.renleza.lib3d2
{


	using IntersectionMode = org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode;
	using IntersectionModeRay = org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay;
	using RayIntersectionResult = org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult;
	using LineLine3DResult = org.renleza.math.IntersectionUtilities.LineLine3DResult;
	using Utilities3D = org.renleza.math.Utilities3D;
	using Vector3Df = org.renleza.math.Vector3Df;

	internal sealed class Line3Df : java.lang.Object, IC3DIntersectableObject, IC3DVertexProvider
	{

		private Vector3Df v0, v1;

	/// <summary>
	/// Holds the transformed endpoints and is reused between calls instead of being allocated per
	/// query.
	/// </summary>
	private static readonly float[] sTp0 = new float[3];
	private static readonly float[] sTp1 = new float[3];

	private static readonly LineLine3DResult tmpResult = new LineLine3DResult();

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public Vector3Df getV0()
	{
		return v0;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public Vector3Df getV1()
	{
		return v1;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public bool getIntersection(float[] matrix, IntersectionMode mode, Collection result)
	{

		// For an overlap query the whole transformed segment is tested first; if it misses the
		// box, control falls through to the endpoint check below, which can still return true.
		if (mode == IntersectionMode.INTERSECTS_OBJECT)
		{
			Utilities3D.applyMatrix(matrix, v0.c, 0, sTp0);
			Utilities3D.applyMatrix(matrix, v1.c, 0, sTp1);

			if (OverlapUtilities.lineBox3D(Vector3Df.ZERO.c, Vector3Df.ONE.c, sTp0, sTp1))
			{
				if (result != null)
				{
					result.add(this);
				}
				return true;
			}
		}
		else if (mode != IntersectionMode.CONTAINS_OBJECT && mode != IntersectionMode.CONTAINS_COMPONENTS)
		{
			return false;
		}

		// Containment needs both transformed endpoints inside the box; v1 is transformed only once
		// v0 passes.
		Utilities3D.applyMatrix(matrix, v0.c, 0, sTp0);
		if (!OverlapUtilities.pointBox3D(Vector3Df.ZERO.c, Vector3Df.ONE.c, sTp0))
		{
			return false;
		}

		Utilities3D.applyMatrix(matrix, v1.c, 0, sTp1);
		if (!OverlapUtilities.pointBox3D(Vector3Df.ZERO.c, Vector3Df.ONE.c, sTp1))
		{
			return false;
		}

		if (result != null)
		{
			result.add(this);
		}
		return true;
	}

	/// <summary>
	/// Allocates its own two vectors and sets them from the arguments rather than keeping the
	/// caller's references.
	/// </summary>
	public Line3Df(Vector3Df p0, Vector3Df p1)
	{
		v0 = new Vector3Df();
		v1 = new Vector3Df();

		v0.set(p0);
		v1.set(p1);
	}

	public Vector3Df getDir()
	{
		return v1.sub(v0).normalize();
	}

	/// <summary>
	/// True when the endpoints differ; for example (0,0,0) and (0,0,1) give a squared distance of
	/// 1.
	/// </summary>
	public bool isValidLine()
	{
		return v0.distanceSquared(v1) > 0;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public C3DBoundingBox getBoundingBox()
	{
		return null;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public int getFaceCount()
	{
		return 0;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public bool getRayIntersection(float[] matrix, IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, RayIntersectionResult toAdd)
	{
		// The box test runs with a null collection, so nothing is recorded there; only the point
		// from the line-line computation is added to toAdd.
		if (getIntersection(matrix, IntersectionMode.INTERSECTS_OBJECT, null))
		{

			IntersectionUtilities.lineLine3D(rayOrig, rayDir, v0.vec(), v1.sub(v0), tmpResult);
			toAdd.add(this, new Vector3Df(tmpResult.p1), 0.1f);
			return true;
		}
		else
		{
			return false;
		}
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public bool intersectsRay(Vector3Df rayOrig, Vector3Df rayDir)
	{
		return false;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public int getVertexCount()
	{
		return 2;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public void copyVertices(float[] vertices, int offset)
	{
		// Writes six floats from offset onward, x, y, z of v0 and then of v1, matching a vertex
		// count of 2; the array must have room up to offset + 5.
		vertices[offset + 0] = v0.x();
		vertices[offset + 1] = v0.y();
		vertices[offset + 2] = v0.z();

		vertices[offset + 3] = v1.x();
		vertices[offset + 4] = v1.y();
		vertices[offset + 5] = v1.z();
	}

	public bool geomEquals(Line3Df other)
	{
		if (other == this)
		{
			return true;
		}
		// Endpoints must match within 0.00001 in either order, so the segment (0,0,0)-(1,0,0)
		// equals (1,0,0)-(0,0,0).
		bool eq0 = v0.distance(other.v0) < 0.00001f;
		bool eq1 = v1.distance(other.v1) < 0.00001f;
		bool swap0 = v0.distance(other.v1) < 0.00001f;
		bool swap1 = v1.distance(other.v0) < 0.00001f;

		return (eq0 && eq1) || (swap0 && swap1);
	}

	} // class Line3Df

} // namespace org.renleza.lib3d2
