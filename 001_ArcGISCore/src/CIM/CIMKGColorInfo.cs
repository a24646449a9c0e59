/*
 * Holds one on/off flag and four colors and moves them between memory and three formats: XML
 * elements, JSON properties and a binary stream. The colors are a default and a custom color, each
 * for items and for text. Each format has a read method and a write method. Each one first hands
 * the inherited state to CIMObject, then handles these five values in a fixed order: flag, default
 * item, default text, custom item, custom text. Only the property setters raise a change
 * notification; the readers assign the backing fields directly, so loading raises none.
 */
using System;
using System.Xml;
using System.Linq.Expressions;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMKGColorInfo : CIMObject
  {	
		/// <summary>
		/// The setters also pass these XML names as the changed-property name, so each name must
		/// stay equal to its property's name for the notification to name the right property.
		/// </summary>
		private const string _xml_element_UseCustomColors = "UseCustomColors";
		private const string _xml_element_DefaultItemColor = "DefaultItemColor";
		private const string _xml_element_DefaultTextColor = "DefaultTextColor";
		private const string _xml_element_CustomItemColor = "CustomItemColor";
		private const string _xml_element_CustomTextColor = "CustomTextColor";
		/// <summary>
		/// The JSON readers look values up by these names, so renaming one stops that value from
		/// being read from documents written with the old name.
		/// </summary>
		private const string _json_property_useCustomColors = "useCustomColors";
		private const string _json_property_defaultItemColor = "defaultItemColor";
		private const string _json_property_defaultTextColor = "defaultTextColor";
		private const string _json_property_customItemColor = "customItemColor";
		private const string _json_property_customTextColor = "customTextColor";

    /// <summary>
    /// Until a setter or reader assigns them, the flag is false and the four colors are null.
    /// </summary>
    private bool _useCustomColors;
		private CIMColor _defaultItemColor;
		private CIMColor _defaultTextColor;
		private CIMColor _customItemColor;
		private CIMColor _customTextColor;

    /// <summary>
    /// The setter makes no comparison, so assigning the current value again still raises a
    /// notification.
    /// </summary>
    public bool UseCustomColors 
    {
      get 
      {
        return _useCustomColors;
      }
      set 
      {
        _useCustomColors = value;
        RaisePropertyChanged(_xml_element_UseCustomColors);
      }
    }


    public CIMColor DefaultItemColor 
    {
      get 
      {
        return _defaultItemColor;
      }
      set 
      {
        _defaultItemColor = value;
        RaisePropertyChanged(_xml_element_DefaultItemColor);
      }
    }


    public CIMColor DefaultTextColor 
    {
      get 
      {
        return _defaultTextColor;
      }
      set 
      {
        _defaultTextColor = value;
        RaisePropertyChanged(_xml_element_DefaultTextColor);
      }
    }


    public CIMColor CustomItemColor 
    {
      get 
      {
        return _customItemColor;
      }
      set 
      {
        _customItemColor = value;
        RaisePropertyChanged(_xml_element_CustomItemColor);
      }
    }


    public CIMColor CustomTextColor 
    {
      get 
      {
        return _customTextColor;
      }
      set 
      {
        _customTextColor = value;
        RaisePropertyChanged(_xml_element_CustomTextColor);
      }
    }

    /// <summary>
    /// Returns true when it consumed the current element and false when the name matches none of
    /// its own, which leaves the element to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets first claim on each element, so an inherited element with one of the
      // names below would never reach these checks.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_UseCustomColors)
      {
        _useCustomColors = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultItemColor)
      {
        _defaultItemColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultTextColor)
      {
        _defaultTextColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_CustomItemColor)
      {
        _customItemColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_CustomTextColor)
      {
        _customTextColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // This sets the order of elements in the written XML; the reader matches by name, so reading
      // does not depend on it.
      writer.WriteElement(_xml_element_UseCustomColors, _useCustomColors, false); //propertyType='VariantBool'
      writer.WriteElement(_xml_element_DefaultItemColor, _defaultItemColor, false); //propertyType='CIMColor'
      writer.WriteElement(_xml_element_DefaultTextColor, _defaultTextColor, false); //propertyType='CIMColor'
      writer.WriteElement(_xml_element_CustomItemColor, _customItemColor, false); //propertyType='CIMColor'
      writer.WriteElement(_xml_element_CustomTextColor, _customTextColor, false); //propertyType='CIMColor'
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_useCustomColors, _useCustomColors, false, settings);
      jObject.AddCIMObjectProperty(_json_property_defaultItemColor, _defaultItemColor, settings);
      jObject.AddCIMObjectProperty(_json_property_defaultTextColor, _defaultTextColor, settings);
      jObject.AddCIMObjectProperty(_json_property_customItemColor, _customItemColor, settings);
      jObject.AddCIMObjectProperty(_json_property_customTextColor, _customTextColor, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The flag is passed by ref, so the helper decides whether the current value is overwritten.
      // The colors below are instead always assigned from the helper's return value.
      jObject.TrySetSimpleMember(_json_property_useCustomColors, ref _useCustomColors);
      // This is a plain assignment, so any color already in the field is replaced by whatever the
      // helper returns for this name.
      _defaultItemColor = jObject.TryGetCIMColorMember(_json_property_defaultItemColor, settings);
      _defaultTextColor = jObject.TryGetCIMColorMember(_json_property_defaultTextColor, settings);
      _customItemColor = jObject.TryGetCIMColorMember(_json_property_customItemColor, settings);
      _customTextColor = jObject.TryGetCIMColorMember(_json_property_customTextColor, settings);
    }


    /// <summary>
    /// Deserialize an CIM object from a JSON string using the provided deserialization settings
    /// </summary>
    /// <param name="json"> The CIM object as a JSON string </param>
    /// <param name="settings"> JSON deserialization settings </param>
    public static CIMKGColorInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKGColorInfo>(json, settings);
    }

    /// <summary>
    /// Serialize this CIM object as a JSON string using the provided serialization settings.
    /// </summary>
    /// <param name="settings"> JSON serialization settings </param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMKGColorInfo Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Fixed type identifier, written ahead of the payload by the binary Serialize below when
    /// writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new System.Guid("c31561c5-4848-4a9b-b490-a43f7b77f53f");
    /// <summary>
    /// Does not read the identifier GUID, so the stream must already be past it. Fields are read in
    /// exactly the order Serialize writes them, so a change to one method must be mirrored in the
    /// other.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _useCustomColors = reader.ReadVariantBool(true);
      // The as cast turns an object of any other type into null instead of throwing, so a
      // mismatched stream entry yields a null color rather than an error.
      _defaultItemColor = reader.ReadCIMObject() as CIMColor;
      _defaultTextColor = reader.ReadCIMObject() as CIMColor;
      _customItemColor = reader.ReadCIMObject() as CIMColor;
      _customTextColor = reader.ReadCIMObject() as CIMColor;
    }

    /// <summary>
    /// With writeCLSID true the output starts with this type's GUID; with false it starts directly
    /// with the base fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      // The base call gets false, so the stream carries only one identifier, this type's, ahead of
      // the inherited fields.
      base.Serialize(writer, false);
      writer.WriteVariantBool(_useCustomColors);
      writer.WriteCIMObject(_defaultItemColor);
      writer.WriteCIMObject(_defaultTextColor);
      writer.WriteCIMObject(_customItemColor);
      writer.WriteCIMObject(_customTextColor);
    }
  }
}
