/*
 * Ties a tool name to a growing set of regular expressions and reports whether a text line matches
 * any of them. Patterns come from the constructor and from AddPattern, and they accumulate.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Drone2Map.GP
{
    internal class GpToolProgressLogFilter
    {
        internal string ToolName { get; private set; }

        private List<Regex> _patterns = new List<Regex>();

        internal bool MatchesPatterns(string text)
        {
            foreach (var pattern in _patterns)
            {
                // Stops at the first match; with no patterns the method returns false.
                if (pattern.IsMatch(text))
                    return true;
            }

            return false;
        }

        internal GpToolProgressLogFilter(string toolName, IReadOnlyList<Regex> patterns = null)
        {
            ToolName = toolName;

            if (patterns != null)
            {
                _patterns.AddRange(patterns);
            }
        }

        internal void AddPattern(Regex pattern)
        {
            // A null argument is ignored rather than added.
            if (pattern != null)
            {
                _patterns.Add(pattern);
            }
        }
    }
}
