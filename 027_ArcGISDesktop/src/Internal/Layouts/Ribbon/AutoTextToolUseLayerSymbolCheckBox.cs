/*
 * Check box whose state lives in a static flag, shared by all instances, which starts as true.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class AutoTextToolUseLayerSymbolCheckBox : CheckBox
  {
    public static bool UseLayerSymbol = true;

    public AutoTextToolUseLayerSymbolCheckBox()
      : base()
    {
      IsChecked = UseLayerSymbol;
    }

    protected override void OnClick()
    {
      // A null check state reads as true, matching the flag's initial value.
      UseLayerSymbol = IsChecked.GetValueOrDefault(true);
    }
  }
}
