using System;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Json.Converters
{
    /// <summary>
    /// Allow deserialization of enabled output json
    /// </summary>
    public class ProjectEnabledOutputsArrayJsonConverter : JsonConverter
    {
        /// <summary>
        /// Serializing the value directly keeps its runtime type, so derived product types write
        /// all of their own properties.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
        
            // Use default serialization for output product info and derived types          
            serializer.Serialize(writer, value);
        }

        /// <summary>
        /// Resolves a JSON object to a concrete OutputProductInfo. Any object without a "type"
        /// property, or with a type the engine does not accept, comes back as
        /// UnknownOutputProductInfo with the raw object kept in UnknownRep, so it can be written
        /// back out unchanged.
        /// </summary>
        private OutputProductInfo ParseOutputProductInfo(JObject obj, JsonSerializer serializer, bool allowUnknownInference = true)
        {
            //safety - default to build this type and we'll see on load if we need to pivot
            // and fail to Unknown
            if (obj == null || !obj.TryGetValue("type", out JToken typeToken) || typeToken == null)
            {
                return new UnknownOutputProductInfo();
            }                
            var type = typeToken.Value<string>();
            if (!string.IsNullOrWhiteSpace(type) && Drone2MapModule.Instance.WorkspaceEngineInterface.IsValidOutputType(type))
            {                
                if (type.Equals("Unknown"))
                {
                    try
                    {
                        var uinfo = obj.ToObject<UnknownOutputProductInfo>(serializer);
                        if (uinfo != null)
                        {
                            if (allowUnknownInference)
                            {
                                var unknownRep = uinfo.UnknownRep;
                                // An inner representation whose own type is "Unknown" cannot be
                                // resolved further, so the wrapper is returned as it stands.
                                if (unknownRep != null && unknownRep.TryGetValue("type", out JToken unknownRepTypeToken) 
                                    && unknownRepTypeToken != null
                                    && "Unknown".Equals(unknownRepTypeToken.Value<string>(), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    return uinfo;
                                }

                                // Recurse to resolve the inner representation, but DO NOT allow recursing into Unknown again
                                var inner = ParseOutputProductInfo(unknownRep, serializer, allowUnknownInference: false);
                                return inner; // will either be a strong type or fallback to Unknown if it couldn't be built
                            }
                            
                            return uinfo;
                        }
                    }
                    catch(Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(ProjectEnabledOutputsArrayJsonConverter), nameof(ParseOutputProductInfo));
                    }
                }

                // Also reached when an "Unknown" entry failed to parse or came back null, so such
                // an entry still gets a chance to load through the polymorphic path.
                try
                {
                    return obj.ToObject<OutputProductInfo>(serializer);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(ProjectEnabledOutputsArrayJsonConverter), nameof(ParseOutputProductInfo));
                    // fallback to default
                }
            }

            // Either unknown or we can't resolve the type
            // Pivot parse this result to the unknown product type
            // as best we can and return that.
            return new UnknownOutputProductInfo() {UnknownRep = obj};
        }

        /// <summary>
        /// Objects with no "type" property, and any parse failure, produce null rather than an
        /// exception, so one bad entry does not stop the rest of the array from loading.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                // Load the JSON object
                JObject obj = JObject.Load(reader);
                if (obj != null && obj.ContainsKey("type") == true)
                {
                    return ParseOutputProductInfo(obj, serializer);
                }                
            }
            catch (Exception ex)
            {
               Drone2MapLogger.Error(ex, "ReadJson", nameof(ProjectEnabledOutputsArrayJsonConverter));
            }

            return null;

        }

        /// <summary>
        /// True if the type can be converted to this type
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            return typeof(OutputProductInfo).IsAssignableFrom(objectType);
        }
    }
}
