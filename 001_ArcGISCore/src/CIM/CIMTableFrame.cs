/*
 * Holds the settings of a table frame, a map surround whose fields, gaps, symbols and row options
 * sit in private fields behind properties that raise a change notification on every set. The same
 * state travels through three formats: XML through ReadXmlElement and WriteXmlElements, JSON
 * through Serialize and Deserialize over a JObject plus the FromJson and ToJson wrappers, and a
 * positional binary form through the BinaryReader and BinaryWriter overloads. Each serializer
 * handles the base CIMMapSurround part first and then the table-frame members. Every reader
 * assigns the fields directly rather than through the setters. The field initializers act as
 * defaults: on a new instance, any member absent from XML input keeps its initializer, and the
 * JSON writer passes matching default values. Adding a member means extending all three formats,
 * and in the binary pair the read order must match the write order exactly.
 */
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using ArcGIS.Shared.Internal.CIM;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;

namespace ArcGIS.Core.CIM
{
  ///<summary>A CIM Table Frame.</summary>
  public class CIMTableFrame : CIMMapSurround
  {
  #region Private Consts
    /// <summary>
    /// Element names for the XML form. Each string equals the name of the property it backs, and
    /// the setters pass the same constant to RaisePropertyChanged, so one constant names both the
    /// XML element and the change notification.
    /// </summary>
    private const string _xml_element_Fields = "Fields";
    private const string _xml_element_MapMemberURI = "MapMemberURI";
    private const string _xml_element_FillingStrategy = "FillingStrategy";
    private const string _xml_element_FittingStrategy = "FittingStrategy";
    private const string _xml_element_Columns = "Columns";
    private const string _xml_element_MinFontSize = "MinFontSize";
    private const string _xml_element_VerticalTextGap = "VerticalTextGap";
    private const string _xml_element_HorizontalTextGap = "HorizontalTextGap";
    private const string _xml_element_HeadingGap = "HeadingGap";
    private const string _xml_element_RowGap = "RowGap";
    private const string _xml_element_FieldGap = "FieldGap";
    private const string _xml_element_ColumnGap = "ColumnGap";
    private const string _xml_element_HeadingBackgroundSymbol = "HeadingBackgroundSymbol";
    private const string _xml_element_HeadingBorderSymbol = "HeadingBorderSymbol";
    private const string _xml_element_HeadingLineSymbol = "HeadingLineSymbol";
    private const string _xml_element_ColumnBorderSymbol = "ColumnBorderSymbol";
    private const string _xml_element_Alternate1RowBackgroundSymbol = "Alternate1RowBackgroundSymbol";
    private const string _xml_element_Alternate1RowBackgroundCount = "Alternate1RowBackgroundCount";
    private const string _xml_element_Alternate2RowBackgroundSymbol = "Alternate2RowBackgroundSymbol";
    private const string _xml_element_Alternate2RowBackgroundCount = "Alternate2RowBackgroundCount";
    private const string _xml_element_RowBorderSymbol = "RowBorderSymbol";
    private const string _xml_element_CustomWhereClause = "CustomWhereClause";
    private const string _xml_element_DefaultTableFrameField = "DefaultTableFrameField";
    private const string _xml_element_BalanceColumns = "BalanceColumns";
    private const string _xml_element_RowLimit = "RowLimit";
    private const string _xml_element_ShowHeadings = "ShowHeadings";
  #endregion

