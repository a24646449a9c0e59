using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>The field values of a bivariate renderer's classes at the corners of its grid (high or low in each attribute).</summary>
    internal const string BivariateHighHighKey = "HighHigh";
    internal const string BivariateHighLowKey = "HighLow";
    internal const string BivariateLowHighKey = "LowHigh";
    internal const string BivariateLowLowKey = "LowLow";

    /// <summary>What the renderer pages reach the engine through.</summary>
    internal static SymbolizerHost Host { get; } = new SymbolizerHost();

    /// <summary>The layer's fields, which its renderer targets draw from.</summary>
    internal static Task<FieldDescription[]> QueryFieldDescriptionsBasedOnRendererTargetAsync(Layer layer, RendererTarget rendererTarget) =>
      QueuedTask.Run(() => QueryFieldDescriptionsBasedOnRendererTarget(layer, rendererTarget));

    /// <summary>Symbols by scale range are drawn only by the 2D feature layers.</summary>
    internal static bool DoesLayerSupportScaleBasedSymbology(IInternalFeatureRendererInfo featureRendererInfo) => featureRendererInfo is FeatureLayer;

    /// <summary>The kind of a feature renderer, as the symbology pane's pages are chosen by.</summary>
    internal static FeatureRendererType GetRendererType(CIMRenderer renderer)
    {
      switch (renderer)
      {
        case CIMSimpleRenderer _: return FeatureRendererType.SimpleRenderer;
        case CIMUniqueValueRenderer uv:
          return uv.AuthoringInfo is CIMBivariateRendererAuthoringInfo ? FeatureRendererType.BivariateChoroplethRenderer : FeatureRendererType.UniqueValueRenderer;
        case CIMClassBreaksRenderer cb:
          return cb.ClassBreakType == ClassBreakType.GraduatedSymbol ? FeatureRendererType.GraduatedSymbolsRenderer
            : cb.ClassBreakType == ClassBreakType.UnclassedColor ? FeatureRendererType.UnclassedChoroplethRenderer : FeatureRendererType.GraduatedColorsRenderer;
        case CIMProportionalRenderer _: return FeatureRendererType.ProportionalRenderer;
        case CIMDotDensityRenderer _: return FeatureRendererType.DotDensityRenderer;
        case CIMHeatMapRenderer _: return FeatureRendererType.HeatMapRenderer;
        case CIMDictionaryRenderer _: return FeatureRendererType.DictionaryRenderer;
        case CIMRepresentationRenderer _: return FeatureRendererType.RepresentationRenderer;
      }
      return FeatureRendererType.UnknownRenderer;
    }
  }

  internal class SymbolizerHost
  {
    internal UniqueValueNativeUtils NativeUtils { get; } = new UniqueValueNativeUtils();
  }

  /// <summary>One run of the checks on how many unique values a layer's data has.</summary>
  internal interface ICustomCancelable
  {
    bool HasMoreValues { get; }

    bool HasNoRows { get; }
  }

  /// <summary>
  /// The engine's unique value generation, one layer's session at a time: the preview starts the
  /// session, the count checks read it, the results end it. Called on the worker thread.
  /// </summary>
  internal class UniqueValueNativeUtils
  {
    private QueryUniqueValueArgs _sessionArgs;

    private class CountCheck : ICustomCancelable
    {
      public bool HasMoreValues { get; set; }
      public bool HasNoRows { get; set; }
    }

    internal UniqueValueGenerationMode GenerateUniqueValueRenderPreview(QueryUniqueValueArgs args)
    {
      _sessionArgs = args;
      return MappingModule.Current.RendererService.InitGenerateUniqueValuesSession(ref args);
    }

    internal ICustomCancelable CreateCustomCancelable()
    {
      MappingModule.Current.RendererService.AreThereMoreThan100UniqueValues(_sessionArgs.repositoryID, _sessionArgs.layerURI, out bool more, out bool noRows);
      return new CountCheck { HasMoreValues = more, HasNoRows = noRows };
    }

    internal bool UniqueValueRendererHasMoreValues(ICustomCancelable check) => check.HasMoreValues;

    internal bool UniqueValueRendererDataHasNoRows(ICustomCancelable check) => check.HasNoRows;

    internal IUniqueValueResultInterop GetUniqueValueRendererResults(QueryUniqueValueArgs args)
    {
      var rendererService = MappingModule.Current.RendererService;
      try
      {
        return rendererService.QueryLayerUniqueValues(ref args, false, null);
      }
      finally
      {
        rendererService.ShutdownGenerateUniqueValuesSession(args.repositoryID, args.layerURI);
      }
    }
  }
}
