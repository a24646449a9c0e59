using System;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM
{
    /// <summary>
    /// Helpers of the engine's processing tasks.
    /// </summary>
    internal class OMTaskUtils
    {
        public static OMTaskUtils Instance { get; } = new OMTaskUtils();

        /// <summary>
        /// The task id that a processing state stores under the name; null for a name that is no
        /// task id (blank, a number, or a task of another version).
        /// </summary>
        public OMProcessingTaskId? ToProcessingStateEnum(string taskId)
        {
            if (string.IsNullOrWhiteSpace(taskId) || !char.IsLetter(taskId.Trim()[0]))
                return null;
            if (Enum.TryParse(taskId.Trim(), true, out OMProcessingTaskId result) && Enum.IsDefined(typeof(OMProcessingTaskId), result))
                return result;
            return null;
        }
    }
}
