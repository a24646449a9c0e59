/*
 * Describes a colormap raster colorizer, built either from a colormap text file or from parallel
 * lists of colors, values and labels, and GetProperties turns it into a native property set with
 * type code 5. When a file path is set, GetProperties reads the file first and replaces Colors and
 * Labels with what it parsed. This means the file takes precedence over lists passed to the other
 * constructor, and the file is read again on every call.
 */
using System.Collections.Generic;
using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public class ColormapColorizerDefinition : RasterColorizerDefinition
  {
    public string ColormapFilePath { get; set; }
    public List<CIMColor> Colors { get; set; }
    public List<int> Values { get; set; }
    public List<string> Labels { get; set; }
    public CIMColor NoDataColor { get; set; }

    public ColormapColorizerDefinition(string colormapFilePath)
    {
      ColormapFilePath = colormapFilePath;
    }

    /// <summary>
    /// The three lists are only assigned here and are read later, when GetProperties runs.
    /// </summary>
    public ColormapColorizerDefinition (List<CIMColor> colors, List<int> values, List<string> labels)
    {
      Colors = colors;
      Values = values;
      Labels = labels;
    }

    public ColormapColorizerDefinition()
    {
      Colors = null;
      Values = null;
      Labels = null;
      ColormapFilePath = null;
    }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;

      properties.AddKeyValue("Type", 5);

      if (!string.IsNullOrEmpty(ColormapFilePath))
      {
        // Splits each line on single spaces and keeps it only if it has at least four tokens and
        // its first token is not exactly "#". For "1 255 0 0", the label is "1" and the color is
        // R=255, G=0, B=0. Tokens after the fourth are ignored, and a non-numeric color token
        // makes Convert.ToInt16 throw.
        using (var reader = new StreamReader(ColormapFilePath))
        {
          string Line = string.Empty;
          List<string> labels = new List<string>();
          List<CIMColor> cimcolors = new List<CIMColor>();
          while ( (Line = reader.ReadLine()) !=null)
          {
            string[] mapEntry = Line.Split(' ');
            if (mapEntry.Length >= 4 && mapEntry[0] != "#")
            {
              labels.Add(mapEntry[0]);
              CIMRGBColor cimRGBColor = new CIMRGBColor { R = System.Convert.ToInt16(mapEntry[1]), G = System.Convert.ToInt16(mapEntry[2]), B = System.Convert.ToInt16(mapEntry[3]) };
              cimcolors.Add(cimRGBColor);
            }
          }
          // Values is never filled from the file, so only Colors and Labels come from it.
          this.Colors = cimcolors;
          this.Labels = labels;
        }
      }

      // Empty lists are skipped just like null ones. The colors go out as one serialized XML
      // string, and the values and labels go out as arrays.
      if (Colors != null && Colors.Count > 0)
      {
        string colors = XmlUtil.SerializeCartoXObject(Colors.ToArray());
        properties.AddKeyValue("Colors", colors);
      }

      if (Values != null && Values.Count > 0)
      {
        properties.AddKeyValue("Values", Values.ToArray());
      }

      if (Labels != null && Labels.Count > 0)
      {
        properties.AddKeyValue("Labels", Labels.ToArray());
      }

      if (NoDataColor != null)
      {
        string noDataColor = XmlUtil.SerializeCartoXObject(NoDataColor);
        properties.AddKeyValue("NoDataColor", noDataColor);
      }

      return properties;
    }
  }
}
