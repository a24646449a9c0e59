/*
 * Parses QA response strings into name-to-priority maps, and builds a message holding a
 * comma-separated job ID list that is cut off by a character budget.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    internal static class TextUtilities
    {
        #region QA Parsing functions

        public static IReadOnlyDictionary<string, int> ParseQAResponseStream(string responseStream)
        {
            string[] separatedResponses = responseStream.Split('|');
            Dictionary<string, int> dict = new Dictionary<string, int>();
            int length = separatedResponses.Length;
            List<int> priorities = new List<int>();
            for (int i = 0; i < length; i++)
            {
                // Entries split on '|' look like "name:priority"; when an entry does not split
                // into exactly two parts, its index becomes the priority. Priorities are bumped
                // until unused, and a repeated name keeps its first entry. For example,
                // "a:2|b|c:2" gives a=2, b=1, c=3. A non-numeric priority makes int.Parse throw.
                string[] nameAndPriority = separatedResponses[i].Split(':');
                int priority = nameAndPriority.Length == 2 ? int.Parse(nameAndPriority[1]) : i;
                while (priorities.Contains(priority))
                {
                    priority++;
                }
                if(!dict.ContainsKey(nameAndPriority[0]))
                {
                    dict.Add(nameAndPriority[0], priority);
                    priorities.Add(priority);
                }
            }
            return new ReadOnlyDictionary<string, int>(dict);
        }

        #endregion

        public static string TruncateListMessage(string[] jobIDs, string bodyMsg, int charCount = 150)
        {
            charCount -= bodyMsg.Length;
            string str = "";
            string listitem ="";
            for (int iter = 0; iter < jobIDs.Length; ++iter)
            {
                if (iter > 0)
                {
                    listitem = ", ";
                }
                listitem +=jobIDs[iter].ToString();
                // The budget is charCount minus the template length. Example: a charCount of 20
                // with the template "Jobs {0}" leaves 12, so IDs 101, 102 and 103 give "Jobs 101,
                // 102...", because ", 103" drives the budget below one.
                charCount -= listitem.Length;
                if (charCount > 0)
                {
                    str += listitem;
                }
                else
                {
                    str += "...";
                    break;
                }
            }
            return string.Format(bodyMsg,str);
        }
    }
}
