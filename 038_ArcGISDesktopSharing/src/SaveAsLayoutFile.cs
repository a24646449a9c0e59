/*
 * Saves a layout to a .pagx file. SaveAsLayoutFile.ApplyAsync is the shared entry point. It
 * proposes the layout name as the file name, asks for a target with a browse dialog, fills a
 * LayerShareInfo whose only path is the layout URI, and runs the save on the queued task behind a
 * progress dialog. Both the active layout view button and the project-item context-menu button end
 * in it; the context-menu button first loads the layout on the queued task. Save errors are traced
 * and shown, not thrown.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  internal class SaveAsLayoutFile : Button
  {
    protected override async void OnClick()
    {
      ArcGIS.Desktop.Layouts.Layout layout = LayoutView.Active?.Layout;
      if (layout != null)
      {
        await ApplyAsync(layout);
      }
    }

    public static async Task ApplyAsync(ArcGIS.Desktop.Layouts.Layout layout)
    {
      // ApplyAsync is public and static, so it checks its argument itself instead of relying on
      // the callers' checks.
      if (layout == null) return;

      var shareInfo = new LayerShareInfo();

      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.Append(layout.Name);
      string layoutFileName = sb.ToString();

      layoutFileName += ".pagx";

      // A null result ends the command without saving; otherwise the chosen path is split below
      // into file name and folder.
      string fileName = SharingHelper.ShowBrowseDialog(layoutFileName, Properties.Resources.LayoutSaveAsCaption,
          "esri_browseDialogFilters_local_layouts_pagx", "pagx", true);
      if (fileName == null)
        return;

      shareInfo.name = Path.GetFileName(fileName);
      shareInfo.onPremisePath = Path.GetDirectoryName(fileName);

      // The layout URI is both the single entry of layerPaths, which gives a layerCount of 1, and
      // the active path.
      List <string> layerPaths = new List<string> { layout.URI };
      shareInfo.repositoryID = ((ArcGIS.Desktop.Core.Project.Current).GetID());

      shareInfo.layerPaths = layerPaths.ToArray();
      shareInfo.layerCount = (layerPaths.Count());
      shareInfo.activeMapPath = layout.URI;

      using (ProgressorSource progSource = new ProgressorSource(new ProgressDialog(Properties.Resources.SavingAsLayoutFile, false)))
      {
        // The task is awaited inside the using block, so the progressor source is disposed
        // when the save ends.
        await QueuedTask.Run(() =>
        {
          try
          {
            SharingModule.SharingService.SaveLayoutFile(ref shareInfo);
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

  internal class SaveAsLayoutFileProjectItem : Button
  {
    /// <summary>
    /// True only when the context menu reports exactly one layout project item; a null list
    /// disables the button.
    /// </summary>
    private bool IsSingleLayoutProjectItemSelected
    {
      get
      {
        var projectItems = SharingModule.CoreInternal.GetContextMenuProjectItems<ArcGIS.Desktop.Layouts.LayoutProjectItem>();

        if (projectItems == null)
          return false;

        return projectItems.Count() == 1;
      }
    }

    protected override void OnUpdate()
    {
      //Enable if there is a single layout project item selected
      Enabled = IsSingleLayoutProjectItemSelected;
      base.OnUpdate();
    }

    protected override async void OnClick()
    {
      ArcGIS.Desktop.Layouts.LayoutProjectItem projectItem =
          SharingModule.CoreInternal.GetContextMenuProjectItem() as ArcGIS.Desktop.Layouts.LayoutProjectItem;

      if (projectItem == null)
        return;

      // GetLayout runs on the queued task, and a non-null layout is then handed to the shared
      // save.
      var layout = await QueuedTask.Run(() => { return projectItem.GetLayout(); });
      if (layout != null)
      {
        await SaveAsLayoutFile.ApplyAsync(layout);
      }
    }
  }
}
