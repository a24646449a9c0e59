/*
 * Holds eighteen show/hide flags, one per viewing group, and moves them through three
 * serialization formats and a set of change-notifying properties. XML goes through ReadXmlElement
 * and WriteXmlElements and matches each element by name, and JSON goes through Serialize and
 * Deserialize with camelCase property names. The binary Serialize and Deserialize pair writes and
 * reads the flags by position alone. Every path calls the base class first and then handles the
 * flags in the same fixed order. Each flag is a private bool that starts as true, and the public
 * setters overwrite it and raise a change notification.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System;
using System.IO;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The CIM representation of a display filter group defined by an S-52 cell management system (CMS) API product specification.
  /// </summary>
  public class CIMS52ViewingGroupSettings : CIMObject
  {
    //Standard method for ICIMXMLSerialize
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first look at every element, so if it consumes a name this method
      // never sees it, and a base element with the same name as one below would win.
      if (base.ReadXmlElement(reader))
        return true;

      // The names are compared with string ==, which is ordinal and case-sensitive: an element
      // named "ShowTidal" fails seventeen tests and matches the last one, while "showTidal" (the
      // JSON spelling) matches none and falls through to return false.
      if (reader.Name == _xml_element_ShowAllIsolatedDangers)
      {
        // The parsed bool replaces the field's current value, which is the initializer's true
        // unless something earlier set it. Returning at once skips the remaining comparisons for
        // this element.
        _showAllIsolatedDangers = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowArchipelagicSeaLanes)
      {
        _showArchipelagicSeaLanes = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowBoundariesAndLimits)
      {
        _showBoundariesAndLimits = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowBuoysBeaconsAidsToNavigation)
      {
        _showBuoysBeaconsAidsToNavigation = reader.ReadBasicElement<bool>();
        return true;
      }
      // Two similarly named groups, BuoysBeaconsAidsToNavigation above and BuoysBeaconsStructures
      // here, have separate elements and separate fields, and exact matching keeps one from being
      // taken for the other.
      if (reader.Name == _xml_element_ShowBuoysBeaconsStructures)
      {
        _showBuoysBeaconsStructures = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowChartScaleBoundaries)
      {
        _showChartScaleBoundaries = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowDepthContours)
      {
        _showDepthContours = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowDryingLine)
      {
        _showDryingLine = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowLights)
      {
        _showLights = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowMagneticVariation)
      {
        _showMagneticVariation = reader.ReadBasicElement<bool>();
        return true;
      }
      // OtherMiscellaneous and StandardMiscellaneous, further down, are distinct flags with
      // distinct element names, so each only ever sets its own field.
      if (reader.Name == _xml_element_ShowOtherMiscellaneous)
      {
        _showOtherMiscellaneous = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowProhibitedAndRestrictedAreas)
      {
        _showProhibitedAndRestrictedAreas = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowSeabed)
      {
        _showSeabed = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowShipsRoutingSystemsAndFerryRoutes)
      {
        _showShipsRoutingSystemsAndFerryRoutes = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowSpotSoundings)
      {
        _showSpotSoundings = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowStandardMiscellaneous)
      {
        _showStandardMiscellaneous = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowSubmarineCablesAndPipelines)
      {
        _showSubmarineCablesAndPipelines = reader.ReadBasicElement<bool>();
        return true;
      }
      // This is the last flag tested. Adding a new flag needs a branch here as well as entries in
      // the writer, both JSON methods and both binary methods, or the new value is lost on some
      // path.
      if (reader.Name == _xml_element_ShowTidal)
      {
        _showTidal = reader.ReadBasicElement<bool>();
        return true;
      }

      // False means no flag and nothing in the base matched, so no field was changed by this
      // element.
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The base writes its elements first, so this object's flags always follow the inherited
      // content in the output.
      base.WriteXmlElements(writer);

      // Elements are written in a fixed order. ReadXmlElement matches by name, so reordering these
      // lines changes the XML text but not what is read back.
      writer.WriteElement(_xml_element_ShowAllIsolatedDangers, _showAllIsolatedDangers, false);
      writer.WriteElement(_xml_element_ShowArchipelagicSeaLanes, _showArchipelagicSeaLanes, false);
      writer.WriteElement(_xml_element_ShowBoundariesAndLimits, _showBoundariesAndLimits, false);
      writer.WriteElement(_xml_element_ShowBuoysBeaconsAidsToNavigation, _showBuoysBeaconsAidsToNavigation, false);
      writer.WriteElement(_xml_element_ShowBuoysBeaconsStructures, _showBuoysBeaconsStructures, false);
      writer.WriteElement(_xml_element_ShowChartScaleBoundaries, _showChartScaleBoundaries, false);
      writer.WriteElement(_xml_element_ShowDepthContours, _showDepthContours, false);
      writer.WriteElement(_xml_element_ShowDryingLine, _showDryingLine, false);
      // ShowLights is the ninth of the eighteen elements written, the same position its field
      // takes in the binary layout.
      writer.WriteElement(_xml_element_ShowLights, _showLights, false);
      writer.WriteElement(_xml_element_ShowMagneticVariation, _showMagneticVariation, false);
      writer.WriteElement(_xml_element_ShowOtherMiscellaneous, _showOtherMiscellaneous, false);
      writer.WriteElement(_xml_element_ShowProhibitedAndRestrictedAreas, _showProhibitedAndRestrictedAreas, false);
      writer.WriteElement(_xml_element_ShowSeabed, _showSeabed, false);
      writer.WriteElement(_xml_element_ShowShipsRoutingSystemsAndFerryRoutes, _showShipsRoutingSystemsAndFerryRoutes, false);
      writer.WriteElement(_xml_element_ShowSpotSoundings, _showSpotSoundings, false);
      writer.WriteElement(_xml_element_ShowStandardMiscellaneous, _showStandardMiscellaneous, false);
      writer.WriteElement(_xml_element_ShowSubmarineCablesAndPipelines, _showSubmarineCablesAndPipelines, false);
      // ShowTidal is written last here, in the binary writer and at the end of every other list,
      // which keeps the lists easy to compare by eye.
      writer.WriteElement(_xml_element_ShowTidal, _showTidal, false);
    }

    //Standard methods for ICIMJsonSerialize
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // The base adds its own properties to the same JObject before any flag is added, so the
      // flags share one flat property set with inherited members.
      base.Serialize(jObject, settings);

      // JSON names are the camelCase forms of the XML names, for example "showAllIsolatedDangers"
      // against "ShowAllIsolatedDangers", so a document in one format cannot use the other
      // format's names.
      jObject.AddValueProperty(_json_property_showAllIsolatedDangers, _showAllIsolatedDangers, true, settings);
      jObject.AddValueProperty(_json_property_showArchipelagicSeaLanes, _showArchipelagicSeaLanes, true, settings);
      jObject.AddValueProperty(_json_property_showBoundariesAndLimits, _showBoundariesAndLimits, true, settings);
      jObject.AddValueProperty(_json_property_showBuoysBeaconsAidsToNavigation, _showBuoysBeaconsAidsToNavigation, true, settings);
      jObject.AddValueProperty(_json_property_showBuoysBeaconsStructures, _showBuoysBeaconsStructures, true, settings);
      jObject.AddValueProperty(_json_property_showChartScaleBoundaries, _showChartScaleBoundaries, true, settings);
      jObject.AddValueProperty(_json_property_showDepthContours, _showDepthContours, true, settings);
      jObject.AddValueProperty(_json_property_showDryingLine, _showDryingLine, true, settings);
      jObject.AddValueProperty(_json_property_showLights, _showLights, true, settings);
      jObject.AddValueProperty(_json_property_showMagneticVariation, _showMagneticVariation, true, settings);
      jObject.AddValueProperty(_json_property_showOtherMiscellaneous, _showOtherMiscellaneous, true, settings);
      jObject.AddValueProperty(_json_property_showProhibitedAndRestrictedAreas, _showProhibitedAndRestrictedAreas, true, settings);
      jObject.AddValueProperty(_json_property_showSeabed, _showSeabed, true, settings);
      jObject.AddValueProperty(_json_property_showShipsRoutingSystemsAndFerryRoutes, _showShipsRoutingSystemsAndFerryRoutes, true, settings);
      jObject.AddValueProperty(_json_property_showSpotSoundings, _showSpotSoundings, true, settings);
      jObject.AddValueProperty(_json_property_showStandardMiscellaneous, _showStandardMiscellaneous, true, settings);
      jObject.AddValueProperty(_json_property_showSubmarineCablesAndPipelines, _showSubmarineCablesAndPipelines, true, settings);
      // All eighteen flags are added, one call per field, in the same order as the XML writer.
      jObject.AddValueProperty(_json_property_showTidal, _showTidal, true, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // The base members are read first, in the same order Serialize writes them, before any flag
      // is taken from the object.
      base.Deserialize(jObject, settings);

      // The field is passed by ref so the helper can assign it directly. Its value before the call
      // is the initializer's true, and that true is what remains if the helper does not assign it.
      jObject.TrySetSimpleMember(_json_property_showAllIsolatedDangers, ref _showAllIsolatedDangers);
      jObject.TrySetSimpleMember(_json_property_showArchipelagicSeaLanes, ref _showArchipelagicSeaLanes);
      jObject.TrySetSimpleMember(_json_property_showBoundariesAndLimits, ref _showBoundariesAndLimits);
      jObject.TrySetSimpleMember(_json_property_showBuoysBeaconsAidsToNavigation, ref _showBuoysBeaconsAidsToNavigation);
      jObject.TrySetSimpleMember(_json_property_showBuoysBeaconsStructures, ref _showBuoysBeaconsStructures);
      jObject.TrySetSimpleMember(_json_property_showChartScaleBoundaries, ref _showChartScaleBoundaries);
      jObject.TrySetSimpleMember(_json_property_showDepthContours, ref _showDepthContours);
      jObject.TrySetSimpleMember(_json_property_showDryingLine, ref _showDryingLine);
      jObject.TrySetSimpleMember(_json_property_showLights, ref _showLights);
      jObject.TrySetSimpleMember(_json_property_showMagneticVariation, ref _showMagneticVariation);
      jObject.TrySetSimpleMember(_json_property_showOtherMiscellaneous, ref _showOtherMiscellaneous);
      // Each line pairs one camelCase constant with its own field. A wrong pairing would not fail
      // at build time because every field and every constant is of the same type.
      jObject.TrySetSimpleMember(_json_property_showProhibitedAndRestrictedAreas, ref _showProhibitedAndRestrictedAreas);
      jObject.TrySetSimpleMember(_json_property_showSeabed, ref _showSeabed);
      jObject.TrySetSimpleMember(_json_property_showShipsRoutingSystemsAndFerryRoutes, ref _showShipsRoutingSystemsAndFerryRoutes);
      jObject.TrySetSimpleMember(_json_property_showSpotSoundings, ref _showSpotSoundings);
      jObject.TrySetSimpleMember(_json_property_showStandardMiscellaneous, ref _showStandardMiscellaneous);
      jObject.TrySetSimpleMember(_json_property_showSubmarineCablesAndPipelines, ref _showSubmarineCablesAndPipelines);
      // This is the last of the eighteen lookups and mirrors the last line of Serialize.
      jObject.TrySetSimpleMember(_json_property_showTidal, ref _showTidal);
    }

    //Public Properties
    /// <summary>
    /// Shows or hides display of the properties for all isolated dangers viewing group.
    /// </summary>
    public bool ShowAllIsolatedDangers
    {
      get { return _showAllIsolatedDangers; }
      set
      {
        _showAllIsolatedDangers = value;
        // The notification name is the XML element constant, whose text is exactly the property
        // name "ShowAllIsolatedDangers", so listeners that compare against the property name
        // receive a match.
        RaisePropertyChanged(_xml_element_ShowAllIsolatedDangers);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for archipelagic sea lanes viewing group.
    /// </summary>
    public bool ShowArchipelagicSeaLanes
    {
      get { return _showArchipelagicSeaLanes; }
      set
      {
        _showArchipelagicSeaLanes = value;
        // The setter does not compare old and new values, so assigning the current value still
        // raises a notification.
        RaisePropertyChanged(_xml_element_ShowArchipelagicSeaLanes);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for boundaries and limits viewing group.
    /// </summary>
    public bool ShowBoundariesAndLimits
    {
      get { return _showBoundariesAndLimits; }
      set
      {
        _showBoundariesAndLimits = value;
        RaisePropertyChanged(_xml_element_ShowBoundariesAndLimits);
      }
    }
    /// <summary>
    /// Shows or hides display of the properties for buoys, beacons, and aids to navigation (AtoN) viewing group.
    /// </summary>
    public bool ShowBuoysBeaconsAidsToNavigation
    {
      get { return _showBuoysBeaconsAidsToNavigation; }
      set
      {
        _showBuoysBeaconsAidsToNavigation = value;
        RaisePropertyChanged(_xml_element_ShowBuoysBeaconsAidsToNavigation);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for buoys, beacons, and structures viewing group.
    /// </summary>
    public bool ShowBuoysBeaconsStructures
    {
      get { return _showBuoysBeaconsStructures; }
      set
      {
        _showBuoysBeaconsStructures = value;
        RaisePropertyChanged(_xml_element_ShowBuoysBeaconsStructures);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for chart scale boundaries viewing group.
    /// </summary>
    public bool ShowChartScaleBoundaries
    {
      get { return _showChartScaleBoundaries; }
      set
      {
        _showChartScaleBoundaries = value;
        // The field is assigned before the notification is raised, so a handler that reads
        // ShowChartScaleBoundaries sees the new value.
        RaisePropertyChanged(_xml_element_ShowChartScaleBoundaries);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for depth contours viewing group.
    /// </summary>
    public bool ShowDepthContours
    {
      get { return _showDepthContours; }
      set
      {
        _showDepthContours = value;
        RaisePropertyChanged(_xml_element_ShowDepthContours);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for drying lines viewing group.
    /// </summary>
    public bool ShowDryingLine
    {
      get { return _showDryingLine; }
      set
      {
        _showDryingLine = value;
        RaisePropertyChanged(_xml_element_ShowDryingLine);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for lights viewing group.
    /// </summary>
    public bool ShowLights
    {
      get { return _showLights; }
      set
      {
        _showLights = value;
        // A value set here is written as the "ShowLights" element in XML and as "showLights" in
        // JSON, and it takes the ninth position in the binary layout.
        RaisePropertyChanged(_xml_element_ShowLights);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for magnetic variation viewing group.
    /// </summary>
    public bool ShowMagneticVariation
    {
      get { return _showMagneticVariation; }
      set
      {
        _showMagneticVariation = value;
        RaisePropertyChanged(_xml_element_ShowMagneticVariation);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for other miscellaneous viewing group.
    /// </summary>
    public bool ShowOtherMiscellaneous
    {
      get { return _showOtherMiscellaneous; }
      set
      {
        _showOtherMiscellaneous = value;
        RaisePropertyChanged(_xml_element_ShowOtherMiscellaneous);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for prohibited and restricted areas viewing group.
    /// </summary>
    public bool ShowProhibitedAndRestrictedAreas
    {
      get { return _showProhibitedAndRestrictedAreas; }
      set
      {
        _showProhibitedAndRestrictedAreas = value;
        RaisePropertyChanged(_xml_element_ShowProhibitedAndRestrictedAreas);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for seabed areas viewing group.
    /// </summary>
    public bool ShowSeabed
    {
      get { return _showSeabed; }
      set
      {
        _showSeabed = value;
        // The setter only stores the value and raises the notification. It keeps no link to the
        // other flags, so each viewing group can be changed on its own.
        RaisePropertyChanged(_xml_element_ShowSeabed);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for ships routing systems and ferry routes viewing group.
    /// </summary>
    public bool ShowShipsRoutingSystemsAndFerryRoutes
    {
      get { return _showShipsRoutingSystemsAndFerryRoutes; }
      set
      {
        _showShipsRoutingSystemsAndFerryRoutes = value;
        RaisePropertyChanged(_xml_element_ShowShipsRoutingSystemsAndFerryRoutes);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for spot soundings viewing group.
    /// </summary>
    public bool ShowSpotSoundings
    {
      get { return _showSpotSoundings; }
      set
      {
        _showSpotSoundings = value;
        RaisePropertyChanged(_xml_element_ShowSpotSoundings);
      }
    }
    /// <summary>
    /// Shows or hides display of the properties for standard miscellaneous viewing group.
    /// </summary>
    public bool ShowStandardMiscellaneous
    {
      get { return _showStandardMiscellaneous; }
      set
      {
        _showStandardMiscellaneous = value;
        RaisePropertyChanged(_xml_element_ShowStandardMiscellaneous);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for submarine cables and pipelines viewing group.
    /// </summary>
    public bool ShowSubmarineCablesAndPipelines
    {
      get { return _showSubmarineCablesAndPipelines; }
      set
      {
        _showSubmarineCablesAndPipelines = value;
        RaisePropertyChanged(_xml_element_ShowSubmarineCablesAndPipelines);
      }
    }

    /// <summary>
    /// Shows or hides display of the properties for tidal viewing group.
    /// </summary>
    public bool ShowTidal
    {
      get { return _showTidal; }
      set
      {
        _showTidal = value;
        // As with every setter in this class, the notification uses the XML constant, so renaming
        // this property without renaming the constant would make the two names differ.
        RaisePropertyChanged(_xml_element_ShowTidal);
      }
    }

    /// <summary>
    /// Create a deep copy of this object.
    /// </summary>
    public CIMS52ViewingGroupSettings Clone() => ProJsonUtils.Clone<CIMS52ViewingGroupSettings>(this);

    #region Private Members

    /// <summary>
    /// These XML element names are PascalCase and match the public property names character for
    /// character. They are used both for XML matching and for change notification names.
    /// </summary>
    private const string _xml_element_ShowAllIsolatedDangers = "ShowAllIsolatedDangers";
    private const string _xml_element_ShowArchipelagicSeaLanes = "ShowArchipelagicSeaLanes";
    private const string _xml_element_ShowBoundariesAndLimits = "ShowBoundariesAndLimits";
    private const string _xml_element_ShowBuoysBeaconsAidsToNavigation = "ShowBuoysBeaconsAidsToNavigation";
    private const string _xml_element_ShowBuoysBeaconsStructures = "ShowBuoysBeaconsStructures";
    private const string _xml_element_ShowChartScaleBoundaries = "ShowChartScaleBoundaries";
    private const string _xml_element_ShowDepthContours = "ShowDepthContours";
    private const string _xml_element_ShowDryingLine = "ShowDryingLine";
    private const string _xml_element_ShowLights = "ShowLights";
    private const string _xml_element_ShowMagneticVariation = "ShowMagneticVariation";
    private const string _xml_element_ShowOtherMiscellaneous = "ShowOtherMiscellaneous";
    private const string _xml_element_ShowProhibitedAndRestrictedAreas = "ShowProhibitedAndRestrictedAreas";
    private const string _xml_element_ShowSeabed = "ShowSeabed";
    private const string _xml_element_ShowShipsRoutingSystemsAndFerryRoutes = "ShowShipsRoutingSystemsAndFerryRoutes";
    private const string _xml_element_ShowSpotSoundings = "ShowSpotSoundings";
    private const string _xml_element_ShowStandardMiscellaneous = "ShowStandardMiscellaneous";
    private const string _xml_element_ShowSubmarineCablesAndPipelines = "ShowSubmarineCablesAndPipelines";
    private const string _xml_element_ShowTidal = "ShowTidal";

    /// <summary>
    /// These JSON property names are the XML names with a lowercase first letter. Only Serialize
    /// and Deserialize use them.
    /// </summary>
    private const string _json_property_showAllIsolatedDangers = "showAllIsolatedDangers";
    private const string _json_property_showArchipelagicSeaLanes = "showArchipelagicSeaLanes";
    private const string _json_property_showBoundariesAndLimits = "showBoundariesAndLimits";
    private const string _json_property_showBuoysBeaconsAidsToNavigation = "showBuoysBeaconsAidsToNavigation";
    private const string _json_property_showBuoysBeaconsStructures = "showBuoysBeaconsStructures";
    private const string _json_property_showChartScaleBoundaries = "showChartScaleBoundaries";
    private const string _json_property_showDepthContours = "showDepthContours"; 
    private const string _json_property_showDryingLine = "showDryingLine";
    private const string _json_property_showLights = "showLights";
    private const string _json_property_showMagneticVariation = "showMagneticVariation";
    private const string _json_property_showOtherMiscellaneous = "showOtherMiscellaneous";
    private const string _json_property_showProhibitedAndRestrictedAreas = "showProhibitedAndRestrictedAreas";
    private const string _json_property_showSeabed = "showSeabed";
    private const string _json_property_showShipsRoutingSystemsAndFerryRoutes = "showShipsRoutingSystemsAndFerryRoutes";
    private const string _json_property_showSpotSoundings = "showSpotSoundings";
    private const string _json_property_showStandardMiscellaneous = "showStandardMiscellaneous";
    private const string _json_property_showSubmarineCablesAndPipelines = "showSubmarineCablesAndPipelines";
    private const string _json_property_showTidal = "showTidal";

    /// <summary>
    /// Every flag starts as true, so a new instance shows all eighteen viewing groups. The true
    /// passed to each ReadVariantBool call in the binary Deserialize is the same value as these
    /// initializers.
    /// </summary>
    private bool _showAllIsolatedDangers = true;
    private bool _showArchipelagicSeaLanes = true;
    private bool _showBoundariesAndLimits = true;
    private bool _showBuoysBeaconsAidsToNavigation = true;
    private bool _showBuoysBeaconsStructures = true;
    private bool _showChartScaleBoundaries = true;
    private bool _showDepthContours = true;
    private bool _showDryingLine = true;
    private bool _showLights = true;
    private bool _showMagneticVariation = true;
    private bool _showOtherMiscellaneous = true;
    private bool _showProhibitedAndRestrictedAreas = true;
    private bool _showSeabed = true;
    private bool _showShipsRoutingSystemsAndFerryRoutes = true;
    private bool _showSpotSoundings = true;
    private bool _showStandardMiscellaneous = true;
    private bool _showSubmarineCablesAndPipelines = true;
    private bool _showTidal = true;

    #endregion

    #region Static Interface Methods
    /// <summary>
    /// Creates a new CIM Instance from a Json string
    /// </summary>
    /// <param name="json">The Json string representing the CIM Instance</param>
    /// <param name="settings">Optional settings to control the Json. Can be null</param>
    /// <returns>A new CIM Instance of the specified type</returns>
    public static new CIMS52ViewingGroupSettings FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMS52ViewingGroupSettings>(json, settings);

    /// <summary>
    /// Serialize the instance object to Json String
    /// </summary>
    /// <param name="settings">Serialization settings. null can be passed</param>
    /// <returns>The JSON representation as a string</returns>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
    #endregion

    #region Binary Serialization
    /// <summary>
    /// The GUID is static with only a getter, so every instance writes the same identifier ahead of
    /// its fields when Serialize is asked to include it.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("8CC243EC-AD55-470D-A549-930230F922F7");

    internal override void Deserialize(BinaryReader reader)
    {
      // The base data is read first because Serialize writes the base data before any flag. This
      // method reads no GUID, so the stream must already be past the CLSID that Serialize may
      // write.
      base.Deserialize(reader);

      // Values carry no names in the binary form and are read purely by position. If the writer
      // swapped DryingLine and Lights, the stored Lights value would land in _showDryingLine and
      // the DryingLine value in _showLights.
      _showAllIsolatedDangers = reader.ReadVariantBool(true);
      _showArchipelagicSeaLanes = reader.ReadVariantBool(true);
      _showBoundariesAndLimits = reader.ReadVariantBool(true);
      _showBuoysBeaconsAidsToNavigation = reader.ReadVariantBool(true);
      _showBuoysBeaconsStructures = reader.ReadVariantBool(true);
      _showChartScaleBoundaries = reader.ReadVariantBool(true);
      _showDepthContours = reader.ReadVariantBool(true);
      _showDryingLine = reader.ReadVariantBool(true);
      // Lights is read ninth, which matches the ninth WriteVariantBool call below. Any insertion
      // or removal above this line shifts every later value by one.
      _showLights = reader.ReadVariantBool(true);
      _showMagneticVariation = reader.ReadVariantBool(true);
      _showOtherMiscellaneous = reader.ReadVariantBool(true);
      _showProhibitedAndRestrictedAreas = reader.ReadVariantBool(true);
      _showSeabed = reader.ReadVariantBool(true);
      _showShipsRoutingSystemsAndFerryRoutes = reader.ReadVariantBool(true);
      _showSpotSoundings = reader.ReadVariantBool(true);
      _showStandardMiscellaneous = reader.ReadVariantBool(true);
      _showSubmarineCablesAndPipelines = reader.ReadVariantBool(true);
      // This is the eighteenth and final read. It must stay last because Serialize writes
      // ShowTidal last.
      _showTidal = reader.ReadVariantBool(true);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only when the caller asks for it, and it always comes before any base
      // or flag data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base call receives false for writeCLSID, so whether a CLSID is written is decided only
      // by this method's own flag.
      base.Serialize(writer, false);

      // The write order must match the read order in the binary Deserialize line for line. Unlike
      // the XML and JSON paths, nothing here lets a reader detect a shifted or missing value.
      BinaryUtil.WriteVariantBool(_showAllIsolatedDangers, writer);
      BinaryUtil.WriteVariantBool(_showArchipelagicSeaLanes, writer);
      BinaryUtil.WriteVariantBool(_showBoundariesAndLimits, writer);
      BinaryUtil.WriteVariantBool(_showBuoysBeaconsAidsToNavigation, writer);
      BinaryUtil.WriteVariantBool(_showBuoysBeaconsStructures, writer);
      BinaryUtil.WriteVariantBool(_showChartScaleBoundaries, writer);
      BinaryUtil.WriteVariantBool(_showDepthContours, writer);
      BinaryUtil.WriteVariantBool(_showDryingLine, writer);
      BinaryUtil.WriteVariantBool(_showLights, writer);
      BinaryUtil.WriteVariantBool(_showMagneticVariation, writer);
      BinaryUtil.WriteVariantBool(_showOtherMiscellaneous, writer);
      BinaryUtil.WriteVariantBool(_showProhibitedAndRestrictedAreas, writer);
      BinaryUtil.WriteVariantBool(_showSeabed, writer);
      BinaryUtil.WriteVariantBool(_showShipsRoutingSystemsAndFerryRoutes, writer);
      BinaryUtil.WriteVariantBool(_showSpotSoundings, writer);
      BinaryUtil.WriteVariantBool(_showStandardMiscellaneous, writer);
      BinaryUtil.WriteVariantBool(_showSubmarineCablesAndPipelines, writer);
      // ShowTidal is the eighteenth and final value, matching the last read in the binary
      // Deserialize.
      BinaryUtil.WriteVariantBool(_showTidal, writer);
    }
    #endregion
  }
}
