using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Represents a network diagram.
  /// </summary>
  [System.Obsolete("CIMNetworkDiagram is deprecated at 2.0. ")]
  public class CIMNetworkDiagram : CIMObject
  {
    #region ReadXmlElement

    /// <summary>
    /// A network diagram described by its name, ID, state flags, template string, and the URIs of
    /// its network and layer. Each XML element name is also the name raised when its property
    /// changes.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_ID = "ID";
    private const string _xml_element_IsTransient = "IsTransient";
    private const string _xml_element_IsConsistent = "IsConsistent";
    private const string _xml_element_TemplateString = "TemplateString";
    private const string _xml_element_Network = "Network";
    private const string _xml_element_LayerURI = "LayerURI";

    private string _name;
    private string _iD;
    /// <summary>
    /// Both flags start out true. A document that omits either one loads with true, not with the
    /// bool default of false.
    /// </summary>
    private bool _isTransient = true;
    private bool _isConsistent = true;
    private string _templateString;
    private string _network;
    private string _layerURI;

    /// <summary>A name for the diagram.</summary>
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

    /// <summary>Diagram dataset ID.</summary>
    public string ID
    {
      get
      {
        return _iD;
      }
      set
      {
        _iD = value;
        RaisePropertyChanged(_xml_element_ID);
      }
    }

    /// <summary>Determines whether this diagram is transient.</summary>
    public bool IsTransient
    {
      get
      {
        return _isTransient;
      }
      set
      {
        _isTransient = value;
        RaisePropertyChanged(_xml_element_IsTransient);
      }
    }

    /// <summary>Specifies whether the diagram is in sync with its network.</summary>
    public bool IsConsistent
    {
      get
      {
        return _isConsistent;
      }
      set
      {
        _isConsistent = value;
        RaisePropertyChanged(_xml_element_IsConsistent);
      }
    }

    /// <summary>Template string for creating a diagram from a network.</summary>
    public string TemplateString
    {
      get
      {
        return _templateString;
      }
      set
      {
        _templateString = value;
        RaisePropertyChanged(_xml_element_TemplateString);
      }
    }

    /// <summary>URI of the source network.</summary>
    public string Network
    {
      get
      {
        return _network;
      }
      set
      {
        _network = value;
        RaisePropertyChanged(_xml_element_Network);
      }
    }

    /// <summary>URI of the source network layer.</summary>
    public string LayerURI
    {
      get
      {
        return _layerURI;
      }
      set
      {
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }

    /// <summary>Inheriting classes should override ReadXmlElements and return true if the Xml element name is handled
    /// and false if it isn't</summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Fields are assigned directly while loading, so no PropertyChanged event fires for values
      // read from XML.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ID)
      {
        _iD = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_IsTransient)
      {
        _isTransient = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_IsConsistent)
      {
        _isConsistent = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_TemplateString)
      {
        _templateString = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Network)
      {
        _network = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    #endregion

    #region WriteXmlElements

    /// <summary>Inheriting classes should override WriteXmlElements and call reader.WriteElement
    /// for the non default elements in the inheriting class</summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_ID, _iD);
      // Both flags are always written, so output from this class carries explicit values and does
      // not depend on the defaults of true.
      writer.WriteElement(_xml_element_IsTransient, _isTransient);
      writer.WriteElement(_xml_element_IsConsistent, _isConsistent);
      writer.WriteElement(_xml_element_TemplateString, _templateString);
      writer.WriteElement(_xml_element_Network, _network);
      writer.WriteElement(_xml_element_LayerURI, _layerURI);
    }

    #endregion

    /// <summary>
    /// a convenience method to create a CIMNetworkDiagram object from an XmlReader object.
    /// </summary>
    public static CIMNetworkDiagram FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMNetworkDiagram>(xml);
    }

    /// <summary>
    /// convert a CIMNetworkDiagram object to an a valid XML string.
    /// </summary>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMNetworkDiagram>(this);
    }
    #region JSON

    private const string _json_property_name = "name";
    /// <summary>
    /// The JSON key is "iD", the camel-cased form of the field name, not "id". Readers and writers
    /// of saved JSON must use this exact spelling.
    /// </summary>
    private const string _json_property_iD = "iD";
    private const string _json_property_isTransient = "isTransient";
    private const string _json_property_isConsistent = "isConsistent";
    private const string _json_property_templateString = "templateString";
    private const string _json_property_network = "network";
    private const string _json_property_layerURI = "layerURI";


    /// <summary>Serialize this to a JSON object.</summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
      // Every value goes through AddValueProperty with true as the last argument, the same call
      // pattern the other classes here use.
      jObject.AddValueProperty(_json_property_iD, _iD, true);
      jObject.AddValueProperty(_json_property_isTransient, _isTransient, true);
      jObject.AddValueProperty(_json_property_isConsistent, _isConsistent, true);
      jObject.AddValueProperty(_json_property_templateString, _templateString, true);
      jObject.AddValueProperty(_json_property_network, _network, true);
      jObject.AddValueProperty(_json_property_layerURI, _layerURI, true);
    }

    /// <summary>Set this instance's properties to the properties in JSON object.</summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Each TrySetSimpleMember leaves its field unchanged when the key is missing. An absent
      // isTransient or isConsistent therefore stays true on a new instance.
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
      jObject.TrySetSimpleMember(_json_property_isTransient, ref _isTransient);
      jObject.TrySetSimpleMember(_json_property_isConsistent, ref _isConsistent);
      jObject.TrySetSimpleMember(_json_property_templateString, ref _templateString);
      jObject.TrySetSimpleMember(_json_property_network, ref _network);
      jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
    }

    /// <summary>
    /// a convenience method to create a CIMNetworkDiagram object from an a valid JSON string.
    /// </summary>
    public static CIMNetworkDiagram FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMNetworkDiagram>(json, settings);
    }

    /// <summary>
    /// convert a CIMNetworkDiagram object to an a valid JSON string.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion
  }
}
