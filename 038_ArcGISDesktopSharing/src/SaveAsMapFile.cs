/*
 * Button that saves a map to a .mapx file. ApplyAsync may warn about unsaved edits, picks a
 * default name and lets a browse dialog fill the share info. It then stores the active view
 * settings as map defaults and runs the save on the queued task behind a progressor. Afterwards it
 * refreshes the target folder, and failures are traced and shown in a message box.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework;
using ServiceContracts;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class SaveAsMapFile : Button
  {
    public SaveAsMapFile()
    {
    }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      // Outside test mode, the warning appears only when the active map has unsaved edits, and any
      // answer other than Yes cancels.
      if (!FrameworkApplication.TestMode && await SharingUtilities.HasUnsavedEditsInActiveMap() &&
         DialogManager.ShowMessageBox(Properties.Resources.HasEditsWarningMessage, Properties.Resources.MapSaveAsCaption, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
      {
        return;
      }

      var shareInfo = new LayerShareInfo();

      int selectedMapCount = SharingModule.MappingInternal.ActiveTOC.SelectedMaps.Count;

      string mapFileName;

      shareInfo.createMAPX = true;

      // With no selected map, the active map view's map is used, and the command stops if there is
      // no view. One selected map gives its name as is, without UpdateFileName. Several maps give
      // the ExportedFiles resource.
      if (selectedMapCount == 0)
      {
        if (SharingModule.MappingInternal.ActiveMapView == null)
          return;

        mapFileName = SharingModule.MappingInternal.ActiveMapView.Map.Name;
      }
      else if (selectedMapCount == 1)
      {
        mapFileName = SharingModule.MappingInternal.ActiveTOC.SelectedMaps[0].Name;
      }
      else
      {
        mapFileName = Properties.Resources.ExportedFiles;
      }

      mapFileName += ".mapx";

      if (!SharingHelper.ShowBrowseDialog(ref mapFileName, ref shareInfo))
      {
        return;
      }

      SharingHelper.UpdateLayerShareInfo(ref shareInfo, false);
      // Awaited before the save is queued, so this step has finished when SaveMapFile runs.
      await SharingModule.MappingInternal.SaveActiveViewSettingsAsMapDefaultsAsync();

      using (ProgressorSource progSource = new ProgressorSource(Properties.Resources.SavingAsMapFile, true))
      {
        await QueuedTask.Run(() =>
        {
          try
          {
            SharingModule.SharingService.SaveMapFile(ref shareInfo);
            SharingModule.CoreInternal.RefreshParentAsync(System.IO.Path.Combine(shareInfo.onPremisePath, shareInfo.name));
          }
          catch (Exception ex)
          {
            Trace.WriteLine(ex);
            DialogManager.ShowMessageBox(string.Format(Properties.Resources.FaileToSaveMessage, mapFileName),
              Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
          }
          
          return true;
        }, progSource.Progressor); 
      }
    }
  }
}
