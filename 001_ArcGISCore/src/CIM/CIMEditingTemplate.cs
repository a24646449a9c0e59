/*
 * Defines the shared, abstract part of an editing template: a description, a name, tags, a default
 * tool GUID string, an array of excluded tool GUID strings and an array of tool option objects.
 * Each property stores its value and raises a change notification named after its XML element. The
 * class reads and writes these fields in XML, JSON and binary form, always after the base class
 * has handled its own part. It defines no CLSID, FromJson, ToJson or Clone.
 */
using System;
using System.Xml;
using System.Linq;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Editing template definition
  /// </summary>
  public  abstract class CIMEditingTemplate : CIMObject
  {
    #region Constructors
    /// <summary>
    /// Protected, so an instance can only be created through a subclass.
    /// </summary>
    protected CIMEditingTemplate()
  	{
      // AbstractCoClass
    }
    #endregion
    #region ReadOnly

    #endregion
    #region XML Element Names

    /// <summary>
    /// Each XML element name is also the name raised by the matching property setter. Changing one
    /// therefore affects both serialization and change notification.
    /// </summary>
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Tags = "Tags";
    private const string _xml_element_DefaultToolGUID = "DefaultToolGUID";
    private const string _xml_element_ExcludedToolGUIDs = "ExcludedToolGUIDs";
    private const string _xml_element_ToolOptions = "ToolOptions";
    #endregion
    #region JSON Property Names

    private const string _json_property_description = "description";
    private const string _json_property_name = "name";
    private const string _json_property_tags = "tags";
    private const string _json_property_defaultToolGUID = "defaultToolGUID";
    private const string _json_property_excludedToolGUIDs = "excludedToolGUIDs";
    private const string _json_property_toolOptions = "toolOptions";
    #endregion
    #region Members

    private string _description;
    private string _name;
    private string _tags;
    /// <summary>
    /// The GUID is kept as a plain string, so nothing here checks that it parses as a GUID or names
    /// an existing tool.
    /// </summary>
    private string _defaultToolGUID;
    /// <summary>
    /// Excluded tools are also plain strings and use the simple-array helpers in every format,
    /// unlike ToolOptions below, which uses the CIM-object array helpers.
    /// </summary>
    private string[] _excludedToolGUIDs;
    private CIMEditingTemplateToolOptions[] _toolOptions;
    #endregion

    #region Properties

    /// <summary>
    /// The Description of the Editing Template
    /// </summary>
    public string Description
  	{
  	  get 
       {
          return _description;
       } 
  	  set 
       {
          _description = value;
  		    RaisePropertyChanged(_xml_element_Description);
       }
  	}
    /// <summary>
    /// The Name of the Editing Template
    /// </summary>
    public string Name
  	{
  	  get 
       {
          return _name;
       } 
  	  set 
       {
          _name = value;
  		    RaisePropertyChanged(_xml_element_Name);
       }
  	}
    /// <summary>
    /// The Tags of the Editing Template
    /// </summary>
    public string Tags
  	{
  	  get 
       {
          return _tags;
       } 
  	  set 
       {
          _tags = value;
  		    RaisePropertyChanged(_xml_element_Tags);
       }
  	}
    /// <summary>
    /// The ToolGUID of the Editing tool to launch when the Editing Template is selected
    /// </summary>
    public string DefaultToolGUID
  	{
  	  get 
       {
          return _defaultToolGUID;
       } 
  	  set 
       {
          _defaultToolGUID = value;
  		    RaisePropertyChanged(_xml_element_DefaultToolGUID);
       }
  	}
    /// <summary>
    /// The list of ToolGUID that should not be available on the Editing Template
    /// </summary>
    public string[] ExcludedToolGUIDs
  	{
  	  get 
       {
          return _excludedToolGUIDs;
       } 
  	  set 
       {
          // The array is kept by reference. Editing its items in place raises no notification;
          // only assigning a new array does.
          _excludedToolGUIDs = value;
  		    RaisePropertyChanged(_xml_element_ExcludedToolGUIDs);
       }
  	}
    /// <summary>
    /// The list of tools options set for a tool
    /// </summary>
    public CIMEditingTemplateToolOptions[] ToolOptions
  	{
  	  get 
       {
          return _toolOptions;
       } 
  	  set 
       {
          _toolOptions = value;
  		    RaisePropertyChanged(_xml_element_ToolOptions);
       }
  	}
    
    #endregion
    #region Protected/Internal Methods


    #region Xml
    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element. Only when it declines are this
      // class's six names checked, in order.
      if (base.ReadXmlElement(reader))
      {
          return true;
      }
      
  		if (reader.Name == _xml_element_Description)
  		{
  			_description = XmlReaderExtensions.ReadBasicElement<string>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_Name)
  		{
  			_name = XmlReaderExtensions.ReadBasicElement<string>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_Tags)
  		{
  			_tags = XmlReaderExtensions.ReadBasicElement<string>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_DefaultToolGUID)
  		{
  			_defaultToolGUID = XmlReaderExtensions.ReadBasicElement<string>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_ExcludedToolGUIDs)
  		{
  			_excludedToolGUIDs = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_ToolOptions)
  		{
  			_toolOptions = XmlReaderExtensions.ReadCIMArrayElement<CIMEditingTemplateToolOptions>(reader);
  			return true;
  		}
      // False means the element matched none of this class's fields, so the caller decides how to
      // handle it.
      return false;
    }
    
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Description, _description);
      
  		XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name);
  		
  		XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Tags, _tags);
  		
  		XmlWriterExtensions.WriteElement<string>(writer, _xml_element_DefaultToolGUID, _defaultToolGUID);
  		
  		// The same WriteArrayElement helper writes both the string array and the object array,
  		// with the item type given as the generic argument. The reader, in contrast, uses separate
  		// simple and CIM array readers.
  		XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_ExcludedToolGUIDs, _excludedToolGUIDs);
      
  		XmlWriterExtensions.WriteArrayElement<CIMEditingTemplateToolOptions>(writer, _xml_element_ToolOptions, _toolOptions);
      
    }
    #endregion
    #region JSON
    /// <summary>
    /// Serializes the object to JSON
    /// </summary>
    /// <param name="jObject">The JObject to serialize the object to</param>
    /// <param name="settings">The serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
  		SharedJObjectExtensions.AddValueProperty(jObject, _json_property_description, _description, true);
  		
  		SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
  		
  		SharedJObjectExtensions.AddValueProperty(jObject, _json_property_tags, _tags, true);
  		
  		SharedJObjectExtensions.AddValueProperty(jObject, _json_property_defaultToolGUID, _defaultToolGUID, true);
  		
  		// Only the tool-options helper receives the settings. The string array is written without
  		// them.
  		SharedJObjectExtensions.AddSimpleArrayProperty<string>(jObject, _json_property_excludedToolGUIDs, _excludedToolGUIDs);
  		SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_toolOptions, _toolOptions, settings);
  		
    }
    
    /// <summary>
    /// Deserializes the object from the JSON
    /// </summary>
    /// <param name="jObject">The JObject to deserialize the object from</param>
    /// <param name="settings">The deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      
  		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_description, ref _description);
  		
  		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
  		
  		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_tags, ref _tags);
  		
  		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_defaultToolGUID, ref _defaultToolGUID);
  		
  		// Each array is read back with the helper that matches the writer used in Serialize:
  		// simple array for the strings, CIM-object array with settings for the tool options.
  		JsonUtils.TrySetSimpleArrayMember<string>(jObject, _json_property_excludedToolGUIDs, ref _excludedToolGUIDs);
  		JsonUtils.TrySetCIMObjectArrayMember<CIMEditingTemplateToolOptions>(jObject, _json_property_toolOptions, ref _toolOptions, settings);
  		
    }
    #endregion
    
    #region Internal Methods

    #region Binary

    /// <summary>
    /// Unlike the concrete ENC classes, this layout lists no _clsid, because this class has none.
    /// The fields follow strictly in the order Serialize writes them.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      // Compacted Layout: 
      // -----------------
      // System.String _description
      // System.String _name
      // System.String _tags
      // System.String _defaultToolGUID
      // System.String[] _excludedToolGUIDs
      // CIMEditingTemplateToolOptions[] _toolOptions

      base.Deserialize(reader);
      
  		_description = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
  		_name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
  		_tags = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
  		_defaultToolGUID = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
  		// The string array is read with ReadStringArray and written with WriteSimpleArray, so the
  		// two calls must change together.
  		_excludedToolGUIDs = reader.ReadStringArray();
  		BinaryUtil.ReadCIMObjectArray<CIMEditingTemplateToolOptions>(ref _toolOptions, reader);
  		
    }

    /// <summary>
    /// The writeCLSID argument is ignored. No GUID is written here whatever its value, and the base
    /// is called with false, so this method writes no type GUID.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Compacted Layout: 
      // -----------------
      // System.String _description
      // System.String _name
      // System.String _tags
      // System.String _defaultToolGUID
      // System.String[] _excludedToolGUIDs
      // CIMEditingTemplateToolOptions[] _toolOptions

      base.Serialize(writer, false);
      
  		BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
  		BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
  		BinaryUtil.WriteString(_tags, writer, BinaryUtil.StringSizeType.CharacterCount);
  		BinaryUtil.WriteString(_defaultToolGUID, writer, BinaryUtil.StringSizeType.CharacterCount);
  		BinaryUtil.WriteSimpleArray(_excludedToolGUIDs, writer);
  		// This is the last field. A subclass that extends this method must write its own fields
  		// after this call, in the same order its Deserialize reads them after base.Deserialize.
  		BinaryUtil.WriteCIMObjectArray<CIMEditingTemplateToolOptions>(_toolOptions, writer);
  		
    }
    #endregion


    #endregion
    #endregion
  }
}
