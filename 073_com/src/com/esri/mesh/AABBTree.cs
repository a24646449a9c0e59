/*
 * Builds an axis-aligned bounding-box tree over a mesh's faces and uses it to find the faces a
 * plane may cut. The constructor sets a depth limit and a leaf size, then buildNode recurses: each
 * node takes the box of its face set and splits it by an axis plane through the box center. Faces
 * fall into positive, negative or straddling children. getIntersection walks the tree breadth
 * first, keeping only nodes whose boxes touch the plane. getPotentialIntersectedFaces gathers the
 * faces of those leaves.
 */
namespace com.esri.mesh
{
	
	internal sealed class AABBTree : java.lang.Object
	{
		internal Node root;
		private void  buildTree(Mesh mesh)
		{
			// The faces go into a separate Mesh, so the recursion can collect vertices and a
			// bounding box for just the faces under each node.
			root = new Node();
			Mesh facesMesh = new Mesh(mesh);
			facesMesh.addFaces(mesh.getFacesAsList());
			buildNode(root, facesMesh, mesh, 0);
		}
		private void  buildNode(Node node, Mesh faces, Mesh mesh, int level)
		{
			// The node's box comes from the face set handed in, not from the whole mesh; the whole
			// mesh is passed down only to construct the child meshes.
			node.level = level;
			faces.collectVertices();
			node.aabb = faces.getBoundingBox();
			
			// Abort, if our tree is getting real deep, then put all faces
			// into a leaf.
			if (level == maxLevel || faces.numberOfFaces() <= maxNumberOfFaces)
			{
				node.faces.addAll(faces.getFacesAsList());
				node.isLeaf = true;
				return ;
			}
			
			Mesh posFaces = new Mesh(mesh);
			Mesh negFaces = new Mesh(mesh);
			Mesh intFaces = new Mesh(mesh);
			
			Vector normal = new Vector();
			// The split axis cycles with depth: level 0 uses z, 1 uses y, 2 uses x, then level 3
			// is z again.
			if (level % 3 == 0)
				normal.set(0.0, 0.0, 1.0);
			else if (level % 3 == 1)
				normal.set(0.0, 1.0, 0.0);
			else
				normal.set(1.0, 0.0, 0.0);
			
			node.separator = new Plane(node.aabb.getCenter(), normal);
			
			for (java.util.Iterator i = faces.getFacesAsList().iterator(); i.hasNext(); )
			{
				// sort polygons into the positive and negative subtree
				// and keep track of the ones being intersects by the
				// splitting plane.
				
				Face f = (Face) i.next();
				// Faces cut by the plane go to the mid child, so a face never lies in two subtrees
				// and no face is reported twice.
				Utils.Relation relation = node.separator.relation(f.toPolygon());
				if (relation == Utils.Relation.STRADDLE)
					intFaces.add(f);
				else if (relation == Utils.Relation.BACK)
					negFaces.add(f);
				else
					posFaces.add(f);
			}
			
			// This is a workaround, because in rare cases there is only
			// one polygon which is intersected by the splitting plane.
			// In this case the child node with one polygon is not a leaf.
			node.isLeaf = true;
			// A child is made only for a non-empty group, so null children mean no faces on that
			// side; a node keeps isLeaf only if every group is empty.
			if (intFaces.numberOfFaces() > 0)
			{
				node.mid = new Node();
				buildNode(node.mid, intFaces, mesh, level + 1);
				node.isLeaf = false;
			}
			
			if (negFaces.numberOfFaces() > 0)
			{
				node.negative = new Node();
				buildNode(node.negative, negFaces, mesh, level + 1);
				node.isLeaf = false;
			}
			
			if (posFaces.numberOfFaces() > 0)
			{
				node.positive = new Node();
				buildNode(node.positive, posFaces, mesh, level + 1);
				node.isLeaf = false;
			}
		}
		internal java.util.ArrayList getIntersection(Plane P)
		{
			java.util.ArrayList inter = new java.util.ArrayList();
			java.util.LinkedList candi = new java.util.LinkedList();
			
			candi.add(root);
			// pop takes from the head and add appends to the tail, so nodes are visited level by
			// level; subtrees whose box misses the plane are never entered.
			while (!candi.isEmpty())
			{
				Node node = (Node) candi.pop();
				if (node.aabb.intersects(P))
				{
					if (node.isLeaf)
					{
						inter.add(node);
					}
					else
					{
						if (node.positive != null)
							candi.add(node.positive);
						
						if (node.negative != null)
							candi.add(node.negative);
						
						if (node.mid != null)
							candi.add(node.mid);
					}
				}
			}
			
			return inter;
		}
		internal AABBTree(Mesh mesh, int mnof)
		{
			// The depth limit is twice the base-3 logarithm of the face count, rounded up; for 100
			// faces, log3(100) ≈ 4.19 rounds to 5, giving maxLevel 10.
			maxLevel = 2 * (int) System.Math.Ceiling(System.Math.Log(mesh.numberOfFaces()) / System.Math.Log(3.0));
			// A leaf limit below 1 is raised to 1, so a call with 0 still allows one face per
			// leaf.
			maxNumberOfFaces = System.Math.Max(1, mnof);
			buildTree(mesh);
		}
		internal java.util.List getPotentialIntersectedFaces(Plane P)
		{
			java.util.ArrayList faces = new java.util.ArrayList();
			java.util.ArrayList nodes = getIntersection(P);
			for (java.util.Iterator i = nodes.iterator(); i.hasNext(); )
			{
				Node node = (Node) i.next();
				// Only leaves reach this list, and only leaves ever receive faces.
				faces.addAll(node.faces);
			}
			
			return faces;
		}
		
		private readonly int maxLevel;
		private readonly int maxNumberOfFaces;

		internal class Node : java.lang.Object
		{
			protected internal int level;
			protected internal BoundingBox aabb;
			protected internal Node positive;
			protected internal Node negative;
			protected internal Node mid;
			protected internal Plane separator;
			protected internal java.util.ArrayList faces;
			protected internal bool isLeaf;

			internal Node()
			{
				level = -1;
				faces = new java.util.ArrayList();
			}
		}
	}
}
