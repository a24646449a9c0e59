/*
 * Three selection modes: single, multiple, or multiple across groups.
 */
namespace ArcGIS.Desktop.DefenseMapping.Controls
{
    internal enum SelectionMode
    {
        SingleSelection,
        MultiSelection,
        MultiSelectionAcrossGroups
    }
}
