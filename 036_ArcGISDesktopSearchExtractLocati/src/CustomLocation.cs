using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Used in extract locations function. Stores a location as a string and a lat, lon, precision. Inherits from DirtySelectEditBase for IsDirty tracking. Implements IDataErrorInfo for PropertyGrid validation. Can be read from and written to a persisted CSV text file stream
    /// </summary>
    class CustomLocation : DirtySelectEditBase, IDataErrorInfo
    {
        #region statics

        /// <summary>
        /// Reads CSV file stream to fill a <see cref="CustomLocation"/> collection
        /// </summary>
        /// <param name="s">file stream to read from</param>
        /// <param name="bufferSize">buffer size used for reading</param>
        /// <param name="leaveStreamOpen">true to leave the stream open useful after reading</param>
        /// <param name="list">collection to fill with <see cref="CustomLocation"/></param>
        /// <param name="spatRefWKT">spatial reference of the data in Well Known Text format</param>
        /// <param name="throwIfCanceled">gives the highest level function a chance to take an action if it is time to quit, ex: <see cref="QueuedTask.CheckCanceled"/></param>
        /// <returns>0 for success</returns>
        public static int SetCustomLocationCollFromStream(Stream s, int bufferSize, bool leaveStreamOpen, IList<CustomLocation> list, out string spatRefWKT, Action throwIfCanceled = null)
        {
            // The output WKT defaults to WGS84, so callers get a usable value even on early return
            // or when the file carries no spatial reference column.
            spatRefWKT = SpatialReferences.WGS84.Wkt;
            if (s == null || list == null)
                return 1;
            try
            {
                CSVReader reader = new CSVReader(s, bufferSize, leaveStreamOpen);
                var csvLine = new List<string>();
                bool firstLine = true;
                // The first row is the header written by PutCustomLocationCollToStream and is
                // discarded without checking its contents.
                reader.readLine(ref csvLine);//read header and toss
                int readRes = reader.readLine(ref csvLine);
                // readLine returns a negative value at end of stream; any non-negative result
                // means a row was read.
                while (-1 < readRes)
                {
                    throwIfCanceled?.Invoke();
                    // Rows with fewer than eight fields are skipped silently rather than failing
                    // the whole load.
                    if (csvLine != null && 8 <= csvLine.Count)
                    {
                        string name = csvLine[0];
                        var lat = 0.0;
                        // Each TryParse leaves its default in place on bad text, so a malformed
                        // lat, lon or count becomes 0 instead of stopping the load.
                        double.TryParse(csvLine[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lat);
                        var lon = 0.0;
                        double.TryParse(csvLine[2], NumberStyles.Float, CultureInfo.InvariantCulture, out lon);
                        uint precision = 0;
                        uint.TryParse(csvLine[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out precision);
                        string origCoord = csvLine[4];
                        bool caseSensitive = false;
                        bool.TryParse(csvLine[5], out caseSensitive);
                        ushort errorsAllowed = 0;
                        ushort.TryParse(csvLine[6], NumberStyles.Integer, CultureInfo.InvariantCulture, out errorsAllowed);
                        // Defaults to true; bool.TryParse sets the out value to false when
                        // parsing fails, so unreadable text is set back to true.
                        bool errorsFromErrorLevel = true;
                        if (!bool.TryParse(csvLine[7], out errorsFromErrorLevel))
                            errorsFromErrorLevel = true;

                        
                        // Only the first data row carries the spatial reference as a ninth field;
                        // later rows are written with eight fields.
                        if (firstLine && 9 <= csvLine.Count)
                        {
                            spatRefWKT = csvLine[8];
                        }

                        list.Add(new CustomLocation(name, lat, lon, precision, origCoord, caseSensitive, errorsAllowed, errorsFromErrorLevel));
                    }
                    // Cleared even when the first row was skipped, so a spatial reference on a
                    // later row is never read.
                    firstLine = false;
                    readRes = reader.readLine(ref csvLine);
                }
                return 0;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the caller can stop; every other error is reported
                // as the return value 1.
                throw;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Writes <see cref="CustomLocation"/> items in a <see cref="IList{CustomLocation}"/> to a file stream as CSV text
        /// </summary>
        /// <param name="s">file stream to write to</param>
        /// <param name="bufferSize">buffer size used for writing</param>
        /// <param name="leaveStreamOpen">true to leave the stream open useful after writing</param>
        /// <param name="list">contains <see cref="CustomLocation"/> items</param>
        /// <param name="selectedItemsOnly">true to avoid writting unselected items</param>
        /// <param name="spatRefWKT">spatial reference of the data in Well Known Text format</param>
        /// <param name="throwIfCanceled">gives the highest level function a chance to take an action if it is time to quit, ex: <see cref="QueuedTask.CheckCanceled"/></param>
        /// <returns>0 for success</returns>
        public static int PutCustomLocationCollToStream(Stream s, int bufferSize, bool leaveStreamOpen, IList<CustomLocation> list,
            bool selectedItemsOnly, string spatRefWKT = null, Action throwIfCanceled = null)
        {
            if (s == null || list == null)
                return 1;
            try
            {
                CSVWriter writer = new CSVWriter(s, bufferSize, leaveStreamOpen);
                // The same list is reused for every row; the ninth field exists only for the first
                // written row.
                var csvLine = new List<string>{ "Name", "Lat", "Lon", "Precision", "Original Coordinate", "Case Sensitive", "Errors Allowed", "Errors From Error Level", "Spatial Reference" };
                // A write failure returns -1, unlike exceptions, which return 1.
                if (!writer.writeLine(csvLine))
                    return -1;
                bool first = true;
                foreach (CustomLocation l in list)
                {
                    throwIfCanceled?.Invoke();
                    if (selectedItemsOnly && !l.IsSelected)
                        continue;
                    // Items that failed Name or DispCoord validation are left out of the file.
                    if (!l.IsValid)
                        continue;
                    csvLine[0] = l.Name;
                    csvLine[1] = l.Lat.ToString(CultureInfo.InvariantCulture);
                    csvLine[2] = l.Lon.ToString(CultureInfo.InvariantCulture);
                    csvLine[3] = l.Precision.ToString(CultureInfo.InvariantCulture);
                    csvLine[4] = l.OrigCoord;
                    // Booleans are written in lower case; bool.TryParse on reading accepts either
                    // case.
                    csvLine[5] = l.CaseSensitive.ToString().ToLowerInvariant();
                    csvLine[6] = l.ErrorsAllowed.ToString(CultureInfo.InvariantCulture);
                    csvLine[7] = l.ErrorsFromErrorLevel.ToString().ToLowerInvariant();
                    if (first)
                        csvLine[8] = spatRefWKT;
                    if (!writer.writeLine(csvLine))
                        return -1;
                    // After the first row is written the ninth field is removed, so later rows
                    // have eight fields, matching what the reader expects.
                    if (first)
                    {
                        first = false;
                        csvLine.RemoveAt(8);
                    }
                }
                // close is reached only on success; early returns and exceptions skip it.
                writer.close();
                return 0;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                return 1;
            }
        }
        #endregion

        /// <summary>
        /// Creates a <see cref="CustomLocation"/> from default values
        /// </summary>
        public CustomLocation() { }

        /// <summary>
        /// Creates a <see cref="CustomLocation"/> from values
        /// </summary>
        /// <param name="name">the string to be found</param>
        /// <param name="lat">representation of location</param>
        /// <param name="lon">representation of location</param>
        /// <param name="precision">used to convert coordinates </param>
        /// <param name="origCoord">this is used for display if it is set, otherwise Lat Lon is displayed. This is used to restore a previously displayed and edited location</param>
        /// <param name="caseSensitive"><see cref="Name"/> is case sensitive</param>
        /// <param name="errorsAllowed">this is the number of insertions, deletions or substitutions allowed when matching <see cref="Name"/>. This is used when <see cref="ErrorsFromErrorLevel"/> is false </param>
        /// <param name="errorsFromErrorLevel"> true when errors allowed should come from the Options setting, false to use errorsAllowed</param>
        public CustomLocation(string name, double lat, double lon, uint precision, string origCoord, bool caseSensitive, ushort errorsAllowed, bool errorsFromErrorLevel)
        {
            Name = name;
            Lat = lat;
            Lon = lon;
            Precision = precision;
            OrigCoord = origCoord;
            CaseSensitive = caseSensitive;
            ErrorsAllowed = errorsAllowed;
            ErrorsFromErrorLevel = errorsFromErrorLevel;
            // Setting the properties above marks the object dirty; clearing it here makes a
            // freshly built or loaded location start clean and unvalidated.
            resetDirty();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="cl">existing <see cref="CustomLocation"/> to copy</param>
        public CustomLocation(CustomLocation cl)
            : this(cl.Name, cl.Lat, cl.Lon, cl.Precision,
                  cl.OrigCoord, cl.CaseSensitive, cl.ErrorsAllowed,
                  cl.ErrorsFromErrorLevel)
        {
        }

        /// <summary>
        /// clears the dirty state and the set markers
        /// </summary>
        private void resetDirty()
        {
            IsDirty = false;
            _nameIsSet = false;
            _dispCoordIsSet = false;
        }

        /// <summary>
        /// the string to match with the user's input
        /// </summary>
        private bool _nameIsSet = false;
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                // Only a real change counts as a user set, which is what makes ValidateName run.
                if (SetProperty(ref _name, value))
                {
                    _nameIsSet = true;
                    // ErrorsAllowed is recomputed from the new name length when fuzzy matching is
                    // on.
                    setErrorsAllowed();
                }
            }
        }

        /// <summary>
        /// contains a valid value for the <see cref="Name"/>
        /// </summary>
        private bool _nameIsValid = true;
        public bool NameIsValid
        {
            get { return _nameIsValid; }
            set
            {
                // IsValid depends on this flag, so bindings on IsValid must be told too.
                if (SetProperty(ref _nameIsValid, value))
                    NotifyPropertyChanged(nameof(IsValid));
            }
        }

        /// <summary>
        /// the latitude of the location
        /// </summary>
        private double _lat;
        public double Lat
        {
            get { return _lat; }
            private set
            {
                SetProperty(ref _lat, value);
            }
        }

        /// <summary>
        /// the longitude of the location
        /// </summary>
        private double _lon;
        public double Lon
        {
            get { return _lon; }
            private set
            {
                SetProperty(ref _lon, value);
            }
        }

        /// <summary>
        /// the precision of the converted coordinate
        /// </summary>
        private uint _precision;
        public uint Precision
        {
            get { return _precision; }
            private set
            {
                SetProperty(ref _precision, value);
            }
        }

        /// <summary>
        /// the original coordinate text, used for display if it exists and for restoring a previously edited and saved display item
        /// </summary>
        private string _origCoord;
        public string OrigCoord
        {
            get { return _origCoord; }
            private set
            {
                SetProperty(ref _origCoord, value);
            }
        }

        /// <summary>
        /// the coordinate shown for this <see cref="CustomLocation"/>, <see cref="OrigCoord"/> if it is set, otherwise Lat Lon
        /// </summary>
        private bool _dispCoordIsSet = false;
        private string _dispCoord;
        public string DispCoord
        {
            get
            {
                // Computed lazily and cached; later changes to Lat, Lon or OrigCoord do not
                // refresh it once it is set.
                if (_dispCoord == null)
                {
                    //return the lat,lon coordinates
                    if (string.IsNullOrEmpty(OrigCoord))
                        _dispCoord = Lat.ToString("F6", CultureInfo.InvariantCulture) + " " + Lon.ToString("F6", CultureInfo.InvariantCulture);
                    else
                        _dispCoord = OrigCoord;
                }
                return _dispCoord;
            }
            set
            {
                if (SetProperty(ref _dispCoord, value))
                    _dispCoordIsSet = true;
            }
        }

        /// <summary>
        /// contains a valid value for <see cref="DispCoord"/>
        /// </summary>
        private bool _dispCoordIsValid = true;
        public bool DispCoordIsValid
        {
            get { return _dispCoordIsValid; }
            set
            {
                if (SetProperty(ref _dispCoordIsValid, value))
                    NotifyPropertyChanged(nameof(IsValid));
            }
        }

        /// <summary>
        /// set true to match the name case sensitively
        /// </summary>
        private bool _caseSensitive;
        public bool CaseSensitive
        {
            get { return _caseSensitive; }
            set
            {
                SetProperty(ref _caseSensitive, value);
            }
        }

        /// <summary>
        /// the number of errors that may occur when doing a name match
        /// </summary>
        private ushort _errorsAllowed;
        public ushort ErrorsAllowed
        {
            get { return _errorsAllowed; }
            private set
            {
                SetProperty(ref _errorsAllowed, value);
            }
        }

        /// <summary>
        /// when true then the errors allowed come from the Options setting
        /// </summary>
        private bool _errorsFromErrorLevel = true;
        public bool ErrorsFromErrorLevel
        {
            get { return _errorsFromErrorLevel; }
            private set
            {
                SetProperty(ref _errorsFromErrorLevel, value);
            }
        }

        /// <summary>
        /// Set to enable fuzzy matching. Will reset <see cref="ErrorsAllowed"/>.
        /// </summary>
        private void setErrorsAllowed()
        {
            if (ErrorsFromErrorLevel)
            {
                ErrorsAllowed = 0;
                return;
            }
            if (string.IsNullOrEmpty(Name))
            {
                ErrorsAllowed = 0;
                return;
            }
            // Roughly 30 percent of the name length, truncated: a 10 character name allows 3
            // errors, a 3 character name allows 0.
            ErrorsAllowed = (ushort)(Name.Length * 0.3);
        }


        /// <summary>
        /// get or set the fuzzy matching nature of this
        /// </summary>
        public bool FuzzyMatch
        {
            get => !ErrorsFromErrorLevel;
            set
            {
                // Order matters: ErrorsFromErrorLevel must be updated before setErrorsAllowed
                // reads it.
                ErrorsFromErrorLevel = !value;
                setErrorsAllowed();
            }
        }

        /// <summary>
        /// used with PropertyGrid to determine whether an error should be shown and whether the value can be committed, for the individual <see cref="Name"/> or <see cref="DispCoord"/>
        /// </summary>
        public bool IsValid
        {
            get { return NameIsValid && DispCoordIsValid; }
        }

        /// <summary>
        /// used to convert the coordinates
        /// </summary>
        public ConvertCoordParams_Class CCP_C { get; set; }

        /// <summary>
        /// No object-level error is reported; validation is per property through the indexer.
        /// </summary>
        public string Error => string.Empty;


        /// <summary>
        /// used with PropertyGrid to determine whether an error should be shown and whether the value can be committed
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public string this[string propertyName]
        {
            get
            {
                // Always returns an empty string; the result is exposed through NameIsValid and
                // DispCoordIsValid instead.
                string result = string.Empty;
                switch(propertyName)
                {
                    case nameof(Name):
                        ValidateName();
                        break;
                    case nameof(DispCoord):
                        ValidateCoord();
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// Calls some validation methods
        /// </summary>
        public void Validate()
        {
            ValidateName();
        }

        /// <summary>
        /// validate <see cref="Name"/>
        /// </summary>
        private void ValidateName()
        {
            // Untouched names are not validated, so a loaded or new item shows no error until the
            // user edits it.
            if (!_nameIsSet && !HasBeenEdited)
                return;
            var valid = false;
            // A name is valid only if it has at least one letter or digit; empty, whitespace or
            // punctuation-only names are invalid.
            if (!string.IsNullOrWhiteSpace(Name))
            {
                foreach (var ch in Name)
                {
                    if (char.IsLetterOrDigit(ch))
                    {
                        valid = true;
                        break;
                    }
                }
            }
            NameIsValid = valid;
        }

        /// <summary>
        /// validate <see cref="DispCoord"/>
        /// </summary>
        private void ValidateCoord()
        {
            if (!_dispCoordIsSet && !HasBeenEdited)
                return;
            if (CCP_C == null)
                return;
            // The raw _dispCoord is used rather than DispCoord, so the lazily computed default
            // text is not sent for conversion.
            CCP_C.ccp.coordText = _dispCoord;
            // The conversion runs on the QueuedTask thread and this call blocks until it finishes.
            QueuedTask.Run(() =>
            {
                DispCoordIsValid = ExtractLocationsModule.ExtractLocations.convertCoords(ref CCP_C.ccp);
            }).Wait();
            // On success the converted text and coordinates replace the stored ones; on failure
            // the previous values stay.
            if (DispCoordIsValid)
            {
                OrigCoord = CCP_C.ccp.coordText;
                Lat = CCP_C.ccp.lat;
                Lon = CCP_C.ccp.lon;
                Precision = CCP_C.ccp.precision;
            }
        }
    }
}
