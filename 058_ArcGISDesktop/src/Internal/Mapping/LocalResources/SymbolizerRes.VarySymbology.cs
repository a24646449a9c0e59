/*
 * Exposes symbology UI text as static string properties, each of which passes a fixed key to this
 * partial class's GetResourceString. Nothing is cached, so every read makes a fresh call and
 * returns whatever that helper gives back at that moment. The properties are independent of each
 * other, and no call order is required.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
  internal partial class SymbolizerRes {

    /// <summary>
    /// Each key literal copies its property name character for character. Renaming a property
    /// leaves its lookup unchanged, but editing the literal selects a different resource entry.
    /// </summary>
    public static string DictionaryRow
    {
      get
      {
        return GetResourceString("DictionaryRow");
      }
    }

    public static string SelectedLayerField
    {
      get
      {
        return GetResourceString("SelectedLayerField");
      }
    }

    public static string SetEpressionUsedToVarySymbology
    {
      get
      {
        return GetResourceString("SetEpressionUsedToVarySymbology");
      }
    }

    /// <summary>
    /// The high and low transparency labels use separate keys, so each can be worded on its own.
    /// </summary>
    public static string TransparencyHighValue
    {
      get
      {
        return GetResourceString("TransparencyHighValue");
      }
    }

    public static string  TransparencyLowValue
    {
      get
      {
        return GetResourceString("TransparencyLowValue");
      }
    }

    public static string VarySymbologyByMarkerSize
    {
      get
      {
        return GetResourceString("VarySymbologyByMarkerSize");
      }
    }

    public static string VarySymbologyByOutlineWidth
    {
      get
      {
        return GetResourceString("VarySymbologyByOutlineWidth");
      }
    }

    /// <summary>
    /// Histogram updates have two messages, one for primary symbology and one for visual variables,
    /// each with its own key.
    /// </summary>
    public static string HistogramUpdatedPrimarySymbologyMessage
    {
      get
      {
        return GetResourceString("HistogramUpdatedPrimarySymbologyMessage");
      }
    }

    public static string HistogramUpdatedVisualVariablesMessage
    {
      get
      {
        return GetResourceString("HistogramUpdatedVisualVariablesMessage");
      }
    }

    /// <summary>
    /// This key and the next two share one prefix and together supply a heading, button text and
    /// tooltip.
    /// </summary>
    public static string ModifyServiceSubLayerSymbologyHeading
    {
      get
      {
        return GetResourceString("ModifyServiceSubLayerSymbologyHeading");
      }
    }

    public static string ModifyServiceSubLayerSymbologyButtonText
    {
      get
      {
        return GetResourceString("ModifyServiceSubLayerSymbologyButtonText");
      }
    }

    public static string ModifyServiceSubLayerSymbologyLearnMoreTooltip
    {
      get
      {
        return GetResourceString("ModifyServiceSubLayerSymbologyLearnMoreTooltip");
      }
    }

    public static string SelectedRows
    {
      get
      {
        return GetResourceString("SelectedRows");
      }
    }

    public static string Clear
    {
      get
      {
        return GetResourceString("Clear");
      }
    }

    public  static string LegendHeading
    {
      get
      {
        return GetResourceString("LegendHeading");
      }
    }

    public static string SelectedFields
    {
      get
      {
        return GetResourceString("SelectedFields");
      }
    }

    public static string UpperValue
    {
      get
      {
        return GetResourceString("UpperValue");
      }
    }

    /// <summary>
    /// Returns the text stored under the key NotInNumericFormat.
    /// </summary>
    public static string NotInNumericFormat
    {
      get
      {
        return GetResourceString("NotInNumericFormat");
      }
    }

  }
}
