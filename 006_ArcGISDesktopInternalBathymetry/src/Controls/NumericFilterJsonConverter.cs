/*
 * A write-only Json.NET converter turns numeric range filter view models into JSON filter entries.
 * A filter whose chosen range differs from its full bounds becomes a property named after its
 * field, holding an object with type "number", min and max. A filter that still covers its full
 * range writes nothing, so it is left out of the output. CanConvert and the guard in WriteJson
 * both use the same list of five types, and reading is disabled.
 */
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
    internal class NumericFilterJsonConverter : JsonConverter
    {
        /// <summary>
        /// Matching is by exact type, through Contains on GetType in WriteJson and on objectType in
        /// CanConvert, so subclasses of these view models are not handled.
        /// </summary>
        private readonly Type[] types = {
            typeof( Int16RangeMetadataFilterVM ),
            typeof( Int32RangeMetadataFilterVM ),
            typeof( Int64RangeMetadataFilterVM ),
            typeof( SingleRangeMetadataFilterVM ),
            typeof( DoubleRangeMetadataFilterVM )
        };

        public override void WriteJson( JsonWriter writer, object value,
            JsonSerializer serializer )
        {
            if ( !types.Contains( value.GetType() ) )
                return;

            string fieldName = "";
            // The Int16, Int32, Int64 and Double cases store their bounds here as nullable doubles
            // and then break to the shared writer after the switch.
            double? min, max;

            switch ( value )
            {
                case Int16RangeMetadataFilterVM val:
                    fieldName = val._fieldName;
                    // If the range is untouched, the method returns before writing anything,
                    // including the property name. For example, with bounds 0 to 100, a selection
                    // of 0 to 100 writes nothing, while 0 to 50 writes
                    // {"type":"number","min":0,"max":50}.
                    if ( val.MinValue == val.LowerBound &&
                         val.MaxValue == val.UpperBound )
                        return;

                    min = val.MinValue;
                    max = val.MaxValue;
                    break;

                case Int32RangeMetadataFilterVM val:
                    fieldName = val._fieldName;
                    if ( val.MinValue == val.LowerBound &&
                         val.MaxValue == val.UpperBound )
                        return;

                    min = val.MinValue;
                    max = val.MaxValue;
                    break;

                case Int64RangeMetadataFilterVM val:
                    fieldName = val._fieldName;
                    if ( val.MinValue == val.LowerBound &&
                         val.MaxValue == val.UpperBound )
                        return;

                    min = val.MinValue;
                    max = val.MaxValue;
                    break;

                case SingleRangeMetadataFilterVM val:
                    fieldName = val._fieldName;
                    if ( val.MinValue == val.LowerBound &&
                         val.MaxValue == val.UpperBound )
                        return;

                    // Unlike the other cases, the Single case writes its float values directly and
                    // returns, instead of going through the shared min and max path.
                    writer.WritePropertyName( fieldName );
                    writer.WriteStartObject();
                    writer.WritePropertyName( "type" );
                    writer.WriteValue( "number" );
                    writer.WritePropertyName( "min" );
                    writer.WriteValue( val.MinValue );
                    writer.WritePropertyName( "max" );
                    writer.WriteValue( val.MaxValue );
                    writer.WriteEndObject();
                    return;

                case DoubleRangeMetadataFilterVM val:
                    fieldName = val._fieldName;
                    if ( val.MinValue == val.LowerBound &&
                         val.MaxValue == val.UpperBound )
                        return;

                    min = val.MinValue;
                    max = val.MaxValue;
                    break;

                default:
                    return;
            }

            // Only a property name and its value object are written here, so the caller must
            // already have an open JSON object for these entries to land in.
            writer.WritePropertyName( fieldName );
            writer.WriteStartObject();
            writer.WritePropertyName( "type" );
            writer.WriteValue( "number" );
            writer.WritePropertyName( "min" );
            writer.WriteValue( min );
            writer.WritePropertyName( "max" );
            writer.WriteValue( max );
            writer.WriteEndObject();
        }

        public override object ReadJson( JsonReader reader, Type objectType,
            object existingValue, JsonSerializer serializer )
        {
            throw new NotImplementedException( "This converter should be write only" );
        }

        /// <summary>
        /// Because CanRead is false, Json.NET never calls ReadJson during deserialization; the
        /// exception is reached only by a direct call.
        /// </summary>
        public override bool CanRead => false;

        public override bool CanConvert( Type objectType )
        {
            return types.Contains( objectType );
        }
    }
}
