using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Win32;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  /// <summary>
  /// Helpers of the extract locations dialogs: browsing for the files they read and write, and
  /// stopping a long read or write that the user cancels.
  /// </summary>
  internal static class Utils
  {
    /// <summary>Throws OperationCanceledException once the user has cancelled its progressor.</summary>
    internal class ThrowIfCancelled
    {
      private readonly CancelableProgressorSource _cps;

      internal ThrowIfCancelled(CancelableProgressorSource cps)
      {
        _cps = cps;
      }

      internal void throwIfCanceled()
      {
        _cps?.CancellationTokenSource.Token.ThrowIfCancellationRequested();
      }
    }

    /// <summary>
    /// The dragged files that a drop takes: files of the extension (any file without one) and,
    /// where allowed, folders.
    /// </summary>
    private static string[] DroppedPaths(DragEventArgs e, bool allowFolders, string extension)
    {
      var paths = e.Data.GetDataPresent(DataFormats.FileDrop) ? e.Data.GetData(DataFormats.FileDrop) as string[] : null;
      if (paths == null)
        return new string[0];
      return paths.Where(path => (allowFolders && Directory.Exists(path)) ||
        (File.Exists(path) && (string.IsNullOrEmpty(extension) || string.Equals(Path.GetExtension(path), extension, StringComparison.OrdinalIgnoreCase)))).ToArray();
    }

    /// <summary>Shows a drag over the element as a copy while it carries paths that a drop takes.</summary>
    internal static void FileFolder_DragEnterOver(object sender, DragEventArgs e, bool allowFolders = true, string extension = null)
    {
      e.Effects = DroppedPaths(e, allowFolders, extension).Length > 0 ? DragDropEffects.Copy : DragDropEffects.None;
      e.Handled = true;
    }

    /// <summary>The paths that a drop on the element takes.</summary>
    internal static string[] FileFolder_Drop(object sender, DragEventArgs e, bool allowFolders = true, string extension = null)
    {
      e.Handled = true;
      return DroppedPaths(e, allowFolders, extension);
    }

    /// <summary>Starts a drag of the list's selected items of the type, as a list of them, to be moved or copied.</summary>
    internal static void Do_DragDrop_StartDrag<T>(DragInfo dragInfo)
    {
      List<T> items = dragInfo.SourceItems?.OfType<T>().ToList() ?? new List<T>();
      if (items.Count == 0 && dragInfo.SourceItem is T item)
        items.Add(item);
      dragInfo.Data = items;
      dragInfo.Effects = items.Count > 0 ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
    }

    /// <summary>Moves the dragged items within the list to the drop's place; true when the order changed.</summary>
    internal static bool Do_DragDrop_Move<T>(DropInfo dropInfo, IList<T> list)
    {
      if (list == null || !(dropInfo.Data is IList<T> items) || items.Count == 0)
        return false;
      int insertIndex = Math.Min(Math.Max(dropInfo.InsertIndex, 0), list.Count);
      bool moved = false;
      foreach (T item in items)
      {
        int oldIndex = list.IndexOf(item);
        if (oldIndex < 0)
          continue;
        if (oldIndex < insertIndex)
          --insertIndex;
        if (oldIndex != insertIndex)
        {
          list.RemoveAt(oldIndex);
          list.Insert(insertIndex, item);
          moved = true;
        }
        ++insertIndex;
      }
      return moved;
    }

    /// <summary>Inserts copies of the dragged items (made by copy) into the list at the drop's place; true when any was added.</summary>
    internal static bool Do_DragDrop_Copy<T>(DropInfo dropInfo, IList<T> list, Func<T, T> copy)
    {
      if (list == null || !(dropInfo.Data is IList<T> items) || items.Count == 0)
        return false;
      int insertIndex = Math.Min(Math.Max(dropInfo.InsertIndex, 0), list.Count);
      foreach (T item in items.ToList())
        list.Insert(insertIndex++, copy(item));
      return true;
    }

    /// <summary>
    /// Whether the path's root (drive or share) is there, so a browse can start in the path
    /// (noRootMessage 0: no message when it is not).
    /// </summary>
    internal static bool isPathRootValid(string path, int noRootMessage)
    {
      if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
        return false;
      string root = Path.GetPathRoot(path);
      return !string.IsNullOrEmpty(root) && Directory.Exists(root);
    }

    /// <summary>Sorts the view by one property.</summary>
    internal static void SortView(ICollectionView view, ListSortDirection direction, string propertyName)
    {
      using (view.DeferRefresh())
      {
        view.SortDescriptions.Clear();
        view.SortDescriptions.Add(new SortDescription(propertyName, direction));
      }
    }

    /// <summary>
    /// Puts the dialog at its saved placement, a little below and right of it while another
    /// dialog of its kind is open there.
    /// </summary>
    internal static void SetPlacementNoOverlaps(IntPtr handle, string placement, string windowTypeName)
    {
      bool anotherOpen = Application.Current != null && Application.Current.Windows.OfType<Window>().Count(window => window.GetType().Name == windowTypeName) > 1;
      WindowPlacement.SetPlacement(handle, placement, anotherOpen);
    }

    /// <summary>Opens a hyperlink's address in the browser.</summary>
    internal static void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
      System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
      e.Handled = true;
    }

    private const int MaxFieldNameLength = 64;

    /// <summary>
    /// A name that a table field can take (a letter first, then letters, digits and underscores,
    /// at most 64 of them) and that the list holds no more than once (the name itself).
    /// </summary>
    internal static bool IsValidUniqueFieldName(string name, IReadOnlyList<string> names)
    {
      if (string.IsNullOrEmpty(name) || name.Length > MaxFieldNameLength || !char.IsLetter(name[0]) || !name.All(c => char.IsLetterOrDigit(c) || c == '_'))
        return false;
      return names == null || names.Count(other => string.Equals(other, name, System.StringComparison.OrdinalIgnoreCase)) <= 1;
    }

    /// <summary>
    /// The name made into a field name (other characters become underscores, a leading non-letter
    /// gets an "F" before it) that the list does not hold yet, numbered "_1", "_2"... where it does.
    /// </summary>
    internal static string MakeValidUniqueFieldName(string name, IReadOnlyList<string> names)
    {
      var valid = new string((name ?? string.Empty).Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_').ToArray());
      if (valid.Length == 0 || !char.IsLetter(valid[0]))
        valid = "F" + valid;
      if (valid.Length > MaxFieldNameLength)
        valid = valid.Substring(0, MaxFieldNameLength);
      string unique = valid;
      for (int number = 1; names != null && names.Any(other => string.Equals(other, unique, System.StringComparison.OrdinalIgnoreCase)); number++)
      {
        string suffix = "_" + number;
        unique = (valid.Length + suffix.Length > MaxFieldNameLength ? valid.Substring(0, MaxFieldNameLength - suffix.Length) : valid) + suffix;
      }
      return unique;
    }

    private static string Filter(string filterName, string extension)
    {
      return string.IsNullOrEmpty(extension) ? filterName + "|*.*" : filterName + " (*" + extension + ")|*" + extension;
    }

    /// <summary>
    /// Lets the user pick files (or, with returnSelectedFiles false, a folder's files) of the
    /// extension; an empty list when the dialog is dismissed.
    /// </summary>
    internal static List<string> browseForFilesFolders(string title, string filterName, string initialFolder, bool multiselect, string extension, bool returnSelectedFiles)
    {
      var dialog = new Microsoft.Win32.OpenFileDialog
      {
        Title = title,
        Filter = Filter(filterName, extension),
        InitialDirectory = initialFolder ?? string.Empty,
        Multiselect = multiselect,
      };
      if (dialog.ShowDialog() != true)
        return new List<string>();
      _savedPaths[title] = System.IO.Path.GetDirectoryName(dialog.FileName);
      if (returnSelectedFiles)
        return dialog.FileNames.ToList();
      string folder = System.IO.Path.GetDirectoryName(dialog.FileName);
      return System.IO.Directory.GetFiles(folder, string.IsNullOrEmpty(extension) ? "*" : "*" + extension).ToList();
    }

    /// <summary>The path the user chose to save a file of the extension to, or null when dismissed.</summary>
    internal static string browseToSaveFile(string title, string filterName, string defaultName, string extension, string initialFolder = null)
    {
      var dialog = new Microsoft.Win32.SaveFileDialog
      {
        Title = title,
        Filter = Filter(filterName, extension),
        FileName = defaultName ?? string.Empty,
        DefaultExt = extension,
        AddExtension = true,
        InitialDirectory = initialFolder ?? string.Empty,
      };
      if (dialog.ShowDialog() != true)
        return null;
      _savedPaths[title] = System.IO.Path.GetDirectoryName(dialog.FileName);
      return dialog.FileName;
    }

    private static readonly Dictionary<string, string> _savedPaths = new Dictionary<string, string>();

    /// <summary>The folder last browsed to under this dialog title, or null.</summary>
    internal static string getSavedPath(string title)
    {
      return title != null && _savedPaths.TryGetValue(title, out var path) ? path : null;
    }

    /// <summary>The name with each character that a file name cannot hold made an underscore.</summary>
    internal static string MakeValidFileName(string name)
    {
      var invalid = Path.GetInvalidFileNameChars();
      return new string((name ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray());
    }

    /// <summary>The name, or "name (2)", "name (3)"... the first that the list does not hold.</summary>
    internal static string MakeUniqueName_ParentheticalNumbers(string name, IList<string> names)
    {
      string unique = name;
      for (int number = 2; names.Contains(unique); number++)
        unique = name + " (" + number + ")";
      return unique;
    }

    /// <summary>The path, or "name (2).ext", "name (3).ext"... the first that no file has.</summary>
    internal static string MakeUniqueFileName_ParentheticalNumbers(string path)
    {
      string unique = path;
      for (int number = 2; File.Exists(unique); number++)
        unique = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + " (" + number + ")" + Path.GetExtension(path));
      return unique;
    }

    internal static class Win32
    {
      [System.Runtime.InteropServices.DllImport("user32.dll")]
      internal static extern uint GetDoubleClickTime();
    }
  }

  // Apart from Utils, whose text helpers the parameters call without the WPF assemblies loaded.
  internal static class DependencyObjectExtensions
  {
    /// <summary>The nearest element of the type above this one in the visual tree.</summary>
    internal static T FindAncestor<T>(this DependencyObject element) where T : DependencyObject
    {
      return ArcGIS.Desktop.Framework.UIHelper.FindAncestor<T>(element);
    }
  }
}
