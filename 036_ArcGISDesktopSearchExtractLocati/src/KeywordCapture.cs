/*
 * Holds the settings for capturing text after a keyword: the keyword with its case and inclusion
 * options, how the capture ends (a KeywordCaptureControlEnum mode with either a count or a stop
 * string), and the stop string's own options. Each setter routes through SetProperty from
 * DirtySelectEditBase, and IsValid checks that the keyword and whatever the chosen mode needs are
 * present. The full constructor assigns every property and then clears IsDirty; the copy
 * constructor forwards through it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal class KeywordCapture : DirtySelectEditBase
    {
        private string _keyword;
        private bool _includeKeywordInCapture;
        private bool _keywordIsCaseSensitive;
        private KeywordCaptureControlEnum _keywordCaptureControl;
        /// <summary>
        /// Starts at 1 and the setter accepts only positive values, so this field is always at
        /// least 1.
        /// </summary>
        private int _keywordCaptureControlNumber = 1;
        private string _stopString;
        private bool _includeStopStringInCapture;
        private bool _stopStringIsCaseSensitive;

        public KeywordCapture() { }
        public KeywordCapture(string keyword, bool includeKeywordInCapture, bool keywordIsCaseSensitive, KeywordCaptureControlEnum keywordCaptureControl, int keywordCaptureControlNumber, string stopString, bool includeStopStringInCapture, bool stopStringIsCaseSensitive) : this()
        {
            Keyword = keyword;
            IncludeKeywordInCapture = includeKeywordInCapture;
            KeywordIsCaseSensitive = keywordIsCaseSensitive;
            KeywordCaptureControl = keywordCaptureControl;
            KeywordCaptureControlNumber = keywordCaptureControlNumber;
            StopString = stopString;
            IncludeStopStringInCapture = includeStopStringInCapture;
            StopStringIsCaseSensitive = stopStringIsCaseSensitive;

            // Cleared after the setters run so that a freshly built or copied instance starts out
            // not dirty, whatever the setters did to the flag.
            IsDirty = false;
        }
        /// <summary>
        /// A null kc throws NullReferenceException when its properties are read.
        /// </summary>
        public KeywordCapture(KeywordCapture kc) : this(kc.Keyword, kc.IncludeKeywordInCapture, kc.KeywordIsCaseSensitive, kc.KeywordCaptureControl, kc.KeywordCaptureControlNumber, kc.StopString, kc.IncludeStopStringInCapture, kc.StopStringIsCaseSensitive) { }

        public string Keyword
        {
            get => _keyword;
            set
            {
                SetProperty(ref _keyword, value, nameof(Keyword));
            }
        }
        public bool IncludeKeywordInCapture
        {
            get => _includeKeywordInCapture;
            set
            {
                SetProperty(ref _includeKeywordInCapture, value, nameof(IncludeKeywordInCapture));
            }
        }
        public bool KeywordIsCaseSensitive
        {
            get => _keywordIsCaseSensitive;
            set
            {
                SetProperty(ref _keywordIsCaseSensitive, value, nameof(KeywordIsCaseSensitive));
            }
        }
        public KeywordCaptureControlEnum KeywordCaptureControl
        {
            get => _keywordCaptureControl;
            set
            {
                SetProperty(ref _keywordCaptureControl, value, nameof(KeywordCaptureControl));
            }
        }
        public int KeywordCaptureControlNumber
        {
            get => _keywordCaptureControlNumber;
            set
            {
                // Zero or negative input is dropped silently without calling SetProperty, keeping
                // the previous value; for example, constructing with 0 leaves the number at 1.
                if (0 < value)
                    SetProperty(ref _keywordCaptureControlNumber, value, nameof(KeywordCaptureControlNumber));
            }
        }
        public string StopString
        {
            get => _stopString;
            set
            {
                SetProperty(ref _stopString, value, nameof(StopString));
            }
        }
        public bool IncludeStopStringInCapture
        {
            get => _includeStopStringInCapture;
            set
            {
                SetProperty(ref _includeStopStringInCapture, value, nameof(IncludeStopStringInCapture));
            }
        }
        public bool StopStringIsCaseSensitive
        {
            get => _stopStringIsCaseSensitive;
            set
            {
                SetProperty(ref _stopStringIsCaseSensitive, value, nameof(StopStringIsCaseSensitive));
            }
        }
        public bool IsValid
        {
            get
            {
                // Trace: a null or empty keyword gives false in every mode; none and blank_line
                // need nothing more; stop_string needs a non-empty StopString; the three count
                // modes always pass, since the count field never drops below 1; any other enum
                // value gives false.
                if (Keyword == null || Keyword.Length < 1)
                    return false;
                else if (KeywordCaptureControlEnum.none == KeywordCaptureControl || KeywordCaptureControlEnum.blank_line == KeywordCaptureControl)
                    return true;
                else if (KeywordCaptureControlEnum.stop_string == KeywordCaptureControl && StopString != null && 0 < StopString.Length)
                    return true;
                else if ((KeywordCaptureControlEnum.number_chars == KeywordCaptureControl || KeywordCaptureControlEnum.number_words == KeywordCaptureControl || KeywordCaptureControlEnum.number_lines == KeywordCaptureControl) && 0 < KeywordCaptureControlNumber)
                    return true;
                else return false;
            }
        }
    }
}
