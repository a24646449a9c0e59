/*
 * Exports an animation track either as a full movie or image sequence written to the chosen
 * folder, or as a single preview frame rendered into the temp folder and then shown or saved as an
 * image. The method first settles any running preview, lays caller-supplied
 * AnimationExportParameters over the view-model settings, and picks the output type from the file
 * extension. For a full export it also checks folder rights, then renders from a pasted copy of
 * the map whose layer URIs and IDs are remapped into the serialized keyframes. Rendering runs on
 * one or several exporter views, and the view count shrinks when a multi-view start seems stalled.
 * Outcome is reported through _vm flags, and the fields _exportCanceled, _exportWaiting and
 * _previewExportImageName coordinate this method with CancelExport and DelayExportPreviewImage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using LocalResources = ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimationVMCommands : PropertyChangedBase
  {
    /// <summary>
    /// Export the current track.
    /// </summary>
    public async void Export(bool preview = false, bool savePreview = false, string saveFilePath = null, string trackName = null, AnimationExportParameters parameters = null)
    {
      // exportParams is rebuilt from parameters through its constructor, while the parameters
      // argument itself is what gets handed on to DelayExportPreviewImage for deferred previews.
      AnimationExportParameters exportParams = parameters == null ? null : new AnimationExportParameters(parameters);
      MapViewInternal mapView = _vm.CurrentMapView;
      // A full export takes priority over a preview: it cancels any preview in progress and waits
      // for it before going on.
      if (!preview)
      {
        // While _exportWaiting is set, a preview request arriving meanwhile is deferred instead of
        // started, and the guard further down stops this call from continuing until the wait ends.
        _exportWaiting = true;
        _vm.ExportSucceeded = false;
        _vm.ExportFailed = false;
        if (_vm.ExportingPreview)
          CancelExport(false);
        // The wait polls every 500 ms, and after more than 10 polls (about 5.5 seconds) it clears
        // ExportingPreview itself so the loop cannot spin forever.
        int previewCancelSpinCount = 0;
        while (_vm.ExportingPreview)
        {
          previewCancelSpinCount++;
          await Task.Delay(500);
          if (previewCancelSpinCount > 10)
            _vm.ExportingPreview = false;
        }
        _exportWaiting = false;
      }
      else if (_vm.ExportingPreview || _exportWaiting)
      {
        // A preview requested while another preview runs, or while a full export waits, is queued
        // through DelayExportPreviewImage rather than started now.
        DelayExportPreviewImage(true, savePreview, saveFilePath, trackName, parameters);
        return;
      }
      // Nothing is exported without a track that CanExport accepts, a map view with a viewer host,
      // and a running WPF Application.
      if (_exportWaiting || !(CanExport(trackName)) || (mapView == null) || (mapView.ViewerHost == null || Application.Current == null))
        return;

      // Copy track with zero point effects applied.
      var trackToExport = AnimCopyHelper.CopyTrack(_vm.FindTrack(trackName), _vm.EditPaneProps.ZeroPoint);
      // Every later step, including the camera and graphic scaling and the serialization, works on
      // this object returned by CopyTrack rather than on the track that FindTrack returns.
      ArcGIS.Core.CIM.CIMViewTrack track = trackToExport;

      // The view-model settings are the defaults, and each one may be overridden below by
      // exportParams.
      string exportFileFolder = _vm.ExportFileFolder;
      string exportFileName = _vm.ExportFileName;
      string exportFileExt = _vm.ExportFileExt;
      int resolutionX = _vm.ResolutionX;
      int resolutionY = _vm.ResolutionY;
      int startFrame = _vm.StartFrame;
      int endFrame = _vm.EndFrame;
      double frameRate = _vm.FrameRate;
      double dataRateFactor = _vm.DataRateFactor;
      if (exportParams != null)
      {
        if (!string.IsNullOrEmpty(exportParams.FilePath))
        {
          // A FilePath without an extension changes only the folder, so "C:\out\movie" exports
          // into "C:\out" under the view model's file name and extension.
          exportFileFolder = Path.GetDirectoryName(exportParams.FilePath);
          if (Path.HasExtension(exportParams.FilePath))
          {
            exportFileName = Path.GetFileNameWithoutExtension(exportParams.FilePath);
            exportFileExt = Path.GetExtension(exportParams.FilePath);
          }
        }

        // Width, height and frame rate are overridden only by positive values; zero or negative
        // keeps the view-model setting.
        if (exportParams.ResolutionWidth > 0)
          resolutionX = exportParams.ResolutionWidth;
        if (exportParams.ResolutionHeight > 0)
          resolutionY = exportParams.ResolutionHeight;
        if (exportParams.FrameRate > 0)
          frameRate = exportParams.FrameRate;
        // Quality is scaled by 150 and clamped to 5..150, so Quality 0.5 gives a factor of 75 and
        // Quality 0 still gives 5.
        dataRateFactor = Math.Max(5, Math.Min(150, 150 * exportParams.Quality));

        // Frame count comes from the last keyframe's track time rounded to milliseconds, so a
        // 10.0004 s track at 30 fps gives 300 frames.
        int frameCount = (int)(frameRate * Math.Round(Math.Abs(track.Keyframes[track.Keyframes.Length - 1].TrackTime), 3));
        // Negative start or end means the whole range; start is capped at frameCount, an end
        // before start is raised to start, and an end past frameCount is lowered to it, so
        // StartFrame 350 with EndFrame -1 on 300 frames gives 300..300.
        startFrame = exportParams.StartFrame >= 0 ? exportParams.StartFrame : 0;
        if (startFrame > frameCount)
          startFrame = frameCount;
        endFrame = exportParams.EndFrame >= 0 ? exportParams.EndFrame : frameCount;
        if ((endFrame >= 0) && (endFrame < startFrame))
          endFrame = startFrame;
        else if (endFrame > frameCount)
          endFrame = frameCount;
      }

      // There is no DataRate with .gif export, use DataRate value instead for target Frames per Second (minimum delay between frames).
      int gifDataRate = (int)((dataRateFactor / 40.0) + 0.5);
      // Example at 640x480, 30 fps and a factor of 75: 307200 * 5 * 0.07 * 75 = 8,064,000, divided
      // by 1000 gives 8064; the GIF value above for the same factor is (int)(1.875 + 0.5) = 2.
      int videoDataRate = (int)((resolutionX * resolutionY * (frameRate / 6.0) * .07) * dataRateFactor) / 1000; // 1000 per ffmpeg for avi, mp4; equals 500kbytes/sec at defaults for 640x480.

      string savePreviewFilePath = null;
      // Previews always render into the temp folder; for full exports this stays the folder for
      // image sequences and becomes the full file path for movie formats further down.
      string filePath = preview ? Path.GetTempPath() : exportFileFolder;
      ArcGIS.Desktop.Internal.Mapping.ExportFileType fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Mp4;
      // Saving a preview needs an image path, taken from saveFilePath or else chosen in a save
      // dialog.
      if (preview & savePreview)
      {
        string ext = null;
        if (string.IsNullOrEmpty(saveFilePath))
        {
          // The dialog starts in the export folder, then the default export folder, then an ArcGIS
          // folder under My Documents, whichever exists first.
          string folder = exportFileFolder;
          if (!Directory.Exists(folder))
            folder = _vm.DefaultExportFileFolder;
          if (!Directory.Exists(folder))
            folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ArcGIS");
          ext = exportFileExt;
          // A save dialog may only propose an image extension, so a movie extension such as .mp4
          // is offered as .jpg.
          if (ext != ".tif" && ext != ".png" && ext != ".bmp")
            ext = ".jpg";
          // The combined image filter is added first so it is the first choice in the dialog,
          // followed by one filter per image format.
          BrowseProjectFilter allFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
          allFilter.BrowsingFilesMode = true;
          BrowseProjectFilter jpgFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
          jpgFilter.BrowsingFilesMode = true;
          jpgFilter.Name = LocalResources.AnimationRes.FormatAll + " (*.jpg;*.tif;*.png;*.bmp)";
          jpgFilter.FileExtension = "*.jpg;*.tif;*.png;*.bmp";
          allFilter.Filters.Add(jpgFilter);
          jpgFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
          jpgFilter.BrowsingFilesMode = true;
          jpgFilter.Name = LocalResources.AnimationRes.ImageJpg + " (*.jpg)";
          jpgFilter.FileExtension = "*.jpg";
          allFilter.Filters.Add(jpgFilter);
          BrowseProjectFilter tiffFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
          tiffFilter.BrowsingFilesMode = true;
          tiffFilter.Name = LocalResources.AnimationRes.ImageTiff + " (*.tif)";
          tiffFilter.FileExtension = "*.tif";
          allFilter.Filters.Add(tiffFilter);
          BrowseProjectFilter pngFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
          pngFilter.BrowsingFilesMode = true;
          pngFilter.Name = LocalResources.AnimationRes.ImagePng + " (*.png)";
          pngFilter.FileExtension = "*.png";
          allFilter.Filters.Add(pngFilter);
          BrowseProjectFilter bmpFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
          bmpFilter.BrowsingFilesMode = true;
          bmpFilter.Name = LocalResources.AnimationRes.ImageBmp + " (*.bmp)";
          bmpFilter.FileExtension = "*.bmp";
          allFilter.Filters.Add(bmpFilter);
          var exportBrowser = new BrowseEnvironment(allFilter) { Title = LocalResources.AnimationRes.ExportFileBrowserTitle, IsMultipleSelect = false, InitialLocation = folder, SelectedText = exportFileName + ext, FileExtension = ext, IsSaveMode = true, SaveLocation = false };
          var result = BrowseDialog.ShowDialog(exportBrowser);
          // Closing or cancelling the dialog ends the call before any preview state has been set.
          if (!result.GetValueOrDefault())
            return;
          savePreviewFilePath = exportBrowser.SelectedText;
        }
        else
          savePreviewFilePath = saveFilePath;
        // The format is picked by substring, so ".tiff" maps to Tif and any extension not naming
        // bmp, png or tif is written as Jpg.
        ext = Path.GetExtension(savePreviewFilePath).ToLower();
        if (ext.Contains("bmp"))
          fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Bmp;
        else if (ext.Contains("png"))
          fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Png;
        else if (ext.Contains("tif"))
          fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Tif;
        else
          fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Jpg;
      }
      else if (exportFileExt.Contains("bmp"))
        fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Bmp;
      else if (exportFileExt.Contains("png"))
        fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Png;
      else if (exportFileExt.Contains("tif"))
        fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Tif;
      else if (exportFileExt.Contains("jpg") | preview)
        fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Jpg;
      else
      {
        // Only avi, mp4 and gif are accepted as movie formats; any other extension makes the
        // export return silently with no error set.
        if (exportFileExt.Contains("avi"))
          fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Avi;
        else if (exportFileExt.Contains("mp4"))
          fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Mp4;
        else if (exportFileExt.Contains("gif"))
          fileType = ArcGIS.Desktop.Internal.Mapping.ExportFileType.Gif;
        else
          return;
        filePath = Path.Combine(exportFileFolder, exportFileName + exportFileExt);
      }

      // A preview always renders exactly one frame, the one last previewed when saving or the
      // frame at the current time otherwise.
      int frame = 1;
      if (preview)
      {
        _vm.ExportingPreview = true;
        // The preview image base name is a random GUID without hyphens, created once and reused by
        // later previews so their files can be found and deleted below.
        if (string.IsNullOrWhiteSpace(_previewExportImageName))
          _previewExportImageName = System.Guid.NewGuid().ToString().Replace("-", "");
        if (savePreview)
          frame = _vm.ExportPreviewFrame;
        else
          frame = _vm.FrameFromTime(_vm.CurrentTime);
        startFrame = frame;
        endFrame = frame;
      }
      else
      {
        _vm.ExportSucceeded = false;
        // A missing output folder is created; if that fails, the exception message, or a generic
        // text when it is blank, becomes the export error.
        if (!Directory.Exists(exportFileFolder))
        {
          try
          {
            Directory.CreateDirectory(exportFileFolder);
          }
          catch (Exception e)
          {
            if (!string.IsNullOrWhiteSpace(e.Message))
              _vm.ExportError = e.Message;
            else
              _vm.ExportError = LocalResources.AnimationRes.ExportFailed;
            _vm.ExportFailed = true;
            return;
          }
        }

        WindowsIdentity user = null;
        try
        {
          // Check whether directory seems ok to export to:
          var access = new DirectoryInfo(exportFileFolder).GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
          user = WindowsIdentity.GetCurrent();
          var groups = user.Groups;
          var sidCurrentUser = user.User.Value;
          // Any matching Deny rule that includes CreateFiles blocks the export.
          var groupHasDeniedWriteAccess = access.OfType<FileSystemAccessRule>().Any(r =>
          {
            if (groups.Contains(r.IdentityReference) || (r.IdentityReference.Value == sidCurrentUser))
            {
              if (r.AccessControlType == AccessControlType.Deny)
                return (r.FileSystemRights & FileSystemRights.CreateFiles) == FileSystemRights.CreateFiles;
            }
            return false;
          });
          // At least one matching Allow rule must include CreateFiles; a folder whose rights reach
          // the user only through other identities therefore counts as not writable.
          var groupHasWriteAccess = access.OfType<FileSystemAccessRule>().Any(r =>
          {
            if (groups.Contains(r.IdentityReference) || (r.IdentityReference.Value == sidCurrentUser))
            {
              if (r.AccessControlType == AccessControlType.Allow)
                return (r.FileSystemRights & FileSystemRights.CreateFiles) == FileSystemRights.CreateFiles;
            }
            return false;
          });
          if (groupHasDeniedWriteAccess || !groupHasWriteAccess)
          {
            _vm.ExportError = LocalResources.AnimationRes.ExportUnauthorizedAccess;
            _vm.ExportFailed = true;
            // The WindowsIdentity is disposed on each exit from this check, including the catch
            // below.
            user.Dispose();
            return;
          }

          WindowsPrincipal principal = new WindowsPrincipal(user);
          var pathRoot = Directory.GetDirectoryRoot(exportFileFolder);
          // Non-administrators may not export straight into the root of the drive that holds the
          // system directory, such as "C:\".
          if (!principal.IsInRole(WindowsBuiltInRole.Administrator) && pathRoot == exportFileFolder.Trim() && pathRoot == Directory.GetDirectoryRoot(Environment.SystemDirectory))
          {
            _vm.ExportError = LocalResources.AnimationRes.ExportAdministratorAccess;
            _vm.ExportFailed = true;
            user.Dispose();
            return;
          }
        }
        catch (Exception e)
        {
          if (!string.IsNullOrWhiteSpace(e.Message))
            _vm.ExportError = e.Message;
          else
            _vm.ExportError = LocalResources.AnimationRes.ExportFailed;
          _vm.ExportFailed = true;
          user?.Dispose();
          return;
        }
        if (user != null)
          user.Dispose();

        // A locked output file ends the export before any map copy or rendering starts.
        if (_vm.ExportFilePathLocked)
        {
          _vm.ExportError = LocalResources.AnimationRes.ExportFileLocked;
          _vm.ExportFailed = true;
          return;
        }
      }

      // ExportingVideo stays set until the render finishes; the early returns after this point
      // clear it again.
      _vm.ExportingVideo = true;

      // The current viewing mode is used only when the view still shows the animation's own map;
      // otherwise SceneLocal is assumed.
      MapViewingMode mode = MapViewingMode.SceneLocal;
      if (mapView.Map != null && mapView.MapURI == _vm.MapURI)
        mode = mapView.MapViewingMode;

      int projectID = ArcGIS.Desktop.Core.Project.Current.GetID();
      int viewerID = mapView.ViewerID;
      string imageBaseName = preview ? _previewExportImageName : exportFileName;
      int dataRate = (fileType == ArcGIS.Desktop.Internal.Mapping.ExportFileType.Gif) ? gifDataRate : videoDataRate;
      // Draft rendering is used only for exports driven by the view model whose preset is named
      // "Draft", never when parameters were passed in.
      bool draftMode = exportParams == null && _vm.ExportPreset != null && _vm.ExportPreset.Name == "Draft";

      // Initial keyframe is used to initialize the exporting map.
      // Capture this before making the exporting map in case map is child of a group layer with a transparency that could affect it.
      var initialViewKey = await _vm.CaptureNewKeyframe();

      // The project can be closed during the await above, in which case the export stops.
      if (ArcGIS.Desktop.Core.Project.Current == null)
      {
        _vm.ExportingVideo = false;
        return;
      }

      string mapURI = _vm.MapURI;
      var layerMapping = new Dictionary<string, string>();
      var layerIdMap = new Dictionary<int, int>();
      // Full exports render from a pasted copy of the map, while previews render from the map
      // itself since mapURI keeps the view model's URI.
      if (!preview && (mapView.Map != null))
      {
        // Unsaved edits are offered for saving first; answering No leaves them unsaved in the
        // project.
        if (ArcGIS.Desktop.Core.Project.Current.HasEdits && ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(LocalResources.AnimationRes.SaveEditsMessage, LocalResources.AnimationRes.SaveEdits, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
        {
          _vm.SavingEdits = true;
          await ArcGIS.Desktop.Core.Project.Current.SaveEditsAsync();
          _vm.SavingEdits = false;
        }
        _vm.CopyingMap = true;
        IReadOnlyList<Layer> oldLayers = mapView.Map.GetLayersAsFlattenedList();
        mapURI = await QueuedTask.Run(() =>
        {
          string mapJson;
          try
          {
            // A cancel between reading the map JSON and pasting it returns an empty URI, and any
            // exception during the copy does the same.
            mapJson = MappingModule.Current.MapAuthoringService.QueryJsonFromMap(projectID, mapURI);
            if (_exportCanceled)
              return string.Empty;
            var newMapURI = MappingModule.Current.MapAuthoringService.PasteMap(projectID, mapJson, true);
            return newMapURI;
          }
          catch (Exception) { }
          return string.Empty;
        });
        Map newMap = string.IsNullOrEmpty(mapURI) ? null : await MappingModule.Internal.GetMapAsync(mapURI);
        if (newMap != null)
        {
          IReadOnlyList<Layer> newLayers = newMap.GetLayersAsFlattenedList();
          // Layers are paired by position only when both flattened lists have the same count;
          // otherwise no URI or ID mapping is made for them, though broken layers are still found.
          bool layersAreSameOrder = oldLayers.Count == newLayers.Count;
          List<string> brokenLayerURIs = new List<string>();
          for (int i = 0; i < newLayers.Count; ++i)
          {
            if (layersAreSameOrder && (oldLayers[i] != null) && (newLayers[i] != null))
            {
              // Only the first mapping for a URI is kept, blank URIs are skipped, and negative IDs
              // are not mapped.
              if (!layerMapping.ContainsKey(oldLayers[i].URI) && !string.IsNullOrWhiteSpace(oldLayers[i].URI))
                layerMapping.Add(oldLayers[i].URI, newLayers[i].URI);
              if (!layerIdMap.ContainsKey(((IInternalMapMember)oldLayers[i]).ID) && (((IInternalMapMember)oldLayers[i]).ID >= 0))
                layerIdMap.Add(((IInternalMapMember)oldLayers[i]).ID, ((IInternalMapMember)newLayers[i]).ID);
            }
            if ((newLayers[i]?.ConnectionStatus == ConnectionStatus.Broken) && !brokenLayerURIs.Contains(newLayers[i].URI))
              brokenLayerURIs.Add(newLayers[i].URI);
          }
          // Layers whose connection is broken in the copy are removed from it before rendering.
          if (brokenLayerURIs.Count > 0)
            await newMap.RemoveLayersAsync(brokenLayerURIs.ToArray());
          // Terrain layers: ElevationSurfaceLayerContainer, its child Layers, and their children Layers.
          if (newMap.ElevationSurfaceLayerContainer != null)
          {
            var newLayerColl = newMap.ElevationSurfaceLayerContainer.Layers;
            var oldLayerColl = mapView.Map.ElevationSurfaceLayerContainer.Layers;
            // Elevation surfaces and their child layers are paired the same positional way, and
            // only when the counts on both sides match at each level.
            if (oldLayerColl.Count == newLayerColl.Count)
            {
              for (int i = 0; i < newLayerColl.Count; ++i)
              {
                if ((newLayerColl[i] is ElevationSurfaceLayer newLayer) && (oldLayerColl[i] is ElevationSurfaceLayer oldLayer))
                {
                  if (!layerMapping.ContainsKey(oldLayerColl[i].URI) && !string.IsNullOrWhiteSpace(oldLayerColl[i].URI))
                    layerMapping.Add(oldLayerColl[i].URI, newLayerColl[i].URI);
                  if (!layerIdMap.ContainsKey(((IInternalMapMember)oldLayerColl[i]).ID) && (((IInternalMapMember)oldLayerColl[i]).ID >= 0))
                    layerIdMap.Add(((IInternalMapMember)oldLayerColl[i]).ID, ((IInternalMapMember)newLayerColl[i]).ID);
                  var newChildLayerColl = newLayer.Layers;
                  var oldChildLayerColl = oldLayer.Layers;
                  if (newChildLayerColl.Count == oldChildLayerColl.Count)
                  {
                    for (int j = 0; j < newChildLayerColl.Count; ++j)
                    {
                      if ((newChildLayerColl[j] != null) && (oldChildLayerColl[j] != null))
                      {
                        if (!layerMapping.ContainsKey(oldChildLayerColl[j].URI) && !string.IsNullOrWhiteSpace(oldChildLayerColl[j].URI))
                          layerMapping.Add(oldChildLayerColl[j].URI, newChildLayerColl[j].URI);
                        if (!layerIdMap.ContainsKey(((IInternalMapMember)oldChildLayerColl[j]).ID) && (((IInternalMapMember)oldChildLayerColl[j]).ID >= 0))
                          layerIdMap.Add(((IInternalMapMember)oldChildLayerColl[j]).ID, ((IInternalMapMember)newChildLayerColl[j]).ID);
                      }
                    }
                  }
                }
              }
            }
          }
        }
        _vm.CopyingMap = false;
        // A cancel ends quietly, while an empty URI without a cancel is reported as a failure;
        // either way the cancel flag is reset and a copied map is removed.
        if (_exportCanceled || string.IsNullOrEmpty(mapURI))
        {
          if (!_exportCanceled)
          {
            _vm.ExportError = LocalResources.AnimationRes.ExportFailed;
            _vm.ExportFailed = true;
          }
          _vm.ExportingVideo = false;
          _exportCanceled = false;
          if (!string.IsNullOrEmpty(mapURI) && (mapURI != _vm.MapURI))
            await MappingModule.Internal.RemoveMapAsync(mapURI);
          return;
        }
      }

      // The handler's cancel callback routes back into CancelExport(true), and only full exports
      // publish the handler on the view model.
      var exportHandler = new ExportVideoHandler(projectID, mapURI, mapView.MapViewingMode, exportFileName + exportFileExt, startFrame, endFrame, () => { CancelExport(true); }, preview);
      if (!preview)
        _vm.ExportHandler = exportHandler;

      _vm.ScalingSymbols = true;
      // In 2D map mode, camera scales are multiplied by the average of the height and width ratios
      // of the on-screen view to the export size; with _m.M11 and _m.M22 at 1, a 1000x500 view
      // exported at 2000x1000 gives (0.5 + 0.5) / 2 = 0.5.
      if (mode == MapViewingMode.Map && track.Keyframes != null && mapView.ViewerHost != null)
      {
        double scaleFactor = ArcGIS.Desktop.Framework.FrameworkApplication.ScaleFactor;
        double graphicAdjust = ((mapView.ViewerHost.ActualHeight * _m.M22 * scaleFactor / resolutionY) + (mapView.ViewerHost.ActualWidth * _m.M11 * scaleFactor / resolutionX)) / 2.0;
        foreach (var key in track.Keyframes)
        {
          if (key?.Camera?.Camera != null)
            key.Camera.Camera.Scale *= graphicAdjust;
        }
        if (initialViewKey != null)
          initialViewKey.Camera.Camera.Scale *= graphicAdjust;
      }
      // Elements are graphics attached to the current screen/map view.
      if ((track.ScreenGraphics != null) && (track.ScreenGraphics.Count() > 0))
      {
        // Graphics are scaled by 2 / (M22 + M11) only when that sum is positive and not exactly 2,
        // so a sum of 1.5 scales by about 1.33 and a sum of 2 leaves them as they are.
        bool doScaleElements = (_m.M22 + _m.M11 > 0) && ((_m.M22 + _m.M11) != 2);
        double graphicAdjustElements = 2.0 / (_m.M22 + _m.M11);
        double spatialReferenceSF = 1.0;
        foreach (var ele in track.ScreenGraphics)
        {
          // Each screen graphic loses its view-size override entry, whether or not it is scaled.
          ScreenOverlayAttachedProperties.RemoveEntry(ele, ScreenOverlayAttachedProperties.OVERLAY_VIEW_SIZE_OVERRIDE_KEY, true);
          if (doScaleElements)
            ScreenOverlayHelpers.ScaleGraphicSymbol(ele, spatialReferenceSF, graphicAdjustElements);
        }
      }
      _vm.ScalingSymbols = false;

      // Serialization runs after the scaling above so the XML carries the scaled cameras and
      // graphics.
      string tracksXML = await QueuedTask.Run(() =>
      {
        return AnimCopyHelper.SerializeKeyframes(track);
      });

      string initialViewKeyXML = initialViewKey == null ? string.Empty : await QueuedTask.Run(() =>
      {
        return AnimCopyHelper.SerializeKeyframes(initialViewKey);
      });

      // Old layer URIs are replaced by the copy's URIs as plain text in both XML strings, so any
      // other text equal to a mapped URI is replaced too.
      if (layerMapping.Count > 0)
      {
        foreach (var mapping in layerMapping)
        {
          tracksXML = tracksXML.Replace(mapping.Key, mapping.Value);
          initialViewKeyXML = initialViewKeyXML.Replace(mapping.Key, mapping.Value);
        }
      }

      // Thumbnail drawing is paused and waited out in 300 ms steps; on the tenth step a full
      // thumbnail draw is cancelled, and the wait continues until updating stops.
      _vm.PausingThumbnails = true;
      int spinCount = 0;
      while (_vm.UpdatingThumbnails)
      {
        // If set to 200 or lower it's not sufficient for large maps, 300 is pretty well playing it safe.
        if (spinCount == 10)
          _vm.CancelThumbnailFullDraw();
        spinCount++;
        await Task.Run(() => { Thread.Sleep(300); });
      }
      _vm.PausingThumbnails = false;

      if (preview && AutoSyncPreviewImage)
      {
        // A timeout that has grown past 30000 ms falls back to 5000 ms, and no watchdog is
        // scheduled for that call.
        if (_exportPreviewTimeout > 30000)
          _exportPreviewTimeout = 5000;
        else
        {
          int t = _exportPreviewTimeout;
          // A new DelayedInvoker is made only when the previous watchdog task has finished and the
          // timeout value has changed.
          if ((_taskResetPreviewExport == null) || (_taskResetPreviewExport.IsCompleted))
          {
            if (_currentExportPreviewTimeout != t)
            {
              _currentExportPreviewTimeout = t;
              _invokerResetPreviewExport = new DelayedInvoker(_currentExportPreviewTimeout);
            }
          }
          _taskResetPreviewExport = _invokerResetPreviewExport.InvokeTask(() =>
          {
            // When the watchdog fires while the preview is still running and wanted, the timeout
            // doubles (5000, 10000, 20000, 40000), a retry is queued and the current preview is
            // cancelled; otherwise it resets to 5000.
            if (_vm.ExportingPreview && (savePreview || (AutoSyncPreviewImage && _vm.ExportPreviewVisible)))
            {
              _exportPreviewTimeout *= 2;
              DelayExportPreviewImage(true, savePreview, savePreviewFilePath, trackName, parameters);
              CancelExport(false);
            }
            else
              _exportPreviewTimeout = 5000;
            return Task.CompletedTask;
          });
        }
      }

      // A cancel that arrived during the preparation above ends a full export here, completing the
      // handler with 0 and removing the copied map.
      if (_exportCanceled && !preview)
      {
        _vm.ExportingVideo = false;
        _exportCanceled = false;
        ((ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback)exportHandler).OnExportCompleted(0);
        if (mapURI != _vm.MapURI)
          await MappingModule.Internal.RemoveMapAsync(mapURI);
        return;
      }

      // Try  get the export thread count value and use 1 if reg key not found (unless registry setting is greater than 10).
      int viewCount = 1;
      try
      {
        // The registry value AnimExportThreadCount under the current user's settings key is read
        // only when it is stored as an int; any failure leaves the count at 1.
        string key = "SOFTWARE\\\\ESRI\\\\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\\\Settings";
        Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key);
        if (rk != null)
        {
          object value = rk.GetValue("AnimExportThreadCount");
          if (value is int intValue)
            viewCount = intValue;
          rk.Close();
        }
      }
      catch { }
      exportHandler.ViewCount = viewCount;
      // The automatic count applies only when the registry value is outside 1..10, and it rises
      // above 1 only with at least 4 idle processors and more than 500 frames.
      if ((viewCount < 1) || (viewCount > 10))
      {
        exportHandler.ViewCount = 1;
        int unusedThreadCount = Environment.ProcessorCount - ExportingVideos.TotalViewCount();
        if ((unusedThreadCount >= 4) && ((endFrame - startFrame) > 500))
        {
          int gigsOfMemoryRequestIsSafe = 1;
          try
          {
            // The count is available MB divided by the process working set in MB, rounded, plus 1,
            // capped at half the idle processors and then clamped to 1..6; 8000 MB free, a 2000 MB
            // working set and 6 idle processors give min(5, 3) = 3.
            using (var memoryCounter = new PerformanceCounter("Memory", "Available MBytes"))
              gigsOfMemoryRequestIsSafe = (int)Math.Min(Math.Round(memoryCounter.NextValue() / ((double)Environment.WorkingSet / 1000000.0)) + 1, (double)unusedThreadCount / 2.0);
          }
          catch { }
          exportHandler.ViewCount = Math.Max(1, Math.Min(6, gigsOfMemoryRequestIsSafe));
        }
      }
      // A registry value above 10 may raise the count to max(10, count * 5), so a setting of 16
      // with an automatic count of 3 gives min(16, 15) = 15.
      if (viewCount > exportHandler.ViewCount)
        exportHandler.ViewCount = Math.Min(viewCount, Math.Max(10, exportHandler.ViewCount * 5));
      int ticks = Environment.TickCount;
      bool bRoundRangeValues = mapView.GetAnimationRoundedRange();
      // The old-to-new layer ID map is passed to SetEATGlobalProperties before any viewer is
      // created.
      _vm.SetEATGlobalProperties(layerIdMap);
      // The lock state is captured now so that, after a failure, the locked-file message is shown
      // only when the file was already locked before rendering started.
      bool fileWasLocked = _vm.ExportFilePathLocked;
      _vm.CreatingViewer = true;

      try
      {
        await Task.Run(() =>
        {
          // Each pass of the multi-view loop creates an exporter for the current view count and
          // starts one long-running task per view, passing endFrame + 1 as the end of the
          // inclusive range.
          while (exportHandler.ViewCount > 1)
          {
            _vm.AnimationService.CreateExporter(projectID, mapURI, mode, filePath, imageBaseName, exportHandler.ViewCount, resolutionX, resolutionY, startFrame, endFrame + 1, frameRate, dataRate, fileType);

            List<Task> taskList = new List<Task>();
            for (int viewIndex = 0; viewIndex < exportHandler.ViewCount; viewIndex++)
            {
              int viewIndexIn = viewIndex;
              taskList.Add(Task.Factory.StartNew(() =>
              {
                _vm.AnimationService.ExportAnimationBatchViewer(_vm, projectID, viewerID, mapURI, mode, tracksXML, initialViewKeyXML, viewIndexIn, resolutionX, resolutionY, draftMode, bRoundRangeValues, exportHandler);
              }, TaskCreationOptions.LongRunning));
            }

            bool uiLockDetected = false;
            // The watchdog checks about once a second and stops once every view has started, the
            // export ends or is cancelled, or the count is 1; if the clock runs more than 2 s past
            // the expected elapsed time it cancels the pass for a restart.
            Task.Run(async () =>
            {
              int startTicks = Environment.TickCount;
              int checkCount = 1;
              while (checkCount <= 60) // check for 57 seconds
              {
                await Task.Delay(950);
                if (!_vm.ExportingVideo || _exportCanceled || exportHandler.ViewCount == 1 || exportHandler.AllViewersStarted(5))
                  break;
                if (Environment.TickCount > startTicks + checkCount * 1000 + 2000)
                {
                  uiLockDetected = true;
                  _vm.RestartingExport = true;
                  _vm.CancelExportAnimation();
                  break;
                }
                checkCount++;
              }
            });

            try
            {
              Task.WaitAll(taskList.ToArray());
            }
            catch (Exception)
            {
              // Task exceptions are rethrown unless the watchdog cancelled the pass, in which case
              // they are expected.
              if (!uiLockDetected)
                throw;
            }

            _vm.RestartingExport = false;
            // The loop repeats only after a watchdog restart, halving counts above 3 and lowering
            // smaller ones by one, so 6 views go to 3, then 2, then 1.
            if (!uiLockDetected || _exportCanceled)
              break;

            if (exportHandler.ViewCount > 3)
              exportHandler.ViewCount = exportHandler.ViewCount / 2;
            else
              exportHandler.ViewCount--;
          }
          // A single view renders through ExportAnimation, either as the normal path or after the
          // restarts have reduced the count to 1; a multi-view pass that ends without a restart
          // skips it.
          if (exportHandler.ViewCount == 1)
            _vm.AnimationService.ExportAnimation(_vm, projectID, viewerID, mapURI, mode, tracksXML, initialViewKeyXML, filePath, imageBaseName, resolutionX, resolutionY, startFrame, endFrame + 1, frameRate, dataRate, -1.0, draftMode, bRoundRangeValues, fileType, exportHandler);
        });
      }
      catch (Exception)
      {
        // Render exceptions are reported only for full exports that were not cancelled.
        if (!preview && !_exportCanceled)
        {
          _vm.ExportError = (fileWasLocked && _vm.ExportFilePathLocked) ? LocalResources.AnimationRes.ExportFileLocked : LocalResources.AnimationRes.ExportFailed;
          _vm.ExportFailed = true;
        }
      }

      if (preview)
      {
        if (!savePreview)
        {
          // The time taken by a plain preview is recorded, and the display properties that depend
          // on it are refreshed through NotifyProp.
          _vm.SecondsToExportPreview = ((Environment.TickCount - ticks) / 1000.0);
          _vm.NotifyProp("DisplayAntialiasing");
          _vm.NotifyProp("DisplayRenderQuality");
          _vm.NotifyProp("ExportResolution");
        }
        _vm.ExportingPreview = false;
        // Rendered preview files are found by the base name followed by "_" in the temp folder,
        // and every match is deleted after use whether or not it was used.
        string[] imageFiles = Directory.GetFiles(filePath, imageBaseName + "_*", SearchOption.TopDirectoryOnly);
        if (imageFiles.Count() > 0)
        {
          foreach (var imageFile in imageFiles)
          {
            // The frame number is the text between the first "_" after the folder path and the
            // following ".", so "...\abc_12.jpg" yields 12.
            int frameIndex = imageFile.IndexOf('_', filePath.Length) + 1;
            int frameEndIndex = imageFile.IndexOf('.', frameIndex);
            if (frameIndex > 0 && frameEndIndex > frameIndex)
            {
              int exportFrame = frame;
              // A name that does not parse as a number still counts as the requested frame,
              // because exportFrame keeps that value when TryParse fails.
              int.TryParse(imageFile.Substring(frameIndex, frameEndIndex - frameIndex), out exportFrame);
              if (exportFrame == frame)
              {
                if (savePreview)
                {
                  try
                  {
                    File.Copy(imageFile, savePreviewFilePath, true);
                  }
                  catch (Exception e)
                  {
                    ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(string.IsNullOrWhiteSpace(e.Message) ? LocalResources.AnimationRes.ExportFailed : e.Message, LocalResources.AnimationRes.AnimationExportTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                  }
                }
                else
                {
                  _vm.ExportPreviewFrame = frame;
                  var bitmapImage = new BitmapImage();
                  bitmapImage.BeginInit();
                  bitmapImage.UriSource = new System.Uri(imageFile);
                  // OnLoad reads the whole image during EndInit, so the file can be deleted right
                  // after without breaking the displayed image.
                  bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                  bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                  bitmapImage.EndInit();
                  _vm.PreviewExportImage = bitmapImage;
                }
              }
            }
            try { File.Delete(imageFile); }
            catch (Exception) { }
          }
        }
        _vm.ExportingVideo = false;
      }
      else
      {
        _vm.ExportingVideo = false;
        // For image sequences the recorded path is the output folder, and for movies it is the
        // full file path.
        _lastExportedFilePath = filePath;
        _vm.LastExportFormatWasMovie = (fileType == ArcGIS.Desktop.Internal.Mapping.ExportFileType.Avi || fileType == ArcGIS.Desktop.Internal.Mapping.ExportFileType.Mp4 || fileType == ArcGIS.Desktop.Internal.Mapping.ExportFileType.Gif);
        // Success is the inverse of ExportFailed, and the finished event carries the error text
        // only when the export failed.
        _vm.ExportSucceeded = !_vm.ExportFailed;
        // Reset local cancel variable in case of prior cancel; do not reset the exportHandler.Cancel so that SignalCancelExportAnimation remains functional until Viewers are disposed.
        _exportCanceled = false;
        ((ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback)exportHandler).OnExportCompleted(0);
        Events.AnimationExportFinishedEvent.Publish(new Events.AnimationExportFinishedEventArgs(mapView.ToMapView(), filePath, _vm.ExportFailed ? _vm.ExportError : string.Empty));
        string message = string.Format(LocalResources.AnimationRes.AnimationExportFinished, filePath);
        Utilities.NotifyWithToast(_vm.CurrentTrackName, LocalResources.AnimationRes.AnimationExportTitle, message, message);
      }

      // A copied map, recognised by a URI that differs from the animation's own map, is removed
      // once the export ends.
      if (mapURI != _vm.MapURI)
        await MappingModule.Internal.RemoveMapAsync(mapURI);
    }
  }
}
