/*
 * Declares search and search-index upkeep: running searches and extending them with options, and
 * building, refreshing and querying indexes by catalog path.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	using ESRI.ArcGIS.ItemIndex;
	using System.Threading.Tasks;

	public interface IArcGISSearch
	{
	#region ArcGIS SearchControl

		Task SearchAsync(string searchText, ISearchOptions searchOptions);

		/// <summary>
		/// Takes options but no search text, unlike SearchAsync.
		/// </summary>
		Task SearchMoreAsync(ISearchOptions searchOptions);

		/// <summary>
		/// Supplies the ISearchOptions instance that both search methods take.
		/// </summary>
		ISearchOptions CreateSearchOptions();

		void OnDrawingCompletedOrViewChanged(string mapUri, int viewerID);

		void RefreshProjectContainer(string containerName);

		void UpdateSDEConnectionIndex(string sdeConnFilePath);

		/// <summary>
		/// Takes the item's value before and after the change as two ItemInfoValue arguments.
		/// </summary>
		void RefreshAfterRenameOrConnectionPropertiesChanged(ItemInfoValue orgIIV, ItemInfoValue newIIV);

	#endregion ArcGIS SearchControl

	#region BuildIndex

		void BuildIndex(string catalogPath, bool onlyNotIndexed);

		void SetIsPreDragDropEvent(bool isPreDragDropEvent);

		string GetIndexPath(string catalogPath);

		string GetDefaultTempProjectIndexFolder();

		void RefreshIndex(string containerCatalogPath);

		bool IsIndexing(bool checkingProject);

		bool IsIndexingEnabled();

		bool HaveAccessToGlobaIndex();

        bool IsMinimumFreeSpaceReached();
	#endregion BuildIndex

        void OnCreatingProject(bool bStarted);
    }
}
