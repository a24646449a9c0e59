/*
 * Shared ortho helpers: they delete a dataset through the Delete_management geoprocessing tool and
 * tell workspace paths apart by their extension. They also read typed values from a native
 * property set with a fallback, and write a caught exception's message and stack trace to the
 * trace output.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    public static Task<IGPResult> DeleteDatasetAsync(string path)
    {
      // A blank path gives a finished task with a null result, so callers must handle null as well
      // as a tool result.
      if (string.IsNullOrWhiteSpace(path))
        return Task.FromResult<IGPResult>(null);

      // The path is the tool's only argument; no environment or cancellation is passed, and the
      // callback ignores the tool's messages.
      var GPResult = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.ExecuteToolAsync("Delete_management", new string[] { path }, null, null, (e, o) => { }, GPExecuteToolFlags.None);
      return GPResult;
    }

    private static bool IsWksPath(string wksPath, string ext)
    {
      if (wksPath is null)
        return false;

      // The path is trimmed and lowercased before the extension check, so " A.EOMW " counts as an
      // OM workspace path.
      var _eomw = wksPath.Trim()?.ToLower()?.EndsWith(ext);
      return !(_eomw is null) && (bool)_eomw;
    }

    /// <summary>
    /// IsWksPath compares against the lowercased path, so these extensions must stay lowercase.
    /// </summary>
    public static bool IsOMWksPath(string wksPath) => IsWksPath(wksPath, ".eomw");
    public static bool IsRMWksPath(string wksPath) => IsWksPath(wksPath, ".ermw");

    /// <summary>
    /// The property set's value under the key as T, or the default value when the set is null,
    /// lacks the key, or its value doesn't convert.
    /// </summary>
    public static T GetValue<T>(INativePropertySet propertySet, string key, T defaultVal = default)
    {
      // The key check keeps an absent key from reaching the set's GetValue.
      if (propertySet == null || !propertySet.ContainsKey(key))
        return defaultVal;
      return RasterFunctionEditor.RFxEditorUtils.GetValue<T>(propertySet.GetValue(key), defaultVal);
    }

    public static void ProcessException(string owner, string method, Exception ex)
    {
      // The label is built from both names, e.g. ("OrthoUtils", "DeleteTempFolder") gives
      // "OrthoUtils.DeleteTempFolder(...)", which frames the trace block.
      method = $"{owner}.{method}(...)";
      // The exception is only traced and not rethrown, so the caller continues past the failure.
      Trace.WriteLine($"{Environment.NewLine}========== Begin: {method} ============");
      Trace.WriteLine(ex.Message);
      Trace.WriteLine(ex.StackTrace);
      Trace.WriteLine($"========== End:   {method} ============{Environment.NewLine}");
    }

  }
}
