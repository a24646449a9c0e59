using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using SCG = System.Collections.Generic;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Media defintion Base Class
  /// </summary>
  ///<remarks>[Supported in ArcGIS Pro 2.4 and later]</remarks> 
  public abstract class CIMMediaInfo : CIMObject
  {
    //CIM element names
    private const string _xml_element_Row = "Row";
    /// <summary>
    /// These names are also passed to RaisePropertyChanged, so they are the property names
    /// listeners see.
    /// </summary>
    private const string _xml_element_Column = "Column";
    private const string _xml_element_RefreshRate = "RefreshRate";
    private const string _xml_element_RefreshRateUnit = "RefreshRateUnit";
    private const string _xml_element_RowSpan = "RowSpan";
    private const string _xml_element_ColumnSpan = "ColumnSpan";
    private const string _xml_element_IsCarousel = "IsCarousel";

    //CIM json properties
    private const string _json_property_row = "row";
    private const string _json_property_column = "column";
    private const string _json_property_refreshRate = "refreshRate";
    private const string _json_property_refreshRateUnit = "refreshRateUnit";
    private const string _json_property_rowSpan = "rowSpan";
    private const string _json_property_columnSpan = "columnSpan";
    private const string _json_property_isCarousel = "isCarousel";

    //Properties
    private int _row;
    private int _column;
    private double _refreshRate;
    /// <summary>
    /// Seconds is the default unit, so an instance read from input that never sets the unit keeps
    /// seconds.
    /// </summary>
    private esriTimeUnits _refreshRateUnit = esriTimeUnits.esriTimeUnitsSeconds;
    /// <summary>
    /// Spans start at 1, one cell each way; XML, JSON and binary input without span values leaves 1
    /// in place.
    /// </summary>
    private int _rowSpan = 1;
    private int _columnSpan = 1;
    private bool _isCarousel;
    #region Public Properties

    /// <summary>
    /// CIM row of the location of the first cell the media starts on.
    /// </summary>
    ///<remarks>[Supported in ArcGIS Pro 2.4 and later]</remarks> 
    public int Row
    {
      get { return _row; }
      set
      {
        _row = value;
        RaisePropertyChanged(_xml_element_Row);
      }
    }
    /// <summary>
    /// CIM column of the location of the first cell the media starts on.
    /// </summary>
    ///<remarks>[Supported in ArcGIS Pro 2.4 and later]</remarks> 
    public int Column
    {
      get { return _column; }
      set
      {
        _column = value;
        RaisePropertyChanged(_xml_element_Column);
      }
    }
    /// <summary>
    /// Refresh time, in the unit given by <see cref="RefreshRateUnit"/>.
    /// </summary>
    ///<remarks>[Supported in ArcGIS Pro 2.4 and later]</remarks> 
    public double RefreshRate
    {
      get { return _refreshRate; }
      set
      {
        _refreshRate = value;
        RaisePropertyChanged(_xml_element_RefreshRate);
      }
    }
    /// <summary>
    /// Time unit for the refresh rate.
    /// </summary>
    public esriTimeUnits RefreshRateUnit
    {
      get { return _refreshRateUnit; }
      set
      {
        _refreshRateUnit = value;
        RaisePropertyChanged(_xml_element_RefreshRateUnit);
      }
    }

    /// <summary>
    /// The row span of the defined element.
    /// </summary>
    ///<remarks>[Supported in ArcGIS Pro 3.1 and later]</remarks> 
    public int RowSpan
    {
      get { return _rowSpan; }
      set
      {
        _rowSpan = value;
        RaisePropertyChanged( _xml_element_RowSpan );
      }
    }

    /// <summary>
    /// The column span of the defined element.
    /// </summary>
    ///<remarks>[Supported in ArcGIS Pro 3.1 and later]</remarks> 
    public int ColumnSpan
    {
      get { return _columnSpan; }
      set
      {
        _columnSpan = value;
        RaisePropertyChanged( _xml_element_ColumnSpan );
      }
    }

    /// <summary>
    /// Specifies if the media content is shown in a carousel.
    /// </summary>
    ///<remarks>[Supported in ArcGIS Pro 2.4 and later. Deprecated in ArcGIS Pro 3.2.]</remarks> 
    [Obsolete("IsCarousel is deprecated at 3.2. This property is obsolete.")]
    public bool IsCarousel
    {
      get { return _isCarousel; }
      set
      {
        _isCarousel = value;
        RaisePropertyChanged(_xml_element_IsCarousel);
      }
    }    
    #endregion Public Properties

    #region Serialization
    /// <exclude />
    ///<summary>Reads a single XML element plus contents.</summary>
    ///<param name="reader">The XML reader.</param>
    ///<returns>true if the reader reads and handles the requested element; false if the element is not handled.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // give the base class a chance first
      if (base.ReadXmlElement(reader))
        return true;

      // Each grid and refresh field is matched by element name; anything unmatched returns false
      // for the caller to handle.
      if (reader.Name == _xml_element_Row)
      {
        _row = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Column)
      {
        _column = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_RefreshRate)
      {
        _refreshRate = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_RefreshRateUnit)
      {
        _refreshRateUnit = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }
      if ( reader.Name == _xml_element_RowSpan )
      {
        _rowSpan = reader.ReadBasicElement<int>();
        return true;
      } 
      if ( reader.Name == _xml_element_ColumnSpan )
      {
        _columnSpan = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_IsCarousel)
      {
        _isCarousel = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Row, _row, false);
      writer.WriteElement(_xml_element_Column, _column, false);
      writer.WriteElement(_xml_element_RefreshRate, _refreshRate, false);
      writer.WriteElement(_xml_element_RefreshRateUnit, _refreshRateUnit, false);
      writer.WriteElement( _xml_element_RowSpan, _rowSpan, false );
      writer.WriteElement( _xml_element_ColumnSpan, _columnSpan, false );
      writer.WriteElement(_xml_element_IsCarousel, _isCarousel, false);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The third argument is the default; with suitable settings a value equal to it may be left
      // out, and it must agree with the field initializers or a left-out value comes back
      // different. Example: rowSpan 1 can be dropped and reads back as 1.
      jObject.AddValueProperty(_json_property_row, _row, 0, settings);
      jObject.AddValueProperty(_json_property_column, _column, 0, settings);
      jObject.AddValueProperty(_json_property_refreshRate, _refreshRate, 0.0, settings);
      // The unit is always written, as its enum name and not its number, and is read back by name
      // through TrySetEnumMember.
      jObject[_json_property_refreshRateUnit] = _refreshRateUnit.ToString();
      jObject.AddValueProperty( _json_property_rowSpan, _rowSpan, 1, settings ); 
      jObject.AddValueProperty( _json_property_columnSpan, _columnSpan, 1, settings); 
      jObject.AddValueProperty(_json_property_isCarousel, _isCarousel, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_row, ref _row);
      jObject.TrySetSimpleMember(_json_property_column, ref _column);
      jObject.TrySetSimpleMember(_json_property_refreshRate, ref _refreshRate);
      jObject.TrySetEnumMember(_json_property_refreshRateUnit, ref _refreshRateUnit);
      jObject.TrySetSimpleMember( _json_property_rowSpan, ref _rowSpan );
      jObject.TrySetSimpleMember( _json_property_columnSpan, ref _columnSpan );
      jObject.TrySetSimpleMember(_json_property_isCarousel, ref _isCarousel);
    }

    #endregion Serialization

    #region Binary
    /// <summary>
    /// The field order here must match Serialize byte for byte: row, column, rate, unit, row span,
    /// column span, carousel flag.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _row = reader.ReadInt32();
      _column = reader.ReadInt32();
      _refreshRate = reader.ReadDouble();
      // The unit is stored as a 32-bit integer and cast back with no range check, so a number
      // outside the enum still becomes a value of it.
      _refreshRateUnit = (esriTimeUnits)reader.ReadInt32();
      _rowSpan = reader.ReadInt32();
      _columnSpan = reader.ReadInt32();
      _isCarousel = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// The base class takes no type id of its own; writeCLSID is ignored here and derived classes
    /// write their id before calling in.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);

      // Writing the unit through Convert.ToInt32 keeps it at four bytes, the width ReadInt32
      // expects.
      writer.Write(_row);
      writer.Write(_column);
      writer.Write(_refreshRate);
      writer.Write(Convert.ToInt32(_refreshRateUnit));
      writer.Write(_rowSpan);
      writer.Write(_columnSpan);
      BinaryUtil.WriteVariantBool(_isCarousel, writer);
    }
    #endregion Binary
  }
}
