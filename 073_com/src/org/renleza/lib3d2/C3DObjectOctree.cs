/*
 * Keeps intersectable objects in an octree whose root cube is centred at midp with half edge
 * halfDim; each object goes to the deepest node whose cube holds its whole bounding box, and an
 * identity map records that node's index. Adding walks down from the root with CADDER, which
 * increments every node on the path. Removing walks from the stored node back up to the root with
 * CREMOVER, which decrements the same nodes. validateGrow and validateShrink test whether the cube
 * must change and, if so, take every object out, rebuild midp and halfDim, and add them all back.
 * The query methods set node indices in a caller-supplied BitSet and skip subtrees that report
 * themselves empty.
 */
using System;

using org.renleza.collections;
using org.renleza.math;
using org.renleza.util;
using IdentityHashMap = java.util.IdentityHashMap;

using bool8 = System.Boolean;
using bool32 = System.Boolean;
using decimal64 = System.Double;
using float32 = System.Single;
using float64 = System.Double;
using int16 = System.Int16;
using int32 = System.Int32;
using int64 = System.Int64;
using int8 = System.SByte;
using uint16 = System.UInt16;
using uint32 = System.UInt32;
using uint64 = System.UInt64;
using uint8 = System.Byte;

namespace org.renleza.lib3d2
{
	internal sealed class C3DObjectOctree : C3DOctree
	{
		public const bool32 DBG = false;
		
		/// <summary>
		/// World-space centre of the root cube (x, y, z). The node cubes are placed relative to it,
		/// so it may only change inside resize, the constructor and tryLowerMidpoint.
		/// </summary>
		internal float[] midp;
		
		/// <summary>
		/// Half edge of the root cube. It starts equal to halfDimMin, and resize keeps it at
		/// halfDimMin times a power of two.
		/// </summary>
		internal float32 halfDim;
		
		internal float32 halfDimMin;
		
		/// <summary>
		/// Identity-keyed map from each stored object to the Integer index of the node holding it.
		/// It is the authority for contains, isEmpty, getAll and the exact bounding box.
		/// </summary>
		private IdentityHashMap object2node;
		
		/// <summary>
		/// Snapshot of the map's keys, rebuilt lazily; every change to the membership sets it back
		/// to null.
		/// </summary>
		private IC3DIntersectableObject[] allCache;
		
		/// <summary>
		/// Scratch space for compCoords, shared by every call on this instance.
		/// </summary>
		private int32[] tempInt3;
		
		private static readonly C3DObjectOctree.IOctreeVisitor CADDER;
		
		private static readonly C3DObjectOctree.IOctreeVisitor CREMOVER;
		
		/// <summary>
		/// Static scratch arrays used by compBoundingBoxApprox; every instance shares them.
		/// </summary>
		private static readonly float[] tmpMidp;
		
		private static readonly float[] tmpHalfDim;
		
		private static readonly Vector3Df tmpP;
		
		internal const bool oq = true;
		
		public static void os()
		{
		}
		
		/// <summary>
		/// The root starts centred at the origin. Because halfDim equals halfDimMin here,
		/// tryLowerMidpoint(0) lowers y whenever halfDim is positive; for halfDim 100 the centre
		/// becomes (0, -10, 0).
		/// </summary>
		public C3DObjectOctree(int32 depth, float32 halfDim) : base(depth)
		{
			this.tempInt3 = new int32[3];
			this.midp = new float[3];
			this.halfDim = halfDim;
			this.halfDimMin = halfDim;
			this.object2node = new IdentityHashMap();
			this.tryLowerMidpoint(0f);
		}
		
		/// <summary>
		/// Each finder does its whole walk inside its constructor and is then discarded. Bits are
		/// only ever set, so the caller must clear output first.
		/// </summary>
		internal void findIntersectingNodes(C3DBoundingBox bb, java.util.BitSet output)
		{
			new C3DObjectOctree.CChildrenCollector(this, bb, output);
		}
		
