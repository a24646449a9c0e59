using ArcGIS.Shared.Internal.CIM;
using System;
using System.Linq;

using System.Diagnostics.CodeAnalysis;

using ArcGIS.Core.Internal.CIM;

#pragma warning disable CA1416

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Camera position definition.
  /// </summary>
  /// <remarks>
  /// <para>[CIMCamera](NOTE: a cst-link is not defined for this source) defines the position of the camera used for viewing the scene.</para>
  /// <para>  As of Pro 2.6, Viewpoints are no longer using the single viewpoint tolerance. Instead each dimension has its own tolerance. </para>
  /// <para>  ViewpointsProj.isSimilarTo will return true if all the viewpoint dimensions (x,y,z,heading,pitch,roll) are within their tolerances.</para>
  /// </remarks>
  [CLSIDAttribute("5BA96DBC-AF70-4250-8BFC-EA47B21509F2")]
  public class CIMViewCamera : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid("5BA96DBC-AF70-4250-8BFC-EA47B21509F2");

    #region Xml Element Name Constants

    private const String _xml_element_Heading = "Heading";
    private const String _xml_element_Pitch = "Pitch";
    private const String _xml_element_Roll = "Roll";
    private const String _xml_element_Scale = "Scale";
    private const String _xml_element_X = "X";
    private const String _xml_element_Y = "Y";
    private const String _xml_element_Z = "Z";
    private const String _xml_element_ViewportHeight = "ViewportHeight";
    private const String _xml_element_ViewportWidth = "ViewportWidth";

    #endregion

    #region Constructors

    public CIMViewCamera()
    //DO NOT CHANGE THE constructor ancestry
      : base()
    {
    }

    #endregion Constructors

    #region Private Members

    private Double _heading;
    private Double _pitch;
    private Double _roll;
    private Double _scale;
    private Double _x;
    private Double _y;
    private Double _z;
    private Double _viewportHeight = -1.0;
    private Double _viewportWidth = -1.0;

    #endregion

    #region Public Properties

    /// <summary>
    /// The horizontal direction of the camera view.
    /// </summary>
    /// <value>The Double heading parameter</value>
    /// <remarks>
    /// <para>Heading value obtains values in the range [0.0, 360.0). The heading is 0.0 whenever the camera is pointing North.</para>
    /// </remarks>
    public Double Heading
    {
      get
      {
        return _heading;
      }
      set
      {
        _heading = value;
        RaisePropertyChanged(_xml_element_Heading);
      }
    }

    /// <summary>
    /// The vertical direction of the camera view, in degrees, where downwards is positive.
    /// </summary>
    /// <value>The Double pitch parameter</value>
    public Double Pitch
    {
      get
      {
        return _pitch;
      }
      set
      {
        _pitch = value;
        RaisePropertyChanged(_xml_element_Pitch);
      }
    }

    /// <summary>
    /// The roll of the camera view, in degrees, where clockwise is positive.
    /// </summary>
    /// <value>The Double roll parameter</value>
    public Double Roll
    {
      get
      {
        return _roll;
      }
      set
      {
        _roll = value;
        RaisePropertyChanged(_xml_element_Roll);
      }
    }

    /// <summary>
    /// The ratio of the map distance measured in the x and y dimensions to the corresponding distance measured in the computer screen.
    /// </summary>
    /// <value>The Double scale parameter</value>
    /// <remarks>
    /// <para>It is recommended that zscale be used for camera height scaling in correspondence with ArcScene 10.3.</para>
    /// </remarks>
    public Double Scale
    {
      get
      {
        return _scale;
      }
      set
      {
        _scale = value;
        RaisePropertyChanged(_xml_element_Scale);
      }
    }

    /// <summary>
    /// The X coordinate of the camera position.
    /// </summary>
    /// <value>The Double x parameter</value>
    public Double X
    {
      get
      {
        return _x;
      }
      set
      {
        _x = value;
        RaisePropertyChanged(_xml_element_X);
      }
    }

    /// <summary>
    /// The Y coordinate of the camera position.
    /// </summary>
    /// <value>The Double y parameter</value>
    public Double Y
    {
      get
      {
        return _y;
      }
      set
      {
        _y = value;
        RaisePropertyChanged(_xml_element_Y);
      }
    }

    /// <summary>
    /// The Z coordinate of the camera position.
    /// </summary>
    /// <value>The Double z parameter</value>
    public Double Z
    {
      get
      {
        return _z;
      }
      set
      {
        _z = value;
        RaisePropertyChanged(_xml_element_Z);
      }
    }

    /// <summary>
    /// Get or set the Height of Scene viewport.
    /// </summary>
    /// <remarks>
    /// <para>Get or set the Height of Scene viewport.</para>
    /// </remarks>
    public Double ViewportHeight
    {
      get
      {
        return _viewportHeight;
      }
      set
      {
        _viewportHeight = value;
        RaisePropertyChanged(_xml_element_ViewportHeight);
      }
    }

    /// <summary>
    /// Get or set the Width of Scene viewport.
    /// </summary>
    /// <remarks>
    /// <para>Get or set the Width of Scene viewport.</para>
    /// </remarks>
    public Double ViewportWidth
    {
      get
      {
        return _viewportWidth;
      }
      set
      {
        _viewportWidth = value;
        RaisePropertyChanged(_xml_element_ViewportWidth);
      }
    }

    #endregion Public Properties

    #region Xml Serialization

    protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
    {

      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_Pitch)
      {
        _pitch = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_Roll)
      {
        _roll = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_Scale)
      {
        _scale = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_X)
      {
        _x = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_Y)
      {
        _y = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_Z)
      {
        _z = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_ViewportHeight)
      {
        _viewportHeight = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_ViewportWidth)
      {
        _viewportWidth = reader.ReadBasicElement<Double>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Heading, _heading);
      writer.WriteElement(_xml_element_Pitch, _pitch);
      writer.WriteElement(_xml_element_Roll, _roll);
      writer.WriteElement(_xml_element_Scale, _scale);
      writer.WriteElement(_xml_element_X, _x);
      writer.WriteElement(_xml_element_Y, _y);
      writer.WriteElement(_xml_element_Z, _z);
      writer.WriteElement(_xml_element_ViewportHeight, _viewportHeight);
      writer.WriteElement(_xml_element_ViewportWidth, _viewportWidth);
    }

    #endregion

    #region Json Serialization

    #region Json Property Name Constants
    private const string _json_property_heading = "heading";
    private const string _json_property_pitch = "pitch";
    private const string _json_property_roll = "roll";
    private const string _json_property_scale = "scale";
    private const string _json_property_x = "x";
    private const string _json_property_y = "y";
    private const string _json_property_z = "z";
    private const string _json_property_viewportHeight = "viewportHeight";
    private const string _json_property_viewportWidth = "viewportWidth";
    #endregion

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_heading, _heading, 0.0, settings);
      jObject.AddValueProperty(_json_property_pitch, _pitch, 0.0, settings);
      jObject.AddValueProperty(_json_property_roll, _roll, 0.0, settings);
      jObject.AddValueProperty(_json_property_scale, _scale, 0.0, settings);
      jObject.AddValueProperty(_json_property_x, _x, 0.0, settings);
      jObject.AddValueProperty(_json_property_y, _y, 0.0, settings);
      jObject.AddValueProperty(_json_property_z, _z, 0.0, settings);
      jObject.AddValueProperty(_json_property_viewportHeight, _viewportHeight, -1.0, settings);
      jObject.AddValueProperty(_json_property_viewportWidth, _viewportWidth, -1.0, settings);

    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
      jObject.TrySetSimpleMember(_json_property_pitch, ref _pitch);
      jObject.TrySetSimpleMember(_json_property_roll, ref _roll);
      jObject.TrySetSimpleMember(_json_property_scale, ref _scale);
      jObject.TrySetSimpleMember(_json_property_x, ref _x);
      jObject.TrySetSimpleMember(_json_property_y, ref _y);
      jObject.TrySetSimpleMember(_json_property_z, ref _z);
      jObject.TrySetSimpleMember(_json_property_viewportHeight, ref _viewportHeight);
      jObject.TrySetSimpleMember(_json_property_viewportWidth, ref _viewportWidth);

    }

    /// <summary>
    /// Deserialize a <see cref="CIMViewCamera"/> object from a JSON string
    /// </summary>
    /// <param name="json">The JSON to deserialize. Passing a null or empty string will return null</param>
    /// <param name="settings">Reserved for future use</param>
    /// <returns>A new <see cref="CIMViewCamera"/> object or null</returns>
    /// <remarks>
    /// Please refer to the ArcGIS.Core.CoreObjectsBase.ToJson documentation for more information.
    /// </remarks>
    public static CIMViewCamera FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMViewCamera>(json, settings);
    }

    /// <summary>
    /// Write the <see cref="CIMViewCamera"/> object to JSON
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
    /// Gets a deep copy of this CIMViewCamera
    /// </summary>
    /// <returns>The cloned CIMViewCamera</returns>
    public CIMViewCamera Clone()
    {
      return ProJsonUtils.Clone(this) as CIMViewCamera;
    }
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _heading = reader.ReadDouble();
      _pitch = reader.ReadDouble();
      _roll = reader.ReadDouble();
      _scale = reader.ReadDouble();
      _x = reader.ReadDouble();
      _y = reader.ReadDouble();
      _z = reader.ReadDouble();
      _viewportHeight = reader.ReadDouble();
      _viewportWidth = reader.ReadDouble();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, Boolean writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);


      writer.Write(_heading);
      writer.Write(_pitch);
      writer.Write(_roll);
      writer.Write(_scale);
      writer.Write(_x);
      writer.Write(_y);
      writer.Write(_z);
      writer.Write(_viewportHeight);
      writer.Write(_viewportWidth);

    }
    #endregion

  }
}
