/*
 * Holds two numeric settings of a grain postprocessing effect (strength and size) and converts
 * them to and from XML, JSON and a binary stream. Each conversion override calls the base class
 * first, so inherited data precedes these two values. Setters report changes under the XML element
 * names, which match the property names.
 */
using System;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    public class CIMGrainPostprocessingEffect : CIMPostprocessingEffect
    {
    #region Members
      private const string _xml_element_Strength = "Strength";
      private const string _xml_element_Size = "Size";

      /// <summary>
      /// The starting values 0.5 and 1.0 reappear as the JSON defaults in Serialize, so the two
      /// places must be kept in step.
      /// </summary>
      private double _strength = 0.5;
      private double _size = 1.0;

      private const string _json_property_strength = "strength";
      private const string _json_property_size = "size";
      #endregion Members

    #region Construction
      public CIMGrainPostprocessingEffect(): base()
      {
      }
    #endregion Construction

    #region Properties

      /// <summary>
      /// Overall strength of the effect between 0.0 and 1.0, where 1.0 is the maximum.
      /// </summary>
      public double Strength
      {
        get
        {
          return _strength;
        }
        set
        {
          // Stored as given, with no clamping to the 0.0 to 1.0 range the summary gives.
          _strength = value;
          RaisePropertyChanged(_xml_element_Strength);
        }
      }

      /// <summary>
      /// The size of the grain.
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
      /// Returns true once an element has been consumed by the base or matched here by name. An
      /// unknown name returns false and is left to the caller.
      /// </summary>
      protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
      {
        if (base.ReadXmlElement(reader))
          return true;

        if (reader.Name == _xml_element_Strength)
        {
          _strength = reader.ReadBasicElement<double>();
          return true;
        }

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

        writer.WriteElement<double>(_xml_element_Strength, _strength );

        writer.WriteElement<double>(_xml_element_Size, _size );
      }
    #endregion XML

    #region JSON
      internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
      {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_strength, _strength, 0.5, settings);

        jObject.AddValueProperty(_json_property_size, _size, 1.0, settings);
      }

      internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
      {
        base.Deserialize(jObject, settings);

        // Both fields are updated in place through ref rather than by assignment in this method.
        jObject.TrySetSimpleMember(_json_property_strength, ref _strength);

        jObject.TrySetSimpleMember(_json_property_size, ref _size);
      }

      public static CIMGrainPostprocessingEffect FromJson(string json, JsonDeserializationSettings settings = null)
      {
        return JsonUtils.FromJson<CIMGrainPostprocessingEffect>(json, settings);
      }

      public override string ToJson(JsonSerializationSettings settings = null)
      {
        return JsonUtils.ToJson(this, settings);
      }
    #endregion JSON

      public CIMGrainPostprocessingEffect Clone()
      {
        return ProJsonUtils.Clone<CIMGrainPostprocessingEffect>(this);
      }

    #region IBinarySerialization
      internal override void Deserialize(BinaryReader reader)
      {
        base.Deserialize(reader);

        // Two doubles, strength then size, read in the order Serialize writes them. Because both
        // are the same type, swapping the order on one side would exchange the values without any
        // error.
        _strength = reader.ReadDouble();
        _size = reader.ReadDouble();
      }

      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
        // The GUID heads the record only when requested. Base data follows with the flag cleared,
        // then the two doubles.
        if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

        base.Serialize(writer, false);

        writer.Write(_strength);

        writer.Write(_size);
      }
    #endregion IBinarySerialization

    #region Internal Properties
      /// <summary>
      /// Hides the base class's CLSID with this type's own identifier.
      /// </summary>
      internal new static Guid CLSID { get; } = new System.Guid("13902FDF-A3C5-442C-B04D-45527BE85AC6");
    #endregion Internal Properties
    }
}