		internal void findVisibleNodes(float[][] frustum, java.util.BitSet output)
		{
			new C3DObjectOctree.CVisibleNodeFinder(this, frustum, output);
		}
		
		internal void findAllNodes(java.util.BitSet output)
		{
			new C3DObjectOctree.CAllNodeFinder(this, output);
		}
		
		/// <summary>
		/// True when the valid box reaches past the root cube on any axis; a box that only touches
		/// a face still counts as inside. ext holds the minimum x, y, z in 0 to 2 and the maximum
		/// in 3 to 5.
		/// </summary>
		private bool grow(C3DBoundingBox toAdd)
		{
			bool result;
			if (!toAdd.isValid())
			{
				result = false;
			}
			else
			{
				float[] ext = toAdd.ext;
				float[] center = this.midp;
				float32 dim = this.halfDim;
				bool32 outside;
				if (ext[3] > center[0] + dim || ext[0] < center[0] - dim || ext[4] > center[1] + dim || ext[1] < center[1] - dim || ext[5] > center[2] + dim || ext[2] < center[2] - dim)
				{
					outside = true;
				}
				else
				{
					outside = false;
				}
				result = outside;
			}
			return result;
		}
		
		/// <summary>
		/// Exact union of the current bounding boxes of all mapped objects.
		/// </summary>
		public C3DBoundingBox compBoundingBox()
		{
			C3DBoundingBox bbox = new C3DBoundingBox();
			java.util.Iterator iterator = this.object2node.keySet().iterator();
			while (iterator.hasNext())
			{
				IC3DIntersectableObject obj = (IC3DIntersectableObject)iterator.next();
				bbox.@add(obj.getBoundingBox());
			}
			return bbox;
		}
		
		/// <summary>
		/// Every object comes out first because its node placement depends on midp and halfDim; the
		/// objects are then added again under the new geometry.
		/// </summary>
		private void resize(C3DBoundingBox bb)
		{
			IC3DIntersectableObject[] objects = this.removeAll();
			this.midp = bb.getCenter().c;
			float32 maxExtent = 0f;
			for (int32 i = 0; i < 3; i++)
			{
				maxExtent = java.lang.Math.max(bb.ext[3 + i] - bb.ext[i], maxExtent);
			}
			// Doubling from halfDimMin finds the smallest power-of-two size that still covers the
			// largest extent. For halfDimMin 10 and extents 30, 50, 8, halfExtent is 25, and
			// halfDim goes 10, 20, 40.
			float32 halfExtent = maxExtent * 0.5f;
			this.halfDim = this.halfDimMin;
			while (this.halfDim < halfExtent)
			{
				this.halfDim = this.halfDim * 2f;
			}
			// Lowering is allowed only when the y spare room is more than 0.2*halfDimMin, while
			// the shift is 0.1*halfDimMin, so the box stays inside the cube.
			this.tryLowerMidpoint(0.5f * (bb.ext[4] - bb.ext[1]));
			for (int32 i = 0; i < objects.Length; i++)
			{
				this.@add(objects[i]);
			}
		}
		
		/// <summary>
		/// True when the cube is above its minimum size and the approximate content fits in each
		/// axis within halfDim, which is the full edge of a cube half as large.
		/// </summary>
		private bool shrink()
		{
			C3DBoundingBox c3DBoundingBox = this.compBoundingBoxApprox();
			bool result;
			if (!c3DBoundingBox.isValid())
			{
				result = false;
			}
			else
			{
				float[] ext = c3DBoundingBox.ext;
				float32 num = this.halfDim;
				bool32 canShrink;
				if (num > this.halfDimMin && ext[3] - ext[0] < num && ext[4] - ext[1] < num && ext[5] - ext[2] < num)
				{
					canShrink = true;
				}
				else
				{
					canShrink = false;
				}
				result = canShrink;
			}
			return result;
		}
		
