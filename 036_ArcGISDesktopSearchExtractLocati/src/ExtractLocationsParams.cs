using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  /// <summary>
  /// A special exception for exceptions related to the Locate XT service;
  /// This item can contain specific data about an exception as well as contain data about what part of the app an error occurred.
  /// </summary>
  class LocateXTServiceException : Exception
  {
    internal LocateXTServiceException()
    {
    }

    internal LocateXTServiceException(string msg, MessageType msgType = default(MessageType))
      : base(msg)
    {
      MsgType = msgType;
    }


    internal LocateXTServiceException(string msg, Exception e, MessageType msgType = default(MessageType))
      : base(msg, e)
    {
      MsgType = msgType;
    }

    /// <summary>
    /// This gets or sets the MsgType which relates to an messages MessageBox's icon.
    /// </summary>
    public MessageType MsgType { get; set; }
  }

  /// <summary>
  /// A special IValueConverter that implements the IValueConverter interface;
  /// This item has a convert method but it always returns collapsed values back, with no back conversion.
  /// </summary>
  class AlwaysCollapsedConverter : IValueConverter
  {
    #region Convert  

    /// <summary>
    /// A Convert method for a AlwaysCollapsedConverter object;
    /// The object parameters are not use and instead this always returns the WPF Visibility item of collapsed as the result.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return Visibility.Collapsed;
    }
    #endregion Convert

    #region ConvertBack

    /// <summary>
    /// An unimplemented, but required pass through method;
    /// It will throw a new NotImplementedException when called.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
    #endregion ConvertBack
  }

  /// <summary>
  /// A special ObservableCollection ( from C#'s System.Collections.ObjectModel ) that has the object type as  a parameter.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <remarks>
  /// Source regarding implementing user batched items, through overriding the OnCollectionChanged and OnPropertyChanged base methods...
  /// [36] https://stackoverflow.com/questions/670577/observablecollection-doesnt-support-addrange-method-so-i-get-notified-for-each/670617#670617
  /// </remarks>
  class BatchObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
  {
    System.Collections.Generic.SortedSet<string> _propSet = new System.Collections.Generic.SortedSet<string>();
    bool _performingBatch = false;

    #region Collection_And_Property_Changed

    /// <summary>
    /// A special notifcation of this objects collections overriding the ObservableCollection modified method, when the batching is made through the BatchObservableCollection's RunBatchJob method.
    /// </summary>
    /// <param name="e"></param>
    /// <remarks>
    /// Source regarding implementing user batched items, through overriding the OnCollectionChanged and OnPropertyChanged base methods...
    /// [36] https://stackoverflow.com/questions/670577/observablecollection-doesnt-support-addrange-method-so-i-get-notified-for-each/670617#670617
    /// </remarks>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // While a batch runs, per-item change events are dropped; RunBatchJob raises one Reset event
      // at the end instead.
      if (!_performingBatch)
      {
        base.OnCollectionChanged(e);
      }
    }

    /// <summary>
    /// A special notifcation of this objects collections overriding the ObservableCollection modified method, when the batching is made through the BatchObservableCollection's RunBatchJob method.
    /// </summary>
    /// <param name="e"></param>
    /// <remarks>
    /// Source regarding implementing user batched items, through overriding the OnCollectionChanged and OnPropertyChanged base methods...
    /// [36] https://stackoverflow.com/questions/670577/observablecollection-doesnt-support-addrange-method-so-i-get-notified-for-each/670617#670617
    /// </remarks>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (!_performingBatch)
      {
        base.OnPropertyChanged(e);
      }
      else
      {
        // Property names seen during a batch are collected once each (sorted set), so "Count"
        // changed by 100 adds is raised only once afterwards.
        if (!string.IsNullOrEmpty(e?.PropertyName))
        {
          _propSet.Add(e.PropertyName);
        }

      }

    }
    #endregion Collection_And_Property_Changed

    #region RunBatchJob

    /// <summary>
    /// A method called when trying to RunJobBatch for a BatchObservableCollection.
    /// </summary>
    /// <param name="job"></param>
    /// <remarks>
    /// Source regarding implementing user batched items, through overriding the OnCollectionChanged and OnPropertyChanged base methods...
    /// [36] https://stackoverflow.com/questions/670577/observablecollection-doesnt-support-addrange-method-so-i-get-notified-for-each/670617#670617
    /// </remarks>
    public void RunBatchJob(Action job)
    {
      try
      {
        _performingBatch = true;
// Names left over from any earlier run are discarded so only changes made by this job are
// reported.
this._propSet.Clear();
        if(null != job)
job();
      }
      catch (Exception)
      {
        // The job's exception still propagates to the caller; the finally block below runs first
        // and restores notifications.
        throw;
      }
      finally
      {
        try
        {
          // The flag must be cleared before re-raising, otherwise the overridden notifiers below
          // would swallow their own events.
          _performingBatch = false;
          //Attempt to deal with issue [36] referenced in Ref. [6] in Document [27].
          foreach (string propName in _propSet)
          {
            try
            {
              // Each property notice is isolated so that one failing handler does not stop the
              // rest or the final Reset.
              OnPropertyChanged(new PropertyChangedEventArgs(propName));
            }
            catch { }
          }
          // A Reset is always raised, even when the job threw or added nothing, so bound views
          // rebuild from the current contents.
          OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
          _propSet.Clear();
        }
        catch { }
      }
    }
    #endregion RunBatchJob
  }

  /// <summary>
  /// A special IValueConverter for binding in WPF.
  /// </summary>
  class ComparisonConverter : IValueConverter
  {
    #region Convert

    /// <summary>
    /// A Convert method that is require by the IValueConverter interface for WPF.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A null source yields a null bool, which leaves a bound check box or radio button in its
      // indeterminate state.
      if (value == null)
        return (bool?)null;
      bool retVal = value.Equals(parameter);
      return (bool?)retVal;
    }
    #endregion Convert

    #region ConvertBack

    /// <summary>
    /// A ConvertBack method that is require by the IValueConverter interface for WPF.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Only a true (checked) value writes the parameter back; unchecking leaves the source
      // unchanged, which suits radio-button groups bound to one enum value.
      if (value == null || !value.Equals(true))
        return Binding.DoNothing;
      return parameter;
    }
    #endregion ConvertBack
  }

  /// <summary>
  /// A special MarkupExtension class for Styles that has a ProvideValue method that can be used as an ArcGIS Pro resource;
  /// This implements XAML support for custom types which is good to know.
  /// </summary>
  [MarkupExtensionReturnType(typeof(Style))]
  [ContentProperty(("MergeStyles"))]
  class CompoundStyle : MarkupExtension
  {
    /// <summary>
    /// Property a collection of all of the styles that were merged.
    /// </summary>
    public System.Collections.ObjectModel.Collection<Style> MergeStyles { get; set; } =
              new System.Collections.ObjectModel.Collection<Style>();
    private Style _mergedStyle;

    /// <summary>
    /// A simple constructor to get the merged styles.
    /// </summary>
    public CompoundStyle()
    { }

    /// <summary>
    /// An unused serviceProvider which is intended to do various things related to IUriContext; This is in the MarkupExtension.cs file from ArcGIS.Desktop.Shared.Wpf.
    /// </summary>
    /// <param name="serviceProvider"></param>
    /// <returns>An object type that the _mergedStyle holds; Note that this returns an object (any object) that can then be set to the XAML.</returns>
    public override object ProvideValue(System.IServiceProvider serviceProvider)
    {
      // The merged style is built once and cached, so later edits to MergeStyles after the first
      // ProvideValue call are not reflected.
      if (_mergedStyle == null)
      {
        // Build the merged style first time around
        _mergedStyle = new Style();
        // Styles are merged in list order; later styles add their setters after earlier ones, so
        // for duplicate setters the later one wins when WPF applies them.
        foreach (Style style in MergeStyles)
          _mergedStyle.Merge(style);
      }
      return _mergedStyle;
    }
  }

  /// <summary>
  /// A static class with a style extension method.
  /// </summary>
  /// <remarks>
  /// This was implemented (from the source attribution in Document #27, Ref. [4]) in order to support and use a similar source code type from an earlier encountered.
  /// Source: http://wpfthemeproject.codeplex.com/discussions/297418:
  /// Reference: https://social.msdn.microsoft.com/Forums/en-US/f79b1f01-54bf-4c4f-b56c-bf5f7e1fc160/multiple-styles-for-one-control?forum=wpf
  /// </remarks>
  static class MultiStyleMethods
  {
    /// <summary>
    /// An extension method to merge one style's contents into another style's contents.
    /// </summary>
    /// <param name="style1"></param>
    /// <param name="style2"></param>
    public static void Merge(this Style style1, Style style2)
    {
      if (style1 == null)
        throw new ArgumentNullException("style1");
      if (style2 == null)
        throw new ArgumentNullException("style2");
      // The target type is narrowed only when style2 targets the same or a derived type; otherwise
      // style1 keeps its own target type.
      if (style1.TargetType.IsAssignableFrom(style2.TargetType))
        style1.TargetType = style2.TargetType;
      // BasedOn is merged first, recursively, so a style's own setters land after its base's and
      // take precedence.
      if (style2.BasedOn != null)
        Merge(style1, style2.BasedOn);
      foreach (SetterBase setter in style2.Setters)
        style1.Setters.Add(setter);
      foreach (TriggerBase trigger in style2.Triggers)
        style1.Triggers.Add(trigger);
      // Resource keys present in both styles take the value from style2.
      foreach (object key in style2.Resources.Keys)
        style1.Resources[key] = style2.Resources[key];
    }
  }

  /// <summary>
  /// This class implements upper level CSV read for a stream of bytes that contain CSV data.
  /// Limitation: This version only outputs a list of string items, which are text fields.
  /// </summary>
  /// <remarks>
  /// Source: https://www.codeproject.com/Articles/10155/A-C-CSV-Reader
  /// </remarks>
  class CSVReader
  {
    /// <summary>
    /// The constructor for a CSV Reader class.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="bufferSize"></param>
    /// <param name="leaveStreamOpen"></param>
    public CSVReader(System.IO.Stream stream, int bufferSize, bool leaveStreamOpen)
    {
      try
      {
        // UTF-8 is the fallback; the true argument lets a byte order mark select another encoding.
        // If construction fails the reader stays null and readLine returns -1.
        _streamReader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8, true, bufferSize, leaveStreamOpen);
      }
      catch { }
    }

    /// <summary>
    /// The destructor for the CSV reader, which also frees it up.
    /// </summary>
    ~CSVReader()
    {
      // The finalizer disposes the reader, which also closes the underlying stream unless
      // leaveStreamOpen was true.
      if (null != _streamReader)
        _streamReader.Dispose();
      _streamReader = null;
    }

    /// <summary>
    /// A simple method for closing the stream reader item without destroying it.
    /// </summary>
    public void close()
    {
      try
      {
        _streamReader.Close();
      }
      catch { }
    }

    /// <summary>
    /// A method for reading a single line of items in from a CSV stream.
    /// </summary>
    /// <param name="fields"></param>
    /// <returns></returns>
    /// <remarks>
    /// Source: https://www.codeproject.com/Articles/10155/A-C-CSV-Reader
    /// </remarks>
    public int readLine(ref System.Collections.Generic.List<string> fields)
    {
      // A return of -1 means no reader, end of data, or a read error; callers loop while the
      // result is above -1.
      if (null == _streamReader) { return -1; }

      // Check for EOF.
      if (-1 == _streamReader.Peek())
        return -1;

      try
      {
        // Read the fields from this line.
        fields.Clear();
        string field = null;
        int code = 1;
        // readField returns 0 for "field ended at a comma", 1 for "field ended the line or data",
        // 2 for "empty line". The loop keeps adding fields until a line end is met.
        code = readField(out field);
        while (0 >= code)
        {
          fields.Add(field);
          code = readField(out field);
        }
        // The final field of the line is added after the loop, so a line "a,b" yields two fields.
        fields.Add(field);

        // Handle the case where the last field is null.
        if ((1 == fields.Count) && (2 == code))
          return 0;
        else
          return fields.Count;
      }
      catch { return -1; }
    }

    /// <summary>
    /// A method for reading a single field (string) from a CSV data stream.
    /// </summary>
    /// <param name="field"></param>
    /// <returns></returns>
    private int readField(out string field)
    {
      // Build the field.
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      // A field is treated as quoted only when its first character is a double quote.
      if ('\"' == _streamReader.Peek())
      {
        // Handle the quoted field.

        // Discard the quote.
        _streamReader.Read();
        int c1 = -1;
        c1 = _streamReader.Read();
        while (-1 < c1)
        {
          // Inside quotes, a doubled quote is kept as one literal quote; a single quote ends the
          // field. For example "a""b" reads as a"b.
          if ('\"' == c1)
          {
            if ('\"' != _streamReader.Peek())
              break;
            else
            {
              sb.Append((char)c1);
              _streamReader.Read();
            }
          }
          else
            sb.Append((char)c1);
          c1 = _streamReader.Read();
        }
        field = sb.ToString();

        // Handle the case where the last field is quoted and null.
        if ((-1 == c1) || (-1 == _streamReader.Peek()))
        {
          // Last field with null value.
          return 1;
        }
        else if ('\r' == _streamReader.Peek())
        {
          // End of line and end of field.
          _streamReader.Read();
          // After a quoted field, CR LF, a lone CR and a lone LF are all accepted as the line end.
          if ('\n' == _streamReader.Peek())
            _streamReader.Read();
          return 1;
        }
        else if ('\n' == _streamReader.Peek())
        {
          // End of line and end of field.
          _streamReader.Read();
          return 1;
        }
        else if (',' == _streamReader.Peek())
        {
          // End of field.
          _streamReader.Read();
          // Text after a closing quote that is neither a comma nor a line end is left in the
          // stream and the field is reported as ending at a comma, so the rest is read as the next
          // field.
          return 0;
        }
        else
        {
          // Problem with formatting of field.
          // At best showing the user something is wrong and quitting is best.
          return 0;
        }
      }
      else
      {
        // Handle the unquoted field.

        bool carriageReturn = false;
        // Stays true only while no character and no comma have been read, marking an empty line
        // rather than an empty trailing field.
        bool newFieldLine = true;
        int c1 = -1;
        c1 = _streamReader.Read();
        while (-1 < c1)
        {
          if (',' == c1)
          {
            // End of field.
            newFieldLine = false;
            break;
          }
          else if ('\r' == c1)
          {
            // End of line and end of field.
            if ('\n' == _streamReader.Peek())
              _streamReader.Read();
            carriageReturn = true;
            break;
          }
          else if ('\n' == c1)
          {
            // End of line and end of field.
            carriageReturn = true;
            break;
          }
          else
          {
            // Regular field content.
            sb.Append((char)c1);

            // This will not be a delimited empty field.
            newFieldLine = false;
          }
          c1 = _streamReader.Read();
        }
        field = sb.ToString();

        // Data ending without a newline still completes the line; an empty final line reports 2.
        if (-1 == c1)
        {
          if (newFieldLine)
          {
            // Happens with a single field line and no field body.
            return 2;
          }
          else
          {
            // End of field and end of line and end of data.
            return 1;
          }
        }
        else if (carriageReturn)
        {
          // A line break seen before any content or comma means an empty line (2); after a comma
          // it is an empty last field (1).
          if (newFieldLine)
            return 2; // End of line and no unquoted null field delimiter was present.
          else
            return 1; // End of field and end of line.
        }
        else
          return 0; // End of field.
      }
    }

    /// <summary>
    /// This object variable is used to hold internal data related to the StreamReader, which is handed off to a CVS container item.
    /// </summary>
    System.IO.StreamReader _streamReader;
  }

  /// <summary>
  /// This class implements upper level CSV write for a stream of bytes that contain CSV data.
  /// Limitation: This version only handles a list of string items, which are text fields.
  /// </summary>
  /// <remarks>
  /// Source: https://www.codeproject.com/Articles/10155/A-C-CSV-Reader
  /// </remarks>
  class CSVWriter
  {
    /// <summary>
    /// The constructor for a CSV Writer class.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="bufferSize"></param>
    /// <param name="leaveStreamOpen"></param>
    public CSVWriter(System.IO.Stream stream, int bufferSize, bool leaveStreamOpen)
    {
      try
      {
        // UTF-8 output; if construction fails the writer stays null and writeLine returns false.
        _streamWriter = new System.IO.StreamWriter(stream, System.Text.Encoding.UTF8, bufferSize, leaveStreamOpen);
      }
      catch { }
    }

    /// <summary>
    /// The destructor for the CSV writer, which also frees resources as well.
    /// </summary>
    ~CSVWriter()
    {
      // The finalizer flushes and disposes so buffered text is not lost if close was never called.
      close();
    }

    /// <summary>
    /// A method for writing a single line of items out to a CSV stream.
    /// </summary>
    /// <param name="fields"></param>
    /// <returns></returns>
    public bool writeLine(System.Collections.Generic.IList<string> fields)
    {
      if (null == _streamWriter) { return false; }

      bool writeOk = true;
      try
      {
        // Write the fields for this line.
        for (int idx = 0; idx < fields.Count(); idx++)
        {
          if (0 < idx)
            _streamWriter.Write(",");
          // Once one field fails, later fields on the line are skipped by the short-circuit, but
          // the commas and newline are still written.
          writeOk = writeOk && writeField(fields[idx]);
        }
        // Each line is ended with Environment.NewLine through WriteLine, which the reader accepts
        // in CR LF or LF form.
        _streamWriter.WriteLine();
      }
      catch { writeOk = false; }
      return writeOk;
    }

    /// <summary>
    /// This method closes the stream for internally used resources related to sourcing CSV raw data.
    /// </summary>
    public void close()
    {
      // Close the input stream.
      if (null != _streamWriter)
      {
        try
        {
          // Flush first so buffered text reaches the stream before disposal; disposal closes the
          // stream unless leaveStreamOpen was true.
          _streamWriter.Flush();
          _streamWriter.Dispose();
        }
        catch { }
      }
      // After close, writeLine returns false and further close calls do nothing.
      _streamWriter = null;
    }

    /// <summary>
    /// This method writes a single field out to the CSV stream.
    /// </summary>
    /// <param name="field"></param>
    /// <returns></returns>
    private bool writeField(string field)
    {
      try
      {
        // Null is written as an empty quoted field, so on reading back it becomes an empty string,
        // not null.
        if (null == field)
          _streamWriter.Write("\"\"");
        else
        {
          // Every field is quoted, so commas and line breaks inside a value survive a round trip.
          _streamWriter.Write('\"');
          for (int idx = 0; idx < field.Length; idx++)
          {
            _streamWriter.Write(field[idx]);
            // Embedded quotes are doubled, matching the reader's unescape; a"b is written as
            // "a""b".
            if ('\"' == field[idx])
              _streamWriter.Write('\"');
          }
          _streamWriter.Write('\"');
        }
      }
      catch { return false; }
      return true;
    }

    /// <summary>
    /// This object variable is used to house data related to fields of data gathered from a CVS source.
    /// </summary>
    System.IO.StreamWriter _streamWriter;
  }

  /// <summary>
  /// This class houses and manages custom attributes.
  /// </summary>
  class CustomAttribute : DirtySelectEditBase, IItemSelectionVM, System.ComponentModel.IDataErrorInfo
  {
    #region CSV_Processing

    /// <summary>
    /// A method that makes validate fields for a custom attribute.
    /// </summary>
    /// <param name="s"></param>
    /// <param name="bufferSize"></param>
    /// <param name="leaveStreamOpen"></param>
    /// <param name="list"></param>
    /// <returns></returns>
    public static int SetCustomAttributeCollFromStream(System.IO.Stream s, int bufferSize, bool leaveStreamOpen, System.Collections.Generic.IList<CustomAttribute> list)
    {
      // Returns 0 on success and 1 on bad arguments or any exception; attributes read before a
      // failure stay in the list.
      if ((null == s) || (null == list))
      {
        return 1;
      }

      try
      {
        // Open the input stream.
        CSVReader tr = new CSVReader(s, bufferSize, leaveStreamOpen);

        // Read ALL the values into the object.
        System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>();
        // Seeded with names already in the list so imported GIS names do not clash with existing
        // ones.
        System.Collections.Generic.List<string> uniqueNames = list.Select(ca => ca.GisAttributeName).ToList(); // From and to list that will be used to trace unique names
        // The first line is taken as a header and is not checked.
        tr.readLine(ref fields); // Ignore header line.
        int lineScan = tr.readLine(ref fields);
        while (-1 < lineScan)
        {
          // Only lines with exactly 15 fields count; other lines are skipped.
          if ((null != fields) && (15 == fields.Count))
          {
            string attributeName = fields[0];
            string gisAttributeName = fields[1];
            // A failed TryParse sets the out value to 0 or the enum's default, so the numbers
            // are set back to the default shown here when their text does not parse.
            int gisAttributeLength = 254;
            if (!System.Int32.TryParse(fields[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out gisAttributeLength))
              gisAttributeLength = 254;
            SearchTargetEnum searchTarget = SearchTargetEnum.entire_document;
            System.Enum.TryParse<SearchTargetEnum>(fields[3], true, out searchTarget);
            int searchTargetBeforeProximity = 60;
            if (!System.Int32.TryParse(fields[4], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out searchTargetBeforeProximity))
              searchTargetBeforeProximity = 60;
            int searchTargetAfterProximity = 60;
            if (!System.Int32.TryParse(fields[5], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out searchTargetAfterProximity))
              searchTargetAfterProximity = 60;
            ExtractionRetentionEnum extractionRetention = ExtractionRetentionEnum.keep_first;
            System.Enum.TryParse<ExtractionRetentionEnum>(fields[6], true, out extractionRetention);

            // Peak ahead to see if a list of keyword capture is present.
            System.Collections.Generic.List<KeywordCapture> keywordList = new System.Collections.Generic.List<KeywordCapture>();
            // Consecutive rows with the same GIS name (compared ignoring case) are grouped into
            // one attribute, one keyword capture per row. The first row is read again here, so it
            // supplies the first capture.
            do
            {
              if ((null != fields) && (15 == fields.Count))
              {
                // A different GIS name ends the group; that row stays in fields and starts the
                // next attribute on the next outer pass.
                if (0 != string.Compare(gisAttributeName, fields[1], System.StringComparison.InvariantCultureIgnoreCase))
                  break;
                string keyword = fields[7];
                bool includeKeyword = false; bool.TryParse(fields[8], out includeKeyword);
                bool useCaseSensitive = false; bool.TryParse(fields[9], out useCaseSensitive);
                KeywordCaptureControlEnum keywordCaptureControl = KeywordCaptureControlEnum.keyword_itself;
                System.Enum.TryParse<KeywordCaptureControlEnum>(fields[10], true, out keywordCaptureControl);
                int keywordCaptureControlNumber = 1;
                if (!Int32.TryParse(fields[11], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out keywordCaptureControlNumber))
                  keywordCaptureControlNumber = 1;
                string keywordStop = fields[12];
                bool includeStop = false; bool.TryParse(fields[13], out includeStop);
                bool useCaseSensitiveStop = false; bool.TryParse(fields[14], out useCaseSensitiveStop);
                keywordList.Add(new KeywordCapture(keyword, includeKeyword, useCaseSensitive, keywordCaptureControl, keywordCaptureControlNumber, keywordStop, includeStop, useCaseSensitiveStop));
              }
              // Rows of the wrong width inside a group are skipped without ending the group.
              lineScan = tr.readLine(ref fields);
            } while (-1 < lineScan);

            // A name that collides with an existing or earlier imported name is made unique, and
            // the result is recorded so later rows see it.
            string uniqueGisAttributeName = Utils.MakeValidUniqueFieldName(gisAttributeName, uniqueNames);
            uniqueNames.Add(uniqueGisAttributeName);
            list.Add(new CustomAttribute(attributeName, uniqueGisAttributeName, gisAttributeLength, searchTarget, searchTargetBeforeProximity, searchTargetAfterProximity, extractionRetention, keywordList));
          }
          else
          {
            lineScan = tr.readLine(ref fields);
          }
        }

        return 0;
      }
      catch (Exception)
      {
        return 1;
      }
    }

    /// <summary>
    /// A method that places validated attribute fields into a byte stream standard format.
    /// </summary>
    /// <param name="s"></param>
    /// <param name="bufferSize"></param>
    /// <param name="leaveStreamOpen"></param>
    /// <param name="list"></param>
    /// <param name="selectedItemsOnly"></param>
    /// <returns></returns>
    public static int PutCustomAttributeCollToStream(System.IO.Stream s, int bufferSize, bool leaveStreamOpen, System.Collections.Generic.IList<CustomAttribute> list, bool selectedItemsOnly)
    {
      // Returns 0 on success, 1 on bad arguments or an exception, and -1 when a line could not be
      // written.
      if ((null == s) || (null == list))
      {
        return 1;
      }

      try
      {
        // Open the output stream.
        CSVWriter sw = new CSVWriter(s, bufferSize, leaveStreamOpen);

        // Write the header line.
        System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>(15) {
          "Name",
          "GIS Name",
          "GIS Length",
          "Search",
          "Search Before",
          "Search After",
          "Matches",
          "Keyword",
          "Keyword Include",
          "Keyword Case Sensitive",
          "Capture Control",
          "Capture Number",
          "Capture Stop String",
          "Stop String Include",
          "Stop String Case Sensitive" };
        if (!(sw.writeLine(fields)))
        {
          return -1;
        }

        // Write all the items in the collection to the file stream, based on whether or not all items are to be written.
        foreach (CustomAttribute ca in list)
        {
          // If the selected item filter is off then save all, otherwise only save selected items.
          if ((selectedItemsOnly) && (false == ca.IsSelected))
          {
            // When filtering, unselected attributes are left out entirely, keyword rows included.
            continue;
          }

          fields[0] = ca.AttributeName;
          fields[1] = ca.GisAttributeName;
          fields[2] = ca.GisAttributeLength.ToString(System.Globalization.CultureInfo.InvariantCulture);
          fields[3] = ca.SearchTarget.ToString();
          fields[4] = ca.SearchTargetBeforeProximity.ToString(System.Globalization.CultureInfo.InvariantCulture);
          fields[5] = ca.SearchTargetAfterProximity.ToString(System.Globalization.CultureInfo.InvariantCulture);
          fields[6] = ca.ExtractionRetention.ToString();

          // An attribute with no keyword captures still gets one row with empty keyword columns,
          // so it is not lost on export.
          if (0 == ca.KeywordCaptureColl.Count)
          {
            fields[7] = "";
            fields[8] = "";
            fields[9] = "";
            fields[10] = "";
            fields[11] = "";
            fields[12] = "";
            fields[13] = "";
            fields[14] = "";
            if (!(sw.writeLine(fields)))
            {
              return -1;
            }
          }
          else  // The complete keyword capture loop.
          {
            // One row is written per keyword capture, repeating the attribute columns; the reader
            // regroups rows by GIS name.
            foreach (KeywordCapture kc in ca.KeywordCaptureColl)
            {
              fields[7] = kc.Keyword;
              fields[8] = kc.IncludeKeywordInCapture.ToString().ToLowerInvariant(); // To support C#.NET true/false testing and conversion in the StartStopKeyword object (which is SDK/non-GUI).
              fields[9] = kc.KeywordIsCaseSensitive.ToString().ToLowerInvariant(); // To support C#.NET true/false testing and conversion in the StartStopKeyword object (which is SDK/non-GUI).
              fields[10] = kc.KeywordCaptureControl.ToString();
              fields[11] = kc.KeywordCaptureControlNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
              fields[12] = kc.StopString;
              fields[13] = kc.IncludeStopStringInCapture.ToString().ToLowerInvariant(); // To support C#.NET true/false testing and conversion in the StartStopKeyword object (which is SDK/non-GUI).
              fields[14] = kc.StopStringIsCaseSensitive.ToString().ToLowerInvariant(); // To support C#.NET true/false testing and conversion in the StartStopKeyword object (which is SDK/non-GUI).
              if (!(sw.writeLine(fields)))
              {
                return -1;
              }
            } // Keyword value list loop.
          } // if(... else ...) is keyword value list empty.
        }
        // The writer is closed only on success; an early return leaves flushing to the finalizer.
        sw.close();
        return 0;
      }
      catch (Exception)
      {
        return 1;
      }
    }
    #endregion CSV_Processing

    /// <summary>
    /// A default constructor for a CustomAttribute object.
    /// </summary>
    public CustomAttribute()
    {
      _keywordCaptureColl.CollectionChanged += keywordCaptureColl_CollectionChanged;
    }

    /// <summary>
    /// A special constructor that holds a generic custom attributes.
    /// </summary>
    /// <param name="attributeName"></param>
    /// <param name="gisAttributeName"></param>
    /// <param name="gisAttributeLength"></param>
    /// <param name="searchTarget"></param>
    /// <param name="searchTargetBeforeProximity"></param>
    /// <param name="searchTargetAfterProximity"></param>
    /// <param name="extractionRetention"></param>
    /// <param name="keywordList"></param>
    public CustomAttribute(string attributeName, string gisAttributeName, int gisAttributeLength, SearchTargetEnum searchTarget, int searchTargetBeforeProximity, int searchTargetAfterProximity, ExtractionRetentionEnum extractionRetention, System.Collections.Generic.IEnumerable<KeywordCapture> keywordList)
    {
      AttributeName = attributeName;
      GisAttributeName = gisAttributeName;
      GisAttributeLength = gisAttributeLength;
      SearchTarget = searchTarget;
      SearchTargetBeforeProximity = searchTargetBeforeProximity;
      SearchTargetAfterProximity = searchTargetAfterProximity;
      ExtractionRetention = extractionRetention;
      // The keyword captures are placed in a new collection, but the capture objects themselves
      // are shared with the source.
      _keywordCaptureColl = new System.Collections.ObjectModel.ObservableCollection<KeywordCapture>(keywordList);
      _keywordCaptureColl.CollectionChanged += keywordCaptureColl_CollectionChanged;
      // Setting the properties above marks the object dirty; a freshly built attribute starts
      // clean.
      base.IsDirty = false;

    }

    /// <summary>
    /// A constructor for a custom attribute that just passes through into another object with multiple parameters.
    /// </summary>
    /// <param name="ca"></param>
    public CustomAttribute(CustomAttribute ca)
      : this(ca.AttributeName, ca.GisAttributeName, ca.GisAttributeLength, ca.SearchTarget, ca.SearchTargetBeforeProximity, ca.SearchTargetAfterProximity, ca.ExtractionRetention, ca.KeywordCaptureColl)
    { }

    /// <summary>
    /// A constructor for a custom attribute that just passes through into another object with multiple parameters, and also unique names.
    /// </summary>
    /// <param name="ca"></param>
    /// <param name="uniqueNames"></param>
    public CustomAttribute(CustomAttribute ca, System.Collections.Generic.List<string> uniqueNames)
      : this(ca)
    {
      // The copied GIS name is made unique against the given list, which is updated so later
      // copies avoid it too.
      GisAttributeName = Utils.MakeValidUniqueFieldName(_gisAttributeName, uniqueNames);
      uniqueNames.Add(GisAttributeName);
      base.IsDirty = false;
    }

    /// <summary>
    /// A special method that sets the dirty flag whenever a keyword value changed for a custom attribute.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void keywordCaptureColl_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      IsDirty = true;
    }

    #region Properties

    /// <summary>
    /// This property is a string that holds the name of a custom attribute.
    /// Invariant: No leading or trailing spaces, no zero or null values.
    /// </summary>
    public string AttributeName
    {
      get { return _attributeName; }
      // Renaming also regenerates the GIS name from the new name against UniqueNames.
      set { if (SetProperty(ref _attributeName, value)) { GisAttributeName = Utils.MakeValidUniqueFieldName(value, UniqueNames); } }
    }
    private string _attributeName;
    public System.Collections.Generic.IReadOnlyList<string> UniqueNames; // Used to ensure that fields are actually unique.

    /// <summary>
    /// This holds a valid unique gisAttributeName.
    /// Invariants: No leading or trailing spaces, no zero or null values; besides being unique and valid.
    /// (See: https://en.wikipedia.org/wiki/Unique_key and https://en.wikipedia.org/wiki/Primary_key and https://en.wikipedia.org/wiki/Universally_unique_identifier.) 
    /// </summary>
    public string GisAttributeName
    {
      get { return _gisAttributeName; }
      set { SetProperty(ref _gisAttributeName, value); }
    }
    private string _gisAttributeName;

    /// <summary>
    /// This holds the actual ArcGIS Pro database attribute's length.
    /// Invariant(s): no zero or negative values.
    /// </summary>
    public int GisAttributeLength
    {
      get { return _gisAttributeLength; }
      // Values of zero or less are ignored and the previous length kept.
      set { if (0 < value) { SetProperty(ref _gisAttributeLength, value); } }
    }
    private int _gisAttributeLength = 254;

    /// <summary>
    /// Property for search target; This holds whether or not a search target is for the entire document or around a keyword.
    /// </summary>
    public SearchTargetEnum SearchTarget
    {
      get { return _searchTarget; }
      set { SetProperty(ref _searchTarget, value); }
    }
    SearchTargetEnum _searchTarget;

    /// <summary>
    /// Property for the amount of text to search before a given keyword.
    /// </summary>
    public int SearchTargetBeforeProximity
    {
      get { return _searchTargetBeforeProximity; }
      // Negative values are ignored; zero is allowed.
      set { if (0 <= value) { SetProperty(ref _searchTargetBeforeProximity, value); } }
    }
    private int _searchTargetBeforeProximity = 60;

    /// <summary>
    /// Property for the amount of text to search after a given keyword.
    /// </summary>
    public int SearchTargetAfterProximity
    {
      get { return _searchTargetAfterProximity; }
      set { if (0 <= value) { SetProperty(ref _searchTargetAfterProximity, value); } }
    }
    private int _searchTargetAfterProximity = 60;

    /// <summary>
    /// Property to manage extraction retention
    /// </summary>
    public ExtractionRetentionEnum ExtractionRetention
    {
      get { return _extractionRetention; }
      set { SetProperty(ref _extractionRetention, value); }
    }
    ExtractionRetentionEnum _extractionRetention;

    /// <summary>
    /// Gets or sets the dirty teset for a custom attribute.
    /// </summary>
    public bool IsDirty
    {
      get { return base.IsDirty; }
      set
      {
        // Work is done only on a real change, so setting the same value twice does nothing.
        if (!base.IsDirty.Equals(value))
        {
          // Get the current base dirty state before assigning it here.
          base.IsDirty = value;

          // When all are being set to clean, also set keyword value dirtyness to not dirty.
          // When all are being set to dirty, the individual keyword items are already dirty.
          if (false == value)
          {
            // Marking the attribute clean also clears every keyword capture's dirty flag, so the
            // whole attribute is saved together.
            foreach (KeywordCapture kc in _keywordCaptureColl)
            {
              kc.IsDirty = false;
            }
          }
        }
      }
    }

    /// <summary>
    /// This is the collection of all captures related to a keyword and actions used to capture additional text.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<KeywordCapture> KeywordCaptureColl
    {
      get { return _keywordCaptureColl; }
    }
    private System.Collections.ObjectModel.ObservableCollection<KeywordCapture> _keywordCaptureColl = new System.Collections.ObjectModel.ObservableCollection<KeywordCapture>();
    #endregion Properties

    #region Methods
    /// <summary>
    /// This is a method to set whether an item has been selected.
    /// </summary>
    /// <param name="o"></param>
    /// <param name="selected"></param>
    public void SetItemSelection(object o, bool selected)
    {
      KeywordCapture item = o as KeywordCapture;
      item.IsSelected = selected;
    }
    #endregion Methods

    #region IDataErrorInfo
    /// <summary>
    /// A property to determine where this item is valid.
    /// </summary>
    public bool IsValid
    {
      get
      {
        // An attribute is valid only with a non-empty name, a valid unique GIS name, a positive
        // length and at least one keyword capture.
        return
          (null != this.AttributeName) && (0 < this.AttributeName.Length) &&
          (null != this.GisAttributeName) && (0 < this.GisAttributeName.Length) &&
          Utils.IsValidUniqueFieldName(this.GisAttributeName, this.UniqueNames) &&
          (0 < this.GisAttributeLength) &&
          (0 < _keywordCaptureColl.Count);
      }
    }

    /// <summary>
    /// This is currently unused, but will be used for full error information to be reported to a source.
    /// </summary>
    public string Error { get { return null; } }

    /// <summary>
    /// This property is for string column value name error checking.
    /// </summary>
    /// <param name="columnName"></param>
    /// <returns></returns>
    public string this[string columnName]
    {
      get
      {
        // Only the GIS name column reports an error, and not while it is empty.
        if ((columnName == "GisAttributeName") && (!string.IsNullOrEmpty(this.GisAttributeName)) && (false == Utils.IsValidUniqueFieldName(this.GisAttributeName, this.UniqueNames)))
        {
          return "Bad name";
        }
        return null;
      }
    }
    #endregion IDataErrorInfo
  }
}
