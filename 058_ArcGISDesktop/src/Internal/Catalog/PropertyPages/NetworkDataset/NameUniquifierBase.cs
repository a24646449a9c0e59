using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Base of the attribute, general parameter and travel mode name uniquifiers: builds a name from a
    /// start name that passes the rules and clashes with none of the existing names, e.g. "New", "New 2".
    /// </summary>
    public abstract class NameUniquifierBase : NameValidator
    {
        protected NameUniquifierBase(bool supportsInternalWhiteSpace, bool supportsAllCharacters, string systemRequiredName)
            : base(supportsInternalWhiteSpace)
        {
            SupportsInternalWhiteSpace = supportsInternalWhiteSpace;
            SupportsAllCharacters = supportsAllCharacters;
            SystemRequiredName = systemRequiredName;

            // The character rule applies only where not every character is accepted.
            ValidationRules = supportsAllCharacters
                ? ValidationRules.Where(vr => vr is not InvalidCharactersValidationRule).ToArray()
                : ValidationRules;
        }

        protected static string FallbackNonLocalizedBaseName
        {
            get { return "NewItem"; }
        }

        public bool SupportsInternalWhiteSpace { get; }

        public bool SupportsAllCharacters { get; }

        /// <summary>A name that the system requires; when set, it is the one name given.</summary>
        public string SystemRequiredName { get; }

        public string DefaultBaseName { get; protected set; }

        public string GenerateUniqueName(string startName, IEnumerable<string> existingNames)
        {
            return GenerateUniqueName(startName, existingNames, CultureInfo.CurrentCulture);
        }

        /// <summary>The same, with the rules and the uniqueness checked in the given culture.</summary>
        public string GenerateUniqueName(string startName, IEnumerable<string> existingNames, CultureInfo cultureInfo)
        {
            if (!string.IsNullOrEmpty(SystemRequiredName))
            {
                return SystemRequiredName;
            }

            cultureInfo ??= CultureInfo.CurrentCulture;
            startName = startName?.Trim() ?? string.Empty;
            if (!SupportsInternalWhiteSpace)
            {
                startName = Regex.Replace(startName, @"\s+", "_");
            }

            // A trailing index is stripped, so a copy of "New 2" restarts from "New".
            string baseName = startName;
            var match = Regex.Match(startName, SupportsInternalWhiteSpace ? @"^(?<words>.+?)\s(?<index>\d+)$" : @"^(?<words>.+?)(?<index>\d+)$");
            if (match.Success)
            {
                baseName = match.Groups["words"].Value;
            }
            if (string.IsNullOrEmpty(baseName) || !ValidateSatisfiesRules(baseName, cultureInfo).IsValid)
            {
                baseName = string.IsNullOrEmpty(DefaultBaseName) ? FallbackNonLocalizedBaseName : DefaultBaseName;
            }

            var existingNamesArray = existingNames?.ToArray() ?? Array.Empty<string>();
            string candidateName = baseName;
            int index = 1;
            while (!ValidateUniqueness(candidateName, existingNamesArray, cultureInfo).IsValid)
            {
                candidateName = SupportsInternalWhiteSpace ? $"{baseName} {++index}" : $"{baseName}{++index}";
            }
            return candidateName;
        }
    }
}
