/*
 * Represents one node of the editor's scene graph: a leaf carries an editor handle, a native
 * handle, a type, a style and a flat buffer of xyz points, while a NODE groups child nodes and has
 * no points or native handle. Intersection and ray tests apply only to LINE nodes; they read the
 * endpoints from the editor state, transform them by the given matrix and test them against a
 * fixed cube centred at the origin. A bounding box combines a node's own points with its
 * children's boxes. When LEAK_CHECK is set, the constructors and Dispose record stack traces, keep
 * a static identity set of live nodes and notify an optional listener.
 */
using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.util;

namespace com.esri.tool.impl
{

	internal class SceneNode : IC3DIntersectableObject, IC3DObject, ISelectable, IC3DVertexProvider, IC3DDisposable
	{
        /// <summary>
        /// Together with halfsizes this defines the test cube from -1 to 1 on each axis, so a line
        /// counts as hit when its transformed endpoints reach that cube.
        /// </summary>
        private static readonly float[] boxcenter = new float[3];
        private static readonly float[] halfsizes = new float[]{1f, 1f, 1f};
		internal static readonly float[][] trivertices = new float[][]
		{
			new float[3], new float[3], new float[3]
		};
		internal static readonly Vector3Df[] trivectors = new Vector3Df[]{ new Vector3Df(), new Vector3Df(), new Vector3Df() };
		internal static readonly IntersectionUtilities.RayTriangle3DResult rayTri = new IntersectionUtilities.RayTriangle3DResult();
		private static readonly IntersectionUtilities.LineLine3DResult lineResult = new IntersectionUtilities.LineLine3DResult();
		internal static bool LEAK_CHECK;

        /// <summary>
        /// Scratch buffers shared by all instances; every intersection call overwrites them, so
        /// their contents must not be kept between calls.
        /// </summary>
        private static readonly float[] sTp0 = new float[3];
        private static readonly float[] sTp1 = new float[3];
		internal static IObjectListener<SceneNode> listener;
		internal string alloc = null;
		internal string dispose = null;
		internal string added = null;
		/// <summary>
		/// Identity set of live nodes while LEAK_CHECK is on, so nodes that compare equal are still
		/// tracked separately.
		/// </summary>
		private static readonly ISet<SceneNode> nodes = new IdentityHashSet<SceneNode>();
        private static ISet<SceneNode> checkpoint = new IdentityHashSet<SceneNode>();

		internal enum Type
		{
			LINE, QUAD, ARC, POLYLINE, HANDLE, NODE
		}

