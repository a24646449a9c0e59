/*
 * Contract for objects that fill themselves from a JObject and write their own members into one,
 * each direction with its settings.
 */
using System.Linq;
using System.Linq.Expressions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
    public interface IJsonSerializable
    {
        // deserializing from json
        void Deserialize(JObject jObject, JsonDeserializationSettings settings);

        // serializing to json
        void Serialize(JObject jObject, JsonSerializationSettings settings);
    }
}
