using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A section of a report that contains a layout.
  /// </summary>
  public class CIMReportLayoutPageSection : CIMReportPageSection
  {
    private const string _xml_element_LayoutURI = @"LayoutURI";
    private const string _json_property_layoutURI = @"layoutURI";

    /// <summary>
    /// Obtains the class identifier (CLSID) for this Cosmos instance.
    /// </summary>
    /// <value>The class identifier.</value>
    internal static Guid CLSID { get; } =
        new Guid(0xe4f30cfe, 0xddc0, 0x4c75, 0x9f, 0xf1, 0x30, 0xd9, 0x23, 0x1b, 0x71, 0xbf);

    #region Public Properties

    private string _layoutURI;
    /// <summary>
    /// Gets or sets the URI of the layout used for this section.
    /// </summary>
    /// <value>The layout URI.</value>
    public string LayoutURI
    {
      get { return _layoutURI; }
      set
      {
        _layoutURI = value;
        // The event reports the XML element name, which is the same as the property name. It fires
        // on every set, even when the value is unchanged.
        RaisePropertyChanged(_xml_element_LayoutURI);
      }
    }

    #endregion

    #region Xml Serialization
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element. True means the element has been
      // consumed.
      if (base.ReadXmlElement(reader))
        return true;

      // Assigning the field directly means loading raises no change notification.
      if (reader.Name == _xml_element_LayoutURI)
      {
        // "LayoutURI"
        _layoutURI = reader.ReadBasicElement<string>();
        return true;
      }

      // False tells the caller this element was not recognised here.
      return false;
    }

    /// <summary>
    /// Writes the Cosmos object to the specified XmlWriter.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // "LayoutURI"
      writer.WriteElement(_xml_element_LayoutURI, _layoutURI, false);
    }
    #endregion

    #region Json Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // "layoutURI"
      jObject.AddValueProperty(_json_property_layoutURI, _layoutURI, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // "layoutURI"
      JsonUtils.TrySetSimpleMember(jObject, _json_property_layoutURI, ref _layoutURI);
    }

    /// <summary>
    /// Creates a new instance of the Cosmos object from JSON.
    /// </summary>
    /// <param name="json">The JSON representation.</param>
    /// <param name="settings">The settings.</param>
    /// <returns></returns>
    public static CIMReportLayoutPageSection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMReportLayoutPageSection>(json, settings);
    }

    #endregion

    #region Overriden Serialization Methods

    /// <summary>
    /// Serializes the current Cosmos object to JSON.
    /// </summary>
    /// <param name="settings">The settings.</param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a new CIMReportLayoutPageSection instance that is a copy of the current instance.
    /// </summary>
    /// <returns></returns>
    public CIMReportLayoutPageSection Clone()
    {
      return ProJsonUtils.Clone<CIMReportLayoutPageSection>(this);
    }

    #endregion

    #region Binary Serialization

    internal override void Deserialize(BinaryReader reader)
    {
      // Read the base fields first and LayoutURI last, the same order Serialize writes them. The
      // CLSID is not read here.
      base.Deserialize(reader);
      // The length prefix type must match the one used in Serialize, or the stream goes out of
      // step.
      _layoutURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Pass false so the base class does not write a CLSID of its own. Only the outermost call
      // writes the identifier, followed by the base fields and then LayoutURI.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_layoutURI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion

  }

}
