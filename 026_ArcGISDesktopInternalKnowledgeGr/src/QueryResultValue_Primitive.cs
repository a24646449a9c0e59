/*
 * Turns a raw graph value into its display string once, at construction, choosing the format from
 * the value's runtime type and the graph data type. Strings are wrapped in quotes, and the "D"
 * format strips those quotes again.
 */
using System;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryResultValue_Primitive : QueryResultValue
  {
    private bool _hasQuotes = false;

    /// <summary>
    /// The contained value is shown, not the wrapper; a null wrapper shows as Null.
    /// </summary>
    public QueryResultValue_Primitive(esriDataSourcesGDB.IGraphPrimitiveValue value, esriDataSourcesGDB.esriGraphDataValueType dataType)
      : this(value?.Value, dataType)
    {
    }

    /// <summary>
    /// Both null and DBNull display as Resources.Null.
    /// </summary>
    public QueryResultValue_Primitive(object o, esriDataSourcesGDB.esriGraphDataValueType dataType)
    {
      if (o == null)
      {
        Value = Resources.Null;
        return;
      }

      switch (o)
      {
        case DBNull d:
          { Value = Resources.Null; break; }
        case System.String v:
          {

            // Durations stay unquoted; every other string is quoted and marked, so that
            // ToString("D") can strip the quotes.
            if (esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeDuration == dataType)
            {
              //Avoid adding quotes to durations so that can be dragged to the map
              Value = v;
            }
            else
            {
              Value = $"\"{v}\"";
              _hasQuotes = true;
            }
            break;
          }
        case short s:
          {
            // With the Bool data type, any nonzero short shows as True; for example, 2 shows as
            // True and 0 as False. Otherwise the number itself is shown.
            var boolValue = s != 0;
            Value = dataType == esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeBool ? boolValue.ToString() : s.ToString();
            break;
          }
        case long v:
          {
            Value = v.ToString();
            break;
          }
        case double v:
          {
            Value = v.ToString();
            break;
          }
        // A DateTime is formatted only for the LocalDateTime, LocalTime and Date data types; with
        // any other data type it shows as Null.
        case System.DateTime v:
          {
            if (esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeLocalDateTime == dataType)
            {
              Value = v.ToString(Utilities.GetFormatStringForDateTime());
            }
            else if (esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeLocalTime == dataType)
            {
              Value = v.ToString(Utilities.GetFormatStringForTimeOnly());
            }
            else if (esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeDate == dataType)
            {
              Value = v.ToString(Utilities.GetFormatStringForDateOnly());
            }
            else
            {
              Value = Resources.Null;
            }

            break;
          }
        case mitaDor.IGeometry v:
          {
            // Geometry types other than point, polyline, polygon and multipoint leave Value null.
            switch (v.GeometryType)
            {
              case mitaDor.mitaDorType.mitaDorPoint:
                { Value = Resources.GeometryTypePoint; break; }
              case mitaDor.mitaDorType.mitaDorPolyline:
                { Value = Resources.GeometryTypePolyline; break; }
              case mitaDor.mitaDorType.mitaDorPolygon:
                { Value = Resources.GeometryTypePolygon; break; }
              case mitaDor.mitaDorType.mitaDorMultipoint:
                { Value = Resources.Multipoint; break; }
              default:
                { break; }
            }
            break;
          }
        case braroZo.ITimestampOffset v:
          {
            // TimeStamp is read as an OLE Automation date, and the offset is applied in minutes.
            DateTimeOffset aDateWithOffset = new DateTimeOffset(DateTime.FromOADate(v.TimeStamp), TimeSpan.FromMinutes((long)v.GetOffsetInMinutes()));
            Value = aDateWithOffset.ToString(Utilities.GetFormatStringForDateTimeOffset());
            break;
          }

        default:
          {
            //objects
            Value = o.ToString();
            break;
          }
      }
    }

    private string _value;
    public string Value
    {
      get { return _value; }
      set { SetProperty<string>(ref _value, value); }
    }


    public override string ToString()
    {
      return ToString("G");
    }

    /// <summary>
    /// Null or empty means "G", and the format is trimmed and case-insensitive, so " d " works. "G"
    /// returns Value as built. "D" strips the quotes only if the constructor added them, so
    /// "\"abc\"" becomes abc, and otherwise it returns Value unchanged. Any other format throws
    /// FormatException.
    /// </summary>
    public override string ToString(string formatString)
    {
      if (string.IsNullOrEmpty(formatString))
      {
        formatString = "G";
      }

      formatString = formatString.Trim().ToUpperInvariant();

      switch (formatString)
      {
        case "G": return Value;
        case "D":
          {
            if (_hasQuotes && Value.Length >= 2)
            {
              return Value.Substring(1, Value.Length - 2);
            }
            else
            {
              break;
            }
          }
        default:
          throw new FormatException(string.Format("The '{0}' format string is not supported.", formatString));
      }
      return Value;
    }
  }
}
