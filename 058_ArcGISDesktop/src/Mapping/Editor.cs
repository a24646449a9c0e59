using System;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// What the mapping part asks of editing: the editing module (found by its id) implements
  /// <see cref="IEditor"/>; without it there is nothing to ask and the answers are empty.
  /// </summary>
  internal static class Editor
  {
    internal const string EditingModuleID = "esri_editing_EditingModule";

    /// <summary>The editor, when the editing module is there.</summary>
    internal static IEditor Current => FrameworkApplication.FindModule(EditingModuleID) as IEditor;

    /// <summary>The snapping properties stored with a map (null when the map stores none); on the worker thread.</summary>
    internal static CIMSnappingProperties QueryMapSnappingPropertiesMCT(Map map) => map == null ? null : Current?.QueryMapSnappingPropertiesMCT(map);

    /// <summary>The icon and display name of each feature of a selection, by its template.</summary>
    internal static Task<Func<Layer, long, Tuple<ImageSource, string>>> QueryTemplateIconFeatures(SelectionSetInternal selection, int width, int height)
    {
      return Current?.QueryTemplateIconNames(selection, width, height) ?? Task.FromResult<Func<Layer, long, Tuple<ImageSource, string>>>(null);
    }
  }
}
