/*
 * Lets a user drag project files, or folders that contain them, onto the batch project grid, and
 * adds each one to the view model's batch list. DragEnter and DragOver use HasValidProjectInDrop
 * to pick Copy or None, and DragEnter also sets the view model's ProjectIsBeingDragged flag, which
 * DragLeave and the drop clear. A drop is refused while the view model is loading images;
 * otherwise HandleDrop is started without being awaited, gathers matching paths and adds them one
 * at a time. A path counts as a project when its extension matches the running application's
 * project file extension, ignoring case.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Drone2Map.Logging;
using ServiceContracts;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Project;

/// <summary>
/// Interaction logic for NewBatchProjectTableView.xaml
/// </summary>
public partial class NewBatchProjectTableView : UserControl
{
  public NewBatchProjectTableView()
  {
    InitializeComponent();
  }

  /// <summary>
  /// The grid is handed to the view model only when the sender is a ProFlexGrid and the DataContext
  /// is a NewProjectViewModel; otherwise nothing happens.
  /// </summary>
  private void ProFlexGrid_Loaded(object sender, RoutedEventArgs e)
  {
    if (sender is ArcGIS.Desktop.Internal.Framework.Controls.ProFlexGrid flexGrid)
    {
      if (DataContext is NewProjectViewModel vm)
        vm.SetDataGrid(flexGrid);
    }
  }

  /// <summary>
  /// Any exception, including one from a drop that carries no file list, is logged, and the drop is
  /// still marked handled.
  /// </summary>
  private async Task HandleDrop(object sender, DragEventArgs e)
  {
    if (e == null)
      return;

    var newProjectVm = this.DataContext as NewProjectViewModel;
    try
    {
      if (newProjectVm != null)
      {
        // The drag flag is cleared first so the drag indicator goes off even if adding a project
        // fails.
        newProjectVm.ProjectIsBeingDragged = false;
        var data = e.Data.GetData(DataFormats.FileDrop);
        var theFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
        var listOfP4palmProjects = new List<string>();
        // A dropped folder contributes only the first project file GetFiles returns from its top
        // level, so a folder holding two project files adds just one of them.
        foreach (var aFile in theFiles)
        {
          if (IsD2mxFile(aFile))
          {
            listOfP4palmProjects.Add(aFile);
          }
          else
          {
            // see if it is a directory with a project file
            try
            {
              if (Directory.Exists(aFile))
              {
                var p4PalmFile = Directory.GetFiles(aFile, $"*{this.D2mxExtension}").FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(p4PalmFile))
                  listOfP4palmProjects.Add(p4PalmFile);
              }
            }
            catch
            {
              // ignore
            }
          }
        }

        if (listOfP4palmProjects.Count > 0)
        {
          // Each add is awaited before the next starts, so projects are added in drop order and
          // never at the same time.
          foreach (var aProject in listOfP4palmProjects)
          {
            await newProjectVm.AddBatchProject(aProject);
          }
        }
      }
    }
    catch (Exception ex)
    {
      Drone2MapLogger.Error(ex, nameof(NewBatchProjectTableView), nameof(HandleDrop));
    }
    e.Handled = true;
  }
  private void BatchProjectGrid_Drop(object sender, DragEventArgs e)
  {
    if (e == null) return;
    // While images are loading the drop is marked as refused and HandleDrop is not called.
    if (DataContext is NewProjectViewModel vm && vm.IsLoadingImages)
    {
      vm.ProjectIsBeingDragged = false;
      e.Effects = DragDropEffects.None;
      e.Handled = true;
      return;
    }
    // HandleDrop is passed to Drone2MapModule.NonAwaitCall, so this event handler returns without
    // awaiting it.
    Drone2MapModule.NonAwaitCall(() => this.HandleDrop(sender, e));
  }

  /// <summary>
  /// The value is read on each use, and the cast throws if the current application is not a
  /// ProBasedApp; the folder search pattern is "*" followed by this value.
  /// </summary>
  private string D2mxExtension => ((ArcGIS.Desktop.Core.ProBasedApp)System.Windows.Application.Current).ProjectFileExtension;

  /// <summary>
  /// Blank paths, and paths that make Path.GetExtension throw, give false.
  /// </summary>
  private bool IsD2mxFile(string file)
  {
    if (string.IsNullOrWhiteSpace(file))
      return false;

    try
    {
      var extension = Path.GetExtension(file);
      return (D2mxExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase));
    }
    catch
    {
      // ignore
    }
    return false;
  }

  /// <summary>
  /// Returns true as soon as any dropped path is a project file or a folder with at least one
  /// project file in its top level; a drop without a file list, or any error, gives false.
  /// </summary>
  private bool HasValidProjectInDrop(DragEventArgs e)
  {
    if (e == null) 
      return false;

    try
    {
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        var theFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
        if (theFiles.FirstOrDefault(x =>
            {
              if (IsD2mxFile(x))
                return true;

              try
              {
                if (Directory.Exists(x))
                {
                  // if there is a project file in the directory then we are good
                  if (Directory.GetFiles(x, $"*{this.D2mxExtension}").Any())
                    return true;
                }
              }
              catch
              {
                // ignore
              }
              return false;
            }) != null)
          return true;
      }
    }
    catch
    {
      // ignore
    }
    return false;
  }

  private void BatchProjectGrid_DragEnter(object sender, DragEventArgs e)
  {
    if (e == null)
      return;

    // a drag has started indicate that we are doing a drag
    var isValidData = HasValidProjectInDrop(e);
    // The flag is set only for valid data, so an invalid drag never turns the indicator on.
    if (isValidData)
    {
      if (DataContext is NewProjectViewModel vm)
        vm.ProjectIsBeingDragged = true;
    }

    e.Effects = isValidData ? DragDropEffects.Copy : DragDropEffects.None;
    e.Handled = true;
  }
  private void BatchProjectGrid_DragOver(object sender, DragEventArgs e)
  {
    if (e == null)
      return;

    // The check runs again on every move, so the cursor keeps showing Copy or None.
    e.Effects = HasValidProjectInDrop(e) ? DragDropEffects.Copy : DragDropEffects.None;
    e.Handled = true;
  }

  private void BatchProjectGrid_DragLeave(object sender, DragEventArgs e)
  {
    if (e == null) 
      return;

    if (DataContext is NewProjectViewModel vm)
      vm.ProjectIsBeingDragged = false;

    e.Effects = DragDropEffects.None;
    e.Handled = true;
  }
}
