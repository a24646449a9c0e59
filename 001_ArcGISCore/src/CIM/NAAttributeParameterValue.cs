/*
 * Holds a network-analysis attribute parameter as an attribute name, a parameter name, a variant
 * type code and a value, and persists it as XML, JSON or binary. The type code governs the value:
 * the Value setter converts input against the current code through VariantSerializer, and changing
 * the code clears any stored value. The readers assign fields directly without change notification
 * and decode the value with whatever type code has already been read, so the writers emit VarType
 * before Value. In JSON, VT_DATE values are stored as OLE Automation doubles instead of going
 * through VariantSerializer.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Text.Json;

namespace ArcGIS.Core.CIM
{
  using ArcGIS.Core.Internal.CIM.NAXSerialize;
  /// <summary>
  /// CIM class for NAAttributeParameterValue
  /// </summary>
  public sealed class NAAttributeParameterValue : CIMObject
  {
    /// <summary> XML Serialization elements
    /// 
    /// </summary>

    private const string XmlElementNameAttributeName = "AttributeName";
    private const string XmlElementNameParameterName = "ParameterName";
    private const string XmlElementNameVarType = "VarType";
    private const string XmlElementNameValue = "Value";

    /// <summary>
    /// JSON Serialization elements
    /// 
    /// </summary>

    private const string JsonElementNameAttributeName = "attributeName";
    private const string JsonElementNameParameterName = "parameterName";
    private const string JsonElementNameVarType = "varType";
    private const string JsonElementNameValue = "value";

    private string _attributeName;
    private string _parameterName;
    /// <summary>
    /// Stays VT_NULL until a constructor argument or a deserialized VarType replaces it, and every
    /// serializer interprets _value by this code.
    /// </summary>
    private int _varType = (int)VarEnum.VT_NULL;
    private object _value;

    public NAAttributeParameterValue() { }

    /// <summary>
    /// Fields are assigned directly, so value is not converted against varType here and no property
    /// change is raised.
    /// </summary>
    public NAAttributeParameterValue(string attributeName, string parameterName, int varType, object value = null)
    {
      _attributeName = attributeName;
      _parameterName = parameterName;
      _varType = varType;
      _value = value;
    }

    public string AttributeName
    {
      get { return _attributeName; }
      // Private, so only code inside this class can rename the attribute and raise the change,
      // which is named by the XML element name.
      private set
      {
        _attributeName = value;
        RaisePropertyChanged(XmlElementNameAttributeName);
      }
    }

    public string ParameterName
    {
      get { return _parameterName; }
      private set
      {
        _parameterName = value;
        RaisePropertyChanged(XmlElementNameParameterName);
      }
    }

    public int VarType
    {
      get { return _varType; }
      private set
      {
        // Returning early on an unchanged code skips both the notification and the clearing of the
        // value below.
        if (value == _varType)
          return;
        _varType = value;
        RaisePropertyChanged(XmlElementNameVarType);
        // The old value was typed for the previous code. Clearing it goes through the Value
        // setter, so null is subject to the same conversion rule as any other assignment.
        if (_value is not null)
          Value = null;
      }
    }

    public object Value
    {
      get { return _value; }
      set
      {
        // When ConvertValue returns false, the previous value is kept and no change is raised. The
        // XML format is used for conversion even though the value is also written to JSON.
        if (VariantSerializer.ConvertValue(value, out object newValue, (VarEnum)_varType, VariantUsageType.Property, VariantFormatType.Xml))
        {
          _value = newValue;
          RaisePropertyChanged(XmlElementNameValue);
        }
      }
    }

    /// <summary>
    /// Reads an XML element into the current instance.
    /// </summary>
    /// <param name="reader">The XmlReader to read from.</param>
    /// <returns>True if element has been read, false if element is unknown and nothing was read.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first, so shared CIMObject elements are never read as this class's
      // fields.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == XmlElementNameAttributeName)
      {
        _attributeName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == XmlElementNameParameterName)
      {
        _parameterName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == XmlElementNameVarType)
      {
        _varType = reader.ReadBasicElement<int>();
        return true;
      }

      // Decodes with VarType as it stands now, so a Value element read before the VarType element
      // would be interpreted with the earlier type code.
      if (reader.Name == XmlElementNameValue)
        return VariantSerializer.ReadElement(reader, out _value, (VarEnum)VarType);

      return false;
    }

    /// <summary>
    /// Writes the XML required to persist the current instance.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(XmlElementNameAttributeName, _attributeName);
      writer.WriteElement(XmlElementNameParameterName, _parameterName);
      writer.WriteElement(XmlElementNameVarType, _varType);
      VariantSerializer.WriteElement(writer, XmlElementNameValue, _value, (VarEnum)VarType);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(JsonElementNameAttributeName, _attributeName);
      jObject.AddValueProperty(JsonElementNameParameterName, _parameterName);
      jObject.AddValueProperty(JsonElementNameVarType, _varType, settings: settings);
      VarEnum varEnum = (VarEnum)VarType;
      // A date is written as a double whose whole part counts days and whose fraction is the time
      // of day, so 06:00 adds 0.25.
      if (_value is not null && varEnum == VarEnum.VT_DATE)
      {
        // If conversion fails, no value property is written at all.
        if (VariantSerializer.ConvertValue(_value, out object outValue, varEnum, VariantUsageType.Property, VariantFormatType.Json))
        {
          DateTime dt = (DateTime)outValue;
          double d = dt.ToOADate();
          jObject.AddValueProperty(JsonElementNameValue, d, settings: settings);
        }
      }
      else VariantSerializer.Serialize(jObject, JsonElementNameValue, _value, (VarEnum)VarType, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(JsonElementNameAttributeName, ref _attributeName);
      jObject.TrySetSimpleMember(JsonElementNameParameterName, ref _parameterName);
      // The type code is read before the value because decoding the value depends on it. If the
      // property is absent, the current code is kept.
      jObject.TrySetSimpleMember(JsonElementNameVarType, ref _varType);
      VarEnum vType = (VarEnum)VarType;
      // Cleared first so that a missing or unreadable value leaves null instead of a stale value.
      _value = null;
      if (vType == VarEnum.VT_DATE)
      {
        double d = 0.0;
        // d is used only when TrySetSimpleMember reports success. FromOADate reverses the double
        // written by Serialize.
        if (jObject.TrySetSimpleMember(JsonElementNameValue, ref d))
        {
          DateTime dt = DateTime.FromOADate(d);
          _value = dt;
        }
      }
      else
      {
        VariantSerializer.Deserialize(jObject, JsonElementNameValue, out object outValue, vType, settings);
        _value = outValue;
      }
    }

    public static NAAttributeParameterValue FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<NAAttributeParameterValue>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = default)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #region CIMObject members

    internal override void Deserialize(BinaryReader reader)
    {
      // Binary persistence is handed entirely to BinaryUtil, and CLSID identifies this type in the
      // stream.
      BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
    }

    internal static Guid CLSID { get; } = new Guid(0xF8ED3FA8, 0x0B8B, 0x4A56, 0xA5, 0xB1, 0x22, 0x97, 0x3B, 0x32, 0x90, 0xC9);

    #endregion CIMObject members
  }
}
