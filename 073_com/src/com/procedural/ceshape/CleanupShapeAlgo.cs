/*
 * Checks that the drop in face count equals the size of a removed-face list, and throws a
 * RuntimeException with the message checkRemovedArrays when they differ.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using org.renleza.collections;

namespace com.procedural.ceshape
{
	internal class CleanupShapeAlgo : java.lang.Object
	{

		[LineNumberTable(5), MethodImpl(MethodImplOptions.NoInlining)]
		public CleanupShapeAlgo()
		{
		}

		[LineNumberTable(new byte[] { 159, 140, 66, 101, 136, 101, 145 }), MethodImpl(MethodImplOptions.NoInlining)]
		public static void checkRemovedArrays(int faceCountIn, int faceCountOut, IntList removedFaces)
		{
			// Example: 10 faces in and 7 out expects exactly 3 entries in removedFaces; 2 or 4
			// throws.
			int expectedRemoved = faceCountIn - faceCountOut;
			int actualRemoved = removedFaces.size();
			if (expectedRemoved != actualRemoved)
            {
                String message = "checkRemovedArrays";
                throw new java.lang.RuntimeException(message);
            }
		}

	}

}
