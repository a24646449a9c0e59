/*
 * Sets winding numbers on mesh edges, or deletes them, according to whether the faces on their two
 * sides are inside, and splits each inside face into triangles by adding diagonals with
 * Mesh.__gl_meshConnect. __gl_meshTessellateInterior walks the face ring and passes every inside
 * face to __gl_meshTessellateMonoRegion. That method treats the face as an upper chain and a lower
 * chain that meet at its rightmost and leftmost vertices in Geom.VertLeq order. A false result
 * from any Mesh call stops the walk and is returned, leaving the mesh partly processed.
 */
using System;
using ikvm.runtime;
using org.renleza.lib3d2.tesselator;

namespace org.renleza.lib3d2.tesselator
{
	
	internal class TessMono : global::java.lang.Object
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
			{
				159, 121, 97, 67, 121, 104, 126, 155, 100, 138,
				105, 227, 55, 232, 78
			})]
		public static bool __gl_meshSetWindingNumber(GLUmesh mesh, int value, bool keepOnlyBoundary)
		{
			int keepOnly = (keepOnlyBoundary ? 1 : 0);
			GLUhalfEdge edge = mesh.eHead.next;
			while (true)
			{
				if (edge == mesh.eHead)
				{
					break;
				}
				// The next edge is taken before this edge is changed or deleted, so the walk never
				// follows the links of a removed edge.
				GLUhalfEdge next = edge.next;
				// A boundary edge separates an inside face from an outside one. It gets +value
				// when its left face is inside, so with value 1 an edge whose inside lies on its
				// right gets -1.
				if (edge.Sym.Lface.inside != edge.Lface.inside)
				{
					edge.winding = ((!edge.Lface.inside) ? (-value) : value);
				}
				else if (keepOnly == 0)
				{
					// Edges between two faces on the same side keep winding 0, unless
					// keepOnlyBoundary is set; in that case they are deleted instead.
					edge.winding = 0;
				}
				else if (!Mesh.__gl_meshDelete(edge))
				{
					return false;
				}
				edge = next;
			}
			return true;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
			{
				159, 125, 161, 67, 118, 104, 105, 106, 227, 60,
				229, 72
			})]
		public static bool __gl_meshTessellateInterior(GLUmesh mesh, bool avoidDegenerateTris)
		{
			int avoid = (avoidDegenerateTris ? 1 : 0);
			GLUface face = mesh.fHead.next;
			while (true)
			{
				if (face == mesh.fHead)
				{
					break;
				}
				// The next face is read before tessellating, because adding diagonals changes the
				// face links around this face.
				GLUface next = face.next;
				if (face.inside && !TessMono.__gl_meshTessellateMonoRegion(face, avoid != 0))
				{
					return false;
				}
				face = next;
			}
			return true;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
			{
				159, 140, 129, 67, 104, 99, 159, 8, 159, 3,
				109, 99, 109, 109, 159, 19, 109, 99, 127, 36,
				159, 34, 104, 99, 159, 43, 106, 166, 124, 127,
				40, 111, 99, 101, 131, 105, 102, 146, 127, 45,
				116, 99, 101, 131, 105, 102, 173, 99, 111, 111,
				101, 131, 105, 99
			})]
		internal static bool __gl_meshTessellateMonoRegion(GLUface face, bool avoidDegenerateTris)
		{
			int avoid = (avoidDegenerateTris ? 1 : 0);
			GLUhalfEdge up = face.anEdge;
			// First step back while edges run leftward, then step forward while they run
			// rightward. Afterwards up leaves the face's rightmost vertex heading left.
			while (true)
			{
				if (!Geom.VertLeq(up.Sym.Org, up.Org))
				{
					break;
				}
				up = up.Onext.Sym;
			}
			while (true)
			{
				if (!Geom.VertLeq(up.Org, up.Sym.Org))
				{
					break;
				}
				up = up.Lnext;
			}
			// lo is the edge before up, so both chains start at the rightmost vertex (lo's
			// destination is up's origin).
			GLUhalfEdge lo = up.Onext.Sym;
			int mustConnect = 0;
			// Each pass cuts triangles off one chain and moves up or lo leftward, until the two
			// chains meet.
			while (true)
			{
				if (up.Lnext == lo)
				{
					break;
				}
				// With avoidDegenerateTris, a run of nearly collinear vertices (edge cosine at or
				// below -0.99999) is stepped over along lo's or up's chain instead of being cut
				// off as a flat triangle. mustConnect then blocks another skip until a diagonal
				// has been added.
				if (avoid != 0 && mustConnect == 0)
				{
					if (Geom.EdgeCos(lo.Lnext.Org, lo.Org, lo.Lnext.Lnext.Org) <= -0.99999)
					{
						do
						{
							lo = lo.Onext.Sym;
							mustConnect = 1;
							if (up.Lnext == lo)
							{
								break;
							}
						}
						while (Geom.EdgeCos(lo.Lnext.Org, lo.Org, lo.Lnext.Lnext.Org) <= -0.99999);
					}
					else if (Geom.EdgeCos(up.Onext.Sym.Org, up.Org, up.Onext.Sym.Onext.Sym.Org) <= -0.99999)
					{
						do
						{
							up = up.Lnext;
							mustConnect = 1;
						}
						while (up.Lnext != lo && Geom.EdgeCos(up.Onext.Sym.Org, up.Org, up.Onext.Sym.Onext.Sym.Org) <= -0.99999);
					}
					if (up.Lnext == lo)
					{
						break;
					}
				}
				// When up's destination is not right of lo's origin, triangles are fanned from
				// lo's side. A diagonal is added while the next lower edge goes left or EdgeSign
				// is at most 0, and then lo steps back.
				if (Geom.VertLeq(up.Sym.Org, lo.Org))
				{
					while (true)
					{
						if (lo.Lnext == up || (!Geom.EdgeGoesLeft(lo.Lnext) && !(Geom.EdgeSign(lo.Org, lo.Sym.Org, lo.Lnext.Sym.Org) <= 0.0)))
						{
							break;
						}
						GLUhalfEdge tempEdge = Mesh.__gl_meshConnect(lo.Lnext, lo);
						mustConnect = 0;
						// A null from connect means the mesh could not add the diagonal, and the
						// failure is passed up.
						if (tempEdge == null)
						{
							return false;
						}
						lo = tempEdge.Sym;
					}
					lo = lo.Onext.Sym;
					continue;
				}
				// This is the mirror case: diagonals join up to its predecessor while that edge
				// goes right or EdgeSign is at least 0, and then up advances.
				while (true)
				{
					if (lo.Lnext == up || (!Geom.EdgeGoesRight(up.Onext.Sym) && !(Geom.EdgeSign(up.Sym.Org, up.Org, up.Onext.Sym.Org) >= 0.0)))
					{
						break;
					}
					GLUhalfEdge tempEdge = Mesh.__gl_meshConnect(up, up.Onext.Sym);
					mustConnect = 0;
					if (tempEdge == null)
					{
						return false;
					}
					up = tempEdge.Sym;
				}
				up = up.Lnext;
			}
			// The chains now share one leftmost vertex. The rest is fanned from lo until only a
			// triangle remains (lo.Lnext.Lnext == up).
			while (true)
			{
				if (lo.Lnext.Lnext == up)
				{
					break;
				}
				GLUhalfEdge tempEdge = Mesh.__gl_meshConnect(lo.Lnext, lo);
				if (tempEdge == null)
				{
					return false;
				}
				lo = tempEdge.Sym;
			}
			return true;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(6)]
		internal TessMono()
		{
		}
	}
}
