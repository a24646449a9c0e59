/*
 * Holds the single cell size of a hex mosaic visual effect and converts it to and from XML, JSON
 * and a binary stream. Each override runs the base class's part before handling the size. The
 * setter reports changes under the XML element name Size.
 */
using System;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    // simulates the rendering of Voronoi diagram at a set size and spacing.
    public class CIMHexMosaicEffect : CIMVisualEffect
    {
    #region Members
      private const string _xml_element_Size = "Size";

      /// <summary>
      /// Starts at 4.0, the value also passed as the JSON default in Serialize.
      /// </summary>
      private double _size = 4.0;

      private const string _json_property_size = "size";
      #endregion Members

    #region Construction
      public CIMHexMosaicEffect(): base()
      {
      }
    #endregion Construction

    #region Properties

      /// <summary>
      /// Size of the Voronoi cells in points (1/72 of an inch).
      /// </summary>
      public double Size
      {
        get
        {
          return _size;
        }
        set
        {
          _size = value;
          RaisePropertyChanged(_xml_element_Size);
        }
      }

      #endregion Properties

    #region XML
      /// <summary>
      /// Returns true if the base consumed the element or it is named Size. Any other name gives
      /// false for the caller to handle.
      /// </summary>
      protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
      {
        if (base.ReadXmlElement(reader))
          return true;

        if (reader.Name == _xml_element_Size)
        {
          _size = reader.ReadBasicElement<double>();
          return true;
        }

        return false;
      }

      protected override void WriteXmlElements(System.Xml.XmlWriter writer)
      {
        base.WriteXmlElements(writer);

        writer.WriteElement<double>(_xml_element_Size, _size );
      }
    #endregion XML

    #region JSON
      internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
      {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_size, _size, 4.0, settings);
      }

      internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
      {
        base.Deserialize(jObject, settings);

        // Updates the field in place through ref.
        jObject.TrySetSimpleMember(_json_property_size, ref _size);
      }

      public static CIMHexMosaicEffect FromJson(string json, JsonDeserializationSettings settings = null)
      {
        return JsonUtils.FromJson<CIMHexMosaicEffect>(json, settings);
      }

      public override string ToJson(JsonSerializationSettings settings = null)
      {
        return JsonUtils.ToJson(this, settings);
      }
    #endregion JSON

      public CIMHexMosaicEffect Clone()
      {
        return ProJsonUtils.Clone<CIMHexMosaicEffect>(this);
      }

    #region IBinarySerialization
      internal override void Deserialize(BinaryReader reader)
      {
        base.Deserialize(reader);

        // After the base data, the record holds one double, matching what Serialize writes after
        // the GUID.
        _size = reader.ReadDouble();
      }

      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
        // The GUID is written only on request, and the base call is passed false.
        if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

        base.Serialize(writer, false);

        writer.Write(_size);
      }
    #endregion IBinarySerialization

    #region Internal Properties
      /// <summary>
      /// Hides the base class's CLSID with this type's own identifier.
      /// </summary>
      internal new static Guid CLSID { get; } = new System.Guid("BAEB3F40-3537-4692-9A2C-871355F91884");
    #endregion Internal Properties
    }
}
