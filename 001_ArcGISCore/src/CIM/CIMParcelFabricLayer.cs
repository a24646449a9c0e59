namespace ArcGIS.Core.CIM {
  /// <summary>
/// Defines the operational metadata used for paging map series output.
/// </summary>
  public class CIMPageDefinition : ArcGIS.Core.CIM.CIMObject {
    private const string XmlPageFieldName = "PageFieldName";
    private const string XmlExcludePages = "ExcludePages";
    private const string JsonPageFieldName = "pageFieldName";
    private const string JsonExcludePages = "excludePages";

    private string _pageFieldName;
    private bool _excludePages;

    /// <summary>
/// Gets or sets the page field.
/// </summary>
    public string PageFieldName {
      // The setter always raises a change notice, even when the new value equals the old one. The
      // notice carries the XML element name, not the property name.
      get { return _pageFieldName; }
      set {
        _pageFieldName = value;
        RaisePropertyChanged(XmlPageFieldName);
      }
    }
    /// <summary>
/// Gets or sets whether to output all pages or exclude those not intersecting the extent.
/// </summary>
    public bool ExcludePages {
      get { return _excludePages; }
      // ExcludePages is stored as a plain bool. The binary form writes it as a variant bool, and
      // the JSON form passes false as its default.
      set {
        _excludePages = value;
        RaisePropertyChanged(XmlExcludePages);
      }
    }
    /// <summary>
    /// XML reading is order-independent. Each element is matched by name, and the base class gets
    /// first claim on it. A name this class does not know returns false, so the caller can deal
    /// with it rather than it being dropped here.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
      if (base.ReadXmlElement(reader))
        return true;
      switch (reader.Name) {
        case XmlPageFieldName:
          _pageFieldName = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlExcludePages:
          _excludePages = XmlReaderExtensions.ReadBasicElement<bool>(reader);
          return true;
        default:
          return false;
      }
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
      base.WriteXmlElements(writer);
      // Elements are written after the base class's elements. Since reading matches by name, this
      // order matters only to readers that expect a fixed sequence.
      XmlWriterExtensions.WriteElement<string>(writer, XmlPageFieldName, _pageFieldName, false);
      XmlWriterExtensions.WriteElement<bool>(writer, XmlExcludePages, _excludePages, false);
    }
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings) {
      base.Serialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonPageFieldName, _pageFieldName, true);
      // False is passed as this flag's default value. Together with the settings, that decides how
      // a false value is emitted.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonExcludePages, _excludePages, new bool?(false), settings);
    }
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings) {
      base.Deserialize(jObject, settings);
      // The field is set through a ref argument, so the member is assigned directly and no change
      // notice is raised during deserialization.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonPageFieldName, ref _pageFieldName);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, JsonExcludePages, ref _excludePages);
    }
    /// <summary>
/// Create a new instance of <see cref="CIMPageDefinition"/> by deserializing the given json string.
/// </summary>
    /// <param name="json">The json string to be deserialized .</param>
    /// <param name="settings"><see cref="JsonDeserializationSettings"/> see <see cref="CIMObject.FromJson"/> for more information on deserialization settings.</param>
    /// <returns>A new instance of a <see cref="CIMPageDefinition"/> widget which has been populated in accordance with the contents of the <see cref="String"/> object that is specified.</returns>
    public static CIMPageDefinition FromJson(string json, JsonDeserializationSettings settings = default) {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMPageDefinition>(json, settings);
    }
    /// <summary>
/// Serializes the current <see cref="CIMPageDefinition"/> into it's JSON formatted string representation using the given settings.
/// </summary>
    public override string ToJson(JsonSerializationSettings settings = default) {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    /// <summary>
/// Creates a clone of the current <see cref="CIMPageDefinition"/>.
/// </summary>
    public CIMPageDefinition Clone() {
      // The copy is made by ProJsonUtils rather than member by member in this class. The clone
      // therefore holds only what that path carries.
      return ProJsonUtils.Clone<CIMPageDefinition>(this);
    }
    /// <summary>
    /// The binary layout has no names, only position. This method must read exactly the fields that
    /// Serialize writes, in the same order and with the same encodings, or every later value in the
    /// stream is misread. It does not read the CLSID; only the fields after it are consumed here.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader) {
      base.Deserialize(reader);
      _pageFieldName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _excludePages = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
    }
    /// <summary>
    /// The CLSID is written only when writeCLSID is true. The base call passes false so that only
    /// one GUID, this concrete type's, precedes the object's data. The base fields are written
    /// before this class's own fields, matching the order Deserialize reads them back.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // The page field name is written as a length-prefixed string using the character-count form.
      // Deserialize must use the same StringSizeType to read it back.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_pageFieldName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_excludePages, writer);
    }
    /// <summary>
