using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMRandomHSVColorRamp defines a set of ranges for which to generate a random color.
  /// </summary>
  public class CIMRandomHSVColorRamp : CIMColorRamp
  {
    /// <summary>
    /// Initializes a new instance of the ArcGIS.Core.CIM.CIMRandomHSVColorRamp class.
    /// </summary>
    public CIMRandomHSVColorRamp() { }

    #region Private Members
    /// <summary>
    /// The eight range bounds are stored exactly as set; nothing here checks that a minimum is
    /// below its maximum or clamps values into a range.
    /// </summary>
    private float _minH;
    private float _maxH;
    private float _minS;
    private float _maxS;
    private float _minV;
    private float _maxV;
    private float _minAlpha;
    /// <summary>
    /// MaxAlpha starts at 100 rather than 0, so a new ramp allows full opacity; the JSON writer
    /// uses the same 100 as its default, and the two must change together.
    /// </summary>
    private float _maxAlpha = 100.0f;
    /// <summary>
    /// A seed of 0 is the default and is written to every format like any other value.
    /// </summary>
    private int _seed;
    #endregion

    #region XML Element Constants
    private const string _xml_element_MinH = "MinH";
    private const string _xml_element_MaxH = "MaxH";
    private const string _xml_element_MinS = "MinS";
    private const string _xml_element_MaxS = "MaxS";
    private const string _xml_element_MinV = "MinV";
    private const string _xml_element_MaxV = "MaxV";
    private const string _xml_element_MinAlpha = "MinAlpha";
    private const string _xml_element_MaxAlpha = "MaxAlpha";
    private const string _xml_element_Seed = "Seed";
    #endregion

    #region Properties
    /// <summary>
    /// The minimum hue value to use in the random color ramp
    /// </summary>
    public float MinH { get { return _minH; } set { _minH = value; RaisePropertyChanged(_xml_element_MinH); } }

    /// <summary>
    /// The maximum hue value to use in the random color ramp
    /// </summary>
    public float MaxH { get { return _maxH; } set { _maxH = value; RaisePropertyChanged(_xml_element_MaxH); } }

    /// <summary>
    /// The minimum saturation value to use in the random color ramp
    /// </summary>
    public float MinS { get { return _minS; } set { _minS = value; RaisePropertyChanged(_xml_element_MinS); } }

    /// <summary>
    /// The maximum saturation value to use in the random color ramp
    /// </summary>
    public float MaxS { get { return _maxS; } set { _maxS = value; RaisePropertyChanged(_xml_element_MaxS); } }

    /// <summary>
    /// The minimum value value to use in the random color ramp
    /// </summary>
    public float MinV { get { return _minV; } set { _minV = value; RaisePropertyChanged(_xml_element_MinV); } }

    /// <summary>
    /// The maximum value value to use in the random color ramp
    /// </summary>
    public float MaxV { get { return _maxV; } set { _maxV = value; RaisePropertyChanged(_xml_element_MaxV); } }

    /// <summary>
    /// The minimum alpha value to use in the random color ramp
    /// </summary>
    public float MinAlpha { get { return _minAlpha; } set { _minAlpha = value; RaisePropertyChanged(_xml_element_MinAlpha); } }

    /// <summary>
    /// The maximum alpha value to use in the random color ramp
    /// </summary>
    public float MaxAlpha { get { return _maxAlpha; } set { _maxAlpha = value; RaisePropertyChanged(_xml_element_MaxAlpha); } }

    /// <summary>
    /// The Seed value to use in the random number generator
    /// </summary>
    public int Seed { get { return _seed; } set { _seed = value; RaisePropertyChanged(_xml_element_Seed); } }
    #endregion

    #region XML Serializations
    /// <summary>
    /// Reads a CIMRandomHSVColorRamp object from the specified XmlReader reader.
    /// </summary>
    /// <param name="reader">The XmlReader.</param>
    /// <returns>True if reader.Name is supported, otherwise false.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets first chance at each element, so an inherited element name always wins
      // over a same-named element in this class.
      if (base.ReadXmlElement(reader))
        return true;

      // Element names are matched exactly and case-sensitively; an unknown name returns false and
      // leaves the current field value untouched.
      switch (reader.Name)
      {
        case _xml_element_MinH:
          _minH = reader.ReadBasicElement<float>();
          return true;
        case _xml_element_MaxH:
          _maxH = reader.ReadBasicElement<float>();
          return true;
        case _xml_element_MinS:
          _minS = reader.ReadBasicElement<float>();
          return true;
        case _xml_element_MaxS:
          _maxS = reader.ReadBasicElement<float>();
          return true;
        case _xml_element_MinV:
          _minV = reader.ReadBasicElement<float>();
          return true;
        case _xml_element_MaxV:
          _maxV = reader.ReadBasicElement<float>();
          return true;
        case _xml_element_MinAlpha:
          _minAlpha = reader.ReadBasicElement<float>();
          return true;
        case _xml_element_MaxAlpha:
          _maxAlpha = reader.ReadBasicElement<float>();
          return true;
        case _xml_element_Seed:
          _seed = reader.ReadBasicElement<int>();
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Writes this ArcGIS.Core.CIM.CIMRandomHSVColorRamp object to the specified XmlWriter.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, so in the XML output the inherited elements come before
      // the ramp's own.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_MinH, _minH);
      writer.WriteElement(_xml_element_MaxH, _maxH);
      writer.WriteElement(_xml_element_MinS, _minS);
      writer.WriteElement(_xml_element_MaxS, _maxS);
      writer.WriteElement(_xml_element_MinV, _minV);
      writer.WriteElement(_xml_element_MaxV, _maxV);
      writer.WriteElement(_xml_element_MinAlpha, _minAlpha);
      writer.WriteElement(_xml_element_MaxAlpha, _maxAlpha);
      writer.WriteElement(_xml_element_Seed, _seed);
    }
    #endregion

    #region Json Serializations
    private const string _json_property_minH = "minH";
    private const string _json_property_maxH = "maxH";
    private const string _json_property_minS = "minS";
    private const string _json_property_maxS = "maxS";
    private const string _json_property_minV = "minV";
    private const string _json_property_maxV = "maxV";
    private const string _json_property_minAlpha = "minAlpha";
    private const string _json_property_maxAlpha = "maxAlpha";
    private const string _json_property_seed = "seed";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Each value is passed with its default (0 for all, 100 for MaxAlpha), so whether it is
      // written can depend on it equalling that default and on the settings.
      jObject.AddValueProperty(_json_property_minH, this._minH, 0.0f, settings);
      jObject.AddValueProperty(_json_property_maxH, this._maxH, 0.0f, settings);
      jObject.AddValueProperty(_json_property_minS, this._minS, 0.0f, settings);
      jObject.AddValueProperty(_json_property_maxS, this._maxS, 0.0f, settings);
      jObject.AddValueProperty(_json_property_minV, this._minV, 0.0f, settings);
      jObject.AddValueProperty(_json_property_maxV, this._maxV, 0.0f, settings);
      jObject.AddValueProperty(_json_property_minAlpha, this._minAlpha, 0.0f, settings);
      jObject.AddValueProperty(_json_property_maxAlpha, this._maxAlpha, 100.0f, settings);
      jObject.AddValueProperty(_json_property_seed, this._seed, 0, settings);
    }

    /// <summary>
    /// A property absent from the JSON leaves the field at its current value, so a missing maxAlpha
    /// keeps 100 on a new instance.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<float>(_json_property_minH, ref this._minH);
      jObject.TrySetSimpleMember<float>(_json_property_maxH, ref this._maxH);
      jObject.TrySetSimpleMember<float>(_json_property_minS, ref this._minS);
      jObject.TrySetSimpleMember<float>(_json_property_maxS, ref this._maxS);
      jObject.TrySetSimpleMember<float>(_json_property_minV, ref this._minV);
      jObject.TrySetSimpleMember<float>(_json_property_maxV, ref this._maxV);
      jObject.TrySetSimpleMember<float>(_json_property_minAlpha, ref this._minAlpha);
      jObject.TrySetSimpleMember<float>(_json_property_maxAlpha, ref this._maxAlpha);
      jObject.TrySetSimpleMember<int>(_json_property_seed, ref this._seed);
    }

    /// <summary>
    /// Reads a ArcGIS.Core.CIM.CIMRandomHSVColorRamp object from a Json string.
    /// </summary>
    /// <param name="json">The Pro CIM object serialized as a Json string.</param>
    /// <param name="settings"></param>
    /// <returns>An instance of ArcGIS.Core.CIM.CIMRandomHSVColorRamp.</returns>
    public static CIMRandomHSVColorRamp FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // The settings may be null; it is passed on unchanged.
      return json.FromJson<CIMRandomHSVColorRamp>(settings);
    }

    /// <summary>
    /// Write the Pro CIM object as a Json string.
    /// </summary>
    /// <param name="settings"></param>
    /// <returns>The string representation of the Pro CIM object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    /// <summary>
    /// Return a deep clone of this ArcGIS.Core.CIM.CIMRandomHSVColorRamp object.
    /// </summary>
    /// <returns>A clone of this ArcGIS.Core.CIM.CIMRandomHSVColorRamp object.</returns>
    public CIMRandomHSVColorRamp Clone()
    {
      // The clone goes through the JSON path, so only what Serialize writes and Deserialize reads
      // is carried into the copy.
      return ProJsonUtils.Clone<CIMRandomHSVColorRamp>(this);
    }

    #region Binary serializations
    /// <summary>
    /// This identifier is written ahead of the fields in the binary format and must stay fixed, or
    /// data written earlier will no longer match this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("08EF9883-43E1-44D6-8059-8E49EB20863E");

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Binary fields carry no names, so reading relies only on position: base fields first, then
      // these nine in exactly the order Serialize writes them.
      base.Deserialize(reader);

      // Each float takes 4 bytes and the int seed takes 4, so this class adds 36 bytes after the
      // base data.
      _minH = (float)reader.ReadSingle();
      _maxH = (float)reader.ReadSingle();
      _minS = (float)reader.ReadSingle();
      _maxS = (float)reader.ReadSingle();
      _minV = (float)reader.ReadSingle();
      _maxV = (float)reader.ReadSingle();
      _minAlpha = (float)reader.ReadSingle();
      _maxAlpha = (float)reader.ReadSingle();
      _seed = (int)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // When the class is written as part of something else the caller may omit the identifier;
      // the base is always told not to write its own, so at most one identifier comes first.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // This order must match Deserialize field for field; swapping two lines here moves every
      // later value to the wrong field when read back.
      writer.Write((float)_minH);
      writer.Write((float)_maxH);
      writer.Write((float)_minS);
      writer.Write((float)_maxS);
      writer.Write((float)_minV);
      writer.Write((float)_maxV);
      writer.Write((float)_minAlpha);
      writer.Write((float)_maxAlpha);
      writer.Write((int)_seed);
    }
    #endregion
  }
}
