/*
 * Groups the state kept for one conda operation: the started Process, a TaskCompletionSource<int>
 * whose Task callers can await, and the target destination and environment.
 */
using System.Diagnostics;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core.Conda.SingletonConda
{
    class CondaTask
    {
        private Process process;
        public Process Process { get { return process; } set { process = value; } }
        /// <summary>
        /// Its Task finishes only when some caller completes this source with a result, exception
        /// or cancellation.
        /// </summary>
        private TaskCompletionSource<int> taskCompletion;
        public TaskCompletionSource<int> TaskCompletion { get { return taskCompletion; } set { taskCompletion = value; } }
        private ArcGIS.Desktop.Internal.Core.Conda.Environment environment;
        private string destination;
        public string Destination { get { return destination; } set { destination = value; } }
        public ArcGIS.Desktop.Internal.Core.Conda.Environment Environment { get { return environment; } set { environment = value; } }
    }
}