/// Defines the operational metadata used for paging map series output.
/// </summary>
    public CIMPageDefinition() {
    }
    /// <summary>
    /// This GUID tags binary data written by this type. Changing it would stop data already written
    /// from being recognised as this type.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(2379378792u, 61625, 17941, 169, 103, 116, 125, 235, 100, 156, 160);
  }
}

namespace ArcGIS.Core.CIM {
  /// <summary>
/// The CIMParcelFabricActiveRecord class
/// </summary>
  public class CIMParcelFabricActiveRecord : ArcGIS.Core.CIM.CIMObject {
    private const string XmlActiveRecord = "ActiveRecord";
    private const string XmlEnabled = "Enabled";
    private const string XmlShowActiveRecordOnly = "ShowActiveRecordOnly";
    private const string JsonActiveRecord = "activeRecord";
    private const string JsonEnabled = "enabled";
    private const string JsonShowActiveRecordOnly = "showActiveRecordOnly";

    private string _activeRecord;
    private bool _enabled;
    private bool _showActiveRecordOnly;

    /// <summary>
/// Gets or sets the active record.
/// </summary>
/// <value>
/// The active record.
/// </value>
    public string ActiveRecord {
      get { return _activeRecord; }
      // Assigning always raises a notice named with the XML element name, whether or not the value
      // changed.
      set {
        _activeRecord = value;
        RaisePropertyChanged(XmlActiveRecord);
      }
    }
    /// <summary>
/// Gets or sets a value indicating whether this <see cref="CIMParcelFabricActiveRecord"/> is enabled.
/// </summary>
/// <value>
///   <c>true</c> if enabled; otherwise, <c>false</c>.
/// </value>
    public bool Enabled {
      get { return _enabled; }
      set {
        _enabled = value;
        RaisePropertyChanged(XmlEnabled);
      }
    }
    /// <summary>
/// Gets or sets a value indicating whether [show active record only].
/// </summary>
/// <value>
///   <c>true</c> if [show active record only]; otherwise, <c>false</c>.
/// </value>
    public bool ShowActiveRecordOnly {
      get { return _showActiveRecordOnly; }
      set {
        _showActiveRecordOnly = value;
        RaisePropertyChanged(XmlShowActiveRecordOnly);
      }
    }
    /// <summary>
    /// The base class is offered each element first. Unknown names return false so that the caller
    /// decides what to do with them.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
      if (base.ReadXmlElement(reader))
        return true;
      switch (reader.Name) {
        case XmlActiveRecord:
          _activeRecord = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlEnabled:
          _enabled = XmlReaderExtensions.ReadBasicElement<bool>(reader);
          return true;
        case XmlShowActiveRecordOnly:
          _showActiveRecordOnly = XmlReaderExtensions.ReadBasicElement<bool>(reader);
          return true;
        default:
          return false;
      }
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, XmlActiveRecord, _activeRecord, false);
      XmlWriterExtensions.WriteElement<bool>(writer, XmlEnabled, _enabled, false);
      XmlWriterExtensions.WriteElement<bool>(writer, XmlShowActiveRecordOnly, _showActiveRecordOnly, false);
    }
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings) {
      base.Serialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonActiveRecord, _activeRecord, true);
      // Both bools pass false as their default value, in line with how the page definition writes
      // its own flag.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonEnabled, _enabled, new bool?(false), settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonShowActiveRecordOnly, _showActiveRecordOnly, new bool?(false), settings);
    }
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings) {
      base.Deserialize(jObject, settings);
      // Members are assigned by ref, so no change notices fire while JSON is loaded.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonActiveRecord, ref _activeRecord);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, JsonEnabled, ref _enabled);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, JsonShowActiveRecordOnly, ref _showActiveRecordOnly);
    }
    /// <summary>
