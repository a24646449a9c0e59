/*
 * Holds the settings of a layer built from ENC data: a data connection, display settings, arrays
 * of sub-layers and sub-tables, a selection-set URI and a selectable flag that starts out true.
 * Each setting lives in a private field behind a property whose setter stores the value and then
 * raises a change notification named after the field's XML element. The same fields are read and
 * written in three formats (XML, JSON and a compact binary layout), and every read and write
 * method hands the reader, writer or JObject to the base layer class before handling its own
 * fields. Clone and the JSON string helpers are built on the JSON pair.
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
  public  class CIMENCLayer : CIMBaseLayer
  {
    #region Constructors
    public CIMENCLayer()
      : base()
  	{
      // Sub-Types Constructor
  		
  			
  	}
    #endregion
    #region ReadOnly

    
    /// <summary>
    /// Expression-bodied, so each read builds a new Guid from the same fixed parts. The new
    /// modifier hides the base class's CLSID, and binary Serialize writes this value ahead of the
    /// fields when writeCLSID is true.
    /// </summary>
    internal static new Guid CLSID => new Guid(975050464U, 60654, 18560, 170, 254, 254, 185, 59, 189, 84, 9);
    #endregion
    #region XML Element Names

    /// <summary>
    /// These XML element names also serve as the names passed to RaisePropertyChanged, so renaming
    /// one changes both the serialized tag and the change notification.
    /// </summary>
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_DisplaySettings = "DisplaySettings";
    private const string _xml_element_SubLayers = "SubLayers";
    private const string _xml_element_SubTables = "SubTables";
    private const string _xml_element_SelectionSetURI = "SelectionSetURI";
    private const string _xml_element_Selectable = "Selectable";
    #endregion
    #region JSON Property Names

    /// <summary>
    /// The JSON keys are kept separately from the XML names. Either set can change on its own, but
    /// each must stay stable for data already written in that format.
    /// </summary>
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_displaySettings = "displaySettings";
    private const string _json_property_subLayers = "subLayers";
    private const string _json_property_subTables = "subTables";
    private const string _json_property_selectionSetURI = "selectionSetURI";
    private const string _json_property_selectable = "selectable";
    #endregion
    #region Members

    private CIMENCDataConnection _dataConnection;
    private CIMENCDisplaySettings _displaySettings;
    private CIMENCSubLayer[] _subLayers;
    private CIMENCSubTable[] _subTables;
    private string _selectionSetURI;
    /// <summary>
    /// Defaults to true, so a new layer, or one read from XML that has no Selectable element, is
    /// selectable.
    /// </summary>
    private bool _selectable = true;
    #endregion

    #region Properties

    
    public CIMENCDataConnection DataConnection
  	{
  	  get 
       {
          return _dataConnection;
       } 
  	  set 
       {
          // Stores the reference as given, with no null check and no comparison with the old
          // value. Every assignment raises a notification, even one that assigns the same object
          // again.
          _dataConnection = value;
  		    RaisePropertyChanged(_xml_element_DataConnection);
       }
  	}
    
    /// <summary>
    /// Typed as the abstract CIMENCDisplaySettings, so any non-null value here is an instance of
    /// some concrete subclass.
    /// </summary>
    public CIMENCDisplaySettings DisplaySettings
  	{
  	  get 
       {
          return _displaySettings;
       } 
  	  set 
       {
          _displaySettings = value;
  		    RaisePropertyChanged(_xml_element_DisplaySettings);
       }
  	}
    
    public CIMENCSubLayer[] SubLayers
  	{
  	  get 
       {
          return _subLayers;
       } 
  	  set 
       {
          // The array is kept by reference. Changing its elements afterwards raises no
          // notification; only assigning a new array does.
          _subLayers = value;
  		    RaisePropertyChanged(_xml_element_SubLayers);
       }
  	}
    
    public CIMENCSubTable[] SubTables
  	{
  	  get 
       {
          return _subTables;
       } 
  	  set 
       {
          _subTables = value;
  		    RaisePropertyChanged(_xml_element_SubTables);
       }
  	}
    
    public string SelectionSetURI
  	{
  	  get 
       {
          return _selectionSetURI;
       } 
  	  set 
       {
          _selectionSetURI = value;
  		    RaisePropertyChanged(_xml_element_SelectionSetURI);
       }
  	}
    
    public bool Selectable
  	{
  	  get 
       {
          return _selectable;
       } 
  	  set 
       {
          _selectable = value;
  		    RaisePropertyChanged(_xml_element_Selectable);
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
      // Base-class elements are tried first. A true result means the base consumed the element,
      // and none of the checks below run.
      if (base.ReadXmlElement(reader))
      {
          return true;
      }
      
  		// String == is an ordinal, case-sensitive comparison, so an element spelled
  		// "dataConnection" is not matched here.
  		if (reader.Name == _xml_element_DataConnection)
  		{
  			_dataConnection = XmlReaderExtensions.ReadCIMElement<CIMENCDataConnection>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_DisplaySettings)
  		{
  			_displaySettings = XmlReaderExtensions.ReadCIMElement<CIMENCDisplaySettings>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_SubLayers)
  		{
  			_subLayers = XmlReaderExtensions.ReadCIMArrayElement<CIMENCSubLayer>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_SubTables)
  		{
  			_subTables = XmlReaderExtensions.ReadCIMArrayElement<CIMENCSubTable>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_SelectionSetURI)
  		{
  			_selectionSetURI = XmlReaderExtensions.ReadBasicElement<string>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_Selectable)
  		{
  			_selectable = XmlReaderExtensions.ReadBasicElement<bool>(reader);
  			return true;
  		}
      // False tells the caller that the element belongs to none of this class's fields, and leaves
      // the caller to decide what to do with it.
      return false;
    }
    
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base fields are written first, then this class's fields in a fixed order. The reader above
      // matches these fields by name, so their order in the XML is not what links the two sides.
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<CIMENCDataConnection>(writer, _xml_element_DataConnection, _dataConnection);
      
  		XmlWriterExtensions.WriteElement<CIMENCDisplaySettings>(writer, _xml_element_DisplaySettings, _displaySettings);
  		XmlWriterExtensions.WriteArrayElement<CIMENCSubLayer>(writer, _xml_element_SubLayers, _subLayers);
      
  		XmlWriterExtensions.WriteArrayElement<CIMENCSubTable>(writer, _xml_element_SubTables, _subTables);
      
  		XmlWriterExtensions.WriteElement<string>(writer, _xml_element_SelectionSetURI, _selectionSetURI);
  		
  		XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Selectable, _selectable);
  		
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
      // Base properties go into the same JObject first, and each field below adds its own
      // camel-case key next to them.
      base.Serialize(jObject, settings);
      
  		SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_dataConnection, _dataConnection, settings);
  		SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_displaySettings, _displaySettings, settings);
  		SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_subLayers, _subLayers, settings);
  		SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_subTables, _subTables, settings);
  		
  		SharedJObjectExtensions.AddValueProperty(jObject, _json_property_selectionSetURI, _selectionSetURI, true);
  		
  		SharedJObjectExtensions.AddValueProperty(jObject, _json_property_selectable, _selectable, true, settings);
  		
    }
    
    /// <summary>
    /// Deserializes the object from the JSON
    /// </summary>
    /// <param name="jObject">The JObject to deserialize the object from</param>
    /// <param name="settings">The deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      
  		JsonUtils.TrySetCIMObjectMember<CIMENCDataConnection>(jObject, _json_property_dataConnection, ref _dataConnection, settings);
  		JsonUtils.TrySetCIMObjectMember<CIMENCDisplaySettings>(jObject, _json_property_displaySettings, ref _displaySettings, settings);
  		JsonUtils.TrySetCIMObjectArrayMember<CIMENCSubLayer>(jObject, _json_property_subLayers, ref _subLayers, settings);
  		JsonUtils.TrySetCIMObjectArrayMember<CIMENCSubTable>(jObject, _json_property_subTables, ref _subTables, settings);
  		
  		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_selectionSetURI, ref _selectionSetURI);
  		
  		JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_selectable, ref _selectable);
  		
    }
    
    /// <summary>
    /// Initialize an instance of this class from a JSON string.
    /// </summary>
    /// <param name="json">A string containing the JSON representation of this type.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>An instance of this object created from JSON.</returns>
    public static CIMENCLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
       return json.FromJson<CIMENCLayer>(settings);
    }
      
    
    /// <summary>
    /// Serialize a CIMObject to a JSON string.
    /// </summary>
    /// <param name="settings">The serialization settings.</param>
    /// <returns>A JSON string containing the serialized object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
    	return JsonUtils.ToJson(this, settings);
    }
    
    /// <summary>
    /// Creates a deep copy of the current CIMENCLayer instance via JSON serialization and deserialization.
    /// </summary>
    /// <remarks>The returned object is completely independent of the original instance. No properties are shared between them.</remarks>
    /// <returns>A new CIMENCLayer object that is a deep copy of the current instance.</returns>
    public CIMENCLayer Clone()
    {
      // Clone round-trips through the JSON Serialize and Deserialize above. A field added later
      // must be handled in both of those methods, or the copy silently lacks it.
      return ProJsonUtils.Clone<CIMENCLayer>(this);
    }

    #endregion
    
    #endregion
    #region Internal Methods

    #region Binary

    /// <summary>
    /// Fields are read strictly in the order Serialize writes them. The values carry no names, so
    /// any change to the order in one method must be mirrored in the other, or every later field is
    /// read from the wrong bytes.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      // Compacted Layout: 
      // -----------------
      // System.Guid _clsid
      // CIMENCDataConnection _dataConnection
      // CIMENCDisplaySettings _displaySettings
      // CIMENCSubLayer[] _subLayers
      // CIMENCSubTable[] _subTables
      // System.String _selectionSetURI
      // System.Boolean _selectable

      base.Deserialize(reader);
      
  		// The as cast yields null instead of throwing when the object read is of another type, so
  		// a mismatched stream leaves DataConnection null.
  		_dataConnection = reader.ReadCIMObject() as CIMENCDataConnection;
  		_displaySettings = reader.ReadCIMObject() as CIMENCDisplaySettings;
  		// Both arrays are filled through ref, so the helper assigns the fields directly.
  		BinaryUtil.ReadCIMObjectArray<CIMENCSubLayer>(ref _subLayers, reader);
  		BinaryUtil.ReadCIMObjectArray<CIMENCSubTable>(ref _subTables, reader);
  		_selectionSetURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
  		_selectable = reader.ReadVariantBool(true);
    }

    /// <summary>
    /// writeCLSID lets a caller that has already written the type GUID skip it. The base is always
    /// called with false, so it is never asked to write its own.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Compacted Layout: 
      // -----------------
      // System.Guid _clsid
      // CIMENCDataConnection _dataConnection
      // CIMENCDisplaySettings _displaySettings
      // CIMENCSubLayer[] _subLayers
      // CIMENCSubTable[] _subTables
      // System.String _selectionSetURI
      // System.Boolean _selectable

      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      
  		// The two single-object fields go through WriteCIMObject, which the read side pairs with
  		// ReadCIMObject and a cast.
  		BinaryUtil.WriteCIMObject(_dataConnection, writer);
  		BinaryUtil.WriteCIMObject(_displaySettings, writer);
  		BinaryUtil.WriteCIMObjectArray<CIMENCSubLayer>(_subLayers, writer);
  		BinaryUtil.WriteCIMObjectArray<CIMENCSubTable>(_subTables, writer);
  		BinaryUtil.WriteString(_selectionSetURI, writer, BinaryUtil.StringSizeType.CharacterCount);
  		// This is the last field, written as a variant bool to pair with ReadVariantBool on the
  		// read side.
  		BinaryUtil.WriteVariantBool(_selectable, writer);
    }
    #endregion


    #endregion
  }
}
