/*
 * Receives find-and-replace actions: a single replace with a restart flag, replace all, clear and
 * close.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IFindReplaceCallback
	{
		void OnClose();
		void Replace(string findStr, string replaceStr, bool restart);
		void ReplaceAll(string findStr, string replaceStr);
		void OnClear();
	}
}
