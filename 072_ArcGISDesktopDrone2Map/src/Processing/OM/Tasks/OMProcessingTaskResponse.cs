using ArcGIS.Desktop.Drone2Map.Product;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Collects the result of one processing task. Errors, messages, outputs and performed task ids
    /// are only ever appended through the Add methods, which drop empty or duplicate input.
    /// </summary>
    internal class OMProcessingTaskResponse : IDrone2MapProcessingTaskResponse
    {
        public Dictionary<string, object> _metadata = [];
        private readonly List<string> _errors = [];
        private readonly List<string> _messages = [];
        internal List<IProjectOutput> _outputs = [];
        private bool _changesMade;
        private readonly List<OMProcessingTaskId> _tasksPerformed = [];

        internal OMProcessingTaskResponse(OMProcessingStepEnum executedStep, OMProductStepEnum executedProduct, OMProcessingTaskId executedTaskId)
        {
            ExecutedStep = executedStep;
            ExecutedProduct = executedProduct;
            ExecutedTaskId = executedTaskId;
        }

        /// <summary>
        /// Used to indicate that although no outputs were created, that some changes were made such that additional steps are needed.
        /// </summary>
        public void SetChangesMade(bool changesMade)
        {
            _changesMade = changesMade;
        }

        /// <summary>
        /// The task that caused the response to be created
        /// </summary>
        public OMProcessingTaskId ExecutedTaskId { get; set; }

        /// <summary>
        /// The processing step that the task was for
        /// </summary>
        public OMProcessingStepEnum ExecutedStep { get; set; }

        /// <summary>
        /// The product step that the task was for
        /// </summary>
        public OMProductStepEnum ExecutedProduct { get; set; }

        /// <summary>
        /// The amount of the session task took to complete
        /// </summary>
        public TimeSpan ProcessingTime { get; set; }

        /// <summary>
        /// Additional metadata that the task can create to be read by other tasks 
        /// </summary>
        public IReadOnlyDictionary<string, object> Metadata => _metadata;

        /// <summary>
        /// Add/remove metadata.  This tied to this response and is not saved to the project or workspace annotation for the task
        /// </summary>
        public void AddMetadata(string key, object value)
        {
            // A null value removes an existing key and is never stored, so readers of Metadata
            // never see a null value.
            if (_metadata.ContainsKey(key))
            {
                if (value == null)
                {
                    _metadata.Remove(key);
                    return;
                }

                // Replaces the value of an existing key in place rather than adding a second
                // entry.
                _metadata[key] = value;
            }
            else
            {
                if (value != null)
                {
                    _metadata.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Whether the task actually performed some work
        /// </summary>
        public bool HasChanges => _changesMade || Outputs.Any();

        /// <summary>
        /// Whether the task was cancelled
        /// </summary>
        public bool IsCancelled { get; set; }

        /// <summary>
        /// Whether the task execution ended up in an error
        /// </summary>
        public bool IsError => _errors.Any();

        /// <summary>
        /// Whether the task was skipped due to it not needing anything done
        /// </summary>
        public bool IsSkipped { get; set; }

        /// <summary>
        /// Any errors generated during the processing.  Normally these will be shown to the user by the processor 
        /// </summary>
        public IReadOnlyList<string> Error => _errors;

        /// <summary>
        /// Additional messages generated during the processing.  These will be logged but not shown to the user
        /// </summary>
        internal IReadOnlyList<string> Messages => _messages;

        /// <summary>
        /// Add an error message
        /// </summary>
        public void AddError(string error)
        {
            // Null, empty and whitespace-only errors are ignored, so IsError is not set by a blank
            // message.
            if (!string.IsNullOrWhiteSpace(error))
            {
                _errors.Add(error);
            }
        }

        /// <summary>
        /// Add a message
        /// </summary>
        public void AddMessage(string message)
        {
            // Blank messages are ignored in the same way as blank errors.
            if (!string.IsNullOrWhiteSpace(message))
            {
                _messages.Add(message);
            }
        }

        /// <summary>
        /// Clear out any errors
        /// </summary>
        public void ClearErrors()
        {
            _errors.Clear();
        }

        /// <summary>
        /// File(s) that the task generated and should be added to the map
        /// </summary>
        internal IReadOnlyList<IProjectOutput> Outputs => _outputs;

        /// <summary>
        /// Add an output to be added to the map
        /// </summary>
        public void AddOutput(IProjectOutput output)
        {
            // Null outputs are ignored so HasChanges only counts real outputs.
            if (output != null)
            {
                _outputs.Add(output);
            }
        }

        public IReadOnlyList<OMProcessingTaskId> TasksPerformed => _tasksPerformed;

        public void AddPerformedTask(OMProcessingTaskId taskId)
        {
            // Each task id is recorded once; repeated calls with the same id leave the list
            // unchanged.
            if (!_tasksPerformed.Contains(taskId))
            {
                _tasksPerformed.Add(taskId);
            }
        }
    }
}
