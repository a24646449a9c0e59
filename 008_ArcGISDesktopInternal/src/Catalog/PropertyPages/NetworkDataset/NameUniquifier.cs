/*
 * Builds default names for new items and makes a name unique by appending an integer, on top of
 * the rule checks inherited from NameValidator. The constructor fixes the base name and a regular
 * expression for a trailing number, both shaped by whether internal spaces are allowed.
 * GetBaseName uses that expression to strip a trailing number from a name. GenerateUniqueName then
 * counts upward from the stripped base until no existing name matches, ignoring case.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region NameUniquifier

    public class NameUniquifier: NameValidator
    {
        public NameUniquifier(bool supportInternalSpaces)
            : base(supportsInternalWhiteSpace: supportInternalSpaces)
        {
            SupportInternalSpaces = supportInternalSpaces;

            string baseName = TravelAttributesPropertyPageViewRes.NewBaseName.Trim();
            if (string.IsNullOrEmpty(baseName))
            {
                baseName = "New";   // Fallback (not localized) in case the resource string is empty.
            }
            DefaultBaseName = baseName;

            // With spaces allowed, the number must follow a single space, so "New Cost 3" gives
            // the words "New Cost". Without spaces, the lazy word group takes the shortest prefix
            // before a final digit run, so "Cost12" gives "Cost".
            string indexedBaseNamePattern = supportInternalSpaces ?
                $@"^(?<{WordsMatchGroupName}>\w+(\s\w+)*)\s(?<{EndIntegerMatchGroupName}>\d+)$" :
                $@"^(?<{WordsMatchGroupName}>\w+?)(?<{EndIntegerMatchGroupName}>\d+)$";
            IndexedBaseNamePattern = indexedBaseNamePattern;
        }

        private static string WordsMatchGroupName
        {
            get { return "words"; }
        }

        private static string EndIntegerMatchGroupName
        {
            get { return "endInteger"; }
        }

        private static string FallbackNonLocalizedBaseName
        {
            get { return "NewItem"; }
        }

        public bool SupportInternalSpaces { get; private set; }

        public string DefaultBaseName { get; protected set; }

        public string IndexedBaseNamePattern { get; protected set; }

        public string GetBaseName(string sourceName, CultureInfo cultureInfo)
        {
            string candidateName = string.Empty;
            if (string.IsNullOrEmpty(sourceName))
            {
                candidateName = DefaultBaseName;
            }
            else
            {
                Match match = Regex.Match(sourceName, IndexedBaseNamePattern);
                // A name with no trailing number is used whole. A stripped or whole name that
                // breaks a rule is replaced by the default.
                candidateName = match.Success ? match.Groups[WordsMatchGroupName].Value : sourceName;
                if (ValidateSatisfiesRules(candidateName, cultureInfo).IsValid == false)
                {
                    candidateName = DefaultBaseName;
                }
            }
            // The default is checked as well, so a localized default that breaks a rule falls back
            // to the fixed non-localized name.
            if (string.Equals(candidateName, DefaultBaseName, StringComparison.OrdinalIgnoreCase) &&
                (ValidateSatisfiesRules(candidateName, cultureInfo).IsValid == false))
            {
                candidateName = FallbackNonLocalizedBaseName;
            }
            return candidateName;
        }

        public string GenerateUniqueName(IEnumerable<string> existingNames, CultureInfo cultureInfo)
        {
            return GenerateUniqueName(DefaultBaseName, existingNames, cultureInfo);
        }

        public string GenerateUniqueName(string startName, IEnumerable<string> existingNames, CultureInfo cultureInfo)
        {
            // A null start name becomes empty, which GetBaseName turns into the default base name.
            startName = startName?.Trim() ?? string.Empty;

            // Replace any white space with an underscore in an invalid start name when not supporting internal white space:
            if (SupportInternalSpaces == false)
            {
                startName = Regex.Replace(startName, @"\s+", "_");
            }

            string baseName = GetBaseName(startName, cultureInfo);

            // The names are copied to an array once because the loop below may enumerate them many
            // times.
            string[] existingNamesArray = existingNames?.ToArray() ?? new string[0];

            string candidateName = baseName;
            int index = 1;
            // The bare base name is tried first, and the pre-increment makes the first suffix 2.
            // With existing "Cost" and "cost2", the candidates are "Cost", then "Cost2", then
            // "Cost3", because comparison ignores case.
            while (ValidateUniqueness(candidateName, existingNamesArray, cultureInfo).IsValid == false)
            {
                if (SupportInternalSpaces == false)
                {
                    candidateName = $"{baseName}{++index}";
                }
                else
                {
                    candidateName = $"{baseName} {++index}";
                }
            }

            return candidateName;
        }
    }

    #endregion NameUniquifier
}
