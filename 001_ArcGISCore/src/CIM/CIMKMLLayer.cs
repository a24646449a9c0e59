/*
 * Describes a layer shown from a KML source. It holds a nested CIMKMLDataConnection, selection and
 * label settings, a selection color and a text symbol. Every format method first delegates to
 * CIMBaseLayer, then handles these six fields in the same order across XML, JSON and binary.
 * Setters notify with the XML element name, and the readers fill fields directly without
 * notifying. Binary reading depends on position alone, so Serialize and Deserialize must list the
 * fields identically.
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
  /// Layer contains a KML feature
  /// </summary>
  public class CIMKMLLayer : CIMBaseLayer
  {
    #region XML element names
    private const string _xml_element_DataConnection = "DataConnection";
    /// <summary>
    /// The element name "Selectable" matches the graphics layer's, but the default here is false
    /// rather than true.
    /// </summary>
    private const string _xml_element_Selectable = "Selectable";
    private const string _xml_element_SelectionColor = "SelectionColor";
    private const string _xml_element_UseSelectionColor = "UseSelectionColor";
    private const string _xml_element_LabelVisibility = "LabelVisibility";
    private const string _xml_element_TextSymbol = "TextSymbol";
    #endregion
    #region JSON property names
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_selectable = "selectable";
    private const string _json_property_selectionColor = "selectionColor";
    private const string _json_property_useSelectionColor = "useSelectionColor";
    private const string _json_property_labelVisibility = "labelVisibility";
    private const string _json_property_textSymbol = "textSymbol";
    #endregion
    #region Private variables

    /// <summary>
    /// The data connection is the nested object that carries the KML URI and parameters, and it is
    /// serialized as a whole CIM object in each format.
    /// </summary>
    private CIMKMLDataConnection _dataConnection;
    private bool _selectable;
    private CIMColor _selectionColor;
    private bool _useSelectionColor;
    /// <summary>
    /// Only LabelVisibility starts true. Selectable and UseSelectionColor keep the default false,
    /// and the object fields start as null.
    /// </summary>
    private bool _labelVisibility = true;
    private CIMTextSymbol _textSymbol;
    #endregion

    #region Properties

    public CIMKMLDataConnection DataConnection
    {
      get
      {
        return _dataConnection;
      }
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    /// <summary>
    ///  Whether the KML is selectable.
    ///  Defaults to false 
    /// </summary>
    public bool Selectable
    {
      get
      {
        return _selectable;
      }
      set
      {
        _selectable = value;
        RaisePropertyChanged(_xml_element_Selectable);
      }
    }

    public CIMColor SelectionColor
    {
      get
      {
        return _selectionColor;
      }
      set
      {
        _selectionColor = value;
        RaisePropertyChanged(_xml_element_SelectionColor);
      }
    }

    /// <summary>
    ///  Defaults to false 
    /// </summary>
    public bool UseSelectionColor
    {
      get
      {
        return _useSelectionColor;
      }
      set
      {
        _useSelectionColor = value;
        RaisePropertyChanged(_xml_element_UseSelectionColor);
      }
    }

    /// <summary>
    ///  Defaults to true 
    /// </summary>
    public bool LabelVisibility
    {
      get
      {
        return _labelVisibility;
      }
      set
      {
        _labelVisibility = value;
        RaisePropertyChanged(_xml_element_LabelVisibility);
      }
    }

    public CIMTextSymbol TextSymbol
    {
      get
      {
        return _textSymbol;
      }
      set
      {
        _textSymbol = value;
        RaisePropertyChanged(_xml_element_TextSymbol);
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
      if (reader.Name == _xml_element_DataConnection)
      {
        // Reading the connection builds a whole CIMKMLDataConnection through that class's own XML
        // reader.
        _dataConnection = reader.ReadCIMElement<CIMKMLDataConnection>();
        return true;
      }

      if (reader.Name == _xml_element_Selectable)
      {
        _selectable = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_SelectionColor)
      {
        _selectionColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_UseSelectionColor)
      {
        _useSelectionColor = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_LabelVisibility)
      {
        _labelVisibility = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_TextSymbol)
      {
        _textSymbol = reader.ReadCIMElement<CIMTextSymbol>();
        return true;
      }

      // A false return leaves an unmatched element for the caller to handle.
      return false;
    }

    /// <summary>
    /// Writes XML element
    /// </summary>
    /// <param name="writer">System.Xml.XmlWriter used to write XML</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
			// The fields are written in declaration order, but XML reading matches on names, so
			// only the binary format depends on order.
			writer.WriteElement(_xml_element_DataConnection, _dataConnection);
			writer.WriteElement(_xml_element_Selectable, _selectable);
			writer.WriteElement(_xml_element_SelectionColor, _selectionColor);
			writer.WriteElement(_xml_element_UseSelectionColor, _useSelectionColor);
			writer.WriteElement(_xml_element_LabelVisibility, _labelVisibility);
			writer.WriteElement(_xml_element_TextSymbol, _textSymbol);
    }

    #region Json serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
			// The values passed with the bools equal the initializers: false, false, true.
			jObject.AddValueProperty(_json_property_selectable, _selectable, false, settings);
			jObject.AddCIMObjectProperty(_json_property_selectionColor, _selectionColor, settings);
			jObject.AddValueProperty(_json_property_useSelectionColor, _useSelectionColor, false, settings);
			jObject.AddValueProperty(_json_property_labelVisibility, _labelVisibility, true, settings);
			jObject.AddCIMObjectProperty(_json_property_textSymbol, _textSymbol, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetSimpleMember(_json_property_selectable, ref _selectable);
      // The selection color is assigned from a return value, so this line overwrites it on every
      // call. The other fields go through reference helpers.
      _selectionColor = jObject.TryGetCIMColorMember(_json_property_selectionColor, settings);
      jObject.TrySetSimpleMember(_json_property_useSelectionColor, ref _useSelectionColor);
      jObject.TrySetSimpleMember(_json_property_labelVisibility, ref _labelVisibility);
      jObject.TrySetCIMObjectMember(_json_property_textSymbol, ref _textSymbol, settings);
    }

    /// <summary>
    /// Reads a CIMKMLLayer from a JSON string
    /// </summary>
    /// <param name="json">JSON string containing a CIMKMLLayer.</param>
    /// <param name="settings">The settings.</param>
    /// <returns></returns>
    public static new CIMKMLLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // `static new` hides the base FromJson for calls made through CIMKMLLayer.
      return JsonUtils.FromJson<CIMKMLLayer>(json, settings);
    }

    /// <summary>
    /// Serializes CIMKMLLayer to Json string
    /// </summary>
    /// <param name="settings"></param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clones a CIMKMLLayer
    /// </summary>
    /// <returns></returns>
    public new CIMKMLLayer Clone()
    {
      // `new` hides the base Clone, so a base-typed reference still calls the base method.
      return ProJsonUtils.Clone<CIMKMLLayer>(this);
    }

    #endregion
    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // Each nested object is read with `as`, which yields null instead of throwing when the
      // object read is of another type.
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMKMLDataConnection; 
      // All three bools are read with the same second argument, true, and they sit between the two
      // colour-and-object reads exactly as Serialize writes them.
      _selectable = BinaryUtil.ReadVariantBool(reader,true);
      _selectionColor = BinaryUtil.ReadCIMObject(reader) as CIMColor; 
      _useSelectionColor = BinaryUtil.ReadVariantBool(reader,true);
      _labelVisibility = BinaryUtil.ReadVariantBool(reader,true);
      _textSymbol = BinaryUtil.ReadCIMObject(reader) as CIMTextSymbol; 

    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only when writeCLSID is true, and the base is then given false.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

			// Order: connection, selectable, selection color, use-selection-color, label
			// visibility, text symbol. It must match Deserialize above.
			BinaryUtil.WriteCIMObject(this._dataConnection, writer);
			BinaryUtil.WriteVariantBool(this._selectable, writer);
			BinaryUtil.WriteCIMObject(this._selectionColor, writer);
			BinaryUtil.WriteVariantBool(this._useSelectionColor, writer);
			BinaryUtil.WriteVariantBool(this._labelVisibility, writer);
			BinaryUtil.WriteCIMObject(this._textSymbol, writer);
    }

    /// <summary>
    /// A fixed, get-only static identifier for this class in binary streams.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(3475934981U, 60347, 19034, 144, 210, 20, 30, 103, 248, 241, 234);

    #endregion
  }
}
