/*
 * Button that saves the selected presentation to a .prsx file. ApplyAsync takes the presentation's
 * name and path from PresentationHelper and proposes the name as the file name. After a browse
 * dialog picks the target, it writes the file with PresentationHelper.SaveAsFile on the queued
 * task behind a progress dialog and refreshes the target folder. Errors are traced and shown in a
 * message box.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Internal.Framework;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  internal class SaveAsPresentationFile : Button
  {
    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public static async Task ApplyAsync()
    {
      var selectedPresentation = PresentationHelper.SelectedPresentationPath;
      // Item1 supplies the proposed file name and Item2 the presentation path; with an empty or
      // null path the command stops.
      string selectedPresentationPath = selectedPresentation.Item2;
      if (string.IsNullOrEmpty(selectedPresentationPath))
        return;

      LayerShareInfo shareInfo = new LayerShareInfo();

      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.Append(selectedPresentation.Item1);
      string layoutFileName = sb.ToString();

      layoutFileName += ".prsx";

      // A null result from the dialog ends the command without saving.
      string fileName = SharingHelper.ShowBrowseDialog(layoutFileName, PresentationHelper.SaveAsFileTitle,
          "esri_browseDialogFilters_local_presentations_prsx", "prsx", true);

      if (fileName == null)
        return;

      shareInfo.name = Path.GetFileName(fileName);
      shareInfo.onPremisePath = Path.GetDirectoryName(fileName);

      // The share info is filled as for a layout save, but the code below reads only its
      // onPremisePath, for the refresh.
      List<string> layerPaths = new List<string> { selectedPresentationPath };
      shareInfo.repositoryID = (Project.Current.GetID());

      shareInfo.layerPaths = layerPaths.ToArray();
      shareInfo.layerCount = (layerPaths.Count());
      shareInfo.activeMapPath = selectedPresentationPath;

      using (ProgressorSource progSource = new ProgressorSource(new ProgressDialog(PresentationHelper.SaveAsFileTitle, false)))
      {
        // The task is awaited inside the using block, so the progressor source stays alive
        // until the save finishes.
        await QueuedTask.Run(() =>
        {
          try
          {
            // The write goes through PresentationHelper rather than the sharing service.
            PresentationHelper.SaveAsFile(selectedPresentationPath, fileName);
            SharingModule.CoreInternal.RefreshParentAsync((System.IO.Path.Combine(shareInfo.onPremisePath, fileName)));
          }
          catch (Exception ex)
          {
            Trace.WriteLine(ex);
            DialogManager.ShowMessageBox(string.Format(Properties.Resources.FaileToSaveMessage, fileName),
              Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
          }
          
          return true;
        }, progSource.Progressor); ;
      }
    }
  }
}
