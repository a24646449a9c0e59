using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  // The symbology pages of a surface layer's renderers, by the kind of renderer that SurfaceLayerUtils picks them
  // for: each is a page of the layer's own (Esri) renderer, with the base page's legend, symbol picking and refresh.

  /// <summary>The page of a single symbol surface renderer (TIN nodes, edges, faces, terrain dirty areas).</summary>
  internal class SurfaceLayerSimpleSymbolizerViewModel<T> : SymbolizerViewModelBase where T : CIMTinRenderer
  {
    public SurfaceLayerSimpleSymbolizerViewModel(SurfaceLayer selectedLayer) : base(selectedLayer, RendererTarget.Esri) { }
  }

  /// <summary>The page of a class breaks surface renderer (elevation, slope, aspect, graduated attributes).</summary>
  internal class SurfaceLayerClassBreaksSymbolizerViewModel<T> : SymbolizerViewModelBase where T : CIMTinRenderer
  {
    public SurfaceLayerClassBreaksSymbolizerViewModel(SurfaceLayer selectedLayer) : base(selectedLayer, RendererTarget.Esri) { }
  }

  /// <summary>The page of a unique value surface renderer (node and face tags, breaklines, LAS attributes).</summary>
  internal class SurfaceLayerUniqueValueSymbolizerViewModel<T> : SymbolizerViewModelBase where T : CIMTinRenderer
  {
    public SurfaceLayerUniqueValueSymbolizerViewModel(SurfaceLayer selectedLayer) : base(selectedLayer, RendererTarget.Esri) { }

    /// <summary>
    /// Adds the rows picked on the unlisted values page to the layer's first renderer of type T, as classes of its first
    /// group (each row's label, symbol and field values), and writes that renderer back.
    /// </summary>
    internal async Task AddUniqueValues(List<Tuple<UniqueValueContainer, IUniqueValueClassInterop>> values)
    {
      if (SelectedLayer is not SurfaceLayer surfaceLayer || values == null || values.Count == 0)
        return;
      var (renderer, index) = await surfaceLayer.GetFirstRendererAndIndexOfType<T>();
      if (renderer is not CIMTinUniqueValueRenderer uniqueValueRenderer)
        return;
      var group = uniqueValueRenderer.Groups?.FirstOrDefault();
      if (group == null)
        uniqueValueRenderer.Groups = new[] { group = new CIMUniqueValueGroup() };
      var classes = (group.Classes ?? new CIMUniqueValueClass[0]).ToList();
      foreach (var row in values.Select(value => value.Item1))
      {
        classes.Add(new CIMUniqueValueClass
        {
          Label = row.Label,
          Symbol = Util.DeserializeCIMObject<CIMSymbolReference>(row.SymbolReferenceXML),
          Values = row.Values.Select(fieldValues => new CIMUniqueValue { FieldValues = fieldValues.Values.ToArray() }).ToArray(),
          Visible = true
        });
      }
      group.Classes = classes.ToArray();
      await surfaceLayer.UpdateRenderer(index, uniqueValueRenderer);
    }
  }

  /// <summary>The page of a LAS stretch renderer.</summary>
  internal class LASStretchSymbolizerViewModel : SymbolizerViewModelBase
  {
    public LASStretchSymbolizerViewModel(SurfaceLayer selectedLayer) : base(selectedLayer, RendererTarget.Esri) { }
  }
}
