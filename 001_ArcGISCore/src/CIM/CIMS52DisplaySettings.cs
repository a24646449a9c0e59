/*
 * Holds S-52 chart display settings as three nested CIM objects (mariner, text group visibility
 * and viewing group settings) and moves them through XML, JSON and binary forms. Every read and
 * write override gives the base class its turn first and then processes the three objects in one
 * fixed order. Setters keep the assigned object reference as is and raise a change notification
 * named after the matching XML element. When writeCLSID is true the binary writer puts this
 * class's GUID before the data, and the binary reader expects to start past it.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class containing S-52 Display Settings.
  /// </summary>
  /// <remarks>An instance of this class can be accessed from CIMDisplaySourceSettings.S52Settings</remarks>
  /// <remarks>Requires ArcGIS Pro 3.6.</remarks>
  public class CIMS52DisplaySettings : CIMENCDisplaySettings
  {
    #region Fields

    /// <summary>
    /// Used both as XML element names and as the names passed to RaisePropertyChanged.
    /// </summary>
    private const string _xml_element_MarinerSettings = "MarinerSettings";
    private const string _xml_element_TextGroupVisibilitySettings = "TextGroupVisibilitySettings";
    private const string _xml_element_ViewingGroupSettings = "ViewingGroupSettings";

    /// <summary>
    /// JSON property names, the camel-case forms of the XML names.
    /// </summary>
    private const string _json_property_marinerSettings = "marinerSettings";
    private const string _json_property_textGroupVisibilitySettings = "textGroupVisibilitySettings";
    private const string _json_property_viewingGroupSettings = "viewingGroupSettings";

    /// <summary>
    /// Nested settings objects, held by reference; each may be null.
    /// </summary>
    private CIMS52MarinerSettings _marinerSettings;
    private CIMS52TextGroupVisibilitySettings _textGroupVisibilitySettings;
    private CIMS52ViewingGroupSettings _viewingGroupSettings;

    #endregion Fields

    #region Properties

    /// <summary>
    ///  Gets or sets the Mariner Settings.
    /// </summary>
    /// <remarks>This property is settable.</remarks>
    public CIMS52MarinerSettings MarinerSettings
    {
      get
      {
        return _marinerSettings;
      }

      set
      {
        // The object is stored without copying, so later edits made to it show up here but raise
        // no notification from this class.
        _marinerSettings = value;
        RaisePropertyChanged(_xml_element_MarinerSettings);
      }
    }

    /// <summary>
    /// Gets or sets the Text Group Visibility Settings.
    /// </summary>
    /// <remarks>This property is settable.</remarks>
    public CIMS52TextGroupVisibilitySettings TextGroupVisibilitySettings
    {
      get
      {
        return _textGroupVisibilitySettings;
      }

      set
      {
        _textGroupVisibilitySettings = value;
        RaisePropertyChanged(_xml_element_TextGroupVisibilitySettings);
      }
    }

    /// <summary>
    /// Gets or sets the Viewing Group Settings.
    /// </summary>
    /// <remarks>This property is settable.</remarks>
    public CIMS52ViewingGroupSettings ViewingGroupSettings
    {
      get
      {
        return _viewingGroupSettings;
      }

      set
      {
        _viewingGroupSettings = value;
        RaisePropertyChanged(_xml_element_ViewingGroupSettings);
      }
    }

    #endregion Properties

    #region Xml Overrides

    /// <exclude />
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are tried first; false is returned at the end for names that neither level
      // recognizes.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_MarinerSettings)
      {
        // Each branch reads a whole nested CIM element as the named type and claims it by
        // returning true.
        _marinerSettings = reader.ReadCIMElement<CIMS52MarinerSettings>();
        return true;
      }
      if (reader.Name == _xml_element_TextGroupVisibilitySettings)
      {
        _textGroupVisibilitySettings = reader.ReadCIMElement<CIMS52TextGroupVisibilitySettings>();
        return true;
      }
      if (reader.Name == _xml_element_ViewingGroupSettings)
      {
        _viewingGroupSettings = reader.ReadCIMElement<CIMS52ViewingGroupSettings>();
        return true;
      }

      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Base elements come first, then the three nested objects in field order.
      writer.WriteElement(_xml_element_MarinerSettings, _marinerSettings, false);
      writer.WriteElement(_xml_element_TextGroupVisibilitySettings, _textGroupVisibilitySettings, false);
      writer.WriteElement(_xml_element_ViewingGroupSettings, _viewingGroupSettings, false);
    }

    #endregion Xml Overrides

    #region Json Overrides

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_marinerSettings, _marinerSettings, settings);
      jObject.AddCIMObjectProperty(_json_property_textGroupVisibilitySettings, _textGroupVisibilitySettings, settings);
      jObject.AddCIMObjectProperty(_json_property_viewingGroupSettings, _viewingGroupSettings, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Members are looked up by JSON name, so their order in the input does not matter.
      jObject.TrySetCIMObjectMember(_json_property_marinerSettings, ref _marinerSettings, settings);
      jObject.TrySetCIMObjectMember(_json_property_textGroupVisibilitySettings, ref _textGroupVisibilitySettings, settings);
      jObject.TrySetCIMObjectMember(_json_property_viewingGroupSettings, ref _viewingGroupSettings, settings);
    }

    #endregion Json Overrides

    #region Public Methods

    /// <exclude />
    public static CIMS52DisplaySettings FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Static counterpart to ToJson; settings may be omitted and is passed on as null.
      return JsonUtils.FromJson<CIMS52DisplaySettings>(json, settings);
    }

    /// <exclude />
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of the <see cref="CIMS52DisplaySettings"/>.
    /// </summary>
    /// <returns>A deep copy of the <see cref="CIMS52DisplaySettings"/>.</returns>
    /// <remarks>Requires ArcGIS Pro 3.6</remarks>
    public CIMS52DisplaySettings Clone()
    {
      return ProJsonUtils.Clone<CIMS52DisplaySettings>(this);
    }
    #endregion Public Methods

    #region Binary Overrides
    /// <summary>
    /// Identifies this class in the binary stream; written only when writeCLSID is true.
    /// </summary>
    internal static readonly Guid CLSID = new Guid("3878C7E4-FB27-4A72-B3E2-743BE8CB18ED");

    internal override void Deserialize(BinaryReader reader)
    {
      // The GUID is not read here, so the reader must already be past it; the three objects follow
      // the base data in write order.
      base.Deserialize(reader);

      // The as cast yields null rather than throwing when the object read is not of the expected
      // type.
      _marinerSettings = BinaryUtil.ReadCIMObject(reader) as CIMS52MarinerSettings;
      _textGroupVisibilitySettings = BinaryUtil.ReadCIMObject(reader) as CIMS52TextGroupVisibilitySettings;
      _viewingGroupSettings = BinaryUtil.ReadCIMObject(reader) as CIMS52ViewingGroupSettings;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The base is called with false so that only this class's GUID is written.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // This order must match Deserialize(BinaryReader); moving one line shifts every later read.
      BinaryUtil.WriteCIMObject(_marinerSettings, writer);
      BinaryUtil.WriteCIMObject(_textGroupVisibilitySettings, writer);
      BinaryUtil.WriteCIMObject(_viewingGroupSettings, writer);
    }
    #endregion Binary Overrides
  }
}
