namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams
{
	/// <summary>
	/// An internal Module interface for the Network Diagrams API
	/// </summary>
	public interface IInternalNetworkDiagramsModule
	{
		/// <summary>
		/// Shows the options sheet, opened on the given page
		/// </summary>
		void ShowOptionsSheet(string defaultPageID = "");
	}
}
