using System;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.CIM
{
  ///<summary>A single range dimension query expression consisting of the range dimension name and range dimension values.</summary>
  [CIMClassAttribute(Version = 1)]
  public partial class CIMRangeDimensionValue : CIMObject
  {
    #region XML Element Names

    /// <summary>
    /// These names also serve as the property names in change notifications raised by the setters.
    /// </summary>
    private const string _xml_element_RangeDimensionName = "RangeDimensionName";
    private const string _xml_element_RangeDimensionValue = "RangeDimensionValue";

    #endregion XML Element Names

    #region JSON Property Names

    private const string _json_property_rangeDimensionName = "rangeDimensionName";
    private const string _json_property_rangeDimensionValue = "rangeDimensionValue";

    #endregion JSON Property Names

    #region Private Fields

    /// <summary>
    /// The name is not checked. Null or empty values pass through every format, subject only to
    /// what the helpers accept.
    /// </summary>
    private string _rangeDimensionName;
    /// <summary>
    /// The range is held by reference, so edits made through a shared CIMRange instance raise no
    /// notification here.
    /// </summary>
    private CIMRange _rangeDimensionValue;

    #endregion Private Fields

    #region Public Properties

    /// <summary>Range dimension name for this query expression.</summary>
    public string RangeDimensionName
    {
      get { return _rangeDimensionName; }
      set 
      { 
        _rangeDimensionName = value;
        RaisePropertyChanged(_xml_element_RangeDimensionName);
      }
    }

    /// <summary>Range of values used for this range dimension.</summary>
    public CIMRange RangeDimensionValue
    {
      get { return _rangeDimensionValue; }
      set 
      { 
        _rangeDimensionValue = value;
        RaisePropertyChanged(_xml_element_RangeDimensionValue);
      }
    }

    #endregion Public Properties

    #region XML Routines
    /// <summary>
    /// Reads CIM object properties from the xml reader.
    /// </summary>
    /// <param name="reader">The XmlReader used to read the xml data.</param>
    /// <returns>True if the element is correctly read. Otherwise returns false.</returns>
    /// <exception cref="XmlException">The xml reader must already be positioned on the correct element.</exception>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Only elements the base did not consume reach these checks; unknown names fall through and
      // return false.
      if (reader.Name == _xml_element_RangeDimensionName)
      {
        _rangeDimensionName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_RangeDimensionValue)
      {
        _rangeDimensionValue = reader.ReadCIMElement<CIMRange>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes CIMObject Elements
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    /// <exception cref="XmlException">The xml reader must already be positioned on the correct element.</exception>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_RangeDimensionName, _rangeDimensionName, false);
      writer.WriteElement(_xml_element_RangeDimensionValue, _rangeDimensionValue, false);
    }
    #endregion XML Routines

    #region JSON Routines

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // properties
      jObject.AddValueProperty(_json_property_rangeDimensionName, _rangeDimensionName, true);
      jObject.AddCIMObjectProperty(_json_property_rangeDimensionValue, _rangeDimensionValue, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // properties
      jObject.TrySetSimpleMember(_json_property_rangeDimensionName, ref _rangeDimensionName);
      jObject.TrySetCIMObjectMember(_json_property_rangeDimensionValue, ref _rangeDimensionValue, settings);
    }

    /// <summary>
    /// Creates an instance of a <see cref="CIMRangeDimensionValue"/> class from the specified JSON string.
    /// </summary>
    /// <param name="json">The JSON string representing the <see cref="CIMRangeDimensionValue"/> object.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> used for special deserialization operations.</param>
    /// <returns>Returns an instance of the object on success. Otherwise returns null.</returns>
    /// <exception cref="JsonSerializationException">There are issues with deserializing the JSON.</exception>
    public static CIMRangeDimensionValue FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMRangeDimensionValue>(settings);
    }

    /// <summary>
    /// Serializes an instance of the <see cref="CIMRangeDimensionValue"/> class to a JSON string.
    /// </summary>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/> used for special serialization operations.</param>
    /// <returns>Returns a JSON string representing of the current instance of the object.</returns>
    /// <exception cref="JsonSerializationException">There are issues with serializing the object.</exception>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of the current instance of the <see cref="CIMRangeDimensionValue"/> class.
    /// </summary>
    /// <returns>Returns a deep copy of the current instance of the object.</returns>
    /// <remarks>A deep copy is a copy of the values and any referenced values.</remarks>
    /// <exception cref="JsonSerializationException">There are issues with serializing or deserializing the object.</exception>
    public CIMRangeDimensionValue Clone()
    {
      return ProJsonUtils.Clone<CIMRangeDimensionValue>(this);
    }
    #endregion JSON Routines

    #region Binary Routines
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
			// The name is stored with a character-count length prefix, and Serialize must use the
			// same size type or the prefix is misread.
			_rangeDimensionName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Read after the name, matching the write order. A stored object that is not a
			// CIMRange becomes null.
			_rangeDimensionValue = BinaryUtil.ReadCIMObject(reader) as CIMRange;
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class id, so it appears once, before the base fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
			// The string size type has to match the one in Deserialize, because it decides how the
			// length prefix is interpreted.
			BinaryUtil.WriteString(_rangeDimensionName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_rangeDimensionValue, writer);
    }
    #endregion Binary Routines

    #region Identification

    /// <summary>
    /// This stable id identifies the type in binary data, and changing it stops older data from
    /// mapping back to this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("4333e194-a8ec-428f-894b-3519b52d28e2");

    #endregion Identification

  }
}
