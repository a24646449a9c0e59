/*
 * Holds halftone effect settings (dot size, dot strength and whether to invert tone) and moves
 * them between objects and XML, JSON and binary forms. Every reader and writer runs the base
 * class's part first, then this class's three fields in the order size, strength, invert. The JSON
 * writer passes each field's starting value as its default. In binary form the boolean goes
 * through BinaryUtil's variant helpers rather than BinaryWriter's own bool write.
 */
using System;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    // simulates printing dots at a set size and spacing to render an image.
    public class CIMHalftoneEffect : CIMVisualEffect
    {
    #region Members
      private const string _xml_element_DotSize = "DotSize";
      private const string _xml_element_DotStrength = "DotStrength";
      private const string _xml_element_InvertTone = "InvertTone";

      /// <summary>
      /// These starting values (10.0, 0.5 and false) are the same literals given as JSON defaults
      /// in Serialize, so a change here needs a matching change there.
      /// </summary>
      private double _dotSize = 10.0;
      private double _dotStrength = 0.5;
      private bool _invertTone = false;

      private const string _json_property_dotSize = "dotSize";
      private const string _json_property_dotStrength = "dotStrength";
      private const string _json_property_invertTone = "invertTone";
      #endregion Members

    #region Construction
      public CIMHalftoneEffect(): base()
      {
      }
    #endregion Construction

    #region Properties

      /// <summary>
      /// Size of the printed dot in points (1/72 of an inch).
      /// </summary>
      public double DotSize
      {
        get
        {
          return _dotSize;
        }
        set
        {
          // Accepts any double; nothing here converts or checks the points unit the summary names.
          _dotSize = value;
          RaisePropertyChanged(_xml_element_DotSize);
        }
      }

      /// <summary>
      /// Overall strength of the effect between 0.0 and 1.0, where 1.0 is the maximum.
      /// </summary>
      public double DotStrength
      {
        get
        {
          return _dotStrength;
        }
        set
        {
          // Stored as given, with no clamping to the 0.0 to 1.0 range.
          _dotStrength = value;
          RaisePropertyChanged(_xml_element_DotStrength);
        }
      }

      /// <summary>
      /// If true, the effect inverts the original image values before simulating halftone.
      /// </summary>
      public bool InvertTone
      {
        get
        {
          return _invertTone;
        }
        set
        {
          _invertTone = value;
          RaisePropertyChanged(_xml_element_InvertTone);
        }
      }

      #endregion Properties

    #region XML
      /// <summary>
      /// Matches by element name, not position, so this class's elements may arrive in any order
      /// relative to each other. Returns false for a name neither the base nor this method knows.
      /// </summary>
      protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
      {
        if (base.ReadXmlElement(reader))
          return true;

        if (reader.Name == _xml_element_DotSize)
        {
          _dotSize = reader.ReadBasicElement<double>();
          return true;
        }

        if (reader.Name == _xml_element_DotStrength)
        {
          _dotStrength = reader.ReadBasicElement<double>();
          return true;
        }

        if (reader.Name == _xml_element_InvertTone)
        {
          // Read as a basic bool element, the same type WriteXmlElements writes.
          _invertTone = reader.ReadBasicElement<bool>();
          return true;
        }

        return false;
      }

      protected override void WriteXmlElements(System.Xml.XmlWriter writer)
      {
        base.WriteXmlElements(writer);

        writer.WriteElement<double>(_xml_element_DotSize, _dotSize );

        writer.WriteElement<double>(_xml_element_DotStrength, _dotStrength );

        writer.WriteElement<bool>(_xml_element_InvertTone, _invertTone );
      }
    #endregion XML

    #region JSON
      internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
      {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_dotSize, _dotSize, 10.0, settings);

        jObject.AddValueProperty(_json_property_dotStrength, _dotStrength, 0.5, settings);

        // The boolean also goes through AddValueProperty, with false as its default.
        jObject.AddValueProperty(_json_property_invertTone, _invertTone, false, settings);
      }

      internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
      {
        base.Deserialize(jObject, settings);

        jObject.TrySetSimpleMember(_json_property_dotSize, ref _dotSize);

        jObject.TrySetSimpleMember(_json_property_dotStrength, ref _dotStrength);

        // All three fields are updated in place through ref.
        jObject.TrySetSimpleMember(_json_property_invertTone, ref _invertTone);
      }

      public static CIMHalftoneEffect FromJson(string json, JsonDeserializationSettings settings = null)
      {
        return JsonUtils.FromJson<CIMHalftoneEffect>(json, settings);
      }

      public override string ToJson(JsonSerializationSettings settings = null)
      {
        return JsonUtils.ToJson(this, settings);
      }
    #endregion JSON

      public CIMHalftoneEffect Clone()
      {
        return ProJsonUtils.Clone<CIMHalftoneEffect>(this);
      }

    #region IBinarySerialization
      internal override void Deserialize(BinaryReader reader)
      {
        base.Deserialize(reader);

        _dotSize = reader.ReadDouble();
        _dotStrength = reader.ReadDouble();
        // The two doubles come first, as Serialize wrote them. The flag is then read with
        // ReadVariantBool, the counterpart of the WriteVariantBool call used when writing.
        _invertTone = BinaryUtil.ReadVariantBool(reader, true);
      }

      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
        // The GUID is written only on request. The base call gets false, so it is not asked to
        // write its own.
        if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

        base.Serialize(writer, false);

        writer.Write(_dotSize);

        writer.Write(_dotStrength);

        // Written with BinaryUtil's variant helper, so reading it back uses the matching
        // ReadVariantBool.
        BinaryUtil.WriteVariantBool(_invertTone, writer);
      }
    #endregion IBinarySerialization

    #region Internal Properties
      /// <summary>
      /// Hides the base class's CLSID with this type's own identifier.
      /// </summary>
      internal new static Guid CLSID { get; } = new System.Guid("E223BA56-54DB-4CD0-873E-ECFCE312DEEA");
    #endregion Internal Properties
    }
}
