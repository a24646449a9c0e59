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
