/*
 * Finds closed loops (faces) in an edge graph by walking from each edge and always turning onto
 * the neighbouring edge in angular order at every node reached. The walk sorts the edges around
 * each node by their angle in the x/z plane, optionally after a plane transform, and, when a
 * transform is given, drops edges that point too far along a normal. Two shared sets record each
 * edge in the direction it was walked, so a side that has already been walked ends any later walk
 * on it, and one call to extract yields each loop at most once. Loops whose projected area is not
 * above a minimum are discarded.
 */
using System;

namespace org.renleza.graph.utilities
{
	using ModifiersAttribute = IKVM.Attributes.ModifiersAttribute;

	using SignatureAttribute = IKVM.Attributes.SignatureAttribute;

	using FloatList = org.renleza.collections.FloatList;

	using IdentityHashSet = org.renleza.collections.IdentityHashSet;

	using Matrix4x4f = org.renleza.math.Matrix4x4f;

	using GeometryUtilities = org.renleza.math.GeometryUtilities;

	using MathUtilities = org.renleza.math.MathUtilities;

	using Vector3Df = org.renleza.math.Vector3Df;

	using ArrayList = java.util.ArrayList;

	using Arrays = java.util.Arrays;
	using Collection = java.util.Collection;
	using Collections = java.util.Collections;
	using Comparator = java.util.Comparator;
	using HashSet = java.util.HashSet;
	using Iterator = java.util.Iterator;
	using List = java.util.List;
	using Math = java.lang.Math;
	using Object = java.lang.Object;
	using Set = java.util.Set;

	/// <summary>
	/// All members are static except the constructor, and the three scratch vectors below are
	/// shared by every comparator instance.
	/// </summary>
	internal sealed class FastLoopExtractor : Object
	{
		/// <summary>
		/// Scratch outputs for the plane transform in EdgeAngleComparator.compare; each compare
		/// overwrites them, so nothing may keep a reference to them across calls.
		/// </summary>
		internal static Vector3Df tmp1 = new Vector3Df();
		internal static Vector3Df tmp2 = new Vector3Df();
		internal static Vector3Df tmp3 = new Vector3Df();

		/// <summary>
		/// Starts one walk from every edge that passes the filter, sharing the two marked sets so
		/// that a loop found from one edge is rejected when reached again from another edge on it;
		/// the results are node lists in walk order.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), SignatureAttribute("(Ljava/util/Collection<Lorg/renleza/graph/IGMEdge;>;Ljava/util/Collection<Lorg/renleza/graph/IGMEdge;>;FZLorg/renleza/graph/utilities/FastLoopExtractor$INodePositionDelegate;Lorg/renleza/math/Matrix4x4f;Lorg/renleza/math/Vector3Df;)Ljava/util/ArrayList<Ljava/util/ArrayList<Lorg/renleza/graph/IGMNode;>;>;") , IKVM.Attributes.LineNumberTable(new byte[] { 159, 133, 97, 67, 135, 104, 104, 137, 127, 1, 100, 107, 99, 189, 101, 106, 134 })]public static ArrayList extract(Collection edges, Collection filter, float minArea, bool startRight, INodePositionDelegate positions, Matrix4x4f planeTrafo, Vector3Df normal) 
	{
		var startR = startRight ? 1 : 0;
		ArrayList result = new ArrayList();
		int numEdges = edges.size();
		IdentityHashSet markedLeft = new IdentityHashSet(numEdges);
		IdentityHashSet markedRight = new IdentityHashSet(numEdges);

		var edgeIterator = edges.iterator();
		while (true)
		{
			if (!(edgeIterator.hasNext()))
			{
				break;
			}
			IGMEdge e = (IGMEdge) edgeIterator.next();
			// A null filter means every edge is tried.
			if (filter != null && !filter.contains(e))
				continue;
			// Uses a fold threshold of 0.5, no forced start node and no enclosing-edge list.
			ArrayList tmp = extractLoop(e, markedLeft, markedRight, startR != 0, minArea, positions, planeTrafo, null, 0.5f, normal, null);
			if (tmp != null)
				result.add(tmp);
		}

		return result;
	}

