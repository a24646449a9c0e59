/*
 * Captures and applies the application's snapping, whether it is on and nine snap modes, as ten
 * booleans. An instance is built from the application's current state, from a "snapping" element,
 * or with every value false. Execute writes all ten back to Snapping. AsXElement always writes all
 * ten attributes and the XML constructor reads each one, so Clone works through XML. Each property
 * must pair with the same attribute and SnapMode in the constructors, AsXElement and Execute; for
 * example, MidPoint is "midPoint" in XML and SnapMode.Midpoint in the calls.
 */
using System.Xml.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The snapping a step sets on its active map or layout, round-tripped through a "snapping" element
  /// with one attribute a setting.
  /// </summary>
  internal class TaskAssistantSnapping : TaskAssistantXMLObject
  {
    /// <summary>fromApplication true takes the snapping that the application has now.</summary>
    internal TaskAssistantSnapping(bool fromApplication)
    {
      // With false, every property keeps its default of false.
      if (!fromApplication)
        return;
      IsOn = Snapping.IsEnabled;
      Point = Snapping.GetSnapMode(SnapMode.Point);
      End = Snapping.GetSnapMode(SnapMode.End);
      Vertex = Snapping.GetSnapMode(SnapMode.Vertex);
      Edge = Snapping.GetSnapMode(SnapMode.Edge);
      Intersection = Snapping.GetSnapMode(SnapMode.Intersection);
      MidPoint = Snapping.GetSnapMode(SnapMode.Midpoint);
      Tangent = Snapping.GetSnapMode(SnapMode.Tangent);
      Guide = Snapping.GetSnapMode(SnapMode.Guide);
      Element = Snapping.GetSnapMode(SnapMode.Element);
    }

    /// <summary>
    /// Chains to this(false), so a null element gives snapping off with no modes.
    /// </summary>
    public TaskAssistantSnapping(XElement p) : this(false)
    {
      if (p == null)
        return;
      IsOn = ReadNonNullBoolean(p, "on");
      Point = ReadNonNullBoolean(p, "point");
      End = ReadNonNullBoolean(p, "end");
      Vertex = ReadNonNullBoolean(p, "vertex");
      Edge = ReadNonNullBoolean(p, "edge");
      Intersection = ReadNonNullBoolean(p, "intersection");
      MidPoint = ReadNonNullBoolean(p, "midPoint");
      Tangent = ReadNonNullBoolean(p, "tangent");
      Guide = ReadNonNullBoolean(p, "guide");
      Element = ReadNonNullBoolean(p, "element");
    }

    /// <summary>
    /// A new property must be added to both AsXElement and this constructor, or the copy loses it.
    /// </summary>
    public override object Clone()
    {
      return new TaskAssistantSnapping(AsXElement());
    }

    public bool IsOn { get; set; }
    public bool Point { get; set; }
    public bool End { get; set; }
    public bool Vertex { get; set; }
    public bool Edge { get; set; }
    public bool Intersection { get; set; }
    public bool MidPoint { get; set; }
    public bool Tangent { get; set; }
    public bool Guide { get; set; }
    public bool Element { get; set; }

    internal XElement AsXElement()
    {
      return new XElement("snapping",
        new XAttribute("on", IsOn), new XAttribute("point", Point), new XAttribute("end", End),
        new XAttribute("vertex", Vertex), new XAttribute("edge", Edge), new XAttribute("intersection", Intersection),
        new XAttribute("midPoint", MidPoint), new XAttribute("tangent", Tangent), new XAttribute("guide", Guide),
        new XAttribute("element", Element));
    }

    /// <summary>Sets the application's snapping to these settings.</summary>
    internal void Execute()
    {
      // Every mode is set even when IsOn is false, so a step that turns snapping off still fixes
      // each mode.
      Snapping.IsEnabled = IsOn;
      Snapping.SetSnapMode(SnapMode.Point, Point);
      Snapping.SetSnapMode(SnapMode.End, End);
      Snapping.SetSnapMode(SnapMode.Vertex, Vertex);
      Snapping.SetSnapMode(SnapMode.Edge, Edge);
      Snapping.SetSnapMode(SnapMode.Intersection, Intersection);
      Snapping.SetSnapMode(SnapMode.Midpoint, MidPoint);
      Snapping.SetSnapMode(SnapMode.Tangent, Tangent);
      Snapping.SetSnapMode(SnapMode.Guide, Guide);
      Snapping.SetSnapMode(SnapMode.Element, Element);
    }
  }
}
