/*
 * Holds the three integer states a tessellation can be in: dormant (0), inside a polygon (1) and
 * inside a contour (2).
 */
using System;
using ikvm.runtime;
using org.renleza.lib3d2.tesselator;

namespace org.renleza.lib3d2.tesselator
{
	
	internal class TessState : global::java.lang.Object
	{
		public const int T_DORMANT = 0;

		public const int T_IN_POLYGON = 1;

		public const int T_IN_CONTOUR = 2;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(6)]
		internal TessState()
		{
		}
	}
}
