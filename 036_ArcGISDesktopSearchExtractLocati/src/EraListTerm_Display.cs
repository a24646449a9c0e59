/*
 * Extends a list term with an era flag and year and edits the year through a text property, so the
 * property grid can reject bad input without touching EraYear. Text put into EraYear_asString is
 * held unparsed until the grid asks the indexer for its error; the indexer then parses it, commits
 * EraYear on success and sets EraYear_asStringIsValid, which feeds IsValid. Setting EraYear drops
 * the cached text so it is rebuilt from the number.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Inherits from <see cref="ListTerm_Display"/>, in addition to <see cref="ListTerm_Display.Name"/> and <see cref="ListTerm_Display.CaseSensitive"/> has <see cref="UseEra"/> and <see cref="EraYear"/>. Has the IDataErrorInfo methods for PropertyGrid validation, specifically the <see cref="EraYear_asStringIsValid"/> property
    /// </summary>
    class EraListTerm_Display : ListTerm_Display
    {
        /// <summary>
        /// behavior on <see cref="EraListTerm_Display"/> when the term is found
        /// </summary>
        private bool _useEra;
        public bool UseEra
        {
            get { return _useEra; }
            set { SetProperty(ref _useEra, value); }
        }

        /// <summary>
        /// the year associated with the era term
        /// </summary>
        private ushort _eraYear;
        public ushort EraYear
        {
            get { return _eraYear; }
            set
            {
                if (SetProperty(ref _eraYear, value))
                {
                    // Clearing the cache and notifying makes the grid reread the text from the new
                    // number; for example, 1868 reads back as "1868".
                    _eraYear_asString = null;
                    _eraYear_asString_isSet = true;
                    NotifyPropertyChanged(nameof(EraYear_asString));
                }
            }
        }

        /// <summary>
        /// this is an alternative way to validate and commit the value of <see cref="EraYear"/> to <see cref="EraYear_asString"/> in the PropertyGrid methods
        /// </summary>
        private bool _eraYear_asString_isSet = false;
        private string _eraYear_asString;
        [JsonIgnore]
        public string EraYear_asString
        {
            get
            {
                // Empty text is also rebuilt from the stored year, so clearing the box reads back
                // as the current EraYear.
                if (string.IsNullOrEmpty(_eraYear_asString))
                    _eraYear_asString = _eraYear.ToString();
                return _eraYear_asString;
            }
            set
            {
                // Both branches leave the text marked as set, which the indexer needs before it
                // validates; the first assignment always notifies, later ones only on change.
                if (_eraYear_asString_isSet)
                {
                    if (SetProperty(ref _eraYear_asString, value))
                        _eraYear_asString_isSet = true;
                    return;
                }
                _eraYear_asString = value;
                _eraYear_asString_isSet = true;
                NotifyPropertyChanged(nameof(EraYear_asString));
            }
        }

        /// <summary>
        /// contains a valid value for <see cref="EraYear_asString"/>
        /// </summary>
        private bool _eraYear_asStringIsValid = true;
        [JsonIgnore]
        public bool EraYear_asStringIsValid
        {
            get
            {
                // Reports valid until some tracked property has been set, so a new term shows no
                // error.
                if (!SomeIncludedPropertyHasBeenSet)
                    return true;
                return _eraYear_asStringIsValid;
            }
            set
            {
                SetProperty(ref _eraYear_asStringIsValid, value);
                notifyAllIsValidProperties();
            }
        }

        protected override void notifyAllIsValidProperties()
        {
            base.notifyAllIsValidProperties();
            NotifyPropertyChanged(nameof(EraYear_asStringIsValid));
        }

        /// <summary>
        /// The initializer runs before the base constructor, so the list exists but is still empty
        /// while the base constructor assigns properties.
        /// </summary>
        protected override IList ExcludedPropertyNames { get; } = new List<string>();

        /// <summary>
        /// Copies the base exclusions and adds the validity flag, so setting that flag does not
        /// mark the term dirty.
        /// </summary>
        private void updateExcludedPropertyNames()
        {
            foreach (var item in base.ExcludedPropertyNames)
            {
                ExcludedPropertyNames.Add(item);
            }
            ExcludedPropertyNames.Add(nameof(EraYear_asStringIsValid));
        }

        public EraListTerm_Display() : base()
        {
            updateExcludedPropertyNames();
        }

        public EraListTerm_Display(string name, bool caseSensitive) :
            base(name, caseSensitive)
        {
            updateExcludedPropertyNames();
            resetDirty();
        }

        public EraListTerm_Display(string name, bool caseSensitive, bool useEra, ushort eraYear) :
            base(name, caseSensitive)
        {
            updateExcludedPropertyNames();
            UseEra = useEra;
            EraYear = eraYear;
            resetDirty();
        }

        public EraListTerm_Display(EraListTerm_Display termToCopy) :
            this(termToCopy.Name, termToCopy.CaseSensitive, termToCopy.UseEra, termToCopy.EraYear)
        {
            updateExcludedPropertyNames();
        }

        [JsonIgnore]
        public override bool IsValid
        {
            get { return base.IsValid && EraYear_asStringIsValid; }
        }

        public override string this[string propertyName]
        {
            get
            {
                string result = string.Empty;
                if (propertyName == nameof(EraYear_asString))
                {
                    // The text is validated only once it has been set or an edit has ended, so an
                    // untouched row is not checked.
                    if (_eraYear_asString_isSet || HasBeenEdited)
                    {
                        ushort eraYear = 0;
                        // Parses with the current culture: "abc" or "70000", which is beyond
                        // ushort, fails, leaves EraYear unchanged and marks the text invalid,
                        // while "1989" clears the cache and commits the year.
                        var bRes = ushort.TryParse(_eraYear_asString, out eraYear);
                        if (bRes)
                        {
                            _eraYear_asString = null;
                            EraYear = eraYear;
                        }
                        EraYear_asStringIsValid = bRes;
                    }
                    // Always empty; validity is reported through EraYear_asStringIsValid and
                    // IsValid rather than through this message.
                    return result;
                }
                return base[propertyName];
            }
        }
    }
}
