/*
 * Holds the overlay color of a monochromatic visual effect as a nested CIM color object and
 * converts it to and from XML, JSON and a binary stream. Each override calls the base class first.
 * The field has no initializer, so it stays null until set or read. Each format handles it through
 * CIM object helpers rather than basic value ones.
 */
using System;
using System.Linq;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    // simulates the rendering of a monochromatic image in which each pixel has low saturation, from white to black.
    public class CIMMonochromaticEffect : CIMVisualEffect
    {
    #region Members
      private const string _xml_element_Color = "Color";

      private CIMColor _color;

      private const string _json_property_color = "color";
      #endregion Members

    #region Construction
      public CIMMonochromaticEffect(): base()
      {
      }
    #endregion Construction

    #region Properties

      ///<summary>
      ///Overlay color.
      ///</summary>
      public CIMColor Color
      {
        get
        {
          return _color;
        }
        set
        {
          _color = value;
          RaisePropertyChanged(_xml_element_Color);
        }
      }

      #endregion Properties

    #region XML
      protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
      {
        if (base.ReadXmlElement(reader))
          return true;

        if (reader.Name == _xml_element_Color)
        {
          // Read as a nested CIM element, replacing whatever color was held.
          _color = reader.ReadCIMElement<CIMColor>();
          return true;
        }

        return false;
      }

      protected override void WriteXmlElements(System.Xml.XmlWriter writer)
      {
        base.WriteXmlElements(writer);

        writer.WriteElement<CIMColor>(_xml_element_Color, _color );
      }
    #endregion XML

    #region JSON
      internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
      {
        base.Serialize(jObject, settings);

        // No default is passed; the color is handed over as it stands, which may be null.
        jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
      }

      internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
      {
        base.Deserialize(jObject, settings);

        // Assigned from the call's return value, so the field is overwritten on every JSON read.
        _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
      }

      public static CIMMonochromaticEffect FromJson(string json, JsonDeserializationSettings settings = null)
      {
        return JsonUtils.FromJson<CIMMonochromaticEffect>(json, settings);
      }

      public override string ToJson(JsonSerializationSettings settings = null)
      {
        return JsonUtils.ToJson(this, settings);
      }
    #endregion JSON

      public CIMMonochromaticEffect Clone()
      {
        return ProJsonUtils.Clone<CIMMonochromaticEffect>(this);
      }

    #region IBinarySerialization
      internal override void Deserialize(BinaryReader reader)
      {
        base.Deserialize(reader);

        // The as cast leaves the field null when the object read is not a CIMColor.
        _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      }

      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
        // The GUID is written only on request. The base is passed false, then the color object
        // follows the base data.
        if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

        base.Serialize(writer, false);

        BinaryUtil.WriteCIMObject(_color, writer);
      }
    #endregion IBinarySerialization

    #region Internal Properties
      /// <summary>
      /// Hides the base class's CLSID with this type's own identifier.
      /// </summary>
      internal new static Guid CLSID { get; } = new System.Guid("E88043B9-F7ED-4F6A-BCAA-A04C495473EF");
    #endregion Internal Properties
    }
}
