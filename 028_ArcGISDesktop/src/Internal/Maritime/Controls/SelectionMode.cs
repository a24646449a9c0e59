/*
 * Three selection modes valued 0–2; default value is SingleSelection.
 */
namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  internal enum SelectionMode
  {
    SingleSelection = 0,
    MultiSelection = 1,
    MultiSelectionAcrossGroups = 2
  }
}
