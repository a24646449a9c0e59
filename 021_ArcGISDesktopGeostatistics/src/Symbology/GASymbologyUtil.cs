using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Geostatistics.LocalResources;
using ArcGIS.Desktop.Geostatistics.Symbology;

namespace ArcGIS.Desktop.Geostatistics
{
  /// <summary>The symbology controls' shared look-ups: the selected geostatistical layer and the output types a layer can show.</summary>
  internal static class GASymbologyUtil
  {
    /// <summary>The first geostatistical layer selected in the active contents; null when none.</summary>
    internal static GALayer getSelectedLayer()
    {
      return GAModule.MappingInternal?.ActiveTOC?.SelectedLayers?.OfType<GALayer>().FirstOrDefault();
    }

    /// <summary>Each output type by the model's result type name (the value setOutputType takes) and its flags.</summary>
    internal static readonly Lazy<IReadOnlyList<DisplayType>> DisplayTypes = new Lazy<IReadOnlyList<DisplayType>>(() => new[]
    {
      new DisplayType { name = "Prediction", disp_name = Local.Prediction, type = GALayer.eOutputType.eOutputTypePrediction },
      new DisplayType { name = "PredictionStandardError", disp_name = Local.PredictionStandardError, type = GALayer.eOutputType.eOutputTypeStandardError },
      new DisplayType { name = "Probability", disp_name = Local.Probability, type = GALayer.eOutputType.eOutputTypeProbability },
      new DisplayType { name = "StandardErrorOfIndicators", disp_name = Local.StandardErrorOfIndicators, type = GALayer.eOutputType.eOutputTypeStandardErrorOfIndicators },
      new DisplayType { name = "Quantile", disp_name = Local.Quantile, type = GALayer.eOutputType.eOutputTypeQuantile },
      new DisplayType { name = "ConditionNumber", disp_name = Local.ConditionNumber, type = GALayer.eOutputType.eOutputTypeConditionNumber },
    });

    /// <summary>The color of the symbol's first color-bearing layer; null when it has none.</summary>
    internal static CIMColor getSymbolColor(CIMSymbol symbol) => symbol?.GetColor();

    /// <summary>Sets the color of every unlocked color-bearing layer of the symbol.</summary>
    internal static void setSymbolColor(CIMSymbol symbol, CIMColor color) => symbol.SetColor(color);

    /// <summary>
    /// Puts the contour renderer in the symbology pane for the layer unless the pane holds its content already: the
    /// mapping module shows a layer type it does not symbolize itself with the content the pane holds for it.
    /// </summary>
    internal static void ShowContourRenderer(GALayer layer)
    {
      var pane = ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerUtils.InstantiateSymbologyDockPane();
      if (layer == null || pane == null || pane.GetLayerContent(new ArcGIS.Desktop.Internal.Mapping.Symbology.LayerContentIdentifier(layer)) != null)
        return;
      pane.ShowLayerContent(new ArcGIS.Desktop.Internal.Mapping.Symbology.LayerContentIdentifier(layer), new ContourRendererViewModel(layer));
    }

    /// <summary>The template under the key in the resource dictionary at the URI; null when the dictionary holds none.</summary>
    internal static DataTemplate FindDataTemplateFromResourceDictionary(string dictionaryPath, UriKind uriKind, string key) =>
      new ResourceDictionary { Source = new Uri(dictionaryPath, uriKind) }[key] as DataTemplate;
  }
}
