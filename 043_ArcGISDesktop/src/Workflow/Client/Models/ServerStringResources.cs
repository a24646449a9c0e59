using System.Globalization;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>The message of a server error by the error's name, from the part's resources; the name where none is kept.</summary>
  internal static class ServerStringResources
  {
    internal static string GetExceptionErrorMessage(string errorName, CultureInfo culture)
    {
      return Resources.ResourceManager.GetString(errorName, culture) ?? errorName;
    }
  }
}
