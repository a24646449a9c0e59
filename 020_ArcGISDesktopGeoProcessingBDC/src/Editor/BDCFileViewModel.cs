/*
 * Shows and edits the file-level read settings of a dataset: extension, field delimiter, record
 * terminator, quote character, encoding and header row. They come from the BDCDatasetProperties in
 * Data[0]. InitializeAsync copies these into backing fields and turns a lone tab, newline or
 * carriage return into its two-character escaped text, so the combo boxes can match the choice
 * lists. Each setter stores the incoming value in the backing field and the dataset properties in
 * one chained assignment. The setters therefore need a successful InitializeAsync first, and they
 * raise no change notification.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
    internal class BDCFileViewModel : Page
    {
        /// <summary>
        /// A new command is created on every read; it opens a fixed help topic and can always
        /// execute.
        /// </summary>
        public ICommand LearnMoreCmd => new RelayCommand(() =>
        {
            FrameworkApplication.ShowHelpTopic("120002732");
        }, () => { return true; });

        private string _fileExtension;
        public string FileExtension
        {
            get => _fileExtension;
            set
            {
                // The value goes to the dataset properties first and then to the backing field; if
                // _datasetProperties is still null, this throws before either is set.
                _fileExtension = _datasetProperties.FileExtension = value;
            }
        }

        private string _fieldDelimiter;
        public string FieldDelimiter
        {
            get => _fieldDelimiter;
            set
            {
                // Stored exactly as given. A choice of "\\t" from FieldDelimiterList stays the two
                // characters backslash and t; it is not turned back into a tab.
                _fieldDelimiter = _datasetProperties.FieldDelimiter = value;
            }
        }

        private string _recordTerminator;
        public string RecordTerminator
        {
            get => _recordTerminator;
            set
            {
                _recordTerminator = _datasetProperties.RecordTerminator = value;
            }
        }

        private string _quoteCharacter;
        public string QuoteCharacter
        {
            get => _quoteCharacter;
            set
            {
                _quoteCharacter = _datasetProperties.QuoteCharacter = value;
            }
        }

        private string _fileEncoding;
        public string FileEncoding
        {
            get => _fileEncoding;
            set
            {
                _fileEncoding = _datasetProperties.FileEncoding = value;
            }
        }

        private bool _hasHeaderRow;
        public bool HasHeaderRow
        {
            get => _hasHeaderRow;
            set
            {
                _hasHeaderRow = _datasetProperties.HasHeaderRow = value;
            }
        }

        private bool _isShapeFileParquetORCFile;
        /// <summary>
        /// Unlike the file settings, this raises PropertyChanged, so bound controls update when it
        /// is set.
        /// </summary>
        public bool IsShapeFileParquetORCFile
        {
            get => _isShapeFileParquetORCFile;
            set
            {
                _isShapeFileParquetORCFile = value;
                NotifyPropertyChanged(nameof(IsShapeFileParquetORCFile));
            }
        }

        /// <summary>
        /// These three lists are built anew by static methods on each read, so they never depend on
        /// the dataset.
        /// </summary>
        public IReadOnlyCollection<string> FileEncodingList => LoadFileEncodingChoiceList();

        public IReadOnlyCollection<string> FieldDelimiterList => LoadFieldDelimiterChoiceList();

        public IReadOnlyCollection<string> RecordTerminatorList => LoadRecordTerminatorChoiceList();
        
        private BDCDatasetProperties _datasetProperties;

        protected override Task InitializeAsync()
        {
            // Any other type, or a null, returns false, and the backing fields keep their
            // defaults.
            _datasetProperties = Data[0] as BDCDatasetProperties;

            if (_datasetProperties is null)
            {
                return Task.FromResult(false);
            }

            _fileExtension = _datasetProperties.FileExtension;

            // True only for shapefile, parquet and orc; every other format gets false.
            if (_datasetProperties.FileFormat == "shapefile" ||
                _datasetProperties.FileFormat == "parquet" ||
                _datasetProperties.FileFormat == "orc")
            {
                _isShapeFileParquetORCFile = true;
            }
            else
            {
                _isShapeFileParquetORCFile = false;
            }

            // A stored tab character becomes "\\t" here, which is the entry that
            // FieldDelimiterList and RecordTerminatorList contain.
            _fieldDelimiter = ConvertBackslashValue(_datasetProperties.FieldDelimiter);
            _recordTerminator = ConvertBackslashValue(_datasetProperties.RecordTerminator);
            // Quote, encoding and header row are copied unchanged, with no escape conversion.
            _quoteCharacter = _datasetProperties.QuoteCharacter;
            _fileEncoding = _datasetProperties.FileEncoding;
            _hasHeaderRow = _datasetProperties.HasHeaderRow;

            return Task.FromResult(true);
        }

        /// <summary>
        /// Only a value that is exactly one tab, newline or carriage return is converted. A longer
        /// string such as ",\t" is returned unchanged, and null also falls through to default and
        /// comes back as null.
        /// </summary>
        private string ConvertBackslashValue(string value)
        {
            switch (value)
            {
                case "\t":
                    return value.Replace("\t", "\\t");

                case "\n":
                    return value.Replace("\n", "\\n");

                case "\r":
                    return value.Replace("\r", "\\r");

                default:
                    return value;
            }
        }

        private static IReadOnlyCollection<string> LoadFileEncodingChoiceList()
        {
            return new List<string>() { "US-ASCII", "UTF-8", "UTF-16", "UTF-32", "ISO-8859-1", "UTF-16LE", "UTF-16BE" };
        }

        private static IReadOnlyCollection<string> LoadFieldDelimiterChoiceList()
        {
            // These are the escaped display forms. "\\t" is backslash and t, "\"" is a double
            // quote, and "\\" is a single backslash.
            return new List<string>() { ",", "\\t", ";", "\"", "'", "|", "/", "\\" };
        }

        private static IReadOnlyCollection<string> LoadRecordTerminatorChoiceList()
        {
            return new List<string>() { "\\t", "\\n", "\\r" };
        }
    }
}
