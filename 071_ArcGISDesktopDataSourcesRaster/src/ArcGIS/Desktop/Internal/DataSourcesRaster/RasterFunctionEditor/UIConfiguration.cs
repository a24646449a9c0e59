/*
 * Plain data classes that XmlSerializer fills from a raster function editor's UI configuration.
 * RFxArgumentEditorInfo carries display metadata for one or more function arguments.
 * RFxArgumentEditorStateTriggers groups RFxArgumentEditorStateTrigger entries, each keyed by an
 * argument name and a value.
 */
namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor
{
  [System.Xml.Serialization.XmlType(AnonymousType = true)]
  [System.Diagnostics.DebuggerDisplay("{URI}, {ArgumentNames}, {DisplayName}, {Attributes}, {RFxCategoryRefID}")]
  public class RFxArgumentEditorInfo
  {
    [System.Xml.Serialization.XmlAttribute("uri")]
    public string URI { get; set; }
    [System.Xml.Serialization.XmlAttribute("argumentNames")]
    public string ArgumentNames { get; set; }

    [System.Xml.Serialization.XmlAttribute("displayName")]
    public string DisplayName { get; set; }

    [System.Xml.Serialization.XmlAttribute("attributes")]
    public string Attributes { get; set; }

    [System.Xml.Serialization.XmlAttribute("rfxArgCategoryRefID")]
    public string RFxCategoryRefID { get; set; }

    /// <summary>
    /// Unlike its neighbours this has no XmlAttribute, so XmlSerializer treats it as a child
    /// element by default.
    /// </summary>
    public ItemCategory Category { get; set; }

    [System.Xml.Serialization.XmlAttribute("order")]
    public int Order { get; set; }
  }

  [System.Xml.Serialization.XmlType(AnonymousType = true)]
  [System.Diagnostics.DebuggerDisplay("{Active}, {Scoped}")]
  public class RFxArgumentEditorStateTriggers
  {
    /// <summary>
    /// XmlSerializer calls this constructor and then sets only the attributes present, so omitted
    /// active or scoped attributes stay true.
    /// </summary>
    public RFxArgumentEditorStateTriggers() { this.Active = true; this.Scoped = true; }
    /// <summary>
    /// Trigger elements repeat directly under the parent with no wrapper, and the array stays null
    /// when there are none.
    /// </summary>
    [System.Xml.Serialization.XmlElement("rfxArgumentEditorStateTrigger")]
    public RFxArgumentEditorStateTrigger [] Triggers { get; set; }

    [System.Xml.Serialization.XmlAttribute("active")]
    public bool Active { get; set; }

    [System.Xml.Serialization.XmlAttribute("scoped")]
    public bool Scoped { get; set; }
  }

  [System.Xml.Serialization.XmlType(AnonymousType = true)]
  [System.Diagnostics.DebuggerDisplay("{Argument}, {Value}, {Active}, {Inactive}")]
  public class RFxArgumentEditorStateTrigger
  {
    public RFxArgumentEditorStateTrigger() {  }
    [System.Xml.Serialization.XmlAttribute("argument")]
    public string Argument { get; set; }

    [System.Xml.Serialization.XmlElement("value")]
    public object Value { get; set; }

    [System.Xml.Serialization.XmlAttribute("active")]
    public string Active { get; set; }

    [System.Xml.Serialization.XmlAttribute("inactive")]
    public string Inactive { get; set; }

    /// <summary>
    /// Left false when the attribute is absent.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("autoRevert")]
    public bool AutoRevert { get; set; }
  }
}
