/*
 * Holds a report layout's page height, starting page number and watermark list on top of the
 * inherited layout state, and converts them to and from XML, JSON and a binary stream. Each format
 * handler calls the base class first and then handles the three report fields in the same order:
 * height, start page, watermarks. Property setters store the value and then raise a change
 * notification keyed by the XML element name, while the readers assign the fields directly and
 * raise none. The binary reader must consume the fields in exactly the order the binary writer
 * emits them.
 */
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class for the Report layout.
  /// </summary>
  /// <remarks>
  /// available for use in 2.1+
  /// </remarks>
  public class CIMReport : CIMLayout
  {
    #region Member Variables
    /// <summary>
    /// Each element name is also the key passed to RaisePropertyChanged by the matching setter, so
    /// renaming one changes both the XML element and the notification name.
    /// </summary>
    private const string _xml_element_Height = "Height";
    private const string _xml_element_StartPage = "StartPage";
    private const string _xml_element_Watermarks = "Watermarks";

    /// <summary>
    /// Camel-case keys used only by the JSON Serialize and Deserialize pair below.
    /// </summary>
    private const string _json_property_height = "height";
    private const string _json_property_startPage = "startPage";
    private const string _json_property_watermarks = "watermarks";

    private double _height;
    /// <summary>
    /// Starts at 1, the same value handed to the JSON writer as the start page default, so a new
    /// report and that default agree.
    /// </summary>
    private int _startPage = 1;
    private CIMReportWatermark[] _watermarks;
    #endregion Member Variables
    #region Public Properties
    /// <summary>
    /// Height in layout units.
    /// </summary>
    public double Height
    {
      get
      {
        return _height;
      }
      set
      {
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }

    /// <summary>
    /// Start page (for report to be printed).
    /// </summary>
    public int StartPage
    {
      get
      {
        return _startPage;
      }
      set
      {
        _startPage = value;
        RaisePropertyChanged(_xml_element_StartPage);
      }
    }

    /// <summary>
    /// Watermarks defining text which is rendered on a report page.
    /// </summary>
    public CIMReportWatermark[] Watermarks
    {
      get
      {
        // Returns the stored array itself, so editing its elements changes this report without
        // going through the setter or raising a notification.
        return _watermarks;
      }
      set
      {
        _watermarks = value;
        RaisePropertyChanged(_xml_element_Watermarks);
      }
    }
    #endregion Public Properties

    #region Protected Methods
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at each element; only names it does not claim reach
      // the report's own checks, and false tells the caller that neither level recognised the
      // element.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Height)
      {
        _height = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_StartPage)
      {
        _startPage = XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Watermarks)
      {
        _watermarks = XmlReaderExtensions.ReadCIMArrayElement<CIMReportWatermark>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Inherited layout elements are written before the report's three elements, which follow in
      // declaration order.
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Height, _height, false);
      XmlWriterExtensions.WriteElement<int>(writer, _xml_element_StartPage, _startPage, false);
      XmlWriterExtensions.WriteArrayElement<CIMReportWatermark>(writer, _xml_element_Watermarks, _watermarks, false);
    }
    #endregion Protected Methods

    #region Internal Methods
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The defaults 0.0 and 1 match the field initializers for height and start page; the
      // watermarks array is passed with the settings and no default.
      Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_height, _height, 0.0, settings);
      Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_startPage, _startPage, 1, settings);
      Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_watermarks, _watermarks, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each field is passed by reference so the helper can assign it in place without raising a
      // change notification; a field the helper leaves unassigned keeps its current value.
      Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_height, ref _height);
      Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_startPage, ref _startPage);
      Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMReportWatermark>(jObject, _json_property_watermarks, ref _watermarks, settings);
    }

    /// <summary>
    /// Construct a CIMReport from JSON.
    /// Returns null if the json is invalid.
    /// </summary>
    public static CIMReport FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return Shared.Internal.CIM.JsonUtils.FromJson<CIMReport>(json, settings);
    }

    /// <summary>
    /// Serialize this CIMReport to JSON.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this object and return as a new CIMReport instance.
    /// </summary>
    public CIMReport Clone()
    {
      return ProJsonUtils.Clone<CIMReport>(this);
    }

    /// <remarks>Internal use only. Subject to change without notice.</remarks>
    internal static System.Guid CLSID { get; } = new System.Guid(2086115206U, (ushort)55585, (ushort)17067, (byte)148, (byte)163, (byte)174, (byte)96, (byte)35, (byte)80, (byte)164, (byte)81);

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // After the base fields come an 8-byte double, a 4-byte int and then the watermark array,
      // mirroring Serialize; no CLSID is read here, so the stream must already be past it.
      base.Deserialize(reader);
      _height = reader.ReadDouble();
      _startPage = reader.ReadInt32();
      Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMReportWatermark>(ref _watermarks, reader);
    }

    /// <remarks>Internal use only. Subject to change without notice.</remarks>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written only when requested, and base.Serialize is given false, the same
      // flag this method uses to skip writing an identifier.
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      // These widths must stay in step with Deserialize: writer.Write emits 8 bytes for a double
      // and 4 bytes for an int.
      writer.Write(_height);
      writer.Write(_startPage);

      Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMReportWatermark>(_watermarks, writer);
    }
    #endregion Internal Methods
  }
}
