/*
 * Holds a class name paired with a locator definition and moves that pair between memory and three
 * stored forms: XML elements, JSON properties and a binary stream. Each property setter stores the
 * value and raises a change notification keyed by the matching XML element name. Each reader and
 * writer hands control to the CIMObject base first and then handles the class name before the
 * locator. The binary reader therefore has to consume fields in exactly the order the binary
 * writer emits them.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;


namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM NA Locator Override with Class Name and Locator Definition
  /// </summary>
  public class CIMNALocatorOverrideClass : CIMObject
  {
    /// <summary>
    /// The XML element names also serve as the keys passed to RaisePropertyChanged by the setters.
    /// </summary>
    private const string _xml_element_ClassName = "ClassName";
    private const string _xml_element_Locator = "Locator";
    private const string _json_property_className = "className";
    private const string _json_property_locator = "locator";
    
    private string _className;
    private NALocatorDefinition _locator;

    /// <summary>
    /// Type identifier that the binary Serialize writes ahead of all fields, but only when
    /// writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(529971804, (short)23240, (short)16500, (byte)187, (byte)11, (byte)221, (byte)214, (byte)27, (byte)208, (byte)86, (byte)176);

    /// <summary>
    /// Class Name
    /// </summary>
    public string ClassName
    {
      get {return _className;}
      set 
      {
        _className = value; 
        RaisePropertyChanged(_xml_element_ClassName);
      }
    }

    /// <summary>
    /// Locator Definition
    /// </summary>
    public NALocatorDefinition Locator
    {
      get {return _locator;}
      set 
      {
        _locator = value; 
        RaisePropertyChanged(_xml_element_Locator);
      }
    }

    /// <summary>
    /// Returns true when the current element was consumed, letting the base class try first. An
    /// unrecognised element name returns false and is left for the caller.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;
      else if (reader.Name == _xml_element_ClassName)
      {
        _className = XmlReaderExtensions.ReadBasicElement<System.String>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_Locator)
      {
        // The locator is read as an external element, not through ReadCIMElement as the CIM-object
        // renderer fields of the composite renderer are.
        _locator = XmlReaderExtensions.ReadExternalElement<NALocatorDefinition>(reader);
        return true;
      }
      else return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ClassName, _className);
      writer.WriteElement(_xml_element_Locator, _locator);
    }

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_className, _className, true);
      jObject.AddCIMObjectProperty(_json_property_locator, _locator, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_className, ref _className);
      jObject.TrySetCIMObjectMember(_json_property_locator, ref _locator, settings);
    }

    /// <summary>
    /// Parsing is done by JsonUtils.FromJson, which in turn reaches the Deserialize override below.
    /// </summary>
    public static CIMNALocatorOverrideClass FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMNALocatorOverrideClass>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMNALocatorOverrideClass Clone()
    {
      return ProJsonUtils.Clone<CIMNALocatorOverrideClass>(this);
    }

    #endregion

    #region Binary

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
       // Fields come back in the order Serialize writes them: a character-count string, then a CIM
       // object. A stored object of some other type becomes null through the as cast rather than
       // throwing.
       _className = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
       _locator = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as NALocatorDefinition;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      // False stops the base from writing a second identifier, because this type's CLSID was
      // already written or deliberately left out above.
      base.Serialize(writer, false);
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_className, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_locator, writer);
    }

    #endregion
  }

}
