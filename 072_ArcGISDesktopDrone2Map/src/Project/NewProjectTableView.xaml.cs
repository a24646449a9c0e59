/*
 * Lets a user drag image files or folders onto the image grid and passes them to the view model.
 * The drag events accept a drop holding at least one folder or one file with an image extension,
 * choose Copy or None, and toggle ImagesAreBeingDragged. A drop is refused while images are
 * loading; otherwise HandleDrop expands folders to their top-level image files, adds other paths
 * as given, and passes the whole list to AddImages in one call. The accepted extensions start as
 * four defaults and are replaced by the list ImageUtils supplies whenever a view is constructed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Drone2Map.Logging;
using ServiceContracts;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Image;

namespace ArcGIS.Desktop.Drone2Map.Project
{
  /// <summary>
  /// Interaction logic for NewProjectTableView.xaml
  /// </summary>
  public partial class NewProjectTableView : UserControl
  {
    #region Private Properties

    /// <summary>
    /// This field is static, so each new view's constructor replaces the list for all views; the
    /// defaults stay when ImageUtils returns null or throws.
    /// </summary>
    private static string[] ImageExtensions = new string[] { ".jpg", ".jpeg", ".tif", ".tiff" };

    #endregion

    #region Constructors

    public NewProjectTableView()
    {
      InitializeComponent();

      try
      {
        ImageExtensions = ImageUtils.Instance.GetDroneImageExtensionArrayString() ?? ImageExtensions;
      }
      catch
      {
        // ignore
      }
    }

    private void ProFlexGrid_Loaded(object sender, RoutedEventArgs e)
    {
      if (sender is ArcGIS.Desktop.Internal.Framework.Controls.ProFlexGrid flexGrid)
      {
        if (DataContext is NewProjectViewModel vm)
          vm.SetDataGrid(flexGrid);
      }
    }

    #endregion

    private void HandleDrop(object sender, DragEventArgs e)
    {
      if (e == null)
        return;
      
      var newProjectVm = DataContext as NewProjectViewModel;
      try
      {
        if (newProjectVm != null)
        {
          newProjectVm.ImagesAreBeingDragged = false;
          var data = e.Data.GetData(DataFormats.FileDrop);
          var theFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
          var listOfImages = new List<string>();
          // A non-folder path is added even when its extension is not in the list, so dropping a
          // folder and a text file adds the folder's images plus the text file's path.
          foreach (var aFile in theFiles)
          {
            try
            {
              if (Directory.Exists(aFile))
              {
                listOfImages.AddRange(Directory.EnumerateFiles(aFile).Where(x => ImageExtensions.Contains(Path.GetExtension(x), StringComparer.InvariantCultureIgnoreCase)));
              }
              else
                listOfImages.Add(aFile);
            }
            catch (Exception ex)
            {
              Drone2MapLogger.Error(ex, nameof(NewProjectTableView), nameof(HandleDrop));
            }
          }

          // AddImages is skipped when nothing was gathered, such as for folders without image
          // files.
          if (listOfImages.Count > 0)
          {
            newProjectVm.AddImages(listOfImages);
          }
        }
      }
      catch (Exception ex)
      {
        Drone2MapLogger.Error(ex, nameof(NewProjectTableView), nameof(HandleDrop));
      }
      e.Handled = true;
    }
    private void ImageDataGrid_Drop(object sender, DragEventArgs e)
    {
      if (e == null) return;
      // While images are loading the drop is marked as refused and no images are added.
      if (DataContext is NewProjectViewModel vm && vm.IsLoadingImages)
      {
        vm.ImagesAreBeingDragged = false;
        e.Effects = DragDropEffects.None;
        e.Handled = true;
        return;
      }
      // Here HandleDrop runs directly inside the event handler, not started as a separate task.
      HandleDrop(sender, e);
    }

    /// <summary>
    /// Returns true when any dropped path is an existing folder, even an empty one, or has an
    /// extension from ImageExtensions, ignoring case; a missing file list or any error gives false.
    /// </summary>
    private bool HasValidImageOrDirectory(DragEventArgs e)
    {
      if (e == null) return false;
      try
      {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
          var theFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
          if (theFiles.Any(x => Directory.Exists(x)) || theFiles.Any(d => ImageExtensions.Any(x => x.Equals(Path.GetExtension(d), StringComparison.InvariantCultureIgnoreCase))))
            return true;
        }
      }
      catch
      {
        // ignore
      }
      return false;
    }

    private void ImageDataGrid_DragEnter(object sender, DragEventArgs e)
    {
      if (e == null)
        return;

      // a drag has started indicate that we are doing a drag
      var isValidData = HasValidImageOrDirectory(e);
      // The flag is set only for valid data.
      if (isValidData)
      {
        if (DataContext is NewProjectViewModel vm)
          vm.ImagesAreBeingDragged = true;
      }

      e.Effects = isValidData ? DragDropEffects.Copy : DragDropEffects.None;
      e.Handled = true;
    }
    private void ImageDataGrid_DragOver(object sender, DragEventArgs e)
    {
      if (e == null)
        return;

      // The check runs again on every move.
      e.Effects = HasValidImageOrDirectory(e) ? DragDropEffects.Copy : DragDropEffects.None;
      e.Handled = true;
    }

    private void ImageDataGrid_DragLeave(object sender, DragEventArgs e)
    {
      if (e == null) return;

      if (DataContext is NewProjectViewModel vm)
        vm.ImagesAreBeingDragged = false;

      e.Effects = DragDropEffects.None;
      e.Handled = true;
    }
  }
}
