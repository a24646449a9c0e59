/*
 * Holds S-101 chart display settings as four string-keyed property sets plus a color palette name
 * and a display mode name, and moves them between memory and three forms: XML, JSON and a binary
 * stream. Each read and write override calls the base class first and then handles this class's
 * six values in one fixed order. Public setters store their own copy of an assigned dictionary and
 * raise a change notification named after the matching XML element. The binary writer can put this
 * class's type GUID ahead of the data, and the binary reader expects the stream to be already past
 * it.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System.Collections;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class containing S-101 specific display settings.
  /// </summary>

  /// <remarks>An instance of this class can be accessed from CIMDisplaySourceSettings.S101Settings</remarks>
  /// <remarks>Requires ArcGIS Pro 3.6.</remarks>
  public class CIMS101DisplaySettings : CIMENCDisplaySettings
  {
    #region Fields

    /// <summary>
    /// XML element names; the setters also pass these to RaisePropertyChanged, so each one doubles
    /// as the notified property name and matches its property's name.
    /// </summary>
    private const string _xml_element_ContextParameters = "ContextParameters";
    private const string _xml_element_DisplayPlanes = "DisplayPlanes";
    private const string _xml_element_ViewingGroupLayers = "ViewingGroupLayers";
    private const string _xml_element_ViewingGroups = "ViewingGroups";
    private const string _xml_element_ColorPalette = "ColorPalette";
    private const string _xml_element_DisplayMode = "DisplayMode";

    /// <summary>
    /// JSON property names, the camel-case forms of the XML element names above.
    /// </summary>
    private const string _json_property_contextParameters = "contextParameters";
    private const string _json_property_displayPlanes = "displayPlanes";
    private const string _json_property_viewingGroupLayers = "viewingGroupLayers";
    private const string _json_property_viewingGroups = "viewingGroups";
    private const string _json_property_colorPalette = "colorPalette";
    private const string _json_property_displayMode = "displayMode";

    /// <summary>
    /// Backing stores for the four property sets; any of them may be null, and the XML, JSON and
    /// binary writers receive them as they are.
    /// </summary>
    private Dictionary<string, object> _contextParameters;
    private Dictionary<string, object> _displayPlanes;
    private Dictionary<string, object> _viewingGroupLayers;
    private Dictionary<string, object> _viewingGroups;
    private string _colorPalette;
    private string _displayMode;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Gets or sets the set of Context Parameters. 
    /// </summary>
    /// <remarks>This property is settable. Setting to null will clear all context parameters.</remarks>
    public IDictionary<string, object> ContextParameters
    {
      get
      {
        // Returns the stored dictionary itself, so edits made through it change this object's
        // state but raise no change notification; only assigning the property does.
        return _contextParameters;
      }

      set
      {
        // The incoming map is copied into a new Dictionary, so later changes to the caller's map
        // do not reach this object; the copy holds the same value references. Null stays null
        // rather than becoming an empty map.
        _contextParameters = value == null ? null : new Dictionary<string, object>(value);
        RaisePropertyChanged(_xml_element_ContextParameters);
      }
    }

    /// <summary>
    /// Gets or sets the set of Display Planes. 
    /// </summary>
    /// <remarks>This property is settable. Setting to null will clear all display plane values.</remarks>
    public IDictionary<string, object> DisplayPlanes
    {
      get
      {
        // Like ContextParameters, this hands out the live dictionary.
        return _displayPlanes;
      }

      set
      {
        // Copied on set in the same way as ContextParameters; null clears the field.
        _displayPlanes = value == null ? null : new Dictionary<string, object>(value);
        RaisePropertyChanged(_xml_element_DisplayPlanes);
      }
    }

    /// <summary>
    /// Gets or sets the set of Viewing Group Layers. 
    /// </summary>
    /// <remarks>This property is settable. Setting to null will clear all viewing group layer values.</remarks>
    public IDictionary<string, object> ViewingGroupLayers
    {
      get
      {
        return _viewingGroupLayers;
      }

      set
      {
        // Same copy-on-set rule; assigning the same map again still makes a fresh copy and raises
        // the notification.
        _viewingGroupLayers = value == null ? null : new Dictionary<string, object>(value);
        RaisePropertyChanged(_xml_element_ViewingGroupLayers);
      }
    }

    /// <summary>
    /// Gets or sets the set of Viewing Groups.
    /// </summary>
    /// <remarks>This property is settable. Setting to null will clear all viewing group values.</remarks>
    public IDictionary<string, object> ViewingGroups
    {
      get
      {
        return _viewingGroups;
      }

      set
      {
        // Same copy-on-set rule as the other three property sets.
        _viewingGroups = value == null ? null : new Dictionary<string, object>(value);
        RaisePropertyChanged(_xml_element_ViewingGroups);
      }
    }

    /// <summary>
    /// Gets or sets the display color palette.
    /// </summary>
    /// <remarks>This property is settable.</remarks>
    /// <example>Setting <see cref="ColorPalette"/> property to <c>“Dusk”</c></example>
    public string ColorPalette
    {
      get
      {
        return _colorPalette;
      }

      set
      {
        // The string is stored as given, with no check against any set of palette names.
        _colorPalette = value;
        RaisePropertyChanged(_xml_element_ColorPalette);
      }
    }

    /// <summary>
    /// Gets or sets the S-101 display mode.
    /// </summary>
    /// <remarks>This property is settable.</remarks>
    /// <example>Setting <see cref="DisplayMode"/> property to <c>“AllDisplayPlanes”</c></example>
    public string DisplayMode
    {
      get
      {
        return _displayMode;
      }

      set
      {
        // Stored as given; any string, including null, is accepted.
        _displayMode = value;
        RaisePropertyChanged(_xml_element_DisplayMode);
      }
    }

    #endregion Properties

    #region Xml Overrides

    /// <exclude />
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at each element; only when it declines are this
      // class's names tested.
      if (base.ReadXmlElement(reader))
        return true;

      // Each matching branch reads the whole element into its field and returns true, which tells
      // the caller the element was consumed.
      if (reader.Name == _xml_element_ContextParameters)
      {
        _contextParameters = reader.ReadCIMPropertySetElement();
        return true;
      }
      if (reader.Name == _xml_element_DisplayPlanes)
      {
        _displayPlanes = reader.ReadCIMPropertySetElement();
        return true;
      }
      if (reader.Name == _xml_element_ViewingGroupLayers)
      {
        _viewingGroupLayers = reader.ReadCIMPropertySetElement();
        return true;
      }
      if (reader.Name == _xml_element_ViewingGroups)
      {
        _viewingGroups = reader.ReadCIMPropertySetElement();
        return true;
      }
      if (reader.Name == _xml_element_ColorPalette)
      {
        // Palette and mode are plain text elements, unlike the four property-set elements above.
        _colorPalette = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DisplayMode)
      {
        _displayMode = reader.ReadBasicElement<string>();
        return true;
      }

      // False tells the caller the element belongs to neither this class nor its base.
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, then the six values in the order their fields are
      // declared.
      base.WriteXmlElements(writer);

      writer.WritePropertySet(_xml_element_ContextParameters, _contextParameters, false);
      writer.WritePropertySet(_xml_element_DisplayPlanes, _displayPlanes, false);
      writer.WritePropertySet(_xml_element_ViewingGroupLayers, _viewingGroupLayers, false);
      writer.WritePropertySet(_xml_element_ViewingGroups, _viewingGroups, false);
      writer.WriteElement(_xml_element_ColorPalette, _colorPalette, false);
      writer.WriteElement(_xml_element_DisplayMode, _displayMode, false);

    }

    #endregion Xml Overrides

    #region Json Overrides

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // Base members go into the same JObject before this class adds its six properties.
      base.Serialize(jObject, settings);

      jObject.AddDictionaryProperty(_json_property_contextParameters, _contextParameters, settings);
      jObject.AddDictionaryProperty(_json_property_displayPlanes, _displayPlanes, settings);
      jObject.AddDictionaryProperty(_json_property_viewingGroupLayers, _viewingGroupLayers, settings);
      jObject.AddDictionaryProperty(_json_property_viewingGroups, _viewingGroups, settings);
      jObject.AddValueProperty(_json_property_colorPalette, _colorPalette, true);
      jObject.AddValueProperty(_json_property_displayMode, _displayMode, true);

    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each member is looked up by its JSON name, so the order of these calls does not depend on
      // the order of properties in the input.
      jObject.TrySetDictionaryMember(_json_property_contextParameters, ref _contextParameters, settings);
      jObject.TrySetDictionaryMember(_json_property_displayPlanes, ref _displayPlanes, settings);
      jObject.TrySetDictionaryMember(_json_property_viewingGroupLayers, ref _viewingGroupLayers, settings);
      jObject.TrySetDictionaryMember(_json_property_viewingGroups, ref _viewingGroups, settings);
      jObject.TrySetSimpleMember(_json_property_colorPalette, ref _colorPalette);
      jObject.TrySetSimpleMember(_json_property_displayMode, ref _displayMode);

    }

    #endregion Json Overrides

    #region Public Methods

    /// <exclude />
    public static CIMS101DisplaySettings FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Static counterpart to ToJson; settings may be omitted and is passed on as null.
      return JsonUtils.FromJson<CIMS101DisplaySettings>(json, settings);
    }

    /// <exclude />
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of the <see cref="CIMS101DisplaySettings"/>.
    /// </summary>
    /// <returns>A deep copy of the <see cref="CIMS101DisplaySettings"/>.</returns>
    /// <remarks>Requires ArcGIS Pro 3.6</remarks>
    public CIMS101DisplaySettings Clone()
    {
      return ProJsonUtils.Clone<CIMS101DisplaySettings>(this);
    }
    #endregion Public Methods

    #region Binary Overrides
    /// <summary>
    /// Type identifier placed ahead of the binary data when writeCLSID is true.
    /// </summary>
    internal static readonly Guid CLSID = new Guid("cd9645f9-068e-46d8-b072-f41aebece910");

    internal override void Deserialize(BinaryReader reader)
    {
      // No GUID is read here, so the reader must already be past any CLSID that Serialize wrote;
      // after the base data come the four property sets and the two strings, in exactly the write
      // order.
      base.Deserialize(reader);

      _contextParameters = BinaryUtil.ReadPropertySet(reader);
      _displayPlanes = BinaryUtil.ReadPropertySet(reader);
      _viewingGroupLayers = BinaryUtil.ReadPropertySet(reader);
      _viewingGroups = BinaryUtil.ReadPropertySet(reader);
      // Strings carry a character-count length prefix, matching WriteString called with the same
      // size type.
      _colorPalette = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _displayMode = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The base is called with false, so at most one GUID, this class's, precedes the data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // This write order must stay in step with Deserialize(BinaryReader): adding, removing or
      // reordering a value here without the same change there shifts every later read.
      BinaryUtil.WritePropertySet(_contextParameters, writer);

      BinaryUtil.WritePropertySet(_displayPlanes, writer);

      BinaryUtil.WritePropertySet(_viewingGroupLayers, writer);

      BinaryUtil.WritePropertySet(_viewingGroups, writer);

      // Written with CharacterCount, as ReadString expects.
      BinaryUtil.WriteString(_colorPalette, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_displayMode, writer, BinaryUtil.StringSizeType.CharacterCount);

    }
    #endregion Binary Overrides

  }
}
