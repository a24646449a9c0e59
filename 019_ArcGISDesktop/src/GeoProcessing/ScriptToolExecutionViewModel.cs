using System;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>The execution page of a script tool's properties.</summary>
  internal sealed partial class ScriptToolExecutionViewModel
  {
    /// <summary>The script a new script tool starts with: its parameters read, its work left to write.</summary>
    internal static readonly Lazy<string> default_code = new Lazy<string>(() =>
      "import arcpy\n\n\ndef script_tool(param0, param1):\n    \"\"\"Script code goes below\"\"\"\n    return\n\n\n" +
      "if __name__ == \"__main__\":\n    param0 = arcpy.GetParameterAsText(0)\n    param1 = arcpy.GetParameterAsText(1)\n\n" +
      "    script_tool(param0, param1)\n    arcpy.SetParameterAsText(2, \"Result\")\n");
  }
}
