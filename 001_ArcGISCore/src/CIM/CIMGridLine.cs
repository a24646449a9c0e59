using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data;
using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Defines a graphic element that indicates a mapped location and is used to create regular grids of x,y or latitude and longitude lines.      
  /// </summary>
  public class CIMGridLine : CIMObject
  {
    #region Member Variables

    /// <summary>
    /// Reading XML sets a member only when its element is present. Members with no element keep
    /// these initial values.
    /// </summary>
    private string _name;
    private GridElementType _elementType;
    /// <summary>
    /// Orientation starts as EastWest. That value stays whenever a read leaves the orientation
    /// unset.
    /// </summary>
    private GridLineOrientation _gridLineOrientation = GridLineOrientation.EastWest;
    private CIMSymbolReference _symbol;
    private CIMGridPattern _pattern;
    private CIMExteriorTick _fromTick;
    private CIMExteriorTick _toTick;
    private CIMInteriorTick[] _interiorTicks;
    private int[] _visibleIndices;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the name of the grid line.   
    /// </summary>
    /// <value>
    /// The name of the grid line.
    /// </value>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        // The change notification carries the XML element constant, which equals the property
        // name. If the property or the constant is renamed alone, listeners get a name that no
        // longer matches the property.
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    /// <summary>
    /// Gets or sets the type element.    
    /// </summary>
    /// <value>
    /// The element type.
    /// </value>
    /// <seealso cref="CIMGridLine"/>
    public GridElementType ElementType
    {
      get { return _elementType; }
      set
      {
        _elementType = value;
        RaisePropertyChanged(_xml_element_ElementType);
      }
    }
    /// <summary>
    /// Gets or sets the grid line orientation.   
    /// </summary>
    /// <value>
    /// The grid line orientation.
    /// </value>
    /// <seealso cref="GridLineOrientation"/>
    public GridLineOrientation GridLineOrientation
    {
      get { return _gridLineOrientation; }
      set
      {
        _gridLineOrientation = value;
        RaisePropertyChanged(_xml_element_GridLineOrientation);
      }
    }

    /// <summary>
    /// Gets or sets the symbol reference used to symbolize the grid line.     
    /// </summary>
    /// <value>
    /// The symbol.
    /// </value>
    /// <seealso cref="CIMSymbolReference"/>
    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    /// <summary>
    /// Gets or sets the grid pattern.   
    /// </summary>
    /// <value>
    /// The CIMGridPattern.
    /// </value>
    /// <seealso cref="CIMGridPattern"/>
    public CIMGridPattern Pattern
    {
      get { return _pattern; }
      set
      {
        _pattern = value;
        RaisePropertyChanged(_xml_element_Pattern);
      }
    }

    /// <summary>
    /// Gets or sets the value indicating the outer tick at the start of the grid.     
    /// </summary>
    /// <value>
    /// The from tick.
    /// </value>
    /// <seealso cref="CIMExteriorTick"/>
    public CIMExteriorTick FromTick
    {
      get { return _fromTick; }
      set
      {
        _fromTick = value;
        RaisePropertyChanged(_xml_element_FromTick);
      }
    }

    /// <summary>
    /// Gets or sets the value indicating the outer tick at the end of the grid.     
    /// </summary>
    /// <value>
    /// To tick.
    /// </value>
    /// <seealso cref="CIMExteriorTick"/>
    public CIMExteriorTick ToTick
    {
      get { return _toTick; }
      set
      {
        _toTick = value;
        RaisePropertyChanged(_xml_element_ToTick);
      }
    }

    /// <summary>
    /// Gets or sets the value indicating the interior ticks along the grid line.     
    /// </summary>
    /// <value>
    /// Interior ticks.
    /// </value>
    /// <seealso cref="CIMInteriorTick"/>
    public CIMInteriorTick[] InteriorTicks
    {
      get { return _interiorTicks; }
      set
      {
        _interiorTicks = value;
        // The array is stored by reference, not copied. Changing its items in place raises no
        // notification.
        RaisePropertyChanged(_xml_element_InteriorTicks);
      }
    }

    /// <summary>
    /// Gets or sets the value indicating the index in the grid pattern for which this grid line is visible. 
    /// </summary>
    /// <value>
    /// Visible indices.
    /// </value>
    public int[] VisibleIndices
    {
      get { return _visibleIndices; }
      set
      {
        // As with InteriorTicks, the caller's array is kept by reference. Edits to its items raise
        // no notification.
        _visibleIndices = value;
        RaisePropertyChanged(_xml_element_VisibleIndices);
      }
    }

    #endregion

    #region Fromxml/Toxml serialization methods

    /// <summary>
    /// Method to read the Xml Element and convert the Cim Parameters. 
    /// </summary>
    /// <param name="reader">  You are responsible for ensuring that the reader is advanced to the correct XML element. </param>
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base members are tried first and win when a name clashes. Returning true tells the caller
      // that the element was consumed.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_ElementType)
      {
        _elementType = reader.ReadBasicElement<GridElementType>();
        return true;
      }
      if (reader.Name == _xml_element_GridLineOrientation)
      {
        _gridLineOrientation = reader.ReadBasicElement<GridLineOrientation>();
        return true;
      }
      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_Pattern)
      {
        _pattern = reader.ReadCIMElement<CIMGridPattern>();
        return true;
      }
      if (reader.Name == _xml_element_FromTick)
      {
        _fromTick = reader.ReadCIMElement<CIMExteriorTick>();
        return true;
      }
      if (reader.Name == _xml_element_ToTick)
      {
        _toTick = reader.ReadCIMElement<CIMExteriorTick>();
        return true;
      }
      if (reader.Name == _xml_element_InteriorTicks)
      {
        _interiorTicks = reader.ReadCIMArrayElement<CIMInteriorTick>();
        return true;
      }
      if (reader.Name == _xml_element_VisibleIndices)
      {
        _visibleIndices = reader.ReadCIMSimpleArrayElement<int>();
        return true;
      }
      // False leaves an element this class does not know to the caller.
      return false;
    }


    /// <summary>
    /// Method to convert to cim xml format.
    /// </summary>
    /// <param name="writer">XmlWriter object to write to</param>      
    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this class's own. Reading matches elements by name, so
      // this order is not what decoding depends on.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_ElementType, _elementType);
      writer.WriteElement(_xml_element_GridLineOrientation, _gridLineOrientation);
      writer.WriteElement(_xml_element_Symbol, _symbol);
      writer.WriteElement(_xml_element_Pattern, _pattern);
      writer.WriteElement(_xml_element_FromTick, _fromTick);
      writer.WriteElement(_xml_element_ToTick, _toTick);
      writer.WriteArrayElement(_xml_element_InteriorTicks, _interiorTicks);
      writer.WriteArrayElement(_xml_element_VisibleIndices, _visibleIndices);

    }
    #endregion //Fromxml/Toxml serialization methods

    #region Fromjson/Tojson serialization methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_name, _name, true);
      // Both enums are stored in JSON as member names, so renaming an enum member changes the
      // stored text.
      jObject[_json_property_elementType] = _elementType.ToString();
      jObject[_json_property_gridLineOrientation] = _gridLineOrientation.ToString();
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddCIMObjectProperty(_json_property_pattern, _pattern, settings);
      jObject.AddCIMObjectProperty(_json_property_fromTick, _fromTick, settings);
      jObject.AddCIMObjectProperty(_json_property_toTick, _toTick, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_interiorTicks, _interiorTicks, settings);
      jObject.AddSimpleArrayProperty(_json_property_visibleIndices, _visibleIndices);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each key here must match a name written in Serialize above. A key used on only one side
      // breaks the round trip for that member.
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetEnumMember(_json_property_elementType, ref _elementType);
      jObject.TrySetEnumMember(_json_property_gridLineOrientation, ref _gridLineOrientation);
      jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_pattern, ref _pattern, settings);
      jObject.TrySetCIMObjectMember(_json_property_fromTick, ref _fromTick, settings);
      jObject.TrySetCIMObjectMember(_json_property_toTick, ref _toTick, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_interiorTicks, ref _interiorTicks, settings);
      jObject.TrySetSimpleArrayMember(_json_property_visibleIndices, ref _visibleIndices);
    }

    /// <summary>
    /// Converts a JSON representation of the instance.
    /// </summary>
    /// <param name="json">The json representation of the object.</param>
    /// <param name="settings">Custom deserialization settings for models with union properties</param>
    /// <returns>
    /// The result of the conversion.
    /// </returns>      
    public static CIMGridLine FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGridLine>(json, settings);
    }

    /// <summary>
    /// Converts an instance to its JSON representation.
    /// </summary>
    /// <returns>Example text :
    ///  {
    ///    "type":"CIMGridLine"
    ///    "name":"name_of_grid_line"
    ///    "elementType":"name_of_element_type"
    ///    "gridLineOrientation":"grid_line_orientation"
    ///    "symbol":"grid_line_symbol"
    ///    "pattern":"grid_line_pattern"
    ///    "fromTick":"grid_line_from_tick"
    ///    "toTick":"grid_line_to_tick"
    ///    "interiorTicks":"grid_line_interior_ticks"
    ///    "visibleIndices":"grid_line_visible_indices"
    ///  }
    ///  </returns>
    /// <param name="settings">Custom serialization settings</param>      
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// A deep copy of this object.
    /// </summary>      
    public CIMGridLine Clone()
    {
      return ProJsonUtils.Clone<CIMGridLine>(this);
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

      // The binary form is positional, with no names between fields. This order and these types
      // must mirror Serialize exactly. Inserting or moving a field makes every later field read
      // wrongly.
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Casting an Int32 to an enum does not check that the value is defined, so an unknown number
      // is kept as it is.
      _elementType = (GridElementType)reader.ReadInt32();
      _gridLineOrientation = (GridLineOrientation)reader.ReadInt32();
      // The as cast gives null, rather than an exception, when the object read is of another type.
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _pattern = BinaryUtil.ReadCIMObject(reader) as CIMGridPattern;
      _fromTick = BinaryUtil.ReadCIMObject(reader) as CIMExteriorTick;
      _toTick = BinaryUtil.ReadCIMObject(reader) as CIMExteriorTick;
      BinaryUtil.ReadCIMObjectArray(ref _interiorTicks, reader);
      _visibleIndices = BinaryUtil.ReadIntArray(reader);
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
      // once, ahead of the base members.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Call base implementation to serialize its CIM members 
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Each enum takes four bytes as its underlying Int32 value, matching ReadInt32 in
      // Deserialize.
      writer.Write(Convert.ToInt32(this._elementType));
      writer.Write(Convert.ToInt32(this._gridLineOrientation));
      BinaryUtil.WriteCIMObject(_symbol, writer);
      BinaryUtil.WriteCIMObject(_pattern, writer);
      BinaryUtil.WriteCIMObject(_fromTick, writer);
      BinaryUtil.WriteCIMObject(_toTick, writer);
      // These helpers pair with ReadCIMObjectArray and ReadIntArray in Deserialize. Changing a
      // writer helper without its reader breaks the layout.
      BinaryUtil.WriteCIMObjectArray(_interiorTicks, writer);
      BinaryUtil.WriteSimpleArray(_visibleIndices, writer);
    }

    #endregion

    #region Constants

    /// <summary>
    /// This id is written ahead of the members. If it changes, streams already written carry an id
    /// that differs from the one this class writes.
    /// </summary>
    internal static Guid CLSID { get; } = new System.Guid(0x73794AD6u, 0xE4CE, 0x4208, 0xB1, 0x65, 0x31, 0x26, 0xFC, 0x8E, 0xC6, 0x58);
    /// <summary>
    /// These strings are the stored XML and JSON keys, and reading compares them with exact,
    /// case-sensitive equality. Renaming one stops existing documents from filling that member.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_ElementType = "ElementType";
    private const string _xml_element_GridLineOrientation = "GridLineOrientation";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Pattern = "Pattern";
    private const string _xml_element_FromTick = "FromTick";
    private const string _xml_element_ToTick = "ToTick";
    private const string _xml_element_InteriorTicks = "InteriorTicks";
    private const string _xml_element_VisibleIndices = "VisibleIndices";

    private const string _json_property_name = "name";
    private const string _json_property_elementType = "elementType";
    private const string _json_property_gridLineOrientation = "gridLineOrientation";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_pattern = "pattern";
    private const string _json_property_fromTick = "fromTick";
    private const string _json_property_toTick = "toTick";
    private const string _json_property_interiorTicks = "interiorTicks";
    private const string _json_property_visibleIndices = "visibleIndices";
    #endregion
  }
}