    /// <summary>
    /// Columns to show in the table. Null until set or read, and handled as an array element in XML
    /// and as a CIM object array in JSON and binary.
    /// </summary>
    private CIMTableFrameField[] _fields;
    private string _mapMemberURI;
    /// <summary>
    /// Both strategy fields have no initializer, so they start at their enum's zero member. JSON
    /// stores them by name, binary by integer value.
    /// </summary>
    private TableFrameFillingStrategy _fillingStrategy;
    private TableFrameFittingStrategy _fittingStrategy;
    /// <summary>
    /// The initializers here are the defaults for a new frame: one column, gaps of 2 points,
    /// balanced columns and visible headings. The JSON writer passes the same values as defaults,
    /// so changing an initializer means changing the matching argument in Serialize(JObject, ...).
    /// </summary>
    private int _columns = 1;
    private double _minFontSize;
    /// <summary>
    /// The six gap fields all start at 2 and are doubles, so each takes 8 bytes in the binary form.
    /// </summary>
    private double _verticalTextGap = 2;
    private double _horizontalTextGap = 2;
    private double _headingGap = 2;
    private double _rowGap = 2;
    private double _fieldGap = 2;
    private double _columnGap = 2;
    /// <summary>
    /// Every symbol reference is null until assigned. Each is handled as a nested CIM object in all
    /// three formats, and the binary reader casts with as, so a stored object of another type comes
    /// back as null.
    /// </summary>
    private CIMSymbolReference _headingBackgroundSymbol;
    private CIMSymbolReference _headingBorderSymbol;
    private CIMSymbolReference _headingLineSymbol;
    private CIMSymbolReference _columnBorderSymbol;
    private CIMSymbolReference _alternate1RowBackgroundSymbol;
    /// <summary>
    /// Each count follows its alternate row symbol in every format, and both counts start at 0.
    /// </summary>
    private int _alternate1RowBackgroundCount;
    private CIMSymbolReference _alternate2RowBackgroundSymbol;
    private int _alternate2RowBackgroundCount;
    private CIMSymbolReference _rowBorderSymbol;
    /// <summary>
    /// Kept as a plain string; no code in this class parses or checks it.
    /// </summary>
    private string _customWhereClause;
    private CIMTableFrameField _defaultTableFrameField;
    /// <summary>
    /// Both booleans start true. The binary form stores them through the variant-bool helpers
    /// rather than as the plain int and double writes used for the other value members.
    /// </summary>
    private bool _balanceColumns = true;
    private int _rowLimit;
    private bool _showHeadings = true;

    #region Public Properties
    ///<summary>Array of fields to display in the table.</summary>
    public CIMTableFrameField[] Fields
    {
      get	{ return _fields;	}
      // Each setter stores the value and then raises a change notification under the XML element
      // name, even when the new value equals the old one. The array is stored by reference, so
      // changing its items afterward raises nothing.
      set	{ _fields = value;	RaisePropertyChanged(_xml_element_Fields); }
    }

    ///<summary>The URI of the map or scene that contains the layer or stand alone table.</summary>
    public string MapMemberURI
    {
      get	{ return _mapMemberURI;	}
      set	{ _mapMemberURI = value;	RaisePropertyChanged(_xml_element_MapMemberURI); }
    }

    ///<summary>The type of filling strategy. Default is &apos;NoFilling&apos;.</summary>
    public TableFrameFillingStrategy FillingStrategy
    {
      get	{ return _fillingStrategy;	}
      set	{ _fillingStrategy = value;	RaisePropertyChanged(_xml_element_FillingStrategy); }
    }

    ///<summary>The type of fitting strategy to apply. Default is &apos;AdjustHeight&apos;.</summary>
    public TableFrameFittingStrategy FittingStrategy
    {
      get	{ return _fittingStrategy;	}
      set	{ _fittingStrategy = value;	RaisePropertyChanged(_xml_element_FittingStrategy); }
    }

    ///<summary>Number of columns to display. Default is 1.</summary>
    public int Columns
    {
      get	{ return _columns;	}
      // No range check is made; a zero or negative column count is stored and serialized as given.
      set	{ _columns = value;	RaisePropertyChanged(_xml_element_Columns); }
    }

    ///<summary>Minimum font size to use in table. Default is 0.</summary>
    public double MinFontSize
    {
      get	{ return _minFontSize;	}
      set	{ _minFontSize = value;	RaisePropertyChanged(_xml_element_MinFontSize); }
    }

    ///<summary>Vertical text gap size in points. Default is 2.</summary>
    public double VerticalTextGap
    {
      get	{ return _verticalTextGap;	}
      set	{ _verticalTextGap = value;	RaisePropertyChanged(_xml_element_VerticalTextGap); }
    }

    ///<summary>Horizontal text gap size in points. Default is 2.</summary>
    public double HorizontalTextGap
    {
      get	{ return _horizontalTextGap;	}
      set	{ _horizontalTextGap = value;	RaisePropertyChanged(_xml_element_HorizontalTextGap); }
    }

