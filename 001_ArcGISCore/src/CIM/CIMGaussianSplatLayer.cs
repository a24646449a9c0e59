using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMGaussianSplatLayer is a layer that contains rendered Gaussian Splat raster.
  /// </summary>
  public class CIMGaussianSplatLayer : CIMBaseLayer
  {
    /// <summary>
    /// Type identifier written ahead of the body when Serialize is called with writeCLSID true; it
    /// must stay stable or existing binary data will no longer map to this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1621755687u, 63679, 19194, 172, 32, 147, 54, 179, 18, 244, 10);

    #region XML constant definitions

    /// <summary>
    /// These names are also the property-changed keys raised by the setters, so renaming one
    /// changes both the XML element and the notification name.
    /// </summary>
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_Snappable = "Snappable";

    #endregion

    #region JSON constant definitions

    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_snappable = "snappable";

    #endregion

    #region Member variables

    private CIMDataConnection _dataConnection;
    private bool _snappable;

    #endregion

    #region Public properties

    /// <summary>
    /// DataConnection.
    /// </summary>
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
    /// Whether to snap or not.
    /// </summary>
    public bool Snappable
    {
      get => _snappable;
      set
      {
        _snappable = value;
        RaisePropertyChanged(_xml_element_Snappable);
      }
    }

    #endregion

    #region XML serialization implementation

    /// <summary>
    /// Read a CIMGaussianSplatLayer element from the provided XmlReader. All properties from the supplied XmlReader
    /// element that are not defined in the CIMGaussianSplatLayer element will be ignored. The reader is left on the end element.
    /// </summary>
    /// <param name="reader">The given XmlReader.</param>
    /// <returns></returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // The base class gets first chance at every element, so only names it declines reach these
      // checks.
      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }

      if (reader.Name == _xml_element_Snappable)
      {
        _snappable = reader.ReadBasicElement<bool>();
        return true;
      }

      // Returning false marks the element as unknown to this class and its bases, so it is
      // skipped.
      return false;
    }

    /// <summary>
    /// Write xml elements into the underlying xml stream.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first so the element order matches the read side.
      base.WriteXmlElements(writer);
      writer.WriteElement<CIMDataConnection>(_xml_element_DataConnection, _dataConnection);
      writer.WriteElement(_xml_element_Snappable, _snappable);
    }

    #endregion

    #region JSON serialization implementation

    /// <summary>
    ///  Serialize the CIMGaussianSplatLayer to a JObject under construction. 
    /// </summary>
    /// <param name="jObject">The JObject under construction.</param>
    /// <param name="settings">The serialization settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      // Passing false lets the helper apply its default-value handling for snappable according to
      // the settings.
      jObject.AddValueProperty(_json_property_snappable, _snappable, false, settings);
    }

    /// <summary>
    /// Deserialize the CIMGaussianSplatLayer members from the given JObject.
    /// </summary>
    /// <param name="jObject">The JObject from which to read.</param>
    /// <param name="settings">The deserialization settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // A property absent from the JSON leaves the field at its existing value.
      jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetSimpleMember(_json_property_snappable, ref _snappable);
    }

    /// <summary>
    /// Creates a new CIMGaussianSplatLayer from the supplied JSON string.
    /// </summary>
    /// <param name="json">A JSON string representing a CIMGaussianSplatLayer.</param>
    /// <param name="settings">If not null, information about deserializing embedded CIM objects.</param>
    /// <returns>CIMGaussianSplatLayer instance.</returns>
    /// <remarks>
    /// Use JsonSerializationSettings to configure serialization; for example, use PrettyPrint to create formatted JSON.
    /// </remarks>
    public static CIMGaussianSplatLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGaussianSplatLayer>(json, settings);
    }

    /// <summary>
    /// Serialize a CIMGaussianSplatLayer to a JSON string.
    /// </summary>
    /// <param name="settings">Can be used to configure PrettyPrint formatting, and ensure inclusion of CIM type identifiers in the serialized output.</param>
    /// <returns>A JSON string representing this CIMGaussianSplatLayer.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    #endregion

    /// <summary>
    /// Create a copy of CIMGaussianSplatLayer.
    /// </summary>
    /// <returns>A copy of the CIMGaussianSplatLayer.</returns>
    public CIMGaussianSplatLayer Clone() => ProJsonUtils.Clone(this);

    /// <summary>
    /// Fields are read in the same order Serialize writes them; changing one side alone misaligns
    /// the stream.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // A stored object that is not a CIMDataConnection becomes null here rather than throwing.
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      // The default of true is the value used by the helper when the stored variant yields none.
      _snappable = BinaryUtil.ReadVariantBool(reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the identifier; the base always gets false so a single
      // identifier precedes the fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_dataConnection, writer);
      BinaryUtil.WriteVariantBool(_snappable, writer);
    }
  }
}
