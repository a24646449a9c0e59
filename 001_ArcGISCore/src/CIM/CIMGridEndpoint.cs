/*
 * Holds the settings of one grid endpoint (an optional label template, an offset, two integer
 * settings, a parallel-labels flag and an edge filter) and carries them through XML, JSON and
 * binary forms. Each public setter stores its value and then raises a property-changed
 * notification keyed by the matching XML element name. The readers assign the fields directly, so
 * loading raises no notifications. Every format method handles the base class's part first and
 * then this class's six values in one fixed order, and each reader must keep the order its writer
 * uses.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public class CIMGridEndpoint : CIMObject
  {
    /// <summary>
    /// The XML element names also serve as the property names passed to RaisePropertyChanged in the
    /// setters.
    /// </summary>
    private const string _xml_element_GridLabelTemplate = "GridLabelTemplate";
    private const string _xml_element_Offset = "Offset";
    private const string _xml_element_Position = "Position";
    private const string _xml_element_LineSelection = "LineSelection";
    private const string _xml_element_DrawLabelsParallel = "DrawLabelsParallel";
    private const string _xml_element_EdgeVisibilityFilter = "EdgeVisibilityFilter";
    private const string _json_property_gridLabelTemplate = "gridLabelTemplate";
    private const string _json_property_offset = "offset";
    private const string _json_property_position = "position";
    private const string _json_property_lineSelection = "lineSelection";
    private const string _json_property_drawLabelsParallel = "drawLabelsParallel";
    private const string _json_property_edgeVisibilityFilter = "edgeVisibilityFilter";

    private CIMGridLabelTemplate _gridLabelTemplate;
    private double _offset;
    /// <summary>
    /// The initial values 3 and 7 are also passed as defaults to AddValueProperty in the JSON
    /// Serialize, so changing one without the other makes the two disagree.
    /// </summary>
    private int _position = 3;
    private int _lineSelection = 7;
    private bool _drawLabelsParallel;
    private EndPointSelection _edgeVisibilityFilter = EndPointSelection.All;

    /// <summary>
    /// Written ahead of the binary payload when Serialize is called with writeCLSID true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x7C11EB84, 0xF487, 0x43BE, 0x82, 0xDF, 0x33, 0x0B, 0x9E, 0x2D, 0x28, 0xCF);

    public CIMGridLabelTemplate GridLabelTemplate
    {
      get
      {
          return _gridLabelTemplate;
      }
      set
      {
          _gridLabelTemplate = value;
          RaisePropertyChanged(_xml_element_GridLabelTemplate);
      }
    }

    public double Offset
    {
      get
      {
          return _offset;
      }
      set
      {
          _offset = value;
          RaisePropertyChanged(_xml_element_Offset);
      }
    }

    public int Position
    {
      get
      {
          return _position;
      }
      set
      {
          _position = value;
          RaisePropertyChanged(_xml_element_Position);
      }
    }

    public int LineSelection
    {
      get
      {
          return _lineSelection;
      }
      set
      {
          _lineSelection = value;
          RaisePropertyChanged(_xml_element_LineSelection);
      }
    }

    public bool DrawLabelsParallel
    {
      get
      {
          return _drawLabelsParallel;
      }
      set
      {
          _drawLabelsParallel = value;
          RaisePropertyChanged(_xml_element_DrawLabelsParallel);
      }
    }

    public EndPointSelection EdgeVisibilityFilter
    {
      get
      {
          return _edgeVisibilityFilter;
      }
      set
      {
          _edgeVisibilityFilter = value;
          RaisePropertyChanged(_xml_element_EdgeVisibilityFilter);
      }
    }



    /// <summary>
    /// Returns true when the current element was consumed, either by the base class or by one of
    /// the six names below, and false when the name is not recognised. The base is asked first, so
    /// its element names take priority over these.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_GridLabelTemplate)
      {
        // Assigning the field rather than the property means no property-changed event fires while
        // loading.
        _gridLabelTemplate = XmlReaderExtensions.ReadCIMElement<CIMGridLabelTemplate>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Offset)
      {
        _offset = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Position)
      {
        _position = XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }

      if (reader.Name == _xml_element_LineSelection)
      {
        _lineSelection = XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }

      if (reader.Name == _xml_element_DrawLabelsParallel)
      {
        _drawLabelsParallel = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }

      if (reader.Name == _xml_element_EdgeVisibilityFilter)
      {
        _edgeVisibilityFilter = XmlReaderExtensions.ReadBasicElement<EndPointSelection>(reader);
        return true;
      }

      return false;
    }

    /// <summary>
    /// All six elements are written after the base elements on every call, whatever their values.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement(writer, _xml_element_GridLabelTemplate, _gridLabelTemplate);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Offset, _offset);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Position, _position);
      XmlWriterExtensions.WriteElement(writer, _xml_element_LineSelection, _lineSelection);
      XmlWriterExtensions.WriteElement(writer, _xml_element_DrawLabelsParallel, _drawLabelsParallel);
      XmlWriterExtensions.WriteElement(writer, _xml_element_EdgeVisibilityFilter, _edgeVisibilityFilter);
    }

    #region JSON

    /// <summary>
    /// The base properties go in first; the numeric and boolean values pass a default to
    /// AddValueProperty, while the edge filter is assigned with no default check.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_gridLabelTemplate, _gridLabelTemplate, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_offset, _offset, 0.0d, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_position, _position, 3, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_lineSelection, _lineSelection, 7, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_drawLabelsParallel, _drawLabelsParallel, false, settings);
      // Stored as the enum member's name, for example "All", which Deserialize reads back through
      // TrySetEnumMember.
      jObject[_json_property_edgeVisibilityFilter] = _edgeVisibilityFilter.ToString();
    }

    /// <summary>
    /// Fields are passed by ref so the helpers assign them directly, bypassing the setters and
    /// their notifications.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_gridLabelTemplate, ref _gridLabelTemplate, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_offset, ref _offset);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_position, ref _position);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_lineSelection, ref _lineSelection);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_drawLabelsParallel, ref _drawLabelsParallel);
      JsonUtils.TrySetEnumMember(jObject, _json_property_edgeVisibilityFilter, ref _edgeVisibilityFilter);
    }

    public static CIMGridEndpoint FromJson(string json, JsonDeserializationSettings settings = null)
    {
        return JsonUtils.FromJson<CIMGridEndpoint>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
        return JsonUtils.ToJson(this, settings);
    }
    #endregion

    /// <summary>
    /// The copy comes from ProJsonUtils.Clone rather than from copying fields in this class.
    /// </summary>
    public CIMGridEndpoint Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #region Binary

    /// <summary>
    /// The read order must match Serialize exactly: template, double offset, two 32-bit integers,
    /// variant bool, then the filter as a 32-bit integer.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The as cast gives null when the object read is not a CIMGridLabelTemplate.
      _gridLabelTemplate = BinaryUtil.ReadCIMObject(reader) as CIMGridLabelTemplate;
      _offset = reader.ReadDouble();
      _position = reader.ReadInt32();
      _lineSelection = reader.ReadInt32();
      _drawLabelsParallel = BinaryUtil.ReadVariantBool(reader);
      // Any 32-bit number is cast without a range check, so a number with no named member stays as
      // an unnamed enum value.
      _edgeVisibilityFilter = (EndPointSelection)reader.ReadInt32();
    }

    /// <summary>
    /// When writeCLSID is true the identifier comes first; the base is then told not to write one,
    /// so at most one identifier precedes the data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, writeCLSID: false);
      BinaryUtil.WriteCIMObject(_gridLabelTemplate, writer);
      writer.Write(_offset);
      writer.Write(_position);
      writer.Write(_lineSelection);
      BinaryUtil.WriteVariantBool(_drawLabelsParallel, writer);
      // Convert.ToInt32 writes the enum's underlying number, which Deserialize turns back into the
      // enum with a plain cast.
      writer.Write(Convert.ToInt32(_edgeVisibilityFilter));
    }

    #endregion
  }

}