    ///<summary>Heading gap size in points. Default is 2.</summary>
    public double HeadingGap
    {
      get	{ return _headingGap;	}
      set	{ _headingGap = value;	RaisePropertyChanged(_xml_element_HeadingGap); }
    }

    ///<summary>Row gap size in points. Default is 2.</summary>
    public double RowGap
    {
      get	{ return _rowGap;	}
      set	{ _rowGap = value;	RaisePropertyChanged(_xml_element_RowGap); }
    }

    ///<summary>Field gap size in points. Default is 2.</summary>
    public double FieldGap
    {
      get	{ return _fieldGap;	}
      set	{ _fieldGap = value;	RaisePropertyChanged(_xml_element_FieldGap); }
    }

    ///<summary>Column gap size in points. Default is 2.</summary>
    public double ColumnGap
    {
      get	{ return _columnGap;	}
      set	{ _columnGap = value;	RaisePropertyChanged(_xml_element_ColumnGap); }
    }

    ///<summary>Heading background symbol reference.</summary>
    public CIMSymbolReference HeadingBackgroundSymbol
    {
      get	{ return _headingBackgroundSymbol;	}
      set	{ _headingBackgroundSymbol = value;	RaisePropertyChanged(_xml_element_HeadingBackgroundSymbol); }
    }

    ///<summary>Heading border symbol reference.</summary>
    public CIMSymbolReference HeadingBorderSymbol
    {
      get	{ return _headingBorderSymbol;	}
      set	{ _headingBorderSymbol = value;	RaisePropertyChanged(_xml_element_HeadingBorderSymbol); }
    }

    ///<summary>Heading lines (below each heading) symbol reference.</summary>
    public CIMSymbolReference HeadingLineSymbol
    {
      get	{ return _headingLineSymbol;	}
      set	{ _headingLineSymbol = value;	RaisePropertyChanged(_xml_element_HeadingLineSymbol); }
    }

    ///<summary>Border around each column symbol reference.</summary>
    public CIMSymbolReference ColumnBorderSymbol
    {
      get	{ return _columnBorderSymbol;	}
      set	{ _columnBorderSymbol = value;	RaisePropertyChanged(_xml_element_ColumnBorderSymbol); }
    }

    ///<summary>Alternate 1 row background symbol reference.</summary>
    public CIMSymbolReference Alternate1RowBackgroundSymbol
    {
      get	{ return _alternate1RowBackgroundSymbol;	}
      set	{ _alternate1RowBackgroundSymbol = value;	RaisePropertyChanged(_xml_element_Alternate1RowBackgroundSymbol); }
    }

    ///<summary>Number of alternating rows (on odd-numbered rows). Default is 0.</summary>
    public int Alternate1RowBackgroundCount
    {
      get	{ return _alternate1RowBackgroundCount;	}
      // Like the other counts and the row limit, any int is accepted and kept as is.
      set	{ _alternate1RowBackgroundCount = value;	RaisePropertyChanged(_xml_element_Alternate1RowBackgroundCount); }
    }

    ///<summary>Alternate 2 row background symbol reference.</summary>
    public CIMSymbolReference Alternate2RowBackgroundSymbol
    {
      get	{ return _alternate2RowBackgroundSymbol;	}
      set	{ _alternate2RowBackgroundSymbol = value;	RaisePropertyChanged(_xml_element_Alternate2RowBackgroundSymbol); }
    }

    ///<summary>Number of alternating rows (on even-numbered rows). Default is 0.</summary>
    public int Alternate2RowBackgroundCount
    {
      get	{ return _alternate2RowBackgroundCount;	}
      set	{ _alternate2RowBackgroundCount = value;	RaisePropertyChanged(_xml_element_Alternate2RowBackgroundCount); }
    }

    ///<summary>Row border symbol reference.</summary>
    public CIMSymbolReference RowBorderSymbol
    {
      get	{ return _rowBorderSymbol;	}
      set	{ _rowBorderSymbol = value;	RaisePropertyChanged(_xml_element_RowBorderSymbol); }
    }

    ///<summary>Custom SQL where clause to apply to input data.</summary>
    public string CustomWhereClause
    {
      get	{ return _customWhereClause;	}
      set	{ _customWhereClause = value;	RaisePropertyChanged(_xml_element_CustomWhereClause); }
    }

