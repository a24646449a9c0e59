using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

// WARNING - DO NOT MODIFY !!!
// This file is auto-generated from the ArcGIS.Core API documentation and should not be modified.
// If you modify this file, your change will likely be overwritten !

namespace ArcGIS.Core.CIM
{
  /// <summary>The CIM Scene Data Connection contains the meta-data for specifying additional custom parameters to the CIM Scene Data Connection.</summary>
  /// <remarks><para><c>|CLSID|</c> <c>{2946d961-5b4c-4494-bd0d-5c1191023e99}</c></para><para><b>Instantiable Since:</b> ArcGIS Pro 3.8.0</para></remarks>
  public class CIMSceneDataConnection : CIMDataConnection
  {
    #region Class Constants
    private const string _xml_element_CustomParameters = @"CustomParameters";
    private const string _xml_element_URI = @"URI";

    // Serialization Constants
    private const string _json_property_customParameters = @"customParameters";
    /// <summary>
    /// The JSON name uRI is used exactly as spelled. Existing JSON only round-trips if it stays
    /// unchanged.
    /// </summary>
    private const string _json_property_uRI = @"uRI";

    internal static Guid CLSID { get; } = new Guid("2946d961-5b4c-4494-bd0d-5c1191023e99");
    #endregion

    #region Class Fields
    /// <summary>
    /// Both fields are null until they are set or read from stored data.
    /// </summary>
    private CIMStringMap[] _customParameters;
    private string _uRI;
    #endregion

    #region CIM Property Methods

    /// <summary>Gets or sets custom parameters.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 3.8.0</para></remarks>
    /// <value>The custom parameters.</value>
    public CIMStringMap[] CustomParameters
    {
      get
      {
        return _customParameters;
      }
      set
      {
        // The setter stores the caller's array itself. Later changes to its elements raise no
        // notification.
        _customParameters = value;
        RaisePropertyChanged(_xml_element_CustomParameters);
      }
    }

    /// <summary>Gets or sets the URI of the service.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 3.8.0</para></remarks>
    /// <value>The URI.</value>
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

    #region Protected XML Serialization Support
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        { return true; }

      if (reader.Name == _xml_element_CustomParameters)
      {
        _customParameters = XmlReaderExtensions.ReadCIMArrayElement<CIMStringMap>(reader);
        return true;

      }
      if (reader.Name == _xml_element_URI)
      {
                _uRI = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;

      }
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
            base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteArrayElement<CIMStringMap>(writer, _xml_element_CustomParameters, _customParameters, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_URI, _uRI, false);

    }

    #endregion

    #region Internal JSON Serialization Support
    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_customParameters, _customParameters, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_uRI, _uRI, true);

    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetCIMObjectArrayMember<CIMStringMap>(jObject, _json_property_customParameters, ref _customParameters, settings);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_uRI, ref _uRI);

    }
  
    #endregion

    #region FromJson - Static CIM Initializer
    /// <summary>Factory method that initializes an instance of the class from JSON</summary>
    /// <param name="json">JSON specification used to initialize an instance of the object</param>
    /// <param name="settings">Used for settings and configuration values used during JSON deserialization</param>
    /// <returns>Returns a new instance of CIMSceneDataConnection class that is initialized from JSON</returns>
    public static CIMSceneDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSceneDataConnection>(json, settings);
    }
    #endregion
  
    #region ToJson - Instance method for CIM object
    /// <summary>Converts a CIM object instant to JSON</summary>
    /// <param name="settings">Used for settings and configuration values used during JSON serialization</param>
    /// <returns>Returns a JSON based representation of a CIM data object</returns>
    [DisableGuardedDispose]
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone - Creates a deep copy of the current instance
    /// <summary>Creates a deep copy of the current instance.</summary>
    /// <returns>Returns a deep copy of the current instance.</returns>
    [CIMProperty(false, false)]
    [DisableGuardedDispose]
    public new CIMSceneDataConnection Clone()
    {
      // This is declared new, not override, so a base-typed reference reaches the base Clone
      // instead.
      return ProJsonUtils.Clone<CIMSceneDataConnection>(this);
    }
    #endregion
  
    #region Internal Binary Serialization Support
    /// <exclude />
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // In binary, URI comes before CustomParameters, the reverse of the XML and JSON order. These
      // reads must match Serialize, not the other formats.
      _uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadCIMObjectArray(ref _customParameters, reader);
    }

    /// <exclude />
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID. The base is passed false to avoid writing a
      // second one.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, writeCLSID: false);

      // The string's length prefix counts characters. Deserialize must read it with the same size
      // type, or every later field shifts.
      BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_customParameters, writer);
    }
    #endregion
  }
}
