/*
 * Flattens nested AggregateExceptions and returns the first inner exception it finds:
 * InnerException when set, otherwise the first of InnerExceptions, and the original exception only
 * if both checks fail.
 */
using System.Linq;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    internal static class ExceptionExtensions
    {
        public static System.Exception GetFirstExecption(this System.AggregateException ex)
        {
            var flattened = ex.Flatten();
            if (flattened.InnerException != null)
            {
                return flattened.InnerException;
            }
            else if (flattened.InnerExceptions != null)
            {
                return flattened.InnerExceptions.First();
            }
            return ex;
        }
    }
}
