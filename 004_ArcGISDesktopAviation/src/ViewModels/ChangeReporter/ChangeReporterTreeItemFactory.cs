/*
 * Maps a TreeItemType and a child key string to the matching node view model, giving each new node
 * its parent. The static creator is the one CreateAppropriateChild calls.
 */
using ArcGIS.Desktop.Aviation.Models;
using System;
namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  internal abstract class ChangeReporterTreeItemFactory
  {
    public abstract ChangeReporterTreeItemViewModel FactoryMethod(IChangeReporterTreeItem parent, TreeItemType type, string childName);
  }

  internal class ChangeReporterTreeItemCreator
  {
    /// <summary>
    /// Returns null for any type without a case, such as Session.
    /// </summary>
    public static ChangeReporterTreeItemViewModel FactoryMethod(IChangeReporterTreeItem parent, TreeItemType type, string childName)
    {
      ChangeReporterTreeItemViewModel vm = null;
      switch (type)
      {
        case TreeItemType.MapID:
          vm = new ChangeReporterMapIDViewModel(childName, parent);
          break;
        case TreeItemType.ChangeType:
          // Enum.Parse throws on a name that is not a CR_ChangeType member; CreateAppropriateChild
          // catches this and returns null.
          vm = new ChangeReporterChangeTypeViewModel((CR_ChangeType)Enum.Parse(typeof(CR_ChangeType), childName), parent);
          break;
        case TreeItemType.Status:
          CR_ChangeStatus status = CR_ChangeStatus.ToReview;
          // A blank name gives ToReview; Enum.Parse also accepts numeric text such as "1", which
          // GetChildren passes for status keys.
          if (!string.IsNullOrWhiteSpace(childName))
          {
            status = (CR_ChangeStatus)Enum.Parse(typeof(CR_ChangeStatus), childName);
          }
          vm = new ChangeReporterChangeStatusViewModel(status, parent);
          break;
        case TreeItemType.Source:
          vm = new ChangeReporterSourceViewModel(childName, parent);
          break;
        case TreeItemType.Source_OID:
          vm = new ChangeReporterViewModel(parent, childName);
          break;
      }
      return vm;
    }
  }
}