	/// <summary>
	/// Walks from edge to build one loop of nodes, returning null on a dead end, on an edge side
	/// already walked, on more than 1000 steps, or when the closed loop is too small.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), SignatureAttribute("(Lorg/renleza/graph/IGMEdge;Ljava/util/Set<Lorg/renleza/graph/IGMEdge;>;Ljava/util/Set<Lorg/renleza/graph/IGMEdge;>;ZFLorg/renleza/graph/utilities/FastLoopExtractor$INodePositionDelegate;Lorg/renleza/math/Matrix4x4f;Lorg/renleza/graph/IGMNode;FLorg/renleza/math/Vector3Df;Ljava/util/ArrayList<Lorg/renleza/graph/IGMEdge;>;)Ljava/util/ArrayList<Lorg/renleza/graph/IGMNode;>;") , IKVM.Attributes.LineNumberTable(new byte[] { 159, 127, 97, 67, 135, 104, 136, 182, 101, 133, 133, 136, 100, 100, 101, 107, 146, 178, 108, 131, 139, 117, 101, 131, 108, 112, 139, 115, 136, 136, 191, 2, 101, 159, 3, 119, 131, 107, 132, 126, 132, 134 })]public static ArrayList extractLoop(IGMEdge edge, Set markedLeft, Set markedRight, bool startRight, float minArea, INodePositionDelegate positions, Matrix4x4f planeTrafo, IGMNode forceStartN0, float filterTreshhold, Vector3Df normal, ArrayList enclosingEdges) 
	{
		var startR = startRight ? 1 : 0;
		// Caps the loop at 1000 nodes so that a walk that never comes back to its start cannot run
		// forever.
		const int threshold = 1000;
		IGMNode eN0 = edge.getFromGMNode();
		IGMNode eN1 = edge.getToGMNode();
		// With startRight the walk begins at the endpoint that compareNodes ranks greater (by x,
		// then y, then z), otherwise at the other one; for example, with ends at x=1 and x=4,
		// startRight picks the x=4 node.
		IGMNode n0 = compareNodes(eN1, eN0, positions) == 1 && startR != 0 || compareNodes(eN1, eN0, positions) != 1 && startR == 0 ? eN1 : eN0;
		if (forceStartN0 != null)
		{
			n0 = forceStartN0;
		}
		IGMNode startN0 = n0;
		ArrayList result = new ArrayList();

		// previous is never reassigned, so it always holds the starting edge and the closing test
		// compares against that edge.
		IGMEdge previous = edge;
		IGMEdge current = edge;

		if (enclosingEdges != null)
		{
			enclosingEdges.add(current);
		}
  
		// Each pass treats current as the edge just walked and n0 as the node it arrived at.
		while (result.size() < threshold)
		{
			// The walking direction picks the set: arriving at the edge's from-node marks it in
			// markedRight, arriving at its to-node marks it in markedLeft, so each edge can take
			// part in two loops, one per side.
			Set mk = n0 != current.getToGMNode() ? markedRight : markedLeft;
			// A side that is already marked means this loop was found before or the walk has met
			// itself, so the walk is abandoned.
			if (!mk.add(current))
				return null;
			result.add(n0);
			// nextEdge may return null at a dead end or when every other edge was filtered out,
			// which abandons the loop.
			current = nextEdge(current, n0, positions, planeTrafo, filterTreshhold, normal);
			if (current == null)
				return null;
			n0 = getOtherNode(current, n0);
			// Only edges walked from their from-node to their to-node are added to enclosingEdges
			// after the starting edge.
			if (n0 == current.getToGMNode() && enclosingEdges != null)
			{
				enclosingEdges.add(current);
			}
			// The loop is closed once the walk comes back to the start node along the starting
			// edge.
			if (current == previous && n0 == startN0)
			{
				FloatList floatList = new FloatList();
				Vector3Df tmp = new Vector3Df();
				var nodeIterator = result.iterator();
				while (true)
				{
					if (!(nodeIterator.hasNext()))
					{
						break;
					}
					IGMNode n = (IGMNode) nodeIterator.next();
					// The area is measured on transformed positions when a plane transform is
					// given and on raw positions otherwise.
					if (planeTrafo != null)
					{
						floatList.addAll(planeTrafo.multiply3v(positions.getPosition(n), tmp).c);
					}
					else
					{
						floatList.addAll(positions.getPosition(n).c);
					}
				}
				// A negative minArea accepts every closed loop; otherwise a loop whose area is not
				// above minArea makes the next pass find the start edge already marked, so the
				// method returns null.
				if (minArea < 0)
				{
					return result;
				}
				else if (GeometryUtilities.area3D((float[])floatList._getArray(), floatList.size()) > minArea)
				{
					return result;
				}
			}
		}
		// Reached only when the walk hits the 1000-node cap.
		return null;
	}

