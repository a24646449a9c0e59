using System;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection
{
  /// <summary>
  /// A variable matches a search text that its alias or its name contains, in any case.
  /// </summary>
  internal static class TextFilter
  {
    public static bool Filter(IItem item, string text)
    {
      if (string.IsNullOrEmpty(text))
        return true;
      return (item.Alias?.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) ?? -1) >= 0
        || (item.ID?.Value?.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) ?? -1) >= 0;
    }
  }
}
