/*
 * Turns enum values into localized description strings for WPF bindings. The constructor builds
 * one lookup table per supported enum type, keyed by the value as an integer, and Convert picks
 * the table by the runtime type of the value; converting back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    class EnumDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// The outer key is the enum type and the inner key the enum value cast to int, so each
        /// further enum needs its own block in the constructor.
        /// </summary>
        Dictionary<Type, Dictionary<int, string>> _dict = new Dictionary<Type, Dictionary<int, string>>();
        public EnumDescriptionConverter() : base()
        {
            {
                var extractionRetentionEnumToDescriptionDict = new Dictionary<int, string>();
                extractionRetentionEnumToDescriptionDict.Add((int)ExtractionRetentionEnum.keep_first, ExtractLocationsRes.KeepFirst);
                extractionRetentionEnumToDescriptionDict.Add((int)ExtractionRetentionEnum.keep_all, ExtractLocationsRes.KeepAll);
                _dict.Add(typeof(ExtractionRetentionEnum), extractionRetentionEnumToDescriptionDict);
            }
            {
                // Each braced block scopes its own table, which is why the same local name is
                // reused for every enum type.
                var extractionRetentionEnumToDescriptionDict = new Dictionary<int, string>();
                extractionRetentionEnumToDescriptionDict.Add((int)SearchTargetEnum.entire_document, ExtractLocationsRes.EntireDocument);
                extractionRetentionEnumToDescriptionDict.Add((int)SearchTargetEnum.near_locations, ExtractLocationsRes.NearLocations);
                _dict.Add(typeof(SearchTargetEnum), extractionRetentionEnumToDescriptionDict);
            }
            {
                var extractionRetentionEnumToDescriptionDict = new Dictionary<int, string>();
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.blank_line, ExtractLocationsRes.BlankLine);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.keyword_itself, ExtractLocationsRes.KeywordItself);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.number_chars, ExtractLocationsRes.NumberChars);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.number_lines, ExtractLocationsRes.NumberLines);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.number_words, ExtractLocationsRes.NumberWords);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.stop_string, ExtractLocationsRes.StopString);
                _dict.Add(typeof(KeywordCaptureControlEnum), extractionRetentionEnumToDescriptionDict);
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here, before any lookup.
            var enumType = value.GetType();
            // An unlisted enum type returns null; a listed type with an unmapped value throws
            // KeyNotFoundException from the inner lookup.
            if (!_dict.ContainsKey(enumType))
                return null;
            return _dict[enumType][(int)value];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding a description back to its enum value is refused.
            throw new NotSupportedException();
        }
    }
}
