using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Reports
{
  /// <summary>A report of the project as a project item; its report is the one the reports module holds or opens for its path.</summary>
  public sealed class ReportProjectItem : Item, IProjectItem
  {
    public ReportProjectItem(ItemInfoValue iiv) : base(iiv)
    {
    }

    public Report GetReport() => ReportsModule.Current.LoadReportModel(Path);

    /// <summary>Opens the report in a report view.</summary>
    internal System.Threading.Tasks.Task<IReportPane> OpenReportViewAsync() => GetReport()?.OpenView() ?? System.Threading.Tasks.Task.FromResult<IReportPane>(null);

    /// <summary>Shows the report's property sheet.</summary>
    internal void OpenReportProperties() =>
      ArcGIS.Desktop.Framework.PropertySheet.ShowDialog(ArcGIS.Desktop.Internal.Reports.ReportConstants.ReportPropertySheetID, ArcGIS.Desktop.Internal.Reports.ReportConstants.ReportGeneralPageID, GetReport());

    public ProjectItemInfo GetInfo() => new ProjectItemInfo
    {
      Name = Name,
      Type = string.IsNullOrEmpty(ContainerType) ? Type : ContainerType,
      Path = Path,
      Data = string.Empty
    };

    public void OnAddToProject()
    {
    }

    public void OnRemoveFromProject()
    {
    }
  }
}
