/*
 * Holds the layout settings of a report's details section: column count, gap and direction, an
 * array of row background colors with a count, and a keep-together flag. It extends
 * CIMReportSectionElement and converts these six values to and from XML, JSON and a binary stream,
 * each time letting the base class handle the inherited state before its own fields. Setters store
 * the value and raise a notification named after the XML element, while the readers fill the
 * fields directly. Column direction is handled apart from the rest: it is stored as a string name
 * in JSON and as an Int32 in the binary stream.
 */
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class used to provide properties for the report details.
  /// </summary>
  /// <remarks>
  /// available for use in 2.1+
  /// </remarks>
  public class CIMReportDetails : CIMReportSectionElement
  {
    #region Member Variables
    /// <summary>
    /// Each element name is also the key passed to RaisePropertyChanged by the matching setter.
    /// </summary>
    private const string _xml_element_Columns = "Columns";
    private const string _xml_element_RowBackgroundColors = "RowBackgroundColors";
    private const string _xml_element_RowBackgroundCount = "RowBackgroundCount";
    private const string _xml_element_KeepRecordTogether = "KeepRecordTogether";
    private const string _xml_element_ColumnGap = "ColumnGap";
    private const string _xml_element_ColumnDirection = "ColumnDirection";

    private const string _json_property_columns = "columns";
    private const string _json_property_rowBackgroundColors = "rowBackgroundColors";
    private const string _json_property_rowBackgroundCount = "rowBackgroundCount";
    private const string _json_property_keepRecordTogether = "keepRecordTogether";
    private const string _json_property_columnGap = "columnGap";
    private const string _json_property_columnDirection = "columnDirection";

    /// <summary>
    /// A new object starts with 1 column, a 0.2 gap and DownAcross; the JSON writer is given 1 and
    /// 0.2 as the defaults for the first two.
    /// </summary>
    private int _columns = 1;
    private CIMColor[] _rowBackgroundColors;
    /// <summary>
    /// No initializer, so it starts at 0, which is also the default handed to the JSON writer.
    /// </summary>
    private int _rowBackgroundCount;
    private bool _keepRecordTogether;
    private double _columnGap = 0.2;
    private ColumnDirection _columnDirection = ColumnDirection.DownAcross;
    #endregion Member Variables
    #region Public Properties
    /// <summary>
    /// The number of columns.
    /// </summary>
    public int Columns
    {
      get
      {
        return _columns;
      }
      set
      {
        _columns = value;
        RaisePropertyChanged(_xml_element_Columns);
      }
    }

    /// <summary>
    /// Array of colors to use for background field background.
    /// </summary>
    public CIMColor[] RowBackgroundColors
    {
      get
      {
        // Returns the stored array itself, so changing its colors bypasses the setter and raises
        // no notification.
        return _rowBackgroundColors;
      }
      set
      {
        _rowBackgroundColors = value;
        RaisePropertyChanged(_xml_element_RowBackgroundColors);
      }
    }

    /// <summary>
    /// Specifies whether every other row has a background color.
    /// </summary>
    public int RowBackgroundCount
    {
      get
      {
        return _rowBackgroundCount;
      }
      set
      {
        _rowBackgroundCount = value;
        RaisePropertyChanged(_xml_element_RowBackgroundCount);
      }
    }

    /// <summary>
    /// Determines if the record must be kept together.
    /// </summary>
    public bool KeepRecordTogether
    {
      get
      {
        return _keepRecordTogether;
      }
      set
      {
        _keepRecordTogether = value;
        RaisePropertyChanged(_xml_element_KeepRecordTogether);
      }
    }

    /// <summary>
    /// The column gap.
    /// </summary>
    public double ColumnGap
    {
      get
      {
        return _columnGap;
      }
      set
      {
        _columnGap = value;
        RaisePropertyChanged(_xml_element_ColumnGap);
      }
    }

    /// <summary>
    /// The column direction.
    /// </summary>
    public ColumnDirection ColumnDirection
    {
      get
      {
        return _columnDirection;
      }
      set
      {
        _columnDirection = value;
        RaisePropertyChanged(_xml_element_ColumnDirection);
      }
    }
    #endregion Public Properties

    #region Protected Methods
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class is asked first; only element names it does not handle reach the six checks
      // below.
      if (base.ReadXmlElement(reader))
        return true;

      // An element name that neither the base nor any of these checks recognises returns false so
      // the caller can handle it.
      if (reader.Name == _xml_element_Columns)
      {
        _columns = XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }
      if (reader.Name == _xml_element_RowBackgroundColors)
      {
        _rowBackgroundColors = XmlReaderExtensions.ReadCIMArrayElement<CIMColor>(reader);
        return true;
      }
      if (reader.Name == _xml_element_RowBackgroundCount)
      {
        _rowBackgroundCount = XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }
      if (reader.Name == _xml_element_KeepRecordTogether)
      {
        _keepRecordTogether = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ColumnGap)
      {
        _columnGap = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ColumnDirection)
      {
        // Column direction is read through the same basic-element reader as the numeric fields,
        // typed to the enum.
        _columnDirection = XmlReaderExtensions.ReadBasicElement<ColumnDirection>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, then the six detail elements in declaration order.
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<int>(writer, _xml_element_Columns, _columns, false);
      XmlWriterExtensions.WriteArrayElement<CIMColor>(writer, _xml_element_RowBackgroundColors, _rowBackgroundColors, false);
      XmlWriterExtensions.WriteElement<int>(writer, _xml_element_RowBackgroundCount, _rowBackgroundCount, false);
      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_KeepRecordTogether, _keepRecordTogether, false);
      XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ColumnGap, _columnGap, false);
      XmlWriterExtensions.WriteElement<ColumnDirection>(writer, _xml_element_ColumnDirection, _columnDirection, false);
    }
    #endregion Protected Methods

    #region Internal Methods
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The defaults passed here mirror the initializers: 1 for columns, 0 for the row background
      // count, false for keep-together and 0.2 for the column gap.
      Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_columns, _columns, 1, settings);
      Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_rowBackgroundColors, _rowBackgroundColors, settings);
      Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_rowBackgroundCount, _rowBackgroundCount, 0, settings);
      Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_keepRecordTogether, _keepRecordTogether, false, settings);
      Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_columnGap, _columnGap, 0.2, settings);
      // Column direction skips the helpers and is always assigned, as the enum member name; for
      // example DownAcross is stored as the string "DownAcross", and Deserialize reads this key
      // back with TrySetEnumMember.
      jObject[_json_property_columnDirection] = _columnDirection.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each helper writes through ref straight into the backing field, so deserializing raises no
      // property change notifications.
      Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_columns, ref _columns);
      Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMColor>(jObject, _json_property_rowBackgroundColors, ref _rowBackgroundColors, settings);
      Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_rowBackgroundCount, ref _rowBackgroundCount);
      Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_keepRecordTogether, ref _keepRecordTogether);
      Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_columnGap, ref _columnGap);
      // The enum uses its own helper because Serialize stores it as a member name string rather
      // than a number.
      Shared.Internal.CIM.JsonUtils.TrySetEnumMember<ColumnDirection>(jObject, _json_property_columnDirection, ref _columnDirection);
    }

    /// <summary>
    /// Construct a CIMReportDetails from JSON.
    /// Returns null if the json is invalid.
    /// </summary>
    public static CIMReportDetails FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return Shared.Internal.CIM.JsonUtils.FromJson<CIMReportDetails>(json, settings);
    }

    /// <summary>
    /// Serialize this CIMReportDetails to JSON.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this object and return as a new CIMReportDetails instance.
    /// </summary>
    public CIMReportDetails Clone()
    {
      return ProJsonUtils.Clone<CIMReportDetails>(this);
    }

    /// <remarks>Internal use only. Subject to change without notice.</remarks>
    internal static System.Guid CLSID { get; } = new System.Guid(1301460006, (short)24818, (short)18175, (byte)144, (byte)187, (byte)243, (byte)110, (byte)221, (byte)76, (byte)114, (byte)90);

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // After the base fields the layout is an Int32 column count, the color array, an Int32 row
      // count, a variant bool, an 8-byte double gap and an Int32 direction; Serialize writes the
      // same sequence.
      _columns = reader.ReadInt32();
      Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMColor>(ref _rowBackgroundColors, reader);
      _rowBackgroundCount = reader.ReadInt32();
      _keepRecordTogether = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _columnGap = reader.ReadDouble();
      // The cast accepts any Int32, so a number that matches no named ColumnDirection member still
      // becomes an enum value.
      _columnDirection = (ColumnDirection)reader.ReadInt32();
    }

    /// <remarks>Internal use only. Subject to change without notice.</remarks>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written only when requested, and base.Serialize is given false, the same
      // flag this method uses to skip writing an identifier.
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      writer.Write(_columns);
      Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMColor>(_rowBackgroundColors, writer);
      writer.Write(_rowBackgroundCount);
      Core.Internal.CIM.BinaryUtil.WriteVariantBool(_keepRecordTogether, writer);
      writer.Write(_columnGap);
      // Convert.ToInt32 writes the enum's numeric value as 4 bytes, matching the ReadInt32 and
      // cast in Deserialize.
      writer.Write(System.Convert.ToInt32(_columnDirection));
    }
    #endregion Internal Methods
  }
}
