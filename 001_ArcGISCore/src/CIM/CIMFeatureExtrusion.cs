/*
 * Holds an extrusion type enum, an extrusion expression string, a linear unit from
 * ArcGIS.Core.Geometry and a nested CIMExpressionInfo object, and persists them as XML, JSON and
 * binary. Each member goes through helpers matching its kind: basic-element and value helpers for
 * the enum and string, geometry, external-object and unit helpers for the linear unit, and
 * CIM-object helpers for the nested expression info. Inherited CIMObject members are always
 * handled first. The binary order is type, expression, unit, expression info, and reader and
 * writer must agree on it.
 */
using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMFeatureExtrusion : 
    CIMObject
  {
    private const string _xml_element_ExtrusionType = "ExtrusionType";
    private const string _xml_element_ExtrusionExpression = "ExtrusionExpression";
    private const string _xml_element_ExtrusionUnit = "ExtrusionUnit";
    private const string _xml_element_ExtrusionExpressionInfo = "ExtrusionExpressionInfo";

    private const string _json_property_extrusionType = "extrusionType";
    private const string _json_property_extrusionExpression = "extrusionExpression";
    private const string _json_property_extrusionUnit = "extrusionUnit";
    private const string _json_property_extrusionExpressionInfo = "extrusionExpressionInfo";

    #region Properties

    private ExtrusionType _extrusionType;
    public ExtrusionType ExtrusionType
    {
      get
      {
        return _extrusionType;
      }
      set
      {
        _extrusionType = value;
        RaisePropertyChanged(_xml_element_ExtrusionType);
      }
    }

    private string _extrusionExpression;
    public string ExtrusionExpression
    {
      get
      {
        return _extrusionExpression;
      }
      set
      {
        _extrusionExpression = value;
        RaisePropertyChanged(_xml_element_ExtrusionExpression);
      }
    }

    /// <summary>
    /// The unit is a geometry-library type rather than a CIMObject, so every format uses dedicated
    /// geometry or external-object helpers for it instead of the CIM-object ones.
    /// </summary>
    private ArcGIS.Core.Geometry.LinearUnit _extrusionUnit;
    public ArcGIS.Core.Geometry.LinearUnit ExtrusionUnit
    {
      get
      {
        return _extrusionUnit;
      }
      set
      {
        _extrusionUnit = value;
        RaisePropertyChanged(_xml_element_ExtrusionUnit);
      }
    }

    private CIMExpressionInfo _extrusionExpressionInfo;
    public CIMExpressionInfo ExtrusionExpressionInfo
    {
      get
      {
        return _extrusionExpressionInfo;
      }
      set
      {
        _extrusionExpressionInfo = value;
        RaisePropertyChanged(_xml_element_ExtrusionExpressionInfo);
      }
    }
    #endregion

    #region Xml
    /// <summary>
    /// Dispatches by element name; the first match assigns its backing field directly and returns
    /// true, and unknown names return false after the base class declines them.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_ExtrusionType)
      {
        _extrusionType = reader.ReadBasicElement<ExtrusionType>();
        return true;
      }
      if (reader.Name == _xml_element_ExtrusionExpression)
      {
        _extrusionExpression = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExtrusionUnit)
      {
        // The geometry reader is typed to LinearUnit, so the element is read as a unit rather than
        // a basic value.
        _extrusionUnit = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit> ();
        return true;
      }
      if (reader.Name == _xml_element_ExtrusionExpressionInfo)
      {
        _extrusionExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ExtrusionType, _extrusionType);
      writer.WriteElement(_xml_element_ExtrusionExpression, _extrusionExpression);
      writer.WriteGeometryElement(_xml_element_ExtrusionUnit, _extrusionUnit);
      // The nested expression info uses the same WriteElement call as the simple values, with the
      // object passed in.
      writer.WriteElement(_xml_element_ExtrusionExpressionInfo, _extrusionExpressionInfo);
    }
    #endregion

    #region Json

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The enum is written as its member name text, read back by TrySetEnumMember.
      jObject[_json_property_extrusionType] = _extrusionType.ToString();
      jObject.AddValueProperty(_json_property_extrusionExpression, _extrusionExpression);
      // The unit is written as an external object with settings, but read back through
      // ProJsonUtils.TrySetExternalObjectMember without settings, so the two sides use different
      // helper classes.
      jObject.AddExternalObjectProperty(_json_property_extrusionUnit, _extrusionUnit, settings);
      jObject.AddCIMObjectProperty(_json_property_extrusionExpressionInfo, _extrusionExpressionInfo, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetEnumMember(jObject, _json_property_extrusionType, ref _extrusionType);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_extrusionExpression, ref _extrusionExpression);
      ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_extrusionUnit, ref _extrusionUnit);
      // The nested expression info is read as a CIM object with the deserialization settings
      // passed through.
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_extrusionExpressionInfo, ref _extrusionExpressionInfo, settings);
    }

    public static CIMFeatureExtrusion FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFeatureExtrusion>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMFeatureExtrusion Clone()
    {
      return ProJsonUtils.Clone<CIMFeatureExtrusion>(this);
    }
    #endregion

/// <summary>CLSID used to persist an instance of this class.</summary>
    internal static Guid CLSID { get; } = new Guid(new byte[16] { 62, 58, 97, 111, 123, 220, 62, 70, 136, 24, 99, 4, 225, 218, 35, 95 });

    #region Binary

    /// <summary>
    /// ExtrusionType is read as a raw Int32 cast with no native translation; the unit is filled
    /// through a ref helper; and because ReadCIMObject's result is converted with as, an object of
    /// any other type leaves _extrusionExpressionInfo null instead of throwing.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // 'ExtrusionType'
      _extrusionType = (ExtrusionType)reader.ReadInt32();
      // 'ExtrusionExpression'
      _extrusionExpression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // 'ExtrusionUnit'
      BinaryUtil.ReadUnit(ref _extrusionUnit, reader);
      // 'ExtrusionExpressionInfo'
      _extrusionExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
    }

    /// <summary>
    /// Writes the optional GUID, inherited fields, then the enum's Int32 value, the expression
    /// string, the unit and the nested object, matching the read order.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      // 'ExtrusionType'
      writer.Write(Convert.ToInt32(_extrusionType));
      // 'ExtrusionExpression'
      BinaryUtil.WriteString(_extrusionExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
      // 'ExtrusionUnit'
      BinaryUtil.WriteUnit(_extrusionUnit, writer);
      // 'ExtrusionExpressionInfo'
      BinaryUtil.WriteCIMObject(_extrusionExpressionInfo, writer);
    }
    #endregion
  }
}