    ///<summary>Default table frame field to use.</summary>
    public CIMTableFrameField DefaultTableFrameField
    {
      get	{ return _defaultTableFrameField;	}
      // Held apart from Fields; nothing in this class copies it into the array or reads it back
      // out.
      set	{ _defaultTableFrameField = value;	RaisePropertyChanged(_xml_element_DefaultTableFrameField); }
    }

    ///<summary>Specifies whether to balance the column height. Default is True.</summary>
    public bool BalanceColumns
    {
      get	{ return _balanceColumns;	}
      set	{ _balanceColumns = value;	RaisePropertyChanged(_xml_element_BalanceColumns); }
    }

    ///<summary>Maximum row limit. Default is 0.</summary>
    public int RowLimit
    {
      get	{ return _rowLimit;	}
      // 0 is both the field's initial value and the default passed for it by the JSON writer.
      set	{ _rowLimit = value;	RaisePropertyChanged(_xml_element_RowLimit); }
    }

    ///<summary>Specifies whether to show the table frame heading row. Default is True.</summary>
    public bool ShowHeadings
    {
      get	{ return _showHeadings;	}
      set	{ _showHeadings = value;	RaisePropertyChanged(_xml_element_ShowHeadings); }
    }
    #endregion

    #region ICIMXMLSerializable Overrides

    ///<summary>Deserialize the instance given an XmlReader.</summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets first look at every element. If it consumes one, the method returns at
      // once, so a base element sharing a name with one here would never reach the checks below.
      if (base.ReadXmlElement(reader))
        return true;
      // The checks run in turn, and the first exact, case-sensitive name match reads that element
      // into its field and returns true.
      if (reader.Name == _xml_element_Fields)
      {
        // Arrays and nested symbol or field objects use the CIM readers. Strings, numbers, enums
        // and booleans go through ReadBasicElement with the target type.
        _fields = reader.ReadCIMArrayElement<CIMTableFrameField>();
        return true;
      }
      if (reader.Name == _xml_element_MapMemberURI)
      {
        _mapMemberURI = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_FillingStrategy)
      {
        _fillingStrategy = reader.ReadBasicElement<TableFrameFillingStrategy>();
        return true;
      }
      if (reader.Name == _xml_element_FittingStrategy)
      {
        _fittingStrategy = reader.ReadBasicElement<TableFrameFittingStrategy>();
        return true;
      }
      if (reader.Name == _xml_element_Columns)
      {
        _columns = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_MinFontSize)
      {
        _minFontSize = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalTextGap)
      {
        _verticalTextGap = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_HorizontalTextGap)
      {
        _horizontalTextGap = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_HeadingGap)
      {
        _headingGap = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_RowGap)
      {
        _rowGap = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_FieldGap)
      {
        _fieldGap = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ColumnGap)
      {
        _columnGap = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_HeadingBackgroundSymbol)
      {
        _headingBackgroundSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_HeadingBorderSymbol)
      {
        _headingBorderSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_HeadingLineSymbol)
      {
        _headingLineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_ColumnBorderSymbol)
      {
        _columnBorderSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_Alternate1RowBackgroundSymbol)
      {
        _alternate1RowBackgroundSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_Alternate1RowBackgroundCount)
      {
        _alternate1RowBackgroundCount = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Alternate2RowBackgroundSymbol)
      {
        _alternate2RowBackgroundSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_Alternate2RowBackgroundCount)
      {
        _alternate2RowBackgroundCount = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_RowBorderSymbol)
      {
        _rowBorderSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_CustomWhereClause)
      {
        _customWhereClause = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultTableFrameField)
      {
        _defaultTableFrameField = reader.ReadCIMElement<CIMTableFrameField>();
        return true;
      }
      if (reader.Name == _xml_element_BalanceColumns)
      {
        // Boolean is the same type as bool; both booleans read this way.
        _balanceColumns = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_RowLimit)
      {
        _rowLimit = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_ShowHeadings)
      {
        _showHeadings = reader.ReadBasicElement<Boolean>();
        return true;
      }
      // False means neither the base nor this class knew the element. Members never seen in the
      // input keep whatever value the instance already had, such as the initializers on a new
      // object.
      return false;
    }

