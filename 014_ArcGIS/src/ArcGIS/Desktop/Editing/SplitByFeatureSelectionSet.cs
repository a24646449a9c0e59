/*
 * Two values that tell an input selection set apart from a target selection set.
 */
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  internal enum SplitByFeatureSelectionSet
  {
    Input,
    Target,
  }
}
