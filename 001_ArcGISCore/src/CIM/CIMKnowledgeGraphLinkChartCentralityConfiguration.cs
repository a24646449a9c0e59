using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Knowledge Graph link chart's centrality settings.
  /// </summary>
  public class CIMKnowledgeGraphLinkChartCentralityConfiguration : CIMObject
  {
    private const string _xml_element_RelationshipsInterpretation = "RelationshipsInterpretation";
    private const string _xml_element_ComputeShortestPathsBasedMeasures = "ComputeShortestPathsBasedMeasures";
    private const string _xml_element_IncludeDocumentEntities = "IncludeDocumentEntities";
    private const string _xml_element_DefaultRelationshipImportance = "DefaultRelationshipImportance";
    private const string _xml_element_RelationshipImportanceProperty = "RelationshipImportanceProperty";
    private const string _xml_element_DefaultRelationshipCost = "DefaultRelationshipCost";
    private const string _xml_element_RelationshipCostProperty = "RelationshipCostProperty";
    private const string _xml_element_MultiedgeFactor = "MultiedgeFactor";
    private const string _xml_element_Normalization = "Normalization";

    private const string _json_property_relationshipsInterpretation = "relationshipsInterpretation";
    private const string _json_property_computeShortestPathsBasedMeasures = "computeShortestPathsBasedMeasures";
    private const string _json_property_includeDocumentEntities = "includeDocumentEntities";
    private const string _json_property_defaultRelationshipImportance = "defaultRelationshipImportance";
    private const string _json_property_relationshipImportanceProperty = "relationshipImportanceProperty";
    private const string _json_property_defaultRelationshipCost = "defaultRelationshipCost";
    private const string _json_property_relationshipCostProperty = "relationshipCostProperty";
    private const string _json_property_multiedgeFactor = "multiedgeFactor";
    private const string _json_property_normalization = "normalization";

    /// <summary>
    /// Defaults set here are what a new object and any member missing from JSON or XML keep; the
    /// JSON writer uses the same values to decide what to omit.
    /// </summary>
    private CentralityRelationshipInterpretation _relationshipsInterpretation;
    /// <summary>
    /// Defaults to true, while IncludeDocumentEntities defaults to false.
    /// </summary>
    private bool _computeShortestPathsBasedMeasures = true;
    private bool _includeDocumentEntities;
    /// <summary>
    /// Importance, cost and multiedge factor all default to 1.0; Serialize repeats 1.0 as each
    /// one's omission default, so changing a default here requires changing it there too.
    /// </summary>
    private double _defaultRelationshipImportance = 1.000000;
    private string _relationshipImportanceProperty;
    private double _defaultRelationshipCost = 1.000000;
    private string _relationshipCostProperty;
    private double _multiedgeFactor = 1.000000;
    private CentralityScoresNormalization _normalization;

    /// <summary>
    /// Identifies this type in binary data and must stay fixed for saved documents to load.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("77CF199B-B9DD-4F76-A8A8-EEEC162A4B5A");

    #region Properties

    /// <summary>
    /// The interpretation of the graph's edges in terms of the relationship being expressed by each edge.
    /// </summary>
    public CentralityRelationshipInterpretation RelationshipsInterpretation
    {
      get => _relationshipsInterpretation;
      set
      {
        _relationshipsInterpretation = value;
        RaisePropertyChanged(_xml_element_RelationshipsInterpretation);
      }
    }

    /// <summary>
    /// Whether to compute all shortest paths' betweenness, eccentricity, and closeness centrality scores when running the learn graph analysis tool. This setting will be ignored once the analysis is complete.
    /// </summary>
    public bool ComputeShortestPathsBasedMeasures
    {
      get => _computeShortestPathsBasedMeasures;
      set
      {
        _computeShortestPathsBasedMeasures = value;
        RaisePropertyChanged(_xml_element_ComputeShortestPathsBasedMeasures);
      }
    }

    /// <summary>
    /// Whether document entities are included in the learn graph analysis. This setting will be ignored once the analysis is complete.
    /// </summary>
    public bool IncludeDocumentEntities
    {
      get => _includeDocumentEntities;
      set
      {
        _includeDocumentEntities = value;
        RaisePropertyChanged(_xml_element_IncludeDocumentEntities);
      }
    }

    /// <summary>
    /// The default importance value to assign to graph edges when the edge weight property path... parameter is not configured. This setting will be ignored once the analysis is complete.
    /// </summary>
    public double DefaultRelationshipImportance
    {
      get => _defaultRelationshipImportance;
      set
      {
        _defaultRelationshipImportance = value;
        RaisePropertyChanged(_xml_element_DefaultRelationshipImportance);
      }
    }

    /// <summary>
    /// The property path for a given data model's knowledge graph, whose values are to be used as edge importance weights in the learn graph analysis. This setting will be ignored once the analysis is complete.
    /// </summary>
    public string RelationshipImportanceProperty
    {
      get => _relationshipImportanceProperty;
      set
      {
        _relationshipImportanceProperty = value;
        RaisePropertyChanged(_xml_element_RelationshipImportanceProperty);
      }
    }

    /// <summary>
    /// The default travel cost that we should assume when an edge is encountered in the learn graph analysis and the travel cost property is not specified. This setting will be ignored once the analysis is complete.
    /// </summary>
    public double DefaultRelationshipCost
    {
      get => _defaultRelationshipCost;
      set
      {
        _defaultRelationshipCost = value;
        RaisePropertyChanged(_xml_element_DefaultRelationshipCost);
      }
    }

    /// <summary>
    /// The path for a data model's property that represents the travel cost of the relationship between a given pair of entities. This setting will be ignored once the analysis is complete.
    /// </summary>
    public string RelationshipCostProperty
    {
      get => _relationshipCostProperty;
      set
      {
        _relationshipCostProperty = value;
        RaisePropertyChanged(_xml_element_RelationshipCostProperty);
      }
    }

    /// <summary>
    /// The factor of how much we want to dampen the importance of all additional relationships beyond the highest importance relationship we found connecting a given pair of entities. If the value is less than 1.0, this will dampen their effect according to a geometric series. This setting will be ignored once the analysis is complete.
    /// </summary>
    public double MultiedgeFactor
    {
      get => _multiedgeFactor;
      set
      {
        _multiedgeFactor = value;
        RaisePropertyChanged(_xml_element_MultiedgeFactor);
      }
    }

    /// <summary>
    /// The normalization that we should perform on the centrality scores computed by the learn graph analysis. This setting will be ignored once the analysis is complete.
    /// </summary>
    public CentralityScoresNormalization Normalization
    {
      get => _normalization;
      set
      {
        _normalization = value;
        RaisePropertyChanged(_xml_element_Normalization);
      }
    }

    #endregion

    #region IXMLSerializable

    /// <summary>
    /// Read the xml element.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are matched first; unknown names return false to the caller.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_RelationshipsInterpretation)
      {
        // Enums are parsed from their XML text form here, while binary stores them as 32-bit
        // integers, so renaming an enum member affects XML and JSON but renumbering affects
        // binary.
        _relationshipsInterpretation = reader.ReadBasicElement<CentralityRelationshipInterpretation>();
        return true;
      }

      if (reader.Name == _xml_element_ComputeShortestPathsBasedMeasures)
      {
        _computeShortestPathsBasedMeasures = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_IncludeDocumentEntities)
      {
        _includeDocumentEntities = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultRelationshipImportance)
      {
        _defaultRelationshipImportance = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_RelationshipImportanceProperty)
      {
        _relationshipImportanceProperty = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultRelationshipCost)
      {
        _defaultRelationshipCost = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_RelationshipCostProperty)
      {
        _relationshipCostProperty = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_MultiedgeFactor)
      {
        _multiedgeFactor = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Normalization)
      {
        _normalization = reader.ReadBasicElement<CentralityScoresNormalization>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Write xml elements.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_RelationshipsInterpretation, _relationshipsInterpretation);
      writer.WriteElement(_xml_element_ComputeShortestPathsBasedMeasures, _computeShortestPathsBasedMeasures);
      writer.WriteElement(_xml_element_IncludeDocumentEntities, _includeDocumentEntities);
      writer.WriteElement(_xml_element_DefaultRelationshipImportance, _defaultRelationshipImportance);
      writer.WriteElement(_xml_element_RelationshipImportanceProperty, _relationshipImportanceProperty);
      writer.WriteElement(_xml_element_DefaultRelationshipCost, _defaultRelationshipCost);
      writer.WriteElement(_xml_element_RelationshipCostProperty, _relationshipCostProperty);
      writer.WriteElement(_xml_element_MultiedgeFactor, _multiedgeFactor);
      writer.WriteElement(_xml_element_Normalization, _normalization);
    }

    #endregion

    #region IJSONSerializable

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Enums are written as their names unconditionally, never omitted, so renaming an enum
      // member breaks reading of saved JSON.
      jObject[_json_property_relationshipsInterpretation] = _relationshipsInterpretation.ToString();
      // The third argument is the default for this member; it must agree with the field
      // initialiser, or a value omitted on write comes back different on read.
      jObject.AddValueProperty(_json_property_computeShortestPathsBasedMeasures, _computeShortestPathsBasedMeasures, true, settings);
      jObject.AddValueProperty(_json_property_includeDocumentEntities, _includeDocumentEntities, false, settings);
      jObject.AddValueProperty(_json_property_defaultRelationshipImportance, _defaultRelationshipImportance, 1.000000, settings);
      // The two property paths have no default argument and are written as they are, null
      // included.
      jObject.AddValueProperty(_json_property_relationshipImportanceProperty, _relationshipImportanceProperty);
      jObject.AddValueProperty(_json_property_defaultRelationshipCost, _defaultRelationshipCost, 1.000000, settings);
      jObject.AddValueProperty(_json_property_relationshipCostProperty, _relationshipCostProperty);
      jObject.AddValueProperty(_json_property_multiedgeFactor, _multiedgeFactor, 1.000000, settings);
      jObject[_json_property_normalization] = _normalization.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Missing keys keep the constructor defaults, so JSON written without default-valued members
      // reads back to the same values.
      jObject.TrySetEnumMember(_json_property_relationshipsInterpretation, ref _relationshipsInterpretation);
      jObject.TrySetSimpleMember(_json_property_computeShortestPathsBasedMeasures, ref _computeShortestPathsBasedMeasures);
      jObject.TrySetSimpleMember(_json_property_includeDocumentEntities, ref _includeDocumentEntities);
      jObject.TrySetSimpleMember(_json_property_defaultRelationshipImportance, ref _defaultRelationshipImportance);
      jObject.TrySetSimpleMember(_json_property_relationshipImportanceProperty, ref _relationshipImportanceProperty);
      jObject.TrySetSimpleMember(_json_property_defaultRelationshipCost, ref _defaultRelationshipCost);
      jObject.TrySetSimpleMember(_json_property_relationshipCostProperty, ref _relationshipCostProperty);
      jObject.TrySetSimpleMember(_json_property_multiedgeFactor, ref _multiedgeFactor);
      jObject.TrySetEnumMember(_json_property_normalization, ref _normalization);
    }

    #endregion

    #region Binary

    /// <summary>
    /// Reads must follow the exact order and widths of Serialize: int32, two variant bools, double,
    /// string, double, string, double, int32.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The stored integer is cast without a range check, so a value outside the enum's members is
      // kept as is.
      _relationshipsInterpretation = (CentralityRelationshipInterpretation)reader.ReadInt32();
      // Both booleans use the variant encoding with the same flag as its writer; switching one to
      // a plain bool shifts every later field.
      _computeShortestPathsBasedMeasures = BinaryUtil.ReadVariantBool(reader, true);
      _includeDocumentEntities = BinaryUtil.ReadVariantBool(reader, true);
      _defaultRelationshipImportance = reader.ReadDouble();
      _relationshipImportanceProperty = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultRelationshipCost = reader.ReadDouble();
      _relationshipCostProperty = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _multiedgeFactor = reader.ReadDouble();
      _normalization = (CentralityScoresNormalization)reader.ReadInt32();
    }

    /// <summary>
    /// Adding a setting means appending it at the same place in both the writer and Deserialize;
    /// inserting it mid-sequence makes older binary data read into the wrong fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      // Enums are written as 32-bit integers, so renumbering enum members changes what saved
      // binary data means.
      writer.Write((int)_relationshipsInterpretation);
      BinaryUtil.WriteVariantBool(_computeShortestPathsBasedMeasures, writer);
      BinaryUtil.WriteVariantBool(_includeDocumentEntities, writer);
      writer.Write(_defaultRelationshipImportance);
      // Strings carry a character-count prefix; the reader must use the same size type to stay
      // aligned.
      BinaryUtil.WriteString(_relationshipImportanceProperty, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_defaultRelationshipCost);
      BinaryUtil.WriteString(_relationshipCostProperty, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_multiedgeFactor);
      writer.Write((int)_normalization);
    }

    #endregion

    #region JSON

    /// <summary>
    /// Convert JSON into <seealso cref="CIMKnowledgeGraphLinkChartCentralityConfiguration"/> object.
    /// </summary>
    /// <param name="json">JSON String.</param>
    /// <param name="settings">See <seealso cref="JsonDeserializationSettings"/> for default settings.</param>
    public static CIMKnowledgeGraphLinkChartCentralityConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKnowledgeGraphLinkChartCentralityConfiguration>(json, settings);
    }

    /// <summary>
    /// See <strong>ToJson(JsonSerializationSettings)</strong>, using default serialization settings.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

      /// <summary>
      /// Copies through JSON; members left at their defaults may be omitted in transit but are
      /// restored by the field initialisers, so the clone compares equal.
      /// </summary>
      public CIMKnowledgeGraphLinkChartCentralityConfiguration Clone()
      {
        return ProJsonUtils.Clone<CIMKnowledgeGraphLinkChartCentralityConfiguration>(this);
      }

    #endregion
  }
}
