using System;

namespace ArcGIS.Desktop.BusinessAnalyst.AddData
{
  /// <summary>
  /// The Add Business Analyst Data command.
  /// </summary>
  internal static class AddDataApi
  {
    /// <summary>
    /// The Add Business Analyst Data dialog (its view and view model) is not in this tree yet.
    /// </summary>
    public static void OpenAddDataDialog()
    {
      throw new NotSupportedException("No Add Business Analyst Data dialog");
    }
  }
}
