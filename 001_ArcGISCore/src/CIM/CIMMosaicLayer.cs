/*
 * Describes a mosaic layer through fifteen settings: four dataset names, a data connection, three
 * time settings, a definition expression with its name and filter choices, range definitions with
 * an active range name, active variables and a page definition. Each setter stores its value and
 * raises a change notice keyed by the XML element name. The XML, JSON and binary paths each handle
 * the base class first and then these fields. The binary reader must consume fields in exactly the
 * order the binary writer emits them, because that format carries no names.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  public class CIMMosaicLayer : CIMBaseLayer
  {
    #region Members

    /// <summary>
    /// These element names are used by the XML reader and writer, and they are also passed to
    /// RaisePropertyChanged. Renaming one changes both the XML format and the change notice.
    /// </summary>
    private const string _xml_element_BoundaryLayer = "BoundaryLayer";

    private const string _xml_element_FootprintLayer = "FootprintLayer";

    private const string _xml_element_ImageLayer = "ImageLayer";

    private const string _xml_element_SeamlineLayer = "SeamlineLayer";

    private const string _xml_element_MosaicDatasetConnection = "MosaicDatasetConnection";

    private const string _xml_element_TimeDefinition = "TimeDefinition";

    private const string _xml_element_TimeDisplayDefinition = "TimeDisplayDefinition";

    private const string _xml_element_TimeFields = "TimeFields";

    private const string _xml_element_DefinitionExpression = "DefinitionExpression";

    private const string _xml_element_DefinitionExpressionName = "DefinitionExpressionName";

    private const string _xml_element_DefinitionFilterChoices = "DefinitionFilterChoices";

    private const string _xml_element_RangeDefinitions = "RangeDefinitions";

    private const string _xml_element_ActiveRangeName = "ActiveRangeName";

    private const string _xml_element_ActiveVariables = "ActiveVariables";

    private const string _xml_element_PageDefinition = "PageDefinition";

    /// <summary>
    /// JSON property names are the camel-case forms of the XML element names. The deserializer
    /// looks fields up by these strings, so documents written under an old name would no longer
    /// match.
    /// </summary>
    private const string _json_property_boundaryLayer = "boundaryLayer";

    private const string _json_property_footprintLayer = "footprintLayer";

    private const string _json_property_imageLayer = "imageLayer";

    private const string _json_property_seamlineLayer = "seamlineLayer";

    private const string _json_property_mosaicDatasetConnection = "mosaicDatasetConnection";

    private const string _json_property_timeDefinition = "timeDefinition";

    private const string _json_property_timeDisplayDefinition = "timeDisplayDefinition";

    private const string _json_property_timeFields = "timeFields";

    private const string _json_property_definitionExpression = "definitionExpression";

    private const string _json_property_definitionExpressionName = "definitionExpressionName";

    private const string _json_property_definitionFilterChoices = "definitionFilterChoices";

    private const string _json_property_rangeDefinitions = "rangeDefinitions";

    private const string _json_property_activeRangeName = "activeRangeName";

    private const string _json_property_activeVariables = "activeVariables";

    private const string _json_property_pageDefinition = "pageDefinition";

    /// <summary>
    /// The serializers read and write these backing fields directly rather than through the
    /// properties, so loading a layer raises no change notices.
    /// </summary>
    private string _boundaryLayer;

    private string _footprintLayer;

    private string _imageLayer;

    private string _seamlineLayer;

    /// <summary>
    /// Nested CIM objects start as null, and any of them may stay null after loading.
    /// </summary>
    private CIMDataConnection _mosaicDatasetConnection;

    private CIMTimeDataDefinition _timeDefinition;

    private CIMTimeDisplayDefinition _timeDisplayDefinition;

    private CIMTimeTableDefinition _timeFields;

    /// <summary>
    /// The expression and its name are stored as two independent strings. Nothing in this class
    /// keeps them consistent with each other.
    /// </summary>
    private string _definitionExpression;

    private string _definitionExpressionName;

    /// <summary>
    /// The setter keeps the caller's array reference, so later edits to its elements change this
    /// layer without any change notice.
    /// </summary>
    private CIMDefinitionFilter[] _definitionFilterChoices;

    private CIMRangeDefinition[] _rangeDefinitions;

    /// <summary>
    /// Nothing in this class checks that this name matches an entry in _rangeDefinitions.
    /// </summary>
    private string _activeRangeName;

    /// <summary>
    /// Unlike the CIM object arrays, this is a plain string array and uses the simple-array helpers
    /// in every format.
    /// </summary>
    private string[] _activeVariables;

    private CIMPageDefinition _pageDefinition;

    #endregion Members

    #region Properties

    /// <summary>
    /// Name of the boundary geographic dataset.
    /// </summary>
    public string BoundaryLayer
    {
      get { return _boundaryLayer; }
      set
      {
        _boundaryLayer = value;
        // The notice carries the XML element name, which equals the property name for every
        // property here. For example, setting BoundaryLayer raises "BoundaryLayer".
        RaisePropertyChanged(_xml_element_BoundaryLayer);
      }
    }

    /// <summary>
    /// Name of the footprint geographic dataset.
    /// </summary>
    public string FootprintLayer
    {
      get { return _footprintLayer; }
      set
      {
        _footprintLayer = value;
        RaisePropertyChanged(_xml_element_FootprintLayer);
      }
    }

    /// <summary>
    /// Name of the image/metadata geographic dataset.
    /// </summary>
    public string ImageLayer
    {
      get { return _imageLayer; }
      set
      {
        _imageLayer = value;
        RaisePropertyChanged(_xml_element_ImageLayer);
      }
    }

    /// <summary>
    /// Name of the seamline geographic dataset.
    /// </summary>
    public string SeamlineLayer
    {
      get { return _seamlineLayer; }
      set
      {
        _seamlineLayer = value;
        RaisePropertyChanged(_xml_element_SeamlineLayer);
      }
    }

    public CIMDataConnection MosaicDatasetConnection
    {
      get { return _mosaicDatasetConnection; }
      set
      {
        _mosaicDatasetConnection = value;
        RaisePropertyChanged(_xml_element_MosaicDatasetConnection);
      }
    }

    public CIMTimeDataDefinition TimeDefinition
    {
      get { return _timeDefinition; }
      set
      {
        _timeDefinition = value;
        RaisePropertyChanged(_xml_element_TimeDefinition);
      }
    }

    public CIMTimeDisplayDefinition TimeDisplayDefinition
    {
      get { return _timeDisplayDefinition; }
      set
      {
        _timeDisplayDefinition = value;
        RaisePropertyChanged(_xml_element_TimeDisplayDefinition);
      }
    }

    public CIMTimeTableDefinition TimeFields
    {
      get { return _timeFields; }
      set
      {
        _timeFields = value;
        RaisePropertyChanged(_xml_element_TimeFields);
      }
    }

    public string DefinitionExpression
    {
      get { return _definitionExpression; }
      set
      {
        _definitionExpression = value;
        RaisePropertyChanged(_xml_element_DefinitionExpression);
      }
    }

    public string DefinitionExpressionName
    {
      get { return _definitionExpressionName; }
      set
      {
        _definitionExpressionName = value;
        RaisePropertyChanged(_xml_element_DefinitionExpressionName);
      }
    }

    public CIMDefinitionFilter[] DefinitionFilterChoices
    {
      get { return _definitionFilterChoices; }
      set
      {
        _definitionFilterChoices = value;
        RaisePropertyChanged(_xml_element_DefinitionFilterChoices);
      }
    }

    public CIMRangeDefinition[] RangeDefinitions
    {
      get { return _rangeDefinitions; }
      set
      {
        _rangeDefinitions = value;
        RaisePropertyChanged(_xml_element_RangeDefinitions);
      }
    }

    public string ActiveRangeName
    {
      get { return _activeRangeName; }
      set
      {
        _activeRangeName = value;
        RaisePropertyChanged(_xml_element_ActiveRangeName);
      }
    }

    public string[] ActiveVariables
    {
      get { return _activeVariables; }
      set
      {
        _activeVariables = value;
        RaisePropertyChanged(_xml_element_ActiveVariables);
      }
    }

    public CIMPageDefinition PageDefinition
    {
      get { return _pageDefinition; }
      set
      {
        _pageDefinition = value;
        RaisePropertyChanged(_xml_element_PageDefinition);
      }
    }

    #endregion Properties

    #region Xml Serialization

    /// <summary>
    /// Consumes at most one child element per call. The base class gets the first chance, then the
    /// name is compared against each of this class's fifteen elements in turn.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Each match reads the whole element and returns at once. If an element appears twice, the
      // later value overwrites the earlier one.
      if (reader.Name == _xml_element_BoundaryLayer)
      {
        _boundaryLayer = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_FootprintLayer)
      {
        _footprintLayer = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ImageLayer)
      {
        _imageLayer = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_SeamlineLayer)
      {
        _seamlineLayer = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_MosaicDatasetConnection)
      {
        _mosaicDatasetConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }

      if (reader.Name == _xml_element_TimeDefinition)
      {
        _timeDefinition = reader.ReadCIMElement<CIMTimeDataDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_TimeDisplayDefinition)
      {
        _timeDisplayDefinition = reader.ReadCIMElement<CIMTimeDisplayDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_TimeFields)
      {
        _timeFields = reader.ReadCIMElement<CIMTimeTableDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_DefinitionExpression)
      {
        _definitionExpression = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DefinitionExpressionName)
      {
        _definitionExpressionName = reader.ReadBasicElement<string>();
        return true;
      }

      // CIM object arrays use ReadCIMArrayElement, matching the WriteArrayElement calls in
      // WriteXmlElements.
      if (reader.Name == _xml_element_DefinitionFilterChoices)
      {
        _definitionFilterChoices = reader.ReadCIMArrayElement<CIMDefinitionFilter>();
        return true;
      }

      if (reader.Name == _xml_element_RangeDefinitions)
      {
        _rangeDefinitions = reader.ReadCIMArrayElement<CIMRangeDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_ActiveRangeName)
      {
        _activeRangeName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ActiveVariables)
      {
        // The string array uses the simple-array reader even though it is written with the same
        // WriteArrayElement helper as the CIM object arrays.
        _activeVariables = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_PageDefinition)
      {
        _pageDefinition = reader.ReadCIMElement<CIMPageDefinition>();
        return true;
      }

      // For an unknown name, every field keeps its current value.
      return false;
    }

    /// <summary>
    /// Base elements are written first, then this class's elements in field order. The reader
    /// dispatches by element name, so the XML order does not need to match the reading code as it
    /// must in the binary form.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_BoundaryLayer, _boundaryLayer);
      writer.WriteElement(_xml_element_FootprintLayer, _footprintLayer);
      writer.WriteElement(_xml_element_ImageLayer, _imageLayer);
      writer.WriteElement(_xml_element_SeamlineLayer, _seamlineLayer);
      writer.WriteElement(_xml_element_MosaicDatasetConnection, _mosaicDatasetConnection);
      writer.WriteElement(_xml_element_TimeDefinition, _timeDefinition);
      writer.WriteElement(_xml_element_TimeDisplayDefinition, _timeDisplayDefinition);
      writer.WriteElement(_xml_element_TimeFields, _timeFields);
      writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression);
      writer.WriteElement(_xml_element_DefinitionExpressionName, _definitionExpressionName);
      writer.WriteArrayElement(_xml_element_DefinitionFilterChoices, _definitionFilterChoices);
      writer.WriteArrayElement(_xml_element_RangeDefinitions, _rangeDefinitions);
      writer.WriteElement(_xml_element_ActiveRangeName, _activeRangeName);
      writer.WriteArrayElement(_xml_element_ActiveVariables, _activeVariables);
      writer.WriteElement(_xml_element_PageDefinition, _pageDefinition);
    }

    #endregion Xml Serialization

    #region Json Serialization

    /// <summary>
    /// Adds the base properties to the same JObject, then this class's properties. The helper is
    /// chosen by field kind: value, CIM object, CIM object array or simple array.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_boundaryLayer, _boundaryLayer);
      jObject.AddValueProperty(_json_property_footprintLayer, _footprintLayer);
      jObject.AddValueProperty(_json_property_imageLayer, _imageLayer);
      jObject.AddValueProperty(_json_property_seamlineLayer, _seamlineLayer);
      // Nested objects receive the same settings, so their own serialization follows the caller's
      // options.
      jObject.AddCIMObjectProperty(_json_property_mosaicDatasetConnection, _mosaicDatasetConnection, settings);
      jObject.AddCIMObjectProperty(_json_property_timeDefinition, _timeDefinition, settings);
      jObject.AddCIMObjectProperty(_json_property_timeDisplayDefinition, _timeDisplayDefinition, settings);
      jObject.AddCIMObjectProperty(_json_property_timeFields, _timeFields, settings);
      jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression);
      jObject.AddValueProperty(_json_property_definitionExpressionName, _definitionExpressionName);
      jObject.AddCIMObjectArrayProperty(_json_property_definitionFilterChoices, _definitionFilterChoices, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_rangeDefinitions, _rangeDefinitions, settings);
      jObject.AddValueProperty(_json_property_activeRangeName, _activeRangeName);
      // Strings in ActiveVariables go through the simple-array helper, not the CIM object array
      // helper used just above.
      jObject.AddSimpleArrayProperty(_json_property_activeVariables, _activeVariables);
      jObject.AddCIMObjectProperty(_json_property_pageDefinition, _pageDefinition, settings);
    }

    /// <summary>
    /// The base reads its own properties first. Each call here then looks up one property by its
    /// JSON name, so the order of these calls does not affect the result.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_boundaryLayer, ref _boundaryLayer);
      jObject.TrySetSimpleMember(_json_property_footprintLayer, ref _footprintLayer);
      jObject.TrySetSimpleMember(_json_property_imageLayer, ref _imageLayer);
      jObject.TrySetSimpleMember(_json_property_seamlineLayer, ref _seamlineLayer);
      jObject.TrySetCIMObjectMember(_json_property_mosaicDatasetConnection, ref _mosaicDatasetConnection, settings);
      jObject.TrySetCIMObjectMember(_json_property_timeDefinition, ref _timeDefinition, settings);
      jObject.TrySetCIMObjectMember(_json_property_timeDisplayDefinition, ref _timeDisplayDefinition, settings);
      jObject.TrySetCIMObjectMember(_json_property_timeFields, ref _timeFields, settings);
      jObject.TrySetSimpleMember(_json_property_definitionExpression, ref _definitionExpression);
      jObject.TrySetSimpleMember(_json_property_definitionExpressionName, ref _definitionExpressionName);
      jObject.TrySetCIMObjectArrayMember(_json_property_definitionFilterChoices, ref _definitionFilterChoices, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_rangeDefinitions, ref _rangeDefinitions, settings);
      jObject.TrySetSimpleMember(_json_property_activeRangeName, ref _activeRangeName);
      jObject.TrySetSimpleArrayMember(_json_property_activeVariables, ref _activeVariables);
      jObject.TrySetCIMObjectMember(_json_property_pageDefinition, ref _pageDefinition, settings);
    }

    /// <summary>
    /// The new modifier hides the base FromJson so callers get a CIMMosaicLayer without a cast.
    /// </summary>
    public static new CIMMosaicLayer FromJson(string json, JsonDeserializationSettings settings = null)
      => JsonUtils.FromJson<CIMMosaicLayer>(json, settings);

    /// <summary>
    /// The override routes through JsonUtils with this object, so the subclass Serialize above
    /// contributes its properties.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
    /// <summary>
    /// The new modifier hides the base Clone so the result is typed as CIMMosaicLayer.
    /// </summary>
    public new CIMMosaicLayer Clone() => ProJsonUtils.Clone<CIMMosaicLayer>(this);

    #endregion Json Serialization

    #region Binary Serialization

    /// <summary>
    /// Fields are read in the exact order Serialize writes them. The stream carries no names or
    /// tags, so adding, removing or reordering a field in one method without the other misaligns
    /// every later read. Nothing here reads the GUID that Serialize may write; reading starts with
    /// the base call.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Strings are length-prefixed by character count, the same size type the writer uses. A
      // different size type on one side would misread the length and shift every later field.
      _boundaryLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _footprintLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _imageLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _seamlineLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast sets the field to null, rather than throwing, when the object read is of
      // another type.
      _mosaicDatasetConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      _timeDefinition = BinaryUtil.ReadCIMObject(reader) as CIMTimeDataDefinition;
      _timeDisplayDefinition = BinaryUtil.ReadCIMObject(reader) as CIMTimeDisplayDefinition;
      _timeFields = BinaryUtil.ReadCIMObject(reader) as CIMTimeTableDefinition;
      _definitionExpression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _definitionExpressionName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Arrays are filled through a ref parameter instead of a return value.
      BinaryUtil.ReadCIMObjectArray(ref _definitionFilterChoices, reader);
      BinaryUtil.ReadCIMObjectArray(ref _rangeDefinitions, reader);
      _activeRangeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // This read must stay paired with the WriteSimpleArray call in Serialize.
      _activeVariables = BinaryUtil.ReadStringArray(reader);
      _pageDefinition = BinaryUtil.ReadCIMObject(reader) as CIMPageDefinition;
    }

    /// <summary>
    /// The method writes the GUID when writeCLSID is true, then calls the base with false so the
    /// base writes none. The result is one GUID that names this type.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Base fields come before this class's fields, matching the order Deserialize reads them.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_boundaryLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_footprintLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_imageLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_seamlineLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_mosaicDatasetConnection, writer);
      BinaryUtil.WriteCIMObject(_timeDefinition, writer);
      BinaryUtil.WriteCIMObject(_timeDisplayDefinition, writer);
      BinaryUtil.WriteCIMObject(_timeFields, writer);
      BinaryUtil.WriteString(_definitionExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_definitionExpressionName, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Both arrays use the CIM object array writer, paired with ReadCIMObjectArray in
      // Deserialize.
      BinaryUtil.WriteCIMObjectArray(_definitionFilterChoices, writer);
      BinaryUtil.WriteCIMObjectArray(_rangeDefinitions, writer);
      BinaryUtil.WriteString(_activeRangeName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteSimpleArray(_activeVariables, writer);
      BinaryUtil.WriteCIMObject(_pageDefinition, writer);
    }

    /// <summary>
    /// The new modifier hides the base CLSID, so the GUID that Serialize writes identifies this
    /// type rather than the base layer.
    /// </summary>
    internal static new Guid CLSID { get; } = new Guid("{39AA3829-B3C1-4985-A3EA-7D4F473FF47F}");

    #endregion Binary Serialization
  }
}
