/*
 * Internal enum naming two LAS file view modes, explicitly numbered zero and one.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
{
	enum LasFilesViewType
	{
		AllFiles = 0,
		SingleFile = 1,
	};
}
