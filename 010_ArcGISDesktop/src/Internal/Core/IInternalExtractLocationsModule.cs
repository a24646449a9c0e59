/*
 * Declares a single call that opens the extract locations pane.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalExtractLocationsModule
	{
		void OpenExtractLocationsPane();
	}
}
