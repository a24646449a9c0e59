using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>The folder browser of the connection dialogs: the user picks one folder.</summary>
  internal class BrowseForFolder
  {
    /// <summary>
    /// The folder the user picked, starting in <paramref name="initialFolder"/> when it exists, over the
    /// window of <paramref name="ownerHandle"/>; empty when the user cancels.
    /// </summary>
    internal string SelectFolder(string title, string initialFolder, IntPtr ownerHandle)
    {
      var dialog = new OpenFolderDialog { Title = title ?? string.Empty, Multiselect = false };
      if (!string.IsNullOrEmpty(initialFolder) && Directory.Exists(initialFolder))
        dialog.InitialDirectory = initialFolder;
      var owner = ownerHandle == IntPtr.Zero ? null : HwndSource.FromHwnd(ownerHandle)?.RootVisual as Window;
      bool? picked = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
      return picked == true ? dialog.FolderName : string.Empty;
    }
  }
}
