/*
 * Holds a two-dimensional position as two doubles, X and Y, and serializes it to XML, JSON and
 * binary. Each format handles the base CIMObject state first, and X always comes before Y. Both
 * start at 0. Each setter raises its own notification, so setting both coordinates raises two.
 */
using System;
using System.Xml;
using System.Linq.Expressions;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMKGDiagramPosition : CIMObject
  {	
		private const string _xml_element_X = "X";
		private const string _xml_element_Y = "Y";
		private const string _json_property_x = "x";
		private const string _json_property_y = "y";

    private double _x;
		private double _y;

    public double X 
    {
      get 
      {
        return _x;
      }
      set 
      {
        _x = value;
        RaisePropertyChanged(_xml_element_X);
      }
    }


    public double Y 
    {
      get 
      {
        return _y;
      }
      set 
      {
        _y = value;
        RaisePropertyChanged(_xml_element_Y);
      }
    }

    /// <summary>
    /// The base class is checked first; names other than X and Y return false so the caller can
    /// deal with them.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_X)
      {
        _x = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Y)
      {
        _y = reader.ReadBasicElement<double>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_X, _x, false); //propertyType='Double'
      writer.WriteElement(_xml_element_Y, _y, false); //propertyType='Double'
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Both coordinates go through the same helper, with 0 as the third argument.
      jObject.AddValueProperty(_json_property_x, _x, 0, settings);
      jObject.AddValueProperty(_json_property_y, _y, 0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Passed by ref, so the helper decides whether each coordinate changes; a fresh object keeps
      // 0 for one it leaves alone.
      jObject.TrySetSimpleMember(_json_property_x, ref _x);
      jObject.TrySetSimpleMember(_json_property_y, ref _y);
    }


    /// <summary>
    /// Deserialize an CIM object from a JSON string using the provided deserialization settings
    /// </summary>
    /// <param name="json"> The CIM object as a JSON string </param>
    /// <param name="settings"> JSON deserialization settings </param>
    public static CIMKGDiagramPosition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKGDiagramPosition>(json, settings);
    }

    /// <summary>
    /// Serialize this CIM object as a JSON string using the provided serialization settings.
    /// </summary>
    /// <param name="settings"> JSON serialization settings </param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMKGDiagramPosition Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Fixed type identifier, written first by the binary Serialize when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new System.Guid("31fac23e-0017-4399-be32-d1e680257bd2");
    /// <summary>
    /// Reads no GUID, then two 8-byte doubles, X then Y. Swapping them here without the same swap
    /// in Serialize would silently exchange the coordinates.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _x = reader.ReadDouble();
      _y = reader.ReadDouble();
    }

    /// <summary>
    /// With writeCLSID true the stream is this type's GUID, the base fields with no second GUID,
    /// then 8 bytes of X and 8 bytes of Y.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      base.Serialize(writer, false);
      writer.Write(_x);
      writer.Write(_y);
    }
  }
}
