using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
        /// <summary>
        /// Runs the function on the worker thread with the source's progressor; an exception that
        /// the function throws is thrown again from the task.
        /// </summary>
        internal static Task<T> QueuedTaskHandlerThrowIfErrored<T>(Func<T> function, CancelableProgressorSource cancellationTokenSource = null)
        {
            return QueuedTask.Run(function, cancellationTokenSource?.Progressor);
        }

        // The lines of a sync's messages that its short summary shows.
        private const int ShortErrorStringLines = 2;

        /// <summary>
        /// Adds every message to errorString and the first ones, until the short summary holds
        /// ShortErrorStringLines lines in all, to shortErrorString. The counter is shared across
        /// calls, so later lists reach the summary only while room is left.
        /// </summary>
        internal static void FillShortErrorString(this List<string> errorString, List<string> messages, ref int stringsAddedToShortErrorString, ref StringBuilder shortErrorString)
        {
            foreach (string message in messages)
            {
                if (stringsAddedToShortErrorString < ShortErrorStringLines)
                {
                    shortErrorString.Append(message);
                    shortErrorString.Append(Environment.NewLine);
                    ++stringsAddedToShortErrorString;
                }
                errorString.Add(message);
            }
        }
    }
}
