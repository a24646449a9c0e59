using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework.DragDrop;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
  /// <summary>
  /// A value control that takes what is dropped on it: dropped files and catalog items give their
  /// paths, joined with ';', to <see cref="OnDropValue"/>.
  /// </summary>
  public abstract class ValueControlBase_DropSupport : ValueControlBase, IDropTarget
  {
    void IDropTarget.OnDragOver(DropInfo dropInfo)
    {
      dropInfo.Effects = DragDropEffects.Copy;
    }

    void IDropTarget.OnDrop(DropInfo dropInfo)
    {
      var paths = dropInfo.Items
        .Select(it => it.Data as string ?? (it.Data as ArcGIS.Desktop.Internal.Core.IItemInternal)?.ItemInfoValue.catalogPath)
        .Where(it => !string.IsNullOrEmpty(it))
        .ToArray();
      if (paths.Length > 0)
        OnDropValue(string.Join(";", paths), dropInfo.InsertIndex);
    }

    protected abstract void OnDropValue(string str, int insertIndex);
  }

  /// <summary>The text value control: the control of the data types that no other control is registered for.</summary>
  [gpControl("component/gpString.xaml")]
  public class gpString : ValueControlBase_DropSupport
  {
    protected override void OnDropValue(string str, int insertIndex)
    {
      // Several dropped values go to a multivalue host as entries of their own.
      var values = str.Split(';');
      if (values.Length == 1 || _host == null || !_host.add_many(this, values))
        Value = str;
    }
  }
}
