/*
 * Supplies WPF resource keys for the error inspector grid's cell templates, and a one-way
 * converter that turns a topology rule value into its tooltip. Each key is created on first read
 * and cached in a static field. The converter looks the rule string up in
 * TopologyRuleTooltips.Instance. Before that, it swaps the key "0" for "0p" when the error
 * inspector's active row is a TopoInspectorRowData whose geometryType is mitaDorPolygon.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog.GraphicTooltips.TopologyRule;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
  #region Resources
  /// <summary>
  /// Each property builds its ComponentResourceKey on first access, using this class as the owning
  /// type and the property name as the id. Later reads return the same cached instance, so XAML
  /// that declares a key with the same type and id matches it.
  /// </summary>
  internal static class ErrorInspectorGridResourceKeys
  {
    private static ComponentResourceKey _exceptionCellTemplateKey;
    public static ResourceKey ExceptionToImageCellTemplateKey
    {
      get
      {
        if (_exceptionCellTemplateKey == null)
        {
          _exceptionCellTemplateKey = new ComponentResourceKey(typeof(ErrorInspectorGridResourceKeys), "ExceptionToImageCellTemplateKey");
        }
        return _exceptionCellTemplateKey;
      }
    }

    private static ComponentResourceKey _geometryToImageCellTemplateKey;
    public static ResourceKey GeometryToImageCellTemplateKey
    {
      get
      {
        if (_geometryToImageCellTemplateKey == null)
        {
          _geometryToImageCellTemplateKey = new ComponentResourceKey(typeof(ErrorInspectorGridResourceKeys), "GeometryToImageCellTemplateKey");
        }
        return _geometryToImageCellTemplateKey;
      }
    }

    private static ComponentResourceKey _geometryTypeToImageCellTemplateKey;
    public static ResourceKey GeometryTypeToImageCellTemplateKey
    {
      get
      {
        if (_geometryTypeToImageCellTemplateKey == null)
        {
          _geometryTypeToImageCellTemplateKey = new ComponentResourceKey(typeof(ErrorInspectorGridResourceKeys), "GeometryTypeToImageCellTemplateKey");
        }
        return _geometryTypeToImageCellTemplateKey;
      }
    }
  }
  #endregion

  internal class TopoRuleConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value != null && value is string)
      {
        string valueAsString = value.ToString();
        // Only "0" depends on context. If no error inspector, no active row or no topology row is
        // found, or the geometry type is anything else, "0" is looked up unchanged.
        if (valueAsString == @"0")
        {
          var errorInspector = EditingModule.FindErrorInspector(false);
          if (errorInspector != null && errorInspector.ActiveRowData != null)
          {
            TopoInspectorRowData topoRow = errorInspector.ActiveRowData as TopoInspectorRowData;
            if (topoRow != null && topoRow.geometryType == mitaDorType.mitaDorPolygon)
            {
              // For example, a polygon row turns the value "0" into the key "0p". Its tooltip is
              // then looked up under "0p".
              valueAsString = "0p";
            }
          }
        }

        // Checking ContainsKey before indexing means a rule with no tooltip entry does not throw.
        // Such a rule falls through to null.
        if (TopologyRuleTooltips.Instance.ContainsKey(valueAsString))
          return TopologyRuleTooltips.Instance[valueAsString];
      }
      // Null, non-string values and unknown rule strings all return null, so the binding gets no
      // tooltip.
      return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The conversion runs one way only, so any binding that writes back throws.
      throw new NotSupportedException();
    }
  }
}
