using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// A folder of the discard-checkout dialog's tree: a OneDrive or SharePoint root or one of its
  /// subfolders.
  /// </summary>
  internal class FolderNode
  {
    public string Name { get; set; }

    public string FullPath { get; set; }

    public ImageSource ImageSource { get; set; }

    public bool IsRootNode { get; set; }

    public ObservableCollection<FolderNode> SubFolders { get; } = new ObservableCollection<FolderNode>();
  }

  /// <summary>
  /// A checked-out file in the discard-checkout dialog's list; choosing it tells the dialog to
  /// enable its OK button.
  /// </summary>
  internal class FileNode : PropertyChangedBase
  {
    private readonly OneDriveItemsDiscardCheckoutViewModel _owner;
    private bool _isSelected;
    private bool _isSelectable;

    internal FileNode(OneDriveItemsDiscardCheckoutViewModel owner)
    {
      _owner = owner;
    }

    public string FileId { get; set; }

    public string FullPath { get; set; }

    public string Name { get; set; }

    public string FileType { get; set; }

    public string CheckedOutByName { get; set; }

    public string CheckedOutByEmail { get; set; }

    public string CheckedOutTime { get; set; }

    public ImageSource ImageSource { get; set; }

    public bool IsSelectable
    {
      get { return _isSelectable; }
      set { SetProperty(ref _isSelectable, value, () => IsSelectable); }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        if (SetProperty(ref _isSelected, value, () => IsSelected))
          _owner?.NotifyIsOkButtonEnabled();
      }
    }
  }

  /// <summary>
  /// A OneDrive connection as the cloud drive manager lists it (JSON): its root folder on disk, its
  /// name, and the SharePoint folders synced with it.
  /// </summary>
  internal class OneDriveFolderConnection
  {
    public string RootFolder { get; set; }

    public string DisplayName { get; set; }

    public List<OneDriveSharedFolderConnection> FolderConnections { get; set; }
  }

  /// <summary>A SharePoint folder synced with a OneDrive connection.</summary>
  internal class OneDriveSharedFolderConnection
  {
    public string FolderPath { get; set; }
  }
}
