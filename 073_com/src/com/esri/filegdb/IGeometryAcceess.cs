/*
 * Declares internal read access to a geometry's multipatch materials, a face-to-material index
 * array, material lookup by value, texture presence and triangle arrays.
 */
namespace com.esri.filegdb
{
	using global::com.esri.tool;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	internal interface IGeometryAcceess
	{
		global::com.esri.tool.MultipatchMaterial[] getMultipatchMaterials();
		
		int[] getFaceToMaterialIdx();
		
		int getMultipatchMaterialIndex(global::com.esri.tool.MultipatchMaterial mm, bool mutable);
		
		bool hasMultipatchMaterials();
		
		bool hasTextures();
		
		float[][] getTriangles(bool convertY, bool clamp);
	}
}
