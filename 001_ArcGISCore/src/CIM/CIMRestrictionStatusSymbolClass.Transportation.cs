/*
 * Carries one restriction status number, a label and a symbol reference, and moves them through
 * XML, JSON and a binary form. Each setter raises a change notice under its XML element name, so
 * renaming an element constant also renames the notice. The XML reader takes elements in any order
 * and passes unknown ones back to the caller. The binary reader and writer instead rely on one
 * fixed order: base members, then status, label and symbol.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A symbol class of a restriction status renderer: the restriction status it draws (the engine's number),
  /// its label and its symbol.
  /// </summary>
  public partial class CIMRestrictionStatusSymbolClass
  {
    private const string _xml_element_Status = "Status";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_Symbol = "Symbol";

    private const string _json_property_status = "status";
    private const string _json_property_label = "label";
    private const string _json_property_symbol = "symbol";

    private int _status;
    private string _label;
    private CIMSymbolReference _symbol;

    public int Status
    {
      get => _status;
      set
      {
        _status = value;
        RaisePropertyChanged(_xml_element_Status);
      }
    }

    public string Label
    {
      get => _label;
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    public CIMSymbolReference Symbol
    {
      get => _symbol;
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    /// <summary>
    /// The base members get the first try. Returning false hands the element back to the caller. An
    /// element missing from the XML leaves its field as it was, so Status stays 0 on a new object.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Status)
      {
        _status = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Status, _status, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_Symbol, _symbol, false);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_status, _status, null, settings);
      jObject.AddValueProperty(_json_property_label, _label, true);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_status, ref _status);
      jObject.TrySetSimpleMember(_json_property_label, ref _label);
      jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
    }

    public static CIMRestrictionStatusSymbolClass FromJson(string json, JsonDeserializationSettings settings = null) =>
      JsonUtils.FromJson<CIMRestrictionStatusSymbolClass>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    public CIMRestrictionStatusSymbolClass Clone() => ProJsonUtils.Clone(this);

    /// <summary>
    /// No type id is read here. Reading starts at the base members, then must take exactly what
    /// Serialize below writes: a 32-bit status, a character-counted label, then the symbol.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _status = reader.ReadInt32();
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast gives null when the stored object is null or is not a CIMSymbolReference,
      // instead of throwing.
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The type id is written first only when the caller asks for it. The base then gets false,
      // so no second id follows.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // BinaryWriter stores the status as a four-byte little-endian Int32, the width that
      // ReadInt32 expects back.
      writer.Write(_status);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_symbol, writer);
    }
  }
}
