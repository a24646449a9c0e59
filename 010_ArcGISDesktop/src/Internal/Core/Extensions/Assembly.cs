/*
 * Names one assembly; [JsonProperty] lets Newtonsoft.Json fill this internal property.
 */
using Newtonsoft.Json;


namespace ArcGIS.Desktop.Internal.Core.Extensions
{
  internal class Assembly
  {
		[JsonProperty]
		internal string Name { get; set; }
  }
}
