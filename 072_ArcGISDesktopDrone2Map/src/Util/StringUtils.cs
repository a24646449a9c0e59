using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Text helpers: the orthomosaic's names (a true ortho when the SURE engine made it), names
    /// made safe for ids and projects, numbers read from text in either culture.
    /// </summary>
    internal class StringUtils
    {
        public static StringUtils Instance { get; } = new StringUtils();

        /// <summary>
        /// The orthomosaic string named <paramref name="key"/> (Orthomosaic, OrthomosaicTiles,
        /// OrthomosaicLower, ...), or its true ortho form when <paramref name="isSure"/> is set
        /// (TrueOrtho, SUREOrthoTiles, TrueOrthoLower); the key itself when neither is a string.
        /// </summary>
        public string GetOrthoResourceString(bool isSure, string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                return string.Empty;
            if (isSure)
            {
                var rest = key.StartsWith("Orthomosaic", StringComparison.Ordinal) ? key.Substring("Orthomosaic".Length) : key;
                foreach (var candidate in new[] { "TrueOrtho" + rest, "SUREOrtho" + rest, "SURE" + key })
                {
                    var sure = GetResource(candidate);
                    if (sure != null)
                        return sure;
                }
            }
            return GetResource(key) ?? key;
        }

        /// <summary>
        /// The orthomosaic string for the project's engine.
        /// </summary>
        public string GetOrthoResourceString(IDroneProject project, string key)
        {
            var isSure = project != null && Drone2MapModule.Instance.WorkspaceEngineInterface?.IsProjectSUREProcessing(project) == true;
            return GetOrthoResourceString(isSure, key);
        }

        private static string GetResource(string name)
        {
            var property = typeof(OrthomosaicStrings).GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (property?.PropertyType != typeof(string))
                return null;
            try
            {
                return property.GetValue(null) as string;
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        /// <summary>
        /// The letters and digits of <paramref name="value"/> alone.
        /// </summary>
        public string AlphaNumericOnly(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            return new string(value.Where(char.IsLetterOrDigit).ToArray());
        }

        /// <summary>
        /// A project name that is a valid folder name: characters a path cannot hold become
        /// underscores, spaces too unless <paramref name="allowSpaces"/> is set, and the name
        /// does not end in a dot or a space.
        /// </summary>
        public string FixProjectName(string name, bool allowSpaces)
        {
            if (string.IsNullOrWhiteSpace(name))
                return string.Empty;
            var invalid = System.IO.Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToHashSet();
            var sb = new StringBuilder(name.Length);
            foreach (var c in name.Trim())
            {
                if (invalid.Contains(c) || (!allowSpaces && char.IsWhiteSpace(c)))
                    sb.Append('_');
                else
                    sb.Append(c);
            }
            return sb.ToString().TrimEnd('.', ' ');
        }

        /// <summary>
        /// The number in <paramref name="value"/>, read in the current culture and then the
        /// invariant one; null when it is not a number.
        /// </summary>
        public double? ToDouble(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out var current))
                return current;
            if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var invariant))
                return invariant;
            return null;
        }
    }
}
