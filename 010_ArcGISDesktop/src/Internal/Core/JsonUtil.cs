using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.Script.Serialization;

namespace ArcGIS.Desktop.Internal.Core
{
    public static class JsonUtil
    {
        /// <summary>
        /// Reads an object from a specified JSON string.
        /// NOTE: When 'file' is null or does not exist this method will swallow all exceptions, and return the default
        /// object of the type deserialized. If you desire otherwise the caller must verify the file exists.
        /// </summary>
        /// <typeparam name="T">The type of object being deserialized.</typeparam>
        /// <param name="file">The full name of the file containing JSON (can be NULL).</param>
        /// <param name="deleteFileAfterReading">Whether to delete file (if it exists)</param>
        /// <returns>The object instance.</returns>
        public static T ReadFromFile<T>(string file, bool deleteFileAfterReading = false)
        {
            try
            {
                if (!File.Exists(file))
                    return default(T);

                // The whole file is read before it is deleted. If the delete throws, the catch
                // below returns default even though the text was read.
                var jsonString = File.ReadAllText(file);
                if (deleteFileAfterReading)
                    File.Delete(file);
                return string.IsNullOrEmpty(jsonString) ? default(T) : DeserializeObject<T>(jsonString);
            }
            catch (Exception) { /* ignored */ }
            return default(T);
        }

        public static T DeserializeObject<T>(string json)
        {
            // Null or empty input, or any parse failure, gives default(T): null for classes, zero
            // for numbers.
            if (string.IsNullOrEmpty(json)) return default(T);
            // MaxJsonLength is raised to Int32.MaxValue so large payloads are not rejected by the
            // serializer's default limit.
            var ser = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
            try
            {
                return ser.Deserialize<T>(json);
            }
            catch { /* ignored*/ }
            return default(T);

        }

        public static string Serialize(object obj)
        {
            // Null input and a failed serialization both return an empty string, so callers cannot
            // tell them apart.
            if (obj == null)
                return string.Empty;
            var ser = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue};
            try
            {
                return ser.Serialize(obj);
            }
            catch { /* ignored */ }
            return string.Empty;
        }
    }
}
