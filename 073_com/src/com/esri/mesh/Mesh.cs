using System.Collections.Generic;

namespace com.esri.mesh
{
	/// <summary>
	/// Half-edge mesh of faces, edges, half-edges and vertices. A mesh made with a parent
	/// (<c>new Mesh(parent)</c>) is a selection: it only lists elements of its parent, and the
	/// operations that change connectivity (splitEdge, splitFace, pairHalfedges, ...) are called on
	/// the full mesh, which hands back the new elements as a selection.
	/// </summary>
	internal sealed class Mesh : java.lang.Object
	{
		private readonly Mesh parent;
		private readonly List<Vertex> vertices = new List<Vertex>();
		private readonly List<HalfEdge> halfedges = new List<HalfEdge>();
		private readonly List<Edge> edges = new List<Edge>();
		private readonly List<Face> faces = new List<Face>();
		private readonly HashSet<object> members = new HashSet<object>(ReferenceEqualityComparer.Instance);
		private Vector center = new Vector();

		internal Mesh()
		{
		}

		/// <summary>An empty selection of parent.</summary>
		internal Mesh(Mesh parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Builds the mesh from vertices and faces given as vertex index lists; vertices at the same
		/// position are merged so that neighbouring faces share edges.
		/// </summary>
		internal void create(java.util.List points, int[][] faceIndices, int[] faceMaterials)
		{
			var merged = new Vertex[points.size()];
			var byPosition = new Dictionary<(long, long, long), Vertex>();
			for (int i = 0; i < merged.Length; i++)
			{
				Vertex v = (Vertex)points.get(i);
				var key = (System.Convert.ToInt64(v.x * 1E5), System.Convert.ToInt64(v.y * 1E5), System.Convert.ToInt64(v.z * 1E5));
				if (!byPosition.TryGetValue(key, out Vertex shared))
				{
					byPosition[key] = shared = v;
					add(v);
				}
				merged[i] = shared;
			}
			for (int f = 0; f < faceIndices.Length; f++)
			{
				Face face = new Face(f, faceMaterials != null ? faceMaterials[f] : -1);
				HalfEdge first = null;
				HalfEdge last = null;
				foreach (int index in faceIndices[f])
				{
					HalfEdge he = new HalfEdge();
					he.setVertex(merged[index]);
					he.setFace(face);
					merged[index].setHalfedge(he);
					halfedges.Add(he);
					if (first == null) first = he; else last.setNext(he);
					last = he;
				}
				if (first == null) continue;
				last.setNext(first);
				face.setHalfedge(first);
				add(face);
			}
			pairHalfedges();
			capHalfedges();
			resetCenter();
		}

		/// <summary>A full copy of the mesh, with new vertices, faces and connectivity.</summary>
		internal Mesh get()
		{
			var points = new java.util.ArrayList();
			var index = new Dictionary<Vertex, int>(ReferenceEqualityComparer.Instance);
			foreach (Vertex v in vertices)
			{
				index[v] = points.size();
				points.add(new Vertex(v));
			}
			int[][] faceIndices = new int[faces.Count][];
			int[] materials = new int[faces.Count];
			for (int f = 0; f < faces.Count; f++)
			{
				java.util.List fv = faces[f].getFaceVertices();
				faceIndices[f] = new int[fv.size()];
				for (int i = 0; i < fv.size(); i++)
				{
					Vertex v = (Vertex)fv.get(i);
					if (!index.TryGetValue(v, out int vi))
					{
						index[v] = vi = points.size();
						points.add(new Vertex(v));
					}
					faceIndices[f][i] = vi;
				}
				materials[f] = faces[f].materialIdx;
			}
			Mesh copy = new Mesh();
			copy.create(points, faceIndices, materials);
			return copy;
		}

		internal void add(object element)
		{
			if (!members.Add(element)) return;
			switch (element)
			{
				case Face f: faces.Add(f); break;
				case Edge e: edges.Add(e); break;
				case Vertex v: vertices.Add(v); break;
				case HalfEdge h: halfedges.Add(h); break;
			}
		}

		internal bool contains(object element) => members.Contains(element);

		internal void remove(object element)
		{
			if (!members.Remove(element)) return;
			switch (element)
			{
				case Face f: faces.Remove(f); break;
				case Edge e: edges.Remove(e); break;
				case Vertex v: vertices.Remove(v); break;
				case HalfEdge h: halfedges.Remove(h); break;
			}
		}

		internal void addFaces(java.util.List list)
		{
			for (java.util.Iterator i = list.iterator(); i.hasNext();) add(i.next());
		}

		internal java.util.List getFacesAsList()
		{
			var result = new java.util.ArrayList();
			foreach (Face f in faces) result.add(f);
			return result;
		}

		internal Face[] getFacesAsArray() => faces.ToArray();

		internal int numberOfFaces() => faces.Count;

		internal int numberOfVertices() => vertices.Count;

		internal java.util.Iterator fItr() => toList(faces).iterator();

		internal java.util.Iterator eItr() => toList(edges).iterator();

		internal java.util.Iterator vItr() => toList(vertices).iterator();

		private static java.util.ArrayList toList<T>(List<T> items)
		{
			var result = new java.util.ArrayList();
			foreach (T item in items) result.add(item);
			return result;
		}

		/// <summary>Adds the vertices of the listed faces.</summary>
		internal void collectVertices()
		{
			foreach (Face f in faces.ToArray())
			{
				for (java.util.Iterator i = f.getFaceVertices().iterator(); i.hasNext();) add(i.next());
			}
		}

		/// <summary>Adds the edges of the listed faces.</summary>
		internal void collectEdges()
		{
			foreach (Face f in faces.ToArray())
			{
				for (java.util.Iterator i = f.getFaceEdges().iterator(); i.hasNext();)
				{
					object e = i.next();
					if (e != null) add(e);
				}
			}
		}

		internal BoundingBox getBoundingBox() => new BoundingBox(toList(vertices));

		internal Edge getEdgeByKey(java.lang.Integer key)
		{
			foreach (Edge e in edges)
			{
				if (e.key.intValue() == key.intValue()) return e;
			}
			return null;
		}

		/// <summary>Drops from a selection what its parent no longer holds.</summary>
		internal void cleanSelection()
		{
			if (parent == null) return;
			foreach (object o in new List<object>(members))
			{
				if (!parent.contains(o)) remove(o);
			}
		}

		internal void replaceFaces(Face[] newFaces)
		{
			foreach (Face f in faces.ToArray()) remove(f);
			foreach (Face f in newFaces) add(f);
		}

		internal void removeFaces(java.util.List list)
		{
			for (java.util.Iterator i = list.iterator(); i.hasNext();) remove(i.next());
		}

		/// <summary>
		/// Keeps only the half-edges, edges and vertices of the faces left; half-edges of removed
		/// faces are unlinked from their pairs (pairHalfedges lists the edges again).
		/// </summary>
		internal void cleanUnusedElementsByFace()
		{
			var used = new HashSet<HalfEdge>(ReferenceEqualityComparer.Instance);
			foreach (Face f in faces)
			{
				HalfEdge he = f.halfedge;
				if (he == null) continue;
				do
				{
					used.Add(he);
					he = he.nextInFace;
				}
				while (he != f.halfedge);
			}
			foreach (HalfEdge he in halfedges.ToArray())
			{
				if (!used.Contains(he)) remove(he);
			}
			foreach (Edge e in edges.ToArray()) remove(e);
			foreach (Vertex v in vertices.ToArray()) remove(v);
			foreach (HalfEdge he in halfedges)
			{
				if (he.pair != null && !used.Contains(he.pair)) he.clearPair();
				// An edge whose half-edge went with a removed face is kept by the half-edge left.
				if (he.edge != null && !used.Contains(he.edge.halfedge)) he.edge.setHalfedge(he);
				add(he.vertex);
				he.vertex.setHalfedge(he);
			}
		}

		/// <summary>Pairs the unpaired half-edges that run between the same vertices in opposite directions and gives every pair an edge.</summary>
		internal void pairHalfedges()
		{
			var open = new Dictionary<(Vertex, Vertex), HalfEdge>();
			foreach (HalfEdge he in halfedges)
			{
				if (he.pair == null && he.face != null)
				{
					Vertex start = he.vertex;
					Vertex end = he.nextInFace.vertex;
					if (open.Remove((end, start), out HalfEdge other))
					{
						he.setPair(other);
					}
					else
					{
						open[(start, end)] = he;
					}
				}
			}
			foreach (HalfEdge he in halfedges)
			{
				if (he.edge == null && he.pair != null && he.pair.edge != null)
				{
					he.setEdge(he.pair.edge);
				}
				else if (he.edge == null)
				{
					Edge e = new Edge();
					e.setHalfedge(he);
					he.setEdge(e);
					if (he.pair != null) he.pair.setEdge(e);
				}
				add(he.edge);
			}
		}

		/// <summary>Gives every half-edge without a pair a boundary half-edge (no face), linked into boundary loops.</summary>
		internal void capHalfedges()
		{
			var byStart = new Dictionary<Vertex, HalfEdge>(ReferenceEqualityComparer.Instance);
			var caps = new List<(HalfEdge cap, HalfEdge inner)>();
			foreach (HalfEdge he in halfedges.ToArray())
			{
				if (he.pair != null) continue;
				HalfEdge cap = new HalfEdge();
				cap.setVertex(he.nextInFace.vertex);
				he.setPair(cap);
				if (he.edge == null)
				{
					Edge e = new Edge();
					e.setHalfedge(he);
					he.setEdge(e);
					add(e);
				}
				cap.setEdge(he.edge);
				add(cap);
				byStart[cap.vertex] = cap;
				caps.Add((cap, he));
			}
			foreach (var (cap, inner) in caps)
			{
				if (byStart.TryGetValue(inner.vertex, out HalfEdge next)) cap.setNext(next);
			}
		}

		internal void resetCenter()
		{
			center = vertices.Count == 0 ? new Vector() : getBoundingBox().getCenter();
		}

		/// <summary>Splits an edge at ratio t (0 at its start vertex); hands back the new vertex and edge.</summary>
		internal Mesh splitEdge(Edge edge, double t)
		{
			HalfEdge he = edge.halfedge;
			HalfEdge pair = he.pair;
			Vertex nv = Vertex.interpolate(he.vertex, pair.vertex, t);
			HalfEdge he2 = new HalfEdge();
			he2.setVertex(nv);
			he2.face = he.face;
			he2.setNext(he.nextInFace);
			he.setNext(he2);
			HalfEdge pair2 = new HalfEdge();
			pair2.setVertex(nv);
			pair2.face = pair.face;
			if (pair.nextInFace != null) pair2.setNext(pair.nextInFace);
			pair.setNext(pair2);
			if (he.face != null) he.face._sorted = false;
			if (pair.face != null) pair.face._sorted = false;
			he.setPair(pair2);
			he2.setPair(pair);
			Edge e2 = new Edge();
			e2.setHalfedge(he2);
			he2.setEdge(e2);
			pair.setEdge(e2);
			pair2.setEdge(edge);
			nv.setHalfedge(he2);
			add(nv);
			add(he2);
			add(pair2);
			add(e2);
			Mesh result = new Mesh(this);
			result.add(nv);
			result.add(e2);
			return result;
		}

		/// <summary>
		/// Splits a face by a new edge between two of its vertices; hands back the new face (the
		/// part from b round to a) and the new edge.
		/// </summary>
		internal Mesh splitFace(Face face, Vertex a, Vertex b)
		{
			HalfEdge ha = null;
			HalfEdge hb = null;
			HalfEdge he = face.halfedge;
			do
			{
				if (he.vertex == a) ha = he;
				if (he.vertex == b) hb = he;
				he = he.nextInFace;
			}
			while (he != face.halfedge);
			Mesh result = new Mesh(this);
			if (ha == null || hb == null || ha == hb || ha.nextInFace == hb || hb.nextInFace == ha)
			{
				return result;
			}
			HalfEdge haPrev = ha.prevInFace;
			HalfEdge hbPrev = hb.prevInFace;
			HalfEdge hab = new HalfEdge();
			hab.setVertex(a);
			HalfEdge hba = new HalfEdge();
			hba.setVertex(b);
			hbPrev.setNext(hba);
			hba.setNext(ha);
			haPrev.setNext(hab);
			hab.setNext(hb);
			hab.setPair(hba);
			Edge e = new Edge();
			e.setHalfedge(hab);
			hab.setEdge(e);
			hba.setEdge(e);
			Face f2 = new Face(face.label, face.materialIdx);
			f2.setHalfedge(hb);
			he = hb;
			do
			{
				he.setFace(f2);
				he = he.nextInFace;
			}
			while (he != hb);
			hba.setFace(face);
			face.setHalfedge(ha);
			add(hab);
			add(hba);
			add(e);
			add(f2);
			result.add(f2);
			result.add(e);
			return result;
		}
	}
}
