/*
 * Scene-graph node that is either a leaf holding a flat array of point coordinates or a group
 * holding child nodes, and that answers bounding-box, vertex and selection queries for 3D tools.
 * Line leaves read their two endpoints from the shared editor state by handle, transform them with
 * a caller-supplied matrix and test them against the cube spanning -1 to 1 on each axis. All these
 * tests write into static scratch arrays shared by every instance, so calls must not overlap. When
 * LEAK_CHECK is set, constructors and dispose record each node in a static identity set with a
 * stack trace, and leakCheckBefore/leakCheckAfter report nodes created in between and not
 * disposed.
 */
namespace com.esri.tool.@internal
{
	using IdentityHashSet = org.renleza.collections.IdentityHashSet;
	using C3DBoundingBox = org.renleza.lib3d2.C3DBoundingBox;
	using IC3DIntersectableObject = org.renleza.lib3d2.IC3DIntersectableObject;
	using IC3DObject = org.renleza.lib3d2.IC3DObject;
	using IC3DVertexProvider = org.renleza.lib3d2.IC3DVertexProvider;
	using IC3DDisposable = org.renleza.lib3d2.IC3DDisposable;
	using IntersectionMode = org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode;
	using IntersectionModeRay = org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay;
	using RayIntersectionResult = org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult;
	using Vector3Df = org.renleza.math.Vector3Df;
	using TextUtil = org.renleza.util.TextUtilities;
	using IToolCallback = org.renleza.lib3d2.ui.tools.IToolCallback;
	using IntersectionUtilities = org.renleza.math.IntersectionUtilities;
	using OverlapUtilities = org.renleza.math.OverlapUtilities;
	using Utilities3D = org.renleza.math.Utilities3D;

	public class SceneNode : java.lang.Object, IC3DIntersectableObject, IC3DObject, IC3DVertexProvider, IC3DDisposable
	{

		/// <summary>
		/// Enable leak detection.
		/// </summary>
		public static bool LEAK_CHECK = false;

		/// <summary>
		/// Notified from constructors and dispose only while LEAK_CHECK is true; null means no
		/// notification.
		/// </summary>
		public static IObjectListener listener;

		/// <summary>
		/// Stack-trace text captured at construction when LEAK_CHECK is on; leakCheckAfter prints
		/// it for each leaked node.
		/// </summary>
		public string alloc;

		public string free;

		public string added;

		protected internal int handle;

		/// <summary>
		/// Null for leaf nodes; set only by the group constructor.
		/// </summary>
		protected internal SceneNode[] children;

		public Type type;

		public long nativeHandle;

		protected internal Editor3DState est;

		/// <summary>
		/// Three floats per point (x, y, z); null for group nodes.
		/// </summary>
		internal float[] points;

		internal int style;

		/// <summary>
		/// ---------------------
		/// Intersection Work
		/// ---------------------
		/// </summary>
		private static float[] boxcenter = new float[]{0f, 0f, 0f};
		/// <summary>
		/// Together with boxcenter this describes the cube from -1 to 1 on every axis, the region
		/// all transformed points are tested against.
		/// </summary>
		private static float[] halfsizes = new float[] {1f, 1f, 1f};

		/// <summary>
		/// Scratch output for transformed endpoints, overwritten by every intersection call on any
		/// node.
		/// </summary>
		private static float[] sTp0 = new float[3];
		private static float[] sTp1 = new float[3];

		private static IntersectionUtilities.LineLine3DResult lineResult = new IntersectionUtilities.LineLine3DResult();

		internal static float[][] trivertices = new float[][] {new float[3], new float[3], new float[3]};
		internal static Vector3Df[] trivectors = new Vector3Df[]{new Vector3Df(), new Vector3Df(), new Vector3Df()};
		internal static IntersectionUtilities.RayTriangle3DResult rayTri = new IntersectionUtilities.RayTriangle3DResult();

		/// <summary>
		/// Identity sets, so nodes are tracked by reference rather than by equals.
		/// </summary>
		private static java.util.Set nodes = new IdentityHashSet();

		private static java.util.Set checkpoint = new IdentityHashSet();

		public static void leakCheckBefore()
		{
			// Snapshots the live set even when LEAK_CHECK is off, so it must run before the code
			// being measured.
			checkpoint = new IdentityHashSet(nodes);
		}

		public static void leakCheckAfter()
		{
			if (!LEAK_CHECK)
			{
				return;
			}

			// Set difference: nodes live now that were not live at the checkpoint, e.g. 10 live
			// minus 7 snapshotted gives 3 reported leaks.
			IdentityHashSet copy = new IdentityHashSet(nodes);
			copy.removeAll(checkpoint);

			if (!copy.isEmpty())
			{
				global::java.lang.System.@out.println("------------- " + copy.size() + " SceneNode Leaks -------------");
				java.util.Iterator iter = copy.iterator();
				while (iter.hasNext())
				{
					SceneNode node = (SceneNode) iter.next();
					global::java.lang.System.@out.println(node.alloc);
				}
			}
		}

