using System.Xml;
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A CIMStatisticalDataCollectionStandardVariable is used to store the name of a variable and whether or not it should be displayed in a data browser.
  /// </summary>
  public class CIMStatisticalDataCollectionStandardVariable : CIMObject
  {
    /// <summary>
    /// These element names are also used as the property-changed names raised by the setters.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_ShowInDataBrowser = "ShowInDataBrowser";
    private const string _json_property_name = "name";
    private const string _json_property_showInDataBrowser = "showInDataBrowser";

    /// <summary>
    /// The CLSID for this object.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(4101346938U, (ushort)35853, (ushort)17583, (byte)142, (byte)94, (byte)232, (byte)107, (byte)159, (byte)237, (byte)232, (byte)32);

    private string _name = default(string);
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    /// <summary>
    /// Defaults to true, so a variable is shown in the data browser unless the stored data says
    /// otherwise.
    /// </summary>
    private bool _showInDataBrowser = true;
    public bool ShowInDataBrowser
    {
      get
      {
        return _showInDataBrowser;
      }
      set
      {
        _showInDataBrowser = value;
        RaisePropertyChanged(_xml_element_ShowInDataBrowser);
      }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_ShowInDataBrowser)
      {
        // When the element is absent the field keeps its default of true.
        _showInDataBrowser = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<string>(_xml_element_Name, _name, false);
      // The flag is written even when it holds the default value.
      writer.WriteElement<bool>(_xml_element_ShowInDataBrowser, _showInDataBrowser, false);
    }

    /// <summary>
    /// Serialize to JSON.
    /// </summary>
    /// <param name="jObject">Output JSON object.</param>
    /// <param name="settings">Optional settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The name property is added even when the value is null.
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_showInDataBrowser, _showInDataBrowser, true, settings);
    }

    /// <summary>
    /// Deserialize from JSON.
    /// </summary>
    /// <param name="jObject">Input JSON object.</param>
    /// <param name="settings">Optional settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      // A missing showInDataBrowser member leaves the field at true rather than false.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showInDataBrowser, ref _showInDataBrowser);
    }

    /// <summary>
    /// Deserialize CIMStatisticalDataCollectionStandardVariable from its JSON representation.
    /// </summary>
    /// <param name="json">Input JSON.</param>
    /// <param name="settings">Optional settings.</param>
    /// <returns>Deserialized object.</returns>
    public static CIMStatisticalDataCollectionStandardVariable FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMStatisticalDataCollectionStandardVariable>(json, settings);
    }

    /// <summary>
    /// Serialize as JSON.
    /// </summary>
    /// <param name="settings">Optional settings.</param>
    /// <returns>JSON representation.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMStatisticalDataCollectionStandardVariable Clone()
    {
      // Clone uses a serialization round trip, so the copy reflects exactly what the serializers
      // keep.
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Deserialize.
    /// </summary>
    /// <param name="reader">The reader object.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      this._name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Reads the flag in the same position Serialize writes it; the second argument is passed as
      // true.
      this._showInDataBrowser = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// Serialize.
    /// </summary>
    /// <param name="writer">The writer object.</param>
    /// <param name="writeCLSID">If true, write the CLSID.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        // The CLSID is written only by the outermost call; the base receives false.
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      BinaryUtil.WriteString(this._name, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Written last, after the name, matching the read order in Deserialize.
      BinaryUtil.WriteVariantBool(this._showInDataBrowser, writer);
    }
  }
}
