using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Contains details of how to format and or convert a grid reference feature.
  /// </summary>
  /// <remarks> 
  /// <para>CIMMapProductGridReference contains the following information about a type of grid reference feature:
  /// - GridReferenceFieldName - the grid reference field name used to store the grid reference feature value.
  /// - PrecisionLevel - the grid reference feature precision, generated from the grid reference field attributes.
  /// </para>
  /// </remarks>

  /// <summary>
  /// CIM Product Grid Reference
  /// </summary>
  public class CIMMapProductGridReference : CIMObject
  {

    #region XML Constants

    private const string _xml_element_GridReferenceFieldName = "GridReferenceFieldName";
    private const string _xml_element_PrecisionLevel = "PrecisionLevel";

    #endregion

    #region JSON Constants

    private const string _json_property_gridReferenceFieldName = "gridReferenceFieldName";
    private const string _json_property_precisionLevel = "precisionLevel";

    #endregion

    #region Implementation
    private string _gridReferenceFieldName;
    private GridReferencePrecisionLevel _precisionLevel;

    /// <summary>
    /// Gets or sets the GridReferenceFieldName.
    /// </summary>
    /// <value>The GridReferenceFieldName.</value>
    public string GridReferenceFieldName
    {
      get { return _gridReferenceFieldName; }
      set
      {
        _gridReferenceFieldName = value;
        RaisePropertyChanged(_xml_element_GridReferenceFieldName);
      }
    }

    /// <summary>
    /// Gets or sets the PrecisionLevel.
    /// </summary>
    /// <value>The PrecisionLevel.</value>
    public GridReferencePrecisionLevel PrecisionLevel
    {
      get { return _precisionLevel; }
      set
      {
        _precisionLevel = value;
        RaisePropertyChanged(_xml_element_PrecisionLevel);
      }
    }
    /// <summary>
    /// Read a CIM object from xml.
    /// </summary>
    /// <param name="reader"></param>
    /// <remarks>Don't call when moving to next ReadXmlProperty call</remarks>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base class elements are tried first; a false return marks the element as unrecognised by
      // this type.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_GridReferenceFieldName)
      {
        _gridReferenceFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_PrecisionLevel)
      {
        // The precision level is read by enum name from the element text.
        _precisionLevel = reader.ReadBasicElement<GridReferencePrecisionLevel>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Write the CIM object to xml
    /// </summary>
    /// <param name="writer"></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<string>(_xml_element_GridReferenceFieldName, _gridReferenceFieldName);
      writer.WriteElement<GridReferencePrecisionLevel>(_xml_element_PrecisionLevel, _precisionLevel);
    }

    #region Json
    /// <summary>
    /// Serialize to JSON
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The true flag is passed for the string field name, as for the other string properties in
      // these classes.
      jObject.AddValueProperty(_json_property_gridReferenceFieldName, _gridReferenceFieldName, true);
      // Always written as the enum name, whatever the value, including the default member.
      jObject[_json_property_precisionLevel] = _precisionLevel.ToString();
    }

    /// <summary>
    /// Deserialize from JSON
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_gridReferenceFieldName, ref _gridReferenceFieldName);
      // A missing precisionLevel keeps the current value, which for a new instance is the enum's
      // default of 0.
      jObject.TrySetEnumMember(_json_property_precisionLevel, ref _precisionLevel);
    }

    /// <summary>
    /// Create a new instance from JSON
    /// </summary>
    /// <param name="json">A JSON string that must have all properties as defined by the type. Value properties/fields may be omitted in which case default values are used and nested CIMObjects may not be omitted.</param>
    /// <param name="settings">Optional settings (for URI resolution) - only applies when making a new instance of the max instance type</param>
    public static CIMMapProductGridReference FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMMapProductGridReference>(settings);
    }

    /// <summary>
    /// Serialize to JSON
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy
    /// </summary>
    /// <remarks>Also see <seealso cref="Clone"/></remarks>
    public CIMMapProductGridReference Clone()
    {
      return ProJsonUtils.Clone<CIMMapProductGridReference>(this);
    }

    #endregion Json
    #endregion Serialization

    #region Binary

    /// <summary>
    /// This tag marks this type in the binary stream; existing binary data depends on it staying
    /// the same.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2085932163u, 65058, 20136, 159, 88, 113, 45, 123, 247, 4, 157);
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(BinaryReader reader)
    {
      // The order here must match Serialize: base data, then field name, then precision as an
      // Int32.
      base.Deserialize(reader);
      _gridReferenceFieldName = BinaryUtil.ReadString(reader);
      // Any stored integer is cast without checking, so an undefined value loads as an unnamed
      // enum value.
      _precisionLevel = (GridReferencePrecisionLevel)reader.ReadInt32();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The type tag is written once at the top level; the base call passes false so it is not
      // repeated.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_gridReferenceFieldName, writer);
      // Stored as a 4-byte integer; renumbering enum members would change how existing data loads.
      writer.Write(Convert.ToInt32(_precisionLevel));
    }
    #endregion Binary
  }
}
