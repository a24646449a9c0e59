/*
 * Exposes a JSON object that is serialized under the property name "unk".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.Project
{
  internal interface IProjectTypeUnknownAware
  {
    [JsonProperty(PropertyName = "unk")]
    JObject UnknownRep { get; }
  }
}
