/*
 * Holds the settings for drawing a profile grid (horizontal and vertical scales with their units,
 * the grid extent, subdivision counts, symbol references for grid lines and labels, and several
 * display flags) and carries them through XML, JSON and a binary stream. Each public setter stores
 * its value and then raises a change notification named by the matching XML element constant.
 * Every serializer handles the base class before this class's fields. The XML reader picks a field
 * by element name, while the binary reader depends only on field order. So the binary reader and
 * writer must list the fields in exactly the same order.
 */
using System;
using System.Xml;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMProfileGrid holds the definition necessary to symbolize the profile grid.
  /// </summary>
  public class CIMProfileGrid : CIMObject
  {
    /// <summary>
    /// XML element names. The property setters also pass these strings to RaisePropertyChanged, so
    /// renaming one changes both the XML tag and the name in the change notification.
    /// </summary>
    private const string _xml_element_HorizontalScale = "HorizontalScale";
    private const string _xml_element_HorizontalScaleUnits = "HorizontalScaleUnits";
    private const string _xml_element_VerticalScale = "VerticalScale";
    private const string _xml_element_VerticalScaleUnits = "VerticalScaleUnits";
    private const string _xml_element_AutoGridExtent = "AutoGridExtent";
    private const string _xml_element_YMin = "YMin";
    private const string _xml_element_YMax = "YMax";
    private const string _xml_element_SubDivisionsX = "SubDivisionsX";
    private const string _xml_element_SubDivisionsY = "SubDivisionsY";
    private const string _xml_element_GridSymbol = "GridSymbol";
    private const string _xml_element_SubDivisionSymbol = "SubDivisionSymbol";
    private const string _xml_element_HorizontalScaleTextSymbol = "HorizontalScaleTextSymbol";
    private const string _xml_element_VerticalScaleLeftTextSymbol = "VerticalScaleLeftTextSymbol";
    private const string _xml_element_VerticalScaleRightTextSymbol = "VerticalScaleRightTextSymbol";
    private const string _xml_element_ShowEntireApproach = "ShowEntireApproach";
    private const string _xml_element_XMax = "XMax";
    private const string _xml_element_VerticalIntervalInMeters = "VerticalIntervalInMeters";
    private const string _xml_element_VerticalIntervalInFeet = "VerticalIntervalInFeet";
    private const string _xml_element_ShowAbsoluteHorizontalScale = "ShowAbsoluteHorizontalScale";
    private const string _xml_element_RunwayObstacleDisplay = "RunwayObstacleDisplay";

    /// <summary>
    /// JSON property names, kept apart from the XML names above. They differ only in the case of
    /// the first letter, so changing one set does not change the other.
    /// </summary>
    private const string _json_property_horizontalScale = "horizontalScale";
    private const string _json_property_horizontalScaleUnits = "horizontalScaleUnits";
    private const string _json_property_verticalScale = "verticalScale";
    private const string _json_property_verticalScaleUnits = "verticalScaleUnits";
    private const string _json_property_autoGridExtent = "autoGridExtent";
    private const string _json_property_yMin = "yMin";
    private const string _json_property_yMax = "yMax";
    private const string _json_property_subDivisionsX = "subDivisionsX";
    private const string _json_property_subDivisionsY = "subDivisionsY";
    private const string _json_property_gridSymbol = "gridSymbol";
    private const string _json_property_subDivisionSymbol = "subDivisionSymbol";
    private const string _json_property_horizontalScaleTextSymbol = "horizontalScaleTextSymbol";
    private const string _json_property_verticalScaleLeftTextSymbol = "verticalScaleLeftTextSymbol";
    private const string _json_property_verticalScaleRightTextSymbol = "verticalScaleRightTextSymbol";
    private const string _json_property_showEntireApproach = "showEntireApproach";
    private const string _json_property_xMax = "xMax";
    private const string _json_property_verticalIntervalInMeters = "verticalIntervalInMeters";
    private const string _json_property_verticalIntervalInFeet = "verticalIntervalInFeet";
    private const string _json_property_showAbsoluteHorizontalScale = "showAbsoluteHorizontalScale";
    private const string _json_property_runwayObstacleDisplay = "runwayObstacleDisplay";

    /// <summary>
    /// Initial values for a new grid. Several of these numbers appear again as default arguments in
    /// the JSON Serialize method (300 here and 300d there), so a change here needs the matching
    /// change there.
    /// </summary>
    private double _horizontalScale = 300;
    /// <summary>
    /// The unit fields start as default(LinearUnit). They keep that value until a setter or one of
    /// the readers assigns them.
    /// </summary>
    private LinearUnit _horizontalScaleUnits = default(LinearUnit);
    private double _verticalScale = 30;
    private LinearUnit _verticalScaleUnits = default(LinearUnit);
    private bool _autoGridExtent = true;
    /// <summary>
    /// No initializer, so the field starts at 0, which matches the 0d passed for yMin when
    /// serializing to JSON.
    /// </summary>
    private double _yMin;
    private double _yMax = 1000;
    private int _subDivisionsX = 6;
    private int _subDivisionsY = 6;
    /// <summary>
    /// CIMSymbolReference is used with the as operator in the binary reader, so it is a reference
    /// type and these five symbol fields start as null. The XML and JSON writers are then given
    /// null for any symbol not yet set.
    /// </summary>
    private CIMSymbolReference _gridSymbol = default(CIMSymbolReference);
    private CIMSymbolReference _subDivisionSymbol = default(CIMSymbolReference);
    private CIMSymbolReference _horizontalScaleTextSymbol = default(CIMSymbolReference);
    private CIMSymbolReference _verticalScaleLeftTextSymbol = default(CIMSymbolReference);
    private CIMSymbolReference _verticalScaleRightTextSymbol = default(CIMSymbolReference);
    /// <summary>
    /// Four display flags (this one, plus the horizontal scale and obstacle flags) start true, and
    /// true is also the default passed for each of them in JSON Serialize.
    /// </summary>
    private bool _showEntireApproach = true;
    private double _xMax = 2000;
    /// <summary>
    /// The meter and foot intervals are stored separately. Setting one never converts or updates
    /// the other.
    /// </summary>
    private int _verticalIntervalInMeters = 2;
    private int _verticalIntervalInFeet = 2;
    private bool _showAbsoluteHorizontalScale = true;
    private bool _runwayObstacleDisplay = true;

    /// <summary>
    /// Horizontal scale of the profile.
    /// </summary>
    public double HorizontalScale { get => _horizontalScale; set { _horizontalScale = value; RaisePropertyChanged(_xml_element_HorizontalScale); } }

    /// <summary>
    /// Units of the horizontal scale.
    /// </summary>
    public LinearUnit HorizontalScaleUnits { get => _horizontalScaleUnits; set { _horizontalScaleUnits = value; RaisePropertyChanged(_xml_element_HorizontalScaleUnits); } }

    /// <summary>
    /// Vertical scale of the profile.
    /// </summary>
    public double VerticalScale { get => _verticalScale; set { _verticalScale = value; RaisePropertyChanged(_xml_element_VerticalScale); } }

    /// <summary>
    /// Units of the vertical scale.
    /// </summary>
    public LinearUnit VerticalScaleUnits { get => _verticalScaleUnits; set { _verticalScaleUnits = value; RaisePropertyChanged(_xml_element_VerticalScaleUnits); } }

    /// <summary>
    /// Specifies whether the grid extent is calculated automatically.
    /// </summary>
    public bool AutoGridExtent { get => _autoGridExtent; set { _autoGridExtent = value; RaisePropertyChanged(_xml_element_AutoGridExtent); } }

    /// <summary>
    /// The vertical minimum of the grid.
    /// </summary>
    public double YMin { get => _yMin; set { _yMin = value; RaisePropertyChanged(_xml_element_YMin); } }

    /// <summary>
    /// The vertical maximum of the grid.
    /// </summary>
    public double YMax { get => _yMax; set { _yMax = value; RaisePropertyChanged(_xml_element_YMax); } }

    /// <summary>
    /// Number of horizontal subdivisions for a block.
    /// </summary>
    public int SubDivisionsX { get => _subDivisionsX; set { _subDivisionsX = value; RaisePropertyChanged(_xml_element_SubDivisionsX); } }

    /// <summary>
    /// Number of vertical subdivisions for a block.
    /// </summary>
    public int SubDivisionsY { get => _subDivisionsY; set { _subDivisionsY = value; RaisePropertyChanged(_xml_element_SubDivisionsY); } }

    /// <summary>
    /// Symbol used for the grid block edges.
    /// </summary>
    [NoJsonTypeCheck]
    public CIMSymbolReference GridSymbol { get => _gridSymbol; set { _gridSymbol = value; RaisePropertyChanged(_xml_element_GridSymbol); } }

    /// <summary>
    /// Symbol to be used for the grid block subdivision edges.
    /// </summary>
    [NoJsonTypeCheck]
    public CIMSymbolReference SubDivisionSymbol { get => _subDivisionSymbol; set { _subDivisionSymbol = value; RaisePropertyChanged(_xml_element_SubDivisionSymbol); } }

    /// <summary>
    /// Symbol of the horizontal grid labeling.
    /// </summary>
    [NoJsonTypeCheck]
    public CIMSymbolReference HorizontalScaleTextSymbol { get => _horizontalScaleTextSymbol; set { _horizontalScaleTextSymbol = value; RaisePropertyChanged(_xml_element_HorizontalScaleTextSymbol); } }

    /// <summary>
    /// Symbol of the vertical grid's left labeling.
    /// </summary>
    [NoJsonTypeCheck]
    public CIMSymbolReference VerticalScaleLeftTextSymbol { get => _verticalScaleLeftTextSymbol; set { _verticalScaleLeftTextSymbol = value; RaisePropertyChanged(_xml_element_VerticalScaleLeftTextSymbol); } }

    /// <summary>
    /// Symbol of the vertical grid's right labeling.
    /// </summary>
    [NoJsonTypeCheck]
    public CIMSymbolReference VerticalScaleRightTextSymbol { get => _verticalScaleRightTextSymbol; set { _verticalScaleRightTextSymbol = value; RaisePropertyChanged(_xml_element_VerticalScaleRightTextSymbol); } }

    /// <summary>
    /// Specifies whether the entire approach procedure length is displayed.
    /// </summary>
    public bool ShowEntireApproach { get => _showEntireApproach; set { _showEntireApproach = value; RaisePropertyChanged(_xml_element_ShowEntireApproach); } }

    /// <summary>
    /// The horizontal maximum of the grid.
    /// </summary>
    public double XMax { get => _xMax; set { _xMax = value; RaisePropertyChanged(_xml_element_XMax); } }

    /// <summary>
    /// Vertical interval of grid lines, in meters.
    /// </summary>
    public int VerticalIntervalInMeters { get => _verticalIntervalInMeters; set { _verticalIntervalInMeters = value; RaisePropertyChanged(_xml_element_VerticalIntervalInMeters); } }

    /// <summary>
    /// Vertical interval of grid lines, in feet.
    /// </summary>
    public int VerticalIntervalInFeet { get => _verticalIntervalInFeet; set { _verticalIntervalInFeet = value; RaisePropertyChanged(_xml_element_VerticalIntervalInFeet); } }

    /// <summary>
    /// Specifies whether the horizontal scale is shown as an absolute scale.
    /// </summary>
    public bool ShowAbsoluteHorizontalScale { get => _showAbsoluteHorizontalScale; set { _showAbsoluteHorizontalScale = value; RaisePropertyChanged(_xml_element_ShowAbsoluteHorizontalScale); } }

    /// <summary>
    /// Specifies whether the runway obstacles are drawn in the profile.
    /// </summary>
    public bool RunwayObstacleDisplay { get => _runwayObstacleDisplay; set { _runwayObstacleDisplay = value; RaisePropertyChanged(_xml_element_RunwayObstacleDisplay); } }

    #region XML Serialization

    /// <summary>
    /// Fixed GUID that tags this type in the binary stream. The binary Serialize writes it before
    /// any field data when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{70F88F41-85CB-476D-884D-6CBF48FDFAD5}");
    /// <summary>
    /// Called for the XML element the reader is on and returns true when that element was consumed.
    /// Names are compared with string ==, which is exact and case-sensitive. Elements may come in
    /// any order. A repeated element overwrites the earlier value, and a missing one leaves the
    /// field at its initializer. Fields are assigned directly, so reading raises no change
    /// notifications.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element. A name the base class accepts never
      // reaches the comparisons below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_HorizontalScale)
      {
        // The value is parsed as a double; with no HorizontalScale element present the field stays
        // 300.
        _horizontalScale = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_HorizontalScaleUnits)
      {
        // Units are read with the geometry-element reader rather than the basic-value reader,
        // mirroring WriteGeometryElement in WriteXmlElements.
        _horizontalScaleUnits = reader.ReadGeometryElement<LinearUnit>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalScale)
      {
        _verticalScale = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalScaleUnits)
      {
        _verticalScaleUnits = reader.ReadGeometryElement<LinearUnit>();
        return true;
      }
      if (reader.Name == _xml_element_AutoGridExtent)
      {
        _autoGridExtent = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_YMin)
      {
        _yMin = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_YMax)
      {
        _yMax = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_SubDivisionsX)
      {
        // Subdivision counts are read as int. The code sets no range, so 0 or a negative number is
        // stored as given.
        _subDivisionsX = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_SubDivisionsY)
      {
        _subDivisionsY = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_GridSymbol)
      {
        // Symbol elements go through the CIM element reader, which builds a CIMSymbolReference.
        _gridSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_SubDivisionSymbol)
      {
        _subDivisionSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_HorizontalScaleTextSymbol)
      {
        _horizontalScaleTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalScaleLeftTextSymbol)
      {
        _verticalScaleLeftTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalScaleRightTextSymbol)
      {
        _verticalScaleRightTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_ShowEntireApproach)
      {
        _showEntireApproach = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_XMax)
      {
        _xMax = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalIntervalInMeters)
      {
        _verticalIntervalInMeters = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalIntervalInFeet)
      {
        _verticalIntervalInFeet = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_ShowAbsoluteHorizontalScale)
      {
        _showAbsoluteHorizontalScale = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_RunwayObstacleDisplay)
      {
        _runwayObstacleDisplay = reader.ReadBasicElement<bool>();
        return true;
      }
      // An unrecognized name returns false, so the caller decides what to do with that element.
      return false;
    }

    /// <summary>
    /// Writes the base elements and then every field of this class in a fixed order. Each field is
    /// written whether or not it still holds its initial value.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Doubles and ints use WriteElement, and units use WriteGeometryElement, each the
      // counterpart of the reader call for the same name.
      writer.WriteElement(_xml_element_HorizontalScale, _horizontalScale);
      writer.WriteGeometryElement(_xml_element_HorizontalScaleUnits, _horizontalScaleUnits);
      writer.WriteElement(_xml_element_VerticalScale, _verticalScale);
      writer.WriteGeometryElement(_xml_element_VerticalScaleUnits, _verticalScaleUnits);
      writer.WriteElement(_xml_element_AutoGridExtent, _autoGridExtent);
      writer.WriteElement(_xml_element_YMin, _yMin);
      writer.WriteElement(_xml_element_YMax, _yMax);
      writer.WriteElement(_xml_element_SubDivisionsX, _subDivisionsX);
      writer.WriteElement(_xml_element_SubDivisionsY, _subDivisionsY);
      // The symbol fields may still be null here if they were never assigned.
      writer.WriteElement(_xml_element_GridSymbol, _gridSymbol);
      writer.WriteElement(_xml_element_SubDivisionSymbol, _subDivisionSymbol);
      writer.WriteElement(_xml_element_HorizontalScaleTextSymbol, _horizontalScaleTextSymbol);
      writer.WriteElement(_xml_element_VerticalScaleLeftTextSymbol, _verticalScaleLeftTextSymbol);
      writer.WriteElement(_xml_element_VerticalScaleRightTextSymbol, _verticalScaleRightTextSymbol);
      writer.WriteElement(_xml_element_ShowEntireApproach, _showEntireApproach);
      writer.WriteElement(_xml_element_XMax, _xMax);
      writer.WriteElement(_xml_element_VerticalIntervalInMeters, _verticalIntervalInMeters);
      writer.WriteElement(_xml_element_VerticalIntervalInFeet, _verticalIntervalInFeet);
      writer.WriteElement(_xml_element_ShowAbsoluteHorizontalScale, _showAbsoluteHorizontalScale);
      writer.WriteElement(_xml_element_RunwayObstacleDisplay, _runwayObstacleDisplay);
    }
    #endregion

    #region Json Serialization	

    /// <summary>
    /// Adds the base JSON properties first and then one property per field. Each simple value is
    /// passed together with the same number as its field initializer (300, 30, 0, 1000, 6, 2000, 2
    /// or true). Unit and symbol fields have no default argument.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // 300d here must stay equal to the _horizontalScale initializer.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_horizontalScale, _horizontalScale, 300d, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddExternalObjectProperty(jObject, _json_property_horizontalScaleUnits, _horizontalScaleUnits, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_verticalScale, _verticalScale, 30d, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddExternalObjectProperty(jObject, _json_property_verticalScaleUnits, _verticalScaleUnits, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_autoGridExtent, _autoGridExtent, true, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_yMin, _yMin, 0d, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_yMax, _yMax, 1000d, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_subDivisionsX, _subDivisionsX, 6, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_subDivisionsY, _subDivisionsY, 6, settings);
      // Symbol references go through the CIM object helper, with the settings passed on for their
      // nested content.
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_gridSymbol, _gridSymbol, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_subDivisionSymbol, _subDivisionSymbol, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_horizontalScaleTextSymbol, _horizontalScaleTextSymbol, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_verticalScaleLeftTextSymbol, _verticalScaleLeftTextSymbol, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_verticalScaleRightTextSymbol, _verticalScaleRightTextSymbol, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_showEntireApproach, _showEntireApproach, true, settings);
      // 2000d matches the _xMax initializer, and the two interval defaults of 2 below match their
      // fields.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_xMax, _xMax, 2000d, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_verticalIntervalInMeters, _verticalIntervalInMeters, 2, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_verticalIntervalInFeet, _verticalIntervalInFeet, 2, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_showAbsoluteHorizontalScale, _showAbsoluteHorizontalScale, true, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_runwayObstacleDisplay, _runwayObstacleDisplay, true, settings);
    }

    /// <summary>
    /// Reads the base first and then hands each field by reference to a TrySet helper. Any field
    /// the helper leaves unassigned keeps the value it had before the call, which on a new object
    /// is its initializer.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_horizontalScale, ref _horizontalScale);
      // Units are read by the ProJsonUtils external-object helper, the counterpart of
      // AddExternalObjectProperty in Serialize.
      ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_horizontalScaleUnits, ref _horizontalScaleUnits);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_verticalScale, ref _verticalScale);
      ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_verticalScaleUnits, ref _verticalScaleUnits);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_autoGridExtent, ref _autoGridExtent);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_yMin, ref _yMin);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_yMax, ref _yMax);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_subDivisionsX, ref _subDivisionsX);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_subDivisionsY, ref _subDivisionsY);
      // Only the symbol members receive the deserialization settings, mirroring how Serialize
      // passes settings to AddCIMObjectProperty.
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_gridSymbol, ref _gridSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_subDivisionSymbol, ref _subDivisionSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_horizontalScaleTextSymbol, ref _horizontalScaleTextSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_verticalScaleLeftTextSymbol, ref _verticalScaleLeftTextSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_verticalScaleRightTextSymbol, ref _verticalScaleRightTextSymbol, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showEntireApproach, ref _showEntireApproach);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_xMax, ref _xMax);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_verticalIntervalInMeters, ref _verticalIntervalInMeters);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_verticalIntervalInFeet, ref _verticalIntervalInFeet);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showAbsoluteHorizontalScale, ref _showAbsoluteHorizontalScale);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_runwayObstacleDisplay, ref _runwayObstacleDisplay);
    }
    #endregion

    #region Json Serialization Entry Points

    /// <summary>
    /// Parses a JSON string into a new CIMProfileGrid through JsonUtils. When settings is omitted,
    /// null is passed on.
    /// </summary>
    public static CIMProfileGrid FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMProfileGrid>(json, settings);

    /// <summary>
    /// Produces this object's JSON through JsonUtils, which drives the Serialize override above.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Typed wrapper, so callers get a CIMProfileGrid back without casting.
    /// </summary>
    public CIMProfileGrid Clone() => ProJsonUtils.Clone(this);

    #endregion
    #region Binary Serialization
    /// <summary>
    /// Reads fields strictly in the order the binary Serialize writes them. The stream holds no
    /// names or lengths, so adding, removing or reordering a field here without the same change in
    /// Serialize shifts every later read. No CLSID is read here, while Serialize may write one
    /// first; reading starts with the base class data.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // The base data comes first in the stream, because Serialize writes base.Serialize before
      // this class's fields.
      base.Deserialize(reader);
      // BinaryReader.ReadDouble consumes 8 bytes, matching writer.Write(double) in Serialize.
      _horizontalScale = reader.ReadDouble();
      // Units are read into the existing field by reference, in the slot where WriteUnit wrote
      // them.
      BinaryUtil.ReadUnit(ref _horizontalScaleUnits, reader);
      _verticalScale = reader.ReadDouble();
      BinaryUtil.ReadUnit(ref _verticalScaleUnits, reader);
      // Booleans go through the variant-bool helpers on both sides, not ReadBoolean, so the writer
      // and reader must use the same helper pair for each flag.
      _autoGridExtent = BinaryUtil.ReadVariantBool(reader, true);
      _yMin = reader.ReadDouble();
      _yMax = reader.ReadDouble();
      // Each ReadInt32 consumes 4 little-endian bytes, matching BinaryWriter.Write(int).
      _subDivisionsX = reader.ReadInt32();
      _subDivisionsY = reader.ReadInt32();
      // If the object read is not a CIMSymbolReference, the as cast yields null instead of
      // throwing, and later reads continue from where that object ended.
      _gridSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _subDivisionSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _horizontalScaleTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _verticalScaleLeftTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _verticalScaleRightTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _showEntireApproach = BinaryUtil.ReadVariantBool(reader, true);
      // XMax comes after ShowEntireApproach in the stream even though the YMin and YMax doubles
      // come much earlier.
      _xMax = reader.ReadDouble();
      _verticalIntervalInMeters = reader.ReadInt32();
      _verticalIntervalInFeet = reader.ReadInt32();
      _showAbsoluteHorizontalScale = BinaryUtil.ReadVariantBool(reader, true);
      _runwayObstacleDisplay = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// With writeCLSID true the type GUID is written first. The base is then called with false, so
    /// only one type tag comes before this object's data. The field order below is the one the
    /// binary Deserialize expects.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // Written as 8 bytes and read back by ReadDouble in Deserialize.
      writer.Write(_horizontalScale);
      BinaryUtil.WriteUnit(_horizontalScaleUnits, writer);
      writer.Write(_verticalScale);
      BinaryUtil.WriteUnit(_verticalScaleUnits, writer);
      // WriteVariantBool pairs with ReadVariantBool at the same position in Deserialize.
      BinaryUtil.WriteVariantBool(_autoGridExtent, writer);
      writer.Write(_yMin);
      writer.Write(_yMax);
      writer.Write(_subDivisionsX);
      writer.Write(_subDivisionsY);
      // Each symbol, null or not, is handed to WriteCIMObject, and ReadCIMObject reads it back in
      // the same slot.
      BinaryUtil.WriteCIMObject(_gridSymbol, writer);
      BinaryUtil.WriteCIMObject(_subDivisionSymbol, writer);
      BinaryUtil.WriteCIMObject(_horizontalScaleTextSymbol, writer);
      BinaryUtil.WriteCIMObject(_verticalScaleLeftTextSymbol, writer);
      BinaryUtil.WriteCIMObject(_verticalScaleRightTextSymbol, writer);
      BinaryUtil.WriteVariantBool(_showEntireApproach, writer);
      writer.Write(_xMax);
      // Meters are written before feet; swapping these two lines without changing Deserialize
      // would swap the two values on read.
      writer.Write(_verticalIntervalInMeters);
      writer.Write(_verticalIntervalInFeet);
      BinaryUtil.WriteVariantBool(_showAbsoluteHorizontalScale, writer);
      // The last field in the stream. Anything added after it must also be read after the obstacle
      // flag in Deserialize.
      BinaryUtil.WriteVariantBool(_runwayObstacleDisplay, writer);
    }
    #endregion
  }
}
