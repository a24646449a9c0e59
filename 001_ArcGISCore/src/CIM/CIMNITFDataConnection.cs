/*
 * Adds a single string, the URI, to a data connection and carries it through XML, JSON and binary
 * forms alongside whatever the base data connection writes. Each format handler runs the base
 * class first and then writes or reads the URI. The setter stores the value and raises a change
 * notification named "URI", while the readers assign the field directly and raise none.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMNITFDataConnection : CIMDataConnection
  {
    private const string _xml_element_URI = "URI";
    private const string _json_property_uRI = "uRI";

    private string _uRI;

    public string URI
    {
      get { return _uRI; }
      set
      {
        _uRI = value;
        RaisePropertyChanged(_xml_element_URI);
      }
    }


    #region Object XML Serialization

    /// <summary>
    /// Returns true when the base or this class consumed the element. The match on "URI" is
    /// case-sensitive, so an element named "Uri" is left for the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
				return true;
      }

      if (reader.Name == _xml_element_URI)
      {
        _uRI = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_URI, _uRI);
    }
    #endregion  Object XML Serialization

    #region Object JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_uRI, _uRI,
        true);
    }

    internal override void Deserialize(JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_uRI, ref _uRI);
    }

    public static CIMNITFDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMNITFDataConnection>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMNITFDataConnection Clone()
    {
      return ProJsonUtils.Clone<CIMNITFDataConnection>(this);
    }

    #endregion  Object JSON Serialization

    #region Object Internal Binary Serialization

    internal static Guid CLSID { get; } = new Guid("9D36BD85-7699-4C22-91E7-7BF477B360FD");

    /// <summary>
    /// Reads the URI right after the base data, the same position Serialize writes it. Reading
    /// begins with the base data, so any identifier in front must already have been consumed.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// The CLSID goes first only when writeCLSID is true; the base is called with false so it is
    /// not asked to write its own identifier as well.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);
      BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion  Object Internal Binary Serialization

  }
}
