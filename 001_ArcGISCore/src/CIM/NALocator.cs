/*
 * Models NALocator settings and the agent types attached to them as CIM objects that round-trip
 * through XML, JSON and binary form. The abstract definition classes hold the fields and expose
 * them through properties. Each setter raises a change notification named after the field's XML
 * element. The sealed classes add a CLSID, FromJson/ToJson wrappers and binary serialization that
 * hands the whole object to SerializeExternalCIMObjectImpl and DeserializeExternalCIMObjectImpl.
 * Each XML read override asks its base class first and returns true only when it consumed the
 * current element. The write and JSON overrides also call the base first, then emit their own
 * fields in a fixed order.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Holds snapping settings, the relocation flag, per-class override settings, attached
  /// NALocatorAgent instances and an output spatial reference; NALocator is the sealed type that
  /// can actually be created and serialized.
  /// </summary>
  public abstract class NALocatorDefinition : CIMObject
  {
    /// <summary>
    /// These names serve two roles: they are the XML element names, and the property setters pass
    /// them to RaisePropertyChanged. Renaming one changes both the stored XML and the notification
    /// that listeners receive.
    /// </summary>
    private const string XmlElementNameSnapToleranceUnits = "SnapToleranceUnits";
    private const string XmlElementNameSnapTolerance = "SnapTolerance";
    private const string XmlElementNameMaxSnapTolerance = "MaxSnapTolerance";
    private const string XmlElementNameFindClosest = "FindClosest";
    private const string XmlElementNameExcludeRestrictedElements = "ExcludeRestrictedElements";
    private const string XmlElementNameAllowAutoRelocate = "AllowAutoRelocate";
    private const string XmlElementNameLocatorOverrides = "LocatorOverrides";
    private const string XmlElementNameNALocatorAgents = "NALocatorAgents";
    private const string XmlElementNameOutputSpatialReference = "OutputSpatialReference";

    /// <summary>
    /// The JSON names are kept apart from the XML names and differ in casing, so renaming one
    /// breaks loading of existing JSON but leaves XML untouched.
    /// </summary>
    private const string JsonElementNameSnapToleranceUnits = "snapToleranceUnits";
    private const string JsonElementNameSnapTolerance = "snapTolerance";
    private const string JsonElementNameMaxSnapTolerance = "maxSnapTolerance";
    private const string JsonElementNameFindClosest = "findClosest";
    private const string JsonElementNameExcludeRestrictedElements = "excludeRestrictedElements";
    private const string JsonElementNameAllowAutoRelocate = "allowAutoRelocate";
    private const string JsonElementNameLocatorOverrides = "locatorOverrides";
    private const string JsonElementNameNALocatorAgents = "naLocatorAgents";
    private const string JsonElementNameOutputSpatialReference = "outputSpatialReference";

    /// <summary>
    /// An element missing from the XML leaves these initial values in place, because ReadXmlElement
    /// assigns a field only when its element name matches. The values are meters, zero tolerances,
    /// and the three flags set to true.
    /// </summary>
    private esriUnits _snapToleranceUnitsEnumValue = esriUnits.esriMeters;
    /// <summary>
    /// No range check is made on either tolerance, and nothing here ties SnapTolerance to
    /// MaxSnapTolerance; for example, a snap tolerance of 50 with a maximum of 10 is stored and
    /// written unchanged.
    /// </summary>
    private double _snapTolerance;
    private double _maxSnapTolerance;
    private bool _isFindClosestMode = true;
    private bool _isExcludeRestrictedElementsMode = true;
    private bool _isAllowAutoRelocateMode = true;
    /// <summary>
    /// The setters store the caller's array reference. Changing an element of that array afterwards
    /// raises no change notification; only assigning a new array through the property does.
    /// </summary>
    private CIMNALocatorOverrideClass[] _cimNALocatorOverrideClasses;
    private NALocatorAgent[] _naLocatorAgents;
    private SpatialReference _outputSpatialReference;

    public esriUnits SnapToleranceUnits
    {
      get { return _snapToleranceUnitsEnumValue; }
      // The notification is raised on each assignment, even when the new value equals the old one.
      set { _snapToleranceUnitsEnumValue = value; RaisePropertyChanged(XmlElementNameSnapToleranceUnits); }
    }

    public double SnapTolerance
    {
      get { return _snapTolerance; }
      set { _snapTolerance = value; RaisePropertyChanged(XmlElementNameSnapTolerance); }
    }

    public double MaxSnapTolerance
    {
      get { return _maxSnapTolerance; }
      set { _maxSnapTolerance = value; RaisePropertyChanged(XmlElementNameMaxSnapTolerance); }
    }


    [Obsolete("Deprecated at 3.3. Logically always true.")]
    public bool FindClosest
    {
      get { return _isFindClosestMode; }
      // The assigned value is discarded: assigning false still stores true and still raises the
      // change notification, so the getter can only return true.
      set { _isFindClosestMode = true; RaisePropertyChanged(XmlElementNameFindClosest); }
    }

    [Obsolete("Deprecated at 3.3. Logically always true.")]
    public bool ExcludeRestrictedElements
    {
		get { return _isExcludeRestrictedElementsMode; }
      // As with FindClosest, the incoming value is ignored and true is stored.
      set { _isExcludeRestrictedElementsMode = true; RaisePropertyChanged(XmlElementNameExcludeRestrictedElements); }
    }

    public bool AllowAutoRelocate
    {
      get { return _isAllowAutoRelocateMode; }
      set { _isAllowAutoRelocateMode = value; RaisePropertyChanged(XmlElementNameAllowAutoRelocate); }
    }

    public CIMNALocatorOverrideClass[] LocatorOverrides
    {
      get { return _cimNALocatorOverrideClasses; }
      set { _cimNALocatorOverrideClasses = value; RaisePropertyChanged(XmlElementNameLocatorOverrides); }
    }

    public NALocatorAgent[] NALocatorAgents
    {
      get { return _naLocatorAgents; }
      set { _naLocatorAgents = value; RaisePropertyChanged(XmlElementNameNALocatorAgents); }
    }

    public SpatialReference OutputSpatialReference
    {
      get { return _outputSpatialReference; }
      set { _outputSpatialReference = value; RaisePropertyChanged(XmlElementNameOutputSpatialReference); }
    }

    #region Xml serialization
   
    /// <summary>
    /// Returns true when the current element belonged to this class or a base class, and false so
    /// the caller can deal with an unrecognized element. The checks can run in any order, because
    /// each compares against a distinct element name.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == XmlElementNameSnapToleranceUnits)
      {
        _snapToleranceUnitsEnumValue = XmlReaderExtensions.ReadBasicElement<esriUnits>(reader);
        return true;
      }
      if (reader.Name == XmlElementNameSnapTolerance)
      {
        _snapTolerance = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }

      if (reader.Name == XmlElementNameMaxSnapTolerance)
      {
        _maxSnapTolerance = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }

      if (reader.Name == XmlElementNameFindClosest)
      {
        // The element is still read so it is consumed and the true result holds. Its value is then
        // dropped, so XML holding false for FindClosest loads as true.
        XmlReaderExtensions.ReadBasicElement<bool>(reader);
        _isFindClosestMode = true;
        return true;
      }

      if (reader.Name == XmlElementNameExcludeRestrictedElements)
      {
        // The same consume-and-ignore handling as FindClosest: any stored value loads as true.
        XmlReaderExtensions.ReadBasicElement<bool>(reader);
        _isExcludeRestrictedElementsMode = true;
        return true;
      }

      if (reader.Name == XmlElementNameAllowAutoRelocate)
      {
        _isAllowAutoRelocateMode = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }

      if (reader.Name == XmlElementNameLocatorOverrides)
      {
        _cimNALocatorOverrideClasses = XmlReaderExtensions.ReadCIMArrayElement<CIMNALocatorOverrideClass>(reader);
        return true;
      }

      if (reader.Name == XmlElementNameNALocatorAgents)
      {
        _naLocatorAgents = XmlReaderExtensions.ReadCIMArrayElement<NALocatorAgent>(reader);
        return true;
      }
      if (reader.Name == XmlElementNameOutputSpatialReference)
      {
        // The spatial reference is read with the same ReadBasicElement call used for scalars, not
        // with the CIM array reader used for the overrides and agents.
        _outputSpatialReference = XmlReaderExtensions.ReadBasicElement<SpatialReference>(reader);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the base elements first, then this class's fields in declaration order. The reader
    /// matches elements by name, so it does not depend on this order. The two deprecated flags are
    /// written as stored, which is true after any load through ReadXmlElement.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameSnapToleranceUnits, _snapToleranceUnitsEnumValue);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameSnapTolerance, _snapTolerance);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameMaxSnapTolerance, _maxSnapTolerance);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameFindClosest, _isFindClosestMode);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameExcludeRestrictedElements, _isExcludeRestrictedElementsMode);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameAllowAutoRelocate, _isAllowAutoRelocateMode);
      XmlWriterExtensions.WriteArrayElement(writer, XmlElementNameLocatorOverrides, _cimNALocatorOverrideClasses);
      XmlWriterExtensions.WriteArrayElement(writer, XmlElementNameNALocatorAgents, _naLocatorAgents);
      XmlWriterExtensions.WriteElement(writer,XmlElementNameOutputSpatialReference, _outputSpatialReference);
    }
    #endregion
    #region Json serialization/deserialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Enums are written as their member name, not their number; for example esriMeters becomes
      // the string "esriMeters". Renaming an enum member therefore breaks JSON that was already
      // stored.
      jObject[JsonElementNameSnapToleranceUnits] = _snapToleranceUnitsEnumValue.ToString();
      jObject.AddValueProperty(JsonElementNameSnapTolerance, _snapTolerance, settings: settings);
      jObject.AddValueProperty(JsonElementNameMaxSnapTolerance, _maxSnapTolerance, settings: settings);
      jObject.AddValueProperty(JsonElementNameFindClosest, _isFindClosestMode, settings: settings);
      jObject.AddValueProperty(JsonElementNameExcludeRestrictedElements, _isExcludeRestrictedElementsMode, settings: settings);
      jObject.AddValueProperty(JsonElementNameAllowAutoRelocate, _isAllowAutoRelocateMode, settings: settings);
      jObject.AddCIMObjectArrayProperty(JsonElementNameLocatorOverrides, _cimNALocatorOverrideClasses, settings);
      jObject.AddCIMObjectArrayProperty(JsonElementNameNALocatorAgents, _naLocatorAgents, settings);
      // The spatial reference goes through the external-object helpers, which pair with
      // TrySetExternalObjectMember in Deserialize.
      jObject.AddExternalObjectProperty(JsonElementNameOutputSpatialReference, _outputSpatialReference, settings);
    }

    /// <summary>
    /// Fills fields from the JSON object after the base class has read its own members; each TrySet
    /// call targets the field by ref.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetEnumMember(JsonElementNameSnapToleranceUnits, ref _snapToleranceUnitsEnumValue);
      jObject.TrySetSimpleMember(JsonElementNameSnapTolerance, ref _snapTolerance);
      jObject.TrySetSimpleMember(JsonElementNameMaxSnapTolerance, ref _maxSnapTolerance);

      jObject.TrySetSimpleMember(JsonElementNameFindClosest, ref _isFindClosestMode);
      // --- recognized and swallowed; the deprecated property is logically always true
      _isFindClosestMode = true;

      jObject.TrySetSimpleMember(JsonElementNameExcludeRestrictedElements, ref _isExcludeRestrictedElementsMode);
      // --- recognized and swallowed; the deprecated property is logically always true
      _isExcludeRestrictedElementsMode = true;

      jObject.TrySetSimpleMember(JsonElementNameAllowAutoRelocate, ref _isAllowAutoRelocateMode);
      jObject.TrySetCIMObjectArrayMember(JsonElementNameLocatorOverrides, ref _cimNALocatorOverrideClasses, settings);
      jObject.TrySetCIMObjectArrayMember(JsonElementNameNALocatorAgents, ref _naLocatorAgents, settings);
      jObject.TrySetExternalObjectMember(JsonElementNameOutputSpatialReference, ref _outputSpatialReference);
    }
    #endregion

  }

  public sealed class NALocator : NALocatorDefinition
  {
    /// <summary>
    /// Identifies this type in binary form and is passed to SerializeExternalCIMObjectImpl. Binary
    /// data that was already written depends on this value staying the same.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x4319ADE1, 0xD6E5, 0x4818, 0x83, 0x80, 0x8E, 0xE3, 0x89, 0xD1, 0x48, 0xEA);

    #region Methods: json deserialization

    /// <summary>
    /// Delegates to the generic FromJson extension with NALocator as the target type, so the result
    /// is typed as this class.
    /// </summary>
    public static NALocator FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<NALocator>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion
    #region Binary  deserialization

    /// <summary>
    /// The whole object, including the fields of NALocatorDefinition, is read by the external
    /// helper, not field by field here.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      reader.DeserializeExternalCIMObjectImpl(this);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Writes the object tagged with this class's CLSID, which is what lets the matching reader
      // recognize it.
      writer.SerializeExternalCIMObjectImpl(this, CLSID);
    }
    #endregion
  }
  #region NAAgent

  /// <summary>
  /// This and NAAgent declare no members; they only give the agent types a common base.
  /// </summary>
  public abstract class NAAgentDefinition : CIMObject
  {
  }

  public abstract class NAAgent : NAAgentDefinition
  {
  }

  #endregion
  #region NAStreetDirectionsAgent

  /// <summary>
  /// Holds the settings shared by the full and the compact street directions agents. Both derive
  /// from NAAgent but not from NALocatorAgent, so neither can be placed in
  /// NALocatorDefinition.NALocatorAgents.
  /// </summary>
  public abstract class NAStreetDirectionsAgentDefinition : NAAgent
  {
    private const string XmlElementNameLengthUnits = "LengthUnits";
    private const string XmlElementNameTimeAttributeName = "TimeAttributeName";
    private const string XmlElementNameLanguage = "Language";
    private const string XmlElementNameOutputType = "OutputType";
    private const string XmlElementNameStyleName = "StyleName";
    private const string XmlElementNameOutputSpatialReference = "OutputSpatialReference";

    private const string JsonElementNameLengthUnits = "lengthUnits";
    private const string JsonElementNameTimeAttributeName = "timeAttributeName";
    private const string JsonElementNameLanguage = "language";
    private const string JsonElementNameOutputType = "outputType";
    private const string JsonElementNameStyleName = "styleName";
    private const string JsonElementNameOutputSpatialReference = "outputSpatialReference";

    /// <summary>
    /// No initializers are given, so the enums start at their zero value and the strings and
    /// spatial reference start null until they are set or loaded.
    /// </summary>
    private esriNetworkAttributeUnits _lengthUnitsEnumValue;
    private string _timeAttributeName;
    private string _language;
    private esriDirectionsOutputType _outputTypeEnumValue;
    private string _styleName;
    private SpatialReference _outputSpatialReference;

    public esriNetworkAttributeUnits LengthUnits
    {
      get { return _lengthUnitsEnumValue; }
      set { _lengthUnitsEnumValue = value; RaisePropertyChanged(XmlElementNameLengthUnits); }
    }

    public string TimeAttributeName
    {
      get { return _timeAttributeName; }
      set { _timeAttributeName = value; RaisePropertyChanged(XmlElementNameTimeAttributeName); }
    }

    public string Language
    {
      get { return _language; }
      set { _language = value; RaisePropertyChanged(XmlElementNameLanguage); }
    }

    public esriDirectionsOutputType OutputType
    {
      get { return _outputTypeEnumValue; }
      set { _outputTypeEnumValue = value; RaisePropertyChanged(XmlElementNameOutputType); }
    }

    public string StyleName
    {
      get { return _styleName; }
      set { _styleName = value; RaisePropertyChanged(XmlElementNameStyleName); }
    }

    public SpatialReference OutputSpatialReference
    {
      get { return _outputSpatialReference; }
      set { _outputSpatialReference = value; RaisePropertyChanged(XmlElementNameOutputSpatialReference); }
    }

    #region Xml serialization
    /// <summary>
    /// Uses the same dispatch as NALocatorDefinition: the base classes get the element first, then
    /// the six names here are tried, and false reports an element no level recognized.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == XmlElementNameLengthUnits)
      {
        _lengthUnitsEnumValue = XmlReaderExtensions.ReadBasicElement<esriNetworkAttributeUnits>(reader);
        return true;
      }
      if (reader.Name == XmlElementNameTimeAttributeName)
      {
        _timeAttributeName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == XmlElementNameLanguage)
      {
        _language = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == XmlElementNameOutputType)
      {
        _outputTypeEnumValue = XmlReaderExtensions.ReadBasicElement<esriDirectionsOutputType>(reader);
        return true;
      }
      if (reader.Name == XmlElementNameStyleName)
      {
        _styleName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == XmlElementNameOutputSpatialReference)
      {
        _outputSpatialReference = XmlReaderExtensions.ReadBasicElement<SpatialReference>(reader);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the base elements, then these six in a fixed order; strings and the spatial reference
    /// are passed to WriteElement even when null.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement(writer,XmlElementNameLengthUnits, _lengthUnitsEnumValue);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameTimeAttributeName, _timeAttributeName);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameLanguage, _language);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameOutputType, _outputTypeEnumValue);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameStyleName, _styleName);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameOutputSpatialReference, _outputSpatialReference);
    }
    #endregion
    #region Json serialization/deserialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Both enums are written by member name, as in NALocatorDefinition. Renaming a member of
      // esriNetworkAttributeUnits or esriDirectionsOutputType breaks existing JSON.
      jObject[JsonElementNameLengthUnits] = _lengthUnitsEnumValue.ToString();
      jObject.AddValueProperty(JsonElementNameTimeAttributeName, _timeAttributeName);
      jObject.AddValueProperty(JsonElementNameLanguage, _language);
      jObject[JsonElementNameOutputType] = _outputTypeEnumValue.ToString();
      jObject.AddValueProperty(JsonElementNameStyleName, _styleName);
      jObject.AddExternalObjectProperty(JsonElementNameOutputSpatialReference, _outputSpatialReference, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The two enums are read back with TrySetEnumMember, which pairs with the ToString calls in
      // Serialize.
      jObject.TrySetEnumMember(JsonElementNameLengthUnits, ref _lengthUnitsEnumValue);
      jObject.TrySetSimpleMember(JsonElementNameTimeAttributeName, ref _timeAttributeName);
      jObject.TrySetSimpleMember(JsonElementNameLanguage, ref _language);
      jObject.TrySetEnumMember(JsonElementNameOutputType, ref _outputTypeEnumValue);
      jObject.TrySetSimpleMember(JsonElementNameStyleName, ref _styleName);
      jObject.TrySetExternalObjectMember(JsonElementNameOutputSpatialReference, ref _outputSpatialReference);
    }
    #endregion
  }

  /// <summary>
  /// Adds two boolean flags on top of the shared directions settings. Both start false, and a
  /// sealed subclass supplies its own CLSID for binary form.
  /// </summary>
  public sealed class NAStreetDirectionsAgent : NAStreetDirectionsAgentDefinition
  {
    internal static Guid CLSID { get; } = new Guid(0xC21BC9A1, 0xB784, 0x48F1, 0x8F, 0xE7, 0xDF, 0x7F, 0x12, 0xF7, 0x7D, 0x72);

    private const string XmlElementNameDisplayTime = "DisplayTime";
    private const string XmlElementNameAutoShowDirections = "AutoShowDirections";

    private const string JsonElementNameDisplayTime = "displayTime";
    private const string JsonElementNameAutoShowDirections = "autoShowDirections";

    private bool _isDisplayTimeMode;
    private bool _isAutoShowDirectionsMode;

    public bool DisplayTime
    {
      get { return _isDisplayTimeMode; }
      set { _isDisplayTimeMode = value; RaisePropertyChanged(XmlElementNameDisplayTime); }
    } 
      
    private bool AutoShowDirections
    {
      get { return _isAutoShowDirectionsMode; }
      set { _isAutoShowDirectionsMode = value; RaisePropertyChanged(XmlElementNameAutoShowDirections); }
    }

    #region Xml serialization
    /// <summary>
    /// The base call runs through NAStreetDirectionsAgentDefinition and then its own bases, so
    /// inherited elements are matched before DisplayTime and AutoShowDirections.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == XmlElementNameDisplayTime)
      {
        _isDisplayTimeMode = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == XmlElementNameAutoShowDirections)
      {
        _isAutoShowDirectionsMode = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement(writer, XmlElementNameDisplayTime, _isDisplayTimeMode);
      // AutoShowDirections is written to XML and JSON here and read back in the matching readers.
      XmlWriterExtensions.WriteElement(writer, XmlElementNameAutoShowDirections, _isAutoShowDirectionsMode);
    }
    #endregion
    #region Json serialization/deserialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The JSON output ends with these two flags, after the CIMObject and definition members
      // written by base.Serialize.
      jObject.AddValueProperty(JsonElementNameDisplayTime, _isDisplayTimeMode, settings: settings);
      jObject.AddValueProperty(JsonElementNameAutoShowDirections, _isAutoShowDirectionsMode, settings: settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(JsonElementNameDisplayTime, ref _isDisplayTimeMode);
      jObject.TrySetSimpleMember(JsonElementNameAutoShowDirections, ref _isAutoShowDirectionsMode);
    }
    #endregion
    #region Methods: json deserialization

    /// <summary>
    /// Typed wrapper over the generic FromJson extension for this agent type.
    /// </summary>
    public static NAStreetDirectionsAgent FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<NAStreetDirectionsAgent>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion
    #region Binary  deserialization

    internal override void Deserialize(BinaryReader reader)
    {
      reader.DeserializeExternalCIMObjectImpl(this);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // This CLSID is what separates the full agent from the compact one in binary form.
      writer.SerializeExternalCIMObjectImpl(this, CLSID);
    }
    #endregion
  }
  /// <summary>
  /// Adds no fields of its own. Compared with NAStreetDirectionsAgent, it has its own CLSID and
  /// lacks DisplayTime and AutoShowDirections.
  /// </summary>
  public sealed class NACompactStreetDirectionsAgent : NAStreetDirectionsAgentDefinition
  {
    internal static Guid CLSID { get; } = new Guid(0xF2AB0A09, 0x43C3, 0x4BE3, 0xBB, 0x74, 0x1B, 0x60, 0xE0, 0x4B, 0x3D, 0xD0);

    #region Methods: json deserialization

    public static NACompactStreetDirectionsAgent FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<NACompactStreetDirectionsAgent>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion
    #region Binary  deserialization

    internal override void Deserialize(BinaryReader reader)
    {
      reader.DeserializeExternalCIMObjectImpl(this);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      writer.SerializeExternalCIMObjectImpl(this, CLSID);
    }
    #endregion
  }

  /// <summary>
  /// This is the element type of NALocatorDefinition.NALocatorAgents; it declares nothing beyond
  /// NAAgent.
  /// </summary>
  public abstract class NALocatorAgent : NAAgent
  {
  }
  #endregion
}
