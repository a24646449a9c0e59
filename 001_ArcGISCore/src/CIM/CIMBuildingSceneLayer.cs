using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The CIMBuildingSceneLayer class contains the definition for a building layer.
  /// </summary>
  public class CIMBuildingSceneLayer : CIMBaseLayer
  {
    /// <summary>
    /// Type identifier written ahead of the body when Serialize is called with writeCLSID true; it
    /// must stay stable or existing binary data will no longer map to this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2957308434u, 42134, 19482, 182, 204, 47, 81, 41, 29, 129, 41);

    #region XML constant definitions

    /// <summary>
    /// These names double as the property-changed keys raised by the setters, so renaming one
    /// changes both the XML element and the notification name.
    /// </summary>
    private const string _xml_element_SubLayers = "SubLayers";
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_Filters = "Filters";
    private const string _xml_element_ActiveFilterID = "ActiveFilterID";

    #endregion

    #region JSON constant definitions

    private const string _json_property_subLayers = "subLayers";
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_filters = "filters";
    private const string _json_property_activeFilterID = "activeFilterID";

    #endregion

    #region Member variables

    /// <summary>
    /// Each field is held in the same order in the XML writer, JSON writer and binary writer; the
    /// binary reader depends on that order.
    /// </summary>
    private string[] _subLayers;
    private CIMDataConnection _dataConnection;
    private CIMObject3DRenderingFilter[] _filters;
    private string _activeFilterID;

    #endregion

    #region Public properties

    /// <summary>
    /// Gets or sets the SubLayers.
    /// </summary>
    /// <value>
    /// The SubLayers.
    /// </value>
    public string[] SubLayers
    {
      get => _subLayers;
      set
      {
        _subLayers = value;
        RaisePropertyChanged(_xml_element_SubLayers);
      }
    }

    /// <summary>
    /// Gets or sets the DataConnection.
    /// </summary>
    /// <value>
    /// The data connection.
    /// </value>
    public CIMDataConnection DataConnection
    {
      get => _dataConnection;
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    /// <summary>
    /// Gets or sets the Filters.
    /// </summary>
    /// <value>
    /// The Filters.
    /// </value>
    public CIMObject3DRenderingFilter[] Filters
    {
      get => _filters;
      set
      {
        _filters = value;
        RaisePropertyChanged(_xml_element_Filters);
      }
    }

    /// <summary>
    /// Gets or sets the ActiveFilterID.
    /// </summary>
    /// <value>
    /// The ActiveFilterID.
    /// </value>
    public string ActiveFilterID
    {
      get => _activeFilterID;
      set
      {
        _activeFilterID = value;
        RaisePropertyChanged(_xml_element_ActiveFilterID);
      }
    }

    #endregion

    #region XML serialization implementation

    /// <summary>
    /// Read a CIMBuildingSceneLayer element from the provided XmlReader. All properties from the supplied XmlReader
    /// element that are not defined in the CIMBuildingSceneLayer element will be ignored. The reader is left on the end element.
    /// </summary>
    /// <param name="reader">The given XmlReader.</param>
    /// <returns></returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // The base class gets first chance at every element, so a child element sharing a name with
      // a base element is consumed by the base and never reaches these checks.
      if (reader.Name == _xml_element_SubLayers)
      {
        _subLayers = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }

      if (reader.Name == _xml_element_Filters)
      {
        _filters = reader.ReadCIMArrayElement<CIMObject3DRenderingFilter>();
        return true;
      }

      if (reader.Name == _xml_element_ActiveFilterID)
      {
        _activeFilterID = reader.ReadBasicElement<string>();
        return true;
      }

      // Returning false tells the caller the element is unknown to this class and its bases, so it
      // is skipped.
      return false;
    }

    /// <summary>
    /// Write xml elements into the underlying xml stream.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first so the element order matches what the read side and other
      // readers expect.
      base.WriteXmlElements(writer);

      writer.WriteArrayElement(_xml_element_SubLayers, _subLayers);
      writer.WriteElement<CIMDataConnection>(_xml_element_DataConnection, _dataConnection);
      writer.WriteArrayElement(_xml_element_Filters, _filters);
      writer.WriteElement(_xml_element_ActiveFilterID, _activeFilterID);
    }

    #endregion

    #region JSON serialization implementation

    /// <summary>
    ///  Serialize the CIMBuildingSceneLayer to a JObject under construction. 
    /// </summary>
    /// <param name="jObject">The JObject under construction.</param>
    /// <param name="settings">The serialization settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddSimpleArrayProperty(_json_property_subLayers, _subLayers);
      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_filters, _filters, settings);
      // Passing true here keeps the activeFilterID property present in the output even when the
      // value is null.
      jObject.AddValueProperty(_json_property_activeFilterID, _activeFilterID, true);
    }

    /// <summary>
    /// Deserialize the CIMBuildingSceneLayer members from the given JObject.
    /// </summary>
    /// <param name="jObject">The JObject from which to read.</param>
    /// <param name="settings">The deserialization settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each TrySet call leaves the field unchanged when the property is absent, so missing JSON
      // properties keep their prior values.
      jObject.TrySetSimpleArrayMember(_json_property_subLayers, ref _subLayers);
      jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_filters, ref _filters, settings);
      jObject.TrySetSimpleMember(_json_property_activeFilterID, ref _activeFilterID);
    }

    /// <summary>
    /// Creates a new CIMBuildingSceneLayer from the supplied JSON string.
    /// </summary>
    /// <param name="json">A JSON string representing a CIMBuildingSceneLayer.</param>
    /// <param name="settings">If not null, information about deserializing embedded CIM objects.</param>
    /// <returns>CIMBuildingSceneLayer instance.</returns>
    /// <remarks>
    /// Use JsonSerializationSettings to configure serialization; for example, use PrettyPrint to create formatted JSON.
    /// </remarks>
    public static CIMBuildingSceneLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBuildingSceneLayer>(json, settings);
    }

    /// <summary>
    /// Serialize a CIMBuildingSceneLayer to a JSON string.
    /// </summary>
    /// <param name="settings">Can be used to configure PrettyPrint formatting, and ensure inclusion of CIM type identifiers in the serialized output.</param>
    /// <returns>A JSON string representing this CIMBuildingSceneLayer.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    #endregion

    /// <summary>
    /// Create a copy of CIMBuildingSceneLayer.
    /// </summary>
    /// <returns>A copy of the CIMBuildingSceneLayer.</returns>
    public CIMBuildingSceneLayer Clone() => ProJsonUtils.Clone(this);

    /// <summary>
    /// Fields are read in the exact order Serialize writes them; a change to one side without the
    /// other misaligns every later field in the stream.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _subLayers = BinaryUtil.ReadStringArray(reader);
      // A stored object of another type becomes null here rather than throwing.
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      BinaryUtil.ReadCIMObjectArray(ref _filters, reader);
      // The string is prefixed by its character count, matching the size type used in Serialize.
      _activeFilterID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the identifier; the base is always called with false so the
      // stream holds a single identifier ahead of all fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteSimpleArray(_subLayers, writer);
      BinaryUtil.WriteCIMObject(_dataConnection, writer);
      BinaryUtil.WriteCIMObjectArray(_filters, writer);
      BinaryUtil.WriteString(_activeFilterID, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
  }
}
