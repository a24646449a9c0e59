/*
 * Describes a layer of graphic elements and converts it to and from XML, JSON and a positional
 * binary stream, and also clones it and parses it from JSON. Each format method first delegates to
 * CIMBaseLayer and then handles this class's seven fields. Property setters store the value and
 * raise a change notification named after the XML element. The readers assign the backing fields
 * directly, so loading raises no notifications. Binary reading has no names to match on, so it
 * relies on Serialize and Deserialize keeping the same field order.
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
  /// A layer holding graphic elements.
  /// </summary>
  public class CIMGraphicsLayer : CIMBaseLayer
  {
    #region XML element names
    /// <summary>
    /// Each XML element name is also the name passed to RaisePropertyChanged and equals its
    /// property's name, so renaming a constant changes both the XML tag and the notification that
    /// listeners see.
    /// </summary>
    private const string _xml_element_ElementStorageURI = "ElementStorageURI";
    private const string _xml_element_ReferenceScale = "ReferenceScale";
    private const string _xml_element_BarrierWeight = "BarrierWeight";
    private const string _xml_element_Snappable = "Snappable";
    private const string _xml_element_Selectable = "Selectable";
    private const string _xml_element_ShowInvisibleGraphics = "ShowInvisibleGraphics";
    private const string _xml_element_InvisibleGraphicsColor = "InvisibleGraphicsColor";
    #endregion
    #region JSON property names
    /// <summary>
    /// JSON keys are separate constants in camel case, so changing one format's name leaves the
    /// other format untouched.
    /// </summary>
    private const string _json_property_elementStorageURI = "elementStorageURI";
    private const string _json_property_referenceScale = "referenceScale";
    private const string _json_property_barrierWeight = "barrierWeight";
    private const string _json_property_snappable = "snappable";
    private const string _json_property_selectable = "selectable";
    private const string _json_property_showInvisibleGraphics = "showInvisibleGraphics";
    private const string _json_property_invisibleGraphicsColor = "invisibleGraphicsColor";
    #endregion
    #region Private variables

    private string _elementStorageURI;
    private double _referenceScale;
    /// <summary>
    /// Field initializers set BarrierWeight to High and Snappable and Selectable to true.
    /// ReferenceScale and ShowInvisibleGraphics keep the language defaults of 0 and false, and the
    /// URI and color start as null.
    /// </summary>
    private BarrierWeight _barrierWeight = BarrierWeight.High;
    private bool _snappable = true;
    private bool _selectable = true;
    private bool _showInvisibleGraphics;
    private CIMColor _invisibleGraphicsColor;
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the element storage URI.
    /// </summary>
    public string ElementStorageURI
    {
      get
      {
        return _elementStorageURI;
      }
      set
      {
        // The setter stores the value and raises the notification unconditionally, even when the
        // new value equals the old one.
        _elementStorageURI = value;
        RaisePropertyChanged(_xml_element_ElementStorageURI);
      }
    }

    /// <summary>
    ///  Defaults to 0 
    /// </summary>
    public double ReferenceScale
    {
      get
      {
        return _referenceScale;
      }
      set
      {
        _referenceScale = value;
        RaisePropertyChanged(_xml_element_ReferenceScale);
      }
    }

    /// <summary>
    ///  Defaults to High 
    /// </summary>
    public BarrierWeight BarrierWeight
    {
      get
      {
        return _barrierWeight;
      }
      set
      {
        _barrierWeight = value;
        RaisePropertyChanged(_xml_element_BarrierWeight);
      }
    }

    /// <summary>
    ///  booleanVariant.
    ///  Defaults to true 
    /// </summary>
    public bool Snappable
    {
      get
      {
        return _snappable;
      }
      set
      {
        _snappable = value;
        RaisePropertyChanged(_xml_element_Snappable);
      }
    }

    /// <summary>
    ///  booleanVariant.
    ///  Defaults to true 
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

    /// <summary>
    ///  booleanVariant.
    ///  Defaults to false 
    /// </summary>
    public bool ShowInvisibleGraphics
    {
      get
      {
        return _showInvisibleGraphics;
      }
      set
      {
        _showInvisibleGraphics = value;
        RaisePropertyChanged(_xml_element_ShowInvisibleGraphics);
      }
    }

    /// <summary>
    /// Gets or sets the invisible graphics color.
    /// </summary>
    /// <value>The invisible graphics color.</value>
    public CIMColor InvisibleGraphicsColor
    {
      get
      {
        return _invisibleGraphicsColor;
      }
      set
      {
        _invisibleGraphicsColor = value;
        RaisePropertyChanged(_xml_element_InvisibleGraphicsColor);
      }
    }
    #endregion

    /// <summary>
    /// Reads XML element
    /// </summary>
    /// <param name="reader">System.Xml.XmlReader used to read XML</param>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base gets the first chance at every element, so an element name the base also handles
      // never reaches the checks below.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_ElementStorageURI)
      {
        // The readers write straight to the field and bypass the setter, so loading XML fires no
        // property-changed events.
        _elementStorageURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ReferenceScale)
      {
        _referenceScale = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_BarrierWeight)
      {
        _barrierWeight = reader.ReadBasicElement<BarrierWeight>();
        return true;
      }

      if (reader.Name == _xml_element_Snappable)
      {
        _snappable = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Selectable)
      {
        _selectable = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShowInvisibleGraphics)
      {
        _showInvisibleGraphics = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_InvisibleGraphicsColor)
      {
        // The color is read as a nested CIM element rather than a basic value, so it yields a
        // whole CIMColor object.
        _invisibleGraphicsColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      // Returning false reports that no name matched and leaves the element to the caller.
      return false;
    }

    /// <summary>
    /// Writes XML element
    /// </summary>
    /// <param name="writer">System.Xml.XmlWriter used to write XML</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, then these in a fixed order. ReadXmlElement dispatches by
      // element name, so reading does not depend on this order.
      base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ElementStorageURI, _elementStorageURI);
			writer.WriteElement(_xml_element_ReferenceScale, _referenceScale);
			writer.WriteElement(_xml_element_BarrierWeight, _barrierWeight);
			writer.WriteElement(_xml_element_Snappable, _snappable);
			writer.WriteElement(_xml_element_Selectable, _selectable);
			writer.WriteElement(_xml_element_ShowInvisibleGraphics, _showInvisibleGraphics);
			writer.WriteElement(_xml_element_InvisibleGraphicsColor, _invisibleGraphicsColor);
    }

    #region Json serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

			// The value passed with each property equals that field's initializer default: 0.0,
			// true, true and false. The string URI gets a bool argument instead.
			jObject.AddValueProperty(_json_property_elementStorageURI, _elementStorageURI, true);
			jObject.AddValueProperty(_json_property_referenceScale, _referenceScale, 0.0, settings);
			// The barrier weight is stored as the enum member's name through ToString, not as a
			// number, and TrySetEnumMember reads it back.
			jObject[_json_property_barrierWeight] = _barrierWeight.ToString();
			jObject.AddValueProperty(_json_property_snappable, _snappable, true, settings);
			jObject.AddValueProperty(_json_property_selectable, _selectable, true, settings);
			jObject.AddValueProperty(_json_property_showInvisibleGraphics, _showInvisibleGraphics, false, settings);
			jObject.AddCIMObjectProperty(_json_property_invisibleGraphicsColor, _invisibleGraphicsColor, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each field is passed by reference so the helper can overwrite it in place.
      jObject.TrySetSimpleMember(_json_property_elementStorageURI, ref _elementStorageURI);
      jObject.TrySetSimpleMember(_json_property_referenceScale, ref _referenceScale);
      jObject.TrySetEnumMember(_json_property_barrierWeight, ref _barrierWeight);
      jObject.TrySetSimpleMember(_json_property_snappable, ref _snappable);
      jObject.TrySetSimpleMember(_json_property_selectable, ref _selectable);
      jObject.TrySetSimpleMember(_json_property_showInvisibleGraphics, ref _showInvisibleGraphics);
      // The color is assigned from a return value, so this line overwrites the field on every
      // call, unlike the reference-based lines above.
      _invisibleGraphicsColor = jObject.TryGetCIMColorMember(_json_property_invisibleGraphicsColor, settings);
    }

    /// <summary>
    /// Reads a CIMGraphicsLayer from a JSON string
    /// </summary>
    /// <param name="json">JSON string containing a CIMGraphicsLayer.</param>
    /// <param name="settings">The settings.</param>
    /// <returns></returns>
    public static new CIMGraphicsLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Declared `static new`, so it hides the base FromJson. Calling it through the base class
      // name still runs the base version.
      return JsonUtils.FromJson<CIMGraphicsLayer>(json, settings);
    }

    /// <summary>
    /// Serializes CIMGraphicsLayer to Json string
    /// </summary>
    /// <param name="settings"></param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clones a CIMGraphicsLayer
    /// </summary>
    /// <returns></returns>
    public new CIMGraphicsLayer Clone()
    {
      // `new` hides the base Clone, so only a reference typed as CIMGraphicsLayer reaches this
      // method. A base-typed reference calls the base Clone.
      return ProJsonUtils.Clone<CIMGraphicsLayer>(this);
    }

    #endregion
    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Binary fields carry no names. After the base payload they are read in exactly the order
      // Serialize writes them: URI, scale, weight, three bools, then color. A new field must take
      // the same position in both methods.
      base.Deserialize(reader);

      _elementStorageURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _referenceScale = reader.ReadDouble();
      // The Int32 is cast without a range check, so a number with no named member still becomes a
      // BarrierWeight value.
      _barrierWeight = (BarrierWeight)reader.ReadInt32();
      _snappable = BinaryUtil.ReadVariantBool(reader,true);
      _selectable = BinaryUtil.ReadVariantBool(reader,true);
      _showInvisibleGraphics = BinaryUtil.ReadVariantBool(reader, true);
      // `as` gives null instead of throwing when the object read is not a CIMColor.
      _invisibleGraphicsColor = BinaryUtil.ReadCIMObject(reader) as CIMColor; 

    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only when writeCLSID is true. Deserialize reads no GUID, so the
      // reader must already be past it.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base is given false, so the only CLSID this method writes is the one above.
      base.Serialize(writer, false);

			BinaryUtil.WriteString(this._elementStorageURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(this._referenceScale);
			// Convert.ToInt32 stores the enum's underlying number, which matches the Int32 cast in
			// Deserialize.
			writer.Write(Convert.ToInt32(this._barrierWeight));
			BinaryUtil.WriteVariantBool(this._snappable, writer);
			BinaryUtil.WriteVariantBool(this._selectable, writer);
			BinaryUtil.WriteVariantBool(this._showInvisibleGraphics, writer);
			BinaryUtil.WriteCIMObject(this._invisibleGraphicsColor, writer);
    }

    /// <summary>
    /// A fixed, get-only static identifier for this class, set once and written ahead of the binary
    /// payload.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1284662615U, 21073, 17990, 134, 207, 140, 12, 142, 153, 144, 103);

    #endregion
  }
}
