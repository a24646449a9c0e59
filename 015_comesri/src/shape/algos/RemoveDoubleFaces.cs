using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.util;

namespace com.esri.shape.algos
{
	/// <summary>
	/// An algorithm that removes faces from a geometry that are identical
	/// besides Z coordinates.
	/// </summary>
	internal sealed class RemoveDoubleFaces
	{
		/// <summary>
		/// Whether two index arrays describe the same loop, modulo shifting and direction.
		/// </summary>
		/// <param name="indices1"> some indices </param>
		/// <param name="indices2"> other indices </param>
		/// <returns> whether it is the same </returns>
		private static bool SameIndices(int[] indices1, int[] indices2)
		{
			// Loops of different length, or empty ones, never match.
			if (indices1.Length != indices2.Length || indices1.Length < 1)
			{
				return false;
			}
			int num = indices1.Length;
			if (num < 2)
			{
				return indices1[0] == indices2[0];
			}
			int curIndex = indices1[0];
			int startIndex = -1;
			for (int i = 0; i < num; i++)
			{
				if (indices2[i] == curIndex)
				{
					startIndex = i;
					break;
				}
			}
			if (startIndex < 0)
			{
				return false; // should never happen...
			}
			int j = 0;
			// The second element decides the direction: forward if it follows the match, reversed
			// if it precedes it, no match otherwise.
			if (indices2[(startIndex + 1) % num] == indices1[1])
			{
				j = 1;
			}
			else if (indices2[(startIndex - 1 + num) % num] == indices1[1])
			{
				j = -1;
			}
			if (j == 0)
			{
				return false; // zig-zag
			}
			for (int i = 2; i < num; i++)
			{
				if (indices2[(startIndex + i * j + num) % num] != indices1[i])
				{
					return false; // fails the test
				}
			}
			return true;
		}

		/// <summary>
		/// Remove all faces that have identical indices.
		/// </summary>
		/// <param name="c"> the geometry </param>
		/// <param name="facesToKeep"> faces that should preferably be kept </param>
		/// <returns> the removed faces. </returns>
		internal static IntList RemoveFacesDouble(IC3DGeometryContainer c, IntList facesToKeep)
		{
			IntList removedFaces = new IntList();
			int[] indices = c.Indices[0];
			int[] facesVertCount = c.Faces[0];
			C3DGeometryContainerUtils.HoleHelper holeHelper = c.HasHoles ? new C3DGeometryContainerUtils.HoleHelper(c.Faces[2]) : null;
			int[] faceToFirstEdgeIndex = C3DGeometryContainerUtils.GetFirstEdgeIndices(c);
			int numFaces = facesVertCount.Length;
			for (int i = 0; i < numFaces; i++) // double loop
			{
				int[] indices1 = C3DGeometryContainerUtils.GetFaceIndices(i, c, faceToFirstEdgeIndex);
				for (int j = i + 1; j < numFaces; j++)
				{
					int[] indices2 = C3DGeometryContainerUtils.GetFaceIndices(j, c, faceToFirstEdgeIndex);
					if (SameIndices(indices1, indices2))
					{
						// Note that chosenIndex is what is recorded and later removed;
						// removedIndex is the face whose hole relations are moved over.
						int chosenIndex = facesToKeep.Contains(j) ? i : j;
						int removedIndex = chosenIndex == j ? i : j;
						if (holeHelper != null)
						{
							// If the face that stays is a hole, the matching face left behind
							// takes over its parent, and its ring is reversed to face the hole's
							// way.
							if (holeHelper.IsUnfilledHole(removedIndex) && !holeHelper.IsUnfilledHole(chosenIndex))
							{
								int parentIndex = holeHelper.GetParentOuter(removedIndex);
								holeHelper.RemoveHole(removedIndex);
								holeHelper.SetHoleRelation(parentIndex, removedIndex, true);
								ArrayUtilities.ReverseArrayRange(indices, C3DGeometryContainerUtils.GetFirstEdgeIndex(removedIndex, c), C3DGeometryContainerUtils.GetFirstEdgeIndex(removedIndex + 1, c));
							}
							else if (!holeHelper.IsInner(removedIndex) && holeHelper.IsInner(chosenIndex))
							{
								holeHelper.SetHoleRelation(holeHelper.GetParentOuter(chosenIndex), removedIndex, true);
							}
						}
						if (!removedFaces.Contains(chosenIndex))
						{
							removedFaces.Add(chosenIndex);
						}
					}
				}
			}
			int facesToRemove = removedFaces.Count;
			if (facesToRemove > 0)
			{
				if (holeHelper != null)
				{
					c.Faces[2] = holeHelper.CreateArray();
				}
				// If we remove more than 1 face, the sorting changes
				removedFaces.Sort();
				for (int i = facesToRemove - 1; i >= 0; i--)
				{
					C3DGeometryContainerUtils.RemoveFace(removedFaces[i], c);
				}
			}
			return removedFaces;
		}
	}
}
