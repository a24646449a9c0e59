using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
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
        /// The task id that a processing state stores under the name (the task's stored name, or its
        /// member name); null for a name that is no task id (blank, a number, or a task of another
        /// version).
        /// </summary>
        public OMProcessingTaskId? ToProcessingStateEnum(string taskId)
        {
            if (string.IsNullOrWhiteSpace(taskId) || !char.IsLetter(taskId.Trim()[0]))
                return null;
            var field = typeof(OMProcessingTaskId).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(x => string.Equals(x.GetCustomAttribute<EnumMemberAttribute>()?.Value, taskId.Trim(), StringComparison.OrdinalIgnoreCase));
            if (field != null)
                return (OMProcessingTaskId)field.GetValue(null);
            if (Enum.TryParse(taskId.Trim(), true, out OMProcessingTaskId result) && Enum.IsDefined(typeof(OMProcessingTaskId), result))
                return result;
            return null;
        }
    }
}
