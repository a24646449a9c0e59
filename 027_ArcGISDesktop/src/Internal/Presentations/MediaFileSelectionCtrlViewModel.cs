using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The new page pane's list of chosen image or video files. A change of the list is announced
  /// under MediaFilePath's FilePath name, which the pane reads to enable its insert.
  /// </summary>
  internal class MediaFileSelectionCtrlViewModel : ViewModelBase
  {
    private bool _isVideoFile;

    public bool IsVideoFile
    {
      get => _isVideoFile;
      set => SetProperty(ref _isVideoFile, value, nameof(IsVideoFile));
    }

    public ObservableCollection<MediaFilePath> FilePathList { get; } = new ObservableCollection<MediaFilePath>();

    public void AddFilePaths(IEnumerable<string> paths)
    {
      foreach (var path in paths)
        FilePathList.Add(new MediaFilePath { FilePath = path, AutomationId = "MediaFile" + FilePathList.Count });
      NotifyPropertyChanged(nameof(MediaFilePath.FilePath));
    }

    public void RemoveFilePath(MediaFilePath item)
    {
      if (FilePathList.Remove(item))
        NotifyPropertyChanged(nameof(MediaFilePath.FilePath));
    }

    public void Reset()
    {
      FilePathList.Clear();
      NotifyPropertyChanged(nameof(MediaFilePath.FilePath));
    }
  }
}