		/// <summary>
		/// getAll is read before the clear, so the caller receives the membership as it was.
		/// </summary>
		public IC3DIntersectableObject[] removeAll()
		{
			IC3DIntersectableObject[] all = this.getAll();
			this.clear();
			this.object2node.clear();
			this.allCache = null;
			return all;
		}
		
		/// <summary>
		/// Objects with a null or invalid box are silently ignored and never mapped. Adding an
		/// object that is already present increments the path again and overwrites its map entry.
		/// </summary>
		public void @add(IC3DIntersectableObject obj)
		{
			C3DBoundingBox boundingBox = obj.getBoundingBox();
			if (boundingBox != null)
			{
				if (boundingBox.isValid())
				{
					int32 num = this.findNode((IC3DObject)obj, C3DObjectOctree.CADDER);
					this.getNode(num).@add(obj);
					this.object2node.put(obj, java.lang.Integer.valueOf(num));
					this.allCache = null;
				}
			}
		}
		
		/// <summary>
		/// Works from the recorded node index and not from the object's current box, so an object
		/// that has moved is still taken out of the right node. It returns true for any mapped
		/// object, even when the node's list no longer holds it, but decrements only when the list
		/// does.
		/// </summary>
		public bool @remove(IC3DIntersectableObject obj)
		{
			java.lang.Integer integer = (java.lang.Integer)this.object2node.get(obj);
			bool result;
			if (integer == null)
			{
				result = false;
			}
			else
			{
				int32 i = integer.intValue();
				IC3DIntersectableObject[] objects = this.getNode(i).getObjects();
				if (objects != null && ArrayUtilities.contains(objects, obj))
				{
					this.getNode(i).@remove(obj);
					// The calls mirror findNode: visitLast on the final node, then visit on each
					// ancestor up to root 0. Each counter that add raised therefore drops by one.
					C3DObjectOctree.CREMOVER.visitLast(i, this.getNode(i));
					while (i != 0)
					{
						i = C3DOctree.getFatherNode(i);
						C3DObjectOctree.CREMOVER.visit(i, this.getNode(i));
					}
				}
				this.object2node.remove(obj);
				this.allCache = null;
				result = true;
			}
			return result;
		}
		
		/// <summary>
		/// The returned array is the shared cache and must not be modified by callers.
		/// </summary>
		public IC3DIntersectableObject[] getAll()
		{
			if (this.allCache == null)
			{
				this.allCache = (IC3DIntersectableObject[])this.object2node.keySet().toArray(new IC3DIntersectableObject[this.object2node.size()]);
			}
			return this.allCache;
		}
		
		/// <summary>
		/// Cheaper than compBoundingBox. The first nine node indices contribute their objects'
		/// exact boxes, and each non-empty subtree from index 9 to 72 contributes its node cube.
		/// </summary>
		public C3DBoundingBox compBoundingBoxApprox()
		{
			C3DBoundingBox bbox = new C3DBoundingBox();
			for (int32 num = 0; num < 9; num++)
			{
				IC3DIntersectableObject[] objects = this.getNode(num).getObjects();
				if (objects != null)
				{
					for (int32 i = 0; i < objects.Length; i++)
					{
						IC3DIntersectableObject obj = objects[i];
						if (obj != null)
						{
							bbox.@add(obj.getBoundingBox());
						}
					}
				}
			}
			for (int32 num = 9; num < 73; num++)
			{
				if (!this.getNode(num).isSubtreeEmpty())
				{
					this.compCoords(num, C3DObjectOctree.tmpMidp, C3DObjectOctree.tmpHalfDim);
					// compCoords gives centres relative to the root centre, so midp is added to
					// get world coordinates.
					C3DObjectOctree.tmpMidp[0] += this.midp[0];
					C3DObjectOctree.tmpMidp[1] += this.midp[1];
					C3DObjectOctree.tmpMidp[2] += this.midp[2];
					// Shrinks the cube to 99% of its half size, so a node that only touches the
					// root's boundary does not report a full-size extent.
					C3DObjectOctree.tmpHalfDim[0] *= 0.99f;
					bbox.@add(C3DObjectOctree.tmpP.@set(C3DObjectOctree.tmpMidp[0] - C3DObjectOctree.tmpHalfDim[0], C3DObjectOctree.tmpMidp[1] - C3DObjectOctree.tmpHalfDim[0], C3DObjectOctree.tmpMidp[2] - C3DObjectOctree.tmpHalfDim[0]));
					bbox.@add(C3DObjectOctree.tmpP.@set(C3DObjectOctree.tmpMidp[0] + C3DObjectOctree.tmpHalfDim[0], C3DObjectOctree.tmpMidp[1] + C3DObjectOctree.tmpHalfDim[0], C3DObjectOctree.tmpMidp[2] + C3DObjectOctree.tmpHalfDim[0]));
				}
			}
			return bbox;
		}
		
