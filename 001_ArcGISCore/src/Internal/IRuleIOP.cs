/*
 * Unpacks a native utility network rule through its handle in one call: the rule type and ID, then
 * a source ID, asset group, asset type and terminal ID for each of the from, to and via ends.
 */
using ArcGIS.Core.Data.UtilityNetwork;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("2707BC08-BAB2-426D-98AF-5778BAFB391E")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRuleIOP
  {
    void Rule_GetRuleInfo(IntPtr ruleHandle, out RuleType ruleType, out int ID,
      out int fromSourceID, out int fromAssetGroup, out int fromAssetType, out int fromTerminalID,
      out int toSourceID, out int toAssetGroup, out int toAssetType, out int toTerminalID,
      out int viaSourceID, out int viaAssetGroup, out int viaAssetType, out int viaTerminalID);

  }
}
