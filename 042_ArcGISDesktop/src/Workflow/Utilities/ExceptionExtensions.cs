/*
 * Flattens nested AggregateExceptions and returns the first leaf exception; for example,
 * Aggregate(Aggregate(A, B), C) flattens to [A, B, C] and yields A.
 */
using System;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Utilities
{
    internal static class ExceptionExtensions
    {
        public static Exception GetFirstExecption(this AggregateException ex)
        {
            AggregateException flat = ex.Flatten();

            if (flat.InnerException != null)
                return flat.InnerException;
            else if (flat.InnerExceptions != null)
                return flat.InnerExceptions.First();
            else
                return ex;
        }
    }
}
