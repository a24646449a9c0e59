using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>A layout of the project as a project item; its layout is the one the layouts module holds for its path.</summary>
  public sealed class LayoutProjectItem : Item, IProjectItem
  {
    public LayoutProjectItem(ItemInfoValue iiv) : base(iiv)
    {
    }

    public Layout GetLayout() => LayoutsModule.Current.GetLayout(Path);

    /// <summary>Shows the layout's property sheet.</summary>
    internal void OpenLayoutProperties() => ArcGIS.Desktop.Framework.PropertySheet.ShowDialog(ArcGIS.Desktop.Internal.Layouts.Constants.LayoutPropertySheetID, null, GetLayout());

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
