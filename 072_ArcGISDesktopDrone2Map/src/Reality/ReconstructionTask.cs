/*
 * Maps reconstruction progress JSON onto read-only objects through Newtonsoft.Json. A
 * ReconstructionProgress carries overall progress, status and a list of ReconstructionTask
 * entries, and each task carries its own progress, status, name, aoi and log. The serializer fills
 * the protected members through their JsonProperty attributes, while other code reads only the
 * getters.
 */
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Reality
{
    internal class ReconstructionTask
    {
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Progress_PropertyName)]
        protected int _progress { get; set; }
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Status_PropertyName)]
        protected string _status = string.Empty;
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Name_PropertyName)]
        protected string _name = string.Empty;
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_AOI_PropertyName)]
        protected string _aoi = string.Empty;
        internal int Progress { get { return _progress; } }
        internal string Status { get { return _status; } }
        internal string Name { get { return _name; } }
        internal string AOI { get { return _aoi; } }

        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Log_PropertyName)]
        protected List<ReconstructionTaskLogEntry>? _log;
        internal IReadOnlyList<ReconstructionTaskLogEntry> Log
        {
            get
            {
                // When the key is absent, this builds a new empty list on every call. Otherwise it
                // returns the deserialized list itself.
                return _log ?? Enumerable.Empty<ReconstructionTaskLogEntry>().ToList();
            }
        }
    }

    /// <summary>
    /// Top-level object whose "tasks" array becomes the ReconstructionTask list.
    /// </summary>
    internal class ReconstructionProgress
    {
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Progress_PropertyName)]
        protected int _progress { get; set; }
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Status_PropertyName)]
        protected string _status = string.Empty;
        [Newtonsoft.Json.JsonProperty(RealityConstants.c_Tasks_PropertyName)]
        protected List<ReconstructionTask>? _tasks;

        internal int Progress { get { return _progress; } }
        internal string Status { get { return _status; } }
        internal IReadOnlyList<ReconstructionTask> Tasks { 
            get 
            {
                // Uses the same null-to-empty fallback as Log, so callers can loop over the list
                // without checking for null.
                return _tasks ?? Enumerable.Empty<ReconstructionTask>().ToList();
            }
        }
    }
}