    ///<summary>Serialize this instance using an XmlWriter.</summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base members are written first, then all 26 table-frame elements in declaration order.
      // ReadXmlElement matches each element by name, so it does not rely on this order.
      base.WriteXmlElements(writer);
      // Fields goes through the array writer; every other member goes through the WriteElement
      // overload for its type.
      writer.WriteArrayElement<CIMTableFrameField>(_xml_element_Fields, _fields);
      writer.WriteElement(_xml_element_MapMemberURI, _mapMemberURI);
      writer.WriteElement(_xml_element_FillingStrategy, _fillingStrategy);
      writer.WriteElement(_xml_element_FittingStrategy, _fittingStrategy);
      writer.WriteElement(_xml_element_Columns, _columns);
      writer.WriteElement(_xml_element_MinFontSize, _minFontSize);
      writer.WriteElement(_xml_element_VerticalTextGap, _verticalTextGap);
      writer.WriteElement(_xml_element_HorizontalTextGap, _horizontalTextGap);
      writer.WriteElement(_xml_element_HeadingGap, _headingGap);
      writer.WriteElement(_xml_element_RowGap, _rowGap);
      writer.WriteElement(_xml_element_FieldGap, _fieldGap);
      writer.WriteElement(_xml_element_ColumnGap, _columnGap);
      writer.WriteElement(_xml_element_HeadingBackgroundSymbol, _headingBackgroundSymbol);
      writer.WriteElement(_xml_element_HeadingBorderSymbol, _headingBorderSymbol);
      writer.WriteElement(_xml_element_HeadingLineSymbol, _headingLineSymbol);
      writer.WriteElement(_xml_element_ColumnBorderSymbol, _columnBorderSymbol);
      writer.WriteElement(_xml_element_Alternate1RowBackgroundSymbol, _alternate1RowBackgroundSymbol);
      writer.WriteElement(_xml_element_Alternate1RowBackgroundCount, _alternate1RowBackgroundCount);
      writer.WriteElement(_xml_element_Alternate2RowBackgroundSymbol, _alternate2RowBackgroundSymbol);
      writer.WriteElement(_xml_element_Alternate2RowBackgroundCount, _alternate2RowBackgroundCount);
      writer.WriteElement(_xml_element_RowBorderSymbol, _rowBorderSymbol);
      writer.WriteElement(_xml_element_CustomWhereClause, _customWhereClause);
      writer.WriteElement(_xml_element_DefaultTableFrameField, _defaultTableFrameField);
      writer.WriteElement(_xml_element_BalanceColumns, _balanceColumns);
      writer.WriteElement(_xml_element_RowLimit, _rowLimit);
      writer.WriteElement(_xml_element_ShowHeadings, _showHeadings);
    }
    #endregion ICIMXMLSerializable Overrides

    #region IJSONSerializable Overrides

    ///<summary>Serialize this instance using a JSON object and settings.</summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // Base properties go onto the JObject first, then each table-frame property under its
      // camel-case JSON name.
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_fields, _fields, settings);
      // The two string members use an overload that takes true in place of the settings object.
      jObject.AddValueProperty(_json_property_mapMemberURI, _mapMemberURI, true);
      // Enums are stored as their member names from ToString, so renaming a member of either
      // strategy enum changes the JSON text, while the binary form depends on the numeric values
      // instead.
      jObject[_json_property_fillingStrategy] = _fillingStrategy.ToString();
      jObject[_json_property_fittingStrategy] = _fittingStrategy.ToString();
      // The fourth argument is the default that matches the field initializer: 1 for columns, 0
      // for the font size, counts and row limit, 2 for each gap, and true for the two booleans.
      jObject.AddValueProperty(_json_property_columns, _columns, 1, settings);
      jObject.AddValueProperty(_json_property_minFontSize, _minFontSize, 0, settings);
      jObject.AddValueProperty(_json_property_verticalTextGap, _verticalTextGap, 2, settings);
      jObject.AddValueProperty(_json_property_horizontalTextGap, _horizontalTextGap, 2, settings);
      jObject.AddValueProperty(_json_property_headingGap, _headingGap, 2, settings);
      jObject.AddValueProperty(_json_property_rowGap, _rowGap, 2, settings);
      jObject.AddValueProperty(_json_property_fieldGap, _fieldGap, 2, settings);
      jObject.AddValueProperty(_json_property_columnGap, _columnGap, 2, settings);
      jObject.AddCIMObjectProperty(_json_property_headingBackgroundSymbol, _headingBackgroundSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_headingBorderSymbol, _headingBorderSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_headingLineSymbol, _headingLineSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_columnBorderSymbol, _columnBorderSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_alternate1RowBackgroundSymbol, _alternate1RowBackgroundSymbol, settings);
      jObject.AddValueProperty(_json_property_alternate1RowBackgroundCount, _alternate1RowBackgroundCount, 0, settings);
      jObject.AddCIMObjectProperty(_json_property_alternate2RowBackgroundSymbol, _alternate2RowBackgroundSymbol, settings);
      jObject.AddValueProperty(_json_property_alternate2RowBackgroundCount, _alternate2RowBackgroundCount, 0, settings);
      jObject.AddCIMObjectProperty(_json_property_rowBorderSymbol, _rowBorderSymbol, settings);
      jObject.AddValueProperty(_json_property_customWhereClause, _customWhereClause, true);
      jObject.AddCIMObjectProperty(_json_property_defaultTableFrameField, _defaultTableFrameField, settings);
      jObject.AddValueProperty(_json_property_balanceColumns, _balanceColumns, true, settings);
      jObject.AddValueProperty(_json_property_rowLimit, _rowLimit, 0, settings);
      jObject.AddValueProperty(_json_property_showHeadings, _showHeadings, true, settings);
    }

    ///<summary> Deserialize the supplied JSON object using the supplied settings.</summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Reads base members first, then each table-frame member by its JSON name into the field by
      // reference. This bypasses the setters, so no change notifications are raised.
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_fields, ref _fields, settings);
      jObject.TrySetSimpleMember(_json_property_mapMemberURI, ref _mapMemberURI);
      // Enums are looked up by the member names that Serialize writes through ToString.
      jObject.TrySetEnumMember<TableFrameFillingStrategy>(_json_property_fillingStrategy, ref _fillingStrategy);
      jObject.TrySetEnumMember<TableFrameFittingStrategy>(_json_property_fittingStrategy, ref _fittingStrategy);
      jObject.TrySetSimpleMember(_json_property_columns, ref _columns);
      jObject.TrySetSimpleMember(_json_property_minFontSize, ref _minFontSize);
      jObject.TrySetSimpleMember(_json_property_verticalTextGap, ref _verticalTextGap);
      jObject.TrySetSimpleMember(_json_property_horizontalTextGap, ref _horizontalTextGap);
      jObject.TrySetSimpleMember(_json_property_headingGap, ref _headingGap);
      jObject.TrySetSimpleMember(_json_property_rowGap, ref _rowGap);
      jObject.TrySetSimpleMember(_json_property_fieldGap, ref _fieldGap);
      jObject.TrySetSimpleMember(_json_property_columnGap, ref _columnGap);
      jObject.TrySetCIMObjectMember(_json_property_headingBackgroundSymbol, ref _headingBackgroundSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_headingBorderSymbol, ref _headingBorderSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_headingLineSymbol, ref _headingLineSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_columnBorderSymbol, ref _columnBorderSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_alternate1RowBackgroundSymbol, ref _alternate1RowBackgroundSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_alternate1RowBackgroundCount, ref _alternate1RowBackgroundCount);
      jObject.TrySetCIMObjectMember(_json_property_alternate2RowBackgroundSymbol, ref _alternate2RowBackgroundSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_alternate2RowBackgroundCount, ref _alternate2RowBackgroundCount);
      jObject.TrySetCIMObjectMember(_json_property_rowBorderSymbol, ref _rowBorderSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_customWhereClause, ref _customWhereClause);
      jObject.TrySetCIMObjectMember(_json_property_defaultTableFrameField, ref _defaultTableFrameField, settings);
      jObject.TrySetSimpleMember(_json_property_balanceColumns, ref _balanceColumns);
      jObject.TrySetSimpleMember(_json_property_rowLimit, ref _rowLimit);
      jObject.TrySetSimpleMember(_json_property_showHeadings, ref _showHeadings);
    }
