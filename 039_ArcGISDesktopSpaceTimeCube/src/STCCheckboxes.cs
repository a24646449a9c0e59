/*
 * Two ribbon checkboxes are tied to the space-time cube view model cached for the most recently
 * selected feature layer, looked up by the layer's URI. A click writes the checkbox state into the
 * view model, and the framework's OnUpdate polling reads the view model back into the checkbox,
 * each checkbox with its own rule for when it may be overwritten. Both register with
 * RibbonInformation when constructed and report a reference name through GetRefenceName.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Animation;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Geodatabase = ArcGIS.Core.Data.Geodatabase;

namespace ArcGIS.Desktop.SpaceTimeCube
{
  internal class STCCheckboxHighlightForecast : CheckBox, ISTCControlInformation
  {
    /// <summary>
    /// Two-poll delay: a mismatch between the checkbox and the view model seen on one OnUpdate only
    /// sets this flag, and the checkbox is overwritten only if the mismatch is still there on the
    /// next poll.
    /// </summary>
    private bool settingLatch;
    public STCCheckboxHighlightForecast()
    {
      SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);
    }

    public string GetRefenceName()
    {
      return "esri_spacetimecube_highlightForecast";
    }

    public void UpdateValues()
    {

    }

    protected override void OnClick()
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null) return;

      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
      if (stcVM != null)
      {
        // Only a real change reaches the view model, so UpdateHighlightForecast runs once per
        // toggle, and a null IsChecked is stored as false. Clearing the latch drops an overwrite
        // armed before the click.
        if (stcVM.HighlightForeCastChecked != IsChecked)
        {
          stcVM.HighlightForeCastChecked = IsChecked.GetValueOrDefault();
          stcVM.UpdateHighlightForecast();
          settingLatch = false;
        }

      }
    }

    protected override void OnUpdate()
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      // With no selected feature layer the control keeps its state and base.OnUpdate is skipped.
      if (feaLayer == null)
      {
        return;
      }
      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);

      if (stcVM != null)
      {
        // A cube without forecast has nothing to highlight, so the box is forced off and disabled.
        if (stcVM.IsForeCastCube() == false)
        {
          IsChecked = false;
          Enabled = false;
        }
        else
        {
          // Example: the view model changes to true while the box shows false; the first poll sets
          // the latch, and the second copies true into the box and clears the latch.
          if (IsChecked != stcVM.HighlightForeCastChecked)
          {
            if (settingLatch)
            {
              IsChecked = stcVM.HighlightForeCastChecked;
              settingLatch = false;
            }
            else
            {
              settingLatch = true;
            }
          }
          Enabled = true;
        }

      }
      base.OnUpdate();
    }

  }


  internal class STCCheckBoxRange : CheckBox, ISTCControlInformation
  {
    /// <summary>
    /// View model seen on the previous poll, used to detect that a different cube is now selected.
    /// </summary>
    private SpaceTimeCubeViewModel _stcVM;

    public STCCheckBoxRange()
    {
      SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);
    }

    public string GetRefenceName()
    {
      return "esri_spacetimecube_enableRangeFilter";
    }

    public void UpdateValues()
    {

    }

    protected override void OnClick()
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null) return;

      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
      if (stcVM != null)
      {
        // A null IsChecked is written as false.
        stcVM.EnabledRange = IsChecked.GetValueOrDefault();
      }
    }

    protected override void OnUpdate()
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null)
      {
        return;
      }
      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);

      if (stcVM != null)
      {
        // The box is resynced only when the cached view model differs from the previous one, so
        // clicks on the same cube are never overwritten; on the first poll nothing is copied
        // because no previous view model exists.
        if (_stcVM != null && _stcVM != stcVM)
        {
          if (IsChecked != stcVM.EnabledRange)
          {
            IsChecked = stcVM.EnabledRange;
          }
        }
        _stcVM = stcVM;
      }

      base.OnUpdate();

    }

  }
}
