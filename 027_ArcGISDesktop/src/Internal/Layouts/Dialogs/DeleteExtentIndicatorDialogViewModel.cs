/*
 * Asks the user whether extent indicators tied to map frames being updated on a layout should be
 * removed, and removes them if the user agrees. DoDeleteAsync is the entry point. It returns early
 * when the warning setting is off or the target map opens in Map viewing mode. Otherwise it
 * collects the updated frames that show extent indicators, plus the other layout frames that show
 * indicators of them. It shows this view model as a dialog only if either list has entries. OnYes
 * and OnNo record the answer in DialogResult and, when the opt-out box is ticked, save the warning
 * setting as false; DoDeleteAsync then reads both. Every path returns true, so the caller is never
 * told to cancel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal class DeleteExtentIndicatorDialogViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public DeleteExtentIndicatorDialogViewModel(List<ArcGIS.Desktop.Layouts.MapFrame> mapFrames)
    {
      // Joins each frame's string form with the culture's list separator plus a space; with a
      // comma separator, frames A and B give "A, B".
      MapFrameNames = String.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", mapFrames);
      this.DoNotDeleteAndDoNotWarn = false;
    }

    public string MapFrameNames
    {
      get;
      set;
    }
   
    public bool DoNotDeleteAndDoNotWarn
    {
      get;
      set;
    }

    /// <summary>
    /// In both handlers, ticking the opt-out box turns the warning off for later calls and saves
    /// the setting before the answer is recorded.
    /// </summary>
    public void OnYes()
    {
      if (DoNotDeleteAndDoNotWarn)
      {
        Properties.Settings.Default.WarnAboutAssociatedExtentIndicators = false;
        Properties.Settings.Default.Save();
      }
      DialogResult = true;
    }

    public void OnNo()
    {
      if (DoNotDeleteAndDoNotWarn)
      {
        Properties.Settings.Default.WarnAboutAssociatedExtentIndicators = false;
        Properties.Settings.Default.Save();
      }
      DialogResult = false;
    }

    internal static async Task<bool> DoDeleteAsync(ArcGIS.Desktop.Layouts.Layout layout, string newMapPath, Element[] updateElements)
    {
      // With the warning turned off, nothing is removed and no dialog appears.
      if (!Properties.Settings.Default.WarnAboutAssociatedExtentIndicators)
        return true;

      var map = await LayoutsModule.MappingInternal.GetMapAsync(newMapPath);
      // A null map does not return here, so the check goes on.
      if (map != null && map.DefaultViewingMode == MapViewingMode.Map)
        return true;

      var mapFramesWithExtentIndicators = new List<MapFrame>();
      var otherMapFrames = new List<MapFrame>();

      //Find mapFrames with associated extent indicators
      foreach (var elem in updateElements)
      {
        var mapFrame = elem as MapFrame;
        if (mapFrame != null )
        {
          var extentIndicators = ((CIMMapFrame)mapFrame.CIMElement).ExtentIndicators;
          if (extentIndicators != null && extentIndicators.Count() > 0)
            mapFramesWithExtentIndicators.Add(mapFrame);

          foreach (var otherMapFrame in layout.GetFlattenedElements<MapFrame>())
          {
            if (otherMapFrame.ContainsExtentIndicator(mapFrame))
              otherMapFrames.Add(otherMapFrame);
          }
        }
      }

      // No dialog is shown when there is nothing to remove.
      if (mapFramesWithExtentIndicators.Count == 0 && otherMapFrames.Count == 0)
        return true;

      var vm = new DeleteExtentIndicatorDialogViewModel(mapFramesWithExtentIndicators);
      DialogManager.ShowDialog(vm);

      // If the user ticked the opt-out box, the method returns here, so indicators stay in place
      // even after Yes.
      if (!Properties.Settings.Default.WarnAboutAssociatedExtentIndicators)
        return true;

      // A null result, meaning closed without Yes or No, or a No answer leaves every frame
      // unchanged.
      if (vm.DialogResult.HasValue && vm.DialogResult.Value)
      {
        if (mapFramesWithExtentIndicators.Count > 0)
        {
          // Clears every extent indicator on the updated frames.
          await layout.DoBulkUpdateAsync(mapFramesWithExtentIndicators.Select(x => x.Name).ToArray(), true, Resources.OperationRemoveExtentIndicators,
           (elemCIM, i) =>
           {
             ((CIMMapFrame)elemCIM).ExtentIndicators = null;
           });
        }

        //Delete othe extent indicators
        if (otherMapFrames.Count > 0)
        {
          // On the other frames, removes only the indicators whose SourceMapFrame matches the name
          // of an updated element.
          await layout.DoBulkUpdateAsync(otherMapFrames.Select(x => x.Name).ToArray(), true, Resources.OperationRemoveExtentIndicators,
           (elemCIM, i) =>
           {
             var extentIndicators = ((CIMMapFrame)elemCIM).ExtentIndicators;
             if (extentIndicators != null)
             {
               var extentIndicatorsList = new List<CIMExtentIndicator>(extentIndicators);
               // Enumerable.Reverse buffers the list before it yields anything, so removing items
               // from the list inside this loop does not break the enumeration.
               foreach (var extentIndicator in extentIndicatorsList.Reverse<CIMExtentIndicator>())
               {
                 foreach (var elem in updateElements)
                 {
                   if (extentIndicator.SourceMapFrame == elem.Name)
                     extentIndicatorsList.Remove(extentIndicator);
                 }
               }
               
               ((CIMMapFrame)elemCIM).ExtentIndicators = extentIndicatorsList.ToArray();
             }
         });
        }
      }
      return true;
    }
  }
}
