/*
 * Root JSON object: Installation leads to folders, and folders to assemblies.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Core.Extensions
{
  internal class ProExtensions
  {
		[JsonProperty]
		internal Installation Installation { get; set; }
  }
}
