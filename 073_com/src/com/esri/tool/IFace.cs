/*
 * Declares a face component with an absolute index and indexed access to its edges.
 */
namespace com.esri.tool
{
	
	[global::IKVM.Attributes.Implements(new string[]
	{
		"com.esri.tool.IComponent"
	})]
	public interface IFace : com.esri.tool.IComponent
	{
		int getAbsoluteIndex();
		
		global::com.esri.tool.IEdge getEdge(int i);

		
		int getEdgeCount();
	}
}
