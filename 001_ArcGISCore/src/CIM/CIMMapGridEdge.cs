using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using System.IO;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Essential information about a grid edge.
  /// </summary>
  /// <remarks> 
  /// <para>CIMMapGridEdge contains the following information about a grid edge feature:
  ///    - PartIndex - the feature part index.
  ///    - SegmentIndices - the segment indices that define the grid edge feature.
  ///    </para>
  /// </remarks>

  /// <summary>
  /// CIM Grid Edge definition
  /// </summary>
  public class CIMMapGridEdge : CIMObject
  {

    #region XML Constants

    private const string _xml_element_PartIndex = "PartIndex";
    private const string _xml_element_SegmentIndices = "SegmentIndices";

    #endregion

    #region JSON Constants

    private const string _json_property_partIndex = "partIndex";
    private const string _json_property_segmentIndices = "segmentIndices";

    #endregion

    #region Implementation

    private int _partIndex;
    private int[] _segmentIndices;

    /// <summary>
    /// Gets or sets the part index.
    /// </summary>
    /// <value>The part index.</value>
    public int PartIndex
    {
      get { return _partIndex; }
      set
      {
        _partIndex = value;
        RaisePropertyChanged(_xml_element_PartIndex);
      }
    }

    /// <summary>
    /// Gets or sets the segment indices.
    /// </summary>
    /// <value>The segment indices.</value>
    public int[] SegmentIndices
    {
      get { return _segmentIndices; }
      set
      {
        _segmentIndices = value;
        RaisePropertyChanged(_xml_element_SegmentIndices);
      }
    }

    /// <summary>
    /// Read a CIM object from xml.
    /// </summary>
    /// <param name="reader"></param>
    /// <remarks>Don't call when moving to next ReadXmlProperty call</remarks>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_PartIndex)
      {
        // ReadBasicElement consumes the element, so the reader is already past it when true is
        // returned.
        _partIndex = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_SegmentIndices)
      {
        _segmentIndices = reader.ReadCIMSimpleArrayElement<int>();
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
      writer.WriteElement<int>(_xml_element_PartIndex, _partIndex);
      // The array is written as a single element holding its items; the reader above expects that
      // same shape for SegmentIndices.
      writer.WriteArrayElement(_xml_element_SegmentIndices, _segmentIndices);
    }

    #region Json
    /// <summary>
    /// Serialize to JSON
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // A part index of 0 is passed as the default, so the property may be left out of the JSON
      // depending on the settings; a missing property leaves the field at 0 on read.
      jObject.AddValueProperty(_json_property_partIndex, _partIndex, 0, settings);
      jObject.AddSimpleArrayProperty(_json_property_segmentIndices, _segmentIndices);
    }

    /// <summary>
    /// Deserialize from JSON
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_partIndex, ref _partIndex);
      // If the JSON has no segmentIndices property the existing array is kept, which for a new
      // instance is null.
      jObject.TrySetSimpleArrayMember(_json_property_segmentIndices, ref _segmentIndices);
    }

    /// <summary>
    /// Create a new instance from JSON
    /// </summary>
    /// <param name="json">A JSON string that must have all properties as defined by the type. Value properties/fields may be omitted in which case default values are used and nested CIMObjects may not be omitted.</param>
    /// <param name="settings">Optional settings (for URI resolution) - only applies when making a new instance of the max instance type</param>
    public static CIMMapGridEdge FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMMapGridEdge>(settings);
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
    public CIMMapGridEdge Clone()
    {
      return ProJsonUtils.Clone<CIMMapGridEdge>(this);
    }

    #endregion Json
    #endregion Serialization

    #region Binary

    /// <summary>
    /// Identifies this type in the binary format; changing it makes previously written binary data
    /// unreadable as this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1131534710, 3627, 19874, 161, 42, 201, 12, 179, 219, 220, 36);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(BinaryReader reader)
    {
      // Binary fields carry no names, so they must be read in exactly the order Serialize writes
      // them: base data, part index, then the index array.
      base.Deserialize(reader);
      _partIndex = reader.ReadInt32();
      _segmentIndices = BinaryUtil.ReadIntArray(reader);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The type tag is written only by the outermost call; base classes are called with false so
      // the tag appears once, before all field data.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      writer.Write(_partIndex);
      BinaryUtil.WriteSimpleArray(_segmentIndices, writer);
    }
    #endregion Binary
  }
}
