/*
 * Holds outline effect settings (an outline strength and two colors, one for the outline and one
 * for the background) and converts them to and from XML, JSON and a binary stream. Each reader and
 * writer runs the base class's part first, then handles strength, outline color and background
 * color in that order. The two colors are nested CIM objects with no initializer, so they start
 * null and use object helpers. The strength is a plain double with a 0.5 default.
 */
using System;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    // simulates the rendering of outlines of objects.
    public class CIMOutlineEffect : CIMVisualEffect
    {
    #region Members
      private const string _xml_element_OutlineStrength = "OutlineStrength";
      private const string _xml_element_OutlineColor = "OutlineColor";
      private const string _xml_element_BackgroundColor = "BackgroundColor";

      /// <summary>
      /// The 0.5 starting value matches the default passed to AddValueProperty in the JSON
      /// Serialize.
      /// </summary>
      private double _outlineStrength = 0.5;
      private CIMColor _outlineColor;
      private CIMColor _backgroundColor;

      private const string _json_property_outlineStrength = "outlineStrength";
      private const string _json_property_outlineColor = "outlineColor";
      private const string _json_property_backgroundColor = "backgroundColor";
      #endregion Members

    #region Construction
      public CIMOutlineEffect(): base()
      {
      }
    #endregion Construction

    #region Properties

      /// <summary>
      /// The darkness of the outline. Valid values are 0 to 1.
      /// </summary>
      public double OutlineStrength
      {
        get
        {
          return _outlineStrength;
        }
        set
        {
          // Stored as given; the 0 to 1 range in the summary is not enforced here.
          _outlineStrength = value;
          RaisePropertyChanged(_xml_element_OutlineStrength);
        }
      }

      /// <summary>
      /// The color of the outline.
      /// </summary>
      public CIMColor OutlineColor
      {
        get
        {
          return _outlineColor;
        }
        set
        {
          _outlineColor = value;
          RaisePropertyChanged(_xml_element_OutlineColor);
        }
      }

      /// <summary>
      /// The background color of the image.
      /// </summary>
      public CIMColor BackgroundColor
      {
        get
        {
          return _backgroundColor;
        }
        set
        {
          _backgroundColor = value;
          RaisePropertyChanged(_xml_element_BackgroundColor);
        }
      }

      #endregion Properties

    #region XML
      /// <summary>
      /// The base gets the first chance at each element, then the names are tried here. Returns
      /// false when no name matches, so the caller can deal with the element.
      /// </summary>
      protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
      {
        if (base.ReadXmlElement(reader))
          return true;

        if (reader.Name == _xml_element_OutlineStrength)
        {
          _outlineStrength = reader.ReadBasicElement<double>();
          return true;
        }

        if (reader.Name == _xml_element_OutlineColor)
        {
          _outlineColor = reader.ReadCIMElement<CIMColor>();
          return true;
        }

        if (reader.Name == _xml_element_BackgroundColor)
        {
          // Both colors use the same reader call, so only the element name tells them apart.
          _backgroundColor = reader.ReadCIMElement<CIMColor>();
          return true;
        }

        return false;
      }

      protected override void WriteXmlElements(System.Xml.XmlWriter writer)
      {
        base.WriteXmlElements(writer);

        writer.WriteElement<double>(_xml_element_OutlineStrength, _outlineStrength );

        writer.WriteElement<CIMColor>(_xml_element_OutlineColor, _outlineColor );

        writer.WriteElement<CIMColor>(_xml_element_BackgroundColor, _backgroundColor );
      }
    #endregion XML

    #region JSON
      internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
      {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_outlineStrength, _outlineStrength, 0.5, settings);

        jObject.AddCIMObjectProperty(_json_property_outlineColor, _outlineColor, settings);

        // Neither color is given a default; each is passed as it stands, possibly null.
        jObject.AddCIMObjectProperty(_json_property_backgroundColor, _backgroundColor, settings);
      }

      internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
      {
        base.Deserialize(jObject, settings);

        jObject.TrySetSimpleMember(_json_property_outlineStrength, ref _outlineStrength);

        // Both colors are assigned from the call's return, so each JSON read overwrites them. The
        // strength, by contrast, is passed by ref.
        _outlineColor = jObject.TryGetCIMColorMember(_json_property_outlineColor, settings);

        _backgroundColor = jObject.TryGetCIMColorMember(_json_property_backgroundColor, settings);
      }

      public static CIMOutlineEffect FromJson(string json, JsonDeserializationSettings settings = null)
      {
        return JsonUtils.FromJson<CIMOutlineEffect>(json, settings);
      }

      public override string ToJson(JsonSerializationSettings settings = null)
      {
        return JsonUtils.ToJson(this, settings);
      }
    #endregion JSON

      public CIMOutlineEffect Clone()
      {
        return ProJsonUtils.Clone<CIMOutlineEffect>(this);
      }

    #region IBinarySerialization
      internal override void Deserialize(BinaryReader reader)
      {
        base.Deserialize(reader);

        // The order is strength, outline color, background color, exactly as Serialize writes
        // them. Since both colors are the same type, swapping their order on one side would
        // silently exchange them.
        _outlineStrength = reader.ReadDouble();
        // The as cast leaves a color null when the object read is not a CIMColor.
        _outlineColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
        _backgroundColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      }

      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
        // The GUID leads only when requested. The base gets false, so it is not asked to add one
        // of its own.
        if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

        base.Serialize(writer, false);

        writer.Write(_outlineStrength);

        BinaryUtil.WriteCIMObject(_outlineColor, writer);

        BinaryUtil.WriteCIMObject(_backgroundColor, writer);
      }
    #endregion IBinarySerialization

    #region Internal Properties
      /// <summary>
      /// Hides the base class's CLSID with this type's own identifier for its binary record.
      /// </summary>
      internal new static Guid CLSID { get; } = new System.Guid("AD8A6473-001F-44F3-8E78-D7D845CA9479");
    #endregion Internal Properties
    }
}
