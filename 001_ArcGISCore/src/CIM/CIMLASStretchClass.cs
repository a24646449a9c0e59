/*
 * Pairs a text label with a numeric value, which are null and 0 by default. The pair is read and
 * written as XML elements, JSON properties and binary data, always after the base CIMObject data.
 * The binary reader expects the label before the value, exactly as Serialize writes them.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using System.Xml.Serialization;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization.Json;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// LAS stretch class
  /// </summary> 
  public class CIMLASStretchClass : CIMObject
  {
    #region Private members	
    private const string _xml_element_Label = "Label";
    private const string _xml_element_Value = "Value";
    private const string _json_property_label = "label";
    private const string _json_property_value = "value";

    private string _label;
    private double _value;
    #endregion

    #region Public properties	
    public string Label
    {
      get
      {
        return _label;
      }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }


    public double Value
    {
      get
      {
        return _value;
      }
      set
      {
        _value = value;
        RaisePropertyChanged(_xml_element_Value);
      }
    }

    #endregion

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
          return true;
      }
      // Base elements are tried first, and any name other than Label or Value returns false.
      if( reader.Name == _xml_element_Label)  
      {
        _label = reader.ReadBasicElement<string>(); 
        return true;
      }

      if( reader.Name == _xml_element_Value)  
      {
        _value = reader.ReadBasicElement<double>(); 
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    { 
      base.WriteXmlElements(writer);

      // Label is written before Value, the same order used in JSON and binary.
      writer.WriteElement<string>(_xml_element_Label, _label,false);
      writer.WriteElement<double>(_xml_element_Value, _value,false);
    }

    #region Json serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    { 
      base.Serialize(jObject, settings);

      // The label call passes true and no settings, unlike the value call, which passes 0 and the
      // settings object.
      jObject.AddValueProperty(_json_property_label, _label, true);
      jObject.AddValueProperty(_json_property_value, _value, 0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

			// Both members are read back under the same lowercase property names that Serialize
			// writes.
			jObject.TrySetSimpleMember(_json_property_label, ref _label);
			jObject.TrySetSimpleMember(_json_property_value, ref _value);
    }

    /// <summary>
    /// Deserializes a json string to a CIMLASStretchClass
    /// </summary>
    public static CIMLASStretchClass FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLASStretchClass>(json, settings);
    }

    /// <summary>
    /// Serializes this CIMLASStretchClass to a json string
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a copy of the object
    /// </summary>
    public CIMLASStretchClass Clone()
    {
      return this.Clone<CIMLASStretchClass>();
    }
    #endregion

    #region Binary serialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The label is read with a character-count size prefix, the same StringSizeType that
      // Serialize uses. Changing one side without the other would misread the string and the
      // double after it.
      _label = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _value = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class id, so the base is called with false to keep it
      // from appearing twice.
      if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_value);
    }

    /// <summary>
    /// Identifier for this type in the binary stream.
    /// </summary>
    internal static readonly Guid CLSID = new Guid(2539339277, 30832, 17092, 152, 122, 181, 107, 161, 153, 231, 196);

    #endregion
    #region Constructors
    public CIMLASStretchClass() { }
    #endregion
  }
}
