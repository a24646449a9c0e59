/*
 * Holds nine integer priorities, one per position in a three-by-three grid around a centre, and
 * moves them through XML, JSON and a binary stream. Each format hands the base class its turn
 * first and then handles the nine values. Reading XML matches elements by name, so their order
 * does not matter. The binary reader and writer instead depend on one fixed field order. Every
 * setter stores its value and raises a change notification named after the XML element.
 */
using System;
using System.Xml;

using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMMaplexInternalZonePriorities : CIMObject
  {
    /// <summary>
    /// Class identifier written ahead of the binary fields when the caller asks for it.
    /// </summary>
    internal static readonly Guid CLSID = new Guid(0xC8CC5B4F, 0x56B4, 0x41FC, 0x97, 0xEA, 0x83, 0x82, 0x6A, 0xE8, 0xE1, 0x00);

    /// <summary>
    /// These element names are also the names passed to RaisePropertyChanged, so renaming one
    /// changes both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_AboveLeft = "AboveLeft";
    private const string _xml_element_AboveCenter = "AboveCenter";
    private const string _xml_element_AboveRight = "AboveRight";
    private const string _xml_element_CenterRight = "CenterRight";
    private const string _xml_element_BelowRight = "BelowRight";
    private const string _xml_element_BelowCenter = "BelowCenter";
    private const string _xml_element_BelowLeft = "BelowLeft";
    private const string _xml_element_CenterLeft = "CenterLeft";
    private const string _xml_element_Center = "Center";
    /// <summary>
    /// JSON uses camel-case names that differ from the XML names only in their first letter.
    /// </summary>
    private const string _json_property_aboveLeft = "aboveLeft";
    private const string _json_property_aboveCenter = "aboveCenter";
    private const string _json_property_aboveRight = "aboveRight";
    private const string _json_property_centerRight = "centerRight";
    private const string _json_property_belowRight = "belowRight";
    private const string _json_property_belowCenter = "belowCenter";
    private const string _json_property_belowLeft = "belowLeft";
    private const string _json_property_centerLeft = "centerLeft";
    private const string _json_property_center = "center";

    /// <summary>
    /// All priorities start at 0 except the centre.
    /// </summary>
    private int _aboveLeft;
    private int _aboveCenter;
    private int _aboveRight;
    private int _centerRight;
    private int _belowRight;
    private int _belowCenter;
    private int _belowLeft;
    private int _centerLeft;
    /// <summary>
    /// The centre starts at 1, and the JSON writer passes 1 as this property's default to match.
    /// </summary>
    private int _center = 1;

    public CIMMaplexInternalZonePriorities() { }

    public int AboveLeft
    {
      get { return _aboveLeft; }
      set
      {
        _aboveLeft = value;
        // No equality check is made, so assigning the current value still raises a notification.
        RaisePropertyChanged(_xml_element_AboveLeft);
      }
    }

    public int AboveCenter
    {
      get { return _aboveCenter; }
      set
      {
        _aboveCenter = value;
        RaisePropertyChanged(_xml_element_AboveCenter);
      }
    }

    public int AboveRight
    {
      get { return _aboveRight; }
      set
      {
        _aboveRight = value;
        RaisePropertyChanged(_xml_element_AboveRight);
      }
    }

    public int CenterRight
    {
      get { return _centerRight; }
      set
      {
        _centerRight = value;
        RaisePropertyChanged(_xml_element_CenterRight);
      }
    }

    public int BelowRight
    {
      get { return _belowRight; }
      set
      {
        _belowRight = value;
        RaisePropertyChanged(_xml_element_BelowRight);
      }
    }

    public int BelowCenter
    {
      get { return _belowCenter; }
      set
      {
        _belowCenter = value;
        RaisePropertyChanged(_xml_element_BelowCenter);
      }
    }

    public int BelowLeft
    {
      get { return _belowLeft; }
      set
      {
        _belowLeft = value;
        RaisePropertyChanged(_xml_element_BelowLeft);
      }
    }

    public int CenterLeft
    {
      get { return _centerLeft; }
      set
      {
        _centerLeft = value;
        RaisePropertyChanged(_xml_element_CenterLeft);
      }
    }

    public int Center
    {
      get { return _center; }
      set
      {
        _center = value;
        RaisePropertyChanged(_xml_element_Center);
      }
    }

    #region XML Support

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at the current element, and its true result ends the
      // lookup here.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_AboveLeft)
      {
        this._aboveLeft = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_AboveCenter)
      {
        this._aboveCenter = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_AboveRight)
      {
        this._aboveRight = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_CenterRight)
      {
        this._centerRight = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_BelowRight)
      {
        this._belowRight = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_BelowCenter)
      {
        this._belowCenter = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_BelowLeft)
      {
        this._belowLeft = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_CenterLeft)
      {
        this._centerLeft = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Center)
      {
        this._center = reader.ReadBasicElement<int>();
        return true;
      }
      // False tells the caller that this class did not consume the element, leaving it to handle
      // unknown content.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // All nine elements are written after the base elements, including values still at their
      // defaults, so a round trip through XML reproduces every field.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_AboveLeft, _aboveLeft);
      writer.WriteElement(_xml_element_AboveCenter, _aboveCenter);
      writer.WriteElement(_xml_element_AboveRight, _aboveRight);
      writer.WriteElement(_xml_element_CenterRight, _centerRight);
      writer.WriteElement(_xml_element_BelowRight, _belowRight);
      writer.WriteElement(_xml_element_BelowCenter, _belowCenter);
      writer.WriteElement(_xml_element_BelowLeft, _belowLeft);
      writer.WriteElement(_xml_element_CenterLeft, _centerLeft);
      writer.WriteElement(_xml_element_Center, _center);
    }

    #endregion XML Support

    #region Json Support

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Each default passed here equals the field's initial value: 0 for the eight outer
      // positions.
      jObject.AddValueProperty(_json_property_aboveLeft, this._aboveLeft, defaultValue: 0, settings);
      jObject.AddValueProperty(_json_property_aboveCenter, this._aboveCenter, defaultValue: 0, settings);
      jObject.AddValueProperty(_json_property_aboveRight, this._aboveRight, defaultValue: 0, settings);
      jObject.AddValueProperty(_json_property_centerRight, this._centerRight, defaultValue: 0, settings);
      jObject.AddValueProperty(_json_property_belowRight, this._belowRight, defaultValue: 0, settings);
      jObject.AddValueProperty(_json_property_belowCenter, this._belowCenter, defaultValue: 0, settings);
      jObject.AddValueProperty(_json_property_belowLeft, this._belowLeft, defaultValue: 0, settings);
      jObject.AddValueProperty(_json_property_centerLeft, this._centerLeft, defaultValue: 0, settings);
      // The centre is the one exception, with default 1, which matches its initial value.
      jObject.AddValueProperty(_json_property_center, this._center, defaultValue: 1, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each lookup stands alone, so a JSON object that lacks some properties still fills the ones
      // it has.
      jObject.TrySetSimpleMember(_json_property_aboveLeft, ref this._aboveLeft);
      jObject.TrySetSimpleMember(_json_property_aboveCenter, ref this._aboveCenter);
      jObject.TrySetSimpleMember(_json_property_aboveRight, ref this._aboveRight);
      jObject.TrySetSimpleMember(_json_property_centerRight, ref this._centerRight);
      jObject.TrySetSimpleMember(_json_property_belowRight, ref this._belowRight);
      jObject.TrySetSimpleMember(_json_property_belowCenter, ref this._belowCenter);
      jObject.TrySetSimpleMember(_json_property_belowLeft, ref this._belowLeft);
      jObject.TrySetSimpleMember(_json_property_centerLeft, ref this._centerLeft);
      jObject.TrySetSimpleMember(_json_property_center, ref this._center);
    }

    public static CIMMaplexInternalZonePriorities FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMMaplexInternalZonePriorities>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion Json Support

    public CIMMaplexInternalZonePriorities Clone()
    {
      // The copy is made through ProJsonUtils rather than field by field.
      return ProJsonUtils.Clone(this);
    }

    #region Binary support

    internal override void Deserialize(BinaryReader reader)
    {
      // The base fields come first, and the nine reads below must keep the same order and count as
      // the writes in Serialize, or every later value shifts.
      base.Deserialize(reader);

      this._aboveLeft = reader.ReadInt32();
      this._aboveCenter = reader.ReadInt32();
      this._aboveRight = reader.ReadInt32();
      this._centerRight = reader.ReadInt32();
      this._belowRight = reader.ReadInt32();
      this._belowCenter = reader.ReadInt32();
      this._belowLeft = reader.ReadInt32();
      this._centerLeft = reader.ReadInt32();
      this._center = reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written only when requested, so a caller that has already written it can
      // pass false.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      // False stops the base class from writing an identifier of its own, so at most one
      // identifier comes before the fields.
      base.Serialize(writer, false);

      // BinaryWriter writes each int as four little-endian bytes, so the nine values take 9 × 4 =
      // 36 bytes after the base data, starting with above-left and ending with centre.
      writer.Write(_aboveLeft);
      writer.Write(_aboveCenter);
      writer.Write(_aboveRight);
      writer.Write(_centerRight);
      writer.Write(_belowRight);
      writer.Write(_belowCenter);
      writer.Write(_belowLeft);
      writer.Write(_centerLeft);
      writer.Write(_center);
    }

    #endregion Binary Support
  }
}
