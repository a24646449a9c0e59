/*
 * Maps a toolbox's path, alias and script tools to and from JSON with the keys given in the
 * attributes.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Intelligence.Configuration
{
  public class ToolBoxInfo
  {
    [JsonProperty("toolboxPath")]
    public string ToolBoxPath { get; set; }

    [JsonProperty("toolboxAlias")]
    public string ToolBoxAlias { get; set; }

    [JsonProperty("tools")]
    public ScriptToolInfo[] ToolsInfo { get; set; }
  }
}
