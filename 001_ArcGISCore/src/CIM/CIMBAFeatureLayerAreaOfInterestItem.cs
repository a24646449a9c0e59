using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// An area of interest item that refers to a feature layer by a URI string.
  /// </summary>
  public class CIMBAFeatureLayerAreaOfInterestItem : CIMBAAreaOfInterestItem
  {
    private const string _xml_element_URI = @"URI";

    /// <summary>
    /// The JSON key is spelled "uRI". Saved JSON uses that exact spelling, so it cannot be
    /// corrected without breaking reads of existing data.
    /// </summary>
    private const string _json_property_uRI = @"uRI";

    #region Internal

    /// <summary>
    /// Binary type id for this item type. It must stay fixed for saved data to keep loading.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(2289166653U, 57147, 18582, (byte)163, (byte)109, (byte)64, (byte)114, (byte)15, (byte)94, (byte)59, (byte)155);

    #region Fields
    private string _uRI = null;
    #endregion

    #region Properties

    #region URI
    public string URI 
    {
      get
      {
        return _uRI;
      }
      set
      {
        _uRI = value;
        RaisePropertyChanged(_xml_element_URI);
      }
    }
    #endregion
    #endregion  // Properties
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ArcGIS.Core.CIM.CIMBAFeatureLayerAreaOfInterestItem"/> class.
    /// </summary>
    public CIMBAFeatureLayerAreaOfInterestItem ()
    {
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Base elements are tried first. Returns false for anything other than URI.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_URI)
      {
        _uRI = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_URI, _uRI, false); 
    }
    #endregion

    #region JSON support

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_uRI, _uRI);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A missing "uRI" key leaves the field unchanged, which is null on a new instance.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_uRI, ref _uRI);
    }
    /// <summary>
    /// Creates a new instance of the <see cref="ArcGIS.Core.CIM.CIMBAFeatureLayerAreaOfInterestItem"/> class and populates the public properties
    /// based on the JSON document provided.
    /// </summary>
    /// <param name="json">The JSON document to parse.</param>
    /// <param name="settings">Settings that control JSON serialization. <seealso cref="ArcGIS.Core.CIM.JsonDeserializationSettings"/>.</param>
    /// <exception cref="System.ArgumentException">If the JSON representation is malformed, or if the expected type information cannot be found in the JSON document.</exception>
    /// <returns>A new instance of CIMBAFeatureLayerAreaOfInterestItem.</returns>
    public static CIMBAFeatureLayerAreaOfInterestItem FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBAFeatureLayerAreaOfInterestItem>(json, settings);
    }
    /// <summary>
    /// Serializes the CIMBAFeatureLayerAreaOfInterestItem object to JSON format.
    /// </summary>
    /// <param name="settings">Settings that control JSON serialization. <seealso cref="ArcGIS.Core.CIM.JsonSerializationSettings"/>.</param>
    /// <returns>JSON string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Performs a deep copy of the CIMBAFeatureLayerAreaOfInterestItem object including all of its memberwise contents.
    /// </summary>
    /// <returns>CIMBAFeatureLayerAreaOfInterestItem.</returns>
    public CIMBAFeatureLayerAreaOfInterestItem Clone()
    {
      return ProJsonUtils.Clone<CIMBAFeatureLayerAreaOfInterestItem>(this);
    }
    #endregion

    #region Binary support

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// The GUID is written only when writeCLSID is true. After the base fields, the URI is written
    /// as a string with a character count, which Deserialize reads back the same way.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
    #endregion  // Internal
  }
}
