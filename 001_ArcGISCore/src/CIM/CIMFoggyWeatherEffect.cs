/*
 * Stores fog weather settings (a strength and a color) and converts them to and from XML, JSON and
 * a binary stream. Each override runs the base class's version first, then handles the two fields.
 * The color is a nested CIM object with no initializer, so it may be null, and every format moves
 * it through object helpers rather than basic value ones.
 */
using System;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    // a weather effect that simulates fog falling.
    public class CIMFoggyWeatherEffect : CIMWeatherEffect
    {
    #region Members
      private const string _xml_element_FogStrength = "FogStrength";
      private const string _xml_element_FogColor = "FogColor";

      /// <summary>
      /// Starts at 0.5, the same value passed as the JSON default in Serialize.
      /// </summary>
      private double _fogStrength = 0.5;
      private CIMColor _fogColor;

      private const string _json_property_fogStrength = "fogStrength";
      private const string _json_property_fogColor = "fogColor";
      #endregion Members

    #region Construction
      public CIMFoggyWeatherEffect(): base()
      {
      }
    #endregion Construction

    #region Properties

      /// <summary>
      /// The extent to which fog is obstructing view of objects. 0.0 to 1.0.
      /// </summary>
      public double FogStrength
      {
        get
        {
          return _fogStrength;
        }
        set
        {
          // Stored as given. Nothing here holds it to the 0.0 to 1.0 range the summary describes.
          _fogStrength = value;
          RaisePropertyChanged(_xml_element_FogStrength);
        }
      }

      /// <summary>
      /// The color of the fog.
      /// </summary>
      public CIMColor FogColor
      {
        get
        {
          return _fogColor;
        }
        set
        {
          _fogColor = value;
          RaisePropertyChanged(_xml_element_FogColor);
        }
      }

      #endregion Properties

    #region XML
      protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
      {
        if (base.ReadXmlElement(reader))
          return true;

        if (reader.Name == _xml_element_FogStrength)
        {
          _fogStrength = reader.ReadBasicElement<double>();
          return true;
        }

        if (reader.Name == _xml_element_FogColor)
        {
          // The color is read as a whole nested CIM element rather than a basic value, replacing
          // any color held before.
          _fogColor = reader.ReadCIMElement<CIMColor>();
          return true;
        }

        return false;
      }

      protected override void WriteXmlElements(System.Xml.XmlWriter writer)
      {
        base.WriteXmlElements(writer);

        writer.WriteElement<double>(_xml_element_FogStrength, _fogStrength );

        writer.WriteElement<CIMColor>(_xml_element_FogColor, _fogColor );
      }
    #endregion XML

    #region JSON
      internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
      {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_fogStrength, _fogStrength, 0.5, settings);

        // No default is passed for the color; it is handed to the object helper as it stands,
        // which may be null.
        jObject.AddCIMObjectProperty(_json_property_fogColor, _fogColor, settings);
      }

      internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
      {
        base.Deserialize(jObject, settings);

        jObject.TrySetSimpleMember(_json_property_fogStrength, ref _fogStrength);

        // The strength is passed by ref, but the color field is replaced with whatever this call
        // returns, so every JSON read overwrites it.
        _fogColor = jObject.TryGetCIMColorMember(_json_property_fogColor, settings);
      }

      public static CIMFoggyWeatherEffect FromJson(string json, JsonDeserializationSettings settings = null)
      {
        return JsonUtils.FromJson<CIMFoggyWeatherEffect>(json, settings);
      }

      public override string ToJson(JsonSerializationSettings settings = null)
      {
        return JsonUtils.ToJson(this, settings);
      }
    #endregion JSON

      public CIMFoggyWeatherEffect Clone()
      {
        return ProJsonUtils.Clone<CIMFoggyWeatherEffect>(this);
      }

    #region IBinarySerialization
      internal override void Deserialize(BinaryReader reader)
      {
        base.Deserialize(reader);

        _fogStrength = reader.ReadDouble();
        // The object read back is cast with as, so anything that is not a CIMColor leaves the
        // field null. Reads follow the write order: strength, then color.
        _fogColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      }

      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
        if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

        // After the optional GUID, the record holds the base data, one double, then the color
        // object. Deserialize reads no GUID and expects exactly this order.
        base.Serialize(writer, false);

        writer.Write(_fogStrength);

        BinaryUtil.WriteCIMObject(_fogColor, writer);
      }
    #endregion IBinarySerialization

    #region Internal Properties
      /// <summary>
      /// Hides the base class's CLSID with this type's own identifier for its binary record.
      /// </summary>
      internal new static Guid CLSID { get; } = new System.Guid("26D00404-08F6-47C3-9888-37716EAE4E7B");
    #endregion Internal Properties
    }
}
