/*
 * Check box whose state lives in a static flag, so every instance and its users share the last
 * clicked value.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class AutoTextToolUseLayerPositionCheckBox : CheckBox
  {
    public static bool UseLayerPosition = false;

    public AutoTextToolUseLayerPositionCheckBox()
      : base()
    {
      IsChecked = UseLayerPosition;
    }

    protected override void OnClick()
    {
      // A null check state reads as false, matching the flag's initial value.
      UseLayerPosition = IsChecked.GetValueOrDefault();
    }
  }
}
