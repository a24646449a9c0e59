using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.util;

namespace com.esri.shape.algos.cleanup
{
	/// <summary>
	/// Removes faces that repeat another face's index cycle in either winding, keeping hole
	/// relations consistent.
	/// </summary>
	internal sealed class RemoveDoubleFaces
	{

		/// <summary>
		/// Checks whether both faces have the same indices in the same cyclic order, in either direction.
		/// </summary>
		private static bool sameIndices(int[] indices1, int[] indices2)
		{
			 if(indices1.Length != indices2.Length || indices1.Length < 1)
			 {
				  return false;
			 }

			 int numEl = indices1.Length;
			 // One-element faces compare directly, because the neighbour test below needs two
			 // elements.
			 if(numEl < 2)
			 {
				  return indices1[0] == indices2[0];
			 }
			 int startIndex = indices1[0];

			 int idx = -1;
			 for(int i = 0; i < numEl; i++)
			 {
				  if(indices2[i] == startIndex)
				  {
						idx = i;
						break;
				  }
			 }

			 if(idx < 0)
			 {
				  return false;
			 }

			 // Testing whether next element is the same
			 int step = 0;
			 // The direction is fixed by the second element: forward gives the same winding,
			 // backward the reversed one.
			 if(indices2[(idx + 1) % numEl] == indices1[1]) // repetition with next element
			 {
				  step = 1;
			 }
			 else if(indices2[(idx - 1 + numEl) % numEl] == indices1[1]) // repetition with previous element
			 {
				  step = -1;
			 }

			 if(step == 0) // already element 1 is different; faces are different then
			 {
				  return false;
			 }

			 for(int i = 2; i < numEl; i++)
			 {
				  if(indices2[(idx + i * step + numEl) % numEl] != indices1[i])
				  {
						return false;
				  }
			 }
			 return true;
		}

		internal static IntList removeFacesDouble(IC3DGeometryContainer c, IntList facesToKeep)
		{
			 IntList removedFaces = new IntList();

			 int[] indices = c.getIndices()[0];

			 int[] counts = c.getFaces()[0];
			 C3DGeometryContainerUtils.HoleHelper holeHelper = c.hasHoles() ? new C3DGeometryContainerUtils.HoleHelper(c.getFaces()[2]) : null;
			 int numFaces = counts.Length;
			 for(int cFace = 0; cFace < numFaces; cFace++)
			 {
				  if(removedFaces.contains(cFace))
				  {
						continue;
				  }
				  int[] i0 = C3DGeometryContainerUtils.getFaceIndices(cFace, c);
				  for(int nFace = cFace + 1; nFace < numFaces; nFace++)
				  {
						if(removedFaces.contains(nFace))
						{
							 continue;
						}
						int[] i1 = C3DGeometryContainerUtils.getFaceIndices(nFace, c);

						if(sameIndices(i0, i1))
						{
							 // If any of the faces was defined as "to be kept", then we need to keep this one
							 int indexToRemove = facesToKeep.contains(nFace) ? cFace : nFace;
							 int indexToKeep = indexToRemove == nFace ? cFace : nFace;

							 if(holeHelper != null)
							 {
								  // When the kept face is an unfilled hole and the removed one is
								  // not, the hole is re-registered under its parent and its
								  // winding is reversed.
								  if(holeHelper.isUnfilledHole(indexToKeep) && !holeHelper.isUnfilledHole(indexToRemove))
								  {
										int parentOfRemove = holeHelper.getParentOuter(indexToKeep);
										holeHelper.removeHole(indexToKeep);
										holeHelper.setHoleRelation(parentOfRemove, indexToKeep, true);
										ArrayUtilities.reverseArrayRange(indices, C3DGeometryContainerUtils.getFirstEdgeIndex(indexToKeep, c), C3DGeometryContainerUtils.getFirstEdgeIndex(indexToKeep + 1, c));
								  }
								  else if(!holeHelper.isInner(indexToKeep) && holeHelper.isInner(indexToRemove))
								  {
										holeHelper.setHoleRelation(holeHelper.getParentOuter(indexToRemove), indexToKeep, true);
								  }
							 }

							 removedFaces.add(indexToRemove);
							 if(indexToRemove == cFace)
							 {
								  break;
							 }
						}
				  }
			 }

			 int numRem = removedFaces.size();
			 if(numRem > 0)
			 {
				  if(holeHelper != null)
				  {
						c.getFaces()[2] = holeHelper.createArray();
				  }

				  // Faces are removed from the highest index downward so earlier indices stay
				  // valid. The indices are sorted ascending first.
				  int[] sortedRemoved = new int[numRem];
				  for(int i = 0; i < numRem; i++)
				  {
						sortedRemoved[i] = removedFaces.get(i);
				  }
				  System.Array.Sort(sortedRemoved);
				  for(int i = numRem - 1; i >= 0; i--)
				  {
						C3DGeometryContainerUtils.removeFace(sortedRemoved[i], c);
				  }
			 }
			 return removedFaces;
		}

	}

}
