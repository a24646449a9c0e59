/*
 * Provides an editable field-map control for a geocoding tool: a single text value lists output
 * fields, each with a merge rule and the source-table fields feeding it. setValueRaw parses that
 * value into row_item objects, each holding a field, a merge_rule and table_item entries. When the
 * value XML carries a choice element, it also attaches the source tables offered by the domain.
 * Edits to fields, rules and tables raise property-change events that set _last_refresh. When the
 * control loses focus, refresh rebuilds the value by joining each row's ToString with semicolons.
 * row_Changed keeps a source field (table name plus field name) in at most one output row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// Binds the control to its XAML view; every editing command the view uses is exposed as an
    /// ICommand property on this class.
    /// </summary>
    [ValueControlBase.gpControl("component/geocoding/geocCLFieldMap.xaml")]
    internal class geocCLFieldMap : ValueControlBase
    {
        /// <summary>
        /// Splits on a semicolon only when an even number of double quotes follows it to the end of
        /// the string, so separators inside a quoted alias or delimiter stay in their token.
        /// </summary>
        private static readonly string rows_split = @";(?=(?:[^""]*""[^""]*"")*[^""]*$)";
        /// <summary>
        /// Same quote-aware pattern for commas, which separate the field, rule, delimiter and table
        /// groups within one row; a Join delimiter such as "," written as `","` is kept whole.
        /// </summary>
        private static readonly string parts_split = @",(?=(?:[^""]*""[^""]*"")*[^""]*$)";
        /// <summary>
        /// Same quote-aware pattern for spaces, which separate the nine tokens of a field
        /// definition so a quoted alias may contain spaces.
        /// </summary>
        private static readonly string space_split = @" (?=(?:[^""]*""[^""]*"")*[^""]*$)";
        /// <summary>
        /// Rows in display and output order; the move, add and remove handlers replace this list
        /// with a new instance rather than editing it in place, so Items bindings see a new
        /// reference.
        /// </summary>
        private List<row_item> _rows = new List<row_item>();

        /// <summary>
        /// One output field definition, parsed from and written back to the nine-token
        /// space-separated form; its props list holds the extra settings the view shows for its
        /// type.
        /// </summary>
        internal sealed class field : ViewModelBase
        {
            /// <summary>
            /// Maps each editable type to a pair: index 0 is a short token, index 1 is the display
            /// name used by type_name and, by its first word, by ToString. Types absent here (OID,
            /// Geometry, GlobalID, XML) have no display name, and setValueRaw drops source fields
            /// of those types.
            /// </summary>
            public static Dictionary<esriFieldType, string[]> _display_list = new Dictionary<esriFieldType, string[]>() {
                {esriFieldType.SmallInteger, new string[] { "Short", "Short Integer" }},
                {esriFieldType.Integer,      new string[] { "Long", "Long Integer" }},
                {esriFieldType.Single,       new string[] { "Float", "Float" }},
                {esriFieldType.Double,       new string[] { "Double", "Double" }},
                {esriFieldType.String,       new string[] { "String", "Text" }},
                {esriFieldType.Date,         new string[] { "Date", "Date" }},
                {esriFieldType.Blob,         new string[] { "Blob", "Blob" }},
                {esriFieldType.Raster,       new string[] { "Raster", "Raster" } },
                {esriFieldType.GUID,         new string[] { "Guid", "Guid" }},
            };

            /// <summary>
            /// Integer parameter whose raw text can be reset to "#", the token the output string
            /// uses for an unset value.
            /// </summary>
            internal sealed class param_local : simpleNumberT<int>
            {
                internal void resetValue()
                {
                    _value = "#";
                }
            }

            /// <summary>
            /// Reverse lookup for the type token read from a field string; it accepts both "String"
            /// and "Text" for string fields, and also reads types that _display_list cannot
            /// display.
            /// </summary>
            private static Dictionary<string, esriFieldType> _type2int = new Dictionary<string, esriFieldType>() {
                {"Short", esriFieldType.SmallInteger},
                {"Long", esriFieldType.Integer},
                {"Float", esriFieldType.Single},
                {"Double", esriFieldType.Double},
                {"String", esriFieldType.String},
                {"Text", esriFieldType.String},
                {"Date", esriFieldType.Date},
                {"OID", esriFieldType.OID},
                {"Geometry", esriFieldType.Geometry},
                {"Blob", esriFieldType.Blob},
                {"Raster", esriFieldType.Raster},
                {"Guid", esriFieldType.GUID},
                {"GlobalID", esriFieldType.GlobalID },
                {"XML", esriFieldType.XML },
            };


            private string _name = string.Empty;
            public string name { get { return _name; } set { SetProperty(ref _name, value, () => name); } }

                                        //必须的
            public bool Required { get { return _is_required.ValueT; } }
            private esriFieldType _type = esriFieldType.String;
            public string @alias { get { return _alias; } set { SetProperty(ref _alias, value, () => alias); } }
            private string _alias = string.Empty;
            /// <summary>
            /// Changing the type clears precision to "#", because a precision set for one numeric
            /// type does not carry over; setting the same type returns early and leaves precision
            /// untouched.
            /// </summary>
            public esriFieldType type { get { return _type; } set { if (_type == value) return; _precision.resetValue(); SetProperty(ref _type, value, ()=>type); } }
                /// <summary>
                /// Reads index 1 of the display pair, e.g. "Short Integer" for SmallInteger; it
                /// throws KeyNotFoundException for a type not in _display_list.
                /// </summary>
                public string type_name { get { return _display_list[_type][1]; } }

            //properties
            //editable
            ParamBoolean _is_editable = new ParamBoolean()
            { 
                Name = Properties.Resources.gpFieldMap_Editable,
                _value = "true"
            };
            //nullable
            ParamBoolean _is_nullable = new ParamBoolean()
            {
                Name = Properties.Resources.gpFieldMap_AllowNULLvalues ,
                _value = "true"
            };
            //is_required (Required)
            ParamBoolean _is_required = new ParamBoolean(){
                Name = Properties.Resources.gpFieldMap_Required,
                _value = "false"
            };
            //size for text/blob
            param_local _size = new param_local()  { 
                Name = Properties.Resources.geocFieldMap_Size ,
                _value = "0"
            };
            //scale for float
            param_local _scale = new param_local()  { 
                Name = Properties.Resources.gpFieldMap_Scale,
                _value = "0"
            };
            //precision for float
            param_local _precision = new param_local()  { 
                Name = Properties.Resources.gpFieldMap_Precision,
                _value = "0"
            };
            //combined
            private List<paramBase> _props = new List<paramBase>();
            /// <summary>
            /// Filled by fill_props, which only the constructors call, so the list reflects the
            /// type the field had when it was built.
            /// </summary>
            public List<paramBase> props { get { return _props; } }

            public static Dictionary<esriFieldType, string[]> type_list { get { return _display_list; } }
            /// <summary>
            /// True for the four numeric types; fill_props uses it to decide whether precision is
            /// offered.
            /// </summary>
            private bool is_number_type { get { return _type == esriFieldType.SmallInteger || _type == esriFieldType.Integer || _type == esriFieldType.Single || _type == esriFieldType.Double; } }

            //default init
            internal field()
            {
                // A default field keeps the String type from the _type initializer, so fill_props
                // gives it [size, required].
                _name = "NewField";
                _alias = "NewField";
                fill_props();
            }

            internal field(string str)
            {
                // Trailing spaces are trimmed first so they do not produce empty tokens; at least
                // nine tokens are needed, otherwise the indexing below throws and parse_rows
                // stops.
                string[] part = Regex.Split(str.TrimEnd(' '), space_split);

                _name = part[0];
                // The alias is stored quoted, and embedded quotes are written as the
                // [double_quote] marker by ToString; this reverses both.
                _alias = part[1].Trim('"').Replace("[double_quote]", "\"");
                _is_editable.Value = part[2];
                _is_nullable.Value = part[3];
                _is_required.Value = part[4];
                _size.Value = part[5];
                esriFieldType inttype = esriFieldType.Double;
                // The token is looked up in _type2int, so "Text" and "String" both yield the
                // String type.
                _type2int.TryGetValue(part[6], out inttype);
                _type = inttype;
                _scale.Value = part[7];
                _precision.Value = part[8];
                fill_props();
            }
            /// <summary>
            /// Builds the type-specific settings list: Double gives [precision, scale, required],
            /// Integer gives [precision, required], String or Blob gives [size, required], and Date
            /// gives [required] only.
            /// </summary>
            private void fill_props()
            {
                if (is_number_type)
                    _props.Add(_precision);
                if (_type == esriFieldType.Single || _type == esriFieldType.Double)
                    _props.Add(_scale);
                if (_type == esriFieldType.String || _type == esriFieldType.Blob)
                    _props.Add(_size);
                _props.Add(_is_required);
                // Forwards each setting's change event as this field's own, so a subscriber such
                // as Parameter_Changed sees edits made inside props.
                _props.ForEach(it => it.PropertyChanged += (o, e) => NotifyPropertyChanged(e));
            }

            public override string ToString()
            {
                // Writes the nine space-separated tokens in the order the string constructor reads
                // them. The type is written by the first word of its display name (index 1), so
                // String is written as "Text", which _type2int maps back to String.
                return string.Format("{0} \"{1}\" {2} {3} {4} {5} {6} {7} {8}",
                    name, @alias.Replace("\"", "[double_quote]"), _is_editable.Value, _is_nullable.Value, _is_required.Value, _size.ValueT,
                    _display_list[_type][1].Split(' ')[0], _scale.ValueT, _precision.ValueT);
            }
        }

        /// <summary>
        /// The merge rule for one output row and its optional delimiter, plus the rules allowed for
        /// the row's field type, as [token, display name] pairs.
        /// </summary>
        internal sealed class merge_rule : ViewModelBase
        {
            /// <summary>
            /// Full catalogue of merge rules in display order; filter_list returns subsets of it in
            /// this same order.
            /// </summary>
            private static List<string[]> _merge_all = new List<string[]>()
            {
                new string[]{"First" , Properties.Resources.gpFieldMap_First },
                new string[]{"Last"  , Properties.Resources.gpFieldMap_Last },
                new string[]{"Count" , Properties.Resources.gpFieldMap_Count },
                new string[]{"Min"   , Properties.Resources.gpFieldMap_Minimum },
                new string[]{"Max"   , Properties.Resources.gpFieldMap_Maximum },
                new string[]{"Sum"   , Properties.Resources.gpFieldMap_Sum },
                new string[]{"Mean"  , Properties.Resources.gpFieldMap_Mean },
                new string[]{"StdDev", Properties.Resources.gpFieldMap_StandardDeviation },
                new string[]{"Median", Properties.Resources.gpFieldMap_Median },
                new string[]{"Mode"  , Properties.Resources.gpFieldMap_Mode },
                new string[]{"Join"  , Properties.Resources.gpFieldMap_Join },
                new string[]{"Range" , Properties.Resources.gpFieldMap_Range },
            };
            private string _rule = string.Empty;
            public string rule { get { return _rule; } set { SetProperty(ref _rule, value, ()=>rule); } }

            private string _delimiter = string.Empty;
            public string delimiter { get { return _delimiter; } set { SetProperty(ref _delimiter, value, () => delimiter); } }

            private List<string[]> _list = new List<string[]>();
            public List<string[]> list { get { return _list; } set { SetProperty(ref _list, value, ()=>list); } }

            /// <summary>
            /// Reads the rule and delimiter tokens of a parsed row and repairs a rule the field
            /// type does not allow.
            /// </summary>
            internal merge_rule(string rule, string del, esriFieldType t)
            {
                // The delimiter arrives quoted, or as "#" for none; "#" becomes an empty
                // delimiter, which ToString writes back as "#".
                delimiter = del.Trim('"');
                if (delimiter == "#")
                    delimiter = string.Empty;
                            
                _list = filter_list(t); 
                // A rule not allowed for the type falls back to the first allowed rule: "Sum" on a
                // String field becomes "First". An empty allowed list would make _list[0] throw,
                // but filter_list returns no empty list for the types it handles.
                if (_list.SingleOrDefault(it => it[0] == rule) == null)
                    _rule = _list[0][0];
                else
                    _rule = rule;
            }

            /// <summary>
            /// Picks the rules valid for a field type: text allows First, Last, Count, Min, Max and
            /// Join; Date allows First, Last, Min, Max, Mean, Median and Mode; Blob, Raster and
            /// GUID allow First and Last; every other type allows all rules except Join.
            /// </summary>
            internal static List<string[]> filter_list(esriFieldType t)
            {
                switch (t)
                {
                    case esriFieldType.String:
                        return supported_list(null, new string[] { "First", "Last", "Min", "Max", "Count", "Join"});
                    case esriFieldType.Date:
                        return supported_list(null, new string[] { "First", "Last", "Min", "Max", "Mean", "Median", "Mode" });
                    case esriFieldType.Blob:
                    case esriFieldType.Raster:
                    case esriFieldType.GUID:
                        return supported_list(null, new string[] { "First", "Last" });
                    default:
                        // Numeric and any other unlisted types are handled by exclusion, so they
                        // get 11 of the 12 rules.
                        return supported_list(new string[] { "Join" }, null);
                }
            }

            /// <summary>
            /// Filters _merge_all by removing the given tokens when remove_list is set, otherwise
            /// by keeping only the tokens in keep_list; the result follows _merge_all's order, not
            /// the order of the argument.
            /// </summary>
            internal static List<string[]> supported_list(string[] remove_list, string[] keep_list)
            {
                if (remove_list!=null)
                    return _merge_all.Where(it => !remove_list.Contains(it[0])).ToList();
                else
                    return _merge_all.Where(it => keep_list.Contains(it[0])).ToList();
            }

            /// <summary>
            /// Writes the two comma-separated tokens the constructor reads, e.g. `Join,"; "` or
            /// `First,#`.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},{1}",
                    rule, string.IsNullOrEmpty(delimiter) ? "#" : string.Format("\"{0}\"", delimiter));
            }
        }

        /// <summary>
        /// A source table offered by the domain: its display name and its path.
        /// </summary>
        internal sealed class table_prop
        {
            private string _name;
            private string _path;
            public table_prop(string name, string path)
            {
                _name = name;
                _path = path;
            }
            public string name { get { return _name; } set { _name = value; } }
            public string path { get { return _path; } set { _path = value; } }
            /// <summary>
            /// Compares by path alone, so _sourceTables is keyed by path; two domain entries with
            /// the same path would make ToDictionary throw.
            /// </summary>
            public class EqualityComparer : IEqualityComparer<table_prop>
            {
                public bool Equals(table_prop x, table_prop y)
                {
                    return x._path == y._path;
                }

                public int GetHashCode(table_prop x)
                {
                    return x._path.GetHashCode();
                }
            }
        }

        /// <summary>
        /// One source field feeding an output row: the table path, the field name and the start and
        /// end text positions.
        /// </summary>
        internal sealed class table_item : ViewModelBase
        {
            internal sealed class param_local : simpleNumberT<int> { }

            private bool _isPopup2;
            public bool IsPopup2 { get { return _isPopup2; } set { SetProperty(ref _isPopup2, value, () => IsPopup2); } }
            public ICommand OnShow_AddSource2 { get { return new RelayCommand(() => { IsPopup2 = true; }, false); } }

            public string cnct_name { get; set; }
            public string path { get; set; }
            /// <summary>
            /// Fields of the owning source table; until it is set, field_type and type_name cannot
            /// be read.
            /// </summary>
            public KeyValuePair<string, esriFieldType>[] table_fields { get; internal set; }

            private string _field_name;
            /// <summary>
            /// The setter raises change events for the derived properties too, so the view
            /// refreshes the type and the table.field name together.
            /// </summary>
            public string field_name { 
                get { return _field_name; }
                set { 
                    _field_name = value;
                    NotifyPropertyChanged("type_name");
                    NotifyPropertyChanged("field_name");
                    NotifyPropertyChanged("cnct_name");
                    NotifyPropertyChanged("field_type");
                }
            }
            private param_local _pos_start = new param_local() { Name = Properties.Resources.gpFieldMap_TextStart, _value = "0" };
            public param_local pos_start { get { return _pos_start; } }

            private param_local _pos_end = new param_local() { Name = Properties.Resources.gpFieldMap_TextEnd, _value = "0" };
            public param_local pos_end { get { return _pos_end; } }

            public ICommand OnRm { get; internal set; }

            /// <summary>
            /// Looks the field up by name in table_fields; Single throws when the name is missing
            /// or appears more than once.
            /// </summary>
            public esriFieldType field_type { get { return table_fields.Single(e => e.Key == field_name).Value;} }
            public string type_name { get { return @field._display_list[field_type][1]; } }

            /// <summary>
            /// Writes the four tokens parse_rows reads per table group: path, field name, start,
            /// end.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},{1},{2},{3}",
                    path, _field_name, _pos_start.Value, _pos_end.Value);
            }
        }

        /// <summary>
        /// One row of the map: an output field, its merge rule and its source table items, with
        /// view state for selection, renaming and the add-source popup.
        /// </summary>
        internal sealed class row_item : ViewModelBase
        {
            internal bool isNew = false;

            public ICommand OnFldMoveUp { get; internal set; }
            public ICommand OnFldMoveDown { get; internal set; }

            internal bool _isSelected = false;
            public bool IsSelected { get { return _isSelected; } set { SetProperty(ref _isSelected, value, () => IsSelected); } }

            /// <summary>
            /// While force_merge keeps its initial true, the merge rule is enabled whatever the
            /// table count; otherwise it needs more than one source field.
            /// </summary>
            public bool EnableMergeRoule { get { return force_merge || tables.Count() > 1; } }

            internal bool force_merge = true;

            public field field { get; internal set; }
            public merge_rule merge { get; internal set; }
            public delegate void notify_parentHandler(object self);
            public event notify_parentHandler notify_parent;
            
            //source tables
            List<table_item> _tables;
            /// <summary>
            /// Assigning a new list is how callers change the tables; the setter also binds each
            /// item's remove command to this row, so an item moved between rows removes itself from
            /// its new owner.
            /// </summary>
            public List<table_item> tables {
                get
                {
                    return _tables;
                }
                internal set
                {
                    _tables = value;
                    _tables.ForEach(it => it.OnRm = OnTableRm);
                    NotifyPropertyChanged("tables");
                    NotifyPropertyChanged("IsOneTable");
                }
            }
            /// <summary>
            /// Removes the given item, swaps in a copy of the list so bindings see a new reference,
            /// and marks the row new again once it has no tables left.
            /// </summary>
            public ICommand OnTableRm
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        var t = o as table_item;
                        _tables.Remove(t);
                        _tables = new List<table_item>(_tables);
                        NotifyPropertyChanged("tables");
                        isNew = _tables.Count == 0;
                        // notify_parent is only subscribed when source tables were known, in
                        // setValueRaw or on add. A row without a handler skips the
                        // notification here.
                        notify_parent?.Invoke(this);
                    }, () => IsOneTable || true);
                }
            }

            public ICommand OnRmFld { get; internal set; }
            public ICommand OnMvFldUp { get; internal set; }
            public ICommand OnMvFldDown { get; internal set; }
            /// <summary>
            /// Starts in-place renaming and tells the parent, which then runs row_Changed for this
            /// row.
            /// </summary>
            public ICommand OnRename
            {
                get
                {
                    return new RelayCommand(() => { IsEditing = true; NotifyPropertyChanged("IsEditing"); notify_parent?.Invoke(this); }, false);
                }
            }
            /// <summary>
            /// Ends renaming; setValueRaw calls this on every row when the value it set comes back
            /// unchanged.
            /// </summary>
            public void LostFocus()
            {
                if (IsEditing)
                {
                    IsEditing = false;
                    NotifyPropertyChanged("IsEditing");
                }
            }
            public bool IsEditing { get; internal set; }
            public Dictionary<table_prop, KeyValuePair<string, esriFieldType>[]> SourceTables { get; internal set; }
            private bool _isPopup;
            public bool IsPopup { get { return _isPopup; } set { SetProperty(ref _isPopup, value, () => IsPopup); } }
            public ICommand OnShow_AddSource { get { return new RelayCommand(() => { IsPopup = true; }, false); } }

            private KeyValuePair<table_prop, KeyValuePair<string, esriFieldType>[]> _curSelTable;
            public KeyValuePair<table_prop, KeyValuePair<string, esriFieldType>[]> CurSelTable { get { return _curSelTable; } set { SetProperty(ref _curSelTable, value, () => CurSelTable); NotifyPropertyChanged("CurSelTable");NotifyPropertyChanged("CurSelFields"); } }

            private KeyValuePair<string, esriFieldType>[] _curSelFields;

            /// <summary>
            /// Offers the chosen table's fields that this row does not already use: with table
            /// Roads having fields Name and Type and the row holding Roads.Name, it returns only
            /// Type. It returns null while no table is selected.
            /// </summary>
            public KeyValuePair<string, esriFieldType>[] CurSelFields { get {
                    if (_curSelTable.Equals(default(KeyValuePair<table_prop, KeyValuePair<string, esriFieldType>[]>)))
                        return null;
                    string sTableName = _curSelTable.Key.name;
                    return _curSelTable.Value.Where(x => !_tables.Any(x1 => x1.cnct_name == sTableName + "." + x.Key)).Select(it => it).ToArray(); } set { SetProperty(ref _curSelFields, value, () => CurSelFields); } }

            /// <summary>
            /// Expects an object array of {selected table pair, list of selected fields}; it adds
            /// one table item per field and then closes the popup.
            /// </summary>
            public ICommand OnAddSourceTable
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        if (o == null) return;
                        object[] p = o as object[];
                        // A missing table or field list leaves the popup open, because the early
                        // return skips the IsPopup reset.
                        if (p[0] == null || p[1] == null) return;

                        KeyValuePair<table_prop, KeyValuePair<string, esriFieldType>[]> table = (KeyValuePair<table_prop, KeyValuePair<string, esriFieldType>[]>)p[0];

                        var objArray = (IList)p[1];
                        var pairs = objArray.Cast<KeyValuePair<string, esriFieldType>>();
                        if (pairs.Count() > 0) {
                            List<table_item> _new = new List<table_item>(_tables);
                            _new.AddRange(
                                    pairs.Select(fld => 
                                    {
                                        var item = new table_item()
                                        {
                                            path = table.Key.path,
                                            table_fields = table.Value,
                                            field_name = fld.Key,
                                            cnct_name = table.Key.name + "." + fld.Key
                                        };
                                        // Item changes pass the item itself to notify_parent, so
                                        // row_Changed finds no row_item in it and only sets
                                        // _last_refresh.
                                        item.PropertyChanged += (s, e) => notify_parent(s);
                                        return item;
                                    })
                                );

                            // Going through the setter binds the new items' remove command to this
                            // row.
                            tables = _new;
                            NotifyPropertyChanged("tables");
                            isNew = false;
                            // Lets the parent strip these table.field names from every other row.
                            notify_parent(this);
                        }
                        // Reached even when no fields were selected, so an empty choice just
                        // closes the popup.
                        IsPopup = false;
                    }, () => true);
                }
            }

            /// <summary>
            /// Writes field, merge rule and all table groups in one comma-separated run, which
            /// parse_rows splits back into field, rule, delimiter and groups of four.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},{1},{2}",
                    field.ToString(), merge.ToString(), string.Join(",", tables));
            }

            //used for tables per row view mode
            public bool IsOneTable { get { return true; } }
        }

        //actual control
        public ICommand OnFieldMoveUp
        {
            // Both move commands are enabled only when there are at least two rows; FieldMove
            // itself rejects moving past either end.
            get
            {
                return new RelayCommand(new Action<object>((o) =>
                {
                    FieldMove(o, true);
                }), new Func<bool>(() => _rows.Count > 1));
            }
        }

        public ICommand OnFieldMoveDown
        {
            get
            {
                return new RelayCommand(new Action<object>((o) =>
                {
                    FieldMove(o, false);
                }), new Func<bool>(() => _rows.Count > 1));
            }
        }

        /// <summary>
        /// Writes the current rows into Value as semicolon-joined row strings, or an empty string
        /// when there are none; OnFocus and OnReset call it.
        /// </summary>
        internal void refresh()
        {
            if (_rows.Count() > 0)
                Value = string.Join(";", _rows.Where(r => true).Select(r => r));
            else
                Value = string.Empty;
        }
                
        /// <summary>
        /// Read-only view over _rows; handlers raise a change for Items after they replace _rows.
        /// </summary>
        public IReadOnlyList<row_item> Items { get { return _rows; } }

        private row_item _cursel;
        public row_item CurSel { 
            get {
                return _cursel;
            } 
            set {
                if (value != _cursel)
                {
                    _cursel = value;
                    notify(() => CurSel);
                    notify(() => NotTopRow);
                    notify(() => NotBottomRow);
                }
            }
        }
        /// <summary>
        /// Locates the selection by field name, so with duplicate names the first row with that
        /// name decides; false when nothing is selected or the selection is at index 0.
        /// </summary>
        public bool NotTopRow {get {
                int curid = -1;
                if (_rows != null && _cursel != null)
                    curid = _rows.FindIndex(p => p.field.name == _cursel.field.name);
                if (curid == -1)
                    return false;
                return curid == 0 ? false : true;
            } }
        /// <summary>
        /// Mirror of NotTopRow: false when nothing is selected or the selection is the last row,
        /// e.g. index 2 of 3 rows.
        /// </summary>
        public bool NotBottomRow { get {
                int curid = -1;
                if (_rows != null&&_cursel!=null)
                    curid = _rows.FindIndex(p => p.field.name == _cursel.field.name);
                if (curid == -1)
                    return false;
                return curid == _rows.Count() - 1 ? false : true;
            } }

        /// <summary>
        /// Moves a table item out of the selected row into another row, taking an object array of
        /// {table item, target row}; the current selection must exist, since it is dereferenced.
        /// </summary>
        public ICommand OnMoveToSelected
        {
            get
            {
                return new RelayCommand(o =>
                {
                    if (o == null) return;
                    object[] os = o as object[];
                    if (os[0] == null || os[1] == null) return;

                    table_item oTable = os[0] as table_item;
                    row_item oRow = os[1] as row_item;
                    if (oTable == null || oRow == null) return;

                    //first remove table
                    var _new = new List<table_item>(_cursel.tables.Where(t => t!=oTable).Select(t => t).ToList());
                    _cursel.tables = _new;

                    //now move table to selected
                    _new = new List<table_item>(oRow.tables);
                    _new.Add(oTable);
                    // The target row's setter rebinds the item's remove command to the target row.
                    oRow.tables = _new;


                    //refresh
                    notify(() => Items);
                    // Closes the item's move popup after the transfer.
                    oTable.IsPopup2 = false;
                    notify(() => CurSel);
                },()=>true);
            }
        }

        private bool _showprops;
        public bool ShowProps { get { return _showprops; } set { if (_showprops != value) { _showprops = value; notify(() => ShowProps); } } }

        /// <summary>
        /// Set by any edit; it delays writing Value until the control loses focus.
        /// </summary>
        private bool _last_refresh = false;
        /// <summary>
        /// On focus loss, rebuilds Value only if something changed since the last write, and then
        /// clears the flag.
        /// </summary>
        protected override void OnFocus(bool bActive)
        {
            if (!bActive)
            {
                if (_last_refresh)
                {
                    //refresh
                    refresh();
                   
                }
                _last_refresh = false;
            }
        }

        /// <summary>
        /// Source tables from the value's domain, keyed by path through table_prop's comparer; it
        /// stays empty until setValueRaw finds a choice element.
        /// </summary>
        private Dictionary<table_prop, KeyValuePair<string, esriFieldType>[]> _sourceTables = new Dictionary<table_prop, KeyValuePair<string, esriFieldType>[]>(new table_prop.EqualityComparer());
        /// <summary>
        /// Rebuilds all rows from the raw value, restores the selection by position and, when the
        /// domain lists choices, wires each row to its source tables and to row_Changed.
        /// </summary>
        public override void setValueRaw(string val)
        {
            base.setValueRaw(val);

            // Saves the selection's position, not the object, because parse_rows creates new row
            // objects.
            int curid = _rows.IndexOf(_cursel);
            List<row_item> _new = parse_rows(val);
            // The choice element under domain_root lists the source tables; without it, rows get
            // no SourceTables and no row_Changed handler.
            var xs = _valueXml.Element("domain_root")?.Element("choice");

            if (xs != null)
            { 
                // Each "fields" element becomes one table: src_name and source give the name and
                // path. Its field elements are kept only when their integer type is in
                // _display_list, and they are sorted by name.
                _sourceTables = xs.Elements("fields").Select(it => new KeyValuePair<table_prop, KeyValuePair<string, esriFieldType>[]>(
                    new table_prop(it.Attribute("src_name").Value, it.Attribute("source").Value),
                    it.Elements("field").Select(e =>
                            new { 
                                name = e.Attribute("name").Value, 
                                type = int.Parse(e.Attribute("type").Value)
                            })
                        .Where(e => field._display_list.ContainsKey((esriFieldType)e.type))
                        .OrderBy(e => e.name)
                        .Select(e => new KeyValuePair<string, esriFieldType>(e.name, (esriFieldType)e.type))
                        .ToArray()
                ))
                .ToDictionary(p => p.Key, p => p.Value);

                //map already list source tables
                foreach (row_item row in _new)
                {
                    foreach (table_item t in row.tables)
                    {
                        try
                        {
                            // Matches a parsed table item to its source by path and fills its
                            // fields and table.field name; when no source has that path, First
                            // throws and the empty catch leaves the item without fields.
                            var tbl = _sourceTables.Where(tbl => tbl.Key.path == t.path).First();
                            t.table_fields = tbl.Value;
                            t.cnct_name = tbl.Key.name + "." + t.field_name;
                        }
                        catch { }
                    }
                    row.SourceTables = _sourceTables;
                    // Subscribing here makes renames, table adds and removes in parsed rows run
                    // row_Changed.
                    row.notify_parent += row_Changed;
                }
            }

            _rows = _new;
            notify(() => Items);
            
            // Reselects the row at the saved index: a selection at index 1 stays at index 1 after
            // re-parsing, and an index past the new end clears the selection.
            if (curid >= 0 && curid < _rows.Count)
            {
                CurSel = _rows[curid];
            }
            else
                CurSel = null;

            // When the stored value matches what was passed, selection and editing state are
            // cleared and each merge list is rebuilt for the field's type.
            if(getValueRaw() == val)
            {
                _rows.ForEach(it => { if (it._isSelected) it.IsSelected = false; it.LostFocus(); });
                _rows.ForEach(it => it.merge.list = merge_rule.filter_list(it.field.type));
            }
                        
            try
            {
                // Ensures a non-empty map always shows a selected row, falling back to the first.
                if (_rows.Count > 0 && _cursel == null)
                    CurSel = _rows[0];
            }
            catch
            {

            }
        }

        /// <summary>
        /// Parses the raw value into rows: for example `Addr "Address" true true false 255 Text 0
        /// 0,Join,", ",C:\a.gdb\t,Street,-1,-1` gives one field, the rule Join with delimiter ", ",
        /// and one table group.
        /// </summary>
        private List<row_item> parse_rows(string val)
        {
            List<row_item> ret = new List<row_item>();
            if (string.IsNullOrEmpty(val))
                return ret;

            try
            {
                // Rows are separated by semicolons outside quotes; an empty or null value has
                // already returned an empty list.
                string[] parts = Regex.Split(val, rows_split);

                foreach(string p in parts)
                {
                    // Index 0 is the field, 1 the rule, 2 the delimiter, and every four tokens
                    // from index 3 form one table group.
                    string[] vals = Regex.Split(p, parts_split).ToArray();
                    field f = new field(vals[0]);
                    f.PropertyChanged += this.Parameter_Changed;
                    merge_rule m = new merge_rule(vals[1], vals[2], f.type);
                    m.PropertyChanged += this.Parameter_Changed;
                    List<table_item> tabs = new List<table_item>();
                    // A group shorter than four tokens throws on the index; the catch below stops
                    // parsing and keeps the rows already built.
                    for (int i = 3; i < vals.Count(); i += 4)
                    {
                        table_item t = new table_item()
                        {
                            path = vals[i],
                            field_name = vals[i + 1],
                        };
                        t.pos_start.Value = vals[i + 2];
                        t.pos_end.Value = vals[i + 3];
                        t.PropertyChanged += this.Parameter_Changed;
                        tabs.Add(t);
                    }
                    // Parsed rows get the control's remove and move commands but no row_Changed
                    // handler; setValueRaw adds that when source tables are known.
                    ret.Add(new row_item() { 
                        field = f, 
                        merge = m,
                        tables = tabs,
                        
                        OnRmFld = OnRmField,
                        OnMvFldUp = OnFieldMoveUp,
                        OnMvFldDown = OnFieldMoveDown
                    });
                }
            }
            catch
            {

            }
            // Returns the rows built before any parse error, so a malformed row drops it and every
            // row after it.
            return ret;
        }

        /// <summary>
        /// Swaps a row with its neighbour, e.g. moving B up in [A, B, C] gives [B, A, C] with B
        /// selected; moves past the top or bottom are ignored.
        /// </summary>
        private void FieldMove(object o, bool up)
        {
            row_item fld = o as row_item;
            if (fld == null)
                return;

            int id = _rows.IndexOf(fld);
            //move top-top or bottom-bottom not allowed
            if (id == 0 && up)
                return;
            if (id == _rows.Count() - 1 && (!up))
                return;

            //Index
            int newid = up ? id - 1 : id + 1;
            // Plain two-slot swap on the current list; the copy on the next line then gives
            // bindings a new reference.
            _rows[id] = _rows[newid];
            _rows[newid] = fld;
            _rows = new List<row_item>(_rows);
            notify(() => Items);
            //refocus
            //помещаем это в вычисляемый фокус, без него после перемещения текущий элемент не фокусируется, так как только что вс пересоздали
            if (newid >= 0 && newid < _rows.Count)
            {
                CurSel = _rows[newid];
            }
            else
                CurSel = null;

            try
            {
                if (_rows.Count > 0 && _cursel == null)
                    CurSel = _rows[0];
            }
            catch
            {

            }

            notify(() => CurSel);
        }

        /// <summary>
        /// Rows not marked selected while a selection exists, otherwise every row;
        /// OnMoveToSelected's targets are drawn from this.
        /// </summary>
        public List<row_item> SourceItemsNoSelected
        {
            get
            {
                if( _cursel != null)
                { return _rows.Where(it => !it.IsSelected).Select(it => it).ToList(); }
                return _rows;
            }
        }
        /// <summary>
        /// Removes every row marked selected, not just CurSel, and then keeps the selection near
        /// the old position.
        /// </summary>
        public ICommand OnRmField
        {
            get
            {
                return new RelayCommand(() =>
                {
                    int i = _rows.IndexOf(_cursel);

                    _rows = _rows.Where(it => !it.IsSelected).Select(it => it).ToList();
                    
                    // Clamps the old index to the new last row: removing C from [A, B, C] gives
                    // index 2 clamped to 1, selecting B. With no rows left, or no prior selection,
                    // it yields -1 and clears the selection.
                    i = i < _rows.Count() ? i : _rows.Count() - 1;
                    if (i != -1)
                    {
                        CurSel = _rows[i];
                    }
                    else
                        CurSel = null;

                    notify(() => Items);
                    // Value is not rewritten here; it is written when the control next loses
                    // focus.
                    _last_refresh = true;
                }, true);
            }
        }
        
        /// <summary>
        /// Clears all rows and writes an empty Value at once, without waiting for focus loss.
        /// </summary>
        public ICommand OnReset
        {
            get
            {
                return new RelayCommand(() =>
                {
                    _rows = new List<row_item>();

                    refresh();
                    CurSel = null;

                    notify(() => Items);
                }, true);
            }
        }

        /// <summary>
        /// Appends a new String field with merge rule First and no sources, selects it and starts
        /// renaming it.
        /// </summary>
        public ICommand OnAddOutputField
        {
            get
            {
                return new RelayCommand(() =>
                {
                    string new_name = "NewField";
                    int i = 1;
                    // Finds the first unused name: with NewField and NewField1 present, it yields
                    // NewField2.
                    while (_rows.Any(it => it.field.name == new_name))
                    {
                        new_name = string.Format("NewField{0}", i++);
                    }

                    field newfield = new field() { name = new_name };
                    merge_rule newmerge = new merge_rule("First", string.Empty, newfield.type);

                    row_item row = new row_item()
                    {
                        field = newfield,
                        merge = newmerge,
                        OnRmFld = OnRmField,
                        OnMvFldUp = OnFieldMoveUp,
                        OnMvFldDown = OnFieldMoveDown,
                        IsEditing = true,
                        tables = new List<table_item>(),
                        SourceTables = _sourceTables,
                        isNew = true,
                        IsSelected = true,
                    };
                    // New rows join the uniqueness rule at once, so sources added to them are
                    // removed from other rows.
                    row.notify_parent += row_Changed;

                    newfield.PropertyChanged += this.Parameter_Changed;
                    newmerge.PropertyChanged += this.Parameter_Changed;

                    ShowProps = false;
                    //unselect
                    _rows.ForEach(it => { if (it._isSelected) it.IsSelected = false; });
                    
                    // Other rows are deselected first, so OnRmField and SourceItemsNoSelected
                    // treat only the new row as selected.
                    List<row_item> _new = new List<row_item>(_rows);
                    _new.Add(row);
                    _rows = _new;
                    notify(() => Items);
                    
                    CurSel = row;
                }, true);
            }
        }

        /// <summary>
        /// Row changed:
        /// 
        /// - table is added, if we have additional rows with same table reference - remote them.
        /// </summary>
        /// <param name="row"></param>
        protected void row_Changed(object row)
        {
            // For a row sender, removes from every other row each table item whose table.field
            // name this row now holds: if row A gains Roads.Name, any Roads.Name item in row B is
            // dropped. Any other sender only marks the value for rewrite.
            row_item r = row as row_item;
            if(r!=null)
            {
                _rows.ForEach(it => {
                    if(it!=r)
                    {
                        // Each affected row gets a new list through its setter, so its bindings
                        // update and remove commands are rebound.
                        var _new = new List<table_item>(it.tables.Where(x => !r.tables.Any(x1 => x1.cnct_name == x.cnct_name)).Select(x => x).ToList());
                        it.tables = _new;
                    }
                });
            }

            _last_refresh = true;
        }

        /// <summary>
        /// Every field, merge rule and parsed table item reports here; the flag makes OnFocus
        /// rewrite Value when focus is lost.
        /// </summary>
        protected void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            _last_refresh = true;
        }
    }
}
