/*
 * Declares an interface that produces a new shape and returns a face index for a given shape and
 * index.
 */
using System.Runtime.CompilerServices;

namespace com.procedural.ceshape
{
	internal interface ICombineFacesState
	{
        com.procedural.cemodel.IShape newShape();

        int getNewFaceIndex(com.procedural.cemodel.IShape @is, int i);
	}
}
