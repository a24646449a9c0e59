namespace ArcGIS.Desktop.Drone2Map.Reality
{
    /// <summary>
    /// One line of a processing task's log in the status file; fields absent from the JSON keep
    /// empty strings.
    /// </summary>
    internal class ReconstructionTaskLogEntry
    {
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Text_PropertyName)]
        protected string _text = string.Empty;
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Time_PropertyName)]
        protected string _time = string.Empty;
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Type_PropertyName)]
        protected string _type = string.Empty;
        internal string Text { get { return _text; } }
        internal string Time { get { return _time; } }
        internal string Type { get { return _type; } }
    }
}
