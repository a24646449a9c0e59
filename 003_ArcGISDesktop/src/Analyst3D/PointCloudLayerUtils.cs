using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Analyst3D.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Rendering;

namespace ArcGIS.Desktop.Analyst3D
{
  /// <summary>Names of a point cloud layer's point fields, as its filters and renderers name them.</summary>
  internal static class PointCloudLayerUtils
  {
    internal static class PointCloudRendererFields
    {
      public const string ClassCode = "CLASS_CODE";
      public const string Returns = "RETURNS";
      public const string Flags = "FLAGS";
      public const string Elevation = "ELEVATION";
      public const string Intensity = "INTENSITY";
      public const string RGB = "RGB";

      /// <summary>The name the symbology pane knows a renderer's field by (the returns read as return numbers apart).</summary>
      public static string FieldTranformToDisplayField(string field, ArcGIS.Core.CIM.PointCloudFieldTransformType fieldTransformType)
      {
        if (field == Returns && fieldTransformType == ArcGIS.Core.CIM.PointCloudFieldTransformType.ReturnInfoToReturnNumber)
          return PointCloudRendererDisplayFields.ReturnNumber;
        return field;
      }
    }

    /// <summary>The names the symbology pane knows renderer fields by: the fields' own, the returns read as return numbers apart.</summary>
    internal static class PointCloudRendererDisplayFields
    {
      public const string Elevation = PointCloudRendererFields.Elevation;
      public const string Intensity = PointCloudRendererFields.Intensity;
      public const string ClassCode = PointCloudRendererFields.ClassCode;
      public const string RGB = PointCloudRendererFields.RGB;
      public const string ReturnNumber = "RETURN_NUMBER";
    }

    /// <summary>The display fields a renderer of the type can draw the layer by (the engine's fields; a unique value renderer reads the returns as return numbers).</summary>
    public static async Task<ObservableCollection<string>> GetAvailableDisplayFields(int projectID, string layerURI, PointCloudRendererType rendererType)
    {
      var fields = await Analyst3DModule.InternalQueryPointCloudRendererFields(projectID, layerURI, rendererType, Progressor.None);
      var transform = rendererType == PointCloudRendererType.UniqueValueRenderer
        ? ArcGIS.Core.CIM.PointCloudFieldTransformType.ReturnInfoToReturnNumber : ArcGIS.Core.CIM.PointCloudFieldTransformType.None;
      return new ObservableCollection<string>((fields ?? new string[0]).Select(field => PointCloudRendererFields.FieldTranformToDisplayField(field, transform)));
    }

    /// <summary>The kind of the renderer, by its class (by name: of the point cloud renderers only the stretch one is built among the internal CIM classes).</summary>
    public static PointCloudRendererType GetRendererType(CIMPointCloudRenderer renderer)
    {
      switch (renderer?.GetType().Name)
      {
        case "CIMPointCloudStretchRenderer": return PointCloudRendererType.StretchRenderer;
        case "CIMPointCloudClassBreaksRenderer": return PointCloudRendererType.ClassBreaksRenderer;
        case "CIMPointCloudUniqueValueRenderer": return PointCloudRendererType.UniqueValueRenderer;
        case "CIMPointCloudRGBRenderer": return PointCloudRendererType.RGBRenderer;
        default: return PointCloudRendererType.UnknownRenderer;
      }
    }

    /// <summary>The symbology page of the kind of renderer; null for an unknown kind.</summary>
    public static SymbolizerViewModelBase CreateRendererViewModelFromRendererType(PointCloudRendererType rendererType, PointCloudLayer layer)
    {
      switch (rendererType)
      {
        case PointCloudRendererType.StretchRenderer: return new PointCloudStretchSymbolizerViewModel(layer);
        case PointCloudRendererType.ClassBreaksRenderer: return new PointCloudClassBreaksSymbolizerViewModel(layer);
        case PointCloudRendererType.UniqueValueRenderer: return new PointCloudUniqueValueSymbolizerViewModel(layer);
        case PointCloudRendererType.RGBRenderer: return new PointCloudRGBSymbolizerViewModel(layer);
        default: return null;
      }
    }

    /// <summary>
    /// Puts the new renderer on the layer as an undoable step of the symbology pane (the old one is its undo state),
    /// and tells the pane the layer's renderer changed.
    /// </summary>
    public static async Task UpdateLayerRenderer(PointCloudLayerSymbologyContentProvider contentProvider, PointCloudLayer layer,
      CIMPointCloudRenderer oldRenderer, CIMPointCloudRenderer newRenderer)
    {
      if (layer == null || newRenderer == null)
        return;
      var oldItem = new PointCloudLayerSymbolizerUpdateItem { SymbolizerXML = oldRenderer?.ToXml(), RendererType = GetRendererType(oldRenderer) };
      var newItem = new PointCloudLayerSymbolizerUpdateItem { SymbolizerXML = newRenderer.ToXml(), RendererType = GetRendererType(newRenderer) };
      await contentProvider.DoOperation(new PointCloudLayerSymbolizerUpdateOperation(layer, oldItem, newItem));
      layer.RendererType = newItem.RendererType;
      PointCloudLayerRendererChangedEvents.Publish(new PointCloudLayerRendererChangedEventArgs(layer));
    }
  }
}
