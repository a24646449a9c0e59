/*
 * Declares a generic factory that builds a geometry of the implementer's type T from a name,
 * points, polygons, holes and materials, and adds debug and warning message hooks.
 */
namespace com.esri.filegdb
{
	using global::com.esri.tool;
	using global::java.lang;
	using global::org.renleza.lib3d2.buffers;
	
	[global::IKVM.Attributes.Signature("<T:Ljava/lang/Object;>Ljava/lang/Object;")]
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	internal interface IGeometryFactory
	{
		
		/// <summary>
		/// The Signature attribute records that both newGeometry overloads return T, which is
		/// erased here to object, so callers must cast the result.
		/// </summary>
		[global::IKVM.Attributes.Signature("(Ljava/lang/String;[[F[[I[[I[Lorg/renleza/lib3d2/buffers/IC3DMaterial;)TT;")]
		object newGeometry(string name, float[][] ptss, int[][] polyss, int[][] holess, global::org.renleza.lib3d2.buffers.IC3DMaterial[] mms);

		/// <summary>
		/// Flat-array variant that takes single float and int arrays and passes materials as int
		/// values instead of material objects.
		/// </summary>
		[global::IKVM.Attributes.Signature("(Ljava/lang/String;[F[I[I[I)TT;")]
		object newGeometry(string name, float[] ptss, int[] polys, int[] holes, int[] mm);

		
		void debug(string str);
		
		void warning(string str);
	}
}
