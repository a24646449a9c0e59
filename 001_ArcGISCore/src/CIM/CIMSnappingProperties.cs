using ArcGIS.Shared.Internal.CIM;
using System;
using System.Linq;
using System.ComponentModel;

using System.Diagnostics.CodeAnalysis;

using ArcGIS.Core.Internal.CIM;

#pragma warning disable CA1416

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A class containing all of the snapping environment settings available to the user.
  /// </summary>
  /// <remarks>
  /// <para>The  [CIMSnappingProperties](NOTE: a cst-link is not defined for this source) is initialized with default properties.  All properties are settable, but nothing is copied when the  [CIMSnappingProperties](NOTE: a cst-link is not defined for this source) object is set.  CIM object must be saved to the snapping object with its snapping functions in order for it to be committed.</para>
  /// <para>NOTE: The geometric feedback and visual feedback colors are not currently saved with the other snapping properties on a document in Editor.  However setting and getting these properties are supported and will not give an error.  The feedback colors will never return null.</para>
  /// </remarks>
  [CLSIDAttribute("3fc892c4-8930-404d-9384-9af59f6bbbd1")]
  public class CIMSnappingProperties : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid("3fc892c4-8930-404d-9384-9af59f6bbbd1");

    #region Constructors

    public CIMSnappingProperties()
    //DO NOT CHANGE THE constructor ancestry
      : base()
    {
    }

    #endregion Constructors

    #region Xml Element Name Constants

    private const String _xml_element_XYTolerance = "XYTolerance";
    private const String _xml_element_XYToleranceUnit = "XYToleranceUnit";
    private const String _xml_element_ZTolerance = "ZTolerance";
    private const String _xml_element_ZToleranceEnabled = "ZToleranceEnabled";
    private const String _xml_element_SnapToSketchEnabled = "SnapToSketchEnabled";
    private const String _xml_element_SnapRequestType = "SnapRequestType";
    private const String _xml_element_GeometricFeedbackColor = "GeometricFeedbackColor";
    private const String _xml_element_VisualFeedbackColor = "VisualFeedbackColor";
    private const String _xml_element_IsZSnappingEnabled = "IsZSnappingEnabled";
    private const String _xml_element_SnapTipDisplayParts = "SnapTipDisplayParts";
    #endregion

    #region Private Members

    private Double _xYTolerance = 10.0;
    private SnapXYToleranceUnit _xYToleranceUnit;
    private Double _zTolerance;
    private bool _zToleranceEnabled;
    private bool _snapToSketchEnabled = true;
    private SnapRequestType _snapRequestType = SnapRequestType.SnapRequestType_GeometricAndVisualSnapping;
    private CIMColor _geometricFeedbackColor;
    private CIMColor _visualFeedbackColor;
    private bool _isZSnappingEnabled = true;
    private Int32 _snapTipDisplayParts = 3;

    #endregion

    #region Public Properties

    public Double XYTolerance
    {
      get
      {
        return _xYTolerance;
      }
      set
      {
        _xYTolerance = value;
        RaisePropertyChanged(_xml_element_XYTolerance);
      }
    }

    public SnapXYToleranceUnit XYToleranceUnit
    {
      get
      {
        return _xYToleranceUnit;
      }
      set
      {
        _xYToleranceUnit = value;
        RaisePropertyChanged(_xml_element_XYToleranceUnit);
      }
    }

    public Double ZTolerance
    {
      get
      {
        return _zTolerance;
      }
      set
      {
        _zTolerance = value;
        RaisePropertyChanged(_xml_element_ZTolerance);
      }
    }

    /// <summary>
    /// The property telling if the z value of a sketched snapped point takes the z agl value or not. This is used with multipatch feature layer only.
    /// </summary>
    /// <value>
    /// True : the sketched snapped point will take z agl value. 
    /// False : the sketched snapped point will not take z agl value.
    /// </value>
    /// <remarks>
    /// <para>This is used with multipatch feature layer only.</para>
    /// </remarks>
    public bool ZToleranceEnabled
    {
      get
      {
        return _zToleranceEnabled;
      }
      set
      {
        _zToleranceEnabled = value;
        RaisePropertyChanged(_xml_element_ZToleranceEnabled);
      }
    }

    public bool SnapToSketchEnabled
    {
      get
      {
        return _snapToSketchEnabled;
      }
      set
      {
        _snapToSketchEnabled = value;
        RaisePropertyChanged(_xml_element_SnapToSketchEnabled);
      }
    }

    /// <summary>
    /// All of the available snapping modes available as an CIMEditorSnapRequest.
    /// </summary>
    /// <remarks>
    /// <para>This property is a flag enum and therefore can also be combined to snap to multiple features.  For example, snapping to Edges and Vertices can be specified as SnapRequestType.Edge|SnapRequestType.Vertex.</para>
    /// <para>The default value is SnapRequestType.GeometricAndVisualSnapping.</para>
    /// </remarks>
    public SnapRequestType SnapRequestType
    {
      get
      {
        return _snapRequestType;
      }
      set
      {
        _snapRequestType = value;
        RaisePropertyChanged(_xml_element_SnapRequestType);
      }
    }

    /// <summary>
    /// The color used to draw geometric feedback.
    /// </summary>
    /// <remarks>
    /// <para>NOTE: GeometricFeedbackColor is always initialized with a default color. When it is set, nothing is copied until CIM object is saved with its snapping functions in order for it to be committed.</para>
    /// </remarks>
    public CIMColor GeometricFeedbackColor
    {
      get
      {
        return _geometricFeedbackColor;
      }
      set
      {
        _geometricFeedbackColor = value;
        RaisePropertyChanged(_xml_element_GeometricFeedbackColor);
      }
    }

    /// <summary>
    /// The color used to draw visual feedback.
    /// </summary>
    /// <remarks>
    /// <para>NOTE: VisualFeedbackColor is always initialized with a default color. When it is set, nothing is copied until CIM object is saved with its snapping functions in order for it to be committed.</para>
    /// </remarks>
    public CIMColor VisualFeedbackColor
    {
      get
      {
        return _visualFeedbackColor;
      }
      set
      {
        _visualFeedbackColor = value;
        RaisePropertyChanged(_xml_element_VisualFeedbackColor);
      }
    }

    public bool IsZSnappingEnabled
    {
      get
      {
        return _isZSnappingEnabled;
      }
      set
      {
        _isZSnappingEnabled = value;
        RaisePropertyChanged(_xml_element_IsZSnappingEnabled);
      }
    }

    /// <summary>
    /// Gets or sets the snap tip display parts.
    /// </summary>
    /// <value>
    /// The snap tip display parts. Default is 3.
    /// </value>
    public Int32 SnapTipDisplayParts
    {
      get
      {
        return _snapTipDisplayParts;
      }
      set
      {
        _snapTipDisplayParts = value;
        RaisePropertyChanged(_xml_element_SnapTipDisplayParts);
      }
    }
    #endregion Public Properties

    #region Xml Serialization

    protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
    {

      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_XYTolerance)
      {
        _xYTolerance = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_XYToleranceUnit)
      {
        _xYToleranceUnit = reader.ReadBasicElement<SnapXYToleranceUnit>();
        return true;
      }

      if (reader.Name == _xml_element_ZTolerance)
      {
        _zTolerance = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_ZToleranceEnabled)
      {
        _zToleranceEnabled = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_SnapToSketchEnabled)
      {
        _snapToSketchEnabled = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_SnapRequestType)
      {
        _snapRequestType = reader.ReadBasicElement<SnapRequestType>();
        return true;
      }

      if (reader.Name == _xml_element_GeometricFeedbackColor)
      {
        _geometricFeedbackColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_VisualFeedbackColor)
      {
        _visualFeedbackColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_IsZSnappingEnabled)
      {
        _isZSnappingEnabled = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_SnapTipDisplayParts)
      {
        _snapTipDisplayParts = reader.ReadBasicElement<Int32>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_XYTolerance, _xYTolerance);
      writer.WriteElement(_xml_element_XYToleranceUnit, _xYToleranceUnit);
      writer.WriteElement(_xml_element_ZTolerance, _zTolerance);
      writer.WriteElement(_xml_element_ZToleranceEnabled, _zToleranceEnabled);
      writer.WriteElement(_xml_element_SnapToSketchEnabled, _snapToSketchEnabled);
      writer.WriteElement(_xml_element_SnapRequestType, _snapRequestType);
      writer.WriteElement(_xml_element_GeometricFeedbackColor, _geometricFeedbackColor);
      writer.WriteElement(_xml_element_VisualFeedbackColor, _visualFeedbackColor);
      writer.WriteElement(_xml_element_IsZSnappingEnabled, _isZSnappingEnabled);
      writer.WriteElement(_xml_element_SnapTipDisplayParts, _snapTipDisplayParts);
    }

    #endregion

    #region Json Serialization

    #region Json Property Name Constants

    private const string _json_property_xYTolerance = "xYTolerance";
    private const string _json_property_xYToleranceUnit = "xYToleranceUnit";
    private const string _json_property_zTolerance = "zTolerance";
    private const string _json_property_zToleranceEnabled = "zToleranceEnabled";
    private const string _json_property_snapToSketchEnabled = "snapToSketchEnabled";
    private const string _json_property_snapRequestType = "snapRequestType";
    private const string _json_property_geometricFeedbackColor = "geometricFeedbackColor";
    private const string _json_property_visualFeedbackColor = "visualFeedbackColor";
    private const string _json_property_isZSnappingEnabled = "isZSnappingEnabled";
    private const string _json_property_snapTipDisplayParts = "snapTipDisplayParts";
    #endregion

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_xYTolerance, _xYTolerance, 10.0, settings);
      jObject[_json_property_xYToleranceUnit] = _xYToleranceUnit.ToString();
      jObject.AddValueProperty(_json_property_zTolerance, _zTolerance, 0.0, settings);
      jObject.AddValueProperty(_json_property_zToleranceEnabled, _zToleranceEnabled, false, settings);
      jObject.AddValueProperty(_json_property_snapToSketchEnabled, _snapToSketchEnabled, true, settings);
      jObject[_json_property_snapRequestType] = _snapRequestType.ToString();
      jObject.AddCIMObjectProperty(_json_property_geometricFeedbackColor, _geometricFeedbackColor, settings);
      jObject.AddCIMObjectProperty(_json_property_visualFeedbackColor, _visualFeedbackColor, settings);
      jObject.AddValueProperty(_json_property_isZSnappingEnabled, _isZSnappingEnabled, true, settings);
      jObject.AddValueProperty(_json_property_snapTipDisplayParts, _snapTipDisplayParts, 3, settings);

    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_xYTolerance, ref _xYTolerance);
      jObject.TrySetEnumMember<SnapXYToleranceUnit>(_json_property_xYToleranceUnit, ref _xYToleranceUnit);
      jObject.TrySetSimpleMember(_json_property_zTolerance, ref _zTolerance);
      jObject.TrySetSimpleMember(_json_property_zToleranceEnabled, ref _zToleranceEnabled);
      jObject.TrySetSimpleMember(_json_property_snapToSketchEnabled, ref _snapToSketchEnabled);
      jObject.TrySetEnumMember<SnapRequestType>(_json_property_snapRequestType, ref _snapRequestType);
      _geometricFeedbackColor = jObject.TryGetCIMColorMember(_json_property_geometricFeedbackColor, settings);
      _visualFeedbackColor = jObject.TryGetCIMColorMember(_json_property_visualFeedbackColor, settings);
      jObject.TrySetSimpleMember(_json_property_isZSnappingEnabled, ref _isZSnappingEnabled);
      jObject.TrySetSimpleMember(_json_property_snapTipDisplayParts, ref _snapTipDisplayParts);

    }

    /// <summary>
    /// Deserialize a <see cref="CIMSnappingProperties"/> object from a JSON string
    /// </summary>
    /// <param name="json">The JSON to deserialize. Passing a null or empty string will return null</param>
    /// <param name="settings">Reserved for future use</param>
    /// <returns>A new <see cref="CIMSnappingProperties"/> object or null</returns>
    /// <remarks>
    /// Please refer to the ArcGIS.Core.CoreObjectsBase.ToJson documentation for more information.
    /// </remarks>
    public static CIMSnappingProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSnappingProperties>(json, settings);
    }

    /// <summary>
    /// Write the <see cref="CIMSnappingProperties"/> object to JSON
    /// </summary>
    /// <param name="settings">Reserved for future use</param>
    /// <returns>A JSON string</returns>
    /// <remarks>
    /// Please refer to the ArcGIS.Core.CoreObjectsBase.ToJson documentation for more information.
    /// </remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Gets a deep copy of this CIMSnappingProperties
    /// </summary>
    /// <returns>The cloned CIMSnappingProperties</returns>
    public CIMSnappingProperties Clone()
    {
      return ProJsonUtils.Clone(this) as CIMSnappingProperties;
    }
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _xYTolerance = reader.ReadDouble();
      _xYToleranceUnit = (SnapXYToleranceUnit)reader.ReadInt32();
      _zTolerance = reader.ReadDouble();
      _zToleranceEnabled = BinaryUtil.ReadVariantBool(reader, true);
      _snapToSketchEnabled = BinaryUtil.ReadVariantBool(reader, true);
      _snapRequestType = (SnapRequestType)reader.ReadInt32();
      _geometricFeedbackColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _visualFeedbackColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _isZSnappingEnabled = BinaryUtil.ReadVariantBool(reader, true);
      _snapTipDisplayParts = reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, Boolean writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);


      writer.Write(_xYTolerance);
      writer.Write(Convert.ToInt32(_xYToleranceUnit));
      writer.Write(_zTolerance);
      BinaryUtil.WriteVariantBool(_zToleranceEnabled, writer);
      BinaryUtil.WriteVariantBool(_snapToSketchEnabled, writer);
      writer.Write(Convert.ToInt32(_snapRequestType));
      BinaryUtil.WriteCIMObject(_geometricFeedbackColor, writer);
      BinaryUtil.WriteCIMObject(_visualFeedbackColor, writer);
      BinaryUtil.WriteVariantBool(_isZSnappingEnabled, writer);
      writer.Write(_snapTipDisplayParts);

    }
    #endregion

  }
}
