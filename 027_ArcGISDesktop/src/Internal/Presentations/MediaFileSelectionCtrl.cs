using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The new page window's list of the image or video files chosen for new pages: it lists the
  /// FilePathList of its data context (a MediaFileSelectionCtrlViewModel) by file path.
  /// </summary>
  internal class MediaFileSelectionCtrl : UserControl
  {
    public MediaFileSelectionCtrl()
    {
      var list = new ListBox { DisplayMemberPath = nameof(MediaFilePath.FilePath) };
      list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(MediaFileSelectionCtrlViewModel.FilePathList)));
      Content = list;
    }
  }
}
