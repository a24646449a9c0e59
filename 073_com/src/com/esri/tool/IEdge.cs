/*
 * Declares an edge component that also reports the index of its face.
 */
namespace com.esri.tool
{
	
	[global::IKVM.Attributes.Implements(new string[]
	{
		"com.esri.tool.IComponent"
	})]
	public interface IEdge : com.esri.tool.IComponent
	{
		int getFaceIndex();

	}
}