		/// <summary>
		/// Bit 0 of child selects +x, bit 1 selects +y and bit 2 selects +z, matching the 1, 2 and
		/// 4 that findNode adds. dim is the child's half edge. The inputs arrive by value, so
		/// newmidp may be the very array they came from. Any child outside 0 to 7 leaves newmidp
		/// unchanged.
		/// </summary>
		protected internal static void compNewMidp(float32 midp0, float32 midp1, float32 midp2, float32 dim, int32 child, float[] newmidp)
		{
			switch (child)
			{
			case 0:
				newmidp[0] = midp0 - dim;
				newmidp[1] = midp1 - dim;
				newmidp[2] = midp2 - dim;
				break;
			case 1:
				newmidp[0] = midp0 + dim;
				newmidp[1] = midp1 - dim;
				newmidp[2] = midp2 - dim;
				break;
			case 2:
				newmidp[0] = midp0 - dim;
				newmidp[1] = midp1 + dim;
				newmidp[2] = midp2 - dim;
				break;
			case 3:
				newmidp[0] = midp0 + dim;
				newmidp[1] = midp1 + dim;
				newmidp[2] = midp2 - dim;
				break;
			case 4:
				newmidp[0] = midp0 - dim;
				newmidp[1] = midp1 - dim;
				newmidp[2] = midp2 + dim;
				break;
			case 5:
				newmidp[0] = midp0 + dim;
				newmidp[1] = midp1 - dim;
				newmidp[2] = midp2 + dim;
				break;
			case 6:
				newmidp[0] = midp0 - dim;
				newmidp[1] = midp1 + dim;
				newmidp[2] = midp2 + dim;
				break;
			case 7:
				newmidp[0] = midp0 + dim;
				newmidp[1] = midp1 + dim;
				newmidp[2] = midp2 + dim;
				break;
			default:
				return;
			}
		}
		
		/// <summary>
		/// Turns a node index into its cube relative to the root centre. Mapping integer cell c to
		/// 2c+1 gives the cell centre in units of the node's half edge. For level 1 with halfDim 8,
		/// the half edge is 4 and cell 1 becomes 3, so the centre is -8 + 4*3 = 4.
		/// </summary>
		internal void compCoords(int32 index, float[] midp, float[] halfDim)
		{
			int32 level = C3DOctree.getNodeLevel(index);
			int32[] coords = this.tempInt3;
			C3DOctree.getNodeCoordinates(index, level, coords);
			coords[0] = (coords[0] << 1) + 1;
			coords[1] = (coords[1] << 1) + 1;
			coords[2] = (coords[2] << 1) + 1;
			halfDim[0] = this.halfDim / (1 << level);
			midp[0] = -this.halfDim + halfDim[0] * coords[0];
			midp[1] = -this.halfDim + halfDim[0] * coords[1];
			midp[2] = -this.halfDim + halfDim[0] * coords[2];
		}
		
