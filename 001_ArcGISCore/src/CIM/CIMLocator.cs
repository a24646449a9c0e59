/*
 * Holds the settings of one locator search category (a type, a name, a URI and three flags) and
 * moves them between the object and XML, JSON and binary forms. Each property setter stores its
 * field and then raises a change notification keyed by the matching XML element name. Every read
 * and write path handles the base class first and then this class's six fields. The readers assign
 * the fields directly, so loading raises no notifications from these setters.
 */
#pragma warning disable 1591, 1573
#pragma warning disable 1591, 1573

namespace ArcGIS.Core.CIM
{
  using System;
  using System.IO;
  using System.Xml;
  using ArcGIS.Core;
  using ArcGIS.Core.CIM;
  using ArcGIS.Core.Internal.CIM;

  using Newtonsoft.Json.Linq;
  using ArcGIS.Shared.Internal.CIM;

  /// <summary>
  /// Contains the properties for a search category as well as the results from the locator search, if any.
  /// </summary>
  public class CIMLocator : CIMObject
  {
    #region XML Element Names
      private const string _xml_element_LocatorType = "LocatorType";
      private const string _xml_element_Name = "Name";
      private const string _xml_element_LocatorURI = "LocatorURI";
      private const string _xml_element_SuggestionsEnabled = "SuggestionsEnabled";
      private const string _xml_element_Enabled = "Enabled";
      private const string _xml_element_SuggestionsSupported = "SuggestionsSupported";
    #endregion

    #region JSON Property Names
      private const string _json_property_locatorType = "locatorType";
      private const string _json_property_name = "name";
      private const string _json_property_locatorURI = "locatorURI";
      private const string _json_property_suggestionsEnabled = "suggestionsEnabled";
      private const string _json_property_enabled = "enabled";
      private const string _json_property_suggestionsSupported = "suggestionsSupported";
    #endregion

    #region Member Variables
      private LocatorType _locatorType = default(LocatorType);
      private string _name = null;
      private string _locatorURI = null;
      private bool _suggestionsEnabled = false;
      /// <summary>
      /// Enabled starts true while the other two flags start false, so an XML read that has no
      /// Enabled element leaves the locator enabled.
      /// </summary>
      private bool _enabled = true; //(Default is "true")
      private bool _suggestionsSupported = false;
    #endregion

    /// <summary>
    /// Written ahead of the binary payload when Serialize is called with writeCLSID true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("03c99167-16ca-4f52-a03b-49d71da03c17");

    #region Properties
      /// <summary>
      /// Locator Type
      /// </summary>
      public LocatorType LocatorType
      {
        get { return _locatorType; }
        set
        {
          _locatorType = value;
          // The notification uses the XML element name, so listeners see the same name that is
          // serialized, for example "LocatorType".
          RaisePropertyChanged(_xml_element_LocatorType);
        }
      }

      /// <summary>
      /// Name
      /// </summary>
      public string Name
      {
        get { return _name; }
        set
        {
          _name = value;
          RaisePropertyChanged(_xml_element_Name);
        }
      }

      /// <summary>
      /// Locator URI
      /// </summary>
      public string LocatorURI
      {
        get { return _locatorURI; }
        set
        {
          _locatorURI = value;
          RaisePropertyChanged(_xml_element_LocatorURI);
        }
      }

      /// <summary>
      /// Suggestions Enabled
      /// </summary>
      public bool SuggestionsEnabled
      {
        get { return _suggestionsEnabled; }
        set
        {
          _suggestionsEnabled = value;
          RaisePropertyChanged(_xml_element_SuggestionsEnabled);
        }
      }

      /// <summary>
      /// Enabled
      /// </summary>
      public bool Enabled
      {
        get { return _enabled; }
        set
        {
          _enabled = value;
          RaisePropertyChanged(_xml_element_Enabled);
        }
      }

      /// <summary>
      /// Suggestions Supported
      /// </summary>
      public bool SuggestionsSupported
      {
        get { return _suggestionsSupported; }
        set
        {
          _suggestionsSupported = value;
          RaisePropertyChanged(_xml_element_SuggestionsSupported);
        }
      }
    #endregion

    #region Read XML
    /// <summary>
    /// Read properties from an XmlReader
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // try to read base element(s) first
      if (base.ReadXmlElement(reader))
        return true;