	/// <summary>
	/// Returns the first shared endpoint, checking from/from, from/to, to/from and to/to in that
	/// order, so two edges joining the same pair of nodes yield e1's from-node; null when they
	/// share none.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(new byte[] { 159, 82, 66, 104, 136, 104, 136, 101, 99, 101, 99, 101, 99, 101, 131 })]internal static IGMNode getCommonNode(IGMEdge e1, IGMEdge e2) 
	{
		IGMNode e1n0 = e1.getFromGMNode();
		IGMNode e1n1 = e1.getToGMNode();
		IGMNode e2n0 = e2.getFromGMNode();
		IGMNode e2n1 = e2.getToGMNode();
		if (e1n0 == e2n0)
		{
			return e1n0;
		}
		if (e1n0 == e2n1)
		{
			return e1n0;
		}
		if (e1n1 == e2n0)
		{
			return e1n1;
		}
		if (e1n1 == e2n1)
		{
			return e1n1;
		}
		return null;
	}

	/// <summary>
	/// Returns the opposite endpoint, the same node for a self-loop, and null when node is not an
	/// endpoint of edge.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(new byte[] { 159, 90, 98, 104, 104, 101, 99, 101, 131 })]public static IGMNode getOtherNode(IGMEdge edge, IGMNode node) 
	{
		IGMNode n0 = edge.getFromGMNode();
		IGMNode n1 = edge.getToGMNode();
		if (n0 == node)
		{
			return n1;
		}
		if (n1 == node)
		{
			return n0;
		}
		return null;
	}

	/// <summary>
	/// Wraps Math.atan2 so that the angular order around a node has one fixed start.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(new byte[] { 159, 92, 130, 108, 109, 107 })]internal static double atan2(double z, double x) 
	{
		double a = Math.atan2(z, x);
		// Results above this bound, including exactly pi for a direction along negative x, become
		// -pi and so sort first instead of last.
		if (a > 3.141592653489793)
			a = -3.141592653589793;
		return a;
	}

	/// <summary>
	/// Orders nodes by position, x first, then y, then z; for example (1,2,0) against (1,3,0) gives
	/// -1. Distinct nodes at identical positions give 1, not 0.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(new byte[] { 159, 87, 98, 106, 131, 105, 137, 115, 99, 127, 6, 99, 159, 24, 131 })]internal static int compareNodes(IGMNode n1, IGMNode n2, INodePositionDelegate positions) 
	{
		if (n1.Equals(n2))
		{
			return 0;
		}
		else
		{
			Vector3Df p1 = positions.getPosition(n1);
			Vector3Df p2 = positions.getPosition(n2);
			if (p1.c[0] < p2.c[0])
				return -1;
			else if (p1.c[0] == p2.c[0])
				if (p1.c[1] < p2.c[1])
					return -1;
				else if (p1.c[1] == p2.c[1])
					if (p1.c[2] < p2.c[2])
						return -1;
			// Reached when n1 is greater on the first differing axis or when all three coordinates
			// are equal.
			return 1;
		}
	}

	/// <summary>
	/// Chooses the edge to leave nextNode by after arriving on edgeA.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(new byte[] { 159, 96, 130, 143, 105, 131, 105, 155, 106, 101, 131 })]public static IGMEdge nextEdge(IGMEdge edgeA, IGMNode nextNode, INodePositionDelegate positions, Matrix4x4f planeTrafo, float filterTreshhold, Vector3Df normal) 
	{
		ArrayList e = GetSortedEdges(nextNode, positions, planeTrafo, filterTreshhold, normal);
		if (e.size() == 0)
		{
			return null;
		}
		else
		{
			// The turn takes the edge just before the incoming one in angular order, wrapping
			// around; with only the incoming edge left, a repeat of the incoming edge
			// means a dead end.
			int edgeAIndex = e.indexOf(edgeA);
			IGMEdge edgeB = (IGMEdge) e.get(MathUtilities.moduloSymmetric(edgeAIndex - 1, e.size()));
			// If the fold filter removed edgeA, indexOf gives -1 and the index passed is -2.
			if (e.size() == 1 && edgeB == edgeA)
			{
				return null;
			}
			else
			{
				return edgeB;
			}
		}
	}