		/// <summary>
		/// Returns false and changes nothing if bb is invalid or already fits. Otherwise it resizes
		/// to the union of the current content and bb; bb itself is not added.
		/// </summary>
		public bool validateGrow(C3DBoundingBox bb)
		{
			bool result;
			if (!this.grow(bb))
			{
				result = false;
			}
			else
			{
				C3DBoundingBox c3DBoundingBox = this.compBoundingBox();
				c3DBoundingBox.@add(bb);
				this.resize(c3DBoundingBox);
				result = true;
			}
			return result;
		}
		
		/// <summary>
		/// The shrink test uses the approximate box, but the resize uses the exact one.
		/// </summary>
		public bool validateShrink()
		{
			bool result;
			if (!this.shrink())
			{
				result = false;
			}
			else
			{
				this.resize(this.compBoundingBox());
				result = true;
			}
			return result;
		}
		
		internal int32 findNode(IC3DObject obj, C3DObjectOctree.IOctreeVisitor visitor)
		{
			return this.findNode(obj.getBoundingBox(), visitor);
		}
		
		/// <summary>
		/// Descends until it reaches depth-1 levels or the box crosses a centre plane on some axis.
		/// A box whose maximum equals the centre goes to the low side, and one whose minimum equals
		/// it goes to the high side. Each node passed through gets visit, and the final node gets
		/// visitLast, so every node on the path is called exactly once.
		/// </summary>
		internal int32 findNode(C3DBoundingBox bb, C3DObjectOctree.IOctreeVisitor visitor)
		{
			int32 node = 0;
			int32 level = 0;
			// The descent overwrites center through compNewMidp, so it works on a copy and the
			// root centre stays intact.
			float[] center = java.util.Arrays.copyOf(this.midp, this.midp.Length);
			float32 dim = this.halfDim;
			while (true)
			{
				int32 current = level;
				level = level + 1;
				// With depth 3 the loop steps down at most twice, so the result is at most two
				// levels below the root.
				if (current >= this.getDepth() - 1)
				{
					break;
				}
				int32 xChild;
				if (bb.ext[3] <= center[0])
				{
					xChild = 0;
				}
				else
				{
					if (!(bb.ext[0] >= center[0]))
					{
						break;
					}
					xChild = 1;
				}
				int32 yChild;
				if (bb.ext[4] <= center[1])
				{
					yChild = 0;
				}
				else
				{
					if (!(bb.ext[1] >= center[1]))
					{
						break;
					}
					yChild = 2;
				}
				int32 zChild;
				if (bb.ext[5] <= center[2])
				{
					zChild = 0;
				}
				else
				{
					if (!(bb.ext[2] >= center[2]))
					{
						break;
					}
					zChild = 4;
				}
				visitor.visit(node, this.getNode(node));
				dim *= 0.5f;
				int32 child = xChild + yChild + zChild;
				node = C3DOctree.getChildNode(child, node);
				compNewMidp(center[0], center[1], center[2], dim, child, center);
			}
			visitor.visitLast(node, this.getNode(node));
			return node;
		}
		
		/// <summary>
		/// Lowers the centre by 0.1*halfDimMin only when the cube's y half edge exceeds the
		/// content's by more than 0.2*halfDimMin.
		/// </summary>
		private void tryLowerMidpoint(float32 yHalfDim)
		{
			if (this.halfDim - yHalfDim > 0.2f * this.halfDimMin)
			{
				this.midp[1] -= 0.1f * this.halfDimMin;
			}
		}
		
		public bool isEmpty()
		{
			return this.object2node.isEmpty();
		}
		
		public bool contains(IC3DIntersectableObject o)
		{
			return this.object2node.containsKey(o);
		}
		
		static C3DObjectOctree()
		{
			C3DOctree.ov();
			C3DObjectOctree.CADDER = new C3DObjectOctree.CAdder();
			C3DObjectOctree.CREMOVER = new C3DObjectOctree.CRemover();
			C3DObjectOctree.tmpMidp = new float[3];
			C3DObjectOctree.tmpHalfDim = new float[1];
			C3DObjectOctree.tmpP = new Vector3Df();
		}
		
