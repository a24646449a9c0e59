using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>The properties of a loaded annotation feature: its text, its text graphic and its shape.</summary>
  public class AnnotationProperties
  {
    /// <summary>The text the annotation shows.</summary>
    public string TextString { get; set; }

    /// <summary>The text graphic that draws the annotation (text, shape, leaders).</summary>
    public CIMTextGraphic TextGraphic { get; set; }

    /// <summary>The shape the annotation is placed along.</summary>
    public Geometry Shape { get; set; }

    // The text as read, so that writing the properties back leaves a text set on the inspector alone.
    internal string LoadedText { get; set; }
  }
}
