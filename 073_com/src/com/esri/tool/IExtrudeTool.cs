/*
 * Declares an extrude tool that forces a distance and cycles push-pull handles forward or back.
 */
namespace com.esri.tool
{
	[global::IKVM.Attributes.Implements(new string[]
	{
		"com.esri.tool.IForceDistance"
	})]
	public interface IExtrudeTool : com.esri.tool.IForceDistance
	{
		void cyclePushPullHandles(bool forward);
	}
}
