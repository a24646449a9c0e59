using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using J = Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Map Dimension feature's geometry.
  /// </summary>
  [DataContract(Namespace = "http://www.esri.com/schemas/ArcGIS/3.6.0")]
  public class CIMDimensionShape : CIMObject
  { 
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMDimensionShape"/> class.
    /// </summary>
    public CIMDimensionShape() { }

    #region XmlElements
    /// <summary>
    /// Each name serves as both the XML tag and the property-changed name.
    /// </summary>
    private const string _xml_element_BeginDimensionPoint = "BeginDimensionPoint";
    private const string _xml_element_EndDimensionPoint = "EndDimensionPoint";
    private const string _xml_element_DimensionLinePoint = "DimensionLinePoint";
    private const string _xml_element_TextPoint = "TextPoint";
    private const string _xml_element_ExtensionLineAngle = "ExtensionLineAngle";
    private const string _xml_element_TextAngle = "TextAngle";
    #endregion
    #region JsonProperties
    private const string _json_property_beginDimensionPoint = "beginDimensionPoint";
    private const string _json_property_endDimensionPoint = "endDimensionPoint";
    private const string _json_property_dimensionLinePoint = "dimensionLinePoint";
    private const string _json_property_textPoint = "textPoint";
    private const string _json_property_extensionLineAngle = "extensionLineAngle";
    private const string _json_property_textAngle = "textAngle";
		#endregion

		#region Members
    /// <summary>
    /// All four points start null; the geometry readers and writers are relied on to carry a
    /// missing point through each format.
    /// </summary>
    private MapPoint _beginDimensionPoint = default(MapPoint);
    private MapPoint _endDimensionPoint = default(MapPoint);
    private MapPoint _dimensionLinePoint = default(MapPoint);
    private MapPoint _textPoint = default(MapPoint);
    /// <summary>
    /// Angles default to 0.0, and the JSON writer uses the same 0.0 as its default, so the two must
    /// change together.
    /// </summary>
    private double _extensionLineAngle = 0.0;
    private double _textAngle = 0.0;
		#endregion
		#region Properties
    /// <summary>
    /// Point used for the measured geometry start point.
    /// </summary>
    [DataMember(Name = "beginDimensionPoint")]
    public MapPoint BeginDimensionPoint
    {
      get
      {
        return _beginDimensionPoint;
      }
      set
      {
        _beginDimensionPoint = value;
        RaisePropertyChanged(_xml_element_BeginDimensionPoint);
			}
    }

    /// <summary>
    /// Point used for the measured geometry end point.
    /// </summary>
    [DataMember(Name = "endDimensionPoint")]
    public MapPoint EndDimensionPoint
    {
      get
      {
        return _endDimensionPoint;
      }
      set
      {
        _endDimensionPoint = value;
        RaisePropertyChanged(_xml_element_EndDimensionPoint);
			}
    }

    /// <summary>
    /// Point used for dimension line.
    /// </summary>
    [DataMember(Name = "dimensionLinePoint")]
    public MapPoint DimensionLinePoint
    {
      get
      {
        return _dimensionLinePoint;
      }
      set
      {
        _dimensionLinePoint = value;
        RaisePropertyChanged(_xml_element_DimensionLinePoint);
			}
    }

    /// <summary>
    /// Point used for the dimension text.
    /// </summary>
    [DataMember(Name = "textPoint")]
    public MapPoint TextPoint
    {
      get
      {
        return _textPoint;
      }
      set
      {
        _textPoint = value;
        RaisePropertyChanged(_xml_element_TextPoint);
			}
    }

    /// <summary>
    /// Specifies the angle of the extension lines, which emanate from the feature's measured points.
    /// </summary>
    [DataMember(Name = "extensionLineAngle")]
    public double ExtensionLineAngle
    {
      get
      {
        return _extensionLineAngle;
      }
      set
      {
        _extensionLineAngle = value;
        RaisePropertyChanged(_xml_element_ExtensionLineAngle);
			}
    }

    /// <summary>
    /// The angle of the text string.
    /// </summary>
    [DataMember(Name = "textAngle")]
    public double TextAngle
    {
      get
      {
        return _textAngle;
      }
      set
      {
        _textAngle = value;
        RaisePropertyChanged(_xml_element_TextAngle);
			}
    }
    #endregion

    #region reader
    /// <summary>
    /// Attempt to read the current xml element.
    /// </summary>
    /// <param name="reader">The XmlReader instance.</param>
    /// <returns></returns>
    /// <remarks>
    /// <para>This method will be automatically called by the parent CIMObject read method for each XmlElement read. Overriding methods
    /// should specify any custom element deserialization and return true, or call the base method if not.</para>
    /// </remarks>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first; the point and angle elements below are matched by exact,
      // case-sensitive name.
      if (base.ReadXmlElement(reader)) return true;

      else if (reader.Name == _xml_element_BeginDimensionPoint)
      {
        // Points are read through the geometry reader rather than as basic values because a
        // MapPoint is not a simple type.
        this._beginDimensionPoint = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      else if (reader.Name == _xml_element_EndDimensionPoint)
      {
        this._endDimensionPoint = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      else if (reader.Name == _xml_element_DimensionLinePoint)
      {
        this._dimensionLinePoint = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      else if (reader.Name == _xml_element_TextPoint)
      {
        this._textPoint = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      else if (reader.Name == _xml_element_ExtensionLineAngle)
      {
        this._extensionLineAngle = reader.ReadBasicElement<System.Double>();
        return true;
      }
      else if (reader.Name == _xml_element_TextAngle)
      {
        this._textAngle = reader.ReadBasicElement<System.Double>();
        return true;
      }

      return false;
    }
    #endregion

    #region writer
    /// <summary>
    /// Write member data to XmlWriter.
    /// </summary>
    /// <param name="writer">The XmlWriter instance.</param>
		/// <returns></returns>
    /// <remarks>
    /// <para>This method will be automatically called by the parent CIMObject write method.  Overriding methods
    /// should specify any custom element serialization, and then call the base method.</para>
    /// </remarks>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Element order here sets the XML order: the four points, then the extension line angle,
      // then the text angle.
      writer.WriteGeometryElement<MapPoint>(_xml_element_BeginDimensionPoint, this._beginDimensionPoint);
      writer.WriteGeometryElement<MapPoint>(_xml_element_EndDimensionPoint, this._endDimensionPoint);
      writer.WriteGeometryElement<MapPoint>(_xml_element_DimensionLinePoint, this._dimensionLinePoint);
      writer.WriteGeometryElement<MapPoint>(_xml_element_TextPoint, this._textPoint);
      writer.WriteElement<System.Double>(_xml_element_ExtensionLineAngle, this._extensionLineAngle);
      writer.WriteElement<System.Double>(_xml_element_TextAngle, this._textAngle);
    }
    #endregion

    #region Json
    /// <summary>
    /// Serializes the object to the specified JSON object.
    /// </summary>
    /// <param name="jObject">The JSON object to which to serialize.</param>
    /// <param name="settings">An optional serialization settings.</param>
    internal override void Serialize(J.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Points are written as external geometry objects rather than CIM objects, so their JSON
      // shape follows the geometry format.
      jObject.AddExternalObjectProperty(_json_property_beginDimensionPoint, _beginDimensionPoint, settings);
      jObject.AddExternalObjectProperty(_json_property_endDimensionPoint, _endDimensionPoint, settings);
      jObject.AddExternalObjectProperty(_json_property_dimensionLinePoint, _dimensionLinePoint, settings);
      jObject.AddExternalObjectProperty(_json_property_textPoint, _textPoint, settings);
      // An angle equal to 0.0 may be omitted depending on settings; on reading, the field then
      // keeps its 0.0 default.
      jObject.AddValueProperty(_json_property_extensionLineAngle, _extensionLineAngle, 0.0, settings);
      jObject.AddValueProperty(_json_property_textAngle, _textAngle, 0.0, settings);
		}

    /// <summary>
    /// Deserializes the object from the specified JSON object.
    /// </summary>
    /// <param name="jObject">The JSON object from which to deserialize.</param>
    /// <param name="settings">An optional deserialization settings.</param>
    internal override void Deserialize(J.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each point is only replaced when its property is present; otherwise the current value
      // stays.
      jObject.TrySetExternalObjectMember<MapPoint>(_json_property_beginDimensionPoint, ref _beginDimensionPoint);
      jObject.TrySetExternalObjectMember<MapPoint>(_json_property_endDimensionPoint, ref _endDimensionPoint);
      jObject.TrySetExternalObjectMember<MapPoint>(_json_property_dimensionLinePoint, ref _dimensionLinePoint);
      jObject.TrySetExternalObjectMember<MapPoint>(_json_property_textPoint, ref _textPoint);
      jObject.TrySetSimpleMember<System.Double>(_json_property_extensionLineAngle, ref _extensionLineAngle);
      jObject.TrySetSimpleMember<System.Double>(_json_property_textAngle, ref _textAngle);
		}

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMDimensionShape"/> class from a JSON string.
    /// </summary>
    /// <param name="json">A JSON string.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>A new instance of <see cref="CIMDimensionShape"/>.</returns>
    public static CIMDimensionShape FromJson(string json, JsonDeserializationSettings settings = null) =>
      JsonUtils.FromJson<CIMDimensionShape>(json, settings);

    /// <summary>
    /// Serializes this instance of CIMDimensionShape to a JSON string
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) =>
      JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Clones this CIMDimensionShape instance.
    /// </summary>
    /// <returns>A clone of this CIMDimensionShape instance.</returns>
		public CIMDimensionShape Clone() => ProJsonUtils.Clone(this);
		#endregion

		#region BinaryCoding
		/// <summary>
		/// Binary type identifier for this class; streams written earlier depend on it staying the
		/// same.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x1db7525f, 0x795f, 0x42c5, 0xac, 0xf7, 0xa8, 0x30, 0x5e, 0x71, 0x06, 0x17);

		internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Points are read into the fields by reference in the same order Serialize writes them,
      // followed by two 8-byte doubles.
      BinaryUtil.ReadGeometry<MapPoint>(ref _beginDimensionPoint, reader);
      BinaryUtil.ReadGeometry<MapPoint>(ref _endDimensionPoint, reader);
      BinaryUtil.ReadGeometry<MapPoint>(ref _dimensionLinePoint, reader);
      BinaryUtil.ReadGeometry<MapPoint>(ref _textPoint, reader);
      _extensionLineAngle = reader.ReadDouble();
      _textAngle = reader.ReadDouble();
		}

    /// <summary>
    /// The layout after the CLSID and base data is four geometries then two doubles, which must
    /// match Deserialize exactly.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteGeometry<MapPoint>(_beginDimensionPoint, writer);
      BinaryUtil.WriteGeometry<MapPoint>(_endDimensionPoint, writer);
      BinaryUtil.WriteGeometry<MapPoint>(_dimensionLinePoint, writer);
      BinaryUtil.WriteGeometry<MapPoint>(_textPoint, writer);
      writer.Write(_extensionLineAngle);
      writer.Write(_textAngle);
		}
		#endregion
	}
}
