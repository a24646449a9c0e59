/*
 * Runs a System.Text.Json converter directly on a string or a value, without a serializer, so its
 * read and write output can be checked; null options become the default options.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Intelligence.Common.Helpers
{
   internal static class JsonConverterTestHelper
    {
        public static TResult Read<TResult>(JsonConverter<TResult> converter, string token, JsonSerializerOptions options = null)
        {
            options ??= JsonSerializerOptions.Default;
            var data = System.Text.Encoding.UTF8.GetBytes(token);
            var jsonReader = new Utf8JsonReader(data);
            // Converters expect the reader to sit on the first token already, so it is advanced
            // once before Read.
            jsonReader.Read();
            return converter.Read(ref jsonReader, typeof(TResult), options);
        }

        public static string Write<T>(JsonConverter<T> converter, T value, JsonSerializerOptions options = null)
        {
            options ??= JsonSerializerOptions.Default;
            using var stream = new MemoryStream();
            using var jsonWriter = new Utf8JsonWriter(stream);
            converter.Write(jsonWriter, value, options);
            // Utf8JsonWriter buffers its output, so without Flush the stream could still be empty
            // here.
            jsonWriter.Flush();
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        public static string Quote(string input)
        {
            // Wraps the text in double quotes to form a JSON string token, e.g. abc becomes "abc".
            return $"\"{input}\"";
        }
    }
}
