/*
 * Unwraps an AggregateException to its first underlying exception, flattening nested aggregates
 * first so an aggregate wrapped inside another is not returned, and otherwise falls back to the
 * original exception.
 */
using System.Linq;
using System;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    // simplifies overuse of aggregate exceptions in Workflow code
    static class ExceptionExtensions
    {
        public static Exception GetFirstExecption(this AggregateException ex)
        {
            var newEx = ex.Flatten();
            if (newEx.InnerException != null)
                return newEx.InnerException;
            if (newEx.InnerExceptions != null)
            {
                return newEx.InnerExceptions.First();
            }
            return ex;
        }
    }
}
