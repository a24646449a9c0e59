using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Trajectory Feature SubLayer
  /// </summary>  
  [CIMDefinitionCodeGen(),ClassInterface(ClassInterfaceType.None), Guid(ClassGuids.CIMFeatureTrajectorySubLayer)]
  public class CIMFeatureTrajectorySubLayer : CIMFeatureLayer
  {
    #region Constructors
    /// <summary>
    /// Constructs a new instance of a <see cref="CIMFeatureTrajectorySubLayer"/> object.
    /// </summary>
    public CIMFeatureTrajectorySubLayer() { }
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets the trajectory sublayer type.
    /// </summary>
    /// <value>
    /// The trajectory sublayer.
    /// </value>
    public ArcGIS.Core.CIM.TrajectorySubLayerType TrajectorySubLayerType
    {
      get { return _trajectorySubLayerType; }
      set
      {
        _trajectorySubLayerType = value;
        RaisePropertyChanged(_xml_element_TrajectorySubLayerType);
      }
    }
    /// <summary>
    /// Without a stored value this is the enum's zero value, which applies whenever the XML or JSON
    /// omits the member.
    /// </summary>
    private TrajectorySubLayerType _trajectorySubLayerType;

    #endregion Properties

    #region ReadXml
    private const string _xml_element_TrajectorySubLayerType = "TrajectorySubLayerType";

    /// <summary>
    /// Reads the xml element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>
    /// <c>true</c> if reader knew the element; otherwise <c>false</c>
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Only the sublayer type is added here; all other layer elements are handled by the
      // CIMFeatureLayer reader above.
      if (reader.Name == _xml_element_TrajectorySubLayerType)
      {
        _trajectorySubLayerType = reader.ReadBasicElement<TrajectorySubLayerType>();
        return true;
      }
      return false;
    }
    #endregion ReadXml

    #region WriteXml
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_TrajectorySubLayerType, _trajectorySubLayerType, false);
    }
    #endregion WriteXml

    #region Json Serialization

    private const string _json_property_trajectorySubLayerType = "trajectorySubLayerType";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Written as the member name, so the text in stored JSON has to stay a valid
      // TrajectorySubLayerType name.
      jObject[_json_property_trajectorySubLayerType] = _trajectorySubLayerType.ToString();
    }

    #endregion Json Serialization

    #region Json Deserialization

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // When the member is missing, the field keeps its current value instead of being reset.
      jObject.TrySetEnumMember<TrajectorySubLayerType>(_json_property_trajectorySubLayerType, ref _trajectorySubLayerType);
    }

    /// <summary>
    /// Create an object from the JSON string provided.
    /// </summary>
    /// <param name="json">The JSON string representing the object.</param>
    /// <param name="settings">(Optional) The settings.</param>
    /// <returns>An instances of the object.</returns>
    public new static CIMFeatureTrajectorySubLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFeatureTrajectorySubLayer>(json, settings);
    }

    /// <summary>
    /// Serialize the element instance to JSON.
    /// </summary>
    /// <param name="settings">(Optional) The serialization settings.</param>
    /// <returns>The element instance as JSON.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    #endregion JSon Deserialization

    #region Duplicating
    /// <summary>
    /// Create a deep copy (clone) of this instance.
    /// </summary>
    public new CIMFeatureTrajectorySubLayer Clone()
    {
      // A JSON round trip means every inherited layer setting is copied as well, through the base
      // serializers.
      return ProJsonUtils.Clone<CIMFeatureTrajectorySubLayer>(this);
    }
    #endregion

    #region Binary Deserialization

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Read after all the base layer data, since Serialize writes the base first with no class
      // identifier of its own.
      _trajectorySubLayerType = (TrajectorySubLayerType)reader.ReadInt32();
    }
    #endregion Binary Deserialization

    #region Persistence Type 
    static internal Guid CLSID { get; } = new Guid(3958948483, 40569, 18146, 152, 15, 204, 127, 159, 9, 21, 22);
    #endregion Persistence Type
    #region Binary Serialization
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the identifier; the base serializer gets false so that it
      // is not written twice.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Stored as a 32-bit integer, so renumbering enum members would change how older binary data
      // is read.
      writer.Write(Convert.ToInt32(_trajectorySubLayerType));
    }
    #endregion Binary Serialization
  }
}