#region Private Consts
    /// <summary>
    /// JSON names are the XML names with the first letter lowered, so Alternate1RowBackgroundCount
    /// becomes alternate1RowBackgroundCount. Serialize and Deserialize must use the same constant
    /// for a member to round-trip.
    /// </summary>
    private const string _json_property_fields = "fields";
    private const string _json_property_mapMemberURI = "mapMemberURI";
    private const string _json_property_fillingStrategy = "fillingStrategy";
    private const string _json_property_fittingStrategy = "fittingStrategy";
    private const string _json_property_columns = "columns";
    private const string _json_property_minFontSize = "minFontSize";
    private const string _json_property_verticalTextGap = "verticalTextGap";
    private const string _json_property_horizontalTextGap = "horizontalTextGap";
    private const string _json_property_headingGap = "headingGap";
    private const string _json_property_rowGap = "rowGap";
    private const string _json_property_fieldGap = "fieldGap";
    private const string _json_property_columnGap = "columnGap";
    private const string _json_property_headingBackgroundSymbol = "headingBackgroundSymbol";
    private const string _json_property_headingBorderSymbol = "headingBorderSymbol";
    private const string _json_property_headingLineSymbol = "headingLineSymbol";
    private const string _json_property_columnBorderSymbol = "columnBorderSymbol";
    private const string _json_property_alternate1RowBackgroundSymbol = "alternate1RowBackgroundSymbol";
    private const string _json_property_alternate1RowBackgroundCount = "alternate1RowBackgroundCount";
    private const string _json_property_alternate2RowBackgroundSymbol = "alternate2RowBackgroundSymbol";
    private const string _json_property_alternate2RowBackgroundCount = "alternate2RowBackgroundCount";
    private const string _json_property_rowBorderSymbol = "rowBorderSymbol";
    private const string _json_property_customWhereClause = "customWhereClause";
    private const string _json_property_defaultTableFrameField = "defaultTableFrameField";
    private const string _json_property_balanceColumns = "balanceColumns";
    private const string _json_property_rowLimit = "rowLimit";
    private const string _json_property_showHeadings = "showHeadings";
