/*
 * Declares an internal helper that builds geometry data from a shape, and carries a constant flag
 * about duplicate indices inside faces.
 */
namespace com.procedural.ceshape
{
	using global::org.renleza.lib3d2.buffers;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	internal interface IShapeOperationsUtils
	{
		/// <summary>
		/// Because this is a compile-time constant, its false value is inlined into the code of
		/// every caller that reads it.
		/// </summary>
		public const bool preventDuplicateIndicesInFaces = false;

		[global::IKVM.Attributes.Signature("(Lcom/procedural/cemodel/IShape;)Lorg/renleza/lib3d2/buffers/C3DGeometryData<*>;")]
		org.renleza.lib3d2.buffers.C3DGeometryData createGeometryData(com.procedural.cemodel.IShape @is);
	}
}
