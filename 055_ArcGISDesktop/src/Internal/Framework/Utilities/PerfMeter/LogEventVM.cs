using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  /// <summary>
  /// One entry of the event log file: an &lt;Event&gt; element whose attributes give its level (type),
  /// time, task (taskSequenceID), function and code, and whose text is the message. Entries sort by the
  /// column the pane chose, and otherwise keep the log's order.
  /// </summary>
  internal class LogEventVM : IComparable<LogEventVM>
  {
    /// <summary>The columns the event log pane sorts on.</summary>
    public enum SortColumn
    {
      none,
      time,
      type,
      task,
      function,
      text
    }

    /// <summary>Attribute values repeat across thousands of entries; they are kept once.</summary>
    private static readonly ConcurrentDictionary<string, string> _stringTable = new ConcurrentDictionary<string, string>();
    private static long _nextSequence;
    private static SortColumn _sortColumn = SortColumn.none;
    private static SortOrder _sortOrder = SortOrder.unspecified;

    private string _xml = string.Empty;

    /// <param name="isTransition">True for the placeholder shown while the log loads or is filtered.</param>
    public LogEventVM(bool isTransition)
    {
      IsTransition = isTransition;
      Sequence = Interlocked.Increment(ref _nextSequence);
    }

    public bool IsTransition { get; }

    /// <summary>The entry's place in the log (order of reading).</summary>
    public long Sequence { get; }

    public string Time { get; private set; } = string.Empty;

    public string Type { get; private set; } = string.Empty;

    public EventType TypeIndex { get; private set; } = EventType.Information;

    /// <summary>The task the entry was written from; 0 when none.</summary>
    public long TaskSequenceID { get; private set; }

    public string Function { get; private set; } = string.Empty;

    public string Code { get; private set; } = string.Empty;

    public string Text { get; private set; } = string.Empty;

    /// <summary>True when a column and an order are chosen and sorting is on.</summary>
    internal static bool IsSorted { get; private set; }

    /// <summary>Reads the entry's XML; text that is no XML element becomes the message of an information entry.</summary>
    internal void Parse(string entry)
    {
      _xml = entry ?? string.Empty;
      try
      {
        XElement element = XElement.Parse(_xml);
        Time = Shared(Attribute(element, "time"));
        Type = Shared(Attribute(element, "type"));
        TypeIndex = ParseType(Type);
        TaskSequenceID = long.TryParse(Attribute(element, "taskSequenceID"), NumberStyles.Integer, CultureInfo.InvariantCulture, out long task) ? task : 0;
        Function = Shared(Attribute(element, "function"));
        Code = Shared(Attribute(element, "code"));
        Text = element.Value.Trim();
      }
      catch (XmlException)
      {
        Text = _xml;
      }
    }

    /// <summary>True when the text is empty or found (any case) anywhere in the entry.</summary>
    internal bool Contains(string text) =>
      string.IsNullOrEmpty(text) || _xml.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

    internal string ToXML() => _xml;

    /// <summary>Chooses the column and order the entries sort by; sorting is on only when enabled with both chosen.</summary>
    internal static void ConfigureSort(SortColumn column, SortOrder order, bool enabled)
    {
      _sortColumn = column;
      _sortOrder = order;
      IsSorted = enabled && column != SortColumn.none && order != SortOrder.unspecified;
    }

    internal static void ClearStringTable() => _stringTable.Clear();

    public int CompareTo(LogEventVM other)
    {
      if (other == null)
        return 1;
      int order = 0;
      if (IsSorted)
      {
        switch (_sortColumn)
        {
          // Time sorts by the log's order, which is the order the entries were written in.
          case SortColumn.time:
            order = Sequence.CompareTo(other.Sequence);
            break;
          case SortColumn.type:
            order = TypeIndex.CompareTo(other.TypeIndex);
            break;
          case SortColumn.task:
            order = TaskSequenceID.CompareTo(other.TaskSequenceID);
            break;
          case SortColumn.function:
            order = string.Compare(Function, other.Function, StringComparison.OrdinalIgnoreCase);
            break;
          case SortColumn.text:
            order = string.Compare(Text, other.Text, StringComparison.OrdinalIgnoreCase);
            break;
        }
        if (_sortOrder == SortOrder.decending)
          order = -order;
      }
      return order != 0 ? order : Sequence.CompareTo(other.Sequence);
    }

    private static string Attribute(XElement element, string name) =>
      element.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, name, StringComparison.OrdinalIgnoreCase))?.Value ?? string.Empty;

    private static string Shared(string value) => _stringTable.GetOrAdd(value, value);

    /// <summary>The level of a type name: the level's own name, or a name starting err, warn or debug; else information.</summary>
    private static EventType ParseType(string type)
    {
      if (Enum.TryParse(type, true, out EventType level) && Enum.IsDefined(typeof(EventType), level))
        return level;
      if (type.StartsWith("err", StringComparison.OrdinalIgnoreCase))
        return EventType.Error;
      if (type.StartsWith("warn", StringComparison.OrdinalIgnoreCase))
        return EventType.Warning;
      if (type.StartsWith("debug", StringComparison.OrdinalIgnoreCase))
        return EventType.Debug;
      return EventType.Information;
    }
  }
}
