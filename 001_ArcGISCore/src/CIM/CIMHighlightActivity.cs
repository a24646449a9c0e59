/*
 * Holds a single highlight symbol reference and moves it through three persistence formats: XML
 * elements, JSON properties and a binary stream. Every read and write override calls the
 * CIMActivity version first, so the base members always come before the symbol, and each binary
 * reader and writer pair must keep that same order.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;


namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Describes a CIM behavior that applies a highlight symbol.
	/// </summary>
	public class CIMHighlightActivity : CIMActivity
	{
    #region Xml property names
    private const string _xml_element_HighlightSymbol = "HighlightSymbol";
    #endregion

    #region Private Members
    private CIMSymbolReference _highlightSymbol;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the highlight symbol.
    /// </summary>
    /// <value>
    /// The highlight symbol.
    /// </value>
    public CIMSymbolReference HighlightSymbol
    {
      get
      {
        return _highlightSymbol;
      }
      set
      {
        _highlightSymbol = value;
        // The notification uses the XML element constant, whose text equals the property name, so
        // listeners receive "HighlightSymbol".
        RaisePropertyChanged(_xml_element_HighlightSymbol);
      }
    }
    #endregion

    #region Read/Write
    #region ReadXmlElement
    /// <summary>
    /// Returns true once an element has been consumed, either by the base class or here; any other
    /// element name returns false and is left to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_HighlightSymbol)
      {
        _highlightSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      return false;
    }
    #endregion

    #region WriteXmlElements
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_HighlightSymbol, _highlightSymbol, false);
    }
    #endregion
    #endregion

    #region JSON
    #region Json property names
    private const string _json_property_highlightSymbol = "highlightSymbol";
    #endregion

    #region Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_highlightSymbol, _highlightSymbol, settings);
    }
    #endregion

    #region Deserialization
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember(_json_property_highlightSymbol, ref _highlightSymbol, settings);
    }
    #endregion

    #region ToJson/FromJson
    public static new CIMHighlightActivity FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMHighlightActivity>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public new CIMHighlightActivity Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
    #endregion

    #region Binary
    #region Internal
    /// <summary>
    /// Identifies this class in binary streams; it is written ahead of the fields only when this
    /// object is serialized as the outermost type.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("43E81A64-1D68-41FB-A81D-FDD94195E754");
    #endregion

    #region Deserialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The as cast yields null instead of throwing when the object read from the stream is not a
      // CIMSymbolReference.
      _highlightSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    }
    #endregion

    #region Serialization
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false stops the base class from writing its own GUID, so the stream holds a single
      // identifier, this class's, followed by the base fields and then the symbol.
      base.Serialize(writer, writeCLSID: false);

      BinaryUtil.WriteCIMObject(_highlightSymbol, writer);
    }
    #endregion
    #endregion
	}
}
