/*
 * Holds a network analysis solver's directions settings and moves them between object, XML and
 * JSON forms. Each setting lives in a private backing field that both the read-only public
 * properties and the serializers use. The XML and JSON readers write the fields directly, so
 * loading raises no property-change notifications. Every read and write method calls the base
 * class first and then handles only the directions settings. The writers leave out settings at
 * their default or empty value, and the readers leave a field as it is when its element is not
 * handled.
 */
#nullable disable
using System;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///<summary>A base class for solvers that can generate directions.</summary>
  public abstract class NADirectionsCapableSolverDefinition : NASolverDefinition
  {
    #region fields xml
    /// <summary>
    /// XML element names. ReadXmlElement compares them with reader.Name, and WriteXmlElements uses
    /// them as tags. Several setters also pass them as property names for change notification,
    /// which only works while each string equals its property's name.
    /// </summary>
    private const string XmlElementNameDirectionsEnabled = "DirectionsEnabled";
    private const string XmlElementNameDirectionsLengthUnits = "DirectionsLengthUnits";
    private const string XmlElementNameDirectionsTimeAttributeName = "DirectionsTimeAttributeName";
    private const string XmlElementNameDirectionsLengthAttributeName = "DirectionsLengthAttributeName";
    private const string XmlElementNameDirectionsLanguage = "DirectionsLanguage";
    private const string XmlElementNameDirectionsStyle = "DirectionsStyle";
    private const string XmlElementNameDirectionsOutputType = "DirectionsOutputType";
    private const string XmlElementNameDirectionsOutputSpatialReference = "DirectionsOutputSpatialReference";
    #endregion
    #region fields json
    /// <summary>
    /// camelCase JSON keys used by Serialize and Deserialize. They are kept apart from the XML
    /// names, so the two formats can be renamed independently.
    /// </summary>
    private const string JsonElementNameDirectionsEnabled = "directionsEnabled";
    private const string JsonElementNameDirectionsLengthUnits = "directionsLengthUnits";
    private const string JsonElementNameDirectionsTimeAttributeName = "directionsTimeAttributeName";
    private const string JsonElementNameDirectionsLengthAttributeName = "directionsLengthAttributeName";
    private const string JsonElementNameDirectionsLanguage = "directionsLanguage";
    private const string JsonElementNameDirectionsStyle = "directionsStyle";
    private const string JsonElementNameDirectionsOutputType = "directionsOutputType";
    private const string JsonElementNameDirectionsOutputSpatialReference = "directionsOutputSpatialReference";
    #endregion

    #region members retrieved from POCO

    /// <summary>
    /// Backing fields shared by the properties and all four serialization methods. The serializers
    /// read and assign these directly rather than going through the private setters.
    /// </summary>
    private Boolean _isDirectionsGenerationEnabled;
    private esriNetworkAttributeUnits _directionsLengthUnitsEnumValue;
    private string _directionsTimeAttributeName;
    private string _directionsLengthAttributeName;
    private string _directionsLanguage;
    private string _directionsStyleName;
    private esriDirectionsOutputType _directionsOutputTypeEnumValue;
    private Geometry.SpatialReference _directionsOutputSpatialReference;
    #endregion

    #region public properties

    /// <summary>Indicates whether directions are available. Built from the DirectionsEnabled property of the server.</summary>
    public bool IsDirectionsGenerationEnabled
    {
      get { return _isDirectionsGenerationEnabled; }
      private set
      {
        _isDirectionsGenerationEnabled = value;
        // Passes a literal property name because no constant spells
        // "IsDirectionsGenerationEnabled"; the XML element name is "DirectionsEnabled".
        RaisePropertyChanged("IsDirectionsGenerationEnabled");
      }
    }
    ///<summary>Indicates the unit system to use for returned travel lengths in directions. Built from the DirectionsLengthUnits property of the server.</summary>
    public esriNetworkAttributeUnits DirectionsLengthUnits
    {
      get { return _directionsLengthUnitsEnumValue; }
      private set
      {
        _directionsLengthUnitsEnumValue = value;
        // The XML element constant doubles as the property name here. Renaming either the property
        // or the element would silently stop listeners from matching the notification.
        RaisePropertyChanged(XmlElementNameDirectionsLengthUnits);
      }
    }
    ///<summary>Indicates the name of the time-based network attribute to use for calculating travel durations in directions.</summary>
    public string DirectionsTimeAttributeName
    {
      get { return _directionsTimeAttributeName; }
      private set
      {
        _directionsTimeAttributeName = value;
        RaisePropertyChanged(XmlElementNameDirectionsTimeAttributeName);
      }
    }
    ///<summary>Indicates the name of the length-based network attribute to use for calculating travel lengths in the directions response. </summary>
    ///<remarks>If left blank, the attribute defined as the Shape_length system field of the subtype for the input network locations is used.If that attribute is unavailable, the impedance attribute is used.</remarks>
    public string DirectionsLengthAttributeName
    {
      get { return _directionsLengthAttributeName; }
      private set
      {
        _directionsLengthAttributeName = value;
        RaisePropertyChanged(XmlElementNameDirectionsLengthAttributeName);
      }
    }
    ///<summary>Indicates the language used for displaying directions strings.</summary>
    public string DirectionsLanguage
    {
      get { return _directionsLanguage; }
      private set
      {
        _directionsLanguage = value;
        RaisePropertyChanged(XmlElementNameDirectionsLanguage);
      }
    }
    ///<summary>Indicates the name of the style to use for formatting directions strings.</summary>
    public string DirectionsStyleName
    {
      get { return _directionsStyleName; }
      private set
      {
        _directionsStyleName = value;
        // Uses a literal because the XML element is named "DirectionsStyle" while the property is
        // DirectionsStyleName, so the constant would report the wrong name.
        RaisePropertyChanged("DirectionsStyleName");
      }
    }
    ///<summary>Indicates the type of directions for a route solve operation</summary>
    public esriDirectionsOutputType DirectionsOutputType
    {
      get { return _directionsOutputTypeEnumValue; }
      private set
      {
        _directionsOutputTypeEnumValue = value;
        RaisePropertyChanged(XmlElementNameDirectionsOutputType);
      }
    }
    ///<summary>Indicates the spatial reference of the returned directions geometry. The default spatial reference is the same as the input route geometry.</summary>
    public Geometry.SpatialReference DirectionsOutputSpatialReference
    {
      get { return _directionsOutputSpatialReference; }
      private set
      {
        _directionsOutputSpatialReference = value;
        RaisePropertyChanged(XmlElementNameDirectionsOutputSpatialReference);
      }
    }
    #endregion
    #region overrides xml
    /// <summary>
    /// Read and set the property or field used in the specific cim element instance.
    /// </summary>
    /// <param name="reader">The xml reader that is pointing to the current node.</param>
    /// <returns>Return true if we found the corresponding element from our xml. Otherwise, return false.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element. Returning true tells the caller the
      // element was consumed, so this class does not try to read it a second time.
      if (base.ReadXmlElement(reader))
        return true;

      // Each branch below reads the current element's content straight into its backing field.
      // This bypasses the setter, so listeners get no notification during load.
      if (reader.Name == XmlElementNameDirectionsEnabled)
      {
        _isDirectionsGenerationEnabled = reader.ReadBasicElement<bool>(); ;
        return true;
      }
      if (reader.Name == XmlElementNameDirectionsLengthUnits)
      {
        _directionsLengthUnitsEnumValue = reader.ReadBasicElement<esriNetworkAttributeUnits>(); ;
        return true;
      }
      if (reader.Name == XmlElementNameDirectionsTimeAttributeName)
      {
        _directionsTimeAttributeName = reader.ReadBasicElement<string>(); ;
        return true;
      }
      if (reader.Name == XmlElementNameDirectionsLengthAttributeName)
      {
        _directionsLengthAttributeName = reader.ReadBasicElement<string>(); ;
        return true;
      }
      if (reader.Name == XmlElementNameDirectionsLanguage)
      {
        _directionsLanguage = reader.ReadBasicElement<string>(); ;
        return true;
      }
      if (reader.Name == XmlElementNameDirectionsStyle)
      {
        _directionsStyleName = reader.ReadBasicElement<string>(); ;
        return true;
      }
      if (reader.Name == XmlElementNameDirectionsOutputType)
      {
        _directionsOutputTypeEnumValue = reader.ReadBasicElement<esriDirectionsOutputType>(); ;
        return true;
      }
      if (reader.Name == XmlElementNameDirectionsOutputSpatialReference)
      {
        // A spatial reference that fails to parse is swallowed and stored as null, and the element
        // still counts as handled. Because WriteXmlElements skips a null reference, a bad value
        // disappears on the next save instead of failing the whole read.
        try { _directionsOutputSpatialReference = reader.ReadGeometryElement<Geometry.SpatialReference>(); }
        catch { _directionsOutputSpatialReference = null; }
        return true;
      }

      // Returning false means neither this class nor its bases recognised the element, leaving the
      // caller to decide what to do with it.
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, so the output lists the inherited settings before the
      // directions settings.
      base.WriteXmlElements(writer);
      // The enabled flag is the only directions setting written unconditionally. A false value
      // still produces an element.
      writer.WriteElement(XmlElementNameDirectionsEnabled, _isDirectionsGenerationEnabled, false);
      // Unknown units are treated as "not set" and omitted. When that XML is read back, the
      // element is absent, so the field keeps whatever value it had before reading.
      if (_directionsLengthUnitsEnumValue != esriNetworkAttributeUnits.esriNAUUnknown)
        writer.WriteElement(XmlElementNameDirectionsLengthUnits, _directionsLengthUnitsEnumValue, false);
      // Null, empty and whitespace-only names are all omitted. For example, a language of "  " is
      // not written, so it comes back unchanged from the field's prior value rather than as "  ".
      if (!String.IsNullOrWhiteSpace(_directionsTimeAttributeName))
        writer.WriteElement(XmlElementNameDirectionsTimeAttributeName, _directionsTimeAttributeName, false);
      if (!String.IsNullOrWhiteSpace(_directionsLengthAttributeName))
        writer.WriteElement(XmlElementNameDirectionsLengthAttributeName, _directionsLengthAttributeName, false);
      if (!String.IsNullOrWhiteSpace(_directionsLanguage))
        writer.WriteElement(XmlElementNameDirectionsLanguage, _directionsLanguage, false);
      if (!String.IsNullOrWhiteSpace(_directionsStyleName))
        writer.WriteElement(XmlElementNameDirectionsStyle, _directionsStyleName, false);
      // Standard output is treated as the default and omitted. Only the other output types produce
      // an element.
      if (_directionsOutputTypeEnumValue != esriDirectionsOutputType.esriDOTStandard)
        writer.WriteElement(XmlElementNameDirectionsOutputType, _directionsOutputTypeEnumValue, false);
      // A null spatial reference writes nothing. The reference is written as a geometry element,
      // not as a basic value.
      if (_directionsOutputSpatialReference != null)
        writer.WriteGeometryElement(XmlElementNameDirectionsOutputSpatialReference, _directionsOutputSpatialReference, false);
    }
    #endregion
    #region overrides json    
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The enabled flag goes through the same value helper as the other simple members, with a
      // nullable-bool default argument.
      jObject.AddValueProperty(JsonElementNameDirectionsEnabled, _isDirectionsGenerationEnabled, (bool?)null, settings);
      // In JSON the enum is stored as its member name string rather than its number. Deserialize
      // reads it back through the enum-aware helper. Unknown units are left out, just as in XML.
      if (_directionsLengthUnitsEnumValue != esriNetworkAttributeUnits.esriNAUUnknown)
        jObject[JsonElementNameDirectionsLengthUnits] = _directionsLengthUnitsEnumValue.ToString();
      jObject.AddValueProperty(JsonElementNameDirectionsTimeAttributeName, _directionsTimeAttributeName, true);
      jObject.AddValueProperty(JsonElementNameDirectionsLengthAttributeName, _directionsLengthAttributeName, true);
      jObject.AddValueProperty(JsonElementNameDirectionsLanguage, _directionsLanguage, true);
      jObject.AddValueProperty(JsonElementNameDirectionsStyle, _directionsStyleName, true);
      // Standard output type is omitted, matching the XML writer, so both formats share the same
      // default-skipping rule for this enum.
      if (_directionsOutputTypeEnumValue != esriDirectionsOutputType.esriDOTStandard)
        jObject[JsonElementNameDirectionsOutputType] = _directionsOutputTypeEnumValue.ToString();
      // The spatial reference is serialized as a nested object with the shared settings, and only
      // when one is set.
      if (_directionsOutputSpatialReference != null)
        jObject.AddExternalObjectProperty(JsonElementNameDirectionsOutputSpatialReference, _directionsOutputSpatialReference, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // The base fields are restored first. Each helper below takes its backing field by reference
      // and assigns it from the value under its key.
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(JsonElementNameDirectionsEnabled, ref _isDirectionsGenerationEnabled);
      jObject.TrySetEnumMember(JsonElementNameDirectionsLengthUnits, ref _directionsLengthUnitsEnumValue);
      jObject.TrySetSimpleMember(JsonElementNameDirectionsTimeAttributeName, ref _directionsTimeAttributeName);
      jObject.TrySetSimpleMember(JsonElementNameDirectionsLengthAttributeName, ref _directionsLengthAttributeName);
      jObject.TrySetSimpleMember(JsonElementNameDirectionsLanguage, ref _directionsLanguage);
      jObject.TrySetSimpleMember(JsonElementNameDirectionsStyle, ref _directionsStyleName);
      jObject.TrySetEnumMember(JsonElementNameDirectionsOutputType, ref _directionsOutputTypeEnumValue);
      // The spatial reference uses the external-object helper because it is a geometry object
      // rather than a simple value or enum.
      jObject.TrySetExternalObjectMember(JsonElementNameDirectionsOutputSpatialReference, ref _directionsOutputSpatialReference);
    }
    #endregion
  }
}
