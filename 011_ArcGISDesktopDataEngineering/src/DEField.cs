/*
 * Holds one data field's metadata and its computed statistics as a bindable view model, and
 * derives from them the texts, title and colors shown for the field's mini chart. Statistics
 * arrive as strings through the property setters, and an empty string means the value has not been
 * calculated. UpdateInternalInfo turns the raw mini chart, mode and least-common strings into
 * display text through GetInfochart and GetTitle, and through CalculateTimeInterval for temporal
 * fields. The constructor fixes the default treat-as category and the chart flags from the field
 * type. Static helpers map field types to treat-as categories, icon resource keys and type labels,
 * and Reset clears the statistics and rebuilds the title.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataEngineering.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.DataEngineering
{
  /// <summary>
  /// Setters go through SetProperty so bound views are notified. Methods that assign backing fields
  /// directly, as GetInfochart, GetTitle and Reset do, must call NotifyPropertyChanged themselves.
  /// </summary>
  public class DEField : PropertyChangedBase, IDEFieldName
  {
    /// <summary>
    /// Bar chart labels longer than this are cut to this many characters and "..." is appended in
    /// GetInfochart. The value is static, so every instance shares it.
    /// </summary>
    static int _limitCharacters = 80;
    public static int LimitCharacters
    {
      get { return _limitCharacters; }
    }

    /// <summary>
    /// Formats a raw statistic string for display according to the field's type. A null field is
    /// treated as Integer, which is how GetInfochart formats frequencies. Empty input returns
    /// empty. For numeric types "inf" and "-inf" become localized resource strings. Any parse or
    /// format failure returns "" instead of throwing. Types that are neither numeric nor temporal,
    /// such as String, return the input unchanged.
    /// </summary>
    public static string GetValueFormatted(string value, IDEField field, bool highPrecision)
    {
      FieldType type = FieldType.Integer;
      if (field != null)
      {
        type = field.Type;
      }

      // This check comes first, so an empty string never reaches double.Parse or the date
      // formatter.
      if (value == "")
      {
        return "";
      }
      else if (type == FieldType.Integer || type == FieldType.SmallInteger || type == FieldType.BigInteger)
      {
        if (value == "inf")
        {
          return DEResources.inf;
        }
        else if (value == "-inf")
        {
          return DEResources.ninf;
        }
        // Integer types are also parsed as double with invariant culture, so they share
        // DoubleToString rendering with Single and Double. Text that double.Parse rejects yields
        // an empty string.
        try
        {
          return DEUtils.DoubleToString(double.Parse(value, CultureInfo.InvariantCulture));
        }
        catch
        {
          return "";
        }
      }
      else if (type == FieldType.Single || type == FieldType.Double)
      {
        if (value == "inf")
        {
          return DEResources.inf;
        }
        else if (value == "-inf")
        {
          return DEResources.ninf;
        }
        try
        {
          return DEUtils.DoubleToString(double.Parse(value, CultureInfo.InvariantCulture));
        }
        catch
        {
          return "";
        }
      }
      else if (type == FieldType.Date || type == FieldType.DateOnly || type == FieldType.TimeOnly || type == FieldType.TimestampOffset)
      {
        // Infinity markers have no date form, so they display as empty for temporal types.
        if (value == "-inf" || value == "inf")
        {
          return "";
        }
        try
        {
          // Date text is formatted with the current culture, while numbers above are parsed with
          // invariant culture. The high-precision flag is passed on to GetFormattedDate.
          return DEUtils.GetFormattedDate(value, CultureInfo.CurrentCulture, field, highPrecision);
        }
        catch
        {
          return "";
        }
      }
      else
      {
        return value;
      }
    }

    /// <summary>
    /// Builds the bar chart tooltip text, then the mode and least-common texts. It writes
    /// _infoMiniChart directly and notifies InfoMiniChart once at the end, while InfoModes and
    /// InfoLeastCommon go through their setters. When _count or _minichart is empty, only the chart
    /// text is cleared, and the mode texts keep their previous values.
    /// </summary>
    private void GetInfochart()
    {
      if (_count == "" || _minichart == "")
      {
        _infoMiniChart = "";
      }
      else
      {
        if (_minichart.Contains(DEUtils._key_BAR))
        {
          // A bar chart string must split on '|' into exactly three segments: a leading segment,
          // "DATA:" with ';'-separated values whose last entry is the total, and "LABELS:" with
          // one label per non-total value. Any other segment count leaves _infoMiniChart
          // unchanged.
          var arrayMini = _minichart.Split('|');
          if (arrayMini.Length == 3)
          {
            var arrayData = arrayMini[1].Replace("DATA:", "").Split(';');
            var arrayLabel = arrayMini[2].Replace("LABELS:", "").Split(';');

            string stringToAdd = "\n";
            string valueLast = arrayData[arrayData.Length - 1];
            double sum = 0;
            // Checks whether the current culture puts the percent sign before the number by
            // formatting a sample value with "P". For example, if the sample formats as "%12.35",
            // the line format is "%{0} "; otherwise it is "{0}% ".
            bool isPercentage = 0.12345.ToString("P")[0] == '%';
            string displayFormat = isPercentage ? "%{0} " : "{0}% ";
            try
            {
              // Worked example: DATA:30;20;100 with LABELS:A;B gives a total of 100, the lines
              // "30% A" and "20% B", and then, because 100 - 50 > 0, a "50% " line followed by the
              // OtherCategories text.
              double total = double.Parse(valueLast, CultureInfo.InvariantCulture);
              for (int index = 0; index < arrayData.Length - 1; index++)
              {
                double currentValue = double.Parse(arrayData[index], CultureInfo.InvariantCulture);
                sum += currentValue;

                // Each label is kept to one line. The label list is split on ';', so a literal
                // semicolon can only appear in a label through '‽', which is turned back into ';'
                // here.
                string label = arrayLabel[index].Replace("\n", " ").Replace("\r", " ").Replace("‽", ";");

                if (label.Length > _limitCharacters)
                {
                  label = label.Substring(0, _limitCharacters) + "...";
                }

                stringToAdd = stringToAdd + string.Format(displayFormat,DEUtils.DoubleToString((currentValue * 100) / total)) + label + "\n";
              }

              // The remainder line is added only when the listed bars sum to less than the total.
              // When they cover it exactly, no "other" entry appears.
              if ((total - sum) > 0)
              {
                stringToAdd = stringToAdd + string.Format(displayFormat, DEUtils.DoubleToString(((total - sum) * 100) / total)) + DEResources.OtherCategories;
              }
            }
            catch
            {
              _infoMiniChart = "";
            }
            // Drops the trailing newline so the tooltip does not end with an empty line. The
            // leading newline from the initial value is kept.
            if (stringToAdd.Length > 0)
            {
              _infoMiniChart = stringToAdd;
              if (stringToAdd[stringToAdd.Length - 1] == '\n')
              {
                _infoMiniChart = stringToAdd.Remove(stringToAdd.Length - 1);
              }
            }
            else
            {
              _infoMiniChart = stringToAdd;
            }
          }
        }

        LongDurationToolTipMode = true;
        // A mode string containing the multiple-list key holds several values tied for most
        // frequent, and ListValues renders them. Precision 1 is passed on as the high-precision
        // date flag.
        if (_mode.Contains(DEUtils._key__MultipleList__))
        {
          InfoModes = ListValues(_mode, _wField.Field, (_wField.Field.Precision == 1), out long totalElements);
          // If the number of tied values equals the non-null count, every value occurs exactly
          // once. For example, a count of "50" with 50 tied values replaces the list with a single
          // sentence.
          if (long.TryParse(_count, out long count) && count == totalElements)
          {
            InfoModes = DEResources.Everyvaluehasthesamefrequencyof1;
          }
        }
        else
        {
          // A single mode arrives as the value, the frequency key and then the frequency. Without
          // the key, the raw text is shown with frequency "0".
          string mode = _mode;
          string frequency = "0";
          if (mode.Contains(DEUtils._key___Freq___))
          {
            var arrayOfSplits = mode.Split(DEUtils._key___Freq___);
            mode = GetValueFormatted(arrayOfSplits[0], this.WField.Field, (this.WField.Field.Precision == 1));
            // The frequency is formatted with a null field, so it takes the Integer path and is
            // rendered as a number.
            frequency = GetValueFormatted(arrayOfSplits[1], null, false);
          }
          InfoModes = string.Format(DEResources.XhasTheFrequenceofY, mode.Replace("‽", ";"), frequency);
        }

        LongDurationToolTipLeastCommon = true;
        // Same handling as the mode above, applied to the least common values.
        if (_leastcommon.Contains(DEUtils._key__MultipleList__))
        {
          InfoLeastCommon = ListValues(_leastcommon, _wField.Field, (_wField.Field.Precision == 1), out long totalElements);
          if (long.TryParse(_count, out long count) && count == totalElements)
          {
            InfoLeastCommon = DEResources.Everyvaluehasthesamefrequencyof1;
          }
        }
        else
        {
          string leastCommon = _leastcommon;
          string frequency = "0";
          if (leastCommon.Contains(DEUtils._key___Freq___))
          {
            var arrayOfSplits = _leastcommon.Split(DEUtils._key___Freq___);
            leastCommon = GetValueFormatted(arrayOfSplits[0], this.WField.Field, (this.WField.Field.Precision == 1));
            frequency = GetValueFormatted(arrayOfSplits[1], null, false);
          }
          InfoLeastCommon = string.Format(DEResources.XhasTheFrequenceofY, leastCommon.Replace("‽", ";"), frequency);
        }
      }
      // A single notification is needed because _infoMiniChart was assigned directly, not through
      // its setter.
      NotifyPropertyChanged("InfoMiniChart");
    }

    /// <summary>
    /// Asks DEUtils.ValuesFromList for display strings plus the total number of tied values and
    /// their shared frequency. It returns a header sentence and then one value per line. A null
    /// result returns "".
    /// </summary>
    private static string ListValues(string input, IDEField field, bool highPrecision, out long totalElements)
    {
      FieldType type = field.Type;
      const int ELEMENTSTODISPLAY = 10;
      string[] valuesInfo = DEUtils.ValuesFromList(input, field, highPrecision, out totalElements, out long frequency);
      if (valuesInfo != null)
      {
        string lst = String.Join("\n", valuesInfo);
        string generic = string.Format(DEResources.ValuesHaveSameFrequency, totalElements, frequency);
        generic = generic + "\n" + lst;
        // The count of omitted values is appended only when more than ten values exist and exactly
        // ten were returned. For example, 25 tied values with ten listed adds OtherValues with 15.
        if ((totalElements > ELEMENTSTODISPLAY) && (valuesInfo.Length == ELEMENTSTODISPLAY))
        {
          string formatting = string.Format(DEResources.OtherValues, totalElements - ELEMENTSTODISPLAY);
          generic = generic + "\n" + formatting;
        }
        return generic;
      }
      else
      {
        return "";
      }
    }

    /// <summary>
    /// Chooses the tooltip title by chart kind, testing bar, histogram and line in that order. If
    /// none of the keys is present, the previous title stays. It uses NameToDisplay, so it depends
    /// on _viewAlias, and it notifies TitleMiniChart by hand.
    /// </summary>
    private void GetTitle()
    {
      if (_count == "" || _minichart == "")
      {
        _titleMiniChart = string.Format(DEResources.ChartNotCalculatedTooltip,NameToDisplay);
      }
      else if (_minichart.Contains(DEUtils._key_BAR))
      {
        _titleMiniChart = string.Format(DEResources.BarChartTooltip, NameToDisplay);
      }
      else if (_minichart.Contains(DEUtils._key_HISTOGRAM))
      {
        _titleMiniChart = string.Format(DEResources.HistogramTooltip, NameToDisplay);
      }
      else if (_minichart.Contains(DEUtils._key_LINE))
      {
        _titleMiniChart = string.Format(DEResources.LineChartTooltip, NameToDisplay);
      }
      NotifyPropertyChanged("TitleMiniChart");
    }

    /// <summary>
    /// The flag selects alias or name display and must be stored before GetTitle reads
    /// NameToDisplay. For temporal fields CalculateTimeInterval runs last, and when minimum and
    /// maximum are set its InfoMiniChart text replaces whatever GetInfochart produced.
    /// </summary>
    public void UpdateInternalInfo(bool value)
    {
      _viewAlias = value;
      GetInfochart();
      GetTitle();
      if (FieldType == FieldType.Date || FieldType == FieldType.DateOnly || FieldType == FieldType.TimeOnly || FieldType == FieldType.TimestampOffset)
      {
        CalculateTimeInterval();
      }
    }

    /// <summary>
    /// Picks the largest unit whose threshold the span exceeds, using 365-day years, 30-day months
    /// and 7-day weeks. For example, 45 days gives 45/30 = 1.5 months, 7200 seconds gives 2 hours,
    /// and 0.25 seconds gives 250 milliseconds. Thresholds are strict except for days and seconds,
    /// so exactly 365 days falls in the months branch as about 12.17.
    /// </summary>
    public static string GetInterval(TimeSpan span)
    {
      string interval;
      if (span.TotalDays > 365)
      {
        double years = span.TotalDays / 365;
        interval = string.Format("{0} {1}", DEUtils.DoubleToStringZeroRule(years), DEResources.Year);
      }
      else if (span.TotalDays > 30)
      {
        double months = span.TotalDays / 30;
        interval = string.Format("{0} {1}", DEUtils.DoubleToStringZeroRule(months), DEResources.Month);
      }
      else if (span.TotalDays > 7)
      {
        double weeks = span.TotalDays / 7;
        interval = string.Format("{0} {1}", DEUtils.DoubleToStringZeroRule(weeks), DEResources.Week);
      }
      else if (span.TotalDays >= 1)
      {
        double days = span.TotalDays;
        interval = string.Format("{0} {1}", DEUtils.DoubleToStringZeroRule(days), DEResources.Days);
      }
      else if (span.TotalSeconds > 3600)
      {
        double hours = span.TotalSeconds / 3600;
        interval = string.Format("{0} {1}", DEUtils.DoubleToStringZeroRule(hours), DEResources.Hours);
      }
      else if (span.TotalSeconds > 60)
      {
        double minutes = span.TotalSeconds / 60;
        interval = string.Format("{0} {1}", DEUtils.DoubleToStringZeroRule(minutes), DEResources.Minutes);
      }
      else if (span.TotalSeconds >= 1)
      {
        double seconds = span.TotalSeconds;
        interval = string.Format("{0} {1}", DEUtils.DoubleToStringZeroRule(seconds), DEResources.Seconds);
      }
      else if (span.TotalSeconds == 0)
      {
        double seconds = span.TotalSeconds;
        interval = string.Format("{0} {1}", DEUtils.DoubleToStringZeroRule(seconds), DEResources.Seconds);
      }
      else
      {
        double milliseconds = span.TotalSeconds;
        interval = string.Format("{0} {1}", DEUtils.DoubleToStringZeroRule(milliseconds * 1000), DEResources.Milliseconds);
      }
      return interval;
    }

    /// <summary>
    /// Sets a numeric bin-size text of range / 20. For example, a _range of "100" gives 5.
    /// double.Parse throws if _range is not an invariant-culture number, and nothing here catches
    /// it.
    /// </summary>
    private void CalculateInterval()
    {
      if (_minimum != "" && _maximum != "")
      {
        double diff = double.Parse(_range, CultureInfo.InvariantCulture);
        double temp = diff / 20;
        this.InfoMiniChart = string.Format(DEResources.Bin_size, DEUtils.DoubleToString(temp));
      }
    }

    /// <summary>
    /// Converts the minimum and maximum to DateTime using a type code derived from the field type
    /// and precision, then splits the span into 20 bins. For example, a 40-day span gives a bin of
    /// 2 days and a Range of about 1.33 months.
    /// </summary>
    private void CalculateTimeInterval()
    {
      if (_minimum != "" && _maximum != "")
      {
        if (_minimum == _maximum)
        {
          TimeSpan span = new TimeSpan(0, 0, 0);
          Range = DEField.GetInterval(span);
        }
        short type = DEUtils.GetDateType(_wField.Field.Type, (_wField.Field.Precision == 1));
        DateTime minPlus = DEUtils.GetDate(_minimum, type);
        DateTime maxPlus = DEUtils.GetDate(_maximum, type);
        var diff = maxPlus.Subtract(minPlus);
        TimeSpan temp = TimeSpan.FromSeconds(diff.TotalSeconds / 20);
        // With more than one distinct value, the text includes the bin count of 20 through the
        // Timeinterval format. With "0" or "1" distinct values, only the bare interval is shown.
        if (_numberuniquevalues != "1" && _numberuniquevalues != "0")
        {
          int limitTemporalBinSize = 20;
          this.InfoMiniChart = string.Format(DEResources.Timeinterval, limitTemporalBinSize, DEField.GetInterval(temp));
        }
        else
        {
          this.InfoMiniChart = DEField.GetInterval(temp);
        }
        Range = DEField.GetInterval(diff);
      }
    }

    private string _titleMiniChart = "";
    private string _infoMiniChart = "";
    /// <summary>
    /// This default is replaced by the constructor's origin argument, which Source returns.
    /// </summary>
    private string _origin = "Source";
    /// <summary>
    /// Chooses between alias and name for NameToDisplay. It is changed only through
    /// UpdateInternalInfo.
    /// </summary>
    private bool _viewAlias = false;
    private bool _isMappable = true;
    private string _infoModes = "";
    private string _infoLeastCommon = "";
    System.Windows.Visibility _visibility;
    private bool _isFromRaster;
    /// <summary>
    /// Starts from SetDefualtTreatAs in the constructor and can be changed through TreatFieldAs.
    /// CanBeAddedToStatistics and LongDurationToolTip read it.
    /// </summary>
    private ArcGIS.Core.CIM.DataEngineeringTreatFieldAsType _treatFieldAs;
    private bool _toCalculate = false;
    /// <summary>
    /// Fixed at construction and exposed read-only, so later changes to TreatFieldAs do not update
    /// these two flags.
    /// </summary>
    private bool _isChartable;
    private bool _isStatsViewChartButtonShown;

    #region Properties
    /// <summary>
    /// Statistics are stored as strings. An empty string means not calculated, which is why
    /// GetTitle and GetInfochart test _count and _minichart for "". The _minichart text contains a
    /// key that marks the chart kind.
    /// </summary>
    private string _minichart = "";
    private string _mean = "";
    private string _minimum = "";
    private string _maximum = "";
    private string _standarddeviation = "";
    private string _kurtosis = "";
    private string _skewness = "";
    private string _median = "";
    private string _firstquartile = "";
    private string _thirdquartile = "";
    private string _iqr = "";
    private string _count = "";
    private string _numberofnulls = "";
    private string _outliers = "";
    private string _mode = "";
    private string _numberuniquevalues = "";
    private string _leastcommon = "";
    private string _sum = "";
    private string _coefficientofvariation = "";
    private string _range = "";
    private string _rowCount = "";
    private string _timeInterval = "";
    private string _timeRange = "";

    public System.Windows.Visibility Visibility
    {
      get { return _visibility; }
      set
      {
        SetProperty(ref _visibility, value, () => Visibility);
      }
    }
   
    public bool IsMappable
    {
      get { return _isMappable; }
      set
      {
        SetProperty(ref _isMappable, value, () => IsMappable);
      }
    }

    public bool ToCalculate
    {
      get { return _toCalculate; }
      set
      {
        SetProperty(ref _toCalculate, value, () => ToCalculate);
      }
    }

    private int _indexID = 0;
    public int IndexID
    {
      get
      {
        return _indexID;
      }
      set
      {
        SetProperty(ref _indexID, value, () => IndexID);
      }
    }

    private bool _isSelectedInList;
    public bool IsSelectedInList 
    {
      get
      {
        return _isSelectedInList;
      }
      set
      {
        SetProperty(ref _isSelectedInList, value, () => IsSelectedInList);
      }
    }

    private bool _isSelectedInDataGrid;
    public bool IsSelectedInDataGrid
    {
      get
      {
        return _isSelectedInDataGrid;
      }
      set
      {
        SetProperty(ref _isSelectedInDataGrid, value, () => IsSelectedInDataGrid);        
      }
    }   
         
    /// <summary>
    /// True for any category other than UnSpecified. By default this excludes geometry, blob,
    /// raster, identifier and XML fields.
    /// </summary>
    public bool CanBeAddedToStatistics
    {
      get
      {
        return _treatFieldAs != DataEngineeringTreatFieldAsType.UnSpecified;
      }
    }

    /// <summary>
    /// Indicates whether the field can be presented in charts
    /// </summary>
    public bool IsChartable
    {
      get { return _isChartable; }
    }

    /// <summary>
    /// Indicates whether the "launch chart" button should be shown in a grid visible layout
    /// </summary>
    public bool IsStatsViewChartButtonShown
    {
      get { return _isStatsViewChartButtonShown; }
    }

    private bool _longDurationToolTipMode = false;
    public bool LongDurationToolTipMode
    {
      get
      {
        return _longDurationToolTipMode;
      }
      set
      {
        SetProperty(ref _longDurationToolTipMode, value, () => LongDurationToolTipMode);      
      }
    }

    private bool _longDurationToolTipLeastCommon = false;
    public bool LongDurationToolTipLeastCommon
    {
      get
      {
        return _longDurationToolTipLeastCommon;
      }
      set
      {
        SetProperty(ref _longDurationToolTipLeastCommon, value, () => LongDurationToolTipLeastCommon);
      }
    }

    /// <summary>
    /// False only when the field is treated as Quantitative and its count has not been calculated.
    /// </summary>
    public bool LongDurationToolTip
    {
      get
      {
        if ((_treatFieldAs != DataEngineeringTreatFieldAsType.Quantitative) ||
          _count != "")
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }
    /// <summary>
    /// get the default treat-as type by the field type
    /// </summary>
    /// <param name="fieldType"> field type</param>
    /// <returns>default treat-as type of the field</returns>
    public static DataEngineeringTreatFieldAsType SetDefualtTreatAs(FieldType fieldType)
    {
      // Numeric types map to Quantitative, String to NominalOrdinalText and the four date and time
      // types to Temporal. Geometry, binary, identifier, XML and unlisted types map to
      // UnSpecified.
      switch (fieldType)
      {
        case FieldType.Geometry:
        case FieldType.Blob:
        case FieldType.Raster:
        case FieldType.GUID:
        case FieldType.GlobalID:
        case FieldType.OID:
        case FieldType.XML:
          return DataEngineeringTreatFieldAsType.UnSpecified;
        case FieldType.Double:
        case FieldType.Integer:
        case FieldType.Single:
        case FieldType.SmallInteger:
        case FieldType.BigInteger:          
          return DataEngineeringTreatFieldAsType.Quantitative;
        case FieldType.String:         
          return DataEngineeringTreatFieldAsType.NominalOrdinalText;          
        case FieldType.Date:
        case FieldType.TimeOnly:
        case FieldType.TimestampOffset:
        case FieldType.DateOnly:        
          return DataEngineeringTreatFieldAsType.Temporal;
        default:
          return DataEngineeringTreatFieldAsType.UnSpecified;
      }
    }

    /// <summary>
    /// Get icon of the field type
    /// </summary>
    /// <param name="fieldType">field type</param>
    /// <returns>path to the icon </returns>
    public static string GetIcon(FieldType fieldType)
    {
      // Returns a resource key, not a file path; FieldIcon looks it up in the application
      // resources. XML and unlisted types share the blob icon.
      switch (fieldType)
      {
        case FieldType.Blob:
          return "EsriFieldTypeBlob16"; 
        case FieldType.Raster:          
          return "EsriFieldTypeRaster16";
        case FieldType.XML:
          return "EsriFieldTypeBlob16";
        case FieldType.GUID:
          return "EsriFieldTypeGUID16";
        case FieldType.OID:
          return "EsriFieldTypeOID16";
        case FieldType.Geometry:
          return "EsriFieldTypeShape16";
        case FieldType.Double:
          return "EsriFieldTypeDouble16";
        case FieldType.Integer:
          return "EsriFieldTypeLongInteger16";
        case FieldType.BigInteger:
          return "EsriFieldTypeBigInteger16";
        case FieldType.Single:
          return "EsriFieldTypeFloat16";
        case FieldType.SmallInteger:
          return "EsriFieldTypeSmallInteger16";
        case FieldType.String:
          return "EsriFieldTypeString16";
        case FieldType.Date:
          return "EsriFieldTypeDateTime16";
        case FieldType.TimeOnly:
          return "EsriFieldTypeTimeOnly16";
        case FieldType.DateOnly:
          return "EsriFieldTypeDate16";
        case FieldType.TimestampOffset:
          return "EsriFieldTypeTimestamp16";
        case FieldType.GlobalID:
          return "EsriFieldTypeGlobalID16";
        default:
          return "EsriFieldTypeBlob16";
      }
    }

    /// <summary>
    /// Get Field type info
    /// </summary>
    /// <param name="fieldType">field type</param>
    /// <returns>string with the field type</returns>
    public static string FieldTypeLabelInfo(FieldType fieldType)
    {
      // Returns a localized type label: Integer is labeled Long, SmallInteger Short and Single
      // Float. Unlisted types fall back to the Text label.
      switch (fieldType)
      {
        case FieldType.Blob:
          return DEResources.Blob;
        case FieldType.Raster:
          return DEResources.Raster;
        case FieldType.XML:
          return DEResources.XML;
        case FieldType.GUID:
          return DEResources.Guid;
        case FieldType.OID:
          return DEResources.OID;
        case FieldType.Geometry:
          return DEResources.Geometry;
        case FieldType.Double:
          return DEResources.Double;
        case FieldType.Integer:
          return DEResources.Long;
        case FieldType.Single:
          return DEResources.Float;
        case FieldType.SmallInteger:
          return DEResources.Short;
        case FieldType.String:
          return DEResources.Text;
        case FieldType.Date:
          return DEResources.Date;
        case FieldType.GlobalID:
          return DEResources.GlobalID;
        case FieldType.BigInteger:
          return DEResources.BigInteger;
        case FieldType.TimeOnly:
          return DEResources.TimeOnly;
        case FieldType.DateOnly:
          return DEResources.DateOnly;
        case FieldType.TimestampOffset:
          return DEResources.TimestampOffset;
        default:
          return DEResources.Text;
      }
    }


    /// <summary>
    /// Most field-based members dereference _wField.Field, so they need a non-null wrapper with a
    /// field.
    /// </summary>
    private WrapperField _wField;
    public WrapperField WField
    {
      get
      {
        return _wField;
      }
      set
      {
        SetProperty(ref _wField, value, () => WField);
      }
    }
    private string _wWeightField;
    public string WWeightField
    {
      get
      {
        return _wWeightField;
      }
      set
      {
        SetProperty(ref _wWeightField, value, () => WWeightField);
      }
    }

    private bool _isJoinedField;
    public bool IsJoinedField
    {
      get
      {
        return _isJoinedField;
      }
      set
      {
        SetProperty(ref _isJoinedField, value, () => IsJoinedField);
      }
    }

    private bool _isWeightField;

    public bool IsWeightField
    {
      get { return _isWeightField; }
      set
      {
        SetProperty(ref _isWeightField, value, () => IsWeightField);
      }
    }
    #endregion

    /// <summary>
    /// The constructor requires field and field.Field to be non-null, since the type is read at
    /// once. A null weightField leaves _wWeightField null. For example, a TimeOnly field is
    /// Temporal but not chartable.
    /// </summary>
    public DEField(WrapperField field, string origin, bool isFromRaster = false, bool isWeightField = false, string weightField = null)
    {
      _wField = field;
      _isWeightField = isWeightField;
      if (weightField != null)
      {
        _wWeightField = weightField;
      }
      _origin = origin;
      _treatFieldAs = SetDefualtTreatAs(_wField.Field.Type);
      _isChartable = _treatFieldAs != DataEngineeringTreatFieldAsType.UnSpecified && _wField.Field.Type != FieldType.TimeOnly;
      // For raster sources, the table chart button is hidden for types listed in
      // RasterAdditionalUnchartibleFieldTypes even when the field is chartable.
      _isStatsViewChartButtonShown = _isChartable && (!isFromRaster || !DEUtils.RasterAdditionalUnchartibleFieldTypes.Contains(_wField.Field.Type)); //whether chart exists in table pane or not
    }

    public int Precision
    {
      get
      {
        return _wField.Field.Precision;
      }
    }

    public object FieldIcon
    {
      get
      {
        // Needs a running WPF Application.Current. The 'as' cast yields null when the key is
        // missing or the resource is not an ImageSource.
        return System.Windows.Application.Current.Resources[DEField.GetIcon(_wField.Field.Type)] as System.Windows.Media.ImageSource;
      }
    }

    public static object JoinIcon
    {
      get
      {
        return System.Windows.Application.Current.Resources["TableJoins16"] as System.Windows.Media.ImageSource;
      }
    }

    public string FieldName
    {
      get
      {
        return _wField.Field.Name;
      }
    }

    /// <summary>
    /// Returns Field.Alias as it is, while the Alias property substitutes the name when the alias
    /// is empty.
    /// </summary>
    public string NameToDisplay
    {
      get
      {
        if (!_viewAlias)
        {
          return _wField.Field.Name;
        }
        else
        {
          return _wField.Field.Alias;
        }
      }
    }

    /// <summary>
    /// String fields include their length, for example a label followed by "(50)". Date fields with
    /// precision 1 add the HighPrecision suffix. ToString returns this label.
    /// </summary>
    public string FieldTypeLabel
    {
      get
      {
        if (_wField.Field.Type == FieldType.String)
        {
          return String.Format("{0} ({1})", FieldTypeLabelInfo(_wField.Field.Type), _wField.Field.Length);
        }
        else if (_wField.Field.Type == FieldType.Date)
        {
          if (_wField.Field.Precision == 1)
          {
            return String.Format("{0} ({1})", FieldTypeLabelInfo(_wField.Field.Type), DEResources.HighPrecision);
          }
          else
          {
            return FieldTypeLabelInfo(_wField.Field.Type);
          }
        }
        else
        {
          return FieldTypeLabelInfo(_wField.Field.Type);
        }
      }
    }

    public FieldType FieldType
    { 
      get
      {
        return _wField.Field.Type;
      }
    }

    public DataEngineeringTreatFieldAsType TreatFieldAs
    {
      get
      {
        return _treatFieldAs;
      }
      set
      {
        SetProperty(ref _treatFieldAs, value, () => TreatFieldAs);
      }
    }

    public string Alias
    {
      get
      {
        if (_wField.Field.Alias == string.Empty)
        {
          return _wField.Field.Name;
        }
        else
        {
          return _wField.Field.Alias;
        }
      }
    }

    public string TitleMiniChart
    {
      get
      {
        return _titleMiniChart;
      }
      set
      {
        SetProperty(ref _titleMiniChart, value, () => TitleMiniChart);
      }
    }

    /// <summary>
    /// Tests the formatted _infoModes text, not the raw _mode string.
    /// </summary>
    public bool HasMultipleModes
    {
      get
      {
        if (_infoModes.Contains(DEUtils._key__MultipleList__))
        {
          return true;
        }
        return false;
      }
    }

    public string InfoModes
    {
      get
      {
        return _infoModes;
      }
      set
      {
        SetProperty(ref _infoModes, value, () => InfoModes);
      }
    }

    public string InfoLeastCommon
    {
      get
      {
        return _infoLeastCommon;
      }
      set
      {
        SetProperty(ref _infoLeastCommon, value, () => InfoLeastCommon);
      }
    }

    public string InfoMiniChart
    {
      get
      {
        return _infoMiniChart;
      }
      
      set
      {
        SetProperty(ref _infoMiniChart, value, () => InfoMiniChart);
      }
    }

    public string Source
    {
      get
      {
        return _origin;
      }
    }

    /// <summary>
    /// Starts from the "" entry, then checks bar, histogram and line in order, so a later match
    /// overrides an earlier one. The arrays are read as alpha, red, green and blue for
    /// Color.FromArgb, and each read creates a new brush.
    /// </summary>
    public System.Windows.Media.SolidColorBrush Fill
    {
      get
      {
        int[] fill = DEUtils.FillColorsMiniCharts[""];
        if (_minichart.Contains(DEUtils._key_BAR))
        {
          fill = DEUtils.FillColorsMiniCharts[DEUtils._key_BAR];
        }
        if (_minichart.Contains(DEUtils._key_HISTOGRAM))
        {
          fill = DEUtils.FillColorsMiniCharts[DEUtils._key_HISTOGRAM];
        }
        if (_minichart.Contains(DEUtils._key_LINE))
        {
          fill = DEUtils.FillColorsMiniCharts[DEUtils._key_LINE];
        }
        System.Windows.Media.Color fillColor = System.Windows.Media.Color.FromArgb((byte)fill[0], (byte)fill[1], (byte)fill[2], (byte)fill[3]);
        System.Windows.Media.SolidColorBrush fillBrush = new System.Windows.Media.SolidColorBrush(fillColor);
        return fillBrush;
      }
    }

    /// <summary>
    /// Chooses from the stroke table with the same key order and override rule as Fill.
    /// </summary>
    public System.Windows.Media.SolidColorBrush StrokeColor
    {
      get
      {
        int[] stroke = DEUtils.StrokeColorsMiniCharts[""];
        if (_minichart.Contains(DEUtils._key_BAR))
        {
          stroke = DEUtils.StrokeColorsMiniCharts[DEUtils._key_BAR];
        }
        if (_minichart.Contains(DEUtils._key_HISTOGRAM))
        {
          stroke = DEUtils.StrokeColorsMiniCharts[DEUtils._key_HISTOGRAM];
        }
        if (_minichart.Contains(DEUtils._key_LINE))
        {
          stroke = DEUtils.StrokeColorsMiniCharts[DEUtils._key_LINE];
        }
        System.Windows.Media.Color strokeColor = System.Windows.Media.Color.FromArgb((byte)stroke[0], (byte)stroke[1], (byte)stroke[2], (byte)stroke[3]);
        System.Windows.Media.SolidColorBrush strokeBrush = new System.Windows.Media.SolidColorBrush(strokeColor);
        return strokeBrush;
      }
    }

    /// <summary>
    /// Chooses the thickness with the same key order and override rule as Fill.
    /// </summary>
    public double StrokeThicknessMiniChart
    {
      get
      {
        double thickness = DEUtils.StrokeThicknessMiniChart[""];
        if (_minichart.Contains(DEUtils._key_BAR))
        {
          thickness = DEUtils.StrokeThicknessMiniChart[DEUtils._key_BAR];
        }
        if (_minichart.Contains(DEUtils._key_HISTOGRAM))
        {
          thickness = DEUtils.StrokeThicknessMiniChart[DEUtils._key_HISTOGRAM];
        }
        if (_minichart.Contains(DEUtils._key_LINE))
        {
          thickness = DEUtils.StrokeThicknessMiniChart[DEUtils._key_LINE];
        }
        return thickness;
      }
    }
     
    /// <summary>
    /// The setter does not rebuild the title or tooltip texts and raises no notification for Fill,
    /// StrokeColor or StrokeThicknessMiniChart. UpdateInternalInfo must run afterwards to refresh
    /// the derived text.
    /// </summary>
    public string MiniChart
    {
      get
      {
        return _minichart;
      }
      set
      {
        SetProperty(ref _minichart, value, () => MiniChart);
      }
    }

    public string Mean
    {
      get
      {
        return _mean;
      }
      set
      {
        SetProperty(ref _mean, value, () => Mean);
      }
    }

    public string Minimum
    {
      get
      {
        return _minimum;
      }
      set
      {
        SetProperty(ref _minimum, value, () => Minimum);
      }
    }

    public string Maximum
    {
      get
      {
        return _maximum;
      }
      set
      {
        SetProperty(ref _maximum, value, () => Maximum);
      }
    }

    public string StandardDeviation
    {
      get
      {
        return _standarddeviation;
      }
      set
      {
        SetProperty(ref _standarddeviation, value, () => StandardDeviation);
      }
    }

    public string Kurtosis
    {
      get
      {
        return _kurtosis;
      }
      set
      {
       SetProperty(ref _kurtosis, value, () => Kurtosis);
      }
    }

    public string Skewness
    {
      get
      {
        return _skewness;
      }
      set
      {
        SetProperty(ref _skewness, value, () => Skewness);
      }
    }

    public string Median
    {
      get
      {
        return _median;
      }
      set
      {
       SetProperty(ref _median, value, () => Median);
      }
    }

    public string FirstQuartile
    {
      get
      {
        return _firstquartile;
      }
      set
      {
        SetProperty(ref _firstquartile, value, () => FirstQuartile);
      }
    }

    public string ThirdQuartile
    {
      get
      {
        return _thirdquartile;
      }
      set
      {
       SetProperty(ref _thirdquartile, value, () => ThirdQuartile);
      }
    }

    public string IQR
    {
      get
      {
        return _iqr;
      }
      set
      {
        SetProperty(ref _iqr, value, () => IQR);
      }
    }

    public string Count
    {
      get
      {
        return _count;
      }
      set
      {
       SetProperty(ref _count, value, () => Count);
      }
    }

    public string NumberOfNulls
    {
      get
      {
        return _numberofnulls;
      }
      set
      {
        SetProperty(ref _numberofnulls, value, () => NumberOfNulls);
      }
    }

    public string Outliers
    {
      get
      {
        return _outliers;
      }
      set
      {
        SetProperty(ref _outliers, value, () => Outliers);
      }
    }

    public string Mode
    {
      get
      {
        return _mode;
      }
      set
      {
        SetProperty(ref _mode, value, () => Mode);
      }
    }

    public string NumberUniqueValues
    {
      get
      {
        return _numberuniquevalues;
      }
      set
      {
        SetProperty(ref _numberuniquevalues, value, () => NumberUniqueValues);
      }
    }

    public string LeastCommon
    {
      get
      {
        return _leastcommon;
      }
      set
      {
        SetProperty(ref _leastcommon, value, () => LeastCommon);
      }
    }

    public string Sum
    {
      get
      {
        return _sum;
      }
      set
      {
        SetProperty(ref _sum, value, () => Sum);
      }
    }

    public string CoefficientOfVariation
    {
      get
      {
        return _coefficientofvariation;
      }
      set
      {
        SetProperty(ref _coefficientofvariation, value, () => CoefficientOfVariation);
      }
    }

    public string Range
    {
      get
      {
        return _range;
      }
      set
      {
        SetProperty(ref _range, value, () => Range);
      }
    }

    public string RowCount
    {
      get
      {
        return _rowCount;
      }
      set
      {
        SetProperty(ref _rowCount, value, () => RowCount);
      }
    }

    public string TimeInterval
    {
      get
      {
        return _timeInterval;
      }
      set
      {
        SetProperty(ref _timeInterval, value, () => TimeInterval);
      }
    }

    public string TimeRange
    {
      get
      {
        return _timeRange;
      }
      set
      {
        SetProperty(ref _timeRange, value, () => TimeRange);
      }
    }

    /// <summary>
    /// Returns the type label, not the field name.
    /// </summary>
    public override string ToString()
    {
      return FieldTypeLabel;
    }

    /// <summary>
    /// Clears the statistics by writing backing fields directly, so no per-property notifications
    /// fire. GetTitle then sees an empty count, sets the "not calculated" title and notifies only
    /// TitleMiniChart.
    /// </summary>
    internal void Reset()
    {
      _mean ="";
      _median = "";
      _maximum = "";
      _minichart = "";
      _mode = "";
      _iqr = "";
      _firstquartile = "";
      _thirdquartile = "";
      _outliers = "";
      _numberofnulls = "";
      _numberuniquevalues = "";
      _kurtosis = "";
      _skewness = "";
      _range = "";
      _count = "";
      _standarddeviation = "";
      _sum = "";
      _leastcommon = "";
      _numberuniquevalues = "";
      _titleMiniChart = "";
      _minimum = "";
      _coefficientofvariation = "";
      _timeInterval = "";
      _infoMiniChart = "";
      _infoLeastCommon = "";
      _infoModes = "";
      _rowCount = "";
      _longDurationToolTipLeastCommon = false;
      _longDurationToolTipMode = false;
      GetTitle();
    }
  }
}