	/// <summary>
	/// Collects every edge touching n, incoming and outgoing, in angular order around n.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), SignatureAttribute("(Lorg/renleza/graph/IGMNode;Lorg/renleza/graph/utilities/FastLoopExtractor$INodePositionDelegate;Lorg/renleza/math/Matrix4x4f;FLorg/renleza/math/Vector3Df;)Ljava/util/ArrayList<Lorg/renleza/graph/IGMEdge;>;") , IKVM.Attributes.LineNumberTable(new byte[] { 159, 110, 98, 103, 115, 147, 238, 95, 135, 103, 137, 157, 124, 115, 106, 131, 169 })]public static ArrayList GetSortedEdges(IGMNode n, INodePositionDelegate positions, Matrix4x4f planeTrafo, float filterTreshhold, Vector3Df normal) 
	{
		ArrayList sortedEdges = new ArrayList();
		sortedEdges.addAll(Arrays.asList(n.getIn()));
		sortedEdges.addAll(Arrays.asList(n.getOut()));
		// Every edge here touches n, so the comparator always finds n as the common node, apart
		// from edges that share both endpoints.
		Collections.sort(sortedEdges, new EdgeAngleComparator(positions, planeTrafo));
		// The fold filter runs only with a plane transform; without one, normal and
		// filterTreshhold are never read.
		if (planeTrafo != null)
		{
			HashSet foldRemove = new HashSet();
			Vector3Df source = positions.getPosition(n);
			var edgeIterator = sortedEdges.iterator();
			while (true)
			{
				if (!(edgeIterator.hasNext()))
				{
					break;
				}
				IGMEdge e = (IGMEdge) edgeIterator.next();
				Vector3Df target = positions.getPosition(getOtherNode(e, n)).sub(source).normalize();
				// The test uses untransformed positions: an edge is dropped when its unit
				// direction has an absolute dot product with normal above the threshold. With a
				// unit normal and 0.5, that means more than 30 degrees out of the plane.
				if (Math.abs(target.dot(normal)) > filterTreshhold)
				{
					foldRemove.add(e);
				}
			}
			sortedEdges.removeAll(foldRemove);
		}
		return sortedEdges;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(20)]public FastLoopExtractor() 
	{
	}

	/// <summary>
	/// Uses minArea 0.1, starts at the greater endpoint, has no filter and no plane transform; with
	/// no transform the normal is never read, so null is passed for it.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), SignatureAttribute("(Ljava/util/Collection<Lorg/renleza/graph/IGMEdge;>;Lorg/renleza/graph/utilities/FastLoopExtractor$INodePositionDelegate;)Ljava/util/ArrayList<Ljava/util/ArrayList<Lorg/renleza/graph/IGMNode;>;>;") , IKVM.Attributes.LineNumberTable(31)]public static ArrayList extract(Collection edges, INodePositionDelegate positions) 
	{
		return extract(edges, null, 0.1f, true, positions, null, null);
	}

	[IKVM.Attributes.LineNumberTable(new byte[] { 159, 112, 162, 107, 107 })]static FastLoopExtractor()
	{
	}

	/// <summary>
	/// Orders two edges by the angle of their far endpoints seen from their shared node, measured
	/// in the x/z plane with z negated.
	/// </summary>
	internal sealed class EdgeAngleComparator : Object, Comparator
	{
		[ModifiersAttribute(IKVM.Attributes.Modifiers.Final | IKVM.Attributes.Modifiers.Synthetic)]internal INodePositionDelegate positions;
		[ModifiersAttribute(IKVM.Attributes.Modifiers.Final | IKVM.Attributes.Modifiers.Synthetic)]internal Matrix4x4f planeTrafo;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(new byte[] { 159, 108, 66, 105, 100, 131, 116, 116, 142, 137, 115, 115, 211, 127, 17, 159, 17, 103, 99, 103, 131 })]public int compare(IGMEdge e1, IGMEdge e2) 
			{
				// Edges with no shared node compare as equal, so sorting places them only by their
				// neighbours.
				IGMNode common = getCommonNode(e1, e2);
				if (common == null)
				{
					return 0;
				}
				Vector3Df target1 = positions.getPosition(getOtherNode(e1, common));
				Vector3Df target2 = positions.getPosition(getOtherNode(e2, common));
				Vector3Df source = positions.getPosition(common);
				// The transformed vectors land in the shared static scratch vectors, so target1,
				// target2 and source point to those vectors from here on.
				if (planeTrafo != null)
				{
					target1 = planeTrafo.multiply3v(target1, tmp1);
					target2 = planeTrafo.multiply3v(target2, tmp2);
					source = planeTrafo.multiply3v(source, tmp3);
				}
				// Negating the z difference sets the direction of increasing angle in the x/z
				// plane; y does not affect the order.
				double angle1 = atan2(-(target1.c[2] - source.c[2]), target1.c[0] - source.c[0]);
				double angle2 = atan2(-(target2.c[2] - source.c[2]), target2.c[0] - source.c[0]);
				if (angle1 < angle2)
					return -1;
				else if (angle1 > angle2)
					return 1;
				else
					return 0;
			}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(133)]internal EdgeAngleComparator(INodePositionDelegate positions, Matrix4x4f planeTrafo) 
			{
				this.positions = positions;
				this.planeTrafo = planeTrafo;
			}

