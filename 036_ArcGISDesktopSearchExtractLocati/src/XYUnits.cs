/*
 * Models a named unit whose size is a multiple of the spatial reference's standard units, with
 * validation for data-bound editing. The factor is kept both as a double and as a cached text form
 * that the UI edits. The IDataErrorInfo indexer, asked about a property name, runs that property's
 * check, parses the text into the double, and updates the validity flags. Every flag change raises
 * change notices for all four validity properties. Duplicate names are found by
 * CompareAndSetInvalid, which compares against other units through HasSameName.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>A class to represent a generic set of units that are based
    /// on the current SPATIAL REFERENCE's standard units.</summary>
    internal class XYUnits : DirtySelectEditBase, IDataErrorInfo
    {
        /// <summary>
        /// Becomes true only when the Name setter actually changes the value; the indexer checks
        /// the name's characters once this is true or the unit has been edited.
        /// </summary>
        private bool _nameIsSet = false;
        private string _name;

        private bool _nameIsDuplicate = false;
        /// <summary>
        /// Starts false, so once NameIsValid stops short-circuiting to true, the name counts as
        /// invalid until the indexer has been asked about "Name".
        /// </summary>
        private bool _nameHasValidChars = false;

        private bool _caseSensitive;
        private bool _standardUnitsPerUnit_asString_isSet = false;
        /// <summary>
        /// Null or empty means the getter rebuilds the text from the double on its next read.
        /// </summary>
        private string _standardUnitsPerUnit_asString;
        private double _standardUnitsPerUnit = 1;
        private bool _standardUnitsPerUnit_asStringIsValid = true;
        private bool _standardUnitsPerUnitIsValid = true;

        #region Public Consructors

        /// <summary>Construct a new set of Units.</summary>
        public XYUnits(){}

        /// <summary>Construct a new set of Units.</summary>
        public XYUnits(string name, bool caseSensitive, double standardUnitsPerUnit)
        {
            Name = name;
            CaseSensitive = caseSensitive;
            StandardUnitsPerUnit = standardUnitsPerUnit;

            // Clears IsDirty after the three setters have run, so a newly built or copied unit
            // starts out not dirty.
            resetDirty();
        }

        /// <summary>Copy constructor</summary>
        public XYUnits(XYUnits unitToCopy) : this(unitToCopy.Name, unitToCopy.CaseSensitive, unitToCopy.StandardUnitsPerUnit){}

        #endregion Public Consructors


        private void resetDirty()
        {
            IsDirty = false;
        }

        #region Public Properties

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (SetProperty(ref _name, value, "Name"))
                    _nameIsSet = true;
            }
        }

        [JsonIgnore]
        public bool NameIsValid
        {
            get
            {
                // Before any included property is set and before any edit, this reports valid, so
                // a blank new unit shows no error.
                if (!SomeIncludedPropertyHasBeenSet && !HasBeenEdited)
                    return true;
                return NameHasValidChars && !NameIsDuplicate;
            }
        }

        private bool NameIsDuplicate
        {
            get
            {
                return _nameIsDuplicate;
            }
            set
            {
                _nameIsDuplicate = value;
                // IsValid depends on every flag, so each change re-notifies all the validity
                // properties.
                notifyAllIsValidProperties();
            }
        }

        private bool NameHasValidChars
        {
            get
            {
                return _nameHasValidChars;
            }
            set
            {
                _nameHasValidChars = value;
                notifyAllIsValidProperties();
            }
        }
        

        public bool CaseSensitive
        {
            get
            {
                return _caseSensitive;
            }
            set
            {
                SetProperty(ref _caseSensitive, value, "CaseSensitive");
            }
        }

        public double StandardUnitsPerUnit
        {
            get
            {
                return _standardUnitsPerUnit;
            }
            set
            {
                if (SetProperty(ref _standardUnitsPerUnit, value, "StandardUnitsPerUnit"))
                {
                    // Clearing the cached text makes the getter rebuild it from the new double;
                    // for example, setting 0.5 makes the text read "0.5".
                    _standardUnitsPerUnit_asString = null;
                    _standardUnitsPerUnit_asString_isSet = true;
                    NotifyPropertyChanged("StandardUnitsPerUnit_asString");
                }
            }
        }

        [JsonIgnore]
        public string StandardUnitsPerUnit_asString
        {
            get
            {
                // "G17" gives enough digits to round-trip the double, formatted with the current
                // culture.
                if (string.IsNullOrEmpty(_standardUnitsPerUnit_asString))
                    _standardUnitsPerUnit_asString = _standardUnitsPerUnit.ToString("G17");
                return _standardUnitsPerUnit_asString;
            }
            set
            {
                // Once the text has been set, a write raises a notice only when the value changes;
                // the first write stores it and notifies unconditionally. Either way the text then
                // counts as set.
                if (_standardUnitsPerUnit_asString_isSet)
                {
                    if (SetProperty(ref _standardUnitsPerUnit_asString, value, "StandardUnitsPerUnit_asString"))
                        _standardUnitsPerUnit_asString_isSet = true;
                }
                else
                {
                    _standardUnitsPerUnit_asString = value;
                    _standardUnitsPerUnit_asString_isSet = true;
                    NotifyPropertyChanged("StandardUnitsPerUnit_asString");
                }
            }
        }

        [JsonIgnore]
        public bool StandardUnitsPerUnit_asStringIsValid
        {
            get
            {
                // Reports true until some included property has been set; HasBeenEdited is not
                // consulted here.
                if (!SomeIncludedPropertyHasBeenSet)
                    return true;
                return _standardUnitsPerUnit_asStringIsValid;
            }
            set
            {
                SetProperty(ref _standardUnitsPerUnit_asStringIsValid, value, "StandardUnitsPerUnit_asStringIsValid");
                notifyAllIsValidProperties();
            }
        }


        
        [JsonIgnore]
        public bool StandardUnitsPerUnitIsValid
        {
            get
            {
                if (!SomeIncludedPropertyHasBeenSet && !HasBeenEdited)
                    return true;
                return _standardUnitsPerUnitIsValid;
            }
            set
            {
                SetProperty(ref _standardUnitsPerUnitIsValid, value, "StandardUnitsPerUnitIsValid");
                notifyAllIsValidProperties();
            }
        }

        private void notifyAllIsValidProperties()
        {
            NotifyPropertyChanged("IsValid");
            NotifyPropertyChanged("NameIsValid");
            NotifyPropertyChanged("StandardUnitsPerUnitIsValid");
            NotifyPropertyChanged("StandardUnitsPerUnit_asStringIsValid");
        }
        #endregion Public Properties

        /// <summary>
        /// these properties should not be checked for inclusion in the JSON
        /// </summary>
        protected override IList ExcludedPropertyNames
        {
            get
            {
                // A new list is built on each access, and it names only the four computed validity
                // flags.
                return new List<string>(new string[]
                    {
                        "IsValid",
                        "NameIsValid",//wont be set, just check for isValid
                        "StandardUnitsPerUnitIsValid",
                        "StandardUnitsPerUnit_asStringIsValid"
                    });
            }
        }

        [JsonIgnore]
        public bool IsValid
        {
            get
            {
                return NameIsValid && StandardUnitsPerUnitIsValid && StandardUnitsPerUnit_asStringIsValid;
            }
        }

        /// <summary>
        /// IDataErrorInfo member
        /// </summary>
        [JsonIgnore]
        public string Error
        {
            get
            {
                // Always empty; validation reports through the validity flags, not through
                // messages.
                return string.Empty;
            }
        }

        /// <summary>
        /// IDataErrorInfo member
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                // The indexer always returns an empty string. Its work is the side effect of
                // updating the validity flags.
                string rtn = string.Empty;
                
                switch (propertyName)
                {
                    case "Name":
                        if (_nameIsSet || HasBeenEdited)
                        {
                            bool nameHasValidChars = false;
                            // A name passes if at least one character is a letter, digit,
                            // punctuation or symbol. For example, " m" passes, while empty or
                            // all-whitespace text fails.
                            if (!string.IsNullOrWhiteSpace(Name))
                                foreach (char c in Name)
                                    if (Char.IsLetterOrDigit(c) ||
                                        Char.IsPunctuation(c) ||
                                        Char.IsSymbol(c))
                                    {
                                        nameHasValidChars = true;
                                        break;
                                    }
                            NameHasValidChars = nameHasValidChars;
                        }
                        break;
                    case "StandardUnitsPerUnit_asString":
                        if (_standardUnitsPerUnit_asString_isSet || HasBeenEdited)
                        {
                            double newDouble = 0.0;
                            // TryParse uses the current culture. "abc" fails to parse, and "0" or
                            // "-1" parse but fail the positive check.
                            bool parsed = double.TryParse(_standardUnitsPerUnit_asString, out newDouble);
                            parsed = parsed && (newDouble > 0);
                            if(parsed)
                            {
                                // The cache is cleared even when the double is unchanged. So
                                // typing "1.50" while the value is already 1.5 makes the text read
                                // back as "1.5".
                                _standardUnitsPerUnit_asString = null;
                                StandardUnitsPerUnit = newDouble;
                            }
                            // On failure the double keeps its previous value and only this flag
                            // turns false.
                            StandardUnitsPerUnit_asStringIsValid = parsed;
                        }
                        break;

                    case "StandardUnitsPerUnit":
                        // The double can also be assigned directly rather than through the text,
                        // so it gets its own positive check.
                        StandardUnitsPerUnitIsValid = (0 < StandardUnitsPerUnit);//need to check this when editing via UI
                        break;
                }
                
                return rtn;
            }
        }

        public bool HasSameName(XYUnits other)
        {
            // Only a null other returns false outright. Two units whose names are both null
            // compare as equal under string.Equals.
            if (other == null)
                return false;
            try
            {
                // The comparison is case-sensitive only when both units are case-sensitive. For
                // example, "Ft" and "ft" match if either unit ignores case.
                if(this.CaseSensitive && other.CaseSensitive)
                    return string.Equals(Name, other.Name, StringComparison.Ordinal);
                else
                    return string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// returns true if the name is duplicated within a set of other units
        /// </summary>
        public bool CompareAndSetInvalid(IEnumerable<XYUnits> others)
        {
            bool result = false;

            foreach (XYUnits otherUnit in others)
            {
                // Skipping by reference stops a unit from matching itself inside the list, while a
                // separate copy with the same name still counts as a duplicate.
                if (object.ReferenceEquals(this, otherUnit))
                    continue;
                if (HasSameName(otherUnit))
                {
                    result = true;
                    break;
                }
            }

            // The flag is assigned whether or not a match was found, which clears an earlier
            // duplicate state, and its setter re-notifies the validity properties.
            NameIsDuplicate = result;
            
            return result;
        }
    }
}