#endregion

    #endregion IJSONSerializable Overrides

    #region JSON Extension Methods

    ///<summary> Create a <see cref = "CIMTableFrame" /> object from a JSON string.</summary>
    /// <remarks> No deserialization settings provided, default will be used.</remarks>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Correct - static creator reflecting instance don't start with 'this'")]
    public static CIMTableFrame FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // A null settings argument is passed straight through to the shared helper along with the
      // target type.
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMTableFrame>(json, settings);
    }

    ///<summary>Serialize this item to a JSON string format.</summary>
    /// <remarks> No serialization settings provided, default will be used.</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Passes this instance and the possibly null settings to the shared helper.
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    #endregion JSON Extension Methods

    #region Cloneable Methods

    ///<summary>Create a deep clone of this object.</summary>
    public CIMTableFrame Clone()
    {
      // Copying is delegated to a shared helper; this class copies no members itself.
      return ProJsonUtils.Clone(this);
    }

    #endregion Cloneable Methods

    #region Binary Serialization API

    #region Private Consts
    /// <summary>
    /// Identifies this type in the binary form. new hides the base class's CLSID, so Serialize
    /// writes the table-frame identifier rather than the base one.
    /// </summary>
    internal new static Guid CLSID { get; } = new System.Guid(0x44577C05, 0x01EC, 0x4E43, 0x9B, 0x47, 0x0D, 0xA7, 0x39, 0x33, 0x41, 0xE4);
    #endregion
    
    ///<summary>Deserialize the supplied reader (using the supplied settings) to set the properties of this instance.</summary>
    /// <remarks> CLSID will not be read. </remarks>
    internal override void Deserialize(BinaryReader reader)
    {
      // The CLSID must already have been consumed. Reading starts with the base members and then
      // follows exactly the order Serialize writes, because the format carries no names or tags to
      // match on.
      base.Deserialize(reader);

      // The array helper assigns through ref, as the JSON reader does.
      BinaryUtil.ReadCIMObjectArray<CIMTableFrameField>(ref _fields, reader);
      // Strings use the character-count size type on both sides. Reading with another size type
      // would misread the length prefix and shift every later value.
      _mapMemberURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Enum values are read as raw Int32 and cast without a range check, so an unknown number
      // becomes an undefined enum value rather than an error.
      _fillingStrategy = (TableFrameFillingStrategy)reader.ReadInt32();
      _fittingStrategy = (TableFrameFittingStrategy)reader.ReadInt32();
      _columns = reader.ReadInt32();
      // Seven doubles follow, from the minimum font size to the column gap, taking 7 × 8 = 56
      // bytes.
      _minFontSize = reader.ReadDouble();
      _verticalTextGap = reader.ReadDouble();
      _horizontalTextGap = reader.ReadDouble();
      _headingGap = reader.ReadDouble();
      _rowGap = reader.ReadDouble();
      _fieldGap = reader.ReadDouble();
      _columnGap = reader.ReadDouble();
      // Each symbol is read as a general CIM object and cast with as, so a stored object of
      // another type yields null.
      _headingBackgroundSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _headingBorderSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _headingLineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _columnBorderSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _alternate1RowBackgroundSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // Each alternate count sits right after its own symbol, matching the write order.
      _alternate1RowBackgroundCount = reader.ReadInt32();
      _alternate2RowBackgroundSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _alternate2RowBackgroundCount = reader.ReadInt32();
      _rowBorderSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _customWhereClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultTableFrameField = BinaryUtil.ReadCIMObject(reader) as CIMTableFrameField;
      // Both booleans use the variant-bool reader with true as its second argument. The row limit
      // between them is a plain Int32.
      _balanceColumns = BinaryUtil.ReadVariantBool(reader, true);
      _rowLimit = reader.ReadInt32();
      _showHeadings = BinaryUtil.ReadVariantBool(reader, true);
    }

    ///<summary>Serialize this instance using an <see cref="System.IO.BinaryWriter"/>.</summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only when requested. base.Serialize is then called with false, so a
      // single identifier, this class's, leads the record.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer); //serialize CLSID

      base.Serialize(writer, false);

      // The write order below is the binary format itself and must stay in step with
      // Deserialize(BinaryReader) line for line. Inserting a member in one and not the other
      // shifts every value read after it.
      BinaryUtil.WriteCIMObjectArray<CIMTableFrameField>(_fields, writer);
      BinaryUtil.WriteString(_mapMemberURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Enums are written as their Int32 values, 4 bytes each, so renumbering an enum member
      // changes how existing binary data is read.
      writer.Write((int)_fillingStrategy);
      writer.Write((int)_fittingStrategy);
      // With default settings, this writes 1, then MinFontSize 0 and six gaps of 2.0, all as
      // fixed-width values.
      writer.Write(_columns);
      writer.Write(_minFontSize);
      writer.Write(_verticalTextGap);
      writer.Write(_horizontalTextGap);
      writer.Write(_headingGap);
      writer.Write(_rowGap);
      writer.Write(_fieldGap);
      writer.Write(_columnGap);
      BinaryUtil.WriteCIMObject(_headingBackgroundSymbol, writer);
      BinaryUtil.WriteCIMObject(_headingBorderSymbol, writer);
      BinaryUtil.WriteCIMObject(_headingLineSymbol, writer);
      BinaryUtil.WriteCIMObject(_columnBorderSymbol, writer);
      BinaryUtil.WriteCIMObject(_alternate1RowBackgroundSymbol, writer);
      // Each count is written right after its symbol, so its position depends on the symbol before
      // it.
      writer.Write(_alternate1RowBackgroundCount);
      BinaryUtil.WriteCIMObject(_alternate2RowBackgroundSymbol, writer);
      writer.Write(_alternate2RowBackgroundCount);
      BinaryUtil.WriteCIMObject(_rowBorderSymbol, writer);
      BinaryUtil.WriteString(_customWhereClause, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_defaultTableFrameField, writer);
      // Booleans go through the variant-bool writer rather than BinaryWriter.Write(bool), and
      // Deserialize reads them back with the matching variant-bool reader.
      BinaryUtil.WriteVariantBool(_balanceColumns, writer);
      writer.Write(_rowLimit);
      BinaryUtil.WriteVariantBool(_showHeadings, writer);
    }

    #endregion
  }
}
