using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The administrator's settings for reports, read like the other parts' administrator settings.</summary>
  internal static class ReportAdministratorSettings
  {
    /// <summary>The folder the report templates are shared in; a locked setting overrides the user's own folder.</summary>
    public static AdministratorSetting<string> ReportCustomTemplatePath
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"Reports/ReportCustomTemplatePath");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }
  }
}
