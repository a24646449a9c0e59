/*
 * Holds the shared settings of a street index map surround and moves them between XML, JSON and a
 * binary stream. These settings are the source layer, the index fields, the title, the symbols for
 * title, header, body and group text, the fitting and wrapping choices, font size and gaps, the
 * column count and the delimiter. Each public setter stores its value and raises a change
 * notification keyed by the XML element name. Every serializer handles the base class members
 * first and then this class's own fields. XML reading dispatches on element name, so elements may
 * arrive in any order, while the binary reader must consume values in exactly the order the binary
 * writer emits them.
 */
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Abstract, so only derived types are created, and they inherit all of the fields and
  /// serializers below.
  /// </summary>
  public abstract class CIMBaseStreetIndex : CIMMapSurround
  {
    #region Constructor
    /// <summary>
    /// Protected and empty, so the field initializers alone set the starting values: MinFontSize
    /// 10, HeaderGap and GroupGap 100, Columns 1, and the rest null or the enum's zero member.
    /// </summary>
    protected CIMBaseStreetIndex()
    {
    }
    #endregion

    #region Serialized Properties
    //xml serialization property names
    private const string _xml_element_LayerURI = "LayerURI";
    /// <summary>
    /// These element names are also the strings the setters hand to RaisePropertyChanged, so
    /// changing one alters both the XML tag and the change-notification name.
    /// </summary>
    private const string _xml_element_Fields = "Fields";
    private const string _xml_element_TitleText = "TitleText";
    private const string _xml_element_TitleTextSymbol = "TitleTextSymbol";
    private const string _xml_element_HeaderTextSymbol = "HeaderTextSymbol";
    private const string _xml_element_TextSymbol = "TextSymbol";
    private const string _xml_element_FittingStrategy = "FittingStrategy";
    private const string _xml_element_WrapMethod = "WrapMethod";
    private const string _xml_element_MinFontSize = "MinFontSize";
    private const string _xml_element_HeaderGap = "HeaderGap";
    private const string _xml_element_GroupTextSymbol = "GroupTextSymbol";
    private const string _xml_element_GroupGap = "GroupGap";
    private const string _xml_element_Columns = "Columns";
    private const string _xml_element_IndexDelimiter = "IndexDelimiter";

    //json serialization property names
    private const string _json_property_layerURI = "layerURI";
    /// <summary>
    /// The JSON names are camel-case forms of the XML names and are used only by the two JObject
    /// methods.
    /// </summary>
    private const string _json_property_fields = "fields";
    private const string _json_property_titleText = "titleText";
    private const string _json_property_titleTextSymbol = "titleTextSymbol";
    private const string _json_property_headerTextSymbol = "headerTextSymbol";
    private const string _json_property_textSymbol = "textSymbol";
    private const string _json_property_fittingStrategy = "fittingStrategy";
    private const string _json_property_wrapMethod = "wrapMethod";
    private const string _json_property_minFontSize = "minFontSize";
    private const string _json_property_headerGap = "headerGap";
    private const string _json_property_groupTextSymbol = "groupTextSymbol";
    private const string _json_property_groupGap = "groupGap";
    private const string _json_property_columns = "columns";
    private const string _json_property_indexDelimiter = "indexDelimiter";

    /// <summary>
    /// Every deserializer assigns the backing fields directly, so loading never goes through the
    /// setters and raises no change notifications.
    /// </summary>
    private string _layerURI;
    /// <summary>
    /// A url to the layer to index.
    ///
    /// This is expected to be a URI name for an AGS geodatabase or a URI name for an embedded table in a PCT package.
    /// Not used for pre-calculated street index.
    /// </summary>
    public string LayerURI
    {
      get { return _layerURI; }
      set
      {
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }

    /// <summary>
    /// Null until it is set or loaded, and written and read as a CIM object array in each of the
    /// three formats.
    /// </summary>
    private CIMTableField[] _fields;
    /// <summary>
    /// The field used to create the index.
    /// </summary>
    public CIMTableField[] Fields
    {
      get { return _fields; }
      set
      {
        _fields = value;
        RaisePropertyChanged(_xml_element_Fields);
      }
    }

    private string _titleText;
    /// <summary>
    /// The text to show as title of the street index, if any.
    /// </summary>
    public string TitleText
    {
      get { return _titleText; }
      set
      {
        _titleText = value;
        RaisePropertyChanged(_xml_element_TitleText);
      }
    }

    private CIMSymbolReference _titleTextSymbol;
    /// <summary>
    /// The symbol to use for the title text
    /// </summary>
    public CIMSymbolReference TitleTextSymbol
    {
      get { return _titleTextSymbol; }
      set
      {
        _titleTextSymbol = value;
        RaisePropertyChanged(_xml_element_TitleTextSymbol);
      }
    }
   
    private CIMSymbolReference _headerTextSymbol;
    /// <summary>
    /// The symbol to use for header text.
    /// </summary>
    public CIMSymbolReference HeaderTextSymbol
    {
      get { return _headerTextSymbol; }
      set
      {
        _headerTextSymbol = value;
        RaisePropertyChanged(_xml_element_HeaderTextSymbol);
      }
    }

    private CIMSymbolReference _textSymbol;
    /// <summary>
    /// The symbol to use for the index text. This is the non-header or group entries.
    /// </summary>
    public CIMSymbolReference TextSymbol
    {
      get { return _textSymbol; }
      set
      {
        _textSymbol = value;
        RaisePropertyChanged(_xml_element_TextSymbol);
      }
    }

    private TableFrameFittingStrategy _fittingStrategy;
    /// <summary>
    /// The approach to use when fitting text into the available buffer.
    /// </summary>
    public TableFrameFittingStrategy FittingStrategy
    {
      get { return _fittingStrategy; }
      set
      {
        _fittingStrategy = value;
        RaisePropertyChanged(_xml_element_FittingStrategy);
      }
    }

    private StreetIndexWrapMethod _wrapMethod;
    /// <summary>
    /// The approach to use when wrapping text values.
    /// </summary>
    public StreetIndexWrapMethod WrapMethod
    {
      get { return _wrapMethod; }
      set
      {
        _wrapMethod = value;
        RaisePropertyChanged(_xml_element_WrapMethod);
      }
    }

    /// <summary>
    /// This initializer and those of _headerGap, _groupGap and _columns repeat the default
    /// arguments given to AddValueProperty in JSON Serialize (10.0, 100.0, 100.0 and 1), so
    /// changing one without the other makes the two disagree.
    /// </summary>
    private double _minFontSize = 10.0;
    /// <summary>
    /// The smallest allowed font size, used when in "shrink font size to fit" mode.
    /// </summary>
    public double MinFontSize
    {
      get { return _minFontSize; }
      set
      {
        _minFontSize = value;
        RaisePropertyChanged(_xml_element_MinFontSize);
      }
    }

    private double _headerGap = 100.0;
    /// <summary>
    /// The gap beneath header entries, as a 'weight' value relative to the text height.
    /// </summary>
    public double HeaderGap
    {
      get { return _headerGap; }
      set
      {
        _headerGap = value;
        RaisePropertyChanged(_xml_element_HeaderGap);
      }
    }

    private CIMSymbolReference _groupTextSymbol;
    /// <summary>
    /// The symbol to use for index text when group mode is on.
    /// </summary>
    public CIMSymbolReference GroupTextSymbol
    {
      get { return _groupTextSymbol; }
      set
      {
        _groupTextSymbol = value;
        RaisePropertyChanged(_xml_element_GroupTextSymbol);
      }
    }

    private double _groupGap = 100.0;
    /// <summary>
    /// The gap beneath group text entries, as a 'weight' value relative to the text height.
    /// </summary>
    public double GroupGap
    {
      get { return _groupGap; }
      set
      {
        _groupGap = value;
        RaisePropertyChanged(_xml_element_GroupGap);
      }
    }

    /// <summary>
    /// There is no range check, so any int, including zero or a negative number, is stored and
    /// serialized as it is.
    /// </summary>
    private int _columns = 1;
    /// <summary>
    /// The number of columns.
    /// </summary>
    public int Columns
    {
      get { return _columns; }
      set
      {
        _columns = value;
        RaisePropertyChanged(_xml_element_Columns);
      }
    }

    private StreetIndexDelimiter _indexDelimiter;
    /// <summary>
    /// The character to use when separating strings
    /// </summary>
    public StreetIndexDelimiter IndexDelimiter
    {
      get { return _indexDelimiter; }
      set
      {
        _indexDelimiter = value;
        RaisePropertyChanged(_xml_element_IndexDelimiter);
      }
    }

    #endregion Serialized Propeties

    #region Xml Serialization

    /// <summary>
    /// Returns true when the current element belongs to this class or a base class and has been
    /// consumed, and false so that the caller can deal with an unknown element. Base members are
    /// tried first, so a base element with the same name would shadow one here.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      /*check to see if this is us by calling base.ReadXmlElement().*/
      if (base.ReadXmlElement(reader)) 
        return true;
      else if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Fields)
      {
        _fields = reader.ReadCIMArrayElement<CIMTableField>();
        return true;
      }
      else if (reader.Name == _xml_element_TitleText)
      {
        _titleText = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_TitleTextSymbol)
      {
        _titleTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      else if (reader.Name == _xml_element_HeaderTextSymbol)
      {
        _headerTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      else if (reader.Name == _xml_element_TextSymbol)
      {
        _textSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      else if (reader.Name == _xml_element_FittingStrategy)
      {
        // Enums are read by ReadBasicElement with the enum type as the generic argument, pairing
        // with the WriteElement calls in WriteXmlElements.
        _fittingStrategy = reader.ReadBasicElement<TableFrameFittingStrategy>();
        return true;
      }
      else if (reader.Name == _xml_element_WrapMethod)
      {
        _wrapMethod = reader.ReadBasicElement<StreetIndexWrapMethod>();
        return true;
      }
      else if (reader.Name == _xml_element_MinFontSize)
      {
        _minFontSize = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_HeaderGap)
      {
        _headerGap = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_GroupTextSymbol)
      {
        _groupTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      else if (reader.Name == _xml_element_GroupGap)
      {
        _groupGap = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_Columns)
      {
        _columns = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_IndexDelimiter)
      {
        _indexDelimiter = reader.ReadBasicElement<StreetIndexDelimiter>();
        return true;
      }
      else
      {
        // An unrecognized name returns false without this method reading anything.
        return false;
      }
    }

    /// <summary>
    /// Writes the base elements first and then one element per field in a fixed order.
    /// ReadXmlElement matches by name, so this order matters to other readers of the XML but not to
    /// ReadXmlElement itself.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_LayerURI, _layerURI);
      writer.WriteArrayElement(_xml_element_Fields, _fields);
      writer.WriteElement(_xml_element_TitleText, _titleText);
      writer.WriteElement(_xml_element_TitleTextSymbol, _titleTextSymbol);
      writer.WriteElement(_xml_element_HeaderTextSymbol, _headerTextSymbol);
      writer.WriteElement(_xml_element_TextSymbol, _textSymbol);
      writer.WriteElement(_xml_element_FittingStrategy, _fittingStrategy);
      writer.WriteElement(_xml_element_WrapMethod, _wrapMethod);
      writer.WriteElement(_xml_element_MinFontSize, _minFontSize);
      writer.WriteElement(_xml_element_HeaderGap, _headerGap);
      writer.WriteElement(_xml_element_GroupTextSymbol, _groupTextSymbol);
      writer.WriteElement(_xml_element_GroupGap, _groupGap);
      writer.WriteElement(_xml_element_Columns, _columns);
      writer.WriteElement(_xml_element_IndexDelimiter, _indexDelimiter);
    }

    #endregion

    #region Json Serialization

    /// <summary>
    /// The three enums are stored as their member-name strings through ToString, not as integers.
    /// The other members go through AddValueProperty or the CIM object helpers.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_layerURI, _layerURI);
      jObject.AddCIMObjectArrayProperty(_json_property_fields, _fields, settings);
      jObject.AddValueProperty(_json_property_titleText, _titleText);
      jObject.AddCIMObjectProperty(_json_property_titleTextSymbol, _titleTextSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_headerTextSymbol, _headerTextSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_textSymbol, _textSymbol, settings);
      // These are assigned unconditionally, so the enum names are always present in the output,
      // even when the value is the enum's zero member.
      jObject[_json_property_fittingStrategy] = _fittingStrategy.ToString();
      jObject[_json_property_wrapMethod] = _wrapMethod.ToString();
      jObject.AddValueProperty(_json_property_minFontSize, _minFontSize, 10.0, settings);
      jObject.AddValueProperty(_json_property_headerGap, _headerGap, 100.0, settings);
      jObject.AddCIMObjectProperty(_json_property_groupTextSymbol, _groupTextSymbol, settings);
      jObject.AddValueProperty(_json_property_groupGap, _groupGap, 100.0, settings);
      jObject.AddValueProperty(_json_property_columns, _columns, 1, settings);
      jObject[_json_property_indexDelimiter] = _indexDelimiter.ToString();
    }

    /// <summary>
    /// Each TrySet call receives the property name and a ref to the backing field, so it writes
    /// straight into the field without using the setter.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
      jObject.TrySetCIMObjectArrayMember(_json_property_fields, ref _fields, settings);
      jObject.TrySetSimpleMember(_json_property_titleText, ref _titleText);
      jObject.TrySetCIMObjectMember(_json_property_titleTextSymbol, ref _titleTextSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_headerTextSymbol, ref _headerTextSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_textSymbol, ref _textSymbol, settings);
      // The enums are read with TrySetEnumMember, which pairs with the ToString names written in
      // Serialize.
      jObject.TrySetEnumMember(_json_property_fittingStrategy, ref _fittingStrategy);
      jObject.TrySetEnumMember(_json_property_wrapMethod, ref _wrapMethod);
      jObject.TrySetSimpleMember(_json_property_minFontSize, ref _minFontSize);
      jObject.TrySetSimpleMember(_json_property_headerGap, ref _headerGap);
      jObject.TrySetCIMObjectMember(_json_property_groupTextSymbol, ref _groupTextSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_groupGap, ref _groupGap);
      jObject.TrySetSimpleMember(_json_property_columns, ref _columns);
      jObject.TrySetEnumMember(_json_property_indexDelimiter, ref _indexDelimiter);
    }

    #endregion

    #region CIM Serialization

    /// <summary>
    /// The binary layout has no names or tags, so fields must be read in exactly the order and
    /// types that Serialize writes them. That order is: a string, an array, a string, three CIM
    /// objects, two Int32 enums, two doubles, a CIM object, a double, an Int32 and an Int32 enum.
    /// Adding or moving a field means changing both methods together.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Strings are length-prefixed by character count, matching the StringSizeType used in
      // Serialize.
      _layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadCIMObjectArray<CIMTableField>(ref _fields, reader);
      _titleText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast yields null instead of throwing if the stored object is not a
      // CIMSymbolReference.
      _titleTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _headerTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _textSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // Enums travel as raw Int32 values and are cast back without validation, so an unknown
      // number becomes an enum value with no named member.
      _fittingStrategy = (TableFrameFittingStrategy)reader.ReadInt32();
      _wrapMethod = (StreetIndexWrapMethod)reader.ReadInt32();
      _minFontSize = reader.ReadDouble();
      _headerGap = reader.ReadDouble();
      _groupTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _groupGap = reader.ReadDouble();
      _columns = reader.ReadInt32();
      _indexDelimiter = (StreetIndexDelimiter)reader.ReadInt32();
    }

    /// <summary>
    /// writeCLSID is not consulted here, so this class writes no identifier of its own. Passing
    /// false stops the base class from writing one ahead of these fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_fields, writer);
      BinaryUtil.WriteString(_titleText, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_titleTextSymbol, writer);
      BinaryUtil.WriteCIMObject(_headerTextSymbol, writer);
      BinaryUtil.WriteCIMObject(_textSymbol, writer);
      writer.Write((int)_fittingStrategy);
      writer.Write((int)_wrapMethod);
      writer.Write(_minFontSize);
      writer.Write(_headerGap);
      BinaryUtil.WriteCIMObject(_groupTextSymbol, writer);
      writer.Write(_groupGap);
      writer.Write(_columns);
      writer.Write((int)_indexDelimiter);
    }

    #endregion
  }
}
