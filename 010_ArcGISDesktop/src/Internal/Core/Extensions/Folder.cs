/*
 * Maps a JSON folder entry: its path and the assemblies listed under it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core.Extensions
{
  internal class Folder
  {
		[JsonProperty]
		internal string Path { get; set; }

		[JsonProperty]
		internal IList<Assembly> Assemblies { get; set; }
  }
}
