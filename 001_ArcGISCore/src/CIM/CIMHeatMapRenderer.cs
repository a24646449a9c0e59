/*
 * Stores twelve renderer settings and converts them to and from binary, XML and JSON. The settings
 * are a color ramp, a field name, radius and quality integers, a heading and min/max labels, a
 * maximum pixel intensity and intensity stops, an auto-adjust flag and two scale values. Each
 * read/write pair calls the CIMRenderer base first and then handles the twelve fields in one fixed
 * order, which is also the binary layout. The field initializers (radius 10, quality 7,
 * auto-adjust true) match the default values passed to the JSON writer. Setters raise change
 * notifications named by the XML element constants.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System;

namespace ArcGIS.Core.CIM
{
  public class CIMHeatMapRenderer : CIMRenderer
  {
    public CIMHeatMapRenderer()
    {
    }

    #region CIMObject

    /// <summary>
    /// Reads the twelve fields in the order Serialize writes them, so moving or inserting one read
    /// shifts every later value. No GUID is read here, so the stream must already be positioned
    /// past the one Serialize may write.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The as cast yields null, without throwing, when the stored object is not a CIMColorRamp,
      // so ColorScheme can be null after reading.
      _colorScheme = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      _field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _radius = reader.ReadInt32();
      _rendererQuality = reader.ReadInt32();
      _heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _minLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _maxLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _maxPixelIntensity = reader.ReadDouble();
      // ReadDoubleArray must stay paired with WriteSimpleArray on the write side, because both
      // follow the helpers' array format.
      _pixelIntensityStops = BinaryUtil.ReadDoubleArray(reader);
      _autoAdjustPixelIntensity = BinaryUtil.ReadVariantBool(reader, true);
      _maxPixelIntensityReferenceScale = reader.ReadDouble();
      _referenceScale = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {

      // The GUID is written only when writeCLSID is true, and it comes before the base fields. The
      // base is always called with false.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      // The color ramp is written as a nested CIM object, which ReadCIMObject reads back as one
      // unit.
      BinaryUtil.WriteCIMObject(_colorScheme, writer);
      BinaryUtil.WriteString(_field, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_radius);
      writer.Write(_rendererQuality);
      BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_minLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_maxLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_maxPixelIntensity);
      BinaryUtil.WriteSimpleArray(_pixelIntensityStops, writer);
      BinaryUtil.WriteVariantBool(_autoAdjustPixelIntensity, writer);
      writer.Write(_maxPixelIntensityReferenceScale);
      writer.Write(_referenceScale);
    }

    #endregion

    #region Xml

    private const string _xml_element_ColorScheme = @"ColorScheme";
    private const string _xml_element_Field = @"Field";
    private const string _xml_element_Radius = @"Radius";
    private const string _xml_element_RendererQuality = @"RendererQuality";
    private const string _xml_element_Heading = @"Heading";
    private const string _xml_element_MinLabel = @"MinLabel";
    private const string _xml_element_MaxLabel = @"MaxLabel";
    private const string _xml_element_MaxPixelIntensity = @"MaxPixelIntensity";
    private const string _xml_element_PixelIntensityStops = @"PixelIntensityStops";
    private const string _xml_element_AutoAdjustPixelIntensity = @"AutoAdjustPixelIntensity";
    private const string _xml_element_MaxPixelIntensityReferenceScale = @"MaxPixelIntensityReferenceScale";
    private const string _xml_element_ReferenceScale = @"ReferenceScale";

    /// <summary>
    /// Checks the base first, then compares the element name with each constant. Because the names
    /// are distinct, the order of the checks does not matter. An unmatched element returns false so
    /// the caller can deal with it.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ColorScheme)
      {
        _colorScheme = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }

      if (reader.Name == _xml_element_Field)
      {
        _field = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Radius)
      {
        _radius = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_RendererQuality)
      {
        _rendererQuality = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_MinLabel)
      {
        _minLabel = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_MaxLabel)
      {
        _maxLabel = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_MaxPixelIntensity)
      {
        _maxPixelIntensity = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_PixelIntensityStops)
      {
        // Stops go through the array reader, which pairs with WriteArrayElement in
        // WriteXmlElements.
        _pixelIntensityStops = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_AutoAdjustPixelIntensity)
      {
        _autoAdjustPixelIntensity = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_MaxPixelIntensityReferenceScale)
      {
        _maxPixelIntensityReferenceScale = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_ReferenceScale)
      {
        _referenceScale = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the elements in the binary order. ReadXmlElement matches by name, so reading back
    /// does not depend on this order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_ColorScheme, _colorScheme);
      writer.WriteElement(_xml_element_Field, _field);
      writer.WriteElement(_xml_element_Radius, _radius);
      writer.WriteElement(_xml_element_RendererQuality, _rendererQuality);
      writer.WriteElement(_xml_element_Heading, _heading);
      writer.WriteElement(_xml_element_MinLabel, _minLabel);
      writer.WriteElement(_xml_element_MaxLabel, _maxLabel);
      writer.WriteElement(_xml_element_MaxPixelIntensity, _maxPixelIntensity);
      writer.WriteArrayElement(_xml_element_PixelIntensityStops, _pixelIntensityStops);
      writer.WriteElement(_xml_element_AutoAdjustPixelIntensity, _autoAdjustPixelIntensity);
      writer.WriteElement(_xml_element_MaxPixelIntensityReferenceScale, _maxPixelIntensityReferenceScale);
      writer.WriteElement(_xml_element_ReferenceScale, _referenceScale);
    }

    #endregion

    #region JSON

    private const string _json_property_colorScheme = @"colorScheme";
    private const string _json_property_field = @"field";
    private const string _json_property_radius = @"radius";
    private const string _json_property_rendererQuality = @"rendererQuality";
    private const string _json_property_heading = @"heading";
    private const string _json_property_minLabel = @"minLabel";
    private const string _json_property_maxLabel = @"maxLabel";
    private const string _json_property_maxPixelIntensity = @"maxPixelIntensity";
    private const string _json_property_pixelIntensityStops = @"pixelIntensityStops";
    private const string _json_property_autoAdjustPixelIntensity = @"autoAdjustPixelIntensity";
    private const string _json_property_maxPixelIntensityReferenceScale = @"maxPixelIntensityReferenceScale";
    private const string _json_property_referenceScale = @"referenceScale";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_colorScheme, _colorScheme, settings);
      // The string properties use the overload with no default value or settings.
      jObject.AddValueProperty(_json_property_field, _field);
      // The literal 10 matches the _radius initializer, just as 7 matches _rendererQuality and
      // true matches _autoAdjustPixelIntensity. For the three double values, default(double) is 0,
      // which is also their starting value. Keep each pair equal when changing one.
      jObject.AddValueProperty(_json_property_radius, _radius, 10, settings);
      jObject.AddValueProperty(_json_property_rendererQuality, _rendererQuality, 7, settings);
      jObject.AddValueProperty(_json_property_heading, _heading);
      jObject.AddValueProperty(_json_property_minLabel, _minLabel);
      jObject.AddValueProperty(_json_property_maxLabel, _maxLabel);
      jObject.AddValueProperty(_json_property_maxPixelIntensity, _maxPixelIntensity, default(double), settings);
      jObject.AddSimpleArrayProperty(_json_property_pixelIntensityStops, _pixelIntensityStops);
      jObject.AddValueProperty(_json_property_autoAdjustPixelIntensity, _autoAdjustPixelIntensity, true, settings);
      jObject.AddValueProperty(_json_property_maxPixelIntensityReferenceScale, _maxPixelIntensityReferenceScale, default(double), settings);
      jObject.AddValueProperty(_json_property_referenceScale, _referenceScale, default(double), settings);
    }

    /// <summary>
    /// Each member is set through a TrySet helper keyed by the JSON property constants. Only the
    /// color scheme helper takes settings, because it reads a nested CIM object.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember(_json_property_colorScheme, ref _colorScheme, settings);
      jObject.TrySetSimpleMember(_json_property_field, ref _field);
      jObject.TrySetSimpleMember(_json_property_radius, ref _radius);
      jObject.TrySetSimpleMember(_json_property_rendererQuality, ref _rendererQuality);
      jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
      jObject.TrySetSimpleMember(_json_property_minLabel, ref _minLabel);
      jObject.TrySetSimpleMember(_json_property_maxLabel, ref _maxLabel);
      jObject.TrySetSimpleMember(_json_property_maxPixelIntensity, ref _maxPixelIntensity);
      jObject.TrySetSimpleArrayMember(_json_property_pixelIntensityStops, ref _pixelIntensityStops);
      jObject.TrySetSimpleMember(_json_property_autoAdjustPixelIntensity, ref _autoAdjustPixelIntensity);
      jObject.TrySetSimpleMember(_json_property_maxPixelIntensityReferenceScale, ref _maxPixelIntensityReferenceScale);
      jObject.TrySetSimpleMember(_json_property_referenceScale, ref _referenceScale);
    }

    public static CIMHeatMapRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMHeatMapRenderer>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMHeatMapRenderer Clone()
    {
      return ProJsonUtils.Clone<CIMHeatMapRenderer>(this);
    }

    #endregion
    #region Members

    private CIMColorRamp _colorScheme;
    private string _field;
    /// <summary>
    /// A new instance starts with radius 10, quality 7 and auto-adjust on. The doubles start at 0
    /// and the references at null.
    /// </summary>
    private int _radius = 10;
    private int _rendererQuality = 7;
    private string _heading;
    private string _minLabel;
    private string _maxLabel;
    private double _maxPixelIntensity;
    /// <summary>
    /// This can be null, because nothing in this class allocates the array.
    /// </summary>
    private double[] _pixelIntensityStops;
    private bool _autoAdjustPixelIntensity = true;
    private double _maxPixelIntensityReferenceScale;
    private double _referenceScale;

    #endregion

    #region Properties

    public CIMColorRamp ColorScheme
    {
      get { return _colorScheme; }
      set { _colorScheme = value; RaisePropertyChanged(_xml_element_ColorScheme); }
    }

    public string Field
    {
      get { return _field; }
      set { _field = value; RaisePropertyChanged(_xml_element_Field); }
    }

    public int Radius
    {
      get { return _radius; }
      set { _radius = value; RaisePropertyChanged(_xml_element_Radius); }
    }

    public int RendererQuality
    {
      get { return _rendererQuality; }
      set { _rendererQuality = value; RaisePropertyChanged(_xml_element_RendererQuality); }
    }

    public string Heading
    {
      get { return _heading; }
      set { _heading = value; RaisePropertyChanged(_xml_element_Heading); }
    }

    public string MinLabel
    {
      get { return _minLabel; }
      set { _minLabel = value; RaisePropertyChanged(_xml_element_MinLabel); }
    }

    public string MaxLabel
    {
      get { return _maxLabel; }
      set { _maxLabel = value; RaisePropertyChanged(_xml_element_MaxLabel); }
    }

    public double MaxPixelIntensity
    {
      get { return _maxPixelIntensity; }
      set { _maxPixelIntensity = value; RaisePropertyChanged(_xml_element_MaxPixelIntensity); }
    }

    /// <summary>
    /// The getter hands out the stored array itself and the setter keeps the caller's array.
    /// Changing an element in place therefore raises no change notification; assigning a new array
    /// does.
    /// </summary>
    public double[] PixelIntensityStops
    {
      get { return _pixelIntensityStops; }
      set { _pixelIntensityStops = value; RaisePropertyChanged(_xml_element_PixelIntensityStops); }
    }

    public bool AutoAdjustPixelIntensity
    {
      get { return _autoAdjustPixelIntensity; }
      set { _autoAdjustPixelIntensity = value; RaisePropertyChanged(_xml_element_AutoAdjustPixelIntensity); }
    }

    public double MaxPixelIntensityReferenceScale
    {
      get { return _maxPixelIntensityReferenceScale; }
      set { _maxPixelIntensityReferenceScale = value; RaisePropertyChanged(_xml_element_MaxPixelIntensityReferenceScale); }
    }

    public double ReferenceScale
    {
      get { return _referenceScale; }
      set { _referenceScale = value; RaisePropertyChanged(_xml_element_ReferenceScale); }
    }

    #endregion

    #region Internal

    /// <summary>
    /// This is the type marker that Serialize writes ahead of all fields when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("61CFE5A3-4F17-4776-9682-AB72A8F756FF");

    #endregion
  }
}
