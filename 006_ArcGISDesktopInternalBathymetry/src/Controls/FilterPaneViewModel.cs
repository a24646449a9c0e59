/*
 * Defines the filter view models behind a metadata filter pane. Each one holds a control's state
 * for one field and turns it into a SQL WHERE fragment through GetQueryClause, returning an empty
 * string when it adds no condition. The concrete classes cover free text, numeric ranges of five
 * numeric types, a domain pick list, and date, date-only and time-only ranges. Each keeps an
 * optional ExploreBathymetryVM parent; several setters call its ApplyFiltersAsync without awaiting
 * it when AutoApply is on. The date-based filters read the parent's active BISSource geodatabase
 * to choose a literal format, and Reset returns a filter to its no-condition state.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
    /// <summary>
    /// Common base for all field filters: it holds the field name used in SQL, the alias shown in
    /// the UI, and the parent that receives apply requests.
    /// </summary>
    abstract class MetadataFilterVM : PropertyChangedBase
    {
        protected string _fieldAlias;
        /// <summary>
        /// The raw field name is pasted into the generated SQL unquoted, so it must be a valid
        /// column name for the target database.
        /// </summary>
        internal protected string _fieldName;

        /// <summary>
        /// May be null; every auto-apply and geodatabase lookup in the subclasses checks for null
        /// first and then simply does nothing.
        /// </summary>
        internal protected ExploreBathymetryVM? _parent
        {
            get; set;
        }

        public string FieldAlias
        {
            get { return _fieldAlias; }
            set
            {
                SetProperty(ref _fieldAlias, value, nameof(FieldAlias));
            }
        }

        public MetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias)
        {
            _parent = parent;
            _fieldAlias = alias;
            _fieldName = name;
        }

        /// <summary>
        /// Implementations put the filter back in the state where GetQueryClause returns an empty
        /// string.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Returns a parenthesised condition that the caller can join with others, or an empty
        /// string when the filter is inactive.
        /// </summary>
        public abstract string GetQueryClause();
    }

    /// <summary>
    /// Free-text filter that matches any value containing the typed text, ignoring case.
    /// </summary>
    internal class TextboxMetadataFilterVM : MetadataFilterVM
    {
        private string _filterValue;

        public string FilterValue
        {
            get { return _filterValue; }
            set
            {
                SetProperty(ref _filterValue, value, nameof(FilterValue));
                // Every keystroke that changes the bound value starts a new apply when AutoApply
                // is on; the returned task is discarded, so applies can overlap.
                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public TextboxMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias) : base(parent, name, alias)
        {
            _filterValue = "";
        }

        public override void Reset()
        {
            // Going through the property, not the field, raises change notification and may
            // trigger an auto-apply.
            FilterValue = "";
        }

        public override string GetQueryClause()
        {
            // A null or empty value adds no condition.
            if (FilterValue != null && !FilterValue.Equals(""))
                return "(UPPER(" + _fieldName + ") LIKE '%" + FilterValue.ToUpper().Replace("'", "''") + "%')";
            return "";
        }

    }

    /// <summary>
    /// Range filter for 16-bit integer fields: MinValue and MaxValue are the user's chosen limits,
    /// while LowerBound and UpperBound are the full range the filter was built with.
    /// </summary>
    internal class Int16RangeMetadataFilterVM : MetadataFilterVM
    {
        private double _tickFrequency;
        private short _minValue;
        private short _maxValue;
        private short _lowerBound;
        private short _upperBound;

        /// <summary>
        /// Unlike the double, text, combo and date filters, the setters in this class do not
        /// request an auto-apply.
        /// </summary>
        public double TickFrequency
        {
            get { return _tickFrequency; }
            set
            {
                SetProperty(ref _tickFrequency, value, nameof(TickFrequency));
            }
        }

        public short MinValue
        {
            get { return _minValue; }
            set
            {
                SetProperty(ref _minValue, value, nameof(MinValue));
            }
        }

        public short MaxValue
        {
            get { return _maxValue; }
            set
            {
                SetProperty(ref _maxValue, value, nameof(MaxValue));
            }
        }

        public short LowerBound
        {
            get { return _lowerBound; }
            set
            {
                SetProperty(ref _lowerBound, value, nameof(LowerBound));
            }
        }

        public short UpperBound
        {
            get { return _upperBound; }
            set
            {
                SetProperty(ref _upperBound, value, nameof(UpperBound));
            }
        }

        public Int16RangeMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias, short min, short max) : base(parent, name, alias)
        {
            _minValue = min;
            _lowerBound = min;
            _maxValue = max;
            _upperBound = max;
            // The subtraction and the division are integer arithmetic, so the tick step is
            // truncated before it becomes a double; min 0 and max 25 give 2, not 2.5, and a span
            // under 10 gives 0.
            _tickFrequency = (max - min) / 10;
        }

        public override void Reset()
        {
            // Restoring the chosen limits to the full bounds makes GetQueryClause return an empty
            // string.
            MinValue = LowerBound;
            MaxValue = UpperBound;
        }

        public override string GetQueryClause()
        {
            // The filter is active only when a limit differs from its bound; with min 0, max 100
            // and MinValue moved to 20, the result is (DEPTH >= 20 AND DEPTH <= 100).
            if (MinValue != LowerBound || MaxValue != UpperBound)
            {
                // Invariant culture keeps the number free of locale group separators and decimal
                // commas, which would break the SQL.
                return "(" + _fieldName + " >= " + MinValue.ToString(CultureInfo.InvariantCulture) +
                    " AND " + _fieldName + " <= " + MaxValue.ToString(CultureInfo.InvariantCulture) + ")";
            }
            return "";
        }
    }

    /// <summary>
    /// Same range logic as the 16-bit filter, for 32-bit integer fields; its setters also do not
    /// auto-apply.
    /// </summary>
    internal class Int32RangeMetadataFilterVM : MetadataFilterVM
    {
        private double _tickFrequency;
        private int _minValue;
        private int _maxValue;
        private int _lowerBound;
        private int _upperBound;

        public double TickFrequency
        {
            get { return _tickFrequency; }
            set
            {
                SetProperty(ref _tickFrequency, value, nameof(TickFrequency));
            }
        }

        public int MinValue
        {
            get { return _minValue; }
            set
            {
                SetProperty(ref _minValue, value, nameof(MinValue));
            }
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set
            {
                SetProperty(ref _maxValue, value, nameof(MaxValue));
            }
        }

        public int LowerBound
        {
            get { return _lowerBound; }
            set
            {
                SetProperty(ref _lowerBound, value, nameof(LowerBound));
            }
        }

        public int UpperBound
        {
            get { return _upperBound; }
            set
            {
                SetProperty(ref _upperBound, value, nameof(UpperBound));
            }
        }

        public Int32RangeMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias, int min, int max) : base(parent, name, alias)
        {
            _minValue = min;
            _lowerBound = min;
            _maxValue = max;
            _upperBound = max;
            // Integer division again truncates the tick step; min 0 and max 1005 give 100.
            _tickFrequency = (max - min) / 10;
        }

        public override void Reset()
        {
            MinValue = LowerBound;
            MaxValue = UpperBound;
        }

        public override string GetQueryClause()
        {
            if (MinValue != LowerBound || MaxValue != UpperBound)
            {
                return "(" + _fieldName + " >= " + MinValue.ToString(CultureInfo.InvariantCulture) +
                    " AND " + _fieldName + " <= " + MaxValue.ToString(CultureInfo.InvariantCulture) + ")";
            }
            return "";
        }
    }

    /// <summary>
    /// Same range logic for 64-bit integer fields, with no auto-apply in its setters.
    /// </summary>
    internal class Int64RangeMetadataFilterVM : MetadataFilterVM
    {
        private double _tickFrequency;
        private long _minValue;
        private long _maxValue;
        private long _lowerBound;
        private long _upperBound;

        public double TickFrequency
        {
            get { return _tickFrequency; }
            set
            {
                SetProperty(ref _tickFrequency, value, nameof(TickFrequency));
            }
        }

        public long MinValue
        {
            get { return _minValue; }
            set
            {
                SetProperty(ref _minValue, value, nameof(MinValue));
            }
        }

        public long MaxValue
        {
            get { return _maxValue; }
            set
            {
                SetProperty(ref _maxValue, value, nameof(MaxValue));
            }
        }

        public long LowerBound
        {
            get { return _lowerBound; }
            set
            {
                SetProperty(ref _lowerBound, value, nameof(LowerBound));
            }
        }

        public long UpperBound
        {
            get { return _upperBound; }
            set
            {
                SetProperty(ref _upperBound, value, nameof(UpperBound));
            }
        }

        public Int64RangeMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias, long min, long max) : base(parent, name, alias)
        {
            _minValue = min;
            _lowerBound = min;
            _maxValue = max;
            _upperBound = max;
            // The long division truncates before conversion to double; min 0 and max 99 give 9.
            _tickFrequency = (max - min) / 10;
        }

        public override void Reset()
        {
            MinValue = LowerBound;
            MaxValue = UpperBound;
        }

        public override string GetQueryClause()
        {
            if (MinValue != LowerBound || MaxValue != UpperBound)
            {
                return "(" + _fieldName + " >= " + MinValue.ToString(CultureInfo.InvariantCulture) +
                    " AND " + _fieldName + " <= " + MaxValue.ToString(CultureInfo.InvariantCulture) + ")";
            }
            return "";
        }
    }

    /// <summary>
    /// Same range logic for single-precision fields, with no auto-apply in its setters.
    /// </summary>
    internal class SingleRangeMetadataFilterVM : MetadataFilterVM
    {
        private float _tickFrequency;
        private float _minValue;
        private float _maxValue;
        private float _lowerBound;
        private float _upperBound;

        public float TickFrequency
        {
            get { return _tickFrequency; }
            set
            {
                SetProperty(ref _tickFrequency, value, nameof(TickFrequency));
            }
        }

        public float MinValue
        {
            get { return _minValue; }
            set
            {
                SetProperty(ref _minValue, value, nameof(MinValue));
            }
        }

        public float MaxValue
        {
            get { return _maxValue; }
            set
            {
                SetProperty(ref _maxValue, value, nameof(MaxValue));
            }
        }

        public float LowerBound
        {
            get { return _lowerBound; }
            set
            {
                SetProperty(ref _lowerBound, value, nameof(LowerBound));
            }
        }

        public float UpperBound
        {
            get { return _upperBound; }
            set
            {
                SetProperty(ref _upperBound, value, nameof(UpperBound));
            }
        }

        public SingleRangeMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias, float min, float max) : base(parent, name, alias)
        {
            _minValue = min;
            _lowerBound = min;
            _maxValue = max;
            _upperBound = max;
            // Float division keeps the fraction here, so min 0 and max 25 give a tick step of 2.5.
            _tickFrequency = (max - min) / 10;
        }

        public override void Reset()
        {
            MinValue = LowerBound;
            MaxValue = UpperBound;
        }

        public override string GetQueryClause()
        {
            // Exact float equality is used, so any change of a limit away from its bound, however
            // small, activates the filter.
            if (MinValue != LowerBound || MaxValue != UpperBound)
            {
                return "(" + _fieldName + " >= " + MinValue.ToString(CultureInfo.InvariantCulture) +
                    " AND " + _fieldName + " <= " + MaxValue.ToString(CultureInfo.InvariantCulture) + ")";
            }
            return "";
        }
    }

    /// <summary>
    /// Double-precision range filter; unlike the other numeric ranges, moving either limit requests
    /// an auto-apply.
    /// </summary>
    internal class DoubleRangeMetadataFilterVM : MetadataFilterVM
    {
        private double _tickFrequency;
        private double _minValue;
        private double _maxValue;
        private double _lowerBound;
        private double _upperBound;

        public double TickFrequency
        {
            get { return _tickFrequency; }
            set
            {
                SetProperty(ref _tickFrequency, value, nameof(TickFrequency));
            }
        }

        public double MinValue
        {
            get { return _minValue; }
            set
            {
                SetProperty(ref _minValue, value, nameof(MinValue));

                // A slider drag sets this repeatedly, and each change starts its own undawaited
                // apply when AutoApply is on.
                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                SetProperty(ref _maxValue, value, nameof(MaxValue));

                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public double LowerBound
        {
            get { return _lowerBound; }
            set
            {
                SetProperty(ref _lowerBound, value, nameof(LowerBound));
            }
        }

        public double UpperBound
        {
            get { return _upperBound; }
            set
            {
                SetProperty(ref _upperBound, value, nameof(UpperBound));
            }
        }

        public DoubleRangeMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias, double min, double max) : base(parent, name, alias)
        {
            _minValue = min;
            _lowerBound = min;
            _maxValue = max;
            _upperBound = max;
            _tickFrequency = (max - min) / 10;
        }

        public override void Reset()
        {
            // Each of the two assignments can start its own auto-apply, so a reset may trigger two
            // applies, the first one with only the minimum restored.
            MinValue = LowerBound;
            MaxValue = UpperBound;
        }

        public override string GetQueryClause()
        {
            if (MinValue != LowerBound || MaxValue != UpperBound)
            {
                return "(" + _fieldName + " >= " + MinValue.ToString(CultureInfo.InvariantCulture) +
                    " AND " + _fieldName + " <= " + MaxValue.ToString(CultureInfo.InvariantCulture) + ")";
            }
            return "";
        }
    }

    /// <summary>
    /// Pick-list filter over a coded domain: the user picks a description, and the code at the same
    /// index is written into the query.
    /// </summary>
    internal class ComboboxMetadataFilterVM : MetadataFilterVM
    {
        private string _selectedItem = "";
        /// <summary>
        /// The descriptions list and _domainCodes must stay aligned by index, because
        /// GetQueryClause looks a description up by position to find its code.
        /// </summary>
        private ObservableCollection<string> _filterValueCollection;
        private List<string> _domainCodes;
        private FieldType _fieldType;
        private System.Collections.ObjectModel.ReadOnlyObservableCollection<string> _filterValueCollectionRO;

        public ReadOnlyObservableCollection<string> FilterValueCollection
        {
            get { return _filterValueCollectionRO; }
        }

        public string SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                SetProperty(ref _selectedItem, value, nameof(SelectedItem));
                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public ComboboxMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias, List<string> domainCodes,
            ObservableCollection<string> domainDescriptions,
            string selectedItem, FieldType fieldType) : base(parent, name, alias)
        {
            _filterValueCollection = domainDescriptions;
            _domainCodes = domainCodes;
            // A selection that is not in the list falls back to the first description, which is
            // null when the list is empty.
            if (_filterValueCollection.Any(i => i == selectedItem))
                _selectedItem = selectedItem;
            else
                _selectedItem = _filterValueCollection.FirstOrDefault();
            // The read-only view wraps the caller's collection rather than copying it, so changes
            // the caller makes to that collection show through in the UI.
            _filterValueCollectionRO = new ReadOnlyObservableCollection<string>(_filterValueCollection);
            _fieldType = fieldType;
        }

        /// <summary>
        /// An empty entry, when the list has one, means no filter because an empty selection yields
        /// no clause; otherwise the first entry is chosen and its condition stays active.
        /// </summary>
        public override void Reset()
        {
            if (FilterValueCollection.Any(v => v == ""))
                SelectedItem = "";
            else
                SelectedItem = FilterValueCollection.FirstOrDefault();
        }

        public override string GetQueryClause()
        {
            if (!string.IsNullOrEmpty(SelectedItem))
            {
                // IndexOf finds the first match, so duplicate descriptions always resolve to the
                // code of the earliest one.
                int i = _filterValueCollection.IndexOf(SelectedItem);
                // A description with no matching code, for example when the codes list is shorter
                // than the descriptions, adds no condition.
                if (i == -1 || i >= _domainCodes.Count)
                    return "";

                List<FieldType> numericalTypes = [FieldType.SmallInteger, FieldType.Integer, FieldType.BigInteger, FieldType.Single, FieldType.Double];

                // numbers
                if (numericalTypes.Contains(_fieldType))
                {
                    // Numeric codes are written without quotes; with descriptions ["", "Active"]
                    // and codes ["", "1"], picking Active on an integer field STATUS gives (STATUS
                    // = 1).
                    return $"({_fieldName} = {_domainCodes[i]})";
                }
                else if (_fieldType == FieldType.String)
                {
                    // Text codes are quoted, with inner single quotes doubled.
                    return $"({_fieldName} = '{_domainCodes[i]?.Replace("'", "''")}')";
                }
                else if (_fieldType == FieldType.Date)
                {
                    // Date-type codes are wrapped in typed SQL literals: timestamp for Date, date
                    // for DateOnly and time for TimeOnly. The code string must already be in a
                    // form the database accepts.
                    return $"({_fieldName} = timestamp '{_domainCodes[i]}')";
                }
                else if (_fieldType == FieldType.DateOnly)
                {
                    return $"({_fieldName} = date '{_domainCodes[i]}')";
                }
                else if (_fieldType == FieldType.TimeOnly)
                {
                    return $"({_fieldName} = time '{_domainCodes[i]}')";
                }
                else
                {
                    // Field types outside these groups add no condition even when something is
                    // selected.
                    return "";
                }
            }
            return "";
        }

    }

    /// <summary>
    /// Date-and-time range filter; either end may be null, which leaves that side of the range
    /// open.
    /// </summary>
    internal class DateRangeMetadataFilterVM : MetadataFilterVM
    {
        private DateTime? _timeFrom;
        private DateTime? _timeTo;

        public DateTime? TimeFrom
        {
            get
            {
                return _timeFrom;
            }
            set
            {
                SetProperty(ref _timeFrom, value, nameof(TimeFrom));

                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public DateTime? TimeTo
        {
            get
            {
                return _timeTo;
            }
            set
            {
                SetProperty(ref _timeTo, value, nameof(TimeTo));

                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public DateRangeMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias, DateTime? from, DateTime? to) : base(parent, name, alias)
        {
            _timeFrom = from;
            _timeTo = to;
        }

        public override void Reset()
        {
            // Clearing both ends through the properties can start two auto-applies.
            TimeTo = null;
            TimeFrom = null;
        }

        public override string GetQueryClause()
        {
            // Without a parent or an active source there is no database type to format for, so the
            // filter adds no condition even when dates are set.
            Geodatabase? gdb = _parent?.m_activeBISSource?._gdb;
            if (gdb == null)
                return "";

            BathymetryUtilities.DBMSType gdbType = BathymetryUtilities.DBMSType.Unknown;
            // The database type is read on the QueuedTask thread, and the caller blocks until it
            // is known, on every call to GetQueryClause.
            QueuedTask.Run(() =>
            {
                gdbType = BathymetryUtilities.GetDBMSType(gdb);
            }).Wait();

            // Both ends set give an inclusive range; one end gives a half-open condition; none
            // gives an empty string.
            if (_timeFrom.HasValue && _timeTo.HasValue)
            {
                // The literal syntax differs by DBMS, so formatting is left to BathymetryUtilities
                // with the detected type.
                string from = BathymetryUtilities.FormatDateTimeForQuery(gdbType, TimeFrom!.Value);
                string to = BathymetryUtilities.FormatDateTimeForQuery(gdbType, TimeTo!.Value);
                return "(" + _fieldName + " >= " + from +
                    " AND " + _fieldName + " <= " + to + ")";
            }
            else if (_timeFrom.HasValue)
            {
                string from = BathymetryUtilities.FormatDateTimeForQuery(gdbType, TimeFrom!.Value);
                return "(" + _fieldName + " >= " + from + ")";
            }
            else if (_timeTo.HasValue)
            {
                string to = BathymetryUtilities.FormatDateTimeForQuery(gdbType, TimeTo!.Value);
                return "(" + _fieldName + " <= " + to + ")";
            }
            return "";
        }

    }

    /// <summary>
    /// Range filter for date-only fields, built like the date-and-time filter but formatting its
    /// values with FormatDateOnlyForQuery.
    /// </summary>
    internal class DateOnlyRangeMetadataFilterVM : MetadataFilterVM
    {
        private DateTime? _dateFrom;
        private DateTime? _dateTo;

        public DateTime? DateFrom
        {
            get
            {
                return _dateFrom;
            }
            set
            {
                SetProperty(ref _dateFrom, value, nameof(DateFrom));

                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public DateTime? DateTo
        {
            get
            {
                return _dateTo;
            }
            set
            {
                SetProperty(ref _dateTo, value, nameof(DateTo));

                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public DateOnlyRangeMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias, DateTime? from, DateTime? to) : base(parent, name, alias)
        {
            _dateFrom = from;
            _dateTo = to;
        }

        public override void Reset()
        {
            DateTo = null;
            DateFrom = null;
        }

        public override string GetQueryClause()
        {
            // As in the date-and-time filter, no parent or active source means no condition.
            Geodatabase? gdb = _parent?.m_activeBISSource?._gdb;
            if (gdb == null)
                return "";

            BathymetryUtilities.DBMSType gdbType = BathymetryUtilities.DBMSType.Unknown;
            QueuedTask.Run(() =>
            {
                gdbType = BathymetryUtilities.GetDBMSType(gdb);
            }).Wait();

            // Both ends set give an inclusive range, one end gives a half-open condition, and none
            // gives an empty string.
            if (_dateFrom.HasValue && _dateTo.HasValue)
            {
                string from = BathymetryUtilities.FormatDateOnlyForQuery(gdbType, DateFrom!.Value);
                string to = BathymetryUtilities.FormatDateOnlyForQuery(gdbType, DateTo!.Value);
                return "(" + _fieldName + " >= " + from +
                    " AND " + _fieldName + " <= " + to + ")";
            }
            else if (_dateFrom.HasValue)
            {
                string from = BathymetryUtilities.FormatDateOnlyForQuery(gdbType, DateFrom!.Value);
                return "(" + _fieldName + " >= " + from + ")";
            }
            else if (_dateTo.HasValue)
            {
                string to = BathymetryUtilities.FormatDateOnlyForQuery(gdbType, DateTo!.Value);
                return "(" + _fieldName + " <= " + to + ")";
            }
            return "";
        }

    }

    /// <summary>
    /// Range filter for time-only fields; the values are DateTime, and FormatTimeOnlyForQuery
    /// decides which part of them ends up in the literal.
    /// </summary>
    internal class TimeOnlyRangeMetadataFilterVM : MetadataFilterVM
    {
        private DateTime? _timeFrom;
        private DateTime? _timeTo;

        public DateTime? TimeFrom
        {
            get
            {
                return _timeFrom;
            }
            set
            {
                SetProperty(ref _timeFrom, value, nameof(TimeFrom));

                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public DateTime? TimeTo
        {
            get
            {
                return _timeTo;
            }
            set
            {
                SetProperty(ref _timeTo, value, nameof(TimeTo));

                if (_parent != null && _parent.AutoApply)
                {
                    _ = _parent.ApplyFiltersAsync();
                }
            }
        }

        public TimeOnlyRangeMetadataFilterVM(ExploreBathymetryVM? parent, string name, string alias, DateTime? from, DateTime? to) : base(parent, name, alias)
        {
            _timeFrom = from;
            _timeTo = to;
        }

        public override void Reset()
        {
            // Both ends are cleared through their setters, so each one may request an auto-apply.
            TimeTo = null;
            TimeFrom = null;
        }

        public override string GetQueryClause()
        {
            // As in the other date-based filters, no parent or active source means no condition.
            Geodatabase? gdb = _parent?.m_activeBISSource?._gdb;
            if (gdb == null)
                return "";

            BathymetryUtilities.DBMSType gdbType = BathymetryUtilities.DBMSType.Unknown;
            QueuedTask.Run(() =>
            {
                gdbType = BathymetryUtilities.GetDBMSType(gdb);
            }).Wait();

            // Both ends set give an inclusive range, one end gives a half-open condition, and none
            // gives an empty string.
            if (_timeFrom.HasValue && _timeTo.HasValue)
            {
                string from = BathymetryUtilities.FormatTimeOnlyForQuery(gdbType, TimeFrom!.Value);
                string to = BathymetryUtilities.FormatTimeOnlyForQuery(gdbType, TimeTo!.Value);
                return "(" + _fieldName + " >= " + from +
                    " AND " + _fieldName + " <= " + to + ")";
            }
            else if (_timeFrom.HasValue)
            {
                string from = BathymetryUtilities.FormatTimeOnlyForQuery(gdbType, TimeFrom!.Value);
                return "(" + _fieldName + " >= " + from + ")";
            }
            else if (_timeTo.HasValue)
            {
                string to = BathymetryUtilities.FormatTimeOnlyForQuery(gdbType, TimeTo!.Value);
                return "(" + _fieldName + " <= " + to + ")";
            }
            return "";
        }

    }
}
