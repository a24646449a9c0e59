/*
 * Keeps the editable term lists (directions, coordinate labels, units, month names, date affixes,
 * ordinals) and on/off switches used to recognise locations and dates, and packs them into the
 * flat arrays and index ranges that ExtractParams expects. A new instance starts as a JSON copy of
 * the lazily built English preset; the other language presets are static singletons built the same
 * way from empty lists. Copying, replacing and merging all serialize one instance with Json.NET
 * and populate another, clearing the collections first except when merging, which removes
 * duplicates afterwards. Collection change events mark the instance dirty, and setToExtractParams
 * gives each list a start index and count in shared arrays.
 */
using ArcGIS.Desktop.Search.Internal.ServiceContracts;

using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Dirty tracking comes from DirtySelectEditBase through IsDirty and SetProperty, and each term
    /// list is a BatchObservableCollection whose CollectionChanged feeds it. When a collection is
    /// added to this class it also has to go into the constructor's subscriptions,
    /// ClearAllCollections, the removeDups calls in mergeWith and setToExtractParams. Otherwise
    /// edits to it will not mark the instance dirty, copies will append to it instead of replacing
    /// it, merges will keep its duplicates, or extraction will ignore it.
    /// </summary>
    class CustomizableSettings : DirtySelectEditBase
    {
        /// <summary>
        /// Public constructor: each new instance begins as a copy of the English preset, and the
        /// dirty handler is then attached to every term collection.
        /// </summary>
        public CustomizableSettings()
        {
            // Going through JSON instead of assigning the English collections gives this instance
            // its own collection objects and its own term items. Later edits here therefore never
            // change the shared EnglishSettings singleton, and edits to the singleton do not reach
            // copies made earlier.
            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(EnglishSettings);
            // Clears the freshly created empty collections and fills them, together with the
            // scalar properties, from the English JSON. This runs before the handlers below are
            // attached, so the initial fill does not reach CollectionChanged.
            populateMe(jsonString);

            // Handlers attach to the collection objects that exist now. Json.NET's default
            // handling reuses an existing non-null collection when populating, so replaceWith and
            // mergeWith keep these subscriptions. Assigning a new collection through a property
            // setter would leave that list without dirty tracking.
            North_TermsColl.CollectionChanged += CollectionChanged;
            South_TermsColl.CollectionChanged += CollectionChanged;
            East_TermsColl.CollectionChanged += CollectionChanged;
            West_TermsColl.CollectionChanged += CollectionChanged;
            PreLat_TermsColl.CollectionChanged += CollectionChanged;
            PreLon_TermsColl.CollectionChanged += CollectionChanged;
            PreX_TermsColl.CollectionChanged += CollectionChanged;
            PreY_TermsColl.CollectionChanged += CollectionChanged;
            Degrees_TermsColl.CollectionChanged += CollectionChanged;
            DecimalDegrees_TermsColl.CollectionChanged += CollectionChanged;
            Minutes_TermsColl.CollectionChanged += CollectionChanged;
            Seconds_TermsColl.CollectionChanged += CollectionChanged;
            Decimal_TermsColl.CollectionChanged += CollectionChanged;
            Meters_TermsColl.CollectionChanged += CollectionChanged;
            BetweenLatLon_TermsColl.CollectionChanged += CollectionChanged;
            January_TermsColl.CollectionChanged += CollectionChanged;
            February_TermsColl.CollectionChanged += CollectionChanged;
            March_TermsColl.CollectionChanged += CollectionChanged;
            April_TermsColl.CollectionChanged += CollectionChanged;
            May_TermsColl.CollectionChanged += CollectionChanged;
            June_TermsColl.CollectionChanged += CollectionChanged;
            July_TermsColl.CollectionChanged += CollectionChanged;
            August_TermsColl.CollectionChanged += CollectionChanged;
            September_TermsColl.CollectionChanged += CollectionChanged;
            October_TermsColl.CollectionChanged += CollectionChanged;
            November_TermsColl.CollectionChanged += CollectionChanged;
            December_TermsColl.CollectionChanged += CollectionChanged;
            BeforeMonthName_TermsColl.CollectionChanged += CollectionChanged;
            BeforeMonth_TermsColl.CollectionChanged += CollectionChanged;
            BeforeDay_TermsColl.CollectionChanged += CollectionChanged;
            BeforeYear_TermsColl.CollectionChanged += CollectionChanged;
            AfterMonth_TermsColl.CollectionChanged += CollectionChanged;
            AfterDay_TermsColl.CollectionChanged += CollectionChanged;
            AfterYear_TermsColl.CollectionChanged += CollectionChanged;
            Ordinals_TermsColl.CollectionChanged += CollectionChanged;
        }

        /// <summary>
        /// Copy constructor: this() first builds the English copy and attaches the handlers, then
        /// the body overwrites every collection and switch with the contents of cs.
        /// </summary>
        public CustomizableSettings(CustomizableSettings cs)
            : this()
        {
            // Captures the public state of cs; the copy shares no collection objects with cs.
            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(cs);
            // Because the handlers are already attached, clearing and refilling the collections
            // raises change events that set IsDirty, which is why the flag is reset right after.
            populateMe(jsonString);

            IsDirty = false; // being populated from another customizable settings is not a change.
        }

        /// <summary>
        /// Runs only the field initializers: empty collections, UseCustomizations, the five
        /// standard-symbol switches and the standard numeral switch true, the three years 0, and no
        /// CollectionChanged handlers. Each preset getter builds its instance with it, so presets
        /// never become dirty through collection events.
        /// </summary>
        private CustomizableSettings(bool x) // PRIVATE used only to force get of the English one avoiding a chicken and egg problem
        {
        }

        /// <summary>
        /// Shared by both public constructors and replaceWith. Afterwards this instance holds
        /// exactly the collection contents and scalar values found in the JSON.
        /// </summary>
        private void populateMe(string jsonString)
        {
            // Json.NET's PopulateObject adds deserialized items to an existing collection instead
            // of replacing it, so without this clear the result would be the old items followed by
            // the new ones. For example, populating the English JSON into a fresh English copy
            // without clearing would leave North with six entries, N, N., North, N, N., North.
            ClearAllCollections();
            // Scalar properties found in the JSON overwrite the current values, while collections
            // keep their objects and receive the deserialized items.
            Newtonsoft.Json.JsonConvert.PopulateObject(jsonString, this);
        }

        /// <summary>
        /// Makes this instance an exact copy of cs while keeping its own collection objects and
        /// handlers. IsDirty is not reset, so on an instance made with a public constructor the
        /// change events from clearing and refilling leave it set. Since cs is serialized before
        /// populateMe clears anything, replaceWith(this) still ends with the same contents.
        /// </summary>
        public void replaceWith(CustomizableSettings cs)
        {
            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(cs);
            populateMe(jsonString);
        }

        /// <summary>
        /// Merges cs into this instance. Each collection gets cs's terms appended after its own and
        /// is then deduplicated. Symbol switches, years and UseCustomizations take cs's values
        /// outright, and each of the five date numeral switches ends on if it was on in either
        /// instance. Example: merging English (only standard numerals on) into a copy of the
        /// Chinese preset (standard, fullwidth and Chinese on) leaves all three on, although the
        /// English JSON carries false for fullwidth and Chinese.
        /// </summary>
        public void mergeWith(CustomizableSettings cs)
        {
            // Keep the date numeral switches that are already on; the merge must not turn them off.
            bool nv = UseDateNumeralsStandardHinduArabic;
            bool fwha = UseDateNumeralsFullwidthHinduArabic;
            bool eda = UseDateNumeralsEasternArabic;
            bool pda = UseDateNumeralsPersoArabic;
            bool cn = UseDateNumeralsChinese; // chinese numerals

            // There is no ClearAllCollections here, unlike populateMe, so the existing terms
            // survive and the deserialized ones are added after them.
            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(cs);
            // On a subscribed instance the appended items raise change events and mark it dirty.
            // Any numeral switch that cs carries as false is turned off at this point and comes
            // back below only if it was on before.
            Newtonsoft.Json.JsonConvert.PopulateObject(jsonString, this);

            // Restore the switches that were on
            if (nv) UseDateNumeralsStandardHinduArabic = true;
            // These lines only ever set a switch to true and never to false, so each result is the
            // logical OR of the old value and cs's value.
            if (fwha) UseDateNumeralsFullwidthHinduArabic = true;
            if (eda) UseDateNumeralsEasternArabic = true;
            if (pda) UseDateNumeralsPersoArabic = true;
            if (cn) UseDateNumeralsChinese = true;

            // Remove duplicates
            removeDups(North_TermsColl);
            // Each call works on a single collection. A term found in two different lists, such as
            // m in both Minutes and Meters of the English preset, stays in both.
            removeDups(South_TermsColl);
            removeDups(East_TermsColl);
            removeDups(West_TermsColl);
            removeDups(PreLat_TermsColl);
            removeDups(PreLon_TermsColl);
            removeDups(PreX_TermsColl);
            removeDups(PreY_TermsColl);
            removeDups(Degrees_TermsColl);
            removeDups(DecimalDegrees_TermsColl);
            removeDups(Minutes_TermsColl);
            removeDups(Seconds_TermsColl);
            removeDups(Decimal_TermsColl);
            removeDups(Meters_TermsColl);
            removeDups(BetweenLatLon_TermsColl);
            removeDups(January_TermsColl);
            removeDups(February_TermsColl);
            removeDups(March_TermsColl);
            removeDups(April_TermsColl);
            removeDups(May_TermsColl);
            removeDups(June_TermsColl);
            removeDups(July_TermsColl);
            removeDups(August_TermsColl);
            removeDups(September_TermsColl);
            removeDups(October_TermsColl);
            removeDups(November_TermsColl);
            removeDups(December_TermsColl);
            removeDups(BeforeMonthName_TermsColl);
            removeDups(BeforeMonth_TermsColl);
            removeDups(BeforeDay_TermsColl);
            // BeforeYear and AfterYear hold EraListTerm_Display items and still fit the generic
            // removeDups, because the T constraint requires EraListTerm_Display to derive from
            // ListTerm_Display.
            removeDups(BeforeYear_TermsColl);
            removeDups(AfterMonth_TermsColl);
            removeDups(AfterDay_TermsColl);
            removeDups(AfterYear_TermsColl);
            removeDups(Ordinals_TermsColl);
        }

        /// <summary>
        /// Asks the collection to remove each entry whose name matches an earlier entry according
        /// to HasSameName, so the earliest entry with a given name stays in place. Example with N,
        /// S, N, S: i=3 matches S at 1 and is removed; i=2 matches N at 0 and is removed; i=1
        /// compares S with N and stays, leaving N, S. The comparisons grow with the square of the
        /// count.
        /// </summary>
        private void removeDups<T>(BatchObservableCollection<T> coll)
            where T : ListTerm_Display
        {
            // A collection property set to null, for instance by a JSON null in the merged data,
            // is skipped instead of throwing.
            if (coll == null)
                return;
            // Walking backwards means removing coll[i] only shifts entries above i, which have
            // already been checked. The loop stops at 1 because the first entry has nothing
            // earlier to match, and empty or single-item collections never enter it.
            for (int i = coll.Count - 1; 0 < i; --i)
            {
                // Compares coll[i] with every entry before it. The break leaves the inner loop
                // once coll[i] is gone, because index i no longer refers to the same item.
                for (int ii = i - 1; 0 <= ii; --ii)
                {
                    if (coll[i].HasSameName(coll[ii]))
                    { coll.Remove(coll[i]); break; }
                }
            }
        }

        /// <summary>
        /// Shared handler for every term collection: any add, removal or clear marks the instance
        /// dirty. It never clears the flag; in this class only the copy constructor resets it.
        /// </summary>
        private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsDirty = true;
        }

        /// <summary>
        /// Empties every term collection without replacing the collection objects, so the handlers
        /// attached in the public constructor stay connected. On a subscribed instance the clears
        /// mark it dirty through CollectionChanged.
        /// </summary>
        public void ClearAllCollections()
        {
            North_TermsColl.Clear();
            South_TermsColl.Clear();
            East_TermsColl.Clear();
            West_TermsColl.Clear();
            PreLat_TermsColl.Clear();
            PreLon_TermsColl.Clear();
            PreX_TermsColl.Clear();
            PreY_TermsColl.Clear();
            Degrees_TermsColl.Clear();
            DecimalDegrees_TermsColl.Clear();
            Minutes_TermsColl.Clear();
            Seconds_TermsColl.Clear();
            Decimal_TermsColl.Clear();
            Meters_TermsColl.Clear();
            BetweenLatLon_TermsColl.Clear();
            January_TermsColl.Clear();
            February_TermsColl.Clear();
            March_TermsColl.Clear();
            April_TermsColl.Clear();
            May_TermsColl.Clear();
            June_TermsColl.Clear();
            July_TermsColl.Clear();
            August_TermsColl.Clear();
            September_TermsColl.Clear();
            October_TermsColl.Clear();
            November_TermsColl.Clear();
            December_TermsColl.Clear();
            BeforeMonthName_TermsColl.Clear();
            BeforeMonth_TermsColl.Clear();
            BeforeDay_TermsColl.Clear();
            BeforeYear_TermsColl.Clear();
            AfterMonth_TermsColl.Clear();
            AfterDay_TermsColl.Clear();
            AfterYear_TermsColl.Clear();
            Ordinals_TermsColl.Clear();
        }

        // bool on/off switches
        public bool UseCustomizations { get; set; } = true;

        /// <summary>
        /// Defaults to true, so instances built by the private constructor start with it on as
        /// well; the other four standard-symbol switches below share this default.
        /// </summary>
        bool _useStandardDegreeSymbols = true;
        /// <summary>
        /// Copied into regExOptions.useStandardDegreeSymbols by setToExtractParams. Unlike
        /// UseCustomizations, which is a plain auto-property, its setter goes through the base
        /// class's SetProperty.
        /// </summary>
        public bool UseStandardDegreeSymbols
        {
            get { return _useStandardDegreeSymbols; }
            // SetProperty gets the backing field by ref, so the base class writes the field
            // itself. Every switch and year property below follows the same pattern.
            set { SetProperty(ref _useStandardDegreeSymbols, value); }
        }

        bool _useStandardMinutesSymbols = true;
        public bool UseStandardMinutesSymbols
        {
            get { return _useStandardMinutesSymbols; }
            set { SetProperty(ref _useStandardMinutesSymbols, value); }
        }

        bool _useStandardSecondsSymbols = true;
        public bool UseStandardSecondsSymbols
        {
            get { return _useStandardSecondsSymbols; }
            set { SetProperty(ref _useStandardSecondsSymbols, value); }
        }

        bool _useStandardDecimalSymbols = true;
        public bool UseStandardDecimalSymbols
        {
            get { return _useStandardDecimalSymbols; }
            set { SetProperty(ref _useStandardDecimalSymbols, value); }
        }

        /// <summary>
        /// Copied to useStandardBetweenLatLonSymbols. The matching BetweenLatLon_TermsColl is
        /// exported separately as its own range.
        /// </summary>
        bool _useStandardBetweenLatLonSymbols = true;
        public bool UseStandardBetweenLatLonSymbols
        {
            get { return _useStandardBetweenLatLonSymbols; }
            set { SetProperty(ref _useStandardBetweenLatLonSymbols, value); }
        }

        /// <summary>
        /// The year bounds are ushort, so they can hold 0 to 65535. They stay 0 until they are set,
        /// and they reach 1970, 1900 and 2099 only through the preset getters or through the
        /// English copy made by the public constructor.
        /// </summary>
        ushort _earliestTwoDigitYear;
        /// <summary>
        /// Copied as is into regExOptions.earliestTwoDigitYear by setToExtractParams.
        /// </summary>
        public ushort EarliestTwoDigitYear
        {
            get { return _earliestTwoDigitYear; }
            set { SetProperty(ref _earliestTwoDigitYear, value); }
        }
        /// <summary>
        /// Paired with LatestFourDigitYear; both go to regExOptions as earliestFourDigitYear and
        /// latestFourDigitYear, and every preset sets them to 1900 and 2099.
        /// </summary>
        ushort _earliestFourDigitYear;
        public ushort EarliestFourDigitYear
        {
            get { return _earliestFourDigitYear; }
            set { SetProperty(ref _earliestFourDigitYear, value); }
        }
        ushort _latestFourDigitYear;
        public ushort LatestFourDigitYear
        {
            get { return _latestFourDigitYear; }
            set { SetProperty(ref _latestFourDigitYear, value); }
        }

        /// <summary>
        /// The only date numeral switch that defaults to true, while the other four default to
        /// false. mergeWith saves and restores all five, so a merge can turn them on but never off.
        /// </summary>
        private bool _useDateNumeralsStandardHinduArabic = true;
        public bool UseDateNumeralsStandardHinduArabic
        {
            get { return _useDateNumeralsStandardHinduArabic; }
            set { SetProperty(ref _useDateNumeralsStandardHinduArabic, value); }
        }

        /// <summary>
        /// Of the presets, only the Chinese and Japanese ones turn this on.
        /// </summary>
        private bool _useDateNumeralsFullwidthHinduArabic;
        public bool UseDateNumeralsFullwidthHinduArabic
        {
            get { return _useDateNumeralsFullwidthHinduArabic; }
            set { SetProperty(ref _useDateNumeralsFullwidthHinduArabic, value); }
        }

        private bool _useDateNumeralsEasternArabic;
        public bool UseDateNumeralsEasternArabic
        {
            get { return _useDateNumeralsEasternArabic; }
            set { SetProperty(ref _useDateNumeralsEasternArabic, value); }
        }

        private bool _useDateNumeralsPersoArabic;
        public bool UseDateNumeralsPersoArabic
        {
            get { return _useDateNumeralsPersoArabic; }
            set { SetProperty(ref _useDateNumeralsPersoArabic, value); }
        }

        /// <summary>
        /// Turned on by the Chinese and Japanese presets and copied to useDateNumeralsChinese.
        /// </summary>
        private bool _useDateNumeralsChinese;
        public bool UseDateNumeralsChinese
        {
            get { return _useDateNumeralsChinese; }
            set { SetProperty(ref _useDateNumeralsChinese, value); }
        }

        // collections
        public BatchObservableCollection<ListTerm_Display> North_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        /// <summary>
        /// Every term list starts empty and is filled by JSON population or by a preset getter. The
        /// setters are public, but Json.NET's default handling reuses an existing non-null
        /// collection and does not call them.
        /// </summary>
        public BatchObservableCollection<ListTerm_Display> South_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> East_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> West_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();

        /// <summary>
        /// Label terms for latitude, longitude, X and Y. Every preset puts X in PreX and Y in PreY.
        /// </summary>
        public BatchObservableCollection<ListTerm_Display> PreLat_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> PreLon_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> PreX_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> PreY_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();

        /// <summary>
        /// Unit terms for degrees, decimal degrees, minutes, seconds, the decimal point and metres.
        /// Presets put the same short term in more than one of these lists, such as m in Minutes
        /// and Meters, and each list is exported and deduplicated on its own.
        /// </summary>
        public BatchObservableCollection<ListTerm_Display> Degrees_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> DecimalDegrees_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> Minutes_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> Seconds_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> Decimal_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> Meters_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        /// <summary>
        /// No preset getter adds to BetweenLatLon_TermsColl, so it stays empty in all of them.
        /// </summary>
        public BatchObservableCollection<ListTerm_Display> BetweenLatLon_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();

        /// <summary>
        /// One list per month, which setToExtractParams exports in calendar order from January to
        /// December.
        /// </summary>
        public BatchObservableCollection<ListTerm_Display> January_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> February_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> March_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> April_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> May_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> June_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> July_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> August_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> September_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> October_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> November_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> December_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        /// <summary>
        /// Terms placed around date parts. Only the Spanish preset fills BeforeMonthName, and no
        /// preset fills BeforeMonth or BeforeDay.
        /// </summary>
        public BatchObservableCollection<ListTerm_Display> BeforeMonthName_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> BeforeMonth_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> BeforeDay_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        /// <summary>
        /// The two year lists use EraListTerm_Display, whose era flag and year travel with each
        /// term. They are exported to the separate era array instead of the shared term array.
        /// </summary>
        public BatchObservableCollection<EraListTerm_Display> BeforeYear_TermsColl { get; set; } = new BatchObservableCollection<EraListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> AfterMonth_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        public BatchObservableCollection<ListTerm_Display> AfterDay_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();
        /// <summary>
        /// The Chinese and Japanese presets fill this with 年, and the Russian preset fills it with
        /// г and г.
        /// </summary>
        public BatchObservableCollection<EraListTerm_Display> AfterYear_TermsColl { get; set; } = new BatchObservableCollection<EraListTerm_Display>();
        /// <summary>
        /// Ordinal suffixes, filled by the English, Russian, French and Spanish presets but not by
        /// the Chinese, German or Japanese ones.
        /// </summary>
        public BatchObservableCollection<ListTerm_Display> Ordinals_TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();

        /// <summary>
        /// Appends one ListTerm per display term to the shared list and reports where they landed:
        /// startIndex is the list length before appending and count is the number appended.
        /// Example: after North and South with three terms each, the East call sees list.Count 6
        /// and reports start 6. An empty collection reports count 0 with the start equal to the
        /// current length.
        /// </summary>
        private void setIndex_Count_List_FromColl(List<ListTerm> list, BatchObservableCollection<ListTerm_Display> coll, out int startIndex, out int count)
        {
            // Has to be read before the loop adds anything, or the start would point past this
            // collection's own terms.
            startIndex = list.Count;
            // Taken from the collection up front. It equals the list's growth because each item
            // adds exactly one term.
            count = coll.Count;
            foreach (ListTerm_Display l in coll)
            {
                // Only the name and the case flag move into the extraction term; any other state
                // on the display item is left behind.
                ListTerm t = new ListTerm() { text = l.Name, exactCase = l.CaseSensitive };
                list.Add(t);
            }
        }

        /// <summary>
        /// Same packing as setIndex_Count_List_FromColl but for era terms, so its indices refer to
        /// the separate era list.
        /// </summary>
        private void setIndex_Count_List_FromEraColl(List<EraListTerm> list, BatchObservableCollection<EraListTerm_Display> coll, out int startIndex, out int count)
        {
            startIndex = list.Count;
            count = coll.Count;
            foreach (EraListTerm_Display l in coll)
            {
                // Also carries the era flag and year, so an era term built with a year keeps it in
                // the exported term.
                EraListTerm t = new EraListTerm() { text = l.Name, exactCase = l.CaseSensitive, useEraYear = l.UseEra, eraYear = l.EraYear };
                list.Add(t);
            }
        }

        /// <summary>
        /// Fills ep.regExOptions from these settings and returns all terms packed into two flat
        /// arrays. Each collection gets a contiguous run described by its own start and count
        /// fields. The non-era ranges refer to listTerms and the two year ranges to eraListTerms.
        /// The arrays are rebuilt on each call, so edits made afterwards reach the options only
        /// through another call.
        /// </summary>
        public void setToExtractParams(ref ExtractParams ep, out ListTerm[] listTerms, out EraListTerm[] eraListTerms)
        {
            // Set on every call, so the options always have customizations switched on after this
            // method runs.
            ep.regExOptions.useCustomizations = true;

            // One list serves all non-era collections, so each start index depends on all the
            // calls before it. Reordering the calls below shifts the indices but keeps them
            // consistent, because each range is recorded as it is built.
            List<ListTerm> list = new List<ListTerm>();
            List<EraListTerm> eraList = new List<EraListTerm>();
            // English example: North, South, East and West each hold three terms, so they get
            // starts 0, 3, 6 and 9 with count 3, and PreLat then starts at 12.
            setIndex_Count_List_FromColl(list, North_TermsColl, out ep.regExOptions.northListStartIndex, out ep.regExOptions.northListCount);
            setIndex_Count_List_FromColl(list, South_TermsColl, out ep.regExOptions.southListStartIndex, out ep.regExOptions.southListCount);
            setIndex_Count_List_FromColl(list, East_TermsColl, out ep.regExOptions.eastListStartIndex, out ep.regExOptions.eastListCount);
            setIndex_Count_List_FromColl(list, West_TermsColl, out ep.regExOptions.westListStartIndex, out ep.regExOptions.westListCount);
            setIndex_Count_List_FromColl(list, PreLat_TermsColl, out ep.regExOptions.preLatListStartIndex, out ep.regExOptions.preLatListCount);
            setIndex_Count_List_FromColl(list, PreLon_TermsColl, out ep.regExOptions.preLonListStartIndex, out ep.regExOptions.preLonListCount);
            setIndex_Count_List_FromColl(list, PreX_TermsColl, out ep.regExOptions.preXListStartIndex, out ep.regExOptions.preXListCount);
            setIndex_Count_List_FromColl(list, PreY_TermsColl, out ep.regExOptions.preYListStartIndex, out ep.regExOptions.preYListCount);
            setIndex_Count_List_FromColl(list, Degrees_TermsColl, out ep.regExOptions.degreesListStartIndex, out ep.regExOptions.degreesListCount);
            setIndex_Count_List_FromColl(list, DecimalDegrees_TermsColl, out ep.regExOptions.decimalDegreesListStartIndex, out ep.regExOptions.decimalDegreesListCount);
            setIndex_Count_List_FromColl(list, Minutes_TermsColl, out ep.regExOptions.minutesListStartIndex, out ep.regExOptions.minutesListCount);
            setIndex_Count_List_FromColl(list, Seconds_TermsColl, out ep.regExOptions.secondsListStartIndex, out ep.regExOptions.secondsListCount);
            setIndex_Count_List_FromColl(list, Decimal_TermsColl, out ep.regExOptions.decimalListStartIndex, out ep.regExOptions.decimalListCount);
            setIndex_Count_List_FromColl(list, Meters_TermsColl, out ep.regExOptions.metersListStartIndex, out ep.regExOptions.metersListCount);
            setIndex_Count_List_FromColl(list, BetweenLatLon_TermsColl, out ep.regExOptions.betweenLatLonListStartIndex, out ep.regExOptions.betweenLatLonListCount);

            // Continuing the English example: 12 direction terms, then labels 3+5+1+1 and units
            // 6+1+5+5+0+4+0 come before January, so January starts at 43 with count 3.
            setIndex_Count_List_FromColl(list, January_TermsColl, out ep.regExOptions.januaryListStartIndex, out ep.regExOptions.januaryListCount);
            setIndex_Count_List_FromColl(list, February_TermsColl, out ep.regExOptions.februaryListStartIndex, out ep.regExOptions.februaryListCount);
            setIndex_Count_List_FromColl(list, March_TermsColl, out ep.regExOptions.marchListStartIndex, out ep.regExOptions.marchListCount);
            setIndex_Count_List_FromColl(list, April_TermsColl, out ep.regExOptions.aprilListStartIndex, out ep.regExOptions.aprilListCount);
            setIndex_Count_List_FromColl(list, May_TermsColl, out ep.regExOptions.mayListStartIndex, out ep.regExOptions.mayListCount);
            setIndex_Count_List_FromColl(list, June_TermsColl, out ep.regExOptions.juneListStartIndex, out ep.regExOptions.juneListCount);
            setIndex_Count_List_FromColl(list, July_TermsColl, out ep.regExOptions.julyListStartIndex, out ep.regExOptions.julyListCount);
            setIndex_Count_List_FromColl(list, August_TermsColl, out ep.regExOptions.augustListStartIndex, out ep.regExOptions.augustListCount);
            setIndex_Count_List_FromColl(list, September_TermsColl, out ep.regExOptions.septemberListStartIndex, out ep.regExOptions.septemberListCount);
            setIndex_Count_List_FromColl(list, October_TermsColl, out ep.regExOptions.octoberListStartIndex, out ep.regExOptions.octoberListCount);
            setIndex_Count_List_FromColl(list, November_TermsColl, out ep.regExOptions.novemberListStartIndex, out ep.regExOptions.novemberListCount);
            setIndex_Count_List_FromColl(list, December_TermsColl, out ep.regExOptions.decemberListStartIndex, out ep.regExOptions.decemberListCount);
            setIndex_Count_List_FromColl(list, BeforeMonthName_TermsColl, out ep.regExOptions.beforeMonthNameListStartIndex, out ep.regExOptions.beforeMonthNameListCount);
            setIndex_Count_List_FromColl(list, BeforeMonth_TermsColl, out ep.regExOptions.beforeMonthListStartIndex, out ep.regExOptions.beforeMonthListCount);
            setIndex_Count_List_FromColl(list, BeforeDay_TermsColl, out ep.regExOptions.beforeDayListStartIndex, out ep.regExOptions.beforeDayListCount);
            // The year lists go to eraList, so their start indices count only era terms. Japanese
            // example: BeforeYear's six entries get start 0 and count 6, then AfterYear's 年 gets
            // start 6 and count 1. In the English preset both are empty and report start 0, count
            // 0.
            setIndex_Count_List_FromEraColl(eraList, BeforeYear_TermsColl, out ep.regExOptions.beforeYearListStartIndex, out ep.regExOptions.beforeYearListCount);
            setIndex_Count_List_FromColl(list, AfterMonth_TermsColl, out ep.regExOptions.afterMonthListStartIndex, out ep.regExOptions.afterMonthListCount);
            setIndex_Count_List_FromColl(list, AfterDay_TermsColl, out ep.regExOptions.afterDayListStartIndex, out ep.regExOptions.afterDayListCount);
            setIndex_Count_List_FromEraColl(eraList, AfterYear_TermsColl, out ep.regExOptions.afterYearListStartIndex, out ep.regExOptions.afterYearListCount);
            // English example: the months add 36 terms and the five date-affix lists before this
            // are empty, so Ordinals starts at 79 with count 4, and listTerms ends with 83
            // entries.
            setIndex_Count_List_FromColl(list, Ordinals_TermsColl, out ep.regExOptions.ordinalsListStartIndex, out ep.regExOptions.ordinalsListCount);
            // The arrays are taken only after every range has been recorded, so each start plus
            // count stays inside its array.
            listTerms = list.ToArray();
            eraListTerms = eraList.ToArray();

            // The scalar switches and years are copied one to one and need none of the packing
            // used for the term lists.
            ep.regExOptions.useStandardDegreeSymbols = UseStandardDegreeSymbols;
            ep.regExOptions.useStandardMinutesSymbols = UseStandardMinutesSymbols;
            ep.regExOptions.useStandardSecondsSymbols = UseStandardSecondsSymbols;
            ep.regExOptions.useStandardDecimalSymbols = UseStandardDecimalSymbols;
            ep.regExOptions.useStandardBetweenLatLonSymbols = UseStandardBetweenLatLonSymbols;

            ep.regExOptions.earliestTwoDigitYear = EarliestTwoDigitYear;
            ep.regExOptions.earliestFourDigitYear = EarliestFourDigitYear;
            ep.regExOptions.latestFourDigitYear = LatestFourDigitYear;

            // The five numeral switches are passed on independently, so several numeral systems
            // can be on at once, as in the Chinese and Japanese presets.
            ep.regExOptions.useDateNumeralsStandardHinduArabic = UseDateNumeralsStandardHinduArabic;
            ep.regExOptions.useDateNumeralsFullwidthHinduArabic = UseDateNumeralsFullwidthHinduArabic;
            ep.regExOptions.useDateNumeralsEasternArabic = UseDateNumeralsEasternArabic;
            ep.regExOptions.useDateNumeralsPersoArabic = UseDateNumeralsPersoArabic;
            ep.regExOptions.useDateNumeralsChinese = UseDateNumeralsChinese;
        }

        /// <summary>
        /// Cache for the English preset. It is built on first read and the same instance is then
        /// returned to every caller, including each public constructor call that copies it.
        /// </summary>
        private static CustomizableSettings _englishSettings = null;
        /// <summary>
        /// Editing the returned object changes the template for every CustomizableSettings created
        /// afterwards with the public constructor. To change a copy, construct a new instance
        /// instead.
        /// </summary>
        public static CustomizableSettings EnglishSettings
        {
            get
            {
                if (_englishSettings == null)
                {
                    // Has to use the private constructor. The public one reads EnglishSettings,
                    // which would re-enter this getter while the cache is still null and recurse
                    // until the stack overflows.
                    _englishSettings = new CustomizableSettings(false);
                    // Each direction gets the letter, the letter with a period and the full word.
                    // The period is part of the term text, so N and N. are separate entries.
                    _englishSettings.North_TermsColl.Add(new ListTerm_Display("N", false));
                    _englishSettings.North_TermsColl.Add(new ListTerm_Display("N.", false));
                    _englishSettings.North_TermsColl.Add(new ListTerm_Display("North", false));
                    _englishSettings.South_TermsColl.Add(new ListTerm_Display("S", false));
                    _englishSettings.South_TermsColl.Add(new ListTerm_Display("S.", false));
                    _englishSettings.South_TermsColl.Add(new ListTerm_Display("South", false));
                    _englishSettings.East_TermsColl.Add(new ListTerm_Display("E", false));
                    _englishSettings.East_TermsColl.Add(new ListTerm_Display("E.", false));
                    _englishSettings.East_TermsColl.Add(new ListTerm_Display("East", false));
                    _englishSettings.West_TermsColl.Add(new ListTerm_Display("W", false));
                    _englishSettings.West_TermsColl.Add(new ListTerm_Display("W.", false));
                    _englishSettings.West_TermsColl.Add(new ListTerm_Display("West", false));

                    _englishSettings.PreLat_TermsColl.Add(new ListTerm_Display("Lat", false));
                    _englishSettings.PreLat_TermsColl.Add(new ListTerm_Display("Lat.", false));
                    _englishSettings.PreLat_TermsColl.Add(new ListTerm_Display("Latitude", false));
                    _englishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Lon", false));
                    _englishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Lon.", false));
                    _englishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Long", false));
                    _englishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Long.", false));
                    _englishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Longitude", false));
                    _englishSettings.PreX_TermsColl.Add(new ListTerm_Display("X", false));
                    _englishSettings.PreY_TermsColl.Add(new ListTerm_Display("Y", false));

                    // Degrees accepts the single letters d and o as well as the abbreviations and
                    // words.
                    _englishSettings.Degrees_TermsColl.Add(new ListTerm_Display("d", false));
                    _englishSettings.Degrees_TermsColl.Add(new ListTerm_Display("o", false));
                    _englishSettings.Degrees_TermsColl.Add(new ListTerm_Display("deg", false));
                    _englishSettings.Degrees_TermsColl.Add(new ListTerm_Display("deg.", false));
                    _englishSettings.Degrees_TermsColl.Add(new ListTerm_Display("degree", false));
                    _englishSettings.Degrees_TermsColl.Add(new ListTerm_Display("degrees", false));
                    _englishSettings.DecimalDegrees_TermsColl.Add(new ListTerm_Display("dd", false));
                    _englishSettings.Minutes_TermsColl.Add(new ListTerm_Display("m", false));
                    _englishSettings.Minutes_TermsColl.Add(new ListTerm_Display("min", false));
                    _englishSettings.Minutes_TermsColl.Add(new ListTerm_Display("min.", false));
                    _englishSettings.Minutes_TermsColl.Add(new ListTerm_Display("minute", false));
                    _englishSettings.Minutes_TermsColl.Add(new ListTerm_Display("minutes", false));
                    _englishSettings.Seconds_TermsColl.Add(new ListTerm_Display("s", false));
                    _englishSettings.Seconds_TermsColl.Add(new ListTerm_Display("sec", false));
                    _englishSettings.Seconds_TermsColl.Add(new ListTerm_Display("sec.", false));
                    _englishSettings.Seconds_TermsColl.Add(new ListTerm_Display("second", false));
                    _englishSettings.Seconds_TermsColl.Add(new ListTerm_Display("seconds", false));
                    // m also appears in Minutes; the two lists are kept apart, so the same text is
                    // exported in both ranges.
                    _englishSettings.Meters_TermsColl.Add(new ListTerm_Display("m", false));
                    _englishSettings.Meters_TermsColl.Add(new ListTerm_Display("m.", false));
                    _englishSettings.Meters_TermsColl.Add(new ListTerm_Display("meter", false));
                    _englishSettings.Meters_TermsColl.Add(new ListTerm_Display("meters", false));

                    // These switches already default to true, so the assignments leave the values
                    // as they were.
                    _englishSettings.UseStandardDegreeSymbols = true;
                    _englishSettings.UseStandardMinutesSymbols = true;
                    _englishSettings.UseStandardSecondsSymbols = true;
                    _englishSettings.UseStandardDecimalSymbols = true;
                    _englishSettings.UseStandardBetweenLatLonSymbols = true;

                    // Months come in abbreviated, abbreviated-with-period and full forms. May has
                    // only its full form, while September also has Sept and Sept.
                    _englishSettings.January_TermsColl.Add(new ListTerm_Display("Jan", false));
                    _englishSettings.January_TermsColl.Add(new ListTerm_Display("Jan.", false));
                    _englishSettings.January_TermsColl.Add(new ListTerm_Display("January", false));
                    _englishSettings.February_TermsColl.Add(new ListTerm_Display("Feb", false));
                    _englishSettings.February_TermsColl.Add(new ListTerm_Display("Feb.", false));
                    _englishSettings.February_TermsColl.Add(new ListTerm_Display("February", false));
                    _englishSettings.March_TermsColl.Add(new ListTerm_Display("Mar", false));
                    _englishSettings.March_TermsColl.Add(new ListTerm_Display("Mar.", false));
                    _englishSettings.March_TermsColl.Add(new ListTerm_Display("March", false));
                    _englishSettings.April_TermsColl.Add(new ListTerm_Display("Apr", false));
                    _englishSettings.April_TermsColl.Add(new ListTerm_Display("Apr.", false));
                    _englishSettings.April_TermsColl.Add(new ListTerm_Display("April", false));
                    _englishSettings.May_TermsColl.Add(new ListTerm_Display("May", false));
                    _englishSettings.June_TermsColl.Add(new ListTerm_Display("Jun", false));
                    _englishSettings.June_TermsColl.Add(new ListTerm_Display("Jun.", false));
                    _englishSettings.June_TermsColl.Add(new ListTerm_Display("June", false));
                    _englishSettings.July_TermsColl.Add(new ListTerm_Display("Jul", false));
                    _englishSettings.July_TermsColl.Add(new ListTerm_Display("Jul.", false));
                    _englishSettings.July_TermsColl.Add(new ListTerm_Display("July", false));
                    _englishSettings.August_TermsColl.Add(new ListTerm_Display("Aug", false));
                    _englishSettings.August_TermsColl.Add(new ListTerm_Display("Aug.", false));
                    _englishSettings.August_TermsColl.Add(new ListTerm_Display("August", false));
                    _englishSettings.September_TermsColl.Add(new ListTerm_Display("Sep", false));
                    _englishSettings.September_TermsColl.Add(new ListTerm_Display("Sep.", false));
                    _englishSettings.September_TermsColl.Add(new ListTerm_Display("Sept", false));
                    _englishSettings.September_TermsColl.Add(new ListTerm_Display("Sept.", false));
                    _englishSettings.September_TermsColl.Add(new ListTerm_Display("September", false));
                    _englishSettings.October_TermsColl.Add(new ListTerm_Display("Oct", false));
                    _englishSettings.October_TermsColl.Add(new ListTerm_Display("Oct.", false));
                    _englishSettings.October_TermsColl.Add(new ListTerm_Display("October", false));
                    _englishSettings.November_TermsColl.Add(new ListTerm_Display("Nov", false));
                    _englishSettings.November_TermsColl.Add(new ListTerm_Display("Nov.", false));
                    _englishSettings.November_TermsColl.Add(new ListTerm_Display("November", false));
                    _englishSettings.December_TermsColl.Add(new ListTerm_Display("Dec", false));
                    _englishSettings.December_TermsColl.Add(new ListTerm_Display("Dec.", false));
                    _englishSettings.December_TermsColl.Add(new ListTerm_Display("December", false));

                    // Th, St, Nd and Rd are the only English date affixes; all Before and After
                    // lists stay empty in this preset.
                    _englishSettings.Ordinals_TermsColl.Add(new ListTerm_Display("Th", false));
                    _englishSettings.Ordinals_TermsColl.Add(new ListTerm_Display("St", false));
                    _englishSettings.Ordinals_TermsColl.Add(new ListTerm_Display("Nd", false));
                    _englishSettings.Ordinals_TermsColl.Add(new ListTerm_Display("Rd", false));

                    // All seven presets set these same three year values.
                    _englishSettings.EarliestTwoDigitYear = 1970;
                    _englishSettings.EarliestFourDigitYear = 1900;
                    _englishSettings.LatestFourDigitYear = 2099;
                }
                return _englishSettings;
            }
        }

        /// <summary>
        /// Cache for the Chinese preset, built once and shared in the same way as the English one.
        /// </summary>
        private static CustomizableSettings _chineseSettings = null;
        public static CustomizableSettings ChineseSettings
        {
            get
            {
                if (_chineseSettings == null)
                {
                    // Starts from empty lists and not from the English terms, so the preset
                    // contains only what is added below.
                    _chineseSettings = new CustomizableSettings(false);
                    // Each direction has four entries: simplified and traditional characters, then
                    // fullwidth and ASCII Latin letters.
                    _chineseSettings.North_TermsColl.Add(new ListTerm_Display("北纬", false));
                    _chineseSettings.North_TermsColl.Add(new ListTerm_Display("北緯", false));
                    _chineseSettings.North_TermsColl.Add(new ListTerm_Display("Ｎ", false));
                    _chineseSettings.North_TermsColl.Add(new ListTerm_Display("N", false));
                    _chineseSettings.South_TermsColl.Add(new ListTerm_Display("南纬", false));
                    _chineseSettings.South_TermsColl.Add(new ListTerm_Display("南緯", false));
                    _chineseSettings.South_TermsColl.Add(new ListTerm_Display("Ｓ", false));
                    _chineseSettings.South_TermsColl.Add(new ListTerm_Display("S", false));
                    _chineseSettings.East_TermsColl.Add(new ListTerm_Display("东经", false));
                    _chineseSettings.East_TermsColl.Add(new ListTerm_Display("東經", false));
                    _chineseSettings.East_TermsColl.Add(new ListTerm_Display("Ｅ", false));
                    _chineseSettings.East_TermsColl.Add(new ListTerm_Display("E", false));
                    _chineseSettings.West_TermsColl.Add(new ListTerm_Display("西经", false));
                    _chineseSettings.West_TermsColl.Add(new ListTerm_Display("西經", false));
                    _chineseSettings.West_TermsColl.Add(new ListTerm_Display("Ｗ", false));
                    _chineseSettings.West_TermsColl.Add(new ListTerm_Display("W", false));

                    _chineseSettings.PreLat_TermsColl.Add(new ListTerm_Display("纬度", false));
                    _chineseSettings.PreLat_TermsColl.Add(new ListTerm_Display("緯度", false));
                    _chineseSettings.PreLon_TermsColl.Add(new ListTerm_Display("经度", false));
                    _chineseSettings.PreLon_TermsColl.Add(new ListTerm_Display("經度", false));
                    _chineseSettings.PreX_TermsColl.Add(new ListTerm_Display("X", false));
                    _chineseSettings.PreY_TermsColl.Add(new ListTerm_Display("Y", false));

                    // Degrees, minutes and seconds each have one character. The Decimal list is
                    // filled here, although the English preset leaves it empty.
                    _chineseSettings.Degrees_TermsColl.Add(new ListTerm_Display("度", false));
                    _chineseSettings.Minutes_TermsColl.Add(new ListTerm_Display("分", false));
                    _chineseSettings.Seconds_TermsColl.Add(new ListTerm_Display("秒", false));
                    _chineseSettings.Decimal_TermsColl.Add(new ListTerm_Display("點", false));
                    _chineseSettings.Decimal_TermsColl.Add(new ListTerm_Display("点", false));
                    // Meters lists both fullwidth Ｍ and ASCII M, next to the two character forms.
                    _chineseSettings.Meters_TermsColl.Add(new ListTerm_Display("米", false));
                    _chineseSettings.Meters_TermsColl.Add(new ListTerm_Display("米突", false));
                    _chineseSettings.Meters_TermsColl.Add(new ListTerm_Display("Ｍ", false));
                    _chineseSettings.Meters_TermsColl.Add(new ListTerm_Display("M", false));

                    _chineseSettings.UseStandardDegreeSymbols = true;
                    _chineseSettings.UseStandardMinutesSymbols = true;
                    _chineseSettings.UseStandardSecondsSymbols = true;
                    _chineseSettings.UseStandardDecimalSymbols = true;
                    _chineseSettings.UseStandardBetweenLatLonSymbols = true;

                    // BeforeYear mixes two terms built with two arguments and two built with extra
                    // arguments true and 1912. setToExtractParams copies each term's UseEra and
                    // EraYear into the era array.
                    _chineseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("公元", false));
                    _chineseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("公历", false));
                    _chineseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("民国", false, true, 1912));
                    _chineseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("民國", false, true, 1912));

                    // The month, day and year markers go in the After lists, and both 日 and 号 are
                    // accepted for the day.
                    _chineseSettings.AfterMonth_TermsColl.Add(new ListTerm_Display("月", false));
                    _chineseSettings.AfterDay_TermsColl.Add(new ListTerm_Display("日", false));
                    _chineseSettings.AfterDay_TermsColl.Add(new ListTerm_Display("号", false));
                    _chineseSettings.AfterYear_TermsColl.Add(new EraListTerm_Display("年", false));

                    _chineseSettings.EarliestTwoDigitYear = 1970;
                    _chineseSettings.EarliestFourDigitYear = 1900;
                    _chineseSettings.LatestFourDigitYear = 2099;

                    // Standard numerals stay on from the field initializer, so this preset ends
                    // with three numeral systems enabled.
                    _chineseSettings.UseDateNumeralsFullwidthHinduArabic = true;
                    _chineseSettings.UseDateNumeralsChinese = true;
                }
                return _chineseSettings;
            }
        }

        /// <summary>
        /// Cache for the Russian preset, built once and shared.
        /// </summary>
        private static CustomizableSettings _russianSettings = null;
        public static CustomizableSettings RussianSettings
        {
            get
            {
                if (_russianSettings == null)
                {
                    // Abbreviations come both with and without the inner space, such as с.ш. and
                    // с. ш., and each form is a separate entry.
                    _russianSettings = new CustomizableSettings(false);
                    // с and с. appear both here and in Seconds, and each list keeps its own copy.
                    _russianSettings.North_TermsColl.Add(new ListTerm_Display("с", false));
                    _russianSettings.North_TermsColl.Add(new ListTerm_Display("с.", false));
                    _russianSettings.North_TermsColl.Add(new ListTerm_Display("север", false));
                    _russianSettings.North_TermsColl.Add(new ListTerm_Display("с.ш.", false));
                    _russianSettings.North_TermsColl.Add(new ListTerm_Display("с. ш.", false));
                    _russianSettings.North_TermsColl.Add(new ListTerm_Display("северной широты", false));
                    _russianSettings.South_TermsColl.Add(new ListTerm_Display("ю", false));
                    _russianSettings.South_TermsColl.Add(new ListTerm_Display("ю.", false));
                    _russianSettings.South_TermsColl.Add(new ListTerm_Display("юг", false));
                    _russianSettings.South_TermsColl.Add(new ListTerm_Display("ю.ш.", false));
                    _russianSettings.South_TermsColl.Add(new ListTerm_Display("ю. ш.", false));
                    _russianSettings.South_TermsColl.Add(new ListTerm_Display("южной широты", false));
                    _russianSettings.East_TermsColl.Add(new ListTerm_Display("в", false));
                    _russianSettings.East_TermsColl.Add(new ListTerm_Display("в.", false));
                    _russianSettings.East_TermsColl.Add(new ListTerm_Display("восток", false));
                    _russianSettings.East_TermsColl.Add(new ListTerm_Display("в.д.", false));
                    _russianSettings.East_TermsColl.Add(new ListTerm_Display("в. д.", false));
                    _russianSettings.East_TermsColl.Add(new ListTerm_Display("восточной долготы", false));
                    _russianSettings.West_TermsColl.Add(new ListTerm_Display("з", false));
                    _russianSettings.West_TermsColl.Add(new ListTerm_Display("з.", false));
                    _russianSettings.West_TermsColl.Add(new ListTerm_Display("запад", false));
                    _russianSettings.West_TermsColl.Add(new ListTerm_Display("з.д.", false));
                    _russianSettings.West_TermsColl.Add(new ListTerm_Display("з. д.", false));
                    _russianSettings.West_TermsColl.Add(new ListTerm_Display("западной долготы", false));

                    // Several grammatical forms of the latitude and longitude words are listed,
                    // each as its own entry.
                    _russianSettings.PreLat_TermsColl.Add(new ListTerm_Display("ш.", false));
                    _russianSettings.PreLat_TermsColl.Add(new ListTerm_Display("широта", false));
                    _russianSettings.PreLat_TermsColl.Add(new ListTerm_Display("широте", false));
                    _russianSettings.PreLat_TermsColl.Add(new ListTerm_Display("широту", false));
                    _russianSettings.PreLat_TermsColl.Add(new ListTerm_Display("широты", false));
                    _russianSettings.PreLon_TermsColl.Add(new ListTerm_Display("д.", false));
                    _russianSettings.PreLon_TermsColl.Add(new ListTerm_Display("долгота", false));
                    _russianSettings.PreLon_TermsColl.Add(new ListTerm_Display("долготе", false));
                    _russianSettings.PreLon_TermsColl.Add(new ListTerm_Display("долготу", false));
                    _russianSettings.PreLon_TermsColl.Add(new ListTerm_Display("долготы", false));
                    _russianSettings.PreX_TermsColl.Add(new ListTerm_Display("X", false));
                    _russianSettings.PreY_TermsColl.Add(new ListTerm_Display("Y", false));

                    _russianSettings.Degrees_TermsColl.Add(new ListTerm_Display("град", false));
                    _russianSettings.Degrees_TermsColl.Add(new ListTerm_Display("град.", false));
                    _russianSettings.Degrees_TermsColl.Add(new ListTerm_Display("градусу", false));
                    _russianSettings.Degrees_TermsColl.Add(new ListTerm_Display("градусы", false));
                    _russianSettings.Degrees_TermsColl.Add(new ListTerm_Display("градусов", false));
                    _russianSettings.Degrees_TermsColl.Add(new ListTerm_Display("градус", false));
                    _russianSettings.Degrees_TermsColl.Add(new ListTerm_Display("градуса", false));
                    // DecimalDegrees includes multi-word entries that contain a space.
                    _russianSettings.DecimalDegrees_TermsColl.Add(new ListTerm_Display("дд", false));
                    _russianSettings.DecimalDegrees_TermsColl.Add(new ListTerm_Display("десятичные градусы", false));
                    _russianSettings.DecimalDegrees_TermsColl.Add(new ListTerm_Display("десятичных градусов", false));
                    _russianSettings.Minutes_TermsColl.Add(new ListTerm_Display("м", false));
                    _russianSettings.Minutes_TermsColl.Add(new ListTerm_Display("м.", false));
                    _russianSettings.Minutes_TermsColl.Add(new ListTerm_Display("мин", false));
                    _russianSettings.Minutes_TermsColl.Add(new ListTerm_Display("мин.", false));
                    _russianSettings.Minutes_TermsColl.Add(new ListTerm_Display("минут", false));
                    _russianSettings.Minutes_TermsColl.Add(new ListTerm_Display("минута", false));
                    _russianSettings.Minutes_TermsColl.Add(new ListTerm_Display("минуты", false));
                    _russianSettings.Seconds_TermsColl.Add(new ListTerm_Display("с", false));
                    _russianSettings.Seconds_TermsColl.Add(new ListTerm_Display("с.", false));
                    _russianSettings.Seconds_TermsColl.Add(new ListTerm_Display("сек", false));
                    _russianSettings.Seconds_TermsColl.Add(new ListTerm_Display("сек.", false));
                    _russianSettings.Seconds_TermsColl.Add(new ListTerm_Display("секунд", false));
                    _russianSettings.Seconds_TermsColl.Add(new ListTerm_Display("секунда", false));
                    _russianSettings.Seconds_TermsColl.Add(new ListTerm_Display("секунды", false));
                    // м and м. also appear in Minutes, and each list keeps its own copy.
                    _russianSettings.Meters_TermsColl.Add(new ListTerm_Display("м", false));
                    _russianSettings.Meters_TermsColl.Add(new ListTerm_Display("м.", false));
                    _russianSettings.Meters_TermsColl.Add(new ListTerm_Display("метр", false));
                    _russianSettings.Meters_TermsColl.Add(new ListTerm_Display("метров", false));
                    _russianSettings.Meters_TermsColl.Add(new ListTerm_Display("метры", false));
                    _russianSettings.Meters_TermsColl.Add(new ListTerm_Display("метра", false));
                    _russianSettings.UseStandardDegreeSymbols = true;
                    _russianSettings.UseStandardMinutesSymbols = true;
                    _russianSettings.UseStandardSecondsSymbols = true;
                    _russianSettings.UseStandardDecimalSymbols = true;
                    _russianSettings.UseStandardBetweenLatLonSymbols = true;
                    // Each month has an abbreviation with and without a period plus two full
                    // forms, while May has two full forms only.
                    _russianSettings.January_TermsColl.Add(new ListTerm_Display("янв", false));
                    _russianSettings.January_TermsColl.Add(new ListTerm_Display("янв.", false));
                    _russianSettings.January_TermsColl.Add(new ListTerm_Display("января", false));
                    _russianSettings.January_TermsColl.Add(new ListTerm_Display("январь", false));
                    _russianSettings.February_TermsColl.Add(new ListTerm_Display("февр", false));
                    _russianSettings.February_TermsColl.Add(new ListTerm_Display("февр.", false));
                    _russianSettings.February_TermsColl.Add(new ListTerm_Display("февраля", false));
                    _russianSettings.February_TermsColl.Add(new ListTerm_Display("февраль", false));
                    _russianSettings.March_TermsColl.Add(new ListTerm_Display("мар", false));
                    _russianSettings.March_TermsColl.Add(new ListTerm_Display("мар.", false));
                    _russianSettings.March_TermsColl.Add(new ListTerm_Display("март", false));
                    _russianSettings.March_TermsColl.Add(new ListTerm_Display("марта", false));
                    _russianSettings.April_TermsColl.Add(new ListTerm_Display("апр", false));
                    _russianSettings.April_TermsColl.Add(new ListTerm_Display("апр.", false));
                    _russianSettings.April_TermsColl.Add(new ListTerm_Display("апреля", false));
                    _russianSettings.April_TermsColl.Add(new ListTerm_Display("апрель", false));
                    _russianSettings.May_TermsColl.Add(new ListTerm_Display("мая", false));
                    _russianSettings.May_TermsColl.Add(new ListTerm_Display("май", false));
                    _russianSettings.June_TermsColl.Add(new ListTerm_Display("июн", false));
                    _russianSettings.June_TermsColl.Add(new ListTerm_Display("июн.", false));
                    _russianSettings.June_TermsColl.Add(new ListTerm_Display("июня", false));
                    _russianSettings.June_TermsColl.Add(new ListTerm_Display("июнь", false));
                    _russianSettings.July_TermsColl.Add(new ListTerm_Display("июл", false));
                    _russianSettings.July_TermsColl.Add(new ListTerm_Display("июл.", false));
                    _russianSettings.July_TermsColl.Add(new ListTerm_Display("июля", false));
                    _russianSettings.July_TermsColl.Add(new ListTerm_Display("июль", false));
                    _russianSettings.August_TermsColl.Add(new ListTerm_Display("авг", false));
                    _russianSettings.August_TermsColl.Add(new ListTerm_Display("авг.", false));
                    _russianSettings.August_TermsColl.Add(new ListTerm_Display("августа", false));
                    _russianSettings.August_TermsColl.Add(new ListTerm_Display("август", false));
                    _russianSettings.September_TermsColl.Add(new ListTerm_Display("сент", false));
                    _russianSettings.September_TermsColl.Add(new ListTerm_Display("сент.", false));
                    _russianSettings.September_TermsColl.Add(new ListTerm_Display("сентября", false));
                    _russianSettings.September_TermsColl.Add(new ListTerm_Display("сентябрь", false));
                    _russianSettings.October_TermsColl.Add(new ListTerm_Display("окт", false));
                    _russianSettings.October_TermsColl.Add(new ListTerm_Display("окт.", false));
                    _russianSettings.October_TermsColl.Add(new ListTerm_Display("октября", false));
                    _russianSettings.October_TermsColl.Add(new ListTerm_Display("октябрь", false));
                    _russianSettings.November_TermsColl.Add(new ListTerm_Display("нояб", false));
                    _russianSettings.November_TermsColl.Add(new ListTerm_Display("нояб.", false));
                    _russianSettings.November_TermsColl.Add(new ListTerm_Display("ноября", false));
                    _russianSettings.November_TermsColl.Add(new ListTerm_Display("ноябрь", false));
                    _russianSettings.December_TermsColl.Add(new ListTerm_Display("дек", false));
                    _russianSettings.December_TermsColl.Add(new ListTerm_Display("дек.", false));
                    _russianSettings.December_TermsColl.Add(new ListTerm_Display("декабря", false));
                    _russianSettings.December_TermsColl.Add(new ListTerm_Display("декабрь", false));

                    // The Russian year markers go in AfterYear, an era list, although they are
                    // built with two arguments only.
                    _russianSettings.AfterYear_TermsColl.Add(new EraListTerm_Display("г", false));
                    _russianSettings.AfterYear_TermsColl.Add(new EraListTerm_Display("г.", false));

                    // The leading hyphen is part of each ordinal's term text.
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-й", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-я", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-е", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-м", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-х", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-го", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-му", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-ми", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-ый", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-ое", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-ая", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-ой", false));
                    // -о́й differs from -ой only by a combining accent mark, so it is a separate
                    // string in the list.
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-о́й", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-ые", false));
                    _russianSettings.Ordinals_TermsColl.Add(new ListTerm_Display("-ий", false));

                    _russianSettings.EarliestTwoDigitYear = 1970;
                    _russianSettings.EarliestFourDigitYear = 1900;
                    _russianSettings.LatestFourDigitYear = 2099;
                }
                return _russianSettings;
            }
        }

        /// <summary>
        /// Cache for the French preset, built once and shared.
        /// </summary>
        private static CustomizableSettings _frenchSettings = null;
        public static CustomizableSettings FrenchSettings
        {
            get
            {
                if (_frenchSettings == null)
                {
                    _frenchSettings = new CustomizableSettings(false);
                    _frenchSettings.North_TermsColl.Add(new ListTerm_Display("N", false));
                    _frenchSettings.North_TermsColl.Add(new ListTerm_Display("N.", false));
                    _frenchSettings.North_TermsColl.Add(new ListTerm_Display("nord", false));
                    _frenchSettings.South_TermsColl.Add(new ListTerm_Display("S", false));
                    _frenchSettings.South_TermsColl.Add(new ListTerm_Display("S.", false));
                    _frenchSettings.South_TermsColl.Add(new ListTerm_Display("sud", false));
                    _frenchSettings.East_TermsColl.Add(new ListTerm_Display("E", false));
                    _frenchSettings.East_TermsColl.Add(new ListTerm_Display("E.", false));
                    _frenchSettings.East_TermsColl.Add(new ListTerm_Display("est", false));
                    // Here West is O, O. and ouest, while in the German preset O stands for East.
                    // Each preset is a separate instance, so the two never meet unless merged.
                    _frenchSettings.West_TermsColl.Add(new ListTerm_Display("O", false));
                    _frenchSettings.West_TermsColl.Add(new ListTerm_Display("O.", false));
                    _frenchSettings.West_TermsColl.Add(new ListTerm_Display("ouest", false));

                    _frenchSettings.PreLat_TermsColl.Add(new ListTerm_Display("Lat", false));
                    _frenchSettings.PreLat_TermsColl.Add(new ListTerm_Display("Lat.", false));
                    _frenchSettings.PreLat_TermsColl.Add(new ListTerm_Display("Latitude", false));
                    _frenchSettings.PreLon_TermsColl.Add(new ListTerm_Display("Lon", false));
                    _frenchSettings.PreLon_TermsColl.Add(new ListTerm_Display("Lon.", false));
                    _frenchSettings.PreLon_TermsColl.Add(new ListTerm_Display("Long", false));
                    _frenchSettings.PreLon_TermsColl.Add(new ListTerm_Display("Long.", false));
                    _frenchSettings.PreLon_TermsColl.Add(new ListTerm_Display("Longitude", false));
                    _frenchSettings.PreX_TermsColl.Add(new ListTerm_Display("X", false));
                    _frenchSettings.PreY_TermsColl.Add(new ListTerm_Display("Y", false));

                    _frenchSettings.Degrees_TermsColl.Add(new ListTerm_Display("d", false));
                    _frenchSettings.Degrees_TermsColl.Add(new ListTerm_Display("deg", false));
                    _frenchSettings.Degrees_TermsColl.Add(new ListTerm_Display("deg.", false));
                    _frenchSettings.Degrees_TermsColl.Add(new ListTerm_Display("degré", false));
                    _frenchSettings.Degrees_TermsColl.Add(new ListTerm_Display("degrés", false));
                    _frenchSettings.DecimalDegrees_TermsColl.Add(new ListTerm_Display("dd", false));
                    _frenchSettings.Minutes_TermsColl.Add(new ListTerm_Display("m", false));
                    _frenchSettings.Minutes_TermsColl.Add(new ListTerm_Display("min", false));
                    _frenchSettings.Minutes_TermsColl.Add(new ListTerm_Display("min.", false));
                    _frenchSettings.Minutes_TermsColl.Add(new ListTerm_Display("minute", false));
                    _frenchSettings.Minutes_TermsColl.Add(new ListTerm_Display("minutes", false));
                    _frenchSettings.Seconds_TermsColl.Add(new ListTerm_Display("s", false));
                    _frenchSettings.Seconds_TermsColl.Add(new ListTerm_Display("sec", false));
                    _frenchSettings.Seconds_TermsColl.Add(new ListTerm_Display("sec.", false));
                    _frenchSettings.Seconds_TermsColl.Add(new ListTerm_Display("second", false));
                    _frenchSettings.Seconds_TermsColl.Add(new ListTerm_Display("seconds", false));
                    // Seconds lists both the English and the French spellings of the word.
                    _frenchSettings.Seconds_TermsColl.Add(new ListTerm_Display("seconde", false));
                    _frenchSettings.Seconds_TermsColl.Add(new ListTerm_Display("secondes", false));
                    _frenchSettings.Meters_TermsColl.Add(new ListTerm_Display("m", false));
                    _frenchSettings.Meters_TermsColl.Add(new ListTerm_Display("m.", false));
                    _frenchSettings.Meters_TermsColl.Add(new ListTerm_Display("mètre", false));
                    _frenchSettings.Meters_TermsColl.Add(new ListTerm_Display("mètres", false));

                    _frenchSettings.UseStandardDegreeSymbols = true;
                    _frenchSettings.UseStandardMinutesSymbols = true;
                    _frenchSettings.UseStandardSecondsSymbols = true;
                    _frenchSettings.UseStandardDecimalSymbols = true;
                    _frenchSettings.UseStandardBetweenLatLonSymbols = true;

                    _frenchSettings.January_TermsColl.Add(new ListTerm_Display("janv", false));
                    _frenchSettings.January_TermsColl.Add(new ListTerm_Display("janv.", false));
                    _frenchSettings.January_TermsColl.Add(new ListTerm_Display("janvier", false));
                    _frenchSettings.February_TermsColl.Add(new ListTerm_Display("févr", false));
                    _frenchSettings.February_TermsColl.Add(new ListTerm_Display("févr.", false));
                    _frenchSettings.February_TermsColl.Add(new ListTerm_Display("février", false));
                    // mars, mai, juin and août each have a single entry with no abbreviation.
                    _frenchSettings.March_TermsColl.Add(new ListTerm_Display("mars", false));
                    _frenchSettings.April_TermsColl.Add(new ListTerm_Display("avr", false));
                    _frenchSettings.April_TermsColl.Add(new ListTerm_Display("avr.", false));
                    _frenchSettings.April_TermsColl.Add(new ListTerm_Display("avril", false));
                    _frenchSettings.May_TermsColl.Add(new ListTerm_Display("mai", false));
                    _frenchSettings.June_TermsColl.Add(new ListTerm_Display("juin", false));
                    _frenchSettings.July_TermsColl.Add(new ListTerm_Display("juil", false));
                    _frenchSettings.July_TermsColl.Add(new ListTerm_Display("juil.", false));
                    _frenchSettings.July_TermsColl.Add(new ListTerm_Display("juill", false));
                    _frenchSettings.July_TermsColl.Add(new ListTerm_Display("juill.", false));
                    _frenchSettings.July_TermsColl.Add(new ListTerm_Display("juillet", false));
                    _frenchSettings.August_TermsColl.Add(new ListTerm_Display("août", false));
                    _frenchSettings.September_TermsColl.Add(new ListTerm_Display("sept", false));
                    _frenchSettings.September_TermsColl.Add(new ListTerm_Display("sept.", false));
                    _frenchSettings.September_TermsColl.Add(new ListTerm_Display("septembre", false));
                    _frenchSettings.October_TermsColl.Add(new ListTerm_Display("oct", false));
                    _frenchSettings.October_TermsColl.Add(new ListTerm_Display("oct.", false));
                    _frenchSettings.October_TermsColl.Add(new ListTerm_Display("octobre", false));
                    _frenchSettings.November_TermsColl.Add(new ListTerm_Display("nov", false));
                    _frenchSettings.November_TermsColl.Add(new ListTerm_Display("nov.", false));
                    _frenchSettings.November_TermsColl.Add(new ListTerm_Display("novembre", false));
                    _frenchSettings.December_TermsColl.Add(new ListTerm_Display("déc", false));
                    _frenchSettings.December_TermsColl.Add(new ListTerm_Display("déc.", false));
                    _frenchSettings.December_TermsColl.Add(new ListTerm_Display("décembre", false));

                    // er is the only French date affix; all Before and After lists stay empty.
                    _frenchSettings.Ordinals_TermsColl.Add(new ListTerm_Display("er", false));

                    _frenchSettings.EarliestTwoDigitYear = 1970;
                    _frenchSettings.EarliestFourDigitYear = 1900;
                    _frenchSettings.LatestFourDigitYear = 2099;
                }
                return _frenchSettings;
            }
        }

        /// <summary>
        /// Cache for the German preset, built once and shared.
        /// </summary>
        private static CustomizableSettings _germanSettings = null;
        public static CustomizableSettings GermanSettings
        {
            get
            {
                if (_germanSettings == null)
                {
                    _germanSettings = new CustomizableSettings(false);
                    _germanSettings.North_TermsColl.Add(new ListTerm_Display("N", false));
                    _germanSettings.North_TermsColl.Add(new ListTerm_Display("N.", false));
                    _germanSettings.North_TermsColl.Add(new ListTerm_Display("Nord", false));
                    _germanSettings.South_TermsColl.Add(new ListTerm_Display("S", false));
                    _germanSettings.South_TermsColl.Add(new ListTerm_Display("S.", false));
                    _germanSettings.South_TermsColl.Add(new ListTerm_Display("Süd", false));
                    // East uses O, O. and Ost.
                    _germanSettings.East_TermsColl.Add(new ListTerm_Display("O", false));
                    _germanSettings.East_TermsColl.Add(new ListTerm_Display("O.", false));
                    _germanSettings.East_TermsColl.Add(new ListTerm_Display("Ost", false));
                    _germanSettings.West_TermsColl.Add(new ListTerm_Display("W", false));
                    _germanSettings.West_TermsColl.Add(new ListTerm_Display("W.", false));
                    _germanSettings.West_TermsColl.Add(new ListTerm_Display("West", false));

                    // The latitude and longitude labels are German words only, without Lat or Lon.
                    _germanSettings.PreLat_TermsColl.Add(new ListTerm_Display("Breite", false));
                    _germanSettings.PreLat_TermsColl.Add(new ListTerm_Display("Breitengrad", false));
                    _germanSettings.PreLon_TermsColl.Add(new ListTerm_Display("Länge", false));
                    _germanSettings.PreLon_TermsColl.Add(new ListTerm_Display("Längengrad", false));
                    _germanSettings.PreX_TermsColl.Add(new ListTerm_Display("X", false));
                    _germanSettings.PreY_TermsColl.Add(new ListTerm_Display("Y", false));

                    // Degrees starts with g rather than d, and DecimalDegrees uses dg.
                    _germanSettings.Degrees_TermsColl.Add(new ListTerm_Display("g", false));
                    _germanSettings.Degrees_TermsColl.Add(new ListTerm_Display("grad", false));
                    _germanSettings.Degrees_TermsColl.Add(new ListTerm_Display("grade", false));
                    _germanSettings.Degrees_TermsColl.Add(new ListTerm_Display("graden", false));
                    _germanSettings.DecimalDegrees_TermsColl.Add(new ListTerm_Display("dg", false));
                    _germanSettings.Minutes_TermsColl.Add(new ListTerm_Display("m", false));
                    _germanSettings.Minutes_TermsColl.Add(new ListTerm_Display("min", false));
                    _germanSettings.Minutes_TermsColl.Add(new ListTerm_Display("min.", false));
                    _germanSettings.Minutes_TermsColl.Add(new ListTerm_Display("minute", false));
                    _germanSettings.Minutes_TermsColl.Add(new ListTerm_Display("minuten", false));
                    _germanSettings.Seconds_TermsColl.Add(new ListTerm_Display("s", false));
                    _germanSettings.Seconds_TermsColl.Add(new ListTerm_Display("sek", false));
                    _germanSettings.Seconds_TermsColl.Add(new ListTerm_Display("sek.", false));
                    _germanSettings.Seconds_TermsColl.Add(new ListTerm_Display("sekunde", false));
                    _germanSettings.Seconds_TermsColl.Add(new ListTerm_Display("sekunden", false));
                    _germanSettings.Meters_TermsColl.Add(new ListTerm_Display("m", false));
                    _germanSettings.Meters_TermsColl.Add(new ListTerm_Display("m.", false));
                    _germanSettings.Meters_TermsColl.Add(new ListTerm_Display("meter", false));
                    _germanSettings.Meters_TermsColl.Add(new ListTerm_Display("meters", false));

                    _germanSettings.UseStandardDegreeSymbols = true;
                    _germanSettings.UseStandardMinutesSymbols = true;
                    _germanSettings.UseStandardSecondsSymbols = true;
                    _germanSettings.UseStandardDecimalSymbols = true;
                    _germanSettings.UseStandardBetweenLatLonSymbols = true;

                    _germanSettings.January_TermsColl.Add(new ListTerm_Display("Jan", false));
                    _germanSettings.January_TermsColl.Add(new ListTerm_Display("Jan.", false));
                    _germanSettings.January_TermsColl.Add(new ListTerm_Display("Januar", false));
                    _germanSettings.February_TermsColl.Add(new ListTerm_Display("Feb", false));
                    _germanSettings.February_TermsColl.Add(new ListTerm_Display("Feb.", false));
                    _germanSettings.February_TermsColl.Add(new ListTerm_Display("Februar", false));
                    _germanSettings.March_TermsColl.Add(new ListTerm_Display("Mär", false));
                    _germanSettings.March_TermsColl.Add(new ListTerm_Display("Mär.", false));
                    _germanSettings.March_TermsColl.Add(new ListTerm_Display("März", false));
                    _germanSettings.April_TermsColl.Add(new ListTerm_Display("Apr", false));
                    _germanSettings.April_TermsColl.Add(new ListTerm_Display("Apr.", false));
                    _germanSettings.April_TermsColl.Add(new ListTerm_Display("April", false));
                    _germanSettings.May_TermsColl.Add(new ListTerm_Display("Mai", false));
                    _germanSettings.June_TermsColl.Add(new ListTerm_Display("Jun", false));
                    _germanSettings.June_TermsColl.Add(new ListTerm_Display("Jun.", false));
                    _germanSettings.June_TermsColl.Add(new ListTerm_Display("Juni", false));
                    _germanSettings.July_TermsColl.Add(new ListTerm_Display("Jul", false));
                    _germanSettings.July_TermsColl.Add(new ListTerm_Display("Jul.", false));
                    _germanSettings.July_TermsColl.Add(new ListTerm_Display("Juli", false));
                    _germanSettings.August_TermsColl.Add(new ListTerm_Display("Aug", false));
                    _germanSettings.August_TermsColl.Add(new ListTerm_Display("Aug.", false));
                    _germanSettings.August_TermsColl.Add(new ListTerm_Display("August", false));
                    _germanSettings.September_TermsColl.Add(new ListTerm_Display("Sep", false));
                    _germanSettings.September_TermsColl.Add(new ListTerm_Display("Sep.", false));
                    _germanSettings.September_TermsColl.Add(new ListTerm_Display("Sept", false));
                    _germanSettings.September_TermsColl.Add(new ListTerm_Display("Sept.", false));
                    _germanSettings.September_TermsColl.Add(new ListTerm_Display("September", false));
                    _germanSettings.October_TermsColl.Add(new ListTerm_Display("Okt", false));
                    _germanSettings.October_TermsColl.Add(new ListTerm_Display("Okt.", false));
                    _germanSettings.October_TermsColl.Add(new ListTerm_Display("Oktober", false));
                    _germanSettings.November_TermsColl.Add(new ListTerm_Display("Nov", false));
                    _germanSettings.November_TermsColl.Add(new ListTerm_Display("Nov.", false));
                    _germanSettings.November_TermsColl.Add(new ListTerm_Display("November", false));
                    _germanSettings.December_TermsColl.Add(new ListTerm_Display("Dez", false));
                    _germanSettings.December_TermsColl.Add(new ListTerm_Display("Dez.", false));
                    _germanSettings.December_TermsColl.Add(new ListTerm_Display("Dezember", false));

                    // The German preset leaves Ordinals and every Before and After list empty.
                    _germanSettings.EarliestTwoDigitYear = 1970;
                    _germanSettings.EarliestFourDigitYear = 1900;
                    _germanSettings.LatestFourDigitYear = 2099;
                }
                return _germanSettings;
            }
        }

        /// <summary>
        /// Cache for the Spanish preset, built once and shared.
        /// </summary>
        private static CustomizableSettings _spanishSettings = null;
        public static CustomizableSettings SpanishSettings
        {
            get
            {
                if (_spanishSettings == null)
                {
                    _spanishSettings = new CustomizableSettings(false);
                    _spanishSettings.North_TermsColl.Add(new ListTerm_Display("N", false));
                    _spanishSettings.North_TermsColl.Add(new ListTerm_Display("N.", false));
                    _spanishSettings.North_TermsColl.Add(new ListTerm_Display("norte", false));
                    _spanishSettings.South_TermsColl.Add(new ListTerm_Display("S", false));
                    _spanishSettings.South_TermsColl.Add(new ListTerm_Display("S.", false));
                    _spanishSettings.South_TermsColl.Add(new ListTerm_Display("sur", false));
                    _spanishSettings.East_TermsColl.Add(new ListTerm_Display("E", false));
                    _spanishSettings.East_TermsColl.Add(new ListTerm_Display("E.", false));
                    _spanishSettings.East_TermsColl.Add(new ListTerm_Display("este", false));
                    // West uses O, O. and oeste, as in the French preset.
                    _spanishSettings.West_TermsColl.Add(new ListTerm_Display("O", false));
                    _spanishSettings.West_TermsColl.Add(new ListTerm_Display("O.", false));
                    _spanishSettings.West_TermsColl.Add(new ListTerm_Display("oeste", false));

                    _spanishSettings.PreLat_TermsColl.Add(new ListTerm_Display("Lat", false));
                    _spanishSettings.PreLat_TermsColl.Add(new ListTerm_Display("Lat.", false));
                    _spanishSettings.PreLat_TermsColl.Add(new ListTerm_Display("Latitud", false));
                    _spanishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Lon", false));
                    _spanishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Lon.", false));
                    _spanishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Long", false));
                    _spanishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Long.", false));
                    _spanishSettings.PreLon_TermsColl.Add(new ListTerm_Display("Longitud", false));
                    _spanishSettings.PreX_TermsColl.Add(new ListTerm_Display("X", false));
                    _spanishSettings.PreY_TermsColl.Add(new ListTerm_Display("Y", false));

                    _spanishSettings.Degrees_TermsColl.Add(new ListTerm_Display("g", false));
                    _spanishSettings.Degrees_TermsColl.Add(new ListTerm_Display("grado", false));
                    _spanishSettings.Degrees_TermsColl.Add(new ListTerm_Display("grados", false));
                    _spanishSettings.DecimalDegrees_TermsColl.Add(new ListTerm_Display("gd", false));
                    _spanishSettings.Minutes_TermsColl.Add(new ListTerm_Display("m", false));
                    _spanishSettings.Minutes_TermsColl.Add(new ListTerm_Display("min", false));
                    _spanishSettings.Minutes_TermsColl.Add(new ListTerm_Display("min.", false));
                    _spanishSettings.Minutes_TermsColl.Add(new ListTerm_Display("minuto", false));
                    _spanishSettings.Minutes_TermsColl.Add(new ListTerm_Display("minutos", false));
                    _spanishSettings.Seconds_TermsColl.Add(new ListTerm_Display("s", false));
                    _spanishSettings.Seconds_TermsColl.Add(new ListTerm_Display("sec", false));
                    _spanishSettings.Seconds_TermsColl.Add(new ListTerm_Display("sec.", false));
                    _spanishSettings.Seconds_TermsColl.Add(new ListTerm_Display("segundo", false));
                    _spanishSettings.Seconds_TermsColl.Add(new ListTerm_Display("segundos", false));
                    _spanishSettings.Meters_TermsColl.Add(new ListTerm_Display("m", false));
                    _spanishSettings.Meters_TermsColl.Add(new ListTerm_Display("m.", false));
                    _spanishSettings.Meters_TermsColl.Add(new ListTerm_Display("metro", false));
                    _spanishSettings.Meters_TermsColl.Add(new ListTerm_Display("metros", false));
                    _spanishSettings.UseStandardDegreeSymbols = true;
                    _spanishSettings.UseStandardMinutesSymbols = true;
                    _spanishSettings.UseStandardSecondsSymbols = true;
                    _spanishSettings.UseStandardDecimalSymbols = true;
                    _spanishSettings.UseStandardBetweenLatLonSymbols = true;

                    _spanishSettings.January_TermsColl.Add(new ListTerm_Display("ene", false));
                    _spanishSettings.January_TermsColl.Add(new ListTerm_Display("ene.", false));
                    _spanishSettings.January_TermsColl.Add(new ListTerm_Display("enero", false));
                    _spanishSettings.February_TermsColl.Add(new ListTerm_Display("feb", false));
                    _spanishSettings.February_TermsColl.Add(new ListTerm_Display("feb.", false));
                    _spanishSettings.February_TermsColl.Add(new ListTerm_Display("febrero", false));
                    _spanishSettings.March_TermsColl.Add(new ListTerm_Display("mar", false));
                    _spanishSettings.March_TermsColl.Add(new ListTerm_Display("mar.", false));
                    _spanishSettings.March_TermsColl.Add(new ListTerm_Display("marzo", false));
                    _spanishSettings.April_TermsColl.Add(new ListTerm_Display("abr", false));
                    _spanishSettings.April_TermsColl.Add(new ListTerm_Display("abr.", false));
                    _spanishSettings.April_TermsColl.Add(new ListTerm_Display("abril", false));
                    // Spanish May has abbreviated forms, unlike the English, French and German
                    // presets.
                    _spanishSettings.May_TermsColl.Add(new ListTerm_Display("may", false));
                    _spanishSettings.May_TermsColl.Add(new ListTerm_Display("may.", false));
                    _spanishSettings.May_TermsColl.Add(new ListTerm_Display("mayo", false));
                    _spanishSettings.June_TermsColl.Add(new ListTerm_Display("jun", false));
                    _spanishSettings.June_TermsColl.Add(new ListTerm_Display("jun.", false));
                    _spanishSettings.June_TermsColl.Add(new ListTerm_Display("junio", false));
                    _spanishSettings.July_TermsColl.Add(new ListTerm_Display("jul", false));
                    _spanishSettings.July_TermsColl.Add(new ListTerm_Display("jul.", false));
                    _spanishSettings.July_TermsColl.Add(new ListTerm_Display("julio", false));
                    _spanishSettings.August_TermsColl.Add(new ListTerm_Display("ago", false));
                    _spanishSettings.August_TermsColl.Add(new ListTerm_Display("ago.", false));
                    _spanishSettings.August_TermsColl.Add(new ListTerm_Display("agosto", false));
                    _spanishSettings.September_TermsColl.Add(new ListTerm_Display("sept", false));
                    _spanishSettings.September_TermsColl.Add(new ListTerm_Display("sept.", false));
                    _spanishSettings.September_TermsColl.Add(new ListTerm_Display("septiembre", false));
                    _spanishSettings.October_TermsColl.Add(new ListTerm_Display("oct", false));
                    _spanishSettings.October_TermsColl.Add(new ListTerm_Display("oct.", false));
                    _spanishSettings.October_TermsColl.Add(new ListTerm_Display("octubre", false));
                    _spanishSettings.November_TermsColl.Add(new ListTerm_Display("nov", false));
                    _spanishSettings.November_TermsColl.Add(new ListTerm_Display("nov.", false));
                    _spanishSettings.November_TermsColl.Add(new ListTerm_Display("noviembre", false));
                    _spanishSettings.December_TermsColl.Add(new ListTerm_Display("dic", false));
                    _spanishSettings.December_TermsColl.Add(new ListTerm_Display("dic.", false));
                    _spanishSettings.December_TermsColl.Add(new ListTerm_Display("diciembre", false));

                    // de appears both here, before a month name, and in the era list before a
                    // year. The two lists are exported to different arrays.
                    _spanishSettings.BeforeMonthName_TermsColl.Add(new ListTerm_Display("de", false));

                    _spanishSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("de", false));

                    // Each ordinal marker appears with and without a leading period, and º and ª
                    // are entries separate from o and a.
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display(".o", false));
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display("o", false));
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display(".a", false));
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display("a", false));
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display(".er", false));
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display("er", false));
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display(".º", false));
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display("º", false));
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display(".ª", false));
                    _spanishSettings.Ordinals_TermsColl.Add(new ListTerm_Display("ª", false));

                    _spanishSettings.EarliestTwoDigitYear = 1970;
                    _spanishSettings.EarliestFourDigitYear = 1900;
                    _spanishSettings.LatestFourDigitYear = 2099;
                }
                return _spanishSettings;
            }
        }

        /// <summary>
        /// Cache for the Japanese preset, built once and shared.
        /// </summary>
        private static CustomizableSettings _japaneseSettings = null;
        public static CustomizableSettings JapaneseSettings
        {
            get
            {
                if (_japaneseSettings == null)
                {
                    _japaneseSettings = new CustomizableSettings(false);
                    // Each direction has three entries: the character form, then fullwidth and
                    // ASCII Latin letters.
                    _japaneseSettings.North_TermsColl.Add(new ListTerm_Display("北緯", false));
                    _japaneseSettings.North_TermsColl.Add(new ListTerm_Display("Ｎ", false));
                    _japaneseSettings.North_TermsColl.Add(new ListTerm_Display("N", false));
                    _japaneseSettings.South_TermsColl.Add(new ListTerm_Display("南緯", false));
                    _japaneseSettings.South_TermsColl.Add(new ListTerm_Display("Ｓ", false));
                    _japaneseSettings.South_TermsColl.Add(new ListTerm_Display("S", false));
                    _japaneseSettings.East_TermsColl.Add(new ListTerm_Display("東経", false));
                    _japaneseSettings.East_TermsColl.Add(new ListTerm_Display("Ｅ", false));
                    _japaneseSettings.East_TermsColl.Add(new ListTerm_Display("E", false));
                    _japaneseSettings.West_TermsColl.Add(new ListTerm_Display("西経", false));
                    _japaneseSettings.West_TermsColl.Add(new ListTerm_Display("Ｗ", false));
                    _japaneseSettings.West_TermsColl.Add(new ListTerm_Display("W", false));

                    // Latitude and longitude have a single character label each.
                    _japaneseSettings.PreLat_TermsColl.Add(new ListTerm_Display("緯度", false));
                    _japaneseSettings.PreLon_TermsColl.Add(new ListTerm_Display("経度", false));
                    _japaneseSettings.PreX_TermsColl.Add(new ListTerm_Display("X", false));
                    _japaneseSettings.PreY_TermsColl.Add(new ListTerm_Display("Y", false));

                    _japaneseSettings.Degrees_TermsColl.Add(new ListTerm_Display("度", false));
                    _japaneseSettings.Minutes_TermsColl.Add(new ListTerm_Display("分", false));
                    _japaneseSettings.Seconds_TermsColl.Add(new ListTerm_Display("秒", false));
                    // Meters lists fullwidth Ｍ, ASCII M, a katakana word and 米.
                    _japaneseSettings.Meters_TermsColl.Add(new ListTerm_Display("Ｍ", false));
                    _japaneseSettings.Meters_TermsColl.Add(new ListTerm_Display("M", false));
                    _japaneseSettings.Meters_TermsColl.Add(new ListTerm_Display("メートル", false));
                    _japaneseSettings.Meters_TermsColl.Add(new ListTerm_Display("米", false));

                    _japaneseSettings.UseStandardDegreeSymbols = true;
                    _japaneseSettings.UseStandardMinutesSymbols = true;
                    _japaneseSettings.UseStandardSecondsSymbols = true;
                    _japaneseSettings.UseStandardDecimalSymbols = true;
                    _japaneseSettings.UseStandardBetweenLatLonSymbols = true;

                    // 西暦 is built with two arguments, while the five terms after it each take true
                    // and a year as extra arguments, which setToExtractParams passes on as
                    // useEraYear and eraYear.
                    _japaneseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("西暦", false));
                    _japaneseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("明治", false, true, 1868));
                    _japaneseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("大正", false, true, 1912));
                    _japaneseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("昭和", false, true, 1926));
                    _japaneseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("平成", false, true, 1989));
                    _japaneseSettings.BeforeYear_TermsColl.Add(new EraListTerm_Display("令和", false, true, 2019));

                    // The month and day markers go in the After lists, as in the Chinese preset.
                    _japaneseSettings.AfterMonth_TermsColl.Add(new ListTerm_Display("月", false));
                    _japaneseSettings.AfterDay_TermsColl.Add(new ListTerm_Display("日", false));
                    _japaneseSettings.AfterYear_TermsColl.Add(new EraListTerm_Display("年", false));

                    _japaneseSettings.EarliestTwoDigitYear = 1970;
                    _japaneseSettings.EarliestFourDigitYear = 1900;
                    _japaneseSettings.LatestFourDigitYear = 2099;

                    // Same numeral switches as the Chinese preset: fullwidth and Chinese on, with
                    // standard numerals on from the field default.
                    _japaneseSettings.UseDateNumeralsFullwidthHinduArabic = true;
                    _japaneseSettings.UseDateNumeralsChinese = true;
                }
                return _japaneseSettings;
            }
        }
    }
}
