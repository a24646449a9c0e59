using System;
using System.Collections.Generic;
using System.Text;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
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
