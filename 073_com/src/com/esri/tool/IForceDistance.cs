/*
 * Declares a single callback that forces a float distance value.
 */
namespace com.esri.tool
{
	public interface IForceDistance
	{
		void forceDistance(float dist);

	}
}
