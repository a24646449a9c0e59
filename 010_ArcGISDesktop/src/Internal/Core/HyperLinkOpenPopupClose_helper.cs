/*
 * Exposes a command that opens the file location of the bound item view model and then closes the
 * recycling popup. While closing, it forces the popup's private static fading flag on through
 * reflection, then restores the flag's previous value.
 */
using System.Reflection;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Core
{
  internal static class HyperLinkOpenPopupClose_helper
  {
    public static RelayCommand OnClose => new RelayCommand(p =>
    {
      OpenFileLocationCmd.OpenFileLocation(p as ItemBaseVM);
      // If the field is not found, the popup simply closes with its normal behaviour.
      FieldInfo xField = typeof(RecyclingPopup).GetField("_disableFading", BindingFlags.Static | BindingFlags.NonPublic);
      object xFieldOldValue = null;
      if (null != xField)
      {
        xFieldOldValue = xField.GetValue(null);
        xField.SetValue(null, true);
      }
      RecyclingPopup.Close();
      if (null != xField)
      {
        xField.SetValue(null, xFieldOldValue);
      }
    },p=>true);
  }
}
