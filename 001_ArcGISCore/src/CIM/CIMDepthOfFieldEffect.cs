/*
 * Holds the settings of a depth of field camera effect (a focus distance, a focus depth and a
 * maximum blur level) and converts them to and from XML elements, JSON properties and a binary
 * stream. Each format has a read and write override. Each override calls the base class's version
 * first, then handles this class's three fields. Setters raise change notification under the same
 * strings used as XML element names.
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
    // a camera effect that keeps a certain depth range in focus.
    public class CIMDepthOfFieldEffect : CIMCameraEffect
    {
    #region Members
      /// <summary>
      /// These names serve both as XML element names and as the names passed to
      /// RaisePropertyChanged. Renaming one changes both the stored format and the reported
      /// property name.
      /// </summary>
      private const string _xml_element_FocusDistance = "FocusDistance";
      private const string _xml_element_FocusDepth = "FocusDepth";
      private const string _xml_element_MaxBlur = "MaxBlur";

      /// <summary>
      /// The starting values 100.0 and 25.0 are repeated as the defaults passed to AddValueProperty
      /// in the JSON Serialize, so a change here needs a matching change there.
      /// </summary>
      private double _focusDistance = 100.0;
      private double _focusDepth = 25.0;
      /// <summary>
      /// Has no initializer, so a new instance holds the enum's zero value until it is set or read.
      /// </summary>
      private DepthOfFieldMaxBlur _maxBlur;

      private const string _json_property_focusDistance = "focusDistance";
      private const string _json_property_focusDepth = "focusDepth";
      private const string _json_property_maxBlur = "maxBlur";
      #endregion Members

    #region Construction
      public CIMDepthOfFieldEffect(): base()
      {
      }
    #endregion Construction

    #region Properties

      /// <summary>
      /// The distance from the camera at which to keep focus.
      /// </summary>
      public double FocusDistance
      {
        get
        {
          return _focusDistance;
        }
        set
        {
          _focusDistance = value;
          // Reports the change under the XML element name, which here equals the property name.
          // For example, setting 50.0 raises a change named FocusDistance.
          RaisePropertyChanged(_xml_element_FocusDistance);
        }
      }

      /// <summary>
      /// The range of distances from the focused distance to keep in focus.
      /// </summary>
      public double FocusDepth
      {
        get
        {
          return _focusDepth;
        }
        set
        {
          _focusDepth = value;
          RaisePropertyChanged(_xml_element_FocusDepth);
        }
      }

      /// <summary>
      /// The maximum blur applied to out of focused objects.
      /// </summary>
      public DepthOfFieldMaxBlur MaxBlur
      {
        get
        {
          return _maxBlur;
        }
        set
        {
          _maxBlur = value;
          RaisePropertyChanged(_xml_element_MaxBlur);
        }
      }

      #endregion Properties

    #region XML
      /// <summary>
      /// Returns true when the current element was consumed, either by the base class or by one of
      /// the three name checks here. Returns false for names it does not know, leaving them to the
      /// caller.
      /// </summary>
      protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
      {
        if (base.ReadXmlElement(reader))
          return true;

        if (reader.Name == _xml_element_FocusDistance)
        {
          _focusDistance = reader.ReadBasicElement<double>();
          return true;
        }

        if (reader.Name == _xml_element_FocusDepth)
        {
          _focusDepth = reader.ReadBasicElement<double>();
          return true;
        }

        if (reader.Name == _xml_element_MaxBlur)
        {
          _maxBlur = reader.ReadBasicElement<DepthOfFieldMaxBlur>();
          return true;
        }

        return false;
      }

      protected override void WriteXmlElements(System.Xml.XmlWriter writer)
      {
        base.WriteXmlElements(writer);

        writer.WriteElement<double>(_xml_element_FocusDistance, _focusDistance );

        writer.WriteElement<double>(_xml_element_FocusDepth, _focusDepth );

        writer.WriteElement<DepthOfFieldMaxBlur>(_xml_element_MaxBlur, _maxBlur );
      }
    #endregion XML

    #region JSON
      internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
      {
        base.Serialize(jObject, settings);

        // The third argument is the default passed with the field, the same 100.0 the field is
        // initialized to.
        jObject.AddValueProperty(_json_property_focusDistance, _focusDistance, 100.0, settings);

        jObject.AddValueProperty(_json_property_focusDepth, _focusDepth, 25.0, settings);

        // Unlike the two numbers, the blur level is written directly as the enum member's name
        // with no default. TrySetEnumMember reads it back.
        jObject[_json_property_maxBlur] = _maxBlur.ToString();
      }

      internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
      {
        base.Deserialize(jObject, settings);

        jObject.TrySetSimpleMember(_json_property_focusDistance, ref _focusDistance);

        jObject.TrySetSimpleMember(_json_property_focusDepth, ref _focusDepth);

        jObject.TrySetEnumMember<DepthOfFieldMaxBlur>(_json_property_maxBlur, ref _maxBlur);
      }

      public static CIMDepthOfFieldEffect FromJson(string json, JsonDeserializationSettings settings = null)
      {
        return JsonUtils.FromJson<CIMDepthOfFieldEffect>(json, settings);
      }

      public override string ToJson(JsonSerializationSettings settings = null)
      {
        return JsonUtils.ToJson(this, settings);
      }
    #endregion JSON

      public CIMDepthOfFieldEffect Clone()
      {
        return ProJsonUtils.Clone<CIMDepthOfFieldEffect>(this);
      }

    #region IBinarySerialization
      internal override void Deserialize(BinaryReader reader)
      {
        base.Deserialize(reader);

        // No GUID is read here. The fields come in exactly the order Serialize writes them after
        // its GUID (two doubles, then a 32-bit integer cast back to the enum), so both methods
        // must change together.
        _focusDistance = reader.ReadDouble();
        _focusDepth = reader.ReadDouble();
        _maxBlur = (DepthOfFieldMaxBlur)reader.ReadInt32();
      }

      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
        // The GUID is written only when the caller asks. The base call is passed false, so it is
        // not asked to write one of its own.
        if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

        base.Serialize(writer, false);

        writer.Write(_focusDistance);

        writer.Write(_focusDepth);

        writer.Write((Int32)_maxBlur);
      }
    #endregion IBinarySerialization

    #region Internal Properties
      /// <summary>
      /// Declared new to hide the base class's CLSID, giving this type its own identifier at the
      /// head of its binary record.
      /// </summary>
      internal new static Guid CLSID { get; } = new System.Guid("984F3DDF-39F2-44FD-ACCA-2ACA0815AD78");
    #endregion Internal Properties
    }
}
