namespace org.renleza.lib3d2.buffers
{
	using global::org.renleza.collections;

	/// <summary>
	/// Helpers for the arrays of an IC3DGeometryContainer. The hole relation of the faces is kept
	/// in faces[2] as groups "outer face, its hole faces..., -1"; a hole that is filled (drawn as a
	/// face of its own) is stored as -(index + 2).
	/// </summary>
	public partial class IC3DGeometryContainerUtils : global::java.lang.Object
	{
		/// <summary>
		/// Collects hole relations while a shape is read part by part; createArray gives faces[2].
		/// </summary>
		public partial class HoleBuilder : global::java.lang.Object
		{
			private readonly HoleHelper helper = new HoleHelper();

			public virtual void addHole(int outerFace, int holeFace)
			{
				this.helper.setHoleRelation(outerFace, holeFace, false);
			}

			public virtual int[] createArray()
			{
				return this.helper.createArray();
			}
		}

		/// <summary>
		/// The hole relation of a shape's faces: which faces are outer faces with holes, which are
		/// holes, and whether a hole is filled.
		/// </summary>
		public partial class HoleHelper : global::java.lang.Object
		{
			private readonly SortedIntMap outerToHoles = new SortedIntMap();

			private readonly SortedIntMap holeToOuter = new SortedIntMap();

			private readonly SortedIntSet filled = new SortedIntSet();

			public HoleHelper()
			{
			}

			public HoleHelper(int[] holes)
			{
				if (holes == null)
				{
					return;
				}
				int outer = -1;
				foreach (int h in holes)
				{
					if (h == -1)
					{
						outer = -1;
					}
					else if (outer == -1)
					{
						outer = h;
					}
					else
					{
						this.setHoleRelation(outer, h >= 0 ? h : -h - 2, h < -1);
					}
				}
			}

			public HoleHelper(HoleHelper other) : this(other.createArray())
			{
			}

			public virtual void setHoleRelation(int outerFace, int holeFace, bool fillHole)
			{
				IntList holes = (IntList)this.outerToHoles.get(outerFace);
				if (holes == null)
				{
					this.outerToHoles.put(outerFace, holes = new IntList());
				}
				holes.addIfUnique(holeFace);
				this.holeToOuter.put(holeFace, global::java.lang.Integer.valueOf(outerFace));
				if (fillHole)
				{
					this.filled.add(holeFace);
				}
			}

			public virtual bool hasHoles()
			{
				return this.outerToHoles.size() != 0;
			}

			/// <summary>
			/// True if the face is an outer face with at least one hole.
			/// </summary>
			public virtual bool hasHoles(int face)
			{
				IntList holes = (IntList)this.outerToHoles.get(face);
				return holes != null && !holes.isEmpty();
			}

			/// <summary>
			/// The holes of an outer face, or null when it has none.
			/// </summary>
			public virtual IntList getHoles(int face)
			{
				return (IntList)this.outerToHoles.get(face);
			}

			/// <summary>
			/// The outer face of a hole; any other face is its own parent.
			/// </summary>
			public virtual int getParentOuter(int face)
			{
				object outer = this.holeToOuter.get(face);
				return outer == null ? face : ((global::java.lang.Integer)outer).intValue();
			}

			public virtual bool isInner(int face)
			{
				return this.holeToOuter.containsKey(face);
			}

			public virtual bool isOuter(int face)
			{
				return this.outerToHoles.containsKey(face);
			}

			public virtual bool isFilledHole(int face)
			{
				return this.isInner(face) && this.filled.contains(face);
			}

			public virtual bool isUnfilledHole(int face)
			{
				return this.isInner(face) && !this.filled.contains(face);
			}

			/// <summary>
			/// Positions in the vertex index array of the holes of face, as start/end pairs, where
			/// counts holds the vertex count of every face.
			/// </summary>
			public virtual int[] calcHolesStartEnd(int face, int[] counts)
			{
				IntList holes = this.getHoles(face);
				if (holes == null)
				{
					return null;
				}
				int[] starts = new int[counts.Length + 1];
				for (int i = 0; i < counts.Length; i++)
				{
					starts[i + 1] = starts[i] + counts[i];
				}
				int[] result = new int[2 * holes.size()];
				for (int i = 0; i < holes.size(); i++)
				{
					result[2 * i] = starts[holes.get(i)];
					result[2 * i + 1] = starts[holes.get(i) + 1];
				}
				return result;
			}

			public virtual void removeHole(int outerFace, int holeFace)
			{
				IntList holes = (IntList)this.outerToHoles.get(outerFace);
				if (holes != null && holes.indexOf(holeFace) >= 0)
				{
					holes.remove(holes.indexOf(holeFace));
					if (holes.isEmpty())
					{
						this.outerToHoles.remove(outerFace);
					}
				}
				this.holeToOuter.remove(holeFace);
			}

			/// <summary>
			/// Drops an outer face and the relation to all its holes.
			/// </summary>
			public virtual void removeOuter(int face)
			{
				IntList holes = (IntList)this.outerToHoles.remove(face);
				for (int i = 0; holes != null && i < holes.size(); i++)
				{
					this.holeToOuter.remove(holes.get(i));
				}
			}

			/// <summary>
			/// The faces[2] array for the current relation.
			/// </summary>
			public virtual int[] createArray()
			{
				IntList result = new IntList();
				foreach (int outer in this.outerToHoles.keySet())
				{
					IntList holes = (IntList)this.outerToHoles.get(outer);
					result.add(outer);
					for (int i = 0; i < holes.size(); i++)
					{
						result.add(this.filled.contains(holes.get(i)) ? -holes.get(i) - 2 : holes.get(i));
					}
					result.add(-1);
				}
				return result.toSimpleArray();
			}
		}
	}
}
