namespace ArcGIS.Desktop.TaskAssistant.Properties
{
  /// <summary>The part's own settings strings.</summary>
  internal static class Resources
  {
    /// <summary>Matches what a whole-number box refuses: any character that is not a digit.</summary>
    internal static string IntegerRegEx => "[^0-9]+";
  }
}

// The step check editor names this namespace among its usings; nothing of it is used.
namespace TaskAssistant
{
}