/// Create a new instance of <see cref="CIMParcelFabricActiveRecord"/> by deserializing the given json string.
/// </summary>
    /// <param name="json">The json string to be deserialized .</param>
    /// <param name="settings"><see cref="JsonDeserializationSettings"/> see <see cref="CIMObject.FromJson"/> for more information on deserialization settings.</param>
    /// <returns>A new instance of a <see cref="CIMParcelFabricActiveRecord"/> widget which has been populated in accordance with the contents of the <see cref="String"/> object that is specified.</returns>
    public static CIMParcelFabricActiveRecord FromJson(string json, JsonDeserializationSettings settings = default) {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMParcelFabricActiveRecord>(json, settings);
    }
    /// <summary>
/// Serializes the current <see cref="CIMParcelFabricActiveRecord"/> into it's JSON formatted string representation using the given settings.
/// </summary>
    public override string ToJson(JsonSerializationSettings settings = default) {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    /// <summary>
/// Creates a clone of the current <see cref="CIMParcelFabricActiveRecord"/>.
/// </summary>
    public CIMParcelFabricActiveRecord Clone() {
      // The copy goes through ProJsonUtils, not a member-wise copy in this class.
      return ProJsonUtils.Clone<CIMParcelFabricActiveRecord>(this);
    }
    /// <summary>
    /// The binary fields are read in the fixed order active record, enabled,
    /// show-active-record-only. This must stay in step with Serialize below.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader) {
      base.Deserialize(reader);
      _activeRecord = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _enabled = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _showActiveRecordOnly = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
    }
    /// <summary>
    /// Only one CLSID is written per object; the base is told not to write its own. Each field
    /// follows in the same order Deserialize reads them.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_activeRecord, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_enabled, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_showActiveRecordOnly, writer);
    }
    /// <summary>
/// The CIMParcelFabricActiveRecord class
/// </summary>
    public CIMParcelFabricActiveRecord() {
    }
    /// <summary>
    /// This GUID tags binary data written by this type. Changing it would stop earlier data from
    /// being recognised as this type.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(3923382675u, 5383, 19506, 169, 45, 50, 166, 55, 68, 52, 113);
  }
}

namespace ArcGIS.Core.CIM {
  /// <summary>
/// Defines the operational metadata for parcel fabric layer in an ArcGIS map
/// </summary>
  public class CIMParcelFabricLayer : ArcGIS.Core.CIM.CIMBaseLayer {
    private const string XmlAccuracyTable = "AccuracyTable";
    private const string XmlAllLayers = "AllLayers";
    private const string XmlAdjustmentsTable = "AdjustmentsTable";
    private const string XmlCadastralFabricConnection = "CadastralFabricConnection";
    private const string XmlControlPointLayer = "ControlPointLayer";
    private const string XmlControlPointSelectionSymbol = "ControlPointSelectionSymbol";
    private const string XmlJobsTable = "JobsTable";
    private const string XmlLineLayer = "LineLayer";
    private const string XmlLinePointLayer = "LinePointLayer";
    private const string XmlParcelLayer = "ParcelLayer";
    private const string XmlPlansTable = "PlansTable";
    private const string XmlPointLayer = "PointLayer";
    private const string JsonAccuracyTable = "accuracyTable";
    private const string JsonAllLayers = "allLayers";
    private const string JsonAdjustmentsTable = "adjustmentsTable";
    private const string JsonCadastralFabricConnection = "cadastralFabricConnection";
    private const string JsonControlPointLayer = "controlPointLayer";
    private const string JsonControlPointSelectionSymbol = "controlPointSelectionSymbol";
    private const string JsonJobsTable = "jobsTable";
    private const string JsonLineLayer = "lineLayer";
    private const string JsonLinePointLayer = "linePointLayer";
    private const string JsonParcelLayer = "parcelLayer";
    private const string JsonPlansTable = "plansTable";
    private const string JsonPointLayer = "pointLayer";

