using Newtonsoft.Json.Linq;
using System;
using ArcGIS.Shared;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Defines the properties for automatic grid zone label placement.
  /// </summary>
  public class CIMGridZoneLabelPosition : CIMObject
  {
    #region Member Variables

    /// <summary>
    /// These initial values (true, 0.2, 0.2) are repeated as the defaults in the JSON Serialize.
    /// Change both together.
    /// </summary>
    private bool _visible = true;
    private double _offsetX = 0.2;
    private double _offsetY = 0.2;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets a value that specifies whether grid zone labels can be displayed outside the grid extent on the map. 
    /// </summary>
    /// <value>
    ///   <c>true</c> if visible; otherwise, <c>false</c>.
    /// </value>
    public bool Visible
    {
      get { return _visible; }
      set
      {
        // The notification carries the XML element constant, which equals the property name. Keep
        // the two in step when renaming.
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

    /// <summary>
    /// Gets or sets how far left or right the side boundary labels are positioned on the map.      
    /// </summary>
    /// <value>
    /// The offset x.
    /// </value>
    public double OffsetX
    {
      get { return _offsetX; }
      set
      {
        _offsetX = value;
        RaisePropertyChanged(_xml_element_OffsetX);
      }
    }

    /// <summary>
    /// Gets or sets how far above or below the corner and top and bottom boundary labels are positioned on the map.      
    /// </summary>
    /// <value>
    /// The offset y.
    /// </value>
    public double OffsetY
    {
      get { return _offsetY; }
      set
      {
        _offsetY = value;
        RaisePropertyChanged(_xml_element_OffsetY);
      }
    }

    #endregion

    #region Fromxml/Toxml serialization methods

    /// <summary>
    /// Method to read the Xml Element and convert the Cim Parameters. 
    /// </summary>
    /// <param name="reader">  You are responsible for ensuring that the reader is advanced to the correct XML element. </param>
    /// <exclude />
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Elements absent from the XML leave the initial values true, 0.2 and 0.2 in place.
      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }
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
    /// Method to convert to cim xml format.
    /// </summary>
    /// <param name="writer">XmlWriter object to write to</param>      
    /// <exclude />
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Visible, _visible);
      writer.WriteElement(_xml_element_OffsetX, _offsetX);
      writer.WriteElement(_xml_element_OffsetY, _offsetY);

    }
    #endregion //Fromxml/Toxml serialization methods

    #region Fromjson/Tojson serialization methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The third argument must stay equal to the matching field initializer above.
      jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
      jObject.AddValueProperty(_json_property_offsetX, _offsetX, 0.2, settings);
      jObject.AddValueProperty(_json_property_offsetY, _offsetY, 0.2, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
      jObject.TrySetSimpleMember(_json_property_offsetX, ref _offsetX);
      jObject.TrySetSimpleMember(_json_property_offsetY, ref _offsetY);
    }

    /// <summary>
    /// Converts a JSON representation of the instance.
    /// </summary>
    /// <param name="json">The json representation of the object.</param>
    /// <param name="settings">Custom deserialization settings for models with union properties</param>
    /// <returns>
    /// The result of the conversion.
    /// </returns>      
    public static CIMGridZoneLabelPosition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGridZoneLabelPosition>(json, settings);
    }

    /// <summary>
    /// Converts an instance to its JSON representation.
    /// </summary>
    /// <returns>Example text JSON: 
    /// {
    ///   "type":"CIMGridZoneLabelPosition",
    ///   "visible":"visible_status",
    ///   "offsetX":"offset_x",
    ///   "offsetY":"offset_y"
    /// }
    /// </returns>
    /// <param name="settings">Custom serialization settings</param>      
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// A deep copy of this object.
    /// </summary>      
    public CIMGridZoneLabelPosition Clone()
    {
      return ProJsonUtils.Clone<CIMGridZoneLabelPosition>(this);
    }

    #endregion //Fromjson/Tojson serialization methods

    #region BinaryIO

    /// <summary>
    /// Reads the CIMObject from its binary or native definition
    /// </summary>
    /// <param name="reader">  You are responsible for ensuring that the reader is positioned before the typeId </param>
    /// <exclude />
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Call base implementation to deserialize base members 
      base.Deserialize(reader);

      // This must stay paired with WriteVariantBool in Serialize, because the binary form carries
      // no field names to recover from a mismatch.
      _visible = BinaryUtil.ReadVariantBool(reader, true);
      // Two 8-byte doubles follow the bool, X before Y, mirroring Serialize.
      _offsetX = reader.ReadDouble();
      _offsetY = reader.ReadDouble();
    }

    /// <summary>
    /// Writes the CIM object in its native or binary definition.
    /// </summary>
    /// <param name="writer"> </param>
    /// <param name="writeCLSID">if true, writes CLSID of this object to writer first</param> 
    /// <exclude />
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The type id is written only when requested. Base gets false, so the id appears at most
      // once.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Call base implementation to serialize its CIM members 
      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(_visible, writer);
      writer.Write(_offsetX);
      writer.Write(_offsetY);
    }
  

    #endregion

    #region Constants

    /// <summary>
    /// This id is written ahead of the members. Changing it makes streams already written carry a
    /// different id from the one this class writes.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0xF87C6ABCu, 0x32DE, 0x41F1, 0xB7, 0x31, 0x3B, 0x25, 0xAA, 0x40, 0xEE, 0x69);
    /// <summary>
    /// These strings are the stored keys and are matched exactly. Renaming one stops existing
    /// documents from filling that member.
    /// </summary>
    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_OffsetX = "OffsetX";
    private const string _xml_element_OffsetY = "OffsetY";

    private const string _json_property_visible = "visible";
    private const string _json_property_offsetX = "offsetX";
    private const string _json_property_offsetY = "offsetY";
    #endregion
  }
}