		/// <summary>
		/// Increments the node counters along an insertion path, the final node included.
		/// </summary>
		internal sealed class CAdder : java.lang.Object, C3DObjectOctree.IOctreeVisitor
		{
			public CAdder()
			{
			}
			
			public void visit(int32 index, C3DObjectOctreeNode node)
			{
				node.inc();
			}
			
			public void visitLast(int32 index, C3DObjectOctreeNode node)
			{
				node.inc();
			}
		}
		
		internal sealed class CAllNodeFinder : java.lang.Object
		{
			private readonly C3DObjectOctree octree;
			
			private readonly java.util.BitSet output;
			
			public CAllNodeFinder(C3DObjectOctree octree, java.util.BitSet output)
			{
				this.octree = octree;
				this.output = output;
				this.getAllNodes(0, 0);
			}
			
			/// <summary>
			/// Marks every non-empty node, recursing only into children whose subtree is non-empty,
			/// to at most depth-1 levels below the root.
			/// </summary>
			private void getAllNodes(int32 index, int32 level)
			{
				C3DObjectOctreeNode node = this.octree.getNode(index);
				if (!node.isNodeEmpty())
				{
					this.output.@set(index);
				}
				if (level < this.octree.getDepth() - 1)
				{
					for (int32 child = 0; child < 8; child++)
					{
						int32 childIndex = C3DOctree.getChildNode(child, index);
						if (!this.octree.getNode(childIndex).isSubtreeEmpty())
						{
							this.getAllNodes(childIndex, level + 1);
						}
					}
				}
			}
		}
		
		internal sealed class CChildrenCollector : java.lang.Object
		{
			private readonly C3DObjectOctree octree;
			
			private readonly java.util.BitSet output;
			
			private readonly C3DBoundingBox bb;
			
			private readonly float[] tmpmidp;
			
			public CChildrenCollector(C3DObjectOctree octree, C3DBoundingBox bb, java.util.BitSet output)
			{
				this.tmpmidp = new float[3];
				this.octree = octree;
				this.output = output;
				this.bb = bb;
				this.getChildren(0, 0, octree.midp[0], octree.midp[1], octree.midp[2], octree.halfDim);
			}
			
