/*
 * Defines the fields common to every chart series: naming, the field lists, the where clause,
 * labels, axis assignment, colour, aggregation, sort types, visibility, label text, the
 * multi-series flag and locations. It also supplies the XML read and write steps that each
 * subclass calls first. Every setter stores the value and raises a notification whose name is the
 * matching element constant, while ReadXmlElement assigns fields without notifying. Reading
 * dispatches on the element name, so input order is free. Writing always emits all sixteen
 * elements in a fixed order after those of CIMObject.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Abstract, so it is only created through a subclass; the subclasses here supply FromXml and
  /// ToXml that return their own type.
  /// </summary>
  public abstract class CIMChartSeries : ArcGIS.Core.CIM.CIMObject
  {
    /// <summary>
    /// Each constant doubles as the XML element name and the notification name, so they must stay
    /// equal to the property names for listeners keyed on property names.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_UniqueName = "UniqueName";
    private const string _xml_element_Fields = "Fields";
    private const string _xml_element_OrderFields = "OrderFields";
    private const string _xml_element_GroupFields = "GroupFields";
    private const string _xml_element_WhereClause = "WhereClause";
    private const string _xml_element_ShowLabels = "ShowLabels";
    private const string _xml_element_HorizontalAxis = "HorizontalAxis";
    private const string _xml_element_VerticalAxis = "VerticalAxis";
    private const string _xml_element_ColorType = "ColorType";
    private const string _xml_element_FieldAggregation = "FieldAggregation";
    private const string _xml_element_OrderFieldsSortTypes = "OrderFieldsSortTypes";
    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_DataLabelText = "DataLabelText";
    private const string _xml_element_MultiSeries = "MultiSeries";
    private const string _xml_element_Locations = "Locations";

    #region Private Members
    
    private string _name;
    private string _uniqueName;
    /// <summary>
    /// The five string and int arrays are read with ReadCIMSimpleArrayElement, while Locations, an
    /// array of CIM objects, uses ReadCIMArrayElement.
    /// </summary>
    private string[] _fields;
    private string[] _orderFields;
    private string[] _groupFields;
    private string _whereClause;
    private bool _showLabels;
    /// <summary>
    /// A new series starts with HorizontalAxis 0 and VerticalAxis 1; an input without these
    /// elements keeps those values.
    /// </summary>
    private int _horizontalAxis;
    private int _verticalAxis = 1;
    private ChartColorType _colorType;
    private string[] _fieldAggregation;
    private int[] _orderFieldsSortTypes;
    /// <summary>
    /// Starts as true, so a series is visible unless a Visible element or the setter says
    /// otherwise.
    /// </summary>
    private bool _visible = true;
    private CIMChartTextProperties _dataLabelText;
    private bool _multiSeries;
    private CIMChartLocationDefinition[] _locations;

    #endregion
    #region Public Properties

    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    public string UniqueName
    {
      get => _uniqueName;
      set
      {
        _uniqueName = value;
        RaisePropertyChanged(_xml_element_UniqueName);
      }
    }
    /// <summary>
    /// The setter keeps the caller's array reference, so changing an element of that array later
    /// alters the series without raising any notification; only assigning a new array notifies.
    /// </summary>
    public string[] Fields
    {
      get => _fields;
      set
      {
        _fields = value;
        RaisePropertyChanged(_xml_element_Fields);
      }
    }
    public string[] OrderFields
    {
      get => _orderFields;
      set
      {
        _orderFields = value;
        RaisePropertyChanged(_xml_element_OrderFields);
      }
    }
    public string[] GroupFields
    {
      get => _groupFields;
      set
      {
        _groupFields = value;
        RaisePropertyChanged(_xml_element_GroupFields);
      }
    }
    public string WhereClause
    {
      get => _whereClause;
      set
      {
        _whereClause = value;
        RaisePropertyChanged(_xml_element_WhereClause);
      }
    }
    public bool ShowLabels
    {
      get => _showLabels;
      set
      {
        _showLabels = value;
        RaisePropertyChanged(_xml_element_ShowLabels);
      }
    }
    public int HorizontalAxis
    {
      get => _horizontalAxis;
      set
      {
        _horizontalAxis = value;
        RaisePropertyChanged(_xml_element_HorizontalAxis);
      }
    }
    public int VerticalAxis
    {
      get => _verticalAxis;
      set
      {
        _verticalAxis = value;
        RaisePropertyChanged(_xml_element_VerticalAxis);
      }
    }
    public ChartColorType ColorType
    {
      get => _colorType;
      set
      {
        _colorType = value;
        RaisePropertyChanged(_xml_element_ColorType);
      }
    }
    public string[] FieldAggregation
    {
      get => _fieldAggregation;
      set
      {
        _fieldAggregation = value;
        RaisePropertyChanged(_xml_element_FieldAggregation);
      }
    }
    public int[] OrderFieldsSortTypes
    {
      get => _orderFieldsSortTypes;
      set
      {
        _orderFieldsSortTypes = value;
        RaisePropertyChanged(_xml_element_OrderFieldsSortTypes);
      }
    }
    public bool Visible
    {
      get => _visible;
      set
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }
    public CIMChartTextProperties DataLabelText
    {
      get => _dataLabelText;
      set
      {
        _dataLabelText = value;
        RaisePropertyChanged(_xml_element_DataLabelText);
      }
    }
    public bool MultiSeries
    {
      get => _multiSeries;
      set
      {
        _multiSeries = value;
        RaisePropertyChanged(_xml_element_MultiSeries);
      }
    }
    public CIMChartLocationDefinition[] Locations
    {
      get => _locations;
      set
      {
        _locations = value;
        RaisePropertyChanged(_xml_element_Locations);
      }
    }

    #endregion

    #region XML Serialization / Deserialization
    /// <summary>
    /// Each branch reads one element into its field and returns true. If the same name appears
    /// twice, the second read overwrites the first, so the last value wins. The final false tells
    /// the caller this class did not recognise the name.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // CIMObject gets the first chance at each element, which lets its own elements take
      // precedence over identically named ones here.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_UniqueName)
      {
        _uniqueName = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Fields)
      {
        // Fields, OrderFields and GroupFields are read the same way, as simple string arrays.
        _fields = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_OrderFields)
      {
        _orderFields = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_GroupFields)
      {
        _groupFields = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_WhereClause)
      {
        _whereClause = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_ShowLabels)
      {
        _showLabels = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_HorizontalAxis)
      {
        _horizontalAxis = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_VerticalAxis)
      {
        _verticalAxis = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_ColorType)
      {
        _colorType = reader.ReadBasicElement<ChartColorType>();
        return true;
      }
      else if (reader.Name == _xml_element_FieldAggregation)
      {
        _fieldAggregation = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_OrderFieldsSortTypes)
      {
        // Sort types are read as an int array, separate from the OrderFields strings; nothing here
        // relates the two lengths.
        _orderFieldsSortTypes = reader.ReadCIMSimpleArrayElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_DataLabelText)
      {
        _dataLabelText = reader.ReadCIMElement<CIMChartTextProperties>();
        return true;
      }
      else if (reader.Name == _xml_element_MultiSeries)
      {
        _multiSeries = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_Locations)
      {
        // Location definitions are full CIM objects, hence the CIM array reader rather than the
        // simple one.
        _locations = reader.ReadCIMArrayElement<CIMChartLocationDefinition>();
        return true;
      }

      return false;
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // CIMObject elements are written first so that subclass output follows base output in a
      // stable order.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteElement(_xml_element_UniqueName, _uniqueName, false);
      // Array fields go through WriteArrayElement and scalar or object fields through
      // WriteElement.
      writer.WriteArrayElement(_xml_element_Fields, _fields, false);
      writer.WriteArrayElement(_xml_element_OrderFields, _orderFields, false);
      writer.WriteArrayElement(_xml_element_GroupFields, _groupFields, false);
      writer.WriteElement(_xml_element_WhereClause, _whereClause, false);
      writer.WriteElement(_xml_element_ShowLabels, _showLabels, false);
      writer.WriteElement(_xml_element_HorizontalAxis, _horizontalAxis, false);
      writer.WriteElement(_xml_element_VerticalAxis, _verticalAxis, false);
      writer.WriteElement(_xml_element_ColorType, _colorType, false);
      writer.WriteArrayElement(_xml_element_FieldAggregation, _fieldAggregation, false);
      writer.WriteArrayElement(_xml_element_OrderFieldsSortTypes, _orderFieldsSortTypes, false);
      writer.WriteElement(_xml_element_Visible, _visible, false);
      writer.WriteElement(_xml_element_DataLabelText, _dataLabelText, false);
      writer.WriteElement(_xml_element_MultiSeries, _multiSeries, false);
      // Locations is written last; subclasses append their own elements after it.
      writer.WriteArrayElement(_xml_element_Locations, _locations, false);
    }
    #endregion
  }
}
