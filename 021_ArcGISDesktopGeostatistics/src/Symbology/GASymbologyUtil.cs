using System;
using System.Collections.Generic;
using System.Linq;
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
  }
}