		public SceneNode(Editor3DState est, int handle, long nativeHandle, Type type, int style, int numPoints)
		{
			// Allocate memory for points instead of using arrays returned from editor.
			// This is because the allocation from editor has 4 bytes of overhead.  At 15K nodes
			// this wastes a LOT of RAM.  (15K * 4 (arrays) * 4 (overhead))
			this.est = est;
			this.nativeHandle = nativeHandle;
			this.handle = handle;
			this.type = type;
			this.style = style;
			// Zero-filled, sized for numPoints triples; for example 2 points give 6 floats, the
			// amount copyVertices reads.
			this.points = new float[numPoints * 3];

			if (LEAK_CHECK)
			{
				nodes.add(this);
				alloc = TextUtil.toString(new java.lang.Throwable());
				if (SceneNode.listener != null)
				{
					SceneNode.listener.alloc(((SceneNode) this));
				}
			}
		}

		/// <summary>
		/// Group constructor: no native handle (0) and no points, which makes getIntersection and
		/// getFaceCount return false and 0.
		/// </summary>
		public SceneNode(Editor3DState est, int handle, SceneNode[] children)
		{
			this.est = est;
			this.nativeHandle = 0L;
			this.handle = handle;
			this.children = children;
			this.type = SceneNode.Type.NODE;
			this.points = null;

			if (LEAK_CHECK)
			{
				nodes.add(this);
				alloc = TextUtil.toString(new java.lang.Throwable());
				if (SceneNode.listener != null)
				{
					SceneNode.listener.alloc(((SceneNode) this));
				}
			}
		}

		public virtual SceneNode[] getChildren()
		{
			return children;
		}

		public virtual int getId()
		{
			return handle;
		}

		public virtual int getStyle()
		{
			return style;
		}

		/// <summary>
		/// Replaces only the low four bits of style and keeps the rest; for example style 0x35 with
		/// setColor(0x1A) gives 0x30 | 0xA = 0x3A.
		/// </summary>
		public virtual void setColor(int style)
		{
			this.style = this.style & ~15;
			this.style = this.style | (style & 15);
		}

		public virtual void dispose()
		{
			if (LEAK_CHECK)
			{
				this.free = TextUtil.toString(new java.lang.Throwable());
				nodes.remove(this);
				if (SceneNode.listener != null)
				{
					SceneNode.listener.alloc(((SceneNode) this));
				}
			}
		}

