/*
 * Describes a relationship type by adding an array of CIMKGRelationshipTypeEndpoint objects to
 * everything inherited from CIMKGType. XML, JSON and binary each have a reading method and a
 * writing method. Each of these lets the base class handle its fields first and then handles the
 * endpoint array.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMKGRelationshipType class.
  /// </summary>
  public class CIMKGRelationshipType : CIMKGType
  {
    public CIMKGRelationshipType() {}
    #region Xml element names

    private const string _xml_element_Endpoints = "Endpoints";
    #endregion
    #region Json property names

    private const string _json_property_endpoints = "endpoints";
    #endregion

    #region Public properties

    /// <summary>
    /// Each endpoint is a full CIMObject, so this array is read and written with the CIM object
    /// array helpers rather than the simple-value ones.
    /// </summary>
    private CIMKGRelationshipTypeEndpoint[] _endpoints;
    public CIMKGRelationshipTypeEndpoint[] Endpoints
    {
      get => _endpoints;
      set
      {
        _endpoints = value;
        RaisePropertyChanged(_xml_element_Endpoints);
      }
    }
    #endregion
    #region XML

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      // An exact, case-sensitive match on "Endpoints" is the only element this class adds; any
      // other name not handled by the base returns false.
      if (reader.Name == _xml_element_Endpoints)
      {
        // Assigns the field directly, so loading raises no PropertyChanged event.
        _endpoints = reader.ReadCIMArrayElement<CIMKGRelationshipTypeEndpoint>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_Endpoints, _endpoints, isRequired: false);
    }
    #endregion
    #region JSON

    #region SerializeAndDeserialize

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Passes the settings down so each endpoint is serialized with the same options as this
      // object.
      jObject.AddCIMObjectArrayProperty(_json_property_endpoints, _endpoints, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectArrayMember(_json_property_endpoints, ref _endpoints, settings);
    }
    #endregion
    #region Methods
    public static CIMKGRelationshipType FromJson(string json, JsonDeserializationSettings settings = null) =>
      json.FromJson<CIMKGRelationshipType>(settings);

    public override string ToJson(JsonSerializationSettings settings = null) =>
      JsonUtils.ToJson(this, settings);

    public CIMKGRelationshipType Clone() => ProJsonUtils.Clone<CIMKGRelationshipType>(this);
    #endregion
    #endregion
    #region Binary

    /// <summary>
    /// Declared with new because the base class has its own CLSID; Serialize writes this one.
    /// </summary>
    internal static new Guid CLSID { get; } = new Guid("68DCCCC4-55D0-4301-BD69-F1CFF14C845D");

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Must run after base.Deserialize so the reader sits exactly where Serialize wrote the
      // endpoint array.
      BinaryUtil.ReadCIMObjectArray(ref _endpoints, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // The endpoint array is written last, after base fields, matching the read order above.
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObjectArray(_endpoints, writer);
    }
    #endregion
  }
}