		protected internal readonly int handle;
		protected internal SceneNode[] children;
		internal readonly Type type;
		internal long nativeHandle;
		protected internal readonly Editor3DState est;
		internal readonly float[] points;
		internal int style;
		internal SceneNode(Editor3DState est, int handle, long nativeHandle, Type type, int style, int numPoints)
		{
			this.est = est;
			this.nativeHandle = nativeHandle;
			this.handle = handle;
			this.type = type;
			this.style = style;
			// Three floats per point, so a QUAD with 4 points gets 12.
			this.points = new float[numPoints * 3];
			// Tracking happens only if LEAK_CHECK was set before construction; nodes created
			// earlier are never added.
			if (LEAK_CHECK)
			{
				nodes.Add(this);
				alloc = Environment.StackTrace;
				if (listener != null)
				{
					listener.Alloc(this);
				}
			}
		}
		internal SceneNode(Editor3DState est, int handle, SceneNode[] children)
		{
			this.est = est;
			nativeHandle = 0;
			this.handle = handle;
			this.children = children;
			this.type = Type.NODE;
			points = null;
			if (LEAK_CHECK)
			{
				nodes.Add(this);
				alloc = Environment.StackTrace;
				if (listener != null)
				{
					listener.Alloc(this);
				}
			}
		}
		internal virtual int Id
		{
			get
			{
				return handle;
			}
		}
		internal virtual SceneNode[] Children
		{
			get
			{
				return children;
			}
		}
		int IC3DObject.FaceCount
		{
			get
			{
				// A node counts as one face only when it has a native handle and the editor does
				// not report its handle as a line.
				return nativeHandle != 0 && !est.IsLine(handle) ? 1 : 0;
			}
		}
		bool IC3DIntersectableObject.GetIntersection(float[] matrix, IntersectionMode mode, ICollection<ISelectable> result)
		{
			if (nativeHandle == 0)
			{
				return false;
			}
			if (type == Type.LINE)
			{
				float[] p0 = sTp0, p1 = sTp1;
				// The endpoints come from the editor state, not from the points buffer.
				float[] n0 = est.GetPoint(handle, 0).c, n1 = est.GetPoint(handle, 1).c;
				switch (mode)
				{
					case IntersectionMode.INTERSECTS_OBJECT:
						Utilities3D.ApplyMatrix(matrix, n0, 0, p0);
						Utilities3D.ApplyMatrix(matrix, n1, 0, p1);
						// Example: endpoints transformed to (0.5,0,0) and (3,0,0) cross the cube
						// and count as a hit; CONTAINS_OBJECT and WITHIN_OBJECT need both
						// transformed endpoints inside it, so that line would fail them.
						if (OverlapUtilities.LineBox3D(boxcenter, halfsizes, p0, p1))
						{
							if (result != null)
								result.Add(this);
							return true;
						}
						break;
					case IntersectionMode.CONTAINS_OBJECT:
					case IntersectionMode.WITHIN_OBJECT:
						Utilities3D.ApplyMatrix(matrix, n0, 0, p0);
						if (OverlapUtilities.PointBox3D(boxcenter, halfsizes, p0))
						{
							// p0 is reused for the second endpoint because only a yes or no
							// containment answer is needed.
							Utilities3D.ApplyMatrix(matrix, n1, 0, p0);
							if (OverlapUtilities.PointBox3D(boxcenter, halfsizes, p0))
							{
								if (result != null)
									result.Add(this);
								return true;
							}
						}
						break;
				}
			}
			
			return false;
		}

		public bool GetRayIntersection(float[] matrix, IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, RayIntersectionResult result)
		{
			if (type == Type.LINE)
			{
				float[] n0 = est.GetPoint(handle, 0).c, n1 = est.GetPoint(handle, 1).c;
				// The transformed segment must first touch the cube; only then is the closest
				// point between the ray and the line computed.
				if (GetSubIntersection(matrix, IntersectionMode.INTERSECTS_OBJECT, null, n0, n1))
				{
					float[] p0 = n0, p1 = n1;
					Vector3Df lineFrom = new Vector3Df(p0);
					Vector3Df lineTo = new Vector3Df(p1);
					IntersectionUtilities.LineLine3D(rayOrig, rayDir, lineFrom, lineTo.Sub(lineFrom), lineResult);
					// lineResult.p1 from LineLine3D is registered with PREFERENCE_EDGE, so this
					// line is offered as an edge hit.
					result.Add(this, new Vector3Df(lineResult.p1), IC3DIntersectableObject.PREFERENCE_EDGE);
					return true;
				}
				else
				{
					return false;
				}
			}
			
			return false;
		}

