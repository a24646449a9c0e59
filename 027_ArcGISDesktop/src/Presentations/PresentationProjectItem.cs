using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Presentations
{
  /// <summary>A presentation of the project as a project item; its presentation is the one the presentations module holds or opens for its path.</summary>
  public sealed class PresentationProjectItem : Item, IProjectItem
  {
    public PresentationProjectItem(ItemInfoValue iiv) : base(iiv)
    {
    }

    public Presentation GetPresentation() => PresentationsModule.Current.GetPresentation(Path);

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
