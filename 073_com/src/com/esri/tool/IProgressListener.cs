/*
 * Declares a progress callback that takes a float and returns a boolean result.
 */
namespace com.esri.tool
{
	public interface IProgressListener
	{
		bool progress(float pc);

	}
}
