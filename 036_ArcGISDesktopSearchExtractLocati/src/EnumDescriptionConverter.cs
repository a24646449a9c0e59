using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    class EnumDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// Maps an enum type to its values, stored as int, and their localized descriptions; only
        /// the types registered below are known.
        /// </summary>
        Dictionary<Type, Dictionary<int, string>> _dict = new Dictionary<Type, Dictionary<int, string>>();
        public EnumDescriptionConverter() : base()
        {
            {
                var extractionRetentionEnumToDescriptionDict = new Dictionary<int, string>();
                extractionRetentionEnumToDescriptionDict.Add((int)ExtractionRetentionEnum.KeepFirst, ExtractLocationsRes.KeepFirst);
                extractionRetentionEnumToDescriptionDict.Add((int)ExtractionRetentionEnum.KeepAll, ExtractLocationsRes.KeepAll);
                _dict.Add(typeof(ExtractionRetentionEnum), extractionRetentionEnumToDescriptionDict);
            }
            {
                var extractionRetentionEnumToDescriptionDict = new Dictionary<int, string>();
                extractionRetentionEnumToDescriptionDict.Add((int)SearchTargetEnum.EntireDocument, ExtractLocationsRes.EntireDocument);
                extractionRetentionEnumToDescriptionDict.Add((int)SearchTargetEnum.NearLocations, ExtractLocationsRes.NearLocations);
                _dict.Add(typeof(SearchTargetEnum), extractionRetentionEnumToDescriptionDict);
            }
            {
                var extractionRetentionEnumToDescriptionDict = new Dictionary<int, string>();
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.BlankLine, ExtractLocationsRes.BlankLine);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.KeywordItself, ExtractLocationsRes.KeywordItself);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.NumberChars, ExtractLocationsRes.NumberChars);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.NumberLines, ExtractLocationsRes.NumberLines);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.NumberWords, ExtractLocationsRes.NumberWords);
                extractionRetentionEnumToDescriptionDict.Add((int)KeywordCaptureControlEnum.StopString, ExtractLocationsRes.StopString);
                _dict.Add(typeof(KeywordCaptureControlEnum), extractionRetentionEnumToDescriptionDict);
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumType = value.GetType();
            // Unregistered enum types give null; a registered type with an unlisted value throws
            // KeyNotFoundException.
            if (!_dict.ContainsKey(enumType))
                return null;
            return _dict[enumType][(int)value];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