			private void getChildren(int32 index, int32 level, float32 midp0, float32 midp1, float32 midp2, float32 halfDim)
			{
				// Per-axis interval test in which touching faces count as overlap. A node cube
				// that misses bb prunes its whole subtree.
				if (java.lang.Math.max(this.bb.ext[0], midp0 - halfDim) <= java.lang.Math.min(this.bb.ext[3], midp0 + halfDim)
					&& java.lang.Math.max(this.bb.ext[1], midp1 - halfDim) <= java.lang.Math.min(this.bb.ext[4], midp1 + halfDim)
					&& java.lang.Math.max(this.bb.ext[2], midp2 - halfDim) <= java.lang.Math.min(this.bb.ext[5], midp2 + halfDim))
				{
					C3DObjectOctreeNode node = this.octree.getNode(index);
					if (!node.isNodeEmpty())
					{
						this.output.@set(index);
					}
					if (level < this.octree.getDepth() - 1)
					{
						halfDim *= 0.5f;
						for (int32 child = 0; child < 8; child++)
						{
							int32 childIndex = C3DOctree.getChildNode(child, index);
							if (!this.octree.getNode(childIndex).isSubtreeEmpty())
							{
								// tmpmidp is shared across the recursion, but its values are
								// copied into the arguments before the call, so reusing it for the
								// next sibling is fine.
								C3DObjectOctree.compNewMidp(midp0, midp1, midp2, halfDim, child, this.tmpmidp);
								this.getChildren(childIndex, level + 1, this.tmpmidp[0], this.tmpmidp[1], this.tmpmidp[2], halfDim);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Undoes CAdder along a removal path.
		/// </summary>
		internal sealed class CRemover : java.lang.Object, C3DObjectOctree.IOctreeVisitor
		{
			internal CRemover()
			{
			}
			
			public void visit(int32 index, C3DObjectOctreeNode node)
			{
				node.dec();
			}
			
			public void visitLast(int32 index, C3DObjectOctreeNode node)
			{
				node.dec();
			}
		}
		
		internal sealed class CVisibleNodeFinder : java.lang.Object
		{
			/// <summary>
			/// Twelve triples of indices into the frustum's eight points; each triple forms one
			/// triangle tested against a node cube.
			/// </summary>
			private static readonly int32[][] FRUSTUM_TRIANGLES = new int32[][]
			{
				new int32[] { 0, 1, 2 },
				new int32[] { 0, 2, 3 },
				new int32[] { 4, 5, 6 },
				new int32[] { 4, 6, 7 },
				new int32[] { 2, 3, 7 },
				new int32[] { 2, 7, 6 },
				new int32[] { 0, 1, 4 },
				new int32[] { 1, 4, 5 },
				new int32[] { 0, 3, 7 },
				new int32[] { 0, 7, 4 },
				new int32[] { 1, 2, 6 },
				new int32[] { 1, 6, 5 }
			};
			
			private C3DObjectOctree octree;
			
			private float[][] frustum;
			
			private java.util.BitSet output;
			
			private float[] tmpmidp;
			
			internal readonly float[][] tmpTri;
			
			public CVisibleNodeFinder(C3DObjectOctree octree, float[][] frustum, java.util.BitSet output)
			{
				this.tmpmidp = new float[3];
				this.tmpTri = new float[3][];
				this.octree = octree;
				this.frustum = frustum;
				this.output = output;
				this.getVisibleNodes(0, 0, octree.midp[0], octree.midp[1], octree.midp[2], octree.halfDim);
			}
			
			private void getVisibleNodes(int32 index, int32 level, float32 midp0, float32 midp1, float32 midp2, float32 halfDim)
			{
				C3DObjectOctreeNode node = this.octree.getNode(index);
				// First the sphere of radius halfDim, which is the cube's inscribed sphere, is
				// tested against the frustum. Only if that misses are the triangles tried,
				// stopping at the first one that hits.
				bool32 visible = OverlapUtilities.sphereFrustum3D(midp0, midp1, midp2, halfDim, this.frustum);
				// Allocated on every visit because triBox3D takes a half extent per axis.
				float[] halfDims = new float[] { halfDim, halfDim, halfDim };
				float[][] tri = this.tmpTri;
				for (int32 t = 0; !visible && t < FRUSTUM_TRIANGLES.Length; t++)
				{
					int32[] corners = FRUSTUM_TRIANGLES[t];
					tri[0] = this.frustum[corners[0]];
					tri[1] = this.frustum[corners[1]];
					tri[2] = this.frustum[corners[2]];
					visible = OverlapUtilities.triBox3D(midp0, midp1, midp2, halfDims, tri);
				}
				if (visible)
				{
					if (!node.isNodeEmpty())
					{
						this.output.@set(index);
					}
					if (level < this.octree.getDepth() - 1)
					{
						halfDim *= 0.5f;
						for (int32 child = 0; child < 8; child++)
						{
							int32 childIndex = C3DOctree.getChildNode(child, index);
							if (!this.octree.getNode(childIndex).isSubtreeEmpty())
							{
								C3DObjectOctree.compNewMidp(midp0, midp1, midp2, halfDim, child, this.tmpmidp);
								this.getVisibleNodes(childIndex, level + 1, this.tmpmidp[0], this.tmpmidp[1], this.tmpmidp[2], halfDim);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// visit is called for each node a path passes through, visitLast for the node where it
		/// ends.
		/// </summary>
		internal interface IOctreeVisitor
		{
			void visit(int32 i, C3DObjectOctreeNode cdoon);
			
			void visitLast(int32 i, C3DObjectOctreeNode cdoon);
		}
	}
}
