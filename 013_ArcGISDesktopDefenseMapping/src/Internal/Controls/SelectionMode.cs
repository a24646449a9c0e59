/*
 * Lists single, multi and cross-group multi selection modes with fixed numeric values.
 */
namespace ArcGIS.Desktop.DefenseMapping.Internal.Controls
{
	internal enum SelectionMode
	{
		SingleSelection = 0,
		MultiSelection = 1,
		MultiSelectionAcrossGroups = 2,
	}
}
