using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <remarks>The CIMSchematicLayer defines a sublayer within a schematic diagram. It becomes its own layer type
  /// and no longer derives from CIMMapLayer. The visibility of this layer will
  /// be the layer's visibility in the content pane.</remarks>
  public class CIMSchematicLayer : CIMBaseLayer
  {
    #region Private members
    /// <summary>
    /// Layer names for the diagram; null until set or read.
    /// </summary>
    private string[] _layers;
    private CIMDataConnection _schematicDiagram;
    private CIMSymbolLayerDrawing _symbolLayerDrawing;
    /// <summary>
    /// Defaults to 1; JSON omits the value when it equals 1.0, so this initializer and that default
    /// must change together.
    /// </summary>
    private double _referenceScale = 1;
    /// <summary>
    /// False by default and omitted from JSON when false.
    /// </summary>
    private bool _isTemplate;
    #endregion

    #region Public properties
    /// <summary>
	/// CIMSchematicLayer property to access Layers.
	/// </summary>
	public string[] Layers
	{
	  get { return _layers; }
	  set { _layers = value; RaisePropertyChanged("Layers"); }
	}

    /// <summary>
    /// CIMSchematicLayer property to access SchematicDiagram.
    /// </summary>
    public CIMDataConnection SchematicDiagram
    {
      get { return _schematicDiagram; }
      set { _schematicDiagram = value; RaisePropertyChanged("SchematicDiagram"); }
    }

    /// <summary>
    /// CIMSchematicLayer property to access SymbolLayerDrawing.  For multi-layer symbol drawings, a symbol layer is only drawn if its
	/// Layer element matches one of the strings in the enabledLayers array. If this parameter is not specified, then all layers are drawn.
	/// For single symbol drawings, this parameter is ignored.
    /// </summary>
    public CIMSymbolLayerDrawing SymbolLayerDrawing
    {
      get { return _symbolLayerDrawing; }
      set { _symbolLayerDrawing = value; RaisePropertyChanged("SymbolLayerDrawing"); }
    }

    /// <summary>
    /// CIMSchematicLayer property to access ReferenceScale.
    /// </summary>
    public double ReferenceScale
    {
      get { return _referenceScale; }
      set { _referenceScale = value; RaisePropertyChanged("ReferenceScale"); }
    }

    /// <summary>
    /// CIMSchematicLayer property to access IsTemplate.
    /// </summary>
    public bool IsTemplate
    {
      get { return _isTemplate; }
      set { _isTemplate = value; RaisePropertyChanged("IsTemplate"); }
    }
    #endregion

    #region Xml (De)-Serialization
    // names of the xml elements and attributes used in the xml serialization
    private  const string _xml_element_Layers = "Layers";
	private const string _xml_element_SchematicDiagram = "SchematicDiagram";
	private const string _xml_element_SymbolLayerDrawing = "SymbolLayerDrawing";
	private const string _xml_element_ReferenceScale = "ReferenceScale";
	private const string _xml_element_IsTemplate = "IsTemplate";

	/// <summary>
	/// Attempt to read the current element node as a sub-element of this CIM class
	/// </summary>
    /// <param name="reader">The Xmlreader to read from - reader position must be at an element node</param>
    /// <returns>true if the element node was read as a sub-element of this class, false otherwise.</returns>
	protected override bool ReadXmlElement(XmlReader reader)
	{
        //try to read as an element in the parent class
        if (base.ReadXmlElement(reader))
            return true;


        // Base-class elements are tried first, so a name the base class claims is never read into
        // these fields.
        if (reader.Name == _xml_element_Layers)
        {
          _layers = reader.ReadCIMSimpleArrayElement<string>();
          return true;
        }

        if (reader.Name == _xml_element_SchematicDiagram)
        {
          _schematicDiagram = reader.ReadCIMElement<CIMDataConnection>();
          return true;
        }

        if (reader.Name == _xml_element_SymbolLayerDrawing)
        {
          _symbolLayerDrawing = reader.ReadCIMElement<CIMSymbolLayerDrawing>();
          return true;
        }

        if (reader.Name == _xml_element_ReferenceScale)
        {
          // Read as a double with no range check; zero or negative values are stored as given.
          _referenceScale = reader.ReadBasicElement<double>();
          return true;
        }

        if (reader.Name == _xml_element_IsTemplate)
        {
          _isTemplate = reader.ReadBasicElement<bool>();
          return true;
        }


		//Catch all - not an element known to this schema
        return false;
	}

	/// <summary>
	/// write the CIM class contents to an XmlWriter
	/// </summary>
    /// <param name="writer">The XmlWriter to write to</param>
    protected override void WriteXmlElements(XmlWriter writer)
	{
        //Call the parent class to write its contents
        base.WriteXmlElements(writer);


        // All five fields are written to XML even at their defaults.
        writer.WriteArrayElement<string>(_xml_element_Layers, this._layers, false);
        writer.WriteElement<CIMDataConnection>(_xml_element_SchematicDiagram, this._schematicDiagram, false);
        writer.WriteElement<CIMSymbolLayerDrawing>(_xml_element_SymbolLayerDrawing, this._symbolLayerDrawing, false);
        writer.WriteElement<double>(_xml_element_ReferenceScale, this._referenceScale, false);
        writer.WriteElement<bool>(_xml_element_IsTemplate, this._isTemplate, false);
	}

	/// <summary>
	/// reads a CIMSchematicLayer from an xml string representation
	/// </summary>
    /// <param name="xml">The xml string representation of the object</param>
    /// <returns>A CIMSchematicLayer instance, null if the xml string representation does not deserialize to a CIMSchematicLayer</returns>
    public static CIMSchematicLayer FromXml(string xml)
	{
	  return XmlReaderExtensions.FromXml<CIMSchematicLayer>(xml);
	}

	/// <summary>
	/// Gets the xml string representation of this CIM object
	/// </summary>
    /// <returns>xml representation of the CIMSchematicLayer</returns>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }
    #endregion 


    #region Json (De)-Serialization
    // names of the xml elements and attributes used in the Json serialization
    private const string _json_property_layers = "layers";
	private const string _json_property_schematicDiagram = "schematicDiagram";
	private const string _json_property_symbolLayerDrawing = "symbolLayerDrawing";
	private const string _json_property_referenceScale = "referenceScale";
	private const string _json_property_isTemplate = "isTemplate";

	/// <summary>
	/// Serialize the CIM class contents to a JObject
	/// </summary>
	/// <param name="jObject">The JObject to add serialized properties to.</param>
    /// <param name="settings">Serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);

		jObject.AddSimpleArrayProperty(_json_property_layers, this._layers);
		jObject.AddCIMObjectProperty(_json_property_schematicDiagram, this._schematicDiagram, settings);
		jObject.AddCIMObjectProperty(_json_property_symbolLayerDrawing, this._symbolLayerDrawing, settings);
		// Omitted when exactly 1.0; any other value, including 0, is written.
		jObject.AddValueProperty(_json_property_referenceScale, this._referenceScale, 1.0);
		// Written only when true.
		jObject.AddValueProperty(_json_property_isTemplate, this._isTemplate, false);
	}

	/// <summary>
	/// Deserialize the current CIM class contents from a JObject
	/// </summary>
	/// <param name="jObject">JObject the build the values from</param>
    /// <param name="settings">Deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
        base.Deserialize(jObject, settings);

		jObject.TrySetSimpleArrayMember<string>(_json_property_layers, ref this._layers);
        jObject.TrySetCIMObjectMember<CIMDataConnection>(_json_property_schematicDiagram, ref this._schematicDiagram, settings);
        jObject.TrySetCIMObjectMember<CIMSymbolLayerDrawing>(_json_property_symbolLayerDrawing, ref this._symbolLayerDrawing, settings);
		// An absent property keeps the initializer's 1, which mirrors the omission in Serialize.
		jObject.TrySetSimpleMember<double>(_json_property_referenceScale, ref this._referenceScale);
		jObject.TrySetSimpleMember<bool>(_json_property_isTemplate, ref this._isTemplate);
    }

	/// <summary>
	/// Converts a Json string representation to a CIMSchematicLayer
	/// </summary>
	/// <param name="json">Json representation of the CIMSchematicLayer class</param>
    /// <param name="settings">Deserialization settings</param>
    /// <returns>CIMSchematicLayer class instance from the Json string</returns>
    public static CIMSchematicLayer FromJson(string json, JsonDeserializationSettings settings = null)
	{
	  return JsonUtils.FromJson<CIMSchematicLayer>(json, settings);
	}

	/// <summary>
	/// Converts this class instance to a Json string representation
	/// </summary>
    /// <param name="settings">Json serialization settings</param>
    /// <returns>Json string representation of the class instance</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
	{
	  return JsonUtils.ToJson(this, settings);
	}
    #endregion 

  }
}
