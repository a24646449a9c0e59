namespace ArcGIS.Desktop.Drone2Map.Logging
{
    /// <summary>
    /// A level the application log can be set to; Id is what the settings store.
    /// </summary>
    public class LoggingLevel
    {
        public LoggingLevel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
