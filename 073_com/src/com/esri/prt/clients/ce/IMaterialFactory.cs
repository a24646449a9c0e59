/*
 * Declares a factory that turns texture names into an array of materials; its Signature records
 * that the element type T extends IC3DMaterial.
 */
namespace com.esri.prt.clients.ce
{
	using global::java.lang;
	using global::org.renleza.lib3d2.buffers;
	
	[global::IKVM.Attributes.Signature("<T::Lorg/renleza/lib3d2/buffers/IC3DMaterial;>Ljava/lang/Object;")]
	public interface IMaterialFactory
	{
		[global::IKVM.Attributes.Signature("([Ljava/lang/String;)[TT;")]
		global::org.renleza.lib3d2.buffers.IC3DMaterial[] create(string[] textures);
	}
}