		/// <summary>
		/// The same cube test as GetIntersection but on endpoints supplied by the caller; on a hit
		/// this node is added to result when result is not null.
		/// </summary>
		internal virtual bool GetSubIntersection(float[] matrix, IntersectionMode mode, ICollection<IC3DIntersectableObject> result, 
			float[] node0, float[] node1)
		{
			float[] d = sTp0, e = sTp1;
			switch (mode)
			{
				case IntersectionMode.INTERSECTS_OBJECT:
					Utilities3D.ApplyMatrix(matrix, node0, 0, d);
					Utilities3D.ApplyMatrix(matrix, node1, 0, e);
					if (OverlapUtilities.LineBox3D(boxcenter, halfsizes, d, e))
					{
						if (result != null)
							result.Add(this);
						return true;
					}
					break;
				case IntersectionMode.CONTAINS_OBJECT:
				case IntersectionMode.WITHIN_OBJECT:
					Utilities3D.ApplyMatrix(matrix, node0, 0, d);
					if (OverlapUtilities.PointBox3D(boxcenter, halfsizes, d))
					{
						Utilities3D.ApplyMatrix(matrix, node1, 0, d);
						if (OverlapUtilities.PointBox3D(boxcenter, halfsizes, d))
						{
							if (result != null)
								result.Add(this);
							return true;
						}
					}
					break;
			}
			
			return false;
		}

		int IC3DVertexProvider.VertexCount
		{
			get
			{
				// POLYLINE and NODE report 0 vertices.
				switch (type)
				{
					case Type.ARC:
					case Type.HANDLE:
						return 1;
					case Type.LINE:
						return 2;
					case Type.QUAD:
						return 4;
				}
				return 0;
			}
		}

		/// <summary>
		/// Copies the reported vertex count as xyz triples, as far as the point buffer holds them.
		/// </summary>
		void IC3DVertexProvider.CopyVertices(float[] vertices, int offset)
		{
			if (points == null)
				return;
			// Example: a QUAD with a 4-point buffer copies 12 floats, while a POLYLINE reports 0
			// vertices, so nothing is copied even when it has points.
			Array.Copy(points, 0, vertices, offset, Math.Min(points.Length, ((IC3DVertexProvider)this).VertexCount * 3));
		}

		internal virtual void setColor(int style)
		{
			// Only the low 4 bits change: style 0x35 with setColor(0x17) becomes 0x37, keeping the
			// upper bits of the old style and dropping those of the argument.
			this.style &= ~15;
			this.style |= style & 15;
		}

		internal virtual int Style
		{
			get
			{
				return style;
			}
		}

		public C3DBoundingBox BoundingBox
		{
            get
            {
                // Works recursively, and a node with neither points nor children yields an empty
                // box.
                var box = new C3DBoundingBox();
                if (points != null)
                {
                    for (var i = 0; i < points.Length; i += 3)
                    {
                        box.Add(points[i + 0], points[i + 1], points[i + 2]);
                    }
                }
                if (children != null)
                {
                    foreach (var child in children)
                    {
                        box.Add(child.BoundingBox);
                    }
                }
                return box;
            }
		}

		internal static void LeakCheckBefore()
		{
			// Takes the snapshot whether or not LEAK_CHECK is set.
			checkpoint = new IdentityHashSet<SceneNode>(nodes);
		}

		internal static void LeakCheckAfter()
		{
			if (LEAK_CHECK)
			{
				// Computes the nodes tracked now that were not in the last checkpoint, that is,
				// nodes allocated since then and not yet disposed.
				ISet<SceneNode> s = new IdentityHashSet<SceneNode>(nodes);
				CollectionsExtension.RemoveAll(s, checkpoint);
			}
		}

		public void Dispose()
		{
			// Only bookkeeping happens here; with LEAK_CHECK off, Dispose does nothing.
			if (LEAK_CHECK)
			{
				dispose = Environment.StackTrace;
				nodes.Remove(this);
				if (listener != null)
				{
					listener.Dispose(this);
				}
			}
		}

		public override string ToString()
		{
			// The result reads like LINE(5:1234): followed by the style names, the point list if
			// there is one, and the child count or <null>.
			string s = type.ToString() + "(" + handle + ":" + nativeHandle + "):" + StyleUtils.IntToStyles(style);
			if (points != null)
			{
				s += TextUtilities.ToString("[", ",", "]", points, 0);
			}
			s += children == null ? ", chs:<null>" : ", chs:" + children.Length;
			return s;
		}
	}

}
