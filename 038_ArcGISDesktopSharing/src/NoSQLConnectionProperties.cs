/*
 * Holds the settings of one NoSQL connection as an object that Json.NET can serialize. The
 * JsonProperty attributes fix the camelCase key names, which are used both when the view model
 * serializes these settings and when it deserializes the properties string returned by the
 * service.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Sharing
{
    internal class NoSQLConnectionProperties
    {
        [JsonProperty("provider")]
        public string Provider { get; set; }

        [JsonProperty("connectionUri")]
        public string ConnectionURI { get; set; }

        [JsonProperty("fallbackServerAddresses")]
        public List<string> FallbackServers { get; set; }

        [JsonProperty("username")]
        public string UserName { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("database")]
        public string Database { get; set; }

        [JsonProperty("hosts")]
        public List<string> Hosts { get; set; }

        [JsonProperty("useSsl")]
        public bool UseSSL { get; set; }

        /// <summary>
        /// Json.NET calls this constructor when deserializing, so any key missing from the JSON
        /// keeps these defaults. FallbackServers and Hosts stay null here, so readers must handle a
        /// null list.
        /// </summary>
        public NoSQLConnectionProperties()
        {
            Provider = "Neo4J";
            ConnectionURI = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            Database = string.Empty;
            UseSSL = false;
        }

        public NoSQLConnectionProperties(string provider, string connectionUri, List<string> fallbackServers, string userName, string password, string database, string trustStrategy, List<string> hosts, bool useSsl)
        {
            Provider = provider;
            ConnectionURI = connectionUri;
            FallbackServers = fallbackServers;
            UserName = userName;
            Password = password;
            Database = database;
            Hosts = hosts;
            UseSSL = useSsl;
        }
    }
}
