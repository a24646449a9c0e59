using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A presentation page showing a map: its view, its resting state and the name of an animation to
  /// play automatically.
  /// </summary>
  public class CIMMapPresentationPage : CIMPresentationPage
  {
    #region Constructors
    public CIMMapPresentationPage() {}
    #endregion
    #region XmlProperty Name constants

    private const string _xml_element_MapView = "MapView";
    private const string _xml_element_RestingState = "RestingState";
    private const string _xml_element_AutoPlayAnimationName = "AutoPlayAnimationName";

    #endregion
    #region JSON Property Name constants

    private const string _json_property_mapView = "mapView";
    private const string _json_property_restingState = "restingState";
    private const string _json_property_autoPlayAnimationName = "autoPlayAnimationName";

    #endregion
    #region Members
    /// <summary>
    /// Nested CIM objects. Each is null until it is set or read.
    /// </summary>
    private CIMPresentationMapView _mapView;
    private CIMPresentationMapRestingState _restingState;
    private string _autoPlayAnimationName;

    #endregion
    #region Properties
    public CIMPresentationMapView MapView
    {
      get { return _mapView; }
      set
      {
        _mapView = value;
        // Notifications use the XML element name as the property name.
        RaisePropertyChanged(_xml_element_MapView);
      }
    }

    public CIMPresentationMapRestingState RestingState
    {
      get { return _restingState; }
      set
      {
        _restingState = value;
        RaisePropertyChanged(_xml_element_RestingState);
      }
    }

    public string AutoPlayAnimationName
    {
      get { return _autoPlayAnimationName; }
      set
      {
        _autoPlayAnimationName = value;
        RaisePropertyChanged(_xml_element_AutoPlayAnimationName);
      }
    }

    #endregion
    #region Read XML implementation
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_MapView)
      {
        // Nested objects are read as full CIM elements. Elements may arrive in any order.
        _mapView = reader.ReadCIMElement<CIMPresentationMapView>();
        return true;
      }

      if (reader.Name == _xml_element_RestingState)
      {
        _restingState = reader.ReadCIMElement<CIMPresentationMapRestingState>();
        return true;
      }

      if (reader.Name == _xml_element_AutoPlayAnimationName)
      {
        _autoPlayAnimationName = reader.ReadBasicElement<string>();
        return true;
      }

      // Unknown elements return false so the caller can skip or handle them.
      return false;
    }

    #endregion
    #region Write XML implementation
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // All three elements are written in a fixed order after the base elements.
      writer.WriteElement(_xml_element_MapView, _mapView, false);
      writer.WriteElement(_xml_element_RestingState, _restingState, false);
      writer.WriteElement(_xml_element_AutoPlayAnimationName, _autoPlayAnimationName, false);
    }

    #endregion
    #region CIM <=> JSON Implementation

    /// <summary>
    /// Serializes the current object to a JSON Object (JObject).
    /// </summary>
    /// <param name="jObject"> The JObject that will be serialized. </param>
    /// <param name="settings"> The <see cref="JsonSerializationSettings"/> that will be used to control serialization. </param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Nested objects are serialized with the same settings as this page.
      jObject.AddCIMObjectProperty(_json_property_mapView, _mapView, settings);
      jObject.AddCIMObjectProperty(_json_property_restingState, _restingState, settings);
      jObject.AddValueProperty(_json_property_autoPlayAnimationName, _autoPlayAnimationName, true);
    }

    /// <summary>
    /// Deserializes the specified JSON Object (JObject) to the current object.
    /// </summary>
    /// <param name="jObject"> The JObject that will be deserialized. </param>
    /// <param name="settings"> The <see cref="JsonDeserializationSettings"/> that will be used to control deserialization. </param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // A missing property leaves the current value, which is null on a new instance.
      jObject.TrySetCIMObjectMember<CIMPresentationMapView>(_json_property_mapView, ref _mapView, settings);
      jObject.TrySetCIMObjectMember<CIMPresentationMapRestingState>(_json_property_restingState, ref _restingState, settings);
      jObject.TrySetSimpleMember<string>(_json_property_autoPlayAnimationName, ref _autoPlayAnimationName);
    }

    /// <summary>
    /// Deserializes a JSON string into a new object.
    /// </summary>
    /// <param name="json">
    /// The JSON string.
    /// </param>
    /// <param name="settings">
    /// Can be null. When not null, these settings will be used to deserialize the object.
    /// </param>
    /// <returns>
    /// The object created from the <paramref name="json"/> is returned.
    /// </returns>
    public static CIMMapPresentationPage FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMMapPresentationPage>(settings);
    }

    /// <summary>
    /// Returns this object serialized as a JSON string.
    /// </summary>
    /// <param name="settings">
    /// Can be null. When not null, these settings will be used to serialize the object.
    /// </param>
    /// <returns>
    /// A JSON string is returned.
    /// </returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Makes a deep copy of the current object.
    /// <para/>This method serializes the current object to a JSON string and then creates a new object from that string.
    /// </summary>
    /// <returns>
    /// A copy of the object.
    /// </returns>
    public CIMMapPresentationPage Clone()
    {
      return JsonUtils.Clone<CIMMapPresentationPage>(this);
    }
    #endregion
    #region Binary Read
    /// <summary>
    /// Must read in the order Serialize writes: base, map view, resting state, then the animation
    /// name.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The "as" cast gives null if the stored object is of another type, rather than throwing.
      _mapView = BinaryUtil.ReadCIMObject(reader) as CIMPresentationMapView;
      _restingState = BinaryUtil.ReadCIMObject(reader) as CIMPresentationMapRestingState;
      _autoPlayAnimationName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion
    #region Binary Write
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only at the top level. The base always receives false.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Each nested object is written through WriteCIMObject, which ReadCIMObject reads back.
      BinaryUtil.WriteCIMObject(_mapView, writer);
      BinaryUtil.WriteCIMObject(_restingState, writer);
      BinaryUtil.WriteString(_autoPlayAnimationName, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
    #region ICIMRequiresRootObject Implementation
    #endregion
    #region ICIMCLSID Implementation
    /// <summary>
    /// Binary type id for this page. Changing it breaks reading of existing data.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(unchecked((int)401968801), unchecked((short)39762), unchecked((short)17390), 179, 106, 110, 52, 214, 125, 19, 196);
    #endregion
  }
}
