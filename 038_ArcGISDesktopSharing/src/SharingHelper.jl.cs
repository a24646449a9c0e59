/*
 * Helpers for sharing, built on a LayerShareInfo record. UpdateLayerShareInfo fills it with the
 * URIs of the layers, tables, elevation layers or maps selected in the active contents pane. The
 * dialog helpers pick an output layer or map file through either the Catalog browse dialog or the
 * Windows save dialog. The browse variants repeat the dialog until the entry passes validation,
 * set the extension, delete any existing target and its ".xml" companion, and test write access
 * for a new file. The ref variants write the name and folder into LayerShareInfo and return true,
 * while the others return the full path, or null on cancel or error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using Application = System.Windows.Application;
using ArcGIS.Desktop.Sharing.Properties;

namespace ArcGIS.Desktop.Sharing
{
  internal class SharingHelper
  {
    public const string c_LYRXExtName = "lyrx";
    public const string c_SDDRAFTExtName = "sddraft";
    public const string c_SDExtName = "sd";
    public const string c_MAPXExtName = "mapx";
    public const string c_PAGXExtName = "pagx";
    public const string c_RPTXExtName = "rptx";
    public const string c_RPTTExtName = "rptt";
    public const string c_GPExtName = "gpkx";
    public const string c_PRSXExtName = "prsx";

    /// <summary>
    /// Orders items by their index in a list of the container's contents. An item missing from that
    /// list has index -1 and sorts first. Each comparison scans the list, so the cost grows with
    /// the container size.
    /// </summary>
    class TOCSorter<T> : Comparer<T> where T : MapMember
    {
      IList<T> _container;
      public TOCSorter(IList<T> container)
      {
        _container = container;
      }
      public override int Compare(T x, T y)
      {
        return _container.IndexOf(x).CompareTo(_container.IndexOf(y));
      }
    }

    // sort the content panel selection by the TOC order, so it matches the order that the content sharing pane
    // prepares the layer files. The content pane selections are unordered.
    private static IReadOnlyList<Layer> SortTOCLayers(IReadOnlyList<Layer> selectedLayers)
    {
      // if in different containers - just return the list unchanged
      ILayerContainer container = null;
      // The selection can be sorted only when every item has the same Parent. Callers pass a
      // non-empty selection, so container is set once the loop ends.
      foreach (Layer layer in selectedLayers)
      {
        if (container == null)
          container = layer.Parent;
        else if (container != layer.Parent)
          // can't sort - return the original list
          return selectedLayers;
      }

      // Example: the container snapshot holds [A, B, C] and the selection is {C, A}. The indices
      // are 2 and 0, so the result is [A, C]. The result is a new list, and the input is left as
      // it was.
      var sorter = new TOCSorter<Layer>(container.GetSnapshot().ToList());
      // sortedLayers will be a new list
      return selectedLayers.Order(sorter).ToList();
    }

    /// <summary>
    /// Works the same way as SortTOCLayers, for standalone tables.
    /// </summary>
    private static IReadOnlyList<StandaloneTable> SortTOCTables(IReadOnlyList<StandaloneTable> selectedTables)
    {
      // if in different containers - just return the list unchanged
      IStandaloneTableContainer container = null;
      foreach (StandaloneTable table in selectedTables)
      {
        if (container == null)
          container = table.Parent;
        else if (container != table.Parent)
          // can't sort - return the original list
          return selectedTables;
      }

      var sorter = new TOCSorter<StandaloneTable>(container.GetSnapshot().ToList());
      // sortedLayers will be a new list
      return selectedTables.Order(sorter).ToList();
    }

    /// <summary>
    /// LayerShareInfo is passed by ref, so the caller's value gets repositoryID, layerPaths,
    /// layerCount and activeMapPath. When bLayers is true, the paths are gathered in this order:
    /// sorted layers, sorted tables, then either elevation surface layers or elevation source
    /// layers. Otherwise they are the selected maps or the active map. activeMapPath is never
    /// cleared first. The method always returns true.
    /// </summary>
    public static bool UpdateLayerShareInfo(ref LayerShareInfo layerShareInfo, bool bLayers)
    {
      layerShareInfo.repositoryID = Project.Current.GetID();
      List<string> paths = new List<string>();
      if (bLayers)
      {
        // we need to send in the user selection from the TOC if ther is one
        if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 0)
        {
          // need to sort the layers
          var selLayers = SortTOCLayers(SharingModule.MappingInternal.ActiveTOC.SelectedLayers);
          foreach (Layer layer in selLayers)
            paths.Add(layer.URI);
          // The map path comes from the first item of the unsorted selection, not from the sorted
          // list.
          layerShareInfo.activeMapPath = SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0].Map.URI;
        }
        if (SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Count > 0)
        {
          // need to sort the tables
          var selLayers = SortTOCTables(SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables);
          foreach (StandaloneTable layer in selLayers)
            paths.Add(layer.URI);
          // Tables set the map path only when none is present, whether it was set by the layer
          // branch or by the caller.
          if (String.IsNullOrEmpty(layerShareInfo.activeMapPath))
            layerShareInfo.activeMapPath = SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables[0].Map.URI;
        }
        // Elevation surface layers override the map path. Elevation source layers are used only
        // when no surface layer is selected.
        if (SharingModule.MappingInternal.ActiveTOC.SelectedElevationSurfaceLayers.Count > 0)
        {
          foreach (Layer layer in SharingModule.MappingInternal.ActiveTOC.SelectedElevationSurfaceLayers)
            paths.Add(layer.URI);
          layerShareInfo.activeMapPath = SharingModule.MappingInternal.ActiveTOC.SelectedElevationSurfaceLayers[0].Map.URI;
        }
        else if (SharingModule.MappingInternal.ActiveTOC.SelectedElevationSourceLayers.Count > 0)
        {
          foreach (Layer layer in SharingModule.MappingInternal.ActiveTOC.SelectedElevationSourceLayers)
            paths.Add(layer.URI);
          layerShareInfo.activeMapPath = SharingModule.MappingInternal.ActiveTOC.SelectedElevationSourceLayers[0].Map.URI;
        }
      }
      else
      {
        // we need to send in the user selection from the TOC if ther is one
        if (SharingModule.MappingInternal.ActiveTOC.SelectedMaps.Count > 0)
        {
          foreach (Map map in SharingModule.MappingInternal.ActiveTOC.SelectedMaps)
            paths.Add(map.URI);
          layerShareInfo.activeMapPath = SharingModule.MappingInternal.ActiveTOC.SelectedMaps[0].URI;
        }
        else
        {
          // Share all layers in the active map or, if active map not available, the first map
          paths.Add(SharingModule.MappingInternal.ActiveMapView.MapURI);
          layerShareInfo.activeMapPath = SharingModule.MappingInternal.ActiveMapView.MapURI;
        }
      }

      // layerCount always equals the number of collected paths. In layer mode with nothing
      // selected, both are empty or zero.
      layerShareInfo.layerPaths = paths.ToArray();
      layerShareInfo.layerCount = paths.Count();
      return true;
    }
    /// <summary>
    /// createMAPX picks the browse filter, the title and the extension (.mapx or .lyrx). On success
    /// only layerShareInfo.name and onPremisePath change. A false return means a cancel or an error
    /// that has already been shown to the user.
    /// </summary>
    public static bool ShowBrowseDialog(ref string layerFileName, ref LayerShareInfo layerShareInfo)
    {
      var browseEnv = new BrowseEnvironment(layerShareInfo.createMAPX
                                                            ? "esri_browseDialogFilters_local_maps_file"
                                                            : "esri_browseDialogFilters_layers_lyrx")
      {
        Title = layerShareInfo.createMAPX
                                        ? Resources.MapSaveAsCaption
                                        : Resources.LayerSaveAsCaption,
        IsSaveMode = true,
        SaveLocation = true,
        IsMultipleSelect = false,
        InitialLocation = Project.Current.HomeFolderPath,
        SelectedText = layerFileName
      };

      bool isValid;
      // The dialog is shown again after each invalid entry, and cancel returns false. Text with a
      // directory separator is checked as a path, and anything else as a bare file name. The name
      // error lists the characters that are not allowed.
      do
      {
        isValid = true;
        //show the browse dialog.
        bool? result = BrowseDialog.ShowDialog(browseEnv);
        if (!(result ?? false))
          return false;
        if (browseEnv.SelectedText.Contains(Path.DirectorySeparatorChar) && !SharingUtilities.IsValidFilePath(
              browseEnv.SelectedText, false, false, false, false, true, false, false))
        {
          isValid = false;
          DialogManager.ShowMessageBox(Resources.InvalidPathErrorMsg, Resources.ErrorTitle,
                                       MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else if (!browseEnv.SelectedText.Contains(Path.DirectorySeparatorChar) && !SharingUtilities.IsValidFileName(
                   browseEnv.SelectedText, false, false, false, false, false, false, false))
        {
          isValid = false;
          string invalidCharsInName =
            SharingUtilities.GetInvalidCharsInName(browseEnv.SelectedText, false, false, false, false, false);
          DialogManager.ShowMessageBox(
            String.Format(Resources.InvalidServiceNameFormat, invalidCharsInName),
            Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      while (!isValid);

      // SelectedParent is the folder chosen in the dialog. Without one there is no place to write
      // to.
      Item projectItemContainer = browseEnv.SelectedParent;

      //Prepare the SelectedText by adding the file extension, if its not there.
      if (projectItemContainer == null) return false;

      String fullPath;
      try
      {
        // ChangeExtension replaces or adds the extension. For example, "roads.txt" and "roads"
        // both become "roads.lyrx" when createMAPX is false, and the result is joined to the
        // folder path. Any exception here, such as one from characters Path rejects, leaves the
        // path empty, and the method returns false.
        fullPath = Path.Combine(projectItemContainer.Path ?? String.Empty,
                                Path.ChangeExtension(browseEnv.SelectedText,
                                                     layerShareInfo.createMAPX ? SharingHelper.c_MAPXExtName : SharingHelper.c_LYRXExtName) ??
                                String.Empty);
      }
      catch
      {
        fullPath = String.Empty;
      }

      if (String.IsNullOrEmpty(fullPath)) return false;

      #region OverwriteCheck

      //overwrite of the file
      if (File.Exists(Path.GetFullPath(fullPath)))
      {
        try
        {
          File.Delete(Path.GetFullPath(fullPath));
        }
        catch (Exception)
        {
          DialogManager.ShowMessageBox(
            String.Format(Resources.OverwriteFileError, Path.GetFullPath(fullPath)),
            Resources.ErrorTitle,
            MessageBoxButton.OK,
            MessageBoxImage.Question);
          return false;
        }
      }
      else
      {
        // try to open the file for writing, deleting upon close. 
        try
        {
          // Creating the file with DeleteOnClose removes it again when it is disposed. This tests
          // write permission in the folder without leaving a file behind.
          using (File.Create(fullPath, 1, FileOptions.DeleteOnClose))
          {
          }
        }
        catch (Exception)
        {
          // possibly user has no permission in the new folder.
          DialogManager.ShowMessageBox(Resources.NoPermissionWriteMessage,
                                       Resources.ErrorTitle,
                                       MessageBoxButton.OK,
                                       MessageBoxImage.Error);
          return false;
        }
      }

      // The metadata companion is the full file name plus ".xml", for example "roads.lyrx.xml". It
      // is deleted too when present.
      string fullMetadataFileName = fullPath + ".xml";
      if (File.Exists(Path.GetFullPath(fullMetadataFileName)))
      {
        try
        {
          File.Delete(Path.GetFullPath(fullMetadataFileName));
        }
        catch (Exception)
        {
          DialogManager.ShowMessageBox(
            String.Format(Resources.OverwriteFileError, Path.GetFullPath(fullMetadataFileName)),
            Resources.ErrorTitle,
            MessageBoxButton.OK,
            MessageBoxImage.Error);
          return false;
        }
      }



      #endregion

      // name keeps its extension, and onPremisePath is the folder that holds the file.
      layerShareInfo.name = Path.GetFileName(fullPath);
      layerShareInfo.onPremisePath = Path.GetDirectoryName(fullPath);

      return true;
    }
    /// <summary>
    /// Shows the Catalog Browse dialog and returns the result.
    /// </summary>
    public static string ShowBrowseDialog(string fileName, string title, string filterName, string defaultExt, bool isSaveMode = false)
    {
      var browseEnv = new BrowseEnvironment(filterName)
      {
        Title = title,
        IsSaveMode = isSaveMode,
        IsMultipleSelect = false,
        InitialLocation = Project.Current.HomeFolderPath,
        SaveLocation = true,
        SelectedText = fileName
      };

      return ShowBrowseDialog(browseEnv, defaultExt);
    }

    /// <summary>
    /// Shows the Catalog Browse dialog and returns the result.
    /// </summary>
    public static string ShowBrowseDialog(BrowseEnvironment browseEnv, string defaultExt)
    {
      try
      {
        bool isValid;
        do
        {
          isValid = true;
          //show the browse dialog.
          bool? result = BrowseDialog.ShowDialog(browseEnv);
          if (!(result ?? false))
            return null;
          // Validate file path and name
          if (browseEnv.SelectedText?.Contains(Path.DirectorySeparatorChar) == true && !SharingUtilities.IsValidFilePath(
                browseEnv.SelectedText, false, false, false, false, true, false, false))
          {
            isValid = false;
            DialogManager.ShowMessageBox(Resources.InvalidPathErrorMsg, Resources.ErrorTitle,
                                         MessageBoxButton.OK, MessageBoxImage.Error);
          }
          else if (!(browseEnv.SelectedText?.Contains(Path.DirectorySeparatorChar) == true) &&
                   !SharingUtilities.IsValidFileName(
                     browseEnv.SelectedText, false, false, false, false, false, false, false))
          {
            isValid = false;
            string invalidCharsInName =
              SharingUtilities.GetInvalidCharsInName(browseEnv.SelectedText, false, false, false, false, false);
            DialogManager.ShowMessageBox(
              String.Format(Resources.InvalidServiceNameFormat, invalidCharsInName),
              Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
          }
        }
        while (!isValid);

        var projectItemContainer = browseEnv.SelectedParent;

        //Prepare the SelectedText by adding the file extension, if its not there.
        if (projectItemContainer == null || projectItemContainer.Path == null) return null;

        // ChangeExtension returns null only when the text is null, which the next line handles.
        string selectedText = Path.ChangeExtension(browseEnv.SelectedText, defaultExt);

        if (selectedText == null) return null;

        string fullPath = Path.Combine(projectItemContainer.Path, selectedText);

        #region OverwriteCheck

        if (File.Exists(Path.GetFullPath(fullPath)))
        {
          try
          {
            File.Delete(Path.GetFullPath(fullPath));
          }
          catch (Exception)
          {
            DialogManager.ShowMessageBox(
              String.Format(Resources.OverwriteFileError, Path.GetFullPath(fullPath)),
              Resources.ErrorTitle,
              MessageBoxButton.OK,
              MessageBoxImage.Question);
            return null;
          }
        }
        else
        {
          // try to open the file for writing, deleting upon close. 
          try
          {
            using (File.Create(fullPath, 1, FileOptions.DeleteOnClose))
            {
            }
          }
          catch (Exception)
          {
            // possibly user has no permission in the new folder.
            DialogManager.ShowMessageBox(Resources.NoPermissionWriteMessage,
                                         Resources.ErrorTitle,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
            return null;
          }
        }

        string fullMetaFile = fullPath + ".xml";
        if (File.Exists(Path.GetFullPath(fullMetaFile)))
        {
          try
          {
            File.Delete(Path.GetFullPath(fullMetaFile));
          }
          catch (Exception)
          {
            DialogManager.ShowMessageBox(
              String.Format(Resources.OverwriteFileError, Path.GetFullPath(fullMetaFile)),
              Resources.ErrorTitle,
              MessageBoxButton.OK,
              MessageBoxImage.Error);
            return null;
          }
        }

        #endregion

        return fullPath;
      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error, "ShowBrowseDialog failed: " + ex.Message);
      }
      return null;
    }

    /// <summary>
    /// Uses the Windows save dialog and not the Catalog browser. The title follows createMAPX, but
    /// the extension and filter follow bLayers. The dialog's own overwrite prompt confirms the
    /// replacement, and this code then deletes the old file and its ".xml" companion.
    /// </summary>
    public static bool ShowSystemDialog(ref string layerFileName, ref LayerShareInfo layerShareInfo, bool bLayers)
    {
      var saveFileDialog = new SaveFileDialog
                           {
                             Title =
                               layerShareInfo.createMAPX
                                 ? Resources.MapSaveAsCaption
                                 : Resources.LayerSaveAsCaption,
                           };
      // A new dialog starts with an empty InitialDirectory. It is set to the
      // Resources.ExportedFiles folder under Documents\ArcGIS.
      if (saveFileDialog.InitialDirectory == string.Empty)
        saveFileDialog.InitialDirectory = string.Format("{0}\\ArcGIS\\{1}",
                                                        Environment.GetFolderPath(
                                                          Environment.SpecialFolder.MyDocuments),
                                                        Resources.ExportedFiles);
      string sPath = string.Format("{0}\\{1}", saveFileDialog.InitialDirectory, layerFileName);
      // The suggested name goes through SharingUtilities.NextAvailableFilename, and only its
      // file-name part is shown in the dialog.
      sPath = SharingUtilities.NextAvailableFilename(sPath);

      // File.Exists is false for a directory, so CreateDirectory runs each time. CreateDirectory
      // does nothing when the folder already exists.
      if (!File.Exists(saveFileDialog.InitialDirectory))
        System.IO.Directory.CreateDirectory(saveFileDialog.InitialDirectory);

      saveFileDialog.FileName = Path.GetFileName(sPath);
      saveFileDialog.DefaultExt = bLayers ? SharingHelper.c_LYRXExtName : SharingHelper.c_MAPXExtName;
      saveFileDialog.Filter =
        String.Format(Resources.AllFilesDlgFormat, (bLayers ? SharingHelper.c_LYRXExtName : SharingHelper.c_MAPXExtName));
      saveFileDialog.OverwritePrompt = true;

      //show the dailog.
      bool? result = DialogManager.ShowFileDialog(saveFileDialog, Application.Current.MainWindow);
      if (!(result ?? false))
        return false;

      #region OverwriteCheck
      //overwrite of the file
      if (File.Exists(Path.GetFullPath(saveFileDialog.FileName)))
      {
        try
        {
          File.Delete(Path.GetFullPath(saveFileDialog.FileName));
        }
        catch (Exception)
        {
          DialogManager.ShowMessageBox(
            String.Format(Resources.OverwriteFileError, Path.GetFullPath(saveFileDialog.FileName)),
            Resources.ErrorTitle,
            MessageBoxButton.OK,
            MessageBoxImage.Question);
          return false;
        }
      }

      string fullMetaFile = saveFileDialog.FileName + ".xml";
      if (File.Exists(Path.GetFullPath(fullMetaFile)))
      {
        try
        {
          File.Delete(Path.GetFullPath(fullMetaFile));
        }
        catch (Exception)
        {
          DialogManager.ShowMessageBox(
            String.Format(Resources.OverwriteFileError, Path.GetFullPath(fullMetaFile)),
            Resources.ErrorTitle,
            MessageBoxButton.OK,
            MessageBoxImage.Question);
          return false;
        }
      }

      #endregion

      // The chosen file name and its folder go back through layerShareInfo, and the method returns
      // true.
      layerShareInfo.name = Path.GetFileName(saveFileDialog.FileName);
      layerShareInfo.onPremisePath = Path.GetDirectoryName(saveFileDialog.FileName);
      return true;
    }

    /// <returns>Returns path of the chosen file. null if cancelled</returns>
    public static string ShowSystemDialog(string title, string fileName, string defaultExt)
    {
      var saveFileDialog = new SaveFileDialog
                           {
                             Title = title,
                           };
      if (saveFileDialog.InitialDirectory == string.Empty)
        saveFileDialog.InitialDirectory = string.Format("{0}\\ArcGIS\\{1}",
                                                        Environment.GetFolderPath(
                                                          Environment.SpecialFolder.MyDocuments),
                                                        Resources.ExportedFiles);
      string sPath = string.Format("{0}\\{1}", saveFileDialog.InitialDirectory, fileName);
      sPath = SharingUtilities.NextAvailableFilename(sPath);

      if (!File.Exists(saveFileDialog.InitialDirectory))
        System.IO.Directory.CreateDirectory(saveFileDialog.InitialDirectory);

      saveFileDialog.FileName = Path.GetFileName(sPath);
      saveFileDialog.DefaultExt = defaultExt;
      saveFileDialog.Filter =
        String.Format(Resources.AllFilesDlgFormat, defaultExt);
      saveFileDialog.OverwritePrompt = true;

      //show the dialog.
      bool? result = DialogManager.ShowFileDialog(saveFileDialog, Application.Current.MainWindow);
      if (!(result ?? false))
        return null;

      #region OverwriteCheck
      //overwrite of the file
      if (File.Exists(Path.GetFullPath(saveFileDialog.FileName)))
      {
        try
        {
          File.Delete(Path.GetFullPath(saveFileDialog.FileName));
        }
        catch (Exception)
        {
          DialogManager.ShowMessageBox(
            String.Format(Resources.OverwriteFileError, Path.GetFullPath(saveFileDialog.FileName)),
            Resources.ErrorTitle,
            MessageBoxButton.OK,
            MessageBoxImage.Question);
          return null;
        }
      }

      string fullMetaFile = saveFileDialog.FileName + ".xml";
      if (File.Exists(Path.GetFullPath(fullMetaFile)))
      {
        try
        {
          File.Delete(Path.GetFullPath(fullMetaFile));
        }
        catch (Exception)
        {
          DialogManager.ShowMessageBox(
            String.Format(Resources.OverwriteFileError, Path.GetFullPath(fullMetaFile)),
            Resources.ErrorTitle,
            MessageBoxButton.OK,
            MessageBoxImage.Question);
          return null;
        }
      }

      #endregion

      return saveFileDialog.FileName;
    }
  }
}