      // Called once per element, after the base class declined it. Matching is an exact,
      // case-sensitive comparison, so "name" would not match "Name". Because each element is
      // matched by name, the six elements may arrive in any order.
      if (reader.Name == _xml_element_LocatorType)
      {
        _locatorType = reader.ReadBasicElement<LocatorType>();
        return true;
      }
      else if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_LocatorURI)
      {
        _locatorURI = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_SuggestionsEnabled)
      {
        _suggestionsEnabled = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_Enabled)
      {
        _enabled = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_SuggestionsSupported)
      {
        _suggestionsSupported = reader.ReadBasicElement<bool>();
        return true;
      }
      // No name matched, so the element is not consumed here and is reported back as unhandled.
      return false;
    }
    #endregion

    #region Write XML
    /// <summary>
    /// Write properties to an XmlWriter.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements go out first, then the six locator elements. Order only matters for
      // readability here, since the reader matches by name.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_LocatorType, _locatorType, false);
      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteElement(_xml_element_LocatorURI, _locatorURI, false);
      writer.WriteElement(_xml_element_SuggestionsEnabled, _suggestionsEnabled, false);
      writer.WriteElement(_xml_element_Enabled, _enabled, false);
      writer.WriteElement(_xml_element_SuggestionsSupported, _suggestionsSupported, false);
    }
    #endregion

    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The enum is stored as its member name text rather than its number, and Deserialize turns
      // it back with TrySetEnumMember.
      jObject[_json_property_locatorType] = _locatorType.ToString();
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_locatorURI, _locatorURI, true);
      jObject.AddValueProperty(_json_property_suggestionsEnabled, _suggestionsEnabled, false, settings);
      jObject.AddValueProperty(_json_property_enabled, _enabled, true, settings);
      jObject.AddValueProperty(_json_property_suggestionsSupported, _suggestionsSupported, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {

      base.Deserialize(jObject, settings);
      // JSON keys are lower camel case ("locatorType"), unlike the XML element names
      // ("LocatorType"), so the two sets of constants must stay separate.
      jObject.TrySetEnumMember<LocatorType>(_json_property_locatorType, ref _locatorType);
      jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
      jObject.TrySetSimpleMember<string>(_json_property_locatorURI, ref _locatorURI);
      jObject.TrySetSimpleMember<bool>(_json_property_suggestionsEnabled, ref _suggestionsEnabled);
      jObject.TrySetSimpleMember<bool>(_json_property_enabled, ref _enabled);
      jObject.TrySetSimpleMember<bool>(_json_property_suggestionsSupported, ref _suggestionsSupported);
    }

    /// <summary>
    /// Declared with new to hide the base FromJson, so callers get a CIMLocator back without a
    /// cast.
    /// </summary>
    public new static CIMLocator FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMLocator>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Declared with new so the copy comes back typed as CIMLocator rather than the base type.
    /// </summary>
    public new CIMLocator Clone() => ProJsonUtils.Clone(this);
    #endregion

    #region Binary Serialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The binary form carries no names, so fields must be read in exactly the order Serialize
      // writes them. Reading one out of place shifts every later field. The cast accepts any
      // Int32, so a number with no named LocatorType member still loads.
      _locatorType = (LocatorType)reader.ReadInt32();
      // Strings are prefixed with a character count, the same size type the writer uses, so the
      // reader knows where the name ends and the URI begins.
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _locatorURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The three flags are read in the order suggestions-enabled, enabled, suggestions-supported,
      // which must match the three WriteVariantBool calls below.
      _suggestionsEnabled = BinaryUtil.ReadVariantBool(reader, true);
      _enabled = BinaryUtil.ReadVariantBool(reader, true);
      _suggestionsSupported = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the identifier. The base is then called with false, so the
      // GUID appears once, ahead of the base fields. For example, a top-level call writes the
      // GUID, then the base data, then the type, the name, the URI and the three flags.
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);

      // Convert.ToInt32 writes the enum's underlying number as four bytes, which the reader takes
      // back with ReadInt32.
      writer.Write(Convert.ToInt32(_locatorType));
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_locatorURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_suggestionsEnabled, writer);
      BinaryUtil.WriteVariantBool(_enabled, writer);
      BinaryUtil.WriteVariantBool(_suggestionsSupported, writer);
    }
    #endregion
  }
}
