/*
 * Holds the settings of one voxel variable (its name, description, data type, filters, renderer
 * and precision) and converts them to and from XML and JSON. Each property setter stores its value
 * and raises a change notification named by the matching XML element constant. When reading XML,
 * ReadXmlElement is offered elements by name: the base class gets the first claim, and false means
 * the element matched no field. Writing runs the base class first and then these fields in a fixed
 * order. JSON follows the same pattern through Serialize and Deserialize, and the static From
 * methods and the To methods are the entry points.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// describe each variable that maps to the variable selections in a layer file
  /// </summary>
  public class CIMVoxelVariableProfile : CIMObject
  {
    /// <summary>
    /// XML element names. The setters also reuse them as the property-changed names, so renaming
    /// one changes both the XML format and what change listeners receive.
    /// </summary>
    private const string _xml_element_Variable = "Variable";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_DataType = "DataType";
    private const string _xml_element_Filters = "Filters";
    private const string _xml_element_Renderer = "Renderer";
    private const string _xml_element_Precision = "Precision";

    /// <summary>
    /// JSON property names, kept separate from the XML names because they differ in case.
    /// </summary>
    private const string _json_property_variable = "variable";
    private const string _json_property_description = "description";
    private const string _json_property_dataType = "dataType";
    private const string _json_property_filters = "filters";
    private const string _json_property_renderer = "renderer";
    private const string _json_property_precision = "precision";

    private string _variable;
    private string _description;
    private VoxelVariableDataType _dataType;
    private CIMVoxelFilter[] _filters;
    private CIMVoxelRenderer _renderer;
    private VoxelVariablePrecision _precision;

    public string Variable
    {
      get => _variable;
      set
      {
        _variable = value;
        // The notification is raised without comparing against the old value, so assigning the
        // same value still notifies.
        RaisePropertyChanged(_xml_element_Variable);
      }
    }

    public string Description
    {
      get => _description;
      set
      {
        _description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }

    public VoxelVariableDataType DataType
    {
      get => _dataType;
      set
      {
        _dataType = value;
        RaisePropertyChanged(_xml_element_DataType);
      }
    }

    /// <summary>
    /// The array is stored by reference. Changing its elements in place raises no notification;
    /// only assigning a new array does.
    /// </summary>
    public CIMVoxelFilter[] Filters
    {
      get => _filters;
      set
      {
        _filters = value;
        RaisePropertyChanged(_xml_element_Filters);
      }
    }

    public CIMVoxelRenderer Renderer
    {
      get => _renderer;
      set
      {
        _renderer = value;
        RaisePropertyChanged(_xml_element_Renderer);
      }
    }

    public VoxelVariablePrecision Precision
    {
      get => _precision;
      set
      {
        _precision = value;
        RaisePropertyChanged(_xml_element_Precision);
      }
    }

    #region Xml serialization / deserialization

    /// <summary>
    /// Inherited elements are tried first, before any of these names are compared. Fields are
    /// assigned directly rather than through the setters, so reading raises no change
    /// notifications.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Variable)
      {
        _variable = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DataType)
      {
        _dataType = reader.ReadBasicElement<VoxelVariableDataType>();
        return true;
      }
      if (reader.Name == _xml_element_Filters)
      {
        _filters = reader.ReadCIMArrayElement<CIMVoxelFilter>();
        return true;
      }
      if (reader.Name == _xml_element_Renderer)
      {
        _renderer = reader.ReadCIMElement<CIMVoxelRenderer>();
        return true;
      }
      if (reader.Name == _xml_element_Precision)
      {
        _precision = reader.ReadBasicElement<VoxelVariablePrecision>();
        return true;
      }
      // False tells the caller that this element belongs to no field of this class.
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Elements follow the base class's elements in this fixed order, which matches the order of
      // the properties.
      writer.WriteElement(_xml_element_Variable, _variable, false);
      writer.WriteElement(_xml_element_Description, _description, false);
      writer.WriteElement(_xml_element_DataType, _dataType, false);
      writer.WriteArrayElement(_xml_element_Filters, _filters, false);
      writer.WriteElement(_xml_element_Renderer, _renderer, false);
      writer.WriteElement(_xml_element_Precision, _precision, false);
    }

    /// <summary>
    /// The new modifier hides the base factory, so the result is typed as this class rather than
    /// the base type.
    /// </summary>
    public new static CIMVoxelVariableProfile FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMVoxelVariableProfile>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }
    #endregion

    #region Json serialization / deserialization

    /// <summary>
    /// Base members are written first. Variable and description are added with a true flag, unlike
    /// the enum values, which are assigned directly.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_variable, _variable, true);
      jObject.AddValueProperty(_json_property_description, _description, true);
      // The enum is stored by member name through ToString, so the JSON holds a string rather than
      // a number even for the default value.
      jObject[_json_property_dataType] = _dataType.ToString();
      jObject.AddCIMObjectArrayProperty(_json_property_filters, _filters, settings);
      jObject.AddCIMObjectProperty(_json_property_renderer, _renderer, settings);
      jObject[_json_property_precision] = _precision.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Base members are read first, then each field by its JSON name. Fields are passed by ref,
      // which bypasses the setters, so no change notifications are raised.
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_variable, ref _variable);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_description, ref _description);
      JsonUtils.TrySetEnumMember(jObject, _json_property_dataType, ref _dataType);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_filters, ref _filters, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_renderer, ref _renderer, settings);
      JsonUtils.TrySetEnumMember(jObject, _json_property_precision, ref _precision);
    }

    /// <summary>
    /// When settings is omitted, null is passed through to the shared JSON reader.
    /// </summary>
    public new static CIMVoxelVariableProfile FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVoxelVariableProfile>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion
  }
}
