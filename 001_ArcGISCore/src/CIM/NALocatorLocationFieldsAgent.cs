/*
 * Describes a network-analysis locator agent that holds only field names: the source ID, OID,
 * position, side and location-ranges fields. These five strings round-trip through XML, JSON and
 * binary serialization. The XML and JSON paths each let the NALocatorAgent base handle its members
 * first and then add these. The binary path is delegated to BinaryUtil with the class identifier.
 * Deserialization assigns the backing fields directly, so loading raises no property-change
 * notifications, while every public setter does raise one.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public sealed class NALocatorLocationFieldsAgent : NALocatorAgent
  {
    #region Consts

    /// <summary>
    /// XML element names; the setters also use these as the property names in change notifications.
    /// </summary>
    private const string XmlElementNameSourceIDFieldName = "SourceIDFieldName";
    private const string XmlElementNameOIDFieldName = "OIDFieldName";
    private const string XmlElementNamePositionFieldName = "PositionFieldName";
    private const string XmlElementNameSideFieldName = "SideFieldName";
    private const string XmlElementNameLocationRangesFieldName = "LocationRangesFieldName";

    /// <summary>
    /// JSON keys are camelCase versions of the XML names, except the OID key, which is written as
    /// "oidFieldName" with the prefix fully lowercased.
    /// </summary>
    private const string JsonElementNameSourceIDFieldName = "sourceIDFieldName";
    private const string JsonElementNameOIDFieldName = "oidFieldName";
    private const string JsonElementNamePositionFieldName = "positionFieldName";
    private const string JsonElementNameSideFieldName = "sideFieldName";
    private const string JsonElementNameLocationRangesFieldName = "locationRangesFieldName";
    #endregion
   #region Member Variables
    /// <summary>
    /// There is no explicit constructor, so all five names stay null until they are set or
    /// deserialized.
    /// </summary>
    private string _sourceIdFieldName;
    private string _oidFieldName;
    private string _positionFieldName;
    private string _sideFieldName;
    private string _locationRangesFieldName;
    #endregion

    #region Properties

    /// <summary>
    /// All five setters are public, and each raises a change notification named after the matching
    /// XML element.
    /// </summary>
    public string SourceIDFieldName
    {
      get { return _sourceIdFieldName; }
      set
      {
        _sourceIdFieldName = value;
        RaisePropertyChanged(XmlElementNameSourceIDFieldName);
      }
    }

    public string OIDFieldName
    {
      get { return _oidFieldName; }
      set
      {
        _oidFieldName = value;
        RaisePropertyChanged(XmlElementNameOIDFieldName);
      }
    }

    public string PositionFieldName
    {
      get { return _positionFieldName; }
      set
      {
        _positionFieldName = value;
        RaisePropertyChanged(XmlElementNamePositionFieldName);
      }
    }

    public string SideFieldName
    {
      get { return _sideFieldName; }
      set
      {
        _sideFieldName = value;
        RaisePropertyChanged(XmlElementNameSideFieldName);
      }
    }

    public string LocationRangesFieldName
    {
      get { return _locationRangesFieldName; }
      set
      {
        _locationRangesFieldName = value;
        RaisePropertyChanged(XmlElementNameLocationRangesFieldName);
      }
    }
   #endregion

    #region CIM Serialization

    /// <summary>
    /// Read Xml element values.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class is tried first; an element it consumes never reaches the name checks below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == XmlElementNameSourceIDFieldName)
      {
        // The field is written directly rather than through the setter, so reading produces no
        // change notification.
        _sourceIdFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == XmlElementNameOIDFieldName)
      {
        _oidFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == XmlElementNamePositionFieldName)
      {
        _positionFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == XmlElementNameSideFieldName)
      {
        _sideFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == XmlElementNameLocationRangesFieldName)
      {
        _locationRangesFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      // False tells the caller that neither the base nor this class recognised the element.
      return false;
    }

    /// <summary>
    /// Write Xml element values.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements come first; after them the five field names are written in this fixed order.
      base.WriteXmlElements(writer);

      writer.WriteElement(XmlElementNameSourceIDFieldName, _sourceIdFieldName, false);
      writer.WriteElement(XmlElementNameOIDFieldName, _oidFieldName, false);
      writer.WriteElement(XmlElementNamePositionFieldName, _positionFieldName, false);
      writer.WriteElement(XmlElementNameSideFieldName, _sideFieldName, false);
      writer.WriteElement(XmlElementNameLocationRangesFieldName, _locationRangesFieldName, false);
    }
    #endregion

    #region JSON Seserialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Every member here is a string and uses the overload without settings, so nothing in this
      // class is passed the serialization settings.
      jObject.AddValueProperty(JsonElementNameSourceIDFieldName, _sourceIdFieldName, false);
      jObject.AddValueProperty(JsonElementNameOIDFieldName, _oidFieldName, false);
      jObject.AddValueProperty(JsonElementNamePositionFieldName, _positionFieldName, false);
      jObject.AddValueProperty(JsonElementNameSideFieldName, _sideFieldName, false);
      jObject.AddValueProperty(JsonElementNameLocationRangesFieldName, _locationRangesFieldName, false);
    }

    internal override void Deserialize(JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The by-ref fields are written directly by the helper, bypassing the setters and their
      // notifications.
      jObject.TrySetSimpleMember(JsonElementNameSourceIDFieldName, ref _sourceIdFieldName);
      jObject.TrySetSimpleMember(JsonElementNameOIDFieldName, ref _oidFieldName);
      jObject.TrySetSimpleMember(JsonElementNamePositionFieldName, ref _positionFieldName);
      jObject.TrySetSimpleMember(JsonElementNameSideFieldName, ref _sideFieldName);
      jObject.TrySetSimpleMember(JsonElementNameLocationRangesFieldName, ref _locationRangesFieldName);
    }
    #endregion

    #region JSON Serialization

    /// <summary>
    /// Create an instance from the json string.
    /// </summary>
    public static NALocatorLocationFieldsAgent FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Parsing is done by JsonUtils, typed to this class.
      return JsonUtils.FromJson<NALocatorLocationFieldsAgent>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Binary serialization is delegated entirely to BinaryUtil; no field handling happens here.
      Core.Internal.CIM.BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      Core.Internal.CIM.BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
    }

    /// <summary>
    /// Static type identifier shared by all instances and passed to BinaryUtil through CLSID.
    /// </summary>
    private static System.Guid kCLSID = new System.Guid(2491002866, 32734, 19545, 183, 81, 12, 202, 211, 139, 8, 158);

    internal static System.Guid CLSID
    {
      get { return kCLSID; }
    }

    #endregion
  }
}
