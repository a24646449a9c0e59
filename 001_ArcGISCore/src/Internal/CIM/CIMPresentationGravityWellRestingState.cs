/*
 * Extends the map resting state with a TravelTime number that starts at 6, and carries it through
 * XML, JSON and binary after the base class's data. Each read or write method calls the base first
 * and then handles TravelTime. As a result, the binary stream places the double after all base
 * fields.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

#nullable enable

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPresentationGravityWellRestingState : CIMPresentationMapRestingState
  {
    #region CIM PresentationGravityWellRestingState
    #region XmlTags

    private const string _xml_element_TravelTime = @"TravelTime";

    #endregion

    #region JSON property keys

    private const string _json_property_travelTime = "travelTime";

    #endregion

    #region Backing Fields
    /// <summary>
    /// This initial 6 is the same value passed as 6D to AddValueProperty in the JSON Serialize
    /// method.
    /// </summary>
    private double _travelTime = 6;
    #endregion

    #region Public properties
    public double TravelTime
    {
      get => _travelTime;
      set
      {
        _travelTime = value;
        RaisePropertyChanged(_xml_element_TravelTime);
      }
    }
    #endregion

    #region Serialization and Deserialization

    /// <summary>
    /// Only the TravelTime element is claimed here; any other name the base declines returns false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_TravelTime)
      {
        _travelTime = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<double>(_xml_element_TravelTime, _travelTime);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The third argument repeats the field's initial value of 6.
      jObject.AddValueProperty(_json_property_travelTime, _travelTime, 6D);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_travelTime, ref _travelTime);
    }

    /// <summary>
    /// static new hides the base FromJson, so callers get this derived type back instead of the
    /// base type.
    /// </summary>
    public static new CIMPresentationGravityWellRestingState? FromJson(string json, JsonDeserializationSettings? settings = null)
      => JsonUtils.FromJson<CIMPresentationGravityWellRestingState>(json, settings);

    public override string ToJson(JsonSerializationSettings? settings = null)
      => JsonUtils.ToJson(this, settings);

    public new CIMPresentationGravityWellRestingState? Clone()
      => JsonUtils.Clone(this);

    #endregion
    #endregion

    #region Binary Serialization
    /// <summary>
    /// new hides the base CLSID, so Serialize here writes this type's identifier and not the
    /// base's.
    /// </summary>
    internal static new Guid CLSID { get; } = new Guid(0xCE243818, 0x419C, 0x4C0A, 0xB3, 0x22, 0x44, 0x48, 0xDC, 0x60, 0x26, 0x39);

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The double is read last, matching its position at the end of Serialize's output. Whatever
      // value is stored is taken as is.
      _travelTime = reader.ReadDouble();
    }
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Passing false keeps the base from being asked to write its own identifier after this one.
      base.Serialize(writer, false);
      writer.Write(_travelTime);
    }
    #endregion
  }
}
