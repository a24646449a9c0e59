using System;
using System.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Runtime.InteropServices;
using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Animation that moves a symbol by an X and Y offset. Both offsets default to zero.
  /// </summary>
  public class CIMSymbolAnimationOffset : CIMSymbolAnimation
  {
    #region Private members

    private const string _xml_element_OffsetX = @"OffsetX";
    private const string _xml_element_OffsetY = @"OffsetY";

    private const string _json_property_offsetX = "offsetX";
    private const string _json_property_offsetY = "offsetY";

    /// <summary>
    /// The zero defaults match the 0 passed with each offset in JSON serialization, so change them
    /// together.
    /// </summary>
    private double _offsetX;

    private double _offsetY;

    #endregion

    #region Public properties

    /// <summary>
    /// X - Movement
    ///</summary>
    public double OffsetX
    {
      get
      {
        return _offsetX;
      }
      set
      {
        _offsetX = value;
        RaisePropertyChanged(_xml_element_OffsetX);
      }
    }

    /// <summary>
    /// Y - Movement
    ///</summary>
    public double OffsetY
    {
      get
      {
        return _offsetY;
      }
      set
      {
        _offsetY = value;
        RaisePropertyChanged(_xml_element_OffsetY);
      }
    }
    #endregion

    #region Xml Serialization

    /// <summary>
    /// Reads the CIMSymbolAnimationOffset xml using a XMLReader.
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Fields are assigned directly, so loading raises no change notifications.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_OffsetX)
      {
        _offsetX = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_OffsetY)
      {
        _offsetY = reader.ReadBasicElement<double>();
        return true;
      }
      return false;
    }
            
    /// <summary>
    /// Writes the contents of the CIMSymbolAnimationOffset xml using an XMLWriter
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_OffsetX, _offsetX, false);
      writer.WriteElement(_xml_element_OffsetY, _offsetY, false);
    }

    #endregion

    #region Json Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_offsetX, _offsetX, (System.Double)0, settings);
      jObject.AddValueProperty(_json_property_offsetY, _offsetY, (System.Double)0, settings);
    }

    internal override void Deserialize( JObject jObject,  JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_offsetX, ref  _offsetX);
      jObject.TrySetSimpleMember(_json_property_offsetY, ref  _offsetY);
    }

    /// <summary>
    /// Create an CIMSymbolAnimationOffset instance from a Json string.
    /// </summary>
    /// <param name="json">A json string obtained by calling the ToJson() instance method on an existing instance of CIMSymbolAnimationOffset.</param>
    /// <param name="settings">Optional settings used internally by CIM to resolve CIM object references. This argument should be omitted or set to null.</param>
    /// <returns>A new CIMSymbolAnimationOffset instance.</returns>
    public static CIMSymbolAnimationOffset FromJson(string json, JsonDeserializationSettings settings = null)
    {
        return JsonUtils.FromJson<CIMSymbolAnimationOffset>(json, settings);
    }

    /// <summary>
    /// Serialize this instance to a Json string.
    /// </summary>
    /// <param name="settings">Optional serialization settings. This argument should be omitted or set to null.</param>
    /// <returns>A Json string representation of this CIMSymbolAnimationOffset instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
        return JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Clone

    /// <summary>
    /// Creates a new instance of CIMSymbolAnimationOffset that is a deep clone of an existing instance of CIMSymbolAnimationOffset.
    /// </summary>
    /// <returns>A new CIMSymbolAnimationOffset instance that is a copy of this instance.</returns>
    public CIMSymbolAnimationOffset Clone()
    {
      return ProJsonUtils.Clone<CIMSymbolAnimationOffset>(this);
    }

    #endregion

    #region Binary Serialization
    /// <summary>
    /// Identifies this type in the binary stream. It is written before the base data only when
    /// writeCLSID is true. Deserialize reads no id, so the caller must consume it first.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(3311135078, 64963, 18798, 189, 163, 229, 90, 149, 252, 82, 131);

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Two raw doubles, X then Y, take 16 bytes after the base data. Swapping the order silently
      // swaps the axes in stored data.
      _offsetX = reader.ReadDouble();
      _offsetY = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base is told not to write a class id, so the id written above is the only one this
      // method adds.
      base.Serialize(writer, false);
      writer.Write(_offsetX);
      writer.Write(_offsetY);
    }
    #endregion
  }
}
