/*
 * Applies a LasSchema's custom class labels and colors to a class-code LAS renderer.
 * ApplyLasSchemaToClassRenderer walks every renderer class, parses its single class-code value and
 * looks it up in the schema's label dictionary. It then rewrites the label through
 * CreateLabelForRenderer and the fill color through ApplyColorToLasCIMSymbol. SanitizeClassLabel
 * cleans up label text typed by the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;

namespace ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;

public static class LasSchemaUtilities
{
  internal static bool ApplyColorToLasCIMSymbol(Color color, CIMSymbolReference lasSymbol)
  {
    // Only a point symbol with exactly one vector-marker layer, whose first graphic is a polygon
    // with a solid fill, is changed; any other shape, or an empty color, returns false and leaves
    // the symbol as it was.
    if (!color.IsEmpty && lasSymbol.Symbol is CIMPointSymbol pointSymbol &&
        pointSymbol.SymbolLayers is { Length: 1 } &&
        pointSymbol.SymbolLayers[0] is CIMVectorMarker vectorMarker &&
        vectorMarker.MarkerGraphics.FirstOrDefault()?.Symbol is CIMPolygonSymbol polygonSymbol &&
        polygonSymbol.SymbolLayers is { } layers &&
        layers.OfType<CIMSolidFill>().FirstOrDefault() is CIMSolidFill solidFill)
    {
      // The input color's alpha is ignored; the fill gets the color's RGB and 100 as its alpha
      // argument.
      solidFill.Color = CIMColor.CreateRGBColor(color.R, color.G, color.B, 100);
      return true;
    }

    return false;
  }

  internal static void ApplyLasSchemaToClassRenderer
    (CIMLASUniqueValueRenderer lasClassRenderer, LasSchema lasSchema, List<int>? classesToIgnore = null)
  {
    // Renderers of any other type are left unchanged.
    if (global::ArcGIS.Desktop.Analyst3D.SurfaceLayerUtils.GetRendererTypeStringFromRenderer(lasClassRenderer) !=
        "CIMLASUniqueValueRenderer_ClassCode")
    {
      return;
    }

    var labels = lasSchema.GetLabelSetAsDictionary();

    var uniqueValues = lasClassRenderer.Groups?.SelectMany(g => g.Classes) ?? [];

    foreach (var uniqueValueClass in uniqueValues)
    {
      // Classes with more than one value or field value, or whose value does not parse as an
      // integer, are skipped.
      if (uniqueValueClass.Values is { Length: 1 } &&
          uniqueValueClass.Values[0] is { } lasClassCodeValue &&
          lasClassCodeValue.FieldValues is { Length: 1 })
      {
        var lasClassCodeStr = lasClassCodeValue.FieldValues[0];

        if (Int32.TryParse(lasClassCodeStr, out var lasClassCode))
        {
          if (classesToIgnore is null || !classesToIgnore.Contains(lasClassCode))
          {
            if (labels.TryGetValue(lasClassCode, out var customLabel))
            {
              // Update the renderer label info
              uniqueValueClass.Label = CreateLabelForRenderer(customLabel);

              // If specified, update the color
              if (!customLabel.DrawingColor.IsEmpty && uniqueValueClass.Symbol is not null)
              {
                ApplyColorToLasCIMSymbol(customLabel.DrawingColor, uniqueValueClass.Symbol);
              }
            }
          }
        }
      }
    }
  }

  internal static string CreateLabelForRenderer(this ClassLabel customLabel)
  {
    string classLabel = global::ArcGIS.Desktop.Analyst3D.SurfaceLayerUtils.GetLasClassLabel(customLabel);

    // Two spaces separate the id from the label; class 2 gives "2  " followed by the text
    // GetLasClassLabel returns.
    return $"{customLabel.ClassId}  {classLabel}";
  }

  // Sanitize Label string provided by user for class (no linebreaks, no leading/trailing whitespace)
  internal static string SanitizeClassLabel(string classLabel)
  {
    // Every line ending becomes a space before trimming, so " Low\r\nVeg " becomes "Low Veg".
    return classLabel.ReplaceLineEndings(" ").Trim();
  }
}