		/// <summary>
		/// Only LINE nodes can be hit; the mode argument is not consulted. A hit first requires the
		/// segment to touch the unit cube after transformation, then the closest point between the
		/// ray and the line through A and B is reported.
		/// </summary>
		public virtual bool getRayIntersection(float[] matrix, IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, RayIntersectionResult result)
		{
			if (type == SceneNode.Type.LINE)
			{
				float[] A = est.getPoint(handle, 0).c;
				float[] B = est.getPoint(handle, 1).c;
				// A null result collection makes getSubIntersection test only, without adding this
				// node.
				if (getSubIntersection(matrix, IntersectionMode.INTERSECTS_OBJECT, null, A, B))
				{
					Vector3Df d0 = new Vector3Df(A);
					Vector3Df d1 = new Vector3Df(B);
					// The line is given as point d0 and direction B minus A; lineResult is static
					// and overwritten on each call.
					IntersectionUtilities.lineLine3D(rayOrig, rayDir, d0, d1.sub(d0), lineResult);
					result.add(((IC3DIntersectableObject) this), new Vector3Df(lineResult.p1), 0.1f);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Tests the segment node0-node1 after transforming both by matrix: intersect mode needs
		/// any overlap with the cube, the contain modes need both endpoints inside it; any other
		/// mode returns false.
		/// </summary>
		public virtual bool getSubIntersection(float[] matrix, IntersectionMode mode, global::java.util.Collection result, float[] node0, float[] node1)
		{
			float[] p0 = sTp0;
			float[] p1 = sTp1;
			if (mode == IntersectionMode.INTERSECTS_OBJECT)
			{
				Utilities3D.applyMatrix(matrix, node0, 0, p0);
				Utilities3D.applyMatrix(matrix, node1, 0, p1);

				if (OverlapUtilities.lineBox3D(boxcenter, halfsizes, p0, p1))
				{
					if (result != null)
					{
						result.add(((SceneNode) this));
					}
					return true;
				}
				return false;
			}
			if (mode == IntersectionMode.CONTAINS_OBJECT || mode == IntersectionMode.CONTAINS_COMPONENTS)
			{
				Utilities3D.applyMatrix(matrix, node0, 0, p0);
				if (!OverlapUtilities.pointBox3D(boxcenter, halfsizes, p0))
				{
					return false;
				}
				// Reuses p0 for the second endpoint because the first has already passed the test.
				Utilities3D.applyMatrix(matrix, node1, 0, p0);
				if (!OverlapUtilities.pointBox3D(boxcenter, halfsizes, p0))
				{
					return false;
				}
				if (result != null)
				{
					result.add(((SceneNode) this));
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Merges every point triple and, recursively, each child's box; a node with neither
		/// returns an empty box.
		/// </summary>
		public virtual C3DBoundingBox getBoundingBox()
		{
			C3DBoundingBox bb = new C3DBoundingBox();
			if (points != null)
			{
				for (int i = 0; i < points.Length; i += 3)
				{
					bb.add(points[i + 0], points[i + 1], points[i + 2]);
				}
			}
			if (children != null)
			{
				SceneNode[] ca = children;
				int len = ca.Length;
				for (int i = 0; i < len; i++)
				{
					SceneNode child = ca[i];
					bb.add(child.getBoundingBox());
				}
			}
			return bb;
		}

		public virtual int getFaceCount()
		{
			return nativeHandle == 0 || est.isLine(handle) ? 0 : 1;
		}

		public virtual bool getIntersection(float[] matrix, IntersectionMode mode, global::java.util.Collection result)
		{
			// Group nodes have nativeHandle 0 and are never selected here; non-LINE leaves also
			// fall through to false.
			if (nativeHandle == 0)
			{
				return false;
			}

			if (type == SceneNode.Type.LINE)
			{
				float[] p0 = sTp0;
				float[] p1 = sTp1;
				// Endpoints come from the editor state by handle and point index, not from the
				// local points array.
				float[] n0 = est.getPoint(handle, 0).c;
				float[] n1 = est.getPoint(handle, 1).c;

				if (mode == IntersectionMode.INTERSECTS_OBJECT)
				{
					Utilities3D.applyMatrix(matrix, n0, 0, p0);
					Utilities3D.applyMatrix(matrix, n1, 0, p1);

					if (OverlapUtilities.lineBox3D(boxcenter, halfsizes, p0, p1))
					{
						if (result != null)
						{
							result.add(((SceneNode) this));
						}
						return true;
					}
				}
				else if (mode == IntersectionMode.CONTAINS_OBJECT || mode == IntersectionMode.CONTAINS_COMPONENTS)
				{
					// Check both nodes against the frustum. 
					Utilities3D.applyMatrix(matrix, n0, 0, p0);

					if (OverlapUtilities.pointBox3D(boxcenter, halfsizes, p0))
					{
						Utilities3D.applyMatrix(matrix, n1, 0, p0);

						if (OverlapUtilities.pointBox3D(boxcenter, halfsizes, p0))
						{
							if (result != null)
							{
								result.add(((SceneNode) this));
							}
							return true;
						}
					}
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// POLYLINE, NODE and any other type report 0 vertices.
		/// </summary>
		public virtual int getVertexCount()
		{
			if (type == SceneNode.Type.ARC || type == SceneNode.Type.HANDLE)
			{
				return 1;
			}
			if (type == SceneNode.Type.LINE)
			{
				return 2;
			}
			if (type == SceneNode.Type.QUAD)
			{
				return 4;
			}

			return 0;
		}

		public virtual void copyVertices(float[] vertices, int offset)
		{
			// Always copies exactly six floats, two vertices, so points must hold at least that
			// many and vertices must have room from offset on.
			global::java.lang.System.arraycopy(points, 0, vertices, offset, 6);
		}

		public override string toString()
		{
			// Produces type, handle and native handle, then the style rendered by
			// IToolCallback.Style, followed by the point list for leaves.
			string s = type + "(" + handle + ":" + nativeHandle + "):" + IToolCallback.Style.style(style);
			if (points != null)
			{
				s += TextUtil.toString("[", ",", "]", points, 0);
			}
			return s;
		}

		/// <summary>
		/// Enumeration for node types.
		/// </summary>
		public sealed class Type : java.lang.Enum
		{
			public static SceneNode.Type LINE;
			public static SceneNode.Type QUAD;
			public static SceneNode.Type ARC;
			public static SceneNode.Type POLYLINE;
			public static SceneNode.Type HANDLE;
			public static SceneNode.Type NODE;
			private static SceneNode.Type[] VALUES;

			public static SceneNode.Type[] values()
			{
				// Returns a copy so callers cannot change the shared VALUES array.
				return (SceneNode.Type[]) VALUES.Clone();
			}

			private Type(string str, int i) : base(str, i)
			{
			}

			public static SceneNode.Type valueOf(string name)
			{
				return (SceneNode.Type)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<SceneNode.Type>.Value, name);
			}

			static Type()
			{
				// Ordinals follow this order, 0 for LINE through 5 for NODE, matching the order of
				// VALUES.
				LINE = new SceneNode.Type("LINE", 0);
				QUAD = new SceneNode.Type("QUAD", 1);
				ARC = new SceneNode.Type("ARC", 2);
				POLYLINE = new SceneNode.Type("POLYLINE", 3);
				HANDLE = new SceneNode.Type("HANDLE", 4);
				NODE = new SceneNode.Type("NODE", 5);
				VALUES = new SceneNode.Type[]{LINE, QUAD, ARC, POLYLINE, HANDLE, NODE};
			}

		}
	}

}
