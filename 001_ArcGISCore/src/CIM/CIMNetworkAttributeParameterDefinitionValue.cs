/*
 * Stores one value for a named parameter of a named network attribute, together with a
 * restriction-usage flag and a ValueType tag for the untyped Value. It converts that record to and
 * from XML, JSON and binary. Setters raise change notifications keyed by the XML element names. In
 * every format the base class goes first and the five fields follow in a fixed order. The binary
 * reader depends on that order because it has no names to match against. The type tag is written
 * as the enum's name in JSON and as an Int32 in binary.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;


namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A network attribute parameter value.
  /// </summary>
  public class CIMNetworkAttributeParameterDefinitionValue : CIMObject
  {
    /// <summary>
    /// The XML element names double as the property-change keys raised by the setters. The JSON
    /// keys below are separate camel-case constants.
    /// </summary>
    private const string _xml_element_NetworkAttributeName = "NetworkAttributeName";
    private const string _xml_element_NetworkParameterName = "NetworkParameterName";
    private const string _xml_element_IsRestrictionUsage = "IsRestrictionUsage";
    private const string _xml_element_ValueType = "ValueType";
    private const string _xml_element_Value = "Value";
    private const string _json_property_networkAttributeName = "networkAttributeName";
    private const string _json_property_networkParameterName = "networkParameterName";
    private const string _json_property_isRestrictionUsage = "isRestrictionUsage";
    private const string _json_property_valueType = "valueType";
    private const string _json_property_value = "value";
    
    private string _networkAttributeName;
    private string _networkParameterName;
    private bool _isRestrictionUsage;
    /// <summary>
    /// Starts as Double, so a new object, or an XML input with no ValueType element, reports
    /// Double.
    /// </summary>
    private ValueType _valueType = ValueType.Double;
    /// <summary>
    /// Held as a plain object and typed only by the separate ValueType tag. Setting Value does not
    /// change ValueType, nor the reverse.
    /// </summary>
    private object _value;

    internal static Guid CLSID { get; } = new Guid(2951170298u, (ushort)61791, (ushort)18796, (byte)162, (byte)227, (byte)61, (byte)102, (byte)154, (byte)106, (byte)142, (byte)34);

    /// <summary>
    /// The Network attribute name.
    /// </summary>
    public string NetworkAttributeName
    {
      get {return _networkAttributeName;}
      set 
      {
        _networkAttributeName = value; 
        RaisePropertyChanged(_xml_element_NetworkAttributeName);
      }
    }

    /// <summary>
    /// The Network parameter name.
    /// </summary>
    public string NetworkParameterName
    {
      get {return _networkParameterName;}
      set 
      {
        _networkParameterName = value; 
        RaisePropertyChanged(_xml_element_NetworkParameterName);
      }
    }

    /// <summary>
    /// True if the network attribute is a restriction.
    /// </summary>
    public bool IsRestrictionUsage
    {
      get {return _isRestrictionUsage;}
      set 
      {
        _isRestrictionUsage = value; 
        RaisePropertyChanged(_xml_element_IsRestrictionUsage);
      }
    }

    /// <summary>
    /// The value type.
    /// </summary>
    public ValueType ValueType
    {
      get {return _valueType;}
      set 
      {
        _valueType = value; 
        RaisePropertyChanged(_xml_element_ValueType);
      }
    }

    /// <summary>
    /// The value.
    /// </summary>
    public object Value
    {
      get {return _value;}
      set 
      {
        _value = value; 
        RaisePropertyChanged(_xml_element_Value);
      }
    }

    /// <summary>
    /// Each recognised element sets one field and returns true. Names that neither the base nor
    /// this method knows return false to the caller.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;
      else if (reader.Name == _xml_element_NetworkAttributeName)
      {
        _networkAttributeName = XmlReaderExtensions.ReadBasicElement<System.String>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_NetworkParameterName)
      {
        _networkParameterName = XmlReaderExtensions.ReadBasicElement<System.String>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_IsRestrictionUsage)
      {
        _isRestrictionUsage = XmlReaderExtensions.ReadBasicElement<System.Boolean>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_ValueType)
      {
        _valueType = XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.ValueType>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_Value)
      {
        // Read as System.Object, so the resulting runtime type comes from ReadBasicElement and not
        // from _valueType. In the XML input, _valueType may be read before or after this element.
        _value = XmlReaderExtensions.ReadBasicElement<System.Object>(reader);
        return true;
      }
      else return false;
    }

    /// <summary>
    /// Elements are written in a fixed order of base, names, flag, type, then value. The reader
    /// matches by name, so that order is not required for reading XML back.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_NetworkAttributeName, _networkAttributeName);
      writer.WriteElement(_xml_element_NetworkParameterName, _networkParameterName);
      writer.WriteElement(_xml_element_IsRestrictionUsage, _isRestrictionUsage);
      writer.WriteElement(_xml_element_ValueType, _valueType);
      writer.WriteElement(_xml_element_Value, _value);
    }

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_networkAttributeName, _networkAttributeName, true);
      jObject.AddValueProperty(_json_property_networkParameterName, _networkParameterName, true);
      jObject.AddValueProperty(_json_property_isRestrictionUsage, _isRestrictionUsage, false, settings);
      // The tag is written as the enum member name through ToString, for example Double becomes
      // "Double". Deserialize reads it back by name with TrySetEnumMember.
      jObject[_json_property_valueType] = _valueType.ToString();
      // Value goes through AddObjectProperty as a plain object, matching TrySetObjectMember on the
      // read side, rather than the CIM-object helpers.
      jObject.AddObjectProperty(_json_property_value, _value);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_networkAttributeName, ref _networkAttributeName);
      jObject.TrySetSimpleMember(_json_property_networkParameterName, ref _networkParameterName);
      jObject.TrySetSimpleMember(_json_property_isRestrictionUsage, ref _isRestrictionUsage);
      jObject.TrySetEnumMember<ArcGIS.Core.CIM.ValueType>(_json_property_valueType, ref _valueType);
      jObject.TrySetObjectMember(_json_property_value, ref _value);
    }

    public static CIMNetworkAttributeParameterDefinitionValue FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMNetworkAttributeParameterDefinitionValue>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// The copy is produced by ProJsonUtils.Clone, and the typed return spares callers a cast.
    /// </summary>
    public CIMNetworkAttributeParameterDefinitionValue Clone()
    {
      return ProJsonUtils.Clone<CIMNetworkAttributeParameterDefinitionValue>(this);
    }

    #endregion

    #region Binary

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
       // The two names are read as character-count strings in the same order Serialize writes
       // them.
       _networkAttributeName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
       _networkParameterName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
       _isRestrictionUsage = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
       // A raw Int32 is cast straight to the enum. An unknown number becomes an undefined enum
       // value instead of raising an error.
       _valueType = (ArcGIS.Core.CIM.ValueType)reader.ReadInt32();
       // Value is read through ReadVariant on its own, without consulting the _valueType that was
       // just read.
       _value = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariant(reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier precedes the record only when requested. The base is then told not to write
      // one, so at most one CLSID is emitted.
      if (writeCLSID) ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_networkAttributeName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_networkParameterName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isRestrictionUsage, writer);
      // This Int32 write mirrors ReadInt32 in Deserialize. Changing the width on only one side
      // would shift the variant and every later byte.
      writer.Write((System.Int32)_valueType);
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariant(_value, writer);
    }

    #endregion
  }

}
