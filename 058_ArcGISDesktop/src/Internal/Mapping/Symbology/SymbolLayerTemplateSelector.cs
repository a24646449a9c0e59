/*
 * Picks the editing template for a symbol layer view model by the runtime type of its Layer,
 * testing fill, stroke, marker, material, mesh edge and procedural in that order. The first
 * matching type wins. A layer type that derives from an earlier-listed type therefore gets the
 * earlier template.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class SymbolLayerTemplateSelector : DataTemplateSelector
  {
    public DataTemplate FillSymbolLayerTemplate { get; set; }

    public DataTemplate StrokeSymbolLayerTemplate { get; set; }

    public DataTemplate MarkerSymbolLayerTemplate { get; set; }

    public DataTemplate MeshSymbolLayerTemplate { get; set; }

    public DataTemplate MeshEdgeSymbolLayerTemplate { get; set; }

    public DataTemplate ProceduralSymbolLayerTemplate { get; set; }

    public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
    {
      // Items that are not SymbolLayerViewModel, or whose layer matches none of the types, get
      // null.
      var cat = item as SymbolLayerViewModel;
      if (cat != null)
      {
        if (cat.Layer is CIMFill)
          return FillSymbolLayerTemplate;
        else if (cat.Layer is CIMStroke)
          return StrokeSymbolLayerTemplate;
        else if (cat.Layer is CIMMarker)
          return MarkerSymbolLayerTemplate;
        else if (cat.Layer is CIMMaterialSymbolLayer)
          return MeshSymbolLayerTemplate;
        else if (cat.Layer is CIMMeshEdge)
          return MeshEdgeSymbolLayerTemplate;
        else if (cat.Layer is CIMProceduralSymbolLayer)
          return ProceduralSymbolLayerTemplate;
      }
      return null;
    }
  }
}
