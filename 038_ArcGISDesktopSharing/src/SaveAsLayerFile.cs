/*
 * Button that saves the layers or standalone tables selected in the active table of contents to a
 * .lyrx layer file. ApplyAsync may first warn about unsaved edits. It then derives a default file
 * name from the selection and lets a browse dialog fill the share info. Finally it runs the save
 * on the queued task behind a progressor and refreshes the folder that receives the file. A failed
 * save is traced and reported in a message box rather than thrown.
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
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class SaveAsLayerFile : Button
  {
    public SaveAsLayerFile()
    {
    }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      // Outside test mode the edits check is awaited first, and the Yes/No warning appears only
      // when edits exist; any answer other than Yes cancels the command.
      if (!FrameworkApplication.TestMode && await SharingUtilities.HasUnsavedEditsInActiveMap() &&
         DialogManager.ShowMessageBox(Properties.Resources.HasEditsWarningMessage, Properties.Resources.LayerSaveAsCaption, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
      {
        return;
      }

      int selectedLayerCount = SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count();
      int standaloneTableCount = SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Count();

      LayerShareInfo shareInfo = new LayerShareInfo();
      string layerFileName = "";

      // Exactly one selected item names the file after it; zero or several, for example two
      // layers, fall back to the ExportedFiles resource, giving that text plus .lyrx.
      if (selectedLayerCount + standaloneTableCount == 1)
      {
        if (selectedLayerCount == 1)
        {
          layerFileName = SharingUtilities.UpdateFileName(SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0].Name);
        }
        else if (standaloneTableCount == 1)
        {
          layerFileName = SharingUtilities.UpdateFileName(SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables[0].Name);
        }
      }
      else
      {
        layerFileName = Properties.Resources.ExportedFiles;
      }

      layerFileName += ".lyrx";

      // The dialog can change the name and fills shareInfo through the refs; a false result ends
      // the command without saving.
      if (!SharingHelper.ShowBrowseDialog(ref layerFileName, ref shareInfo))
      {
        return;
      }

      SharingHelper.UpdateLayerShareInfo(ref shareInfo, true);

      using (ProgressorSource progSource = new ProgressorSource(Properties.Resources.SavingLayerFile, true))
      {
        await QueuedTask.Run(() =>
        {
          try
          {
            SharingModule.SharingService.SaveLayerFile(ref shareInfo);
            SharingModule.CoreInternal.RefreshParentAsync(System.IO.Path.Combine(shareInfo.onPremisePath, shareInfo.name));
          }
          catch (Exception ex)
          {
            Trace.WriteLine(ex);
            DialogManager.ShowMessageBox(string.Format(Properties.Resources.FaileToSaveMessage, layerFileName),
              Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
          }
          
          // Returning true only selects the value-returning QueuedTask.Run overload; the result is
          // not used.
          return true;
        }, progSource.Progressor); 
      }
    }
  }
}
