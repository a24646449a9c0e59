/*
 * Holds the arrow settings for a layout line (style name, head key, size in points, line width and
 * whether both ends get a head) and renders them as one dyn XML element through ArrowParamXML. The
 * head key is limited to the fixed DefaultArrowHeadKeys list.
 */
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Layouts
{
  public class ArrowInfo
  {
    public const string DefaultArrowStyleName = "ArcGIS 2D";
    public const string DefaultArrowHeadKey = "Arrowhead 6_Arrowheads_3";

    /// <summary>
    /// ArrowHeadKey's setter accepts only an exact, case-sensitive match from this list.
    /// </summary>
    public static readonly IReadOnlyList<string> DefaultArrowHeadKeys = 
      new List<string>
      {
        "Arrowhead 1_Arrowheads_3",
        "Arrowhead 2_Arrowheads_3",
        "Arrowhead 3_Arrowheads_3",
        "Arrowhead 4_Arrowheads_3",
        "Arrowhead 5_Arrowheads_3",
        "Arrowhead 6_Arrowheads_3",
        "Arrowhead 7_Arrowheads_3",
        "Arrowhead 8_Arrowheads_3",
        "Arrowhead 9_Arrowheads_3",
        "Arrowhead 10_Arrowheads_3",
        "Arrowhead 11_Arrowheads_3",
        "Arrowhead 12_Arrowheads_3",
        "Arrowhead 13_Arrowheads_3",
        "Arrowhead 14_Arrowheads_3",
        "Arrowhead 15_Arrowheads_3",
        "Arrowhead 16_Arrowheads_3",
        "Arrowhead 17_Arrowheads_3"
      };

    /// <summary>
    /// Starts empty, but the constructor always replaces it with DefaultArrowHeadKey.
    /// </summary>
    private string _arrowHeadKey = ""; 

    internal string ArrowStyleName { get; set; } = DefaultArrowStyleName;

    public double ArrowSizePoints { get; set; } = 24.0;

    public double LineWidthPoints { get; set; } = 1.0;

    public ArrowInfo()
    {
      // Set through the property so the default passes the same list check.
      ArrowHeadKey = DefaultArrowHeadKey;
    }

    internal ArrowStyle ArrowStyle { get; set; }

    public bool ArrowOnBothEnds { get; set; } = false;

    public string ArrowHeadKey
    {
      get => _arrowHeadKey;
      // First throws InvalidOperationException when value, null included, matches no entry,
      // leaving the field unchanged.
      set => _arrowHeadKey =
        DefaultArrowHeadKeys.First(key => key == value);
    }

    /// <summary>
    /// Values go in unescaped; with defaults this yields arrowSize="24" width="1" and
    /// isTwoSided="False".
    /// </summary>
    internal string ArrowParamXML =>
      $"<dyn arrowSize=\"{ArrowSizePoints}\" width=\"{LineWidthPoints}\" styleName =\"{ArrowStyleName}\" styleKey=\"{ArrowHeadKey}\" isTwoSided=\"{ArrowOnBothEnds}\"/>";
  }
}
