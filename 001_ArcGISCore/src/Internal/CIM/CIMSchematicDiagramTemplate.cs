/*
 * Holds the settings of a schematic diagram template in private fields behind change-notifying
 * properties, and converts them to and from both XML and JSON. Each field has an XML element name
 * and a JSON property name declared as a pair of constants, and the XML name also serves as the
 * property-change name. XML reading dispatches on the current element name in ReadXmlElement,
 * while WriteXmlElements emits every field after the base class's elements. JSON goes through
 * Serialize and Deserialize, and each lets the base class handle its part first. All four paths
 * read or write the fields directly, so they raise no change notifications.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.Linq;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Marked obsolete, so code that references the type gets a compiler warning with this message,
  /// but nothing changes at run time.
  /// </summary>
  [Obsolete("CIMSchematicDiagramTemplate is deprecated at 2.0. ")]
  public class CIMSchematicDiagramTemplate : ArcGIS.Core.CIM.CIMObject
  {
    #region Constants

    /// <summary>
    /// These names are used to match elements when reading, to name elements when writing, and as
    /// the name passed to RaisePropertyChanged. Each value equals its property's C# name, so
    /// renaming a property without changing its constant would make change notifications report the
    /// old name.
    /// </summary>
    private const string _xml_element_AlwaysLoadDiagram = "AlwaysLoadDiagram";
    private const string _xml_element_AssociatedSchematicFeatureClasses = "AssociatedSchematicFeatureClasses";
    private const string _xml_element_DefaultSchematicAlgorithm = "DefaultSchematicAlgorithm";
    private const string _xml_element_DefaultSchematicNodeClassName = "DefaultSchematicNodeClassName";
    private const string _xml_element_ExternalQueryEvaluationMode = "ExternalQueryEvaluationMode";
    private const string _xml_element_DiagramTemplateID = "DiagramTemplateID";
    private const string _xml_element_IdentifierFieldNames = "IdentifierFieldNames";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_PredefinedAttributeNames = "PredefinedAttributeNames";
    private const string _xml_element_QueryString = "QueryString";
    private const string _xml_element_SchematicAlgorithms = "SchematicAlgorithms";
    private const string _xml_element_SchematicAttributes = "SchematicAttributes";
    private const string _xml_element_SchematicBuilder = "SchematicBuilder";
    private const string _xml_element_SchematicDataSourceID = "SchematicDataSourceID";
    private const string _xml_element_SchematicLayerTemplate = "SchematicLayerTemplate";
    private const string _xml_element_SchematicQueryParameters = "SchematicQueryParameters";
    private const string _xml_element_SchematicRules = "SchematicRules";
    private const string _xml_element_SchematicTraces = "SchematicTraces";
    private const string _xml_element_TableName = "TableName";

    /// <summary>
    /// The JSON names are the XML names with a lowercase first letter. Only Serialize and
    /// Deserialize use them, so changing one alters the JSON format without touching the XML format
    /// or the change-notification names.
    /// </summary>
    private const string _json_property_alwaysLoadDiagram = "alwaysLoadDiagram";
    private const string _json_property_associatedSchematicFeatureClasses = "associatedSchematicFeatureClasses";
    private const string _json_property_defaultSchematicAlgorithm = "defaultSchematicAlgorithm";
    private const string _json_property_defaultSchematicNodeClassName = "defaultSchematicNodeClassName";
    private const string _json_property_externalQueryEvaluationMode = "externalQueryEvaluationMode";
    private const string _json_property_diagramTemplateID = "diagramTemplateID";
    private const string _json_property_identifierFieldNames = "identifierFieldNames";
    private const string _json_property_name = "name";
    private const string _json_property_predefinedAttributeNames = "predefinedAttributeNames";
    private const string _json_property_queryString = "queryString";
    private const string _json_property_schematicAlgorithms = "schematicAlgorithms";
    private const string _json_property_schematicAttributes = "schematicAttributes";
    private const string _json_property_schematicBuilder = "schematicBuilder";
    private const string _json_property_schematicDataSourceID = "schematicDataSourceID";
    private const string _json_property_schematicLayerTemplate = "schematicLayerTemplate";
    private const string _json_property_schematicQueryParameters = "schematicQueryParameters";
    private const string _json_property_schematicRules = "schematicRules";
    private const string _json_property_schematicTraces = "schematicTraces";
    private const string _json_property_tableName = "tableName";

    #endregion

    #region Members

    /// <summary>
    /// Fields start at their type defaults: false for the bool, null for strings, arrays and CIM
    /// objects, and the zero value for the enum. The two IDs are the exception and start at -2.
    /// </summary>
    private bool _alwaysLoadDiagram = default(bool);
    private string[] _associatedSchematicFeatureClasses = default(string[]);
    private CIMSchematicAlgorithm _defaultSchematicAlgorithm = default(CIMSchematicAlgorithm);
    private string _defaultSchematicNodeClassName = default(string);
    private SchematicExternalQueryEvaluationMode _externalQueryEvaluationMode = default(SchematicExternalQueryEvaluationMode);
    /// <summary>
    /// The starting ID is -2 rather than 0, and Serialize passes the same -2 to AddValueProperty.
    /// The initializer and that argument must be changed together.
    /// </summary>
    private int _diagramTemplateID = -2;
    private string[] _identifierFieldNames = default(string[]);
    private string _name = default(string);
    private string[] _predefinedAttributeNames = default(string[]);
    private string _queryString = default(string);
    private CIMSchematicAlgorithm[] _schematicAlgorithms = default(CIMSchematicAlgorithm[]);
    private CIMSchematicAttribute[] _schematicAttributes = default(CIMSchematicAttribute[]);
    private CIMSchematicBuilder _schematicBuilder = default(CIMSchematicBuilder);
    /// <summary>
    /// Starts at -2, like DiagramTemplateID, and Serialize passes the same -2 for it.
    /// </summary>
    private int _schematicDataSourceID = -2;
    private CIMSchematicLayer _schematicLayerTemplate = default(CIMSchematicLayer);
    private CIMSchematicQueryParameter[] _schematicQueryParameters = default(CIMSchematicQueryParameter[]);
    private CIMSchematicRule[] _schematicRules = default(CIMSchematicRule[]);
    /// <summary>
    /// Traces use the same element type as SchematicAlgorithms. They are still stored, read and
    /// written separately under their own names, so the two lists never share data.
    /// </summary>
    private CIMSchematicAlgorithm[] _schematicTraces = default(CIMSchematicAlgorithm[]);
    private string _tableName = default(string);

    #endregion

    #region Properties

    /// <summary>
    /// Each property is a plain wrapper. The getter returns the field, and the setter stores the
    /// value and then raises a change notification named by the matching XML constant.
    /// </summary>
    public bool AlwaysLoadDiagram
    {
      get => _alwaysLoadDiagram;
      // No equality check comes before the notification, so assigning the current value again
      // still raises it.
      set
      {
        _alwaysLoadDiagram = value;
        RaisePropertyChanged(_xml_element_AlwaysLoadDiagram);
      }
    }

    /// <summary>
    /// The getter hands out the field's array itself. Changing its elements in place therefore
    /// raises no notification; only assigning a new array through the setter does.
    /// </summary>
    public string[] AssociatedSchematicFeatureClasses
    {
      get => _associatedSchematicFeatureClasses;
      set
      {
        _associatedSchematicFeatureClasses = value;
        RaisePropertyChanged(_xml_element_AssociatedSchematicFeatureClasses);
      }
    }

    public CIMSchematicAlgorithm DefaultSchematicAlgorithm
    {
      get => _defaultSchematicAlgorithm;
      set
      {
        _defaultSchematicAlgorithm = value;
        RaisePropertyChanged(_xml_element_DefaultSchematicAlgorithm);
      }
    }

    public string DefaultSchematicNodeClassName
    {
      get => _defaultSchematicNodeClassName;
      set
      {
        _defaultSchematicNodeClassName = value;
        RaisePropertyChanged(_xml_element_DefaultSchematicNodeClassName);
      }
    }

    public SchematicExternalQueryEvaluationMode ExternalQueryEvaluationMode
    {
      get => _externalQueryEvaluationMode;
      set
      {
        _externalQueryEvaluationMode = value;
        RaisePropertyChanged(_xml_element_ExternalQueryEvaluationMode);
      }
    }

    public int DiagramTemplateID
    {
      get => _diagramTemplateID;
      set
      {
        _diagramTemplateID = value;
        RaisePropertyChanged(_xml_element_DiagramTemplateID);
      }
    }

    public string[] IdentifierFieldNames
    {
      get => _identifierFieldNames;
      set
      {
        _identifierFieldNames = value;
        RaisePropertyChanged(_xml_element_IdentifierFieldNames);
      }
    }

    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    public string[] PredefinedAttributeNames
    {
      get => _predefinedAttributeNames;
      set
      {
        _predefinedAttributeNames = value;
        RaisePropertyChanged(_xml_element_PredefinedAttributeNames);
      }
    }

    public string QueryString
    {
      get => _queryString;
      set
      {
        _queryString = value;
        RaisePropertyChanged(_xml_element_QueryString);
      }
    }

    public CIMSchematicAlgorithm[] SchematicAlgorithms
    {
      get => _schematicAlgorithms;
      set
      {
        _schematicAlgorithms = value;
        RaisePropertyChanged(_xml_element_SchematicAlgorithms);
      }
    }

    public CIMSchematicAttribute[] SchematicAttributes
    {
      get => _schematicAttributes;
      set
      {
        _schematicAttributes = value;
        RaisePropertyChanged(_xml_element_SchematicAttributes);
      }
    }

    public CIMSchematicBuilder SchematicBuilder
    {
      get => _schematicBuilder;
      set
      {
        _schematicBuilder = value;
        RaisePropertyChanged(_xml_element_SchematicBuilder);
      }
    }

    public int SchematicDataSourceID
    {
      get => _schematicDataSourceID;
      set
      {
        _schematicDataSourceID = value;
        RaisePropertyChanged(_xml_element_SchematicDataSourceID);
      }
    }

    public CIMSchematicLayer SchematicLayerTemplate
    {
      get => _schematicLayerTemplate;
      set
      {
        _schematicLayerTemplate = value;
        RaisePropertyChanged(_xml_element_SchematicLayerTemplate);
      }
    }

    public CIMSchematicQueryParameter[] SchematicQueryParameters
    {
      get => _schematicQueryParameters;
      set
      {
        _schematicQueryParameters = value;
        RaisePropertyChanged(_xml_element_SchematicQueryParameters);
      }
    }

    public CIMSchematicRule[] SchematicRules
    {
      get => _schematicRules;
      set
      {
        _schematicRules = value;
        RaisePropertyChanged(_xml_element_SchematicRules);
      }
    }

    public CIMSchematicAlgorithm[] SchematicTraces
    {
      get => _schematicTraces;
      set
      {
        _schematicTraces = value;
        RaisePropertyChanged(_xml_element_SchematicTraces);
      }
    }

    public string TableName
    {
      get => _tableName;
      set
      {
        _tableName = value;
        RaisePropertyChanged(_xml_element_TableName);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns true when the current element was read into a field. Returns false when neither the
    /// base class nor this class knows the element name, which leaves that element to the caller.
    /// Fields are assigned directly, bypassing the setters and their notifications.
    /// </summary>
    protected override Boolean ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance. An element name it handles is therefore never
      // matched against this class's names.
      if (base.ReadXmlElement(reader))
        return true;

      // All the names are distinct, so the order of these checks does not change which branch
      // runs. Each branch returns as soon as it has read its value.
      if (reader.Name == _xml_element_AlwaysLoadDiagram)
      {
        _alwaysLoadDiagram = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_AssociatedSchematicFeatureClasses)
      {
        // String arrays use the simple array reader. Arrays of CIM objects below use
        // ReadCIMArrayElement, and single CIM objects use ReadCIMElement. A new field needs the
        // reader that matches its kind, plus the matching writer in WriteXmlElements.
        _associatedSchematicFeatureClasses = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultSchematicAlgorithm)
      {
        _defaultSchematicAlgorithm = reader.ReadCIMElement<CIMSchematicAlgorithm>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultSchematicNodeClassName)
      {
        _defaultSchematicNodeClassName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExternalQueryEvaluationMode)
      {
        // The enum is read as a basic element, the same way as the bool, int and string fields.
        _externalQueryEvaluationMode = reader.ReadBasicElement<SchematicExternalQueryEvaluationMode>();
        return true;
      }
      if (reader.Name == _xml_element_DiagramTemplateID)
      {
        _diagramTemplateID = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_IdentifierFieldNames)
      {
        _identifierFieldNames = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_PredefinedAttributeNames)
      {
        _predefinedAttributeNames = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_QueryString)
      {
        _queryString = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_SchematicAlgorithms)
      {
        _schematicAlgorithms = reader.ReadCIMArrayElement<CIMSchematicAlgorithm>();
        return true;
      }
      if (reader.Name == _xml_element_SchematicAttributes)
      {
        _schematicAttributes = reader.ReadCIMArrayElement<CIMSchematicAttribute>();
        return true;
      }
      if (reader.Name == _xml_element_SchematicBuilder)
      {
        _schematicBuilder = reader.ReadCIMElement<CIMSchematicBuilder>();
        return true;
      }
      if (reader.Name == _xml_element_SchematicDataSourceID)
      {
        _schematicDataSourceID = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_SchematicLayerTemplate)
      {
        _schematicLayerTemplate = reader.ReadCIMElement<CIMSchematicLayer>();
        return true;
      }
      if (reader.Name == _xml_element_SchematicQueryParameters)
      {
        _schematicQueryParameters = reader.ReadCIMArrayElement<CIMSchematicQueryParameter>();
        return true;
      }
      if (reader.Name == _xml_element_SchematicRules)
      {
        _schematicRules = reader.ReadCIMArrayElement<CIMSchematicRule>();
        return true;
      }
      if (reader.Name == _xml_element_SchematicTraces)
      {
        _schematicTraces = reader.ReadCIMArrayElement<CIMSchematicAlgorithm>();
        return true;
      }
      if (reader.Name == _xml_element_TableName)
      {
        _tableName = reader.ReadBasicElement<string>();
        return true;
      }

      // Unrecognized names fall through to here, and returning false is what signals that nothing
      // was read.
      return false;
    }

    /// <summary>
    /// Writes the base class's elements first, then one element per field in a fixed order. That
    /// order is not alphabetical at ExternalQueryEvaluationMode and DiagramTemplateID.
    /// ReadXmlElement matches each element by name, so it does not rely on this order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Every call passes false as its last argument. Arrays go through WriteArrayElement. Every
      // other field goes through WriteElement, including the CIM objects, the enum and the ints.
      writer.WriteElement(_xml_element_AlwaysLoadDiagram, _alwaysLoadDiagram, false);
      writer.WriteArrayElement(_xml_element_AssociatedSchematicFeatureClasses, _associatedSchematicFeatureClasses, false);
      writer.WriteElement(_xml_element_DefaultSchematicAlgorithm, _defaultSchematicAlgorithm, false);
      writer.WriteElement(_xml_element_DefaultSchematicNodeClassName, _defaultSchematicNodeClassName, false);
      writer.WriteElement(_xml_element_ExternalQueryEvaluationMode, _externalQueryEvaluationMode, false);
      writer.WriteElement(_xml_element_DiagramTemplateID, _diagramTemplateID, false);
      writer.WriteArrayElement(_xml_element_IdentifierFieldNames, _identifierFieldNames, false);
      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteArrayElement(_xml_element_PredefinedAttributeNames, _predefinedAttributeNames, false);
      writer.WriteElement(_xml_element_QueryString, _queryString, false);
      writer.WriteArrayElement(_xml_element_SchematicAlgorithms, _schematicAlgorithms, false);
      writer.WriteArrayElement(_xml_element_SchematicAttributes, _schematicAttributes, false);
      writer.WriteElement(_xml_element_SchematicBuilder, _schematicBuilder, false);
      writer.WriteElement(_xml_element_SchematicDataSourceID, _schematicDataSourceID, false);
      writer.WriteElement(_xml_element_SchematicLayerTemplate, _schematicLayerTemplate, false);
      writer.WriteArrayElement(_xml_element_SchematicQueryParameters, _schematicQueryParameters, false);
      writer.WriteArrayElement(_xml_element_SchematicRules, _schematicRules, false);
      writer.WriteArrayElement(_xml_element_SchematicTraces, _schematicTraces, false);
      writer.WriteElement(_xml_element_TableName, _tableName, false);
    }

    /// <summary>
    /// Create a new <see cref="CIMSchematicDiagramTemplate"/> instance from Xml.
    /// </summary>
    /// <param name="xml">The xml.</param>
    /// <returns>A new instance of <see cref="CIMSchematicDiagramTemplate"/> based on the provided xml.</returns>
    public static new CIMSchematicDiagramTemplate FromXml(string xml)
    {
      // Declared new because it hides the base class's static FromXml, which gives callers a
      // result already typed as this class. The generic helper does the parsing.
      return XmlReaderExtensions.FromXml<CIMSchematicDiagramTemplate>(xml);
    }

    public override String ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    #endregion

    #region JSON Serialization methods

    /// <summary>
    /// Adds the base class's properties to jObject first, then one property per field. CIM objects
    /// and CIM object arrays are given the caller's settings, so nested objects are written with
    /// the same options.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_alwaysLoadDiagram, _alwaysLoadDiagram, false);
      jObject.AddSimpleArrayProperty(_json_property_associatedSchematicFeatureClasses, _associatedSchematicFeatureClasses);
      jObject.AddCIMObjectProperty(_json_property_defaultSchematicAlgorithm, _defaultSchematicAlgorithm, settings);
      // The string fields pass true and the bool passes false as the third argument. The two ints
      // pass -2, matching their initial value.
      jObject.AddValueProperty(_json_property_defaultSchematicNodeClassName, _defaultSchematicNodeClassName, true);
      // Unlike the other fields, the enum is assigned straight into the object with no helper, as
      // the text of ToString, which is the member name for a defined value. This property is
      // therefore set on every call, whatever its value, and Deserialize reads it back with
      // TrySetEnumMember.
      jObject[_json_property_externalQueryEvaluationMode] = _externalQueryEvaluationMode.ToString();
      jObject.AddValueProperty(_json_property_diagramTemplateID, _diagramTemplateID, -2);
      jObject.AddSimpleArrayProperty(_json_property_identifierFieldNames, _identifierFieldNames);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddSimpleArrayProperty(_json_property_predefinedAttributeNames, _predefinedAttributeNames);
      jObject.AddValueProperty(_json_property_queryString, _queryString, true);
      jObject.AddCIMObjectArrayProperty(_json_property_schematicAlgorithms, _schematicAlgorithms, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_schematicAttributes, _schematicAttributes, settings);
      jObject.AddCIMObjectProperty(_json_property_schematicBuilder, _schematicBuilder, settings);
      jObject.AddValueProperty(_json_property_schematicDataSourceID, _schematicDataSourceID, -2);
      jObject.AddCIMObjectProperty(_json_property_schematicLayerTemplate, _schematicLayerTemplate, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_schematicQueryParameters, _schematicQueryParameters, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_schematicRules, _schematicRules, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_schematicTraces, _schematicTraces, settings);
      jObject.AddValueProperty(_json_property_tableName, _tableName, true);
    }

    /// <summary>
    /// Lets the base class read its properties first, then pulls each field by ref from jObject.
    /// Values land in the fields without going through the setters, so no change notifications are
    /// raised.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The helpers follow the field's kind. Simple members cover the bool, ints and strings,
      // simple array members cover the string arrays, and CIM object members cover the nested
      // objects, which also take settings. Each field must use the helper that matches the one
      // Serialize uses for it.
      jObject.TrySetSimpleMember(_json_property_alwaysLoadDiagram, ref _alwaysLoadDiagram);      
      jObject.TrySetSimpleArrayMember(_json_property_associatedSchematicFeatureClasses, ref _associatedSchematicFeatureClasses);
      jObject.TrySetCIMObjectMember(_json_property_defaultSchematicAlgorithm, ref _defaultSchematicAlgorithm, settings);
      jObject.TrySetSimpleMember(_json_property_defaultSchematicNodeClassName, ref _defaultSchematicNodeClassName);
      // The enum is read with its own helper, which pairs with the ToString text written in
      // Serialize.
      jObject.TrySetEnumMember(_json_property_externalQueryEvaluationMode, ref _externalQueryEvaluationMode);
      jObject.TrySetSimpleMember(_json_property_diagramTemplateID, ref _diagramTemplateID);
      jObject.TrySetSimpleArrayMember(_json_property_identifierFieldNames, ref _identifierFieldNames);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleArrayMember(_json_property_predefinedAttributeNames, ref _predefinedAttributeNames);
      jObject.TrySetSimpleMember(_json_property_queryString, ref _queryString);
      jObject.TrySetCIMObjectArrayMember(_json_property_schematicAlgorithms, ref _schematicAlgorithms, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_schematicAttributes, ref _schematicAttributes, settings);
      jObject.TrySetCIMObjectMember(_json_property_schematicBuilder, ref _schematicBuilder, settings);
      jObject.TrySetSimpleMember(_json_property_schematicDataSourceID, ref _schematicDataSourceID);
      jObject.TrySetCIMObjectMember(_json_property_schematicLayerTemplate, ref _schematicLayerTemplate, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_schematicQueryParameters, ref _schematicQueryParameters, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_schematicRules, ref _schematicRules, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_schematicTraces, ref _schematicTraces, settings);
      jObject.TrySetSimpleMember(_json_property_tableName, ref _tableName);
    }

    /// <summary>
    /// Create a new <see cref="CIMSchematicDiagramTemplate"/> instance from JSON.
    /// </summary>
    /// <param name="json">The JSON.</param>
    /// <param name="settings">The settings to use if deserializing CIM objects.</param>
    /// <returns>A new instance of <see cref="CIMSchematicDiagramTemplate"/> based on the provided JSON.</returns>
    public static new CIMSchematicDiagramTemplate FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Hides the base FromJson, like FromXml does. It forwards the optional settings, which may
      // be null, to the generic JsonUtils helper.
      return JsonUtils.FromJson<CIMSchematicDiagramTemplate>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Passes this instance and the optional settings to JsonUtils.ToJson. The settings are null
      // when the caller omits them.
      return JsonUtils.ToJson(this, settings);
    } 
    #endregion
  }
}
