using IndexingServiceContract;
using System;
using System.Globalization;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Search.ViewModels
{
  /// <summary>A date and time that a schedule setting holds.</summary>
  internal class DateTimeCustom
  {
    public DateTime ValueDateTime { get; set; }
  }

  /// <summary>
  /// The schedule of one indexing task of a target (incremental, full or thumbnail): how often it
  /// runs, from when and until when, and its settings as the XML that the target info stores.
  /// </summary>
  internal class SchedulerViewModel
  {
    internal SchedulerViewModel(esriIndexingType indexingType, esriIndexingFrequency frequency)
    {
      IndexingType = indexingType;
      Hourly = frequency == esriIndexingFrequency.esriIndexingFrequencyHourly;
      Daily = frequency == esriIndexingFrequency.esriIndexingFrequencyDaily;
      Weekly = frequency == esriIndexingFrequency.esriIndexingFrequencyWeekly;
      Monthly = frequency == esriIndexingFrequency.esriIndexingFrequencyMonthly;
      Once = frequency == esriIndexingFrequency.esriIndexingFrequencyOnce;
      Never = frequency == esriIndexingFrequency.esriIndexingFrequencyNever;
    }

    public bool IsUpdate { get; set; }
    public string Path { get; set; }
    public string Title { get; set; }
    public esriIndexingType IndexingType { get; set; }
    public bool Hourly { get; set; }
    public bool Daily { get; set; }
    public bool Weekly { get; set; }
    public bool Monthly { get; set; }
    public bool Once { get; set; }
    public bool Never { get; set; }
    public int RecurrenceIndex { get; set; }
    public bool RepeatUntilEnabled { get; set; } = true;
    public DateTimeCustom BeginningOn { get; set; }
    public DateTimeCustom UntilDate { get; set; }
    public string DaysOfWeekSelected { get; set; }

    /// <summary>The name of the day (an English DayOfWeek name) in the current culture.</summary>
    internal static string GetLocalizedDaysOfWeek(string dayOfWeek) =>
      CultureInfo.CurrentCulture.DateTimeFormat.GetDayName((DayOfWeek)Enum.Parse(typeof(DayOfWeek), dayOfWeek));

    /// <summary>The schedule as the settings XML: one element whose attributes are its settings.</summary>
    internal XDocument GetPropertiesXml()
    {
      var root = new XElement("Schedule",
        new XAttribute("IndexingType", IndexingType),
        new XAttribute("Recurrence", RecurrenceIndex),
        new XAttribute("BeginningOn", (BeginningOn?.ValueDateTime ?? DateTime.Now).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)));
      if (RepeatUntilEnabled && UntilDate != null)
        root.Add(new XAttribute("UntilDate", UntilDate.ValueDateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)));
      if (!string.IsNullOrEmpty(DaysOfWeekSelected))
        root.Add(new XAttribute("DaysOfWeek", DaysOfWeekSelected));
      return new XDocument(root);
    }
  }
}
