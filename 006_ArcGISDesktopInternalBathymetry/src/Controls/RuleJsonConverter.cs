/*
 * Serializes a RuleVM to JSON as an object with name, alias and orderRule, taken from its selected
 * attribute pair and its selected rule. Nothing is written when the attribute name equals the None
 * resource string. Reading is disabled: CanRead returns false, so the serializer never calls
 * ReadJson, which throws.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Internal.Bathymetry.Resources;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
    internal class RuleJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            RuleVM ruleVM = value as RuleVM;
            // Any value that is not a RuleVM, including null, produces no output at all.
            if (ruleVM == null)
                return;

            if (ruleVM.SelectedAttribute.Item1.Equals(ComposeSurfaceRes.None))
                return; // don't list any rule when None is selected

            writer.WriteStartObject();
            writer.WritePropertyName("name");
            writer.WriteValue(ruleVM.SelectedAttribute.Item1);
            writer.WritePropertyName("alias");
            writer.WriteValue(ruleVM.SelectedAttribute.Item2);
            writer.WritePropertyName("orderRule");
            writer.WriteValue(ruleVM.SelectedRule);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotImplementedException("This converter should be write only");
        }

        public override bool CanRead
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The check is exact type equality, so types derived from RuleVM do not match.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(RuleVM);
        }
    }
}