		/// <summary>
		/// Casts both arguments to IGMEdge and hands them to the typed compare.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), ModifiersAttribute(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Bridge | IKVM.Attributes.Modifiers.Synthetic), IKVM.Attributes.LineNumberTable(133)]public int compare(object obj1, object obj2) 
			{
				return compare((IGMEdge) obj1, (IGMEdge) obj2);
			}

		[IKVM.Attributes.HideFromJava(IKVM.Attributes.HideFromJavaFlags.Overrides | IKVM.Attributes.HideFromJavaFlags.Interfaces | IKVM.Attributes.HideFromJavaFlags.StubOnly)]public Comparator thenComparing(Comparator other) => Comparator.__n992a14a2cb15bee3f22bad92((Comparator) this, other);

		[IKVM.Attributes.HideFromJava(IKVM.Attributes.HideFromJavaFlags.Overrides | IKVM.Attributes.HideFromJavaFlags.Interfaces | IKVM.Attributes.HideFromJavaFlags.StubOnly)]public Comparator reversed() => Comparator.__n0fc25931f46fc65a052dbe47((Comparator) this);

		[IKVM.Attributes.HideFromJava(IKVM.Attributes.HideFromJavaFlags.Overrides | IKVM.Attributes.HideFromJavaFlags.Interfaces | IKVM.Attributes.HideFromJavaFlags.StubOnly)]public Comparator thenComparing(java.util.function.Function keyExtractor, Comparator keyComparator) => Comparator.__n992a14a2cb15bee3f22bad92((Comparator) this, keyExtractor, keyComparator);

		[IKVM.Attributes.HideFromJava(IKVM.Attributes.HideFromJavaFlags.Overrides | IKVM.Attributes.HideFromJavaFlags.Interfaces | IKVM.Attributes.HideFromJavaFlags.StubOnly)]public Comparator thenComparing(java.util.function.Function keyExtractor) => Comparator.__n992a14a2cb15bee3f22bad92((Comparator) this, keyExtractor);

		[IKVM.Attributes.HideFromJava(IKVM.Attributes.HideFromJavaFlags.Overrides | IKVM.Attributes.HideFromJavaFlags.Interfaces | IKVM.Attributes.HideFromJavaFlags.StubOnly)]public Comparator thenComparingInt(java.util.function.ToIntFunction keyExtractor) => Comparator.__nb04b953c84fde04b7646fdaf((Comparator) this, keyExtractor);

		[IKVM.Attributes.HideFromJava(IKVM.Attributes.HideFromJavaFlags.Overrides | IKVM.Attributes.HideFromJavaFlags.Interfaces | IKVM.Attributes.HideFromJavaFlags.StubOnly)]public Comparator thenComparingLong(java.util.function.ToLongFunction keyExtractor) => Comparator.__na9863834c1fecd6e3862a9ac((Comparator) this, keyExtractor);

		[IKVM.Attributes.HideFromJava(IKVM.Attributes.HideFromJavaFlags.Overrides | IKVM.Attributes.HideFromJavaFlags.Interfaces | IKVM.Attributes.HideFromJavaFlags.StubOnly)]public Comparator thenComparingDouble(java.util.function.ToDoubleFunction keyExtractor) => Comparator.__nf585929e0bbd59de4c59f838((Comparator) this, keyExtractor);

		bool Comparator.equals(object other) => this.Equals(other);
	}

	/// <summary>
	/// Supplies the position of every node used for ordering, area and fold tests; the callers pass
	/// it in and extract holds no positions of its own.
	/// </summary>
	[ModifiersAttribute(IKVM.Attributes.Modifiers.Interface | IKVM.Attributes.Modifiers.Abstract), IKVM.Attributes.InnerClass(null, IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Static | IKVM.Attributes.Modifiers.Interface | IKVM.Attributes.Modifiers.Abstract)]internal interface INodePositionDelegate
	{
		Vector3Df getPosition(IGMNode node);
		void setPosition(IGMNode node, Vector3Df position);
	}
}
}
