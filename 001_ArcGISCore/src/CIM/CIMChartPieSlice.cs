using ArcGIS.Shared.Internal.CIM;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a labeled slice of a pie chart.
  /// </summary>
  public class CIMChartPieSlice : CIMObject
  {
    #region Fields

    private const string _xml_element_Value = "Value";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Label = "Label";

    private const string _json_property_value = "value";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_label = "label";

    private string _value;
    private CIMChartFillSymbolProperties _symbol;
    private string _label;
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the field value that was used to compute the slice attributes.
    /// </summary>
    public string Value 
    {
      get { return _value; }
      set
      {
        _value = value;
        RaisePropertyChanged("Value");
      }
    }

    /// <summary>
    /// Gets or sets the fill symbol properties of the pie slice.
    /// </summary>
    public CIMChartFillSymbolProperties Symbol 
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        RaisePropertyChanged("Symbol");
      }
    }

    /// <summary>
    /// Gets or sets the label of the pie slice.
    /// </summary>
    public string Label 
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged("Label");
      }
    }
    #endregion

    #region XML Serialization

    /// <summary>
    /// Returns true only when the element was consumed, so the caller can skip unknown elements;
    /// base elements are tried first so the base class keeps its own names.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
			if (base.ReadXmlElement(reader))
				return true;

			if(reader.Name == _xml_element_Value) 
			{
				_value = reader.ReadBasicElement<string>();
				return true;
			}

			if(reader.Name == _xml_element_Symbol) 
			{
				// An element holding a different symbol type yields null here rather than an
				// exception.
				_symbol = reader.ReadCIMElement<CIMChartFillSymbolProperties>() as CIMChartFillSymbolProperties;
				return true;
			}

			if(reader.Name == _xml_element_Label) 
			{
				_label = reader.ReadBasicElement<string>();
				return true;
			}

      return false;
    }

	/// <summary>
	/// Element names written here must match those checked in ReadXmlElement, or the value is lost
	/// on the next read.
	/// </summary>
	protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Value, _value);
      writer.WriteElement(_xml_element_Symbol, _symbol);
      writer.WriteElement(_xml_element_Label, _label);
    }
    #endregion

    #region JSON Serialization

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Value and label are both strings, so they share the same string handling in JSON and
			// binary.
			jObject.AddValueProperty(_json_property_value, _value, true);
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
			jObject.AddValueProperty(_json_property_label, _label, true);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each TrySet leaves the field unchanged when the property is absent, so a missing key
			// keeps the current value.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_value, ref _value);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_symbol, ref _symbol, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_label, ref _label);
		}

    /// <summary>
    /// Create an instance of CIMChartPieSlice from a json string.
    /// </summary>
    /// <param name="json">The json string.</param>
    /// <param name="settings">(optional) Allows for user-defined handling of null or unrecognized properties.</param>
    /// <returns>A fully formed CIMChartPieSlice.</returns>
    public static CIMChartPieSlice FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMChartPieSlice>(json, settings);

    /// <summary>
    /// JSON string representation of this instance of CIMChartPieSlice. 
    /// </summary>
    /// <param name="settings">(optional) Allows for user-defined handling of null or empty settings.</param>
    /// <returns>JSON string representation of this instance of CIMChartPieSlice.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    #endregion

    /// <summary>
    /// Clones an instance of a CIMChartPieSlice.
    /// </summary>
    /// <returns>A cloned CIMChartPieSlice.</returns>
    public CIMChartPieSlice Clone()
    {
        // The clone goes through JSON, so only state that Serialize writes survives into the copy.
        return ProJsonUtils.Clone<CIMChartPieSlice>(this);
    }

    #region Proxy Serialization
    internal static System.Guid CLSID { get; } = new System.Guid("f7b5a730-a5b4-4241-a50e-a18973d1609e");

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _value = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The read order here must match the write order in Serialize exactly, since the binary
      // stream carries no field names; reordering either side misaligns every field that follows.
      _symbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMChartFillSymbolProperties;
      _label = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only when this type is the outermost object; base classes are called
      // with false so a single GUID prefixes the stream.
      if(writeCLSID) ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_value, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_symbol, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_label, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
