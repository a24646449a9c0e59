/*
 * Declares a single callback that forces an integer resolution value.
 */
namespace com.esri.tool
{
	public interface IForceResolution
	{
		void forceResolution(int resol);
	}
}