    private string _accuracyTable;
    /// <summary>
    /// Unlike the other members this one is an array. XML, JSON and binary each use their
    /// array-specific helpers for it.
    /// </summary>
    private string[] _allLayers;
    private string _adjustmentsTable;
    private ArcGIS.Core.CIM.CIMDataConnection _cadastralFabricConnection;
    private string _controlPointLayer;
    private ArcGIS.Core.CIM.CIMSymbolReference _controlPointSelectionSymbol;
    private string _jobsTable;
    private string _lineLayer;
    private string _linePointLayer;
    private string _parcelLayer;
    private string _plansTable;
    private string _pointLayer;

    /// <summary>
/// Gets or sets the accuracy table.
/// </summary>
/// <value>
/// The accuracy table.
/// </value>
    public string AccuracyTable {
      get { return _accuracyTable; }
      set {
        _accuracyTable = value;
        RaisePropertyChanged(XmlAccuracyTable);
      }
    }
    /// <summary>
/// Gets or sets all layers.
/// </summary>
/// <value>
/// All layers.
/// </value>
    public string[] AllLayers {
      // The array is stored and returned by reference. Changing its elements in place raises no
      // change notice; only assigning a new array does.
      get { return _allLayers; }
      set {
        _allLayers = value;
        RaisePropertyChanged(XmlAllLayers);
      }
    }
    /// <summary>
/// Gets or sets the adjustments table.
/// </summary>
/// <value>
/// The adjustments table.
/// </value>
    public string AdjustmentsTable {
      get { return _adjustmentsTable; }
      set {
        _adjustmentsTable = value;
        RaisePropertyChanged(XmlAdjustmentsTable);
      }
    }
    /// <summary>
/// Gets or sets the cadastral fabric connection.
/// </summary>
/// <value>
/// The cadastral fabric connection.
/// </value>
    public ArcGIS.Core.CIM.CIMDataConnection CadastralFabricConnection {
      get { return _cadastralFabricConnection; }
      set {
        _cadastralFabricConnection = value;
        RaisePropertyChanged(XmlCadastralFabricConnection);
      }
    }
    /// <summary>
/// Gets or sets the control point layer.
/// </summary>
/// <value>
/// The control point layer.
/// </value>
    public string ControlPointLayer {
      get { return _controlPointLayer; }
      set {
        _controlPointLayer = value;
        RaisePropertyChanged(XmlControlPointLayer);
      }
    }
    /// <summary>
/// Gets or sets the control point selection symbol.
/// </summary>
/// <value>
/// The control point selection symbol.
/// </value>
    public ArcGIS.Core.CIM.CIMSymbolReference ControlPointSelectionSymbol {
      get { return _controlPointSelectionSymbol; }
      set {
        _controlPointSelectionSymbol = value;
        RaisePropertyChanged(XmlControlPointSelectionSymbol);
      }
    }
    /// <summary>
/// Gets or sets the jobs table.
/// </summary>
/// <value>
/// The jobs table.
/// </value>
    public string JobsTable {
      get { return _jobsTable; }
      set {
        _jobsTable = value;
        RaisePropertyChanged(XmlJobsTable);
      }
    }
    /// <summary>
/// Gets or sets the line layer.
/// </summary>
/// <value>
/// The line layer.
/// </value>
    public string LineLayer {
      get { return _lineLayer; }
      set {
        _lineLayer = value;
        RaisePropertyChanged(XmlLineLayer);
      }
    }
    /// <summary>
/// Gets or sets the line point layer.
/// </summary>
/// <value>
/// The line point layer.
/// </value>
    public string LinePointLayer {
      get { return _linePointLayer; }
      set {
        _linePointLayer = value;
        RaisePropertyChanged(XmlLinePointLayer);
      }
    }
    /// <summary>
/// Gets or sets the parcel layer.
/// </summary>
/// <value>
/// The parcel layer.
/// </value>
    public string ParcelLayer {
      get { return _parcelLayer; }
      set {
        _parcelLayer = value;
        RaisePropertyChanged(XmlParcelLayer);
      }
    }
    /// <summary>
/// Gets or sets the plans table.
/// </summary>
/// <value>
/// The plans table.
/// </value>
    public string PlansTable {
      get { return _plansTable; }
      set {
        _plansTable = value;
        RaisePropertyChanged(XmlPlansTable);
      }
    }
    /// <summary>
/// Gets or sets the point layer.
/// </summary>
/// <value>
/// The point layer.
/// </value>
    public string PointLayer {
      get { return _pointLayer; }
      set {
        _pointLayer = value;
        RaisePropertyChanged(XmlPointLayer);
      }
    }
    /// <summary>
    /// Most elements are strings. AllLayers is read as a simple array, and the connection and
    /// symbol are read as nested CIM elements.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
      if (base.ReadXmlElement(reader))
        return true;
      switch (reader.Name) {
        case XmlAccuracyTable:
          _accuracyTable = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlAllLayers:
          // This is read with the array reader, not ReadBasicElement. It must match the
          // WriteArrayElement call used when writing.
          _allLayers = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
          return true;
        case XmlAdjustmentsTable:
          _adjustmentsTable = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlCadastralFabricConnection:
          // This is a nested CIM object, read with ReadCIMElement rather than as a basic value.
          _cadastralFabricConnection = XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMDataConnection>(reader);
          return true;
        case XmlControlPointLayer:
          _controlPointLayer = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlControlPointSelectionSymbol:
          _controlPointSelectionSymbol = XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>(reader);
          return true;
        case XmlJobsTable:
          _jobsTable = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlLineLayer:
          _lineLayer = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlLinePointLayer:
          _linePointLayer = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlParcelLayer:
          _parcelLayer = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlPlansTable:
          _plansTable = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        case XmlPointLayer:
          _pointLayer = XmlReaderExtensions.ReadBasicElement<string>(reader);
          return true;
        default:
          return false;
      }
    }
    /// <summary>
    /// The base elements are written first, then this class's members. The XML order differs from
    /// nothing that reading relies on, because reading matches by name.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, XmlAccuracyTable, _accuracyTable, false);
      XmlWriterExtensions.WriteArrayElement<string>(writer, XmlAllLayers, _allLayers, false);
      XmlWriterExtensions.WriteElement<string>(writer, XmlAdjustmentsTable, _adjustmentsTable, false);
      XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMDataConnection>(writer, XmlCadastralFabricConnection, _cadastralFabricConnection, false);
      XmlWriterExtensions.WriteElement<string>(writer, XmlControlPointLayer, _controlPointLayer, false);
      XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMSymbolReference>(writer, XmlControlPointSelectionSymbol, _controlPointSelectionSymbol, false);
      XmlWriterExtensions.WriteElement<string>(writer, XmlJobsTable, _jobsTable, false);
      XmlWriterExtensions.WriteElement<string>(writer, XmlLineLayer, _lineLayer, false);
      XmlWriterExtensions.WriteElement<string>(writer, XmlLinePointLayer, _linePointLayer, false);
      XmlWriterExtensions.WriteElement<string>(writer, XmlParcelLayer, _parcelLayer, false);
      XmlWriterExtensions.WriteElement<string>(writer, XmlPlansTable, _plansTable, false);
      XmlWriterExtensions.WriteElement<string>(writer, XmlPointLayer, _pointLayer, false);
    }
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings) {
      base.Serialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonAccuracyTable, _accuracyTable, true);
      // The array goes through the simple-array helper. Deserialize uses TrySetSimpleArrayMember
      // to match it.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddSimpleArrayProperty<string>(jObject, JsonAllLayers, _allLayers);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonAdjustmentsTable, _adjustmentsTable, true);
      // Nested CIM objects pass the settings on, so their own members are written under the same
      // options.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, JsonCadastralFabricConnection, _cadastralFabricConnection, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonControlPointLayer, _controlPointLayer, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, JsonControlPointSelectionSymbol, _controlPointSelectionSymbol, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonJobsTable, _jobsTable, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonLineLayer, _lineLayer, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonLinePointLayer, _linePointLayer, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonParcelLayer, _parcelLayer, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonPlansTable, _plansTable, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, JsonPointLayer, _pointLayer, true);
    }
    /// <summary>
    /// Members are assigned by ref, so loading from JSON raises no change notices.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings) {
      base.Deserialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonAccuracyTable, ref _accuracyTable);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleArrayMember<string>(jObject, JsonAllLayers, ref _allLayers);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonAdjustmentsTable, ref _adjustmentsTable);
      // The nested connection is read with the same settings that were given to this object.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<ArcGIS.Core.CIM.CIMDataConnection>(jObject, JsonCadastralFabricConnection, ref _cadastralFabricConnection, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonControlPointLayer, ref _controlPointLayer);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<ArcGIS.Core.CIM.CIMSymbolReference>(jObject, JsonControlPointSelectionSymbol, ref _controlPointSelectionSymbol, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonJobsTable, ref _jobsTable);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonLineLayer, ref _lineLayer);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonLinePointLayer, ref _linePointLayer);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonParcelLayer, ref _parcelLayer);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonPlansTable, ref _plansTable);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, JsonPointLayer, ref _pointLayer);
    }
    /// <summary>
