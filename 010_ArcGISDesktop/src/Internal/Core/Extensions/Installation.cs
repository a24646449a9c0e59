/*
 * Maps the JSON installation entry to its list of folder entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core.Extensions
{
  internal class Installation
  {
		[JsonProperty]
		internal IList<Folder> Folders { get; set; }
  }
}
