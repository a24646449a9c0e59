using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
#region CIMParagraphTextGraphic
  /// <summary>
  /// A paragraph text (PTG) graphic for display.
  /// </summary>
  public class CIMParagraphTextGraphic : CIMTextGraphicBase
  {
    #region Member Variables
    #region Constants
    /// <summary>
    /// The element names also serve as change-notice names for the matching setters.
    /// </summary>
    private const string _xml_element_Frame = "Frame";
    private const string _xml_element_ColumnCount = "ColumnCount";
    private const string _xml_element_ColumnGap = "ColumnGap";
    private const string _xml_element_Margin = "Margin";
    private const string _json_property_frame = "frame";
    private const string _json_property_columnCount = "columnCount";
    private const string _json_property_columnGap = "columnGap";
    private const string _json_property_margin = "margin";
    #endregion

    #region Fields
    private CIMGraphicFrame _frame;
    /// <summary>
    /// Starts at one column with a 5.0 gap and a zero margin. The JSON writer passes these same
    /// values (1, 5.0, 0.0), so the two must change together.
    /// </summary>
    private int _columnCount = 1;
    private double _columnGap = 5.0;
    private double _margin;
    #endregion
    #endregion

    #region Properties
    /// <summary>
    /// The graphic frame.
    /// </summary>
    public CIMGraphicFrame Frame
    {
      get { return _frame; }
      set { _frame = value; RaisePropertyChanged(_xml_element_Frame); }
    }

    /// <summary>
    /// How many columns the text graphic contains.
    /// </summary>
    public int ColumnCount
    {
      get { return _columnCount; }
      // No range check is made, so zero or negative counts are stored and serialized as given.
      set { _columnCount = value; RaisePropertyChanged(_xml_element_ColumnCount); }
    }

    /// <summary>
    /// The gap between text columns.
    /// </summary>
    public double ColumnGap
    {
      get { return _columnGap; }
      set { _columnGap = value; RaisePropertyChanged(_xml_element_ColumnGap); }
    }

    /// <summary>
    /// The margin of the text graphic.
    /// </summary>
    public double Margin
    {
      get { return _margin; }
      set { _margin = value; RaisePropertyChanged(_xml_element_Margin); }
    }

    internal static System.Guid CLSID { get; } = new System.Guid("90E88FDC-767B-4EDB-880A-C316A75AF8E4");
    #endregion

    #region File I/O
    #region XML
    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The XmlReader.</param>
    /// <returns>True if handled, else false if not and base should handle.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements take precedence. Only names the base declines reach the checks below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Frame)
      {
        _frame = reader.ReadCIMElement<CIMGraphicFrame>();
        return true;
      }

      if (reader.Name == _xml_element_ColumnCount)
      {
        _columnCount = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_ColumnGap)
      {
        _columnGap = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Margin)
      {
        _margin = reader.ReadBasicElement<double>();
        return true;
      }

      // False hands the unrecognised element back to the caller.
      return false;
    }

    /// <summary>
    /// Writes all of the objects member elements into XML.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Frame, _frame);
      writer.WriteElement(_xml_element_ColumnCount, _columnCount);
      writer.WriteElement(_xml_element_ColumnGap, _columnGap);
      writer.WriteElement(_xml_element_Margin, _margin);
    }
    #endregion

    #region JSON

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_frame, _frame, settings);
      // Each default passed in this block must equal the corresponding field initializer above.
      jObject.AddValueProperty(_json_property_columnCount, _columnCount, 1, settings);
      jObject.AddValueProperty(_json_property_columnGap, _columnGap, 5.0, settings);
      jObject.AddValueProperty(_json_property_margin, _margin, 0.0, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The frame is a nested CIM object and receives the settings. The plain values below do not.
      jObject.TrySetCIMObjectMember(_json_property_frame, ref _frame, settings);
      jObject.TrySetSimpleMember(_json_property_columnCount, ref _columnCount);
      jObject.TrySetSimpleMember(_json_property_columnGap, ref _columnGap);
      jObject.TrySetSimpleMember(_json_property_margin, ref _margin);
    }

    #region Convenience methods created from templates

    /// <summary>
    /// Deserializes a JSON string into a CIMParagraphTextGraphic.
    /// </summary>
    /// <param name="json">The source JSON to deserialize from.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>A <see cref="CIMParagraphTextGraphic"/> or null if the creation failed (for example the json's type was not CIMParagraphTextGraphic).</returns>
    public static CIMParagraphTextGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMParagraphTextGraphic>(json, settings);
    }

    /// <summary>
    /// Serializes this instance to a JSON string.
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string representation of this <see cref="CIMParagraphTextGraphic"/> instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Return a deep clone of the current <see cref="CIMParagraphTextGraphic"/> instance.
    /// </summary>
    /// <returns>A clone of this <see cref="CIMParagraphTextGraphic"/> instance. </returns>
    /// <remarks>The Clone method returns a new instance that is equivalent to the current instance.
    /// Use the Clone method for a deep copy of this instance.</remarks>
    public CIMParagraphTextGraphic Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion
    #endregion

    #region BinaryStream
    /// <summary>
    /// The layout is fixed and unlabelled: frame, a 4-byte int, then two 8-byte doubles. It must
    /// match Serialize exactly.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // If the stored object is not a CIMGraphicFrame, the 'as' cast yields null rather than
      // throwing.
      _frame = BinaryUtil.ReadCIMObject(reader) as CIMGraphicFrame;
      _columnCount = reader.ReadInt32();
      _columnGap = reader.ReadDouble();
      _margin = reader.ReadDouble();
    }
    /// <summary>
    /// The GUID is written only at the top level. The base is passed false so it does not prefix
    /// its own.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {

      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_frame, writer);
      // BinaryWriter overloads pick the widths: int writes 4 bytes and double writes 8. Changing a
      // field's type breaks existing streams.
      writer.Write(_columnCount);
      writer.Write(_columnGap);
      writer.Write(_margin);
    }
    #endregion
    #endregion
  }
#endregion
}
