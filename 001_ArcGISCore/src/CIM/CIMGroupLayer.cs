/*
 * Describes a layer that groups other layers and standalone tables, and moves its four fields
 * through XML, JSON and binary formats on top of CIMBaseLayer. Both lists are plain string arrays,
 * and the symbol-layer drawing is a nested CIM object. XML and JSON write the fields as tables,
 * mode, layers, drawing. The binary pair uses its own order instead: layers, drawing, mode,
 * tables. Serialize and Deserialize must keep that order in step because binary fields are read
 * only by position.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A layer grouping other layers.
  /// </summary>
  public class CIMGroupLayer : CIMBaseLayer
  {
    #region XML element names
    /// <summary>
    /// These element names are also the names sent with property-changed notifications.
    /// </summary>
    private const string _xml_element_StandaloneTables = "StandaloneTables";
    private const string _xml_element_SublayerVisibilityMode = "SublayerVisibilityMode";
    private const string _xml_element_Layers = "Layers";
    private const string _xml_element_SymbolLayerDrawing = "SymbolLayerDrawing";
    #endregion
    #region JSON property names
    private const string _json_property_standaloneTables = "standaloneTables";
    private const string _json_property_sublayerVisibilityMode = "sublayerVisibilityMode";
    private const string _json_property_layers = "layers";
    private const string _json_property_symbolLayerDrawing = "symbolLayerDrawing";
    #endregion
    #region Private variables

    private string[] _standaloneTables;
    /// <summary>
    /// There is no initializer, so the mode starts at the enum's zero value, which matches the
    /// "Defaults to 0" note.
    /// </summary>
    private SublayerVisibilityMode _sublayerVisibilityMode;
    private string[] _layers;
    private CIMSymbolLayerDrawing _symbolLayerDrawing;
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the standalone tables.
    /// </summary>
    /// <value>
    /// The standalone tables.
    /// </value>
    public string[] StandaloneTables
    {
      get
      {
        // The getter returns the stored array itself, so changing its elements in place alters the
        // layer without raising a notification. Only assigning a new array notifies.
        return _standaloneTables;
      }
      set
      {
        _standaloneTables = value;
        RaisePropertyChanged(_xml_element_StandaloneTables);
      }
    }

    /// <summary>
    ///  Gets or sets the sublayer visibility mode. Defaults to 0 
    /// </summary>
    public SublayerVisibilityMode SublayerVisibilityMode
    {
      get
      {
        return _sublayerVisibilityMode;
      }
      set
      {
        _sublayerVisibilityMode = value;
        RaisePropertyChanged(_xml_element_SublayerVisibilityMode);
      }
    }

    /// <summary>
    ///  Gets or sets the member layers.
    /// </summary>
    public string[] Layers
    {
      get
      {
        return _layers;
      }
      set
      {
        _layers = value;
        RaisePropertyChanged(_xml_element_Layers);
      }
    }

    public CIMSymbolLayerDrawing SymbolLayerDrawing
    {
      get
      {
        return _symbolLayerDrawing;
      }
      set
      {
        _symbolLayerDrawing = value;
        RaisePropertyChanged(_xml_element_SymbolLayerDrawing);
      }
    }
    #endregion

    /// <summary>
    /// Reads XML element
    /// </summary>
    /// <param name="reader">System.Xml.XmlReader used to read XML</param>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_StandaloneTables)
      {
        // Both string lists are read as simple arrays of basic values, not as nested CIM objects.
        _standaloneTables = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_SublayerVisibilityMode)
      {
        // The mode is read as a basic enum value.
        _sublayerVisibilityMode = reader.ReadBasicElement<SublayerVisibilityMode>();
        return true;
      }

      if (reader.Name == _xml_element_Layers)
      {
        _layers = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_SymbolLayerDrawing)
      {
        _symbolLayerDrawing = reader.ReadCIMElement<CIMSymbolLayerDrawing>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes XML element
    /// </summary>
    /// <param name="writer">System.Xml.XmlWriter used to write XML</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
			// The arrays go through WriteArrayElement. Reading dispatches by name, so the element
			// order here is not needed to read them back.
			writer.WriteArrayElement<string>(_xml_element_StandaloneTables, _standaloneTables);
			writer.WriteElement(_xml_element_SublayerVisibilityMode, _sublayerVisibilityMode);
			writer.WriteArrayElement<string>(_xml_element_Layers, _layers);
			writer.WriteElement(_xml_element_SymbolLayerDrawing, _symbolLayerDrawing);
    }

    #region Json serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The string arrays are written with AddSimpleArrayProperty and read back with
      // TrySetSimpleArrayMember, so each list keeps the same shape in both directions.
      jObject.AddSimpleArrayProperty(_json_property_standaloneTables, _standaloneTables);
			// The visibility mode is written as its enum member name, and TrySetEnumMember parses
			// it back.
			jObject[_json_property_sublayerVisibilityMode] = _sublayerVisibilityMode.ToString();
      jObject.AddSimpleArrayProperty(_json_property_layers, _layers);
			jObject.AddCIMObjectProperty(_json_property_symbolLayerDrawing, _symbolLayerDrawing, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleArrayMember(_json_property_standaloneTables, ref _standaloneTables);
      jObject.TrySetEnumMember(_json_property_sublayerVisibilityMode, ref _sublayerVisibilityMode);
      jObject.TrySetSimpleArrayMember(_json_property_layers, ref _layers);
			// The drawing is passed by reference with settings so the helper can build the nested
			// object in place.
			jObject.TrySetCIMObjectMember(_json_property_symbolLayerDrawing, ref _symbolLayerDrawing, settings);
    }

    /// <summary>
    /// Reads a CIMGroupLayer from a JSON string
    /// </summary>
    /// <param name="json">JSON string containing a CIMGroupLayer.</param>
    /// <param name="settings">The settings.</param>
    /// <returns></returns>
    public static new CIMGroupLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // `static new` hides the base FromJson for calls made through CIMGroupLayer.
      return JsonUtils.FromJson<CIMGroupLayer>(json, settings);
    }

    /// <summary>
    /// Serializes CIMGroupLayer to Json string
    /// </summary>
    /// <param name="settings"></param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clones a CIMGroupLayer
    /// </summary>
    /// <returns></returns>
    public new CIMGroupLayer Clone()
    {
      // `new` hides the base Clone, so a base-typed reference still calls the base method.
      return ProJsonUtils.Clone<CIMGroupLayer>(this);
    }

    #endregion
    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The binary order is layers, drawing, mode, tables, which differs from the XML and JSON
      // order. It must match Serialize below one-for-one.
      _layers = BinaryUtil.ReadStringArray(reader);
      _symbolLayerDrawing = BinaryUtil.ReadCIMObject(reader) as CIMSymbolLayerDrawing; 
      // The Int32 is cast without a range check, so any number becomes a SublayerVisibilityMode
      // value.
      _sublayerVisibilityMode = (SublayerVisibilityMode)reader.ReadInt32();
      _standaloneTables = BinaryUtil.ReadStringArray(reader);

    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only when requested, and the base is then given false, so this method
      // writes at most one identifier.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

			BinaryUtil.WriteSimpleArray(this._layers, writer);
			BinaryUtil.WriteCIMObject(this._symbolLayerDrawing, writer);
			// The enum is stored as its underlying Int32, which matches the cast in Deserialize.
			writer.Write(Convert.ToInt32(this._sublayerVisibilityMode));
			BinaryUtil.WriteSimpleArray(this._standaloneTables, writer);
    }

    /// <summary>
    /// A fixed, get-only static identifier for this class in binary streams.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1622767921U, 8466, 17411, 148, 101, 192, 102, 123, 131, 136, 101);

    #endregion
  }
}