/// Create a new instance of <see cref="CIMParcelFabricLayer"/> by deserializing the given json string.
/// </summary>
    /// <param name="json">The json string to be deserialized .</param>
    /// <param name="settings"><see cref="JsonDeserializationSettings"/> see <see cref="CIMObject.FromJson"/> for more information on deserialization settings.</param>
    /// <returns>A new instance of a <see cref="CIMParcelFabricLayer"/> widget which has been populated in accordance with the contents of the <see cref="String"/> object that is specified.</returns>
    public static CIMParcelFabricLayer FromJson(string json, JsonDeserializationSettings settings = default) {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMParcelFabricLayer>(json, settings);
    }
    /// <summary>
/// Serializes the current <see cref="CIMParcelFabricLayer"/> into it's JSON formatted string representation using the given settings.
/// </summary>
    public override string ToJson(JsonSerializationSettings settings = default) {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    /// <summary>
/// Creates a clone of the current <see cref="CIMParcelFabricLayer"/>.
/// </summary>
    public CIMParcelFabricLayer Clone() {
      // The copy is produced by ProJsonUtils, not member by member here. Nested objects and the
      // array come out only as that path reproduces them.
      return ProJsonUtils.Clone<CIMParcelFabricLayer>(this);
    }
    /// <summary>
    /// The binary read order is fixed and positional: the base fields first, then every member in
    /// the exact sequence Serialize writes them. Inserting, removing or reordering a field on one
    /// side alone shifts every later read.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader) {
      base.Deserialize(reader);
      _accuracyTable = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _allLayers = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadStringArray(reader);
      _adjustmentsTable = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The `as` cast gives null instead of throwing if the stored object is not a
      // CIMDataConnection. The stream has still been advanced past that object either way.
      _cadastralFabricConnection = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMDataConnection;
      _controlPointLayer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // As above, an object of another type becomes null here rather than raising an error.
      _controlPointSelectionSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMSymbolReference;
      _jobsTable = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _lineLayer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _linePointLayer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _parcelLayer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _plansTable = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _pointLayer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
    /// <summary>
    /// The CLSID is written at most once per object; the base is told not to write its own. The
    /// field order below must match Deserialize exactly.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_accuracyTable, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The layer names are written as a simple array, and Deserialize reads them back with
      // ReadStringArray. The two calls must agree on the format.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_allLayers, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_adjustmentsTable, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_cadastralFabricConnection, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_controlPointLayer, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_controlPointSelectionSymbol, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_jobsTable, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_lineLayer, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_linePointLayer, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_parcelLayer, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_plansTable, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_pointLayer, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
    /// <summary>
/// Defines the operational metadata for parcel fabric layer in an ArcGIS map
/// </summary>
    public CIMParcelFabricLayer() {
    }
    /// <summary>
    /// This GUID tags binary data written by this type. Existing data depends on it staying the
    /// same.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(2194622756u, 24595, 20403, 169, 25, 206, 245, 37, 30, 133, 151);
  }
}
