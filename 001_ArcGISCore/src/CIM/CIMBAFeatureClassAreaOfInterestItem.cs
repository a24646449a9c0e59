using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// An area of interest item that points to its data through a standard data connection.
  /// </summary>
  public class CIMBAFeatureClassAreaOfInterestItem : CIMBAAreaOfInterestItem
  {
    private const string _xml_element_DataConnection = @"DataConnection";

    private const string _json_property_dataConnection = @"dataConnection";

    #region Internal

    /// <summary>
    /// Binary type id for this item type. It must stay fixed for saved data to keep loading.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1911556202, 20473, 19476, (byte)146, (byte)254, (byte)227, (byte)124, (byte)219, (byte)60, (byte)180, (byte)140);

    #region Fields
    private CIMStandardDataConnection _dataConnection = null;
    #endregion

    #region Properties

    #region DataConnection
    public CIMStandardDataConnection DataConnection 
    {
      get
      {
        return _dataConnection;
      }
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }
    #endregion
    #endregion  // Properties
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ArcGIS.Core.CIM.CIMBAFeatureClassAreaOfInterestItem"/> class.
    /// </summary>
    public CIMBAFeatureClassAreaOfInterestItem ()
    {
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Base elements are tried first. Returns false for anything other than DataConnection.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = XmlReaderExtensions.ReadCIMElement<CIMStandardDataConnection>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<CIMStandardDataConnection>(writer, _xml_element_DataConnection, _dataConnection, false); 
    }
    #endregion

    #region JSON support

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The connection is written as a nested object with the same settings, so its own type
      // information goes with it.
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_dataConnection, _dataConnection, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_dataConnection, ref _dataConnection, settings);
    }
    /// <summary>
    /// Creates a new instance of the <see cref="ArcGIS.Core.CIM.CIMBAFeatureClassAreaOfInterestItem"/> class and populates the public properties
    /// based on the JSON document provided.
    /// </summary>
    /// <param name="json">The JSON document to parse.</param>
    /// <param name="settings">Settings that control JSON serialization. <seealso cref="ArcGIS.Core.CIM.JsonDeserializationSettings"/>.</param>
    /// <exception cref="System.ArgumentException">If the JSON representation is malformed, or if the expected type information cannot be found in the JSON document.</exception>
    /// <returns>A new instance of CIMBAFeatureClassAreaOfInterestItem.</returns>
    public static CIMBAFeatureClassAreaOfInterestItem FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBAFeatureClassAreaOfInterestItem>(json, settings);
    }
    /// <summary>
    /// Serializes the CIMBAFeatureClassAreaOfInterestItem object to JSON format.
    /// </summary>
    /// <param name="settings">Settings that control JSON serialization. <seealso cref="ArcGIS.Core.CIM.JsonSerializationSettings"/>.</param>
    /// <returns>JSON string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Performs a deep copy of the CIMBAFeatureClassAreaOfInterestItem object including all of its memberwise contents.
    /// </summary>
    /// <returns>CIMBAFeatureClassAreaOfInterestItem.</returns>
    public CIMBAFeatureClassAreaOfInterestItem Clone()
    {
      return ProJsonUtils.Clone<CIMBAFeatureClassAreaOfInterestItem>(this);
    }
    #endregion

    #region Binary support

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // A stored object that is not a CIMStandardDataConnection comes back as null through the as
      // cast.
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMStandardDataConnection;
    }

    /// <summary>
    /// The GUID is written only at the top level, and the base fields are written without their own
    /// id. The field order must match Deserialize.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_dataConnection, writer);
    }
    #endregion
    #endregion  // Internal
  }
}
