/*
 * Edits a geoprocessing field-map value: rows joined by unquoted semicolons, each holding an
 * output field definition, a merge rule and delimiter, then groups of four parts naming a source
 * path, source field, start and end. setValueRaw turns that text and the value-support XML into
 * sources (src_item) and rows (row_item with field, merge_rule and table_item entries), and
 * refresh writes the rows back into Value through their ToString methods. Edits reach
 * Parameter_Changed or notify_parent, which either rewrite Value at once or set _last_refresh so
 * that OnFocus does it on deactivation. Popups add fields from checked source fields, a properties
 * dialog edits a copy, and drop handlers reorder rows and entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;

using System.Text.RegularExpressions;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using System.Xml.Linq;
using QuaneniaSoftware.Windows.Controls.Primitives;
using ArcGIS.Core.CIM;


using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;

using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using Geoprocessing.Controls.Properties;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using FiltersUtil = ArcGIS.Desktop.Internal.GeoProcessing.FiltersUtil;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// The attribute ties this view model to its XAML view. IDragSource lets the control itself
    /// start drags through StartDrag. Rows, fields, merge rules and table entries are nested types
    /// whose events report back to this instance.
    /// </summary>
    [ValueControlBase.gpControl(@"component/gpFieldMap.xaml")]
    internal class gpFieldMap : ValueControlBase, IDragSource
    {
        /// <summary>
        /// Opens or closes the compact source-field popup of the row passed as parameter. Opening
        /// clears that row's search text and makes the row the current selection. It saves the
        /// merge rule in merge_rule_old so OnCancelApp_SHort can restore it, and wraps
        /// SourceFieldsWithChecks in its default collection view, which the search refresh and the
        /// shift-click range in CheckBoxClickCommand walk in display order. Any exception is
        /// swallowed, so a failed toggle leaves the popup state as it was at the throw.
        /// </summary>
        public ICommand OnTogglePressed
        {
            get
            {
                return new RelayCommand(o =>
                {
                    try
                    {
                        row_item row = o as row_item;
                        if (row != null)
                        {
                            if (row.IsPopup_short_row)
                            {
                                row.IsPopup_short_row = false;
                            }
                            else
                            {
                                row.IsPopup_short_row = true;
                                // Setting this refreshes the view left from an earlier opening,
                                // because FilteredSourceFields is replaced only afterwards.
                                row.SearchShortText = "";
                                // On the properties dialog copy, setting CurSel also runs
                                // Refresh_sources for this row.
                                CurSel = row;
                                row.merge_rule_old = row.merge.rule;
                                row.FilteredSourceFields = CollectionViewSource.GetDefaultView(row.SourceFieldsWithChecks);
                            }
                        }

                    }

                    catch (Exception e)
                    {


                    }
                }, () =>
                {
                    return true;
                });
            }
        }
        /// <summary>
        /// Moves keyboard focus into the popup element passed as parameter when the popup opens.
        /// </summary>
        public ICommand PopupOpenedCommand
        {
            get
            {
                return new RelayCommand(o =>
                {
                    if (o is FrameworkElement element) element.Focus();
                }, () =>
                {
                    return true;
                });
            }
        }
        /// <summary>
        /// Returns keyboard focus to the element passed as parameter once the popup closes.
        /// </summary>
        public ICommand PopupClosedCommand
        {
            get
            {
                return new RelayCommand(o =>
                {
                    if (o is FrameworkElement element) element.Focus();
                }, () =>
                {
                    return true;
                });
            }
        }

        /// <summary>
        /// Number of checked source fields in the add popup. It is re-raised whenever the selected
        /// source or the actions change, so the shown count stays current.
        /// </summary>
        public int rows_selected_count_popup
        {
            get
            {
                return _checkItems.Count(i => i.Key.CheckOn);
            }
        }
        /// <summary>
        /// Number of rows marked selected. SelectedItemChangedCommand re-raises it because
        /// IsSelected changes on rows do not notify this property.
        /// </summary>
        public int rows_selected_count
        {
            get
            {
                return Items.Count(i => i.IsSelected);
            }
        }

        /// <summary>
        /// Merge actions offered in the add popup. Each pairs a check, preset by ActionsUpdate,
        /// with a _merge_all entry of name, display name and description.
        /// </summary>
        public List<KeyValuePair<src_itemCheck, string[]>> Actions => _actions;


        /// <summary>
        /// Set by ActionsSelectionChangedCmd from the actions list box. OnOKApp can run only while
        /// it is true and at least one source field is checked.
        /// </summary>
        public bool actions_selected = false;
        private List<KeyValuePair<src_itemCheck, string[]>> _actions;
        /// <summary>
        /// Source fields shown in the add popup, each check paired with a row_item that only wraps
        /// the source field. Null means CheckItems must rebuild the list from _rowsCacheList with
        /// the current search filter.
        /// </summary>
        private List<KeyValuePair<src_itemCheck, row_item>> _checkItems;
        /// <summary>
        /// Lazily rebuilt after update_filter clears _checkItems, so a search narrows the snapshot
        /// taken when searching began rather than an already narrowed list.
        /// </summary>
        public List<KeyValuePair<src_itemCheck, row_item>> CheckItems
        {
            get
            {
                if (_checkItems == null)
                    if (filter != null)
                        _checkItems = _rowsCacheList.Where(it => filter(it.Value)).ToList();
                    else
                        _checkItems = _rowsCacheList.ToList();
                return _checkItems;
            }
        }

        public List<src_item> SourceTable => _sourceTable;

        /// <summary>
        /// Null is ignored, so the popup keeps its last source. Any real choice resets every check
        /// and action through Refresh_Checks_Actions.
        /// </summary>
        public src_item SourceTableSelectedItm
        {
            get
            {
                return sourceTableSelectedItm;
            }
            set
            {
                if (value != null)
                {
                    sourceTableSelectedItm = value;
                    notify(() => rows_selected_count_popup);
                    notify(() => SourceTableSelectedItm);
                    Refresh_Checks_Actions();
                }
            }
        }
        /// <summary>
        /// Rebuilds the popup's check list from every source whose value equals the selected one.
        /// It keeps only fields whose type appears in field._display_list and drops geometry. Each
        /// new check is wired to Parameter_Changed, so ticking it recomputes the preset actions
        /// through ActionsUpdate(true). The actions themselves are reset here with nothing preset.
        /// With no selected source the previous list is kept and only the actions are reset.
        /// </summary>
        private void Refresh_Checks_Actions()
        {
            if (SourceTableSelectedItm != null)
            {
                _checkItems = new List<KeyValuePair<src_itemCheck, row_item>>();
                foreach (var src in SourceTable.Where(j => j.value == SourceTableSelectedItm.value))
                {
                    _checkItems.AddRange(src.fields
                        .Where(e => field._display_list.ContainsKey(e.Value.type) && e.Value.type != esriFieldType.esriFieldTypeGeometry)
                        .Select(i =>
                        {
                            var check = new src_itemCheck() { CheckOn = false };
                            // Checking this box reaches Parameter_Changed, whose src_itemCheck
                            // branch recomputes the actions common to all checked fields.
                            check.PropertyChanged += Parameter_Changed;
                            return new KeyValuePair<src_itemCheck, row_item>(check, new row_item() { field = i.Value });
                        }));
                }
            }
            ActionsUpdate(false);
            notify(() => CheckItems);
        }
        /// <summary>
        /// True only on the copy edited in the properties dialog, where setValueRaw sets it while
        /// forwarding. It makes CurSel refresh the source pane and disables ShowFieldProperties on
        /// that copy.
        /// </summary>
        private bool isFieldMapDialog;
        private bool showAliases;

        private bool _isPopupMiniApp;
        /// <summary>
        /// Opening the add popup rebuilds its check list. SearchText and update_filter read this
        /// flag to decide whether a search targets the popup's checks or the main rows.
        /// </summary>
        public bool IsPopupMiniApp
        {
            get => _isPopupMiniApp; set
            {
                _isPopupMiniApp = value;
                if (value == true)
                {
                    this.Refresh_Checks_Actions();

                }
                notify(() => IsPopupMiniApp);
            }
        }
        /// <summary>
        /// Creates new output rows from the add popup. For every selected action and every checked
        /// source field it adds a row named field_action, with that action as merge rule, the
        /// source field's type and one table entry pointing at the selected source. The work is
        /// queued on the list box's dispatcher at background priority. Afterwards Items is
        /// re-raised and _last_refresh is set, so Value is rewritten when the control loses focus
        /// rather than at once.
        /// </summary>
        public ICommand OnOKApp
        {
            get
            {
                return new RelayCommand(async o =>
                {
                    IsPopupMiniApp = false;

                    if (o is ListBox lb)
                        await lb.Dispatcher.InvokeAsync(() =>
                        {
                            // Each selected item is a KeyValuePair from Actions whose Value[0] is
                            // the action name, such as Sum.
                            foreach (var str_arr in lb.SelectedItems)
                            {
                                int cnt = 0;
                                CheckItems.Where(j => j.Key.CheckOn).ToList().ForEach((r) =>
                                {


                                    var row = r.Value;
                                    // For source field POP and action Sum the base name is
                                    // POP_Sum.
                                    var temp_name = row.field.name + "_" + ((KeyValuePair<src_itemCheck, string[]>)str_arr).Value[0];
                                    // Counts existing rows whose name contains the base name as a
                                    // substring. With POP_Sum present the new name becomes
                                    // POP_Sum_1, and with POP_Sum and POP_Sum_1 present it becomes
                                    // POP_Sum_2.
                                    cnt = _rows.Count(i => i.field.name.Contains(temp_name));

                                    if (row != null)
                                    {
                                        // The merge_rule constructor keeps the action name when it
                                        // appears in the option list for the field type, and
                                        // otherwise falls back to the first option.
                                        var m = new merge_rule(((KeyValuePair<src_itemCheck, string[]>)str_arr).Value[0], "", row.field.type);

                                        // Name and alias share the suffixed text. The output type
                                        // copies the source type, except that an object-ID source
                                        // becomes a long integer field.
                                        var f = new @field(temp_name + (cnt > 0 ? $"_{cnt}" : ""), temp_name + (cnt > 0 ? $"_{cnt++}" : "")) { type = (row.field.type == esriFieldType.esriFieldTypeOID) ? esriFieldType.esriFieldTypeInteger : row.field.type };

                                        // Sources without a layer (layer_id 0) are stored by their
                                        // path after trim_pair_any. Layer sources are stored by
                                        // the last segment of their value, as ValueFromPath
                                        // returns it.
                                        var path = "";
                                        if (SourceTableSelectedItm.layer_id == 0)
                                            path = SourceTableSelectedItm.path.trim_pair_any();
                                        else
                                            path = gpFieldMap.ValueFromPath(SourceTableSelectedItm.value);






                                        // -1 and -1 mean no slice. Text and blob sources take
                                        // their whole length, so a length of 50 gives 0 and 49.
                                        // The length text must parse as an integer here.
                                        var start = "-1";
                                        var end = "-1";
                                        if (row.field.type == esriFieldType.esriFieldTypeString || row.field.type == esriFieldType.esriFieldTypeBlob)
                                        {
                                            start = "0";
                                            end = ((int.Parse(row.field.length) - 1)).ToString();
                                        }

                                        // The entry carries the source's field list, so its
                                        // field_type and type_name can look up the source field by
                                        // name, and its colour matches the source.
                                        var itm = new table_item()
                                        {
                                            value = SourceTableSelectedItm.value,
                                            path = path,
                                            table_fields = SourceTableSelectedItm.fields,
                                            field_name = row.field.name,
                                            table_item_color = SourceTableSelectedItm.src_color,
                                            pos_start = new table_item.param_local() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_TextStart, Value = start },
                                            pos_end = new table_item.param_local() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_TextEnd, Value = end }
                                        };

                                        // The row gets remove, edit and hover commands. The move
                                        // commands are not set here, unlike in parse_rows.
                                        row_item rw = new row_item()
                                        {
                                            @field = f,
                                            merge = m,
                                            OnRm = OnRmField,
                                            OnEdit = ShowFieldProperties,
                                            MouseEnter = MouseEnterCmd,
                                            MouseLeave = MouseLeaveCmd,
                                            tables = new ObservableCollection<table_item> { itm },
                                            SourceTables = _sourceTable

                                        };
                                        // isNew marks rows without any source; this row starts
                                        // with one.
                                        rw.isNew = false;
                                        // The lambda drops the force flag, so changes reported by
                                        // this row only set _last_refresh.
                                        rw.notify_parent += ((s, t) => row_Changed(s));
                                        f.PropertyChanged += Parameter_Changed;
                                        m.PropertyChanged += Parameter_Changed;
                                        // Computes the unmatched and length warnings for the
                                        // single entry before the row is shown.
                                        rw.UpdateWarnings();
                                        _rows.Add(rw);
                                    }
                                });
                            }
                            notify(() => Items);
                            _last_refresh = true;
                        }, DispatcherPriority.Background);
                }, () =>
                {
                    // The action stays disabled until the check list exists, a field is checked
                    // and an action is selected.
                    if (_checkItems == null) return false;
                    return _checkItems.Any(i => i.Key.CheckOn) && actions_selected;
                });
            }
        }
        /// <summary>
        /// When the row list loses focus, clears the current selection and writes Value. It does
        /// nothing when focus moved to the button named rm_all_btn, when focus is still inside the
        /// list box, when Ctrl is held for multi-selection, or when the current row is being
        /// renamed. In those cases selection and edit state are left untouched.
        /// </summary>
        public ICommand ListLostFocus
        {
            get
            {
                return new RelayCommand(o =>
                {
                    if (Keyboard.FocusedElement is System.Windows.Controls.Button b && b.Name == "rm_all_btn")
                    {
                        return;
                    }
                    if (o is ListBox lb && lb.IsKeyboardFocusWithin)
                    {
                        return;
                    }
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                        return;
                    if (CurSel != null && CurSel.IsEditing)
                        return;


                    CurSel = null;
                    notify(() => Items);
                    refresh();
                }, () =>
                {
                    return true;
                });
            }
        }
        /// <summary>
        /// Closes the add popup without creating rows. The checks are rebuilt the next time the
        /// popup opens.
        /// </summary>
        public ICommand OnCancelApp
        {
            get
            {
                return new RelayCommand(o =>
                {
                    IsPopupMiniApp = false;

                }, () =>
                {
                    return true;
                });
            }
        }
        /// <summary>
        /// Rebuilds the Actions list. With on_reload true it intersects, across all checked fields,
        /// the merge options enabled for each field type, and presets exactly those actions;
        /// otherwise every action starts unchecked. Example: checking a text field (First, Last,
        /// Min, Max, Count, Join) and a date field (First, Last, Min, Max, Mean, Median, Mode)
        /// presets First, Last, Min and Max.
        /// </summary>
        private void ActionsUpdate(bool on_reload)
        {
            List<string> hs = new List<string>();
            if (on_reload)
            {
                foreach (var i in CheckItems.Where(i => i.Key.CheckOn).ToList())
                {
                    // filter_list returns all twelve options with a fourth element of "1" for
                    // enabled ones, and only enabled names are kept.
                    var mach_list = merge_rule.filter_list(i.Value.field.type).Where(i => i[3] == "1").Select(i => i[0]);

                    if (hs.Count == 0)
                        hs.AddRange(mach_list);
                    else
                        hs = hs.Join(mach_list, a => a, b => b, (a, b) => new { a, b }).Where(a => a.a == a.b).Select(a => a.a).ToList();
                }
            }
            // A new check object is made for every entry, so no earlier tick survives a rebuild.
            // With an empty intersection nothing is preset.
            _actions = merge_rule._merge_all.Select(i => new KeyValuePair<src_itemCheck, string[]>(new src_itemCheck() { CheckOn = ((on_reload && hs.Count > 0) ? hs.Contains(i[0]) : false) }, i)).ToList();
            notify(() => Actions);
            notify(() => rows_selected_count_popup);
        }
        /// <summary>
        /// Tracks whether any action is selected in the list box passed as parameter; OnOKApp's
        /// can-execute reads the flag.
        /// </summary>
        public ICommand ActionsSelectionChangedCmd
        {
            get
            {
                return new RelayCommand(o =>
                {
                    if (o is ListBox lb)
                        actions_selected = lb.SelectedItems.Count > 0;
                }, () =>
                {
                    return true;
                });
            }
        }
        /// <summary>
        /// Current search predicate for rows or popup checks; null when the search text is empty.
        /// </summary>
        private Func<row_item, bool> filter => _filter;
        /// <summary>
        /// Cleared while the pointer is over an element using MouseEnterCmd, and set again by
        /// MouseLeaveCmd.
        /// </summary>
        public bool AllowDrag { get => allowDrag; set { allowDrag = value; notify(() => AllowDrag); } }
        /// <summary>
        /// Single-row list for the properties pane. Refresh_sources replaces it with a new list
        /// instance each time before RowProperties is raised.
        /// </summary>
        public List<row_item> RowProperties => rowProperties;
        /// <summary>
        /// Only re-raises rows_selected_count after the list's selection changes.
        /// </summary>
        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return new RelayCommand(o =>
                {
                    notify(() => rows_selected_count);
                }, () =>
                {
                    return true;
                });
            }
        }



        public bool ShowAliases
        {
            get { return showAliases; }
            set { showAliases = value; notify(() => ShowAliases); }
        }
        /// <summary>
        /// Last folder chosen in a load or a save browse dialog, recorded by SaveLocation. A null
        /// parent path keeps the previous value.
        /// </summary>
        private string _prev_output_location = string.Empty;
        private string _prev_input_location = string.Empty;
        /// <summary>
        /// Sources read from value-support, replaced by every full setValueRaw. Rows receive this
        /// list, or a list of the same items, as SourceTables, so src_item objects and their
        /// tables_count are shared between rows.
        /// </summary>
        private List<src_item> _sourceTable = new List<src_item>();
        /// <summary>
        /// Rows that refresh serializes. update_filter sets this to null, and it stays null until
        /// the Items getter rebuilds it from _rowsCacheList, so code reading _rows directly depends
        /// on Items having been read after a search.
        /// </summary>
        private ObservableCollection<row_item> _rows = new ObservableCollection<row_item>();
        private bool allowDrag = true;
        /// <summary>
        /// The first search after an empty one snapshots the full set into _rowsCacheList: the
        /// popup's checks, or every row wrapped with a new check. Later filters therefore always
        /// narrow the full set. The new text is then stored and a filter built from it is
        /// installed. Clearing the text installs a null filter, which shows everything again.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _lastSearchedText;
            }
            set
            {
                if (string.IsNullOrEmpty(_lastSearchedText))
                {

                    if (IsPopupMiniApp)

                        _rowsCacheList = _checkItems;
                    else
                        _rowsCacheList = _rows.Select(i => new KeyValuePair<src_itemCheck, row_item>(new src_itemCheck(), i)).ToList();
                }
                _lastSearchedText = value;
                update_filter(make_filter());


            }
        }
        /// <summary>
        /// Stores the filter and discards the materialized list for the active mode, then raises
        /// CheckItems or Items so the getter rebuilds it from the snapshot.
        /// </summary>
        private void update_filter(Func<row_item, bool> filter)
        {
            _filter = filter;
            if (IsPopupMiniApp)
            {
                _checkItems = null;

                notify(() => CheckItems);
            }
            else
            {
                _rows = null;

                notify(() => Items);
            }
        }
        /// <summary>
        /// Builds a case-insensitive, culture-aware substring test on field names. The lambda reads
        /// _lastSearchedText when it is called, not when it is built. Example: the text pop matches
        /// POP_2010 and Population.
        /// </summary>
        internal Func<row_item, bool> make_filter()
        {
            if (String.IsNullOrEmpty(_lastSearchedText))
            {
                return null;
            }
            return it => it.field.name.Contains(_lastSearchedText, StringComparison.CurrentCultureIgnoreCase);
        }
        /// <summary>
        /// Observable check box state. type is filled only for the checks in src_item.valCheck,
        /// where it lets geometry fields be skipped.
        /// </summary>
        public class src_itemCheck : PropertyChangedBase
        {
            internal bool _checkOn;
            public bool CheckOn
            {
                get
                {
                    return _checkOn;
                }
                set
                {
                    SetProperty(ref _checkOn, value, () => CheckOn);
                }
            }
            internal esriFieldType type;
        }



        /// <summary>
        /// One source from value-support. value identifies it and is what entries compare with,
        /// path holds its location, and a nonzero layer_id marks a map layer, which changes how
        /// labels and entry paths are derived.
        /// </summary>
        public class src_item : PropertyChangedBase
        {
            /// <summary>
            /// Cache behind valCheck, built once so every row that opens this source shares the
            /// same check objects.
            /// </summary>
            internal IReadOnlyList<KeyValuePair<string, src_itemCheck>> _checks;

            /// <summary>
            /// Layers show their value as tooltip; path sources show their path.
            /// </summary>
            public string tooltip_value
            {
                get
                {
                    if (layer_id != 0)
                        return value;
                    else
                        return path;
                }
            }

            /// <summary>
            /// Shortens path sources to the text from the last backslash on. For C:\data\roads.shp
            /// it shows ...\roads.shp, while layers and values without a backslash are shown as
            /// they are.
            /// </summary>
            public string value_short
            {
                get
                {
                    if (layer_id != 0)
                        return value;
                    else
                    {
                        if (value.IndexOf('\\') != -1)
                            return "..." + value.Substring(value.LastIndexOf('\\'));
                        else
                            return value;
                    }
                }
            }
            public string value { get; set; }
            public int layer_id { get; set; }
            public string path { get; set; }

            /// <summary>
            /// Source fields keyed by name, sorted by name and limited to types in
            /// field._display_list, as setValueRaw builds them.
            /// </summary>
            public KeyValuePair<string, field>[] fields
            {
                get;
                internal set;
            }


            /// <summary>
            /// Pairs every field name with a check carrying the field type. row_item filters
            /// geometry out of it when building FieldListItems, and IsPopup clears these checks
            /// directly.
            /// </summary>
            public IReadOnlyList<KeyValuePair<string, src_itemCheck>> valCheck
            {
                get
                {
                    if (_checks != null) return _checks;
                    _checks = fields.Select(it => new KeyValuePair<string, src_itemCheck>(it.Key, new src_itemCheck() { type = it.Value.type })).ToList();
                    return _checks;
                }
            }

            private int _tables_count;
            /// <summary>
            /// How many entries of the current row use this source, matched by value or path. It is
            /// set by Refresh_sources, parse_rows and the row's add and remove commands.
            /// </summary>
            public int tables_count
            {
                get
                {
                    return _tables_count;
                }
                set
                {
                    SetProperty(ref _tables_count, value, () => tables_count);
                }
            }

            public bool IsSelected { get; set; } = true;
            private System.Windows.Media.SolidColorBrush _src_color;
            /// <summary>
            /// Colour assigned round-robin in setValueRaw and copied to every table entry from this
            /// source.
            /// </summary>
            public System.Windows.Media.SolidColorBrush src_color { get => _src_color; set => _src_color = value; }
        }
        /// <summary>
        /// Matches a semicolon only when an even number of double quotes follows it up to the end,
        /// that is, when it lies outside quotes. a;"b;c";d splits into a, "b;c" and d. The comma
        /// and space patterns below apply the same rule to row parts and field tokens.
        /// </summary>
        private static readonly string rows_split = @";(?=(?:[^""]*""[^""]*"")*[^""]*$)";
        private static readonly string parts_split = @",(?=(?:[^""]*""[^""]*"")*[^""]*$)";
        private static readonly string space_split = @" (?=(?:[^""]*""[^""]*"")*[^""]*$)";

        /// <summary>
        /// Both drop handlers keep a reference to this instance so they can reorder its rows and
        /// table entries.
        /// </summary>
        public gpFieldMap()
        {
            fieldMapDropHandler = new FieldMapDropHandler(this);
            tableDropHandler = new TableDropHandler(this);

        }
        /// <summary>
        /// Writes Value as every row's ToString joined by semicolons, the inverse of parse_rows;
        /// with no rows Value becomes the empty string. Rows hidden by a search are still in _rows
        /// and are written too.
        /// </summary>
        internal void refresh()
        {
            if (_rows.Count() > 0)
                Value =
                string.Join(";", _rows);
            else
                Value = "";
        }
        /// <summary>
        /// Returns _rows, or after a search rebuilds it from the snapshot. Every row is kept and
        /// only its IsVisible flag is set from the filter, so filtering never drops rows from the
        /// serialized value. Any exception, such as a missing snapshot, makes the getter return
        /// null.
        /// </summary>
        public ObservableCollection<row_item> Items
        {
            get
            {
                try
                {
                    if (_rows == null)
                        if (filter != null)
                            _rows = new ObservableCollection<row_item>(_rowsCacheList.Select(i => { i.Value.IsVisible = filter(i.Value); return i.Value; }));
                        else
                            _rows = new ObservableCollection<row_item>(_rowsCacheList.Select(i => { i.Value.IsVisible = true; return i.Value; }));

                    return _rows;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// On the dialog copy the source pane is refreshed with both the new row and the outgoing
        /// one before the field changes, because Refresh_sources reuses the outgoing row's source
        /// choice.
        /// </summary>
        public row_item CurSel
        {
            get
            {
                return _cursel;
            }
            set
            {
                if (isFieldMapDialog)
                {
                    Refresh_sources(value, _cursel);
                }
                _cursel = value;
                notify(() => CurSel);

            }
        }
        /// <summary>
        /// Prepares the source pane for row. The row inherits the source chosen on the previous
        /// row, or takes the first of its SourceTables. Every source's tables_count is then
        /// recomputed from this row's entries, matched by value or path. RowProperties becomes a
        /// new one-element list; with no row it holds an empty row_item whose field and merge are
        /// null.
        /// </summary>
        private void Refresh_sources(row_item row, row_item previousRow)
        {
            if (row != null)
            {
                if (previousRow?.SourceTableSelectedItm != null)
                {
                    row.SourceTableSelectedItm = previousRow?.SourceTableSelectedItm;

                }
                else
                {
                    row.SourceTableSelectedItm = row.SourceTables.FirstOrDefault();
                }
                foreach (var i in SourceTable)
                {
                    i.tables_count = row.tables.Where(j => (j.value == i.value || j.path == i.path)).Count();
                }
                rowProperties = new List<row_item>() { row };
            }
            else
            {
                rowProperties = new List<row_item>() { new row_item() };
            }
            notify(() => RowProperties);
        }
        /// <summary>
        /// Read from the schema_locked attribute of value-support; it is true for "1" or "true". It
        /// disables rename and removal and makes parsed rows non-editable.
        /// </summary>
        public bool IsSchemaLocked { get; protected set; }
        /// <summary>
        /// Only a change does anything. When the properties view is turned off, the current row's
        /// merge options are rebuilt for its field type, so enabled flags follow any type change.
        /// </summary>
        public bool ShowProps
        {
            get
            {
                return _showprops;
            }
            set
            {
                if (_showprops != value)
                {
                    _showprops = value;
                    if (_cursel != null)
                        if (!_showprops)
                        {
                            _cursel.merge.list = merge_rule.filter_list(_cursel.field.type).Select(v => new merge_rule.MergeOption() { Name = v[0], FullName = v[1], Description = v[2], Enabled = v[3] != "0" }).ToList();
                        }
                    notify(() => ShowProps);
                }
            }
        }

        private row_item _cursel;
        bool _showprops = false;
        /// <summary>
        /// Set when rows changed but Value was not yet rewritten; OnFocus consumes it.
        /// </summary>
        internal bool _last_refresh = false;
        /// <summary>
        /// Raised as NewItemAdded right after OnAddOutputField, and cleared by the next change
        /// reaching Parameter_Changed.
        /// </summary>
        bool _newItemAdded = false;
        private src_item sourceTableSelectedItm;

        /// <summary>
        /// When the control is deactivated, a pending change is written into Value on the
        /// application dispatcher at background priority, after input already queued has been
        /// handled.
        /// </summary>
        protected override async void OnFocus(bool bActive)
        {
            if (!bActive)
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    if (_last_refresh)
                    {
                        refresh();
                        _last_refresh = false;
                    }

                }, DispatcherPriority.Background);


        }
        /// <summary>
        /// Loads a value text. While the properties dialog is open the call is forwarded to its
        /// copy, which gets the same XML, colours restarting at the first brush, and dialog mode.
        /// Otherwise the schema lock is read. If the text equals getValueRaw() and the source count
        /// is unchanged, only selected rows leave edit mode and get fresh merge options, keeping
        /// row objects and selection. Any other input rebuilds the sources, then the rows, and on
        /// the dialog copy reselects the row at the old index.
        /// </summary>
        public override void setValueRaw(string val)
        {
            var support = _valueXml?.Element("value-support");
            if (_fmDialogVM != null)
            {
                _fmDialogVM._valueXml = _valueXml;
                _fmDialogVM.color_pointer = 0;
                _fmDialogVM.isFieldMapDialog = true;
                _fmDialogVM.setValueRaw(val);
                return;
            }
            IsSchemaLocked = support?.Attribute("schema_locked").Value == "1" || support?.Attribute("schema_locked").Value == "true";
            notify(() => IsSchemaLocked);

            // The count check catches a change of sources in the XML while the text itself stays
            // the same.
            if (getValueRaw() == val && support?.Elements("source").Count() == _sourceTable.Count)
            {
                foreach (var i in _rows.Where(it => it._isSelected))
                {
                    i.IsEditing = false;
                    i.merge.list = merge_rule.filter_list(i.field.type).Select(v => new merge_rule.MergeOption() { Name = v[0], FullName = v[1], Description = v[2], Enabled = v[3] != "0" }).ToList();
                }
            }
            else
            {
                base.setValueRaw(val);
                // Captured before _rows is replaced, because the new row objects can only be
                // matched by position.
                int selected_index = _rows.IndexOf(_cursel);
                if (support != null)
                {
                    _sourceTable = support.Elements("source").Select(it =>
                    {
                        // The pointer persists between calls and wraps after the twelfth brush, so
                        // a thirteenth source reuses the first colour.
                        var brush = solidColorBrushList.Value[color_pointer];
                        color_pointer = (color_pointer + 1) % solidColorBrushList.Value.Count;
                        // Each source element needs value and layer_id attributes, and each of its
                        // fields needs name, type and length; a missing path becomes empty. Field
                        // types are integers cast to esriFieldType. Fields whose type is not in
                        // field._display_list are dropped before sorting by name.
                        return new src_item()
                        {
                            src_color = brush,
                            value = it.Attribute("value").Value,
                            layer_id = Convert.ToInt32(it.Attribute("layer_id").Value),
                            path = it.Attribute("path") == null ? string.Empty : it.Attribute("path").Value,
                            fields = it.Elements("field")
                                .Select(e => new { name = e.Attribute("name").Value, t = int.Parse(e.Attribute("type").Value), len = e.Attribute("length").Value })
                                .Where(e => field._display_list.ContainsKey((esriFieldType)e.t))
                                .OrderBy(e => e.name)
                                .Select(e => new KeyValuePair<string, field>(e.name, new field() { name = e.name, type = (esriFieldType)e.t, length = e.len }))
                                .ToArray()
                        };
                    }).ToList();
                }
                else
                {
                    // Without value-support no sources remain, so parsed table entries get no
                    // colour or field list.
                    _sourceTable.Clear();
                }
                notify(() => SourceTable);
                // Rows are parsed only after _sourceTable is rebuilt, since parse_rows looks up
                // each entry's source in SourceTable.
                _rows = new ObservableCollection<row_item>(parse_rows(val));
                notify(() => Items);
                // Restores the selection by index only on the dialog copy, and only while the
                // index is still in range.
                if (isFieldMapDialog && selected_index >= 0 && selected_index < _rows.Count)
                    CurSel = _rows[selected_index];
            }
            // The dialog copy always refreshes the source pane, even when only edit state was
            // reset above.
            if (isFieldMapDialog)
                Refresh_sources(CurSel, null);
        }
        /// <summary>
        /// Derives the name used to match a path against sources. For http or https it is the last
        /// segment from Path.GetFileName, for a rooted path the text after the last backslash, and
        /// anything else is returned unchanged. Example: C:\data\city.gdb\roads gives roads, while
        /// a bare roads stays roads.
        /// </summary>
        internal static string ValueFromPath(string path)
        {
            if (path.StartsWith("http:") || path.StartsWith("https:"))
            {
                return Path.GetFileName(path);
            }

            if (IsValidPath(path, true))
            {
                var pointer = path.LastIndexOf('\\');
                return path.Substring(pointer + 1);
            }
            return path;
        }
        /// <summary>
        /// With allowRelativePaths true the result is simply Path.IsPathRooted. Otherwise a path
        /// counts when GetPathRoot yields a root that is not empty after trimming slashes. Any
        /// exception from these calls yields false.
        /// </summary>
        private static bool IsValidPath(string path, bool allowRelativePaths = false)
        {
            bool isValid = true;

            try
            {
                if (allowRelativePaths)
                {
                    isValid = Path.IsPathRooted(path);
                }
                else
                {
                    string root = Path.GetPathRoot(path).Trim(new char[] { '\\', '/' });
                    isValid = !string.IsNullOrEmpty(root);
                }
            }
            catch (Exception)
            {
                isValid = false;
            }

            return isValid;
        }
        /// <summary>
        /// Output field definition. It parses from and writes back to one space-separated token
        /// list, and raises PropertyChanged for its own properties and for any of its parameter
        /// objects.
        /// </summary>
        public sealed class field : PropertyChangedBase
        {
            /// <summary>
            /// _type2int maps type keywords in the value text to field types, with String and Text
            /// both giving the string type. _display_list gives each type its keyword and localized
            /// name. _display_list_short is the same without the object-ID and geometry entries and
            /// is exposed as type_list.
            /// </summary>
            static field()
            {
                _type2int = new Dictionary<string, esriFieldType>
                {
                    { "Short", esriFieldType.esriFieldTypeSmallInteger},
                    { "Long", esriFieldType.esriFieldTypeInteger},
                    { "Float",esriFieldType.esriFieldTypeSingle},
                    { "Double", esriFieldType.esriFieldTypeDouble},
                    { "String", esriFieldType.esriFieldTypeString},
                    { "Text", esriFieldType.esriFieldTypeString},
                    { "Date",esriFieldType.esriFieldTypeDate},
                    { "OID",esriFieldType.esriFieldTypeOID},
                    { "Geometry",esriFieldType.esriFieldTypeGeometry},
                    { "Blob",esriFieldType.esriFieldTypeBlob},
                    { "Raster",esriFieldType.esriFieldTypeRaster},
                    { "Guid",esriFieldType.esriFieldTypeGUID},
                    { "GlobalID",esriFieldType.esriFieldTypeGlobalID},
                    { "XML",esriFieldType.esriFieldTypeXML},
                    { "BigInteger", esriFieldType.esriFieldTypeBigInteger},
                    { "DateOnly", esriFieldType.esriFieldTypeDateOnly},
                    { "TimeOnly", esriFieldType.esriFieldTypeTimeOnly},
                    { "TimestampOffset", esriFieldType.esriFieldTypeTimestampOffset}
                };

                _display_list = new Dictionary<esriFieldType, string[]>
                {
                    { esriFieldType.esriFieldTypeSmallInteger, new string[] { "Short", Geoprocessing.Controls.Properties.Resources.fieldMap_ShortInteger }},
                    { esriFieldType.esriFieldTypeInteger, new string[] { "Long", Geoprocessing.Controls.Properties.Resources.fieldMap_LongInteger }},
                    { esriFieldType.esriFieldTypeSingle, new string[] { "Float", Geoprocessing.Controls.Properties.Resources.fieldMap_Float }},
                    { esriFieldType.esriFieldTypeDouble, new string[] { "Double", Geoprocessing.Controls.Properties.Resources.fieldMap_Double }},
                    { esriFieldType.esriFieldTypeString, new string[] { "String", Geoprocessing.Controls.Properties.Resources.fieldMap_Text }},
                    { esriFieldType.esriFieldTypeDate,   new string[] { "Date", Geoprocessing.Controls.Properties.Resources.gpDateLabel }},
                    { esriFieldType.esriFieldTypeBlob,   new string[] { "Blob", Geoprocessing.Controls.Properties.Resources.fieldMap_Blob} },
                    { esriFieldType.esriFieldTypeRaster,   new string[] { "Raster", Geoprocessing.Controls.Properties.Resources.fieldMap_Raster} },
                    { esriFieldType.esriFieldTypeGUID,   new string[] { "Guid", Geoprocessing.Controls.Properties.Resources.fieldMap_Guid} },
                    { esriFieldType.esriFieldTypeGlobalID,   new string[] { "GlobalID", Geoprocessing.Controls.Properties.Resources.fieldMap_GlobalID} },
                    { esriFieldType.esriFieldTypeGeometry,   new string[] { "Geometry", Geoprocessing.Controls.Properties.Resources.fieldMap_Shape} },
                    { esriFieldType.esriFieldTypeOID,   new string[] { "OID", Geoprocessing.Controls.Properties.Resources.fieldMap_ObjectID} },
                    { esriFieldType.esriFieldTypeXML,   new string[] { "XML", Geoprocessing.Controls.Properties.Resources.fieldMap_XML} },
                    { esriFieldType.esriFieldTypeBigInteger,   new string[] { "BigInteger", Geoprocessing.Controls.Properties.Resources.fieldMap_BigInteger} },
                    { esriFieldType.esriFieldTypeDateOnly,   new string[] { "DateOnly", Geoprocessing.Controls.Properties.Resources.gpDateOnlyLabel} },
                    { esriFieldType.esriFieldTypeTimeOnly,   new string[] { "TimeOnly", Geoprocessing.Controls.Properties.Resources.gpTimeOnlyLabel} },
                  { esriFieldType.esriFieldTypeTimestampOffset,   new string[] { "TimestampOffset", Geoprocessing.Controls.Properties.Resources.gpTimestampOffsetLabel} }

                };

                _display_list_short = new Dictionary<esriFieldType, string[]>
                {
                    { esriFieldType.esriFieldTypeSmallInteger, new string[] { "Short", Geoprocessing.Controls.Properties.Resources.fieldMap_ShortInteger }},
                    { esriFieldType.esriFieldTypeInteger, new string[] { "Long", Geoprocessing.Controls.Properties.Resources.fieldMap_LongInteger }},
                    { esriFieldType.esriFieldTypeSingle, new string[] { "Float", Geoprocessing.Controls.Properties.Resources.fieldMap_Float }},
                    { esriFieldType.esriFieldTypeDouble, new string[] { "Double", Geoprocessing.Controls.Properties.Resources.fieldMap_Double }},
                    { esriFieldType.esriFieldTypeString, new string[] { "String", Geoprocessing.Controls.Properties.Resources.fieldMap_Text }},
                    { esriFieldType.esriFieldTypeDate,   new string[] { "Date", Geoprocessing.Controls.Properties.Resources.gpDateLabel }},
                    { esriFieldType.esriFieldTypeBlob,   new string[] { "Blob", Geoprocessing.Controls.Properties.Resources.fieldMap_Blob} },
                    { esriFieldType.esriFieldTypeRaster,   new string[] { "Raster", Geoprocessing.Controls.Properties.Resources.fieldMap_Raster} },
                    { esriFieldType.esriFieldTypeGUID,   new string[] { "Guid", Geoprocessing.Controls.Properties.Resources.fieldMap_Guid} },
                    { esriFieldType.esriFieldTypeGlobalID,   new string[] { "GlobalID", Geoprocessing.Controls.Properties.Resources.fieldMap_GlobalID} },
                    { esriFieldType.esriFieldTypeXML,   new string[] { "XML", Geoprocessing.Controls.Properties.Resources.fieldMap_XML} },
                    { esriFieldType.esriFieldTypeBigInteger,   new string[] { "BigInteger", Geoprocessing.Controls.Properties.Resources.fieldMap_BigInteger} },
                    { esriFieldType.esriFieldTypeDateOnly,   new string[] { "DateOnly", Geoprocessing.Controls.Properties.Resources.gpDateOnlyLabel} },
                    { esriFieldType.esriFieldTypeTimeOnly,   new string[] { "TimeOnly", Geoprocessing.Controls.Properties.Resources.gpTimeOnlyLabel} },
                  { esriFieldType.esriFieldTypeTimestampOffset,   new string[] { "TimestampOffset", Geoprocessing.Controls.Properties.Resources.gpTimestampOffsetLabel} }

                };
            }
            /// <summary>
            /// A new field named and aliased with the localized new-field text, of string type by
            /// default.
            /// </summary>
            internal field()
            {
                _name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_NewField;
                _alias = Geoprocessing.Controls.Properties.Resources.gpFieldMap_NewField;
                fill_props();
            }
            /// <summary>
            /// Name and alias are stored without the validation in the name setter.
            /// </summary>
            internal field(string n, string a)
            {
                _name = n;
                _alias = a;
                fill_props();
            }
            /// <summary>
            /// Parses tokens split on unquoted spaces: name, quoted alias, editable, nullable,
            /// required, length and type keyword; later tokens such as scale and precision are not
            /// read. Example: POP "Population" true true false 4 Long 0 0 gives name POP, alias
            /// Population, length 4 and a long integer type. Fewer than seven tokens throw, which
            /// parse_rows catches.
            /// </summary>
            internal field(string str)
            {

                string[] s = Regex.Split(str.TrimEnd(' '), space_split);
                _name = s[0];
                // Embedded double quotes travel as [double_quote] in the text, as ToString writes
                // them.
                _alias = s[1].Trim('"').Replace("[double_quote]", "\"");

                _is_editable.Value = s[2];
                _is_nullable.Value = s[3];
                _is_required.Value = s[4];
                _len.Value = s[5];
                // Length is kept both in the length parameter shown for editing and in the plain
                // length string used for slices.
                this.length = s[5];

                esriFieldType t = esriFieldType.esriFieldTypeDouble;
                _type2int.TryGetValue(s[6], out t);
                _type = t;

                fill_props();
            }



            private string _name = string.Empty;
            /// <summary>
            /// The setter silently keeps the old name unless the new one starts with a letter and
            /// continues with letters, digits or underscores. 2010_pop and pop 2010 are both
            /// rejected.
            /// </summary>
            public string name
            {
                get
                {
                    return _name;
                }
                set
                {

                    if (!Char.IsLetter(value[0]) || !value.Substring(1).All((c) => { return char.IsLetterOrDigit(c) || c.Equals('_'); }))
                    {
                        return;
                    }


                    SetProperty(ref _name, value, () => name);
                }
            }
            private string _alias = string.Empty;
            public string alias
            {
                get
                {
                    return _alias;
                }
                set
                {
                    SetProperty(ref _alias, value, () => alias);
                }
            }
            private string _length = "-1";
            /// <summary>
            /// Length as text. -1 means unknown, and the slice code then sets no whole-field slice.
            /// </summary>
            public string length
            {
                get
                {
                    return _length;
                }
                set
                {
                    SetProperty(ref _length, value, () => length);
                }
            }

            private esriFieldType _type = esriFieldType.esriFieldTypeString;
            /// <summary>
            /// A real change clears precision and rebuilds props, so that only text and blob fields
            /// offer a length. It also raises the properties that depend on the type.
            /// </summary>
            public esriFieldType type
            {
                get
                {
                    return _type;
                }
                set
                {
                    if (_type != value)
                    {
                        _precision.resetValue();
                        SetProperty(ref _type, value, () => type);
                        this._props = new List<paramBase>();
                        this.fill_props();
                        NotifyPropertyChanged("props");
                        NotifyPropertyChanged("IsStringType");
                        NotifyPropertyChanged("type_name");
                    }
                }
            }
            /// <summary>
            /// Localized type name, empty for a type outside _display_list.
            /// </summary>
            public string type_display_name
            {
                get
                {
                    if (!_display_list.ContainsKey(_type))
                        return string.Empty;
                    return _display_list[_type][1];
                }
            }

            /// <summary>
            /// Type keyword as written into the value text, empty for a type outside _display_list.
            /// </summary>
            public string type_name
            {
                get
                {
                    if (!_display_list.ContainsKey(_type))
                        return string.Empty;
                    return _display_list[_type][0];
                }
            }
            /// <summary>
            /// Editing parameters whose values are what ToString writes. Fields created in code
            /// start with these defaults.
            /// </summary>
            private ParamBoolean _is_editable = new ParamBoolean() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_Editable, _value = "true" };
            private ParamBoolean _is_nullable = new ParamBoolean() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_AllowNULLvalues, _value = "true" };
            private ParamBoolean _is_required = new ParamBoolean() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_Required, _value = "false" };
            private param_local _len = new param_local() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_Length, _value = "255" };
            private param_local _scale = new param_local() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_Scale, _value = "0" };
            private param_local _precision = new param_local() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_Precision, _value = "0" };

            private List<paramBase> _props = new List<paramBase>();
            /// <summary>
            /// Editable parameters for the current type. For text and blob fields the length is
            /// always the first entry, which UpdateWarnings reads as props[0].
            /// </summary>
            public List<paramBase> props
            {
                get
                {

                    return _props;
                }
            }

            /// <summary>
            /// Adds length for text and blob and nullable for all but raster. It forwards each
            /// parameter's PropertyChanged as the field's own, so Parameter_Changed sees edits to
            /// them.
            /// </summary>
            void fill_props()
            {

                if (_type == esriFieldType.esriFieldTypeString || _type == esriFieldType.esriFieldTypeBlob)
                {
                    _props.Add(_len);
                }

                if (_type != esriFieldType.esriFieldTypeRaster)
                {
                    _props.Add(_is_nullable);
                }


                foreach (var p in _props)
                {
                    p.PropertyChanged += (o, e) => { NotifyPropertyChanged(e); };
                }

            }
            private static Dictionary<string, esriFieldType> _type2int;
            public static Dictionary<esriFieldType, string[]> _display_list;
            public static Dictionary<esriFieldType, string[]> _display_list_short;
            public static Dictionary<esriFieldType, string[]> type_list
            {
                get
                {
                    return _display_list_short;
                }
            }
            /// <summary>
            /// Writes the nine tokens the parsing constructor reads. It quotes the alias and
            /// replaces its double quotes by [double_quote], and writes 0 for a missing scale or
            /// precision. A long integer POP with alias Population and length 4 gives POP
            /// "Population" true true false 4 Long 0 0.
            /// </summary>
            public override string ToString()
            {
                string result = "{0} \"{1}\" {2} {3} {4} {5} {6} {7} {8}";
                return string.Format(result, name, alias.Replace("\"", "[double_quote]"), _is_editable.Value, _is_nullable.Value, _is_required.Value,
                    _len.ValueT, _display_list.ContainsKey(_type) ? _display_list[_type][0] : string.Empty, !_scale.ValueT.HasValue ? "0" : _scale.ValueT, !_precision.ValueT.HasValue ? "0" : _precision.ValueT);
            }

            public bool IsStringType
            {
                get
                {
                    return _type == esriFieldType.esriFieldTypeString || _type == esriFieldType.esriFieldTypeBlob;
                }
            }
            private bool is_number_type
            {
                get
                {
                    return _type == esriFieldType.esriFieldTypeSmallInteger || _type == esriFieldType.esriFieldTypeInteger || _type == esriFieldType.esriFieldTypeSingle || _type == esriFieldType.esriFieldTypeDouble || _type == esriFieldType.esriFieldTypeBigInteger;

                }
            }
            /// <summary>
            /// Name saved when renaming starts, so OnEsc can restore it.
            /// </summary>
            internal string cache_name = string.Empty;

            /// <summary>
            /// resetValue clears the raw text, so ToString writes 0 for precision after a type
            /// change.
            /// </summary>
            internal sealed class param_local : simpleNumberT<int>
            {
                internal void resetValue()
                {
                    _value = "";
                }
            }
        }

        /// <summary>
        /// Merge rule of a row: the rule name, an optional delimiter and the options for the field
        /// type. It is built from those two parts of a row and writes itself back as
        /// rule,delimiter.
        /// </summary>
        internal sealed class merge_rule : ViewModelBase
        {
            private string _rule = string.Empty;
            private string _delimiter = @"";
            private List<MergeOption> _list = new List<MergeOption>();

            public string rule
            {
                get
                {
                    return _rule;
                }
                set
                {
                    // Ignores the text a string array's ToString produces, which would otherwise
                    // replace the rule.
                    if (value == "System.String[]") return;

                    SetProperty(ref _rule, value, () => rule);
                    // Choosing Join with no delimiter sets a comma.
                    if ((value == "Join") && string.IsNullOrEmpty(delimiter))
                    {
                        delimiter = ",";
                    }
                }
            }

            public string delimiter
            {
                get
                {
                    return _delimiter;
                }
                set
                {
                    // Quote characters are refused with an exception, because ToString wraps the
                    // delimiter in double quotes and rows are split only on unquoted commas.
                    if (value.IndexOfAny(new char[] { '\'', '"' }) >= 0)
                        throw new OverflowException();

                    SetProperty(ref _delimiter, value, () => delimiter);
                }
            }

            public List<MergeOption> list
            {
                get
                {
                    return _list;
                }
                set
                {
                    SetProperty(ref _list, value, () => list);
                }
            }

            /// <summary>
            /// Trims double quotes from the delimiter text, where # means none. It then builds the
            /// option list for the type and keeps rule_param when some option has that name,
            /// enabled or not. Any other name falls back to the first option, which is First for
            /// every type because enabled options come first in _merge_all order. Example: rule Foo
            /// on a text field becomes First, while rule Sum on a text field stays Sum although
            /// disabled.
            /// </summary>
            internal merge_rule(string rule_param, string del, esriFieldType t)
            {
                this.delimiter = del.Trim('"');
                if (delimiter == "#")
                    this.delimiter = string.Empty;


                foreach (var itm in filter_list(t))
                {
                    _list.Add(new MergeOption() { Name = itm[0], FullName = itm[1], Description = itm[2], Enabled = itm[3] != "0" });
                }
                this.NotifyPropertyChanged("list");



                var res = _list.SingleOrDefault(it => object.Equals(it.Name, rule_param));
                rule = res == null ? _list[0].Name : res.Name;

            }
            /// <summary>
            /// Every merge action as name, display name and description. Its order is the order of
            /// every option list and of Actions.
            /// </summary>
            internal static List<string[]> _merge_all = new List<string[]>{
                new string[]{ "First",  Geoprocessing.Controls.Properties.Resources.gpFieldMap_First, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_First },
                new string[]{ "Last", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Last, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Last },
                new string[]{ "Count", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Count, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Count },
                new string[]{ "Min", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Minimum, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Minimum },
                new string[]{ "Max", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Maximum, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Maximum},
                new string[]{ "Sum", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Sum, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Sum},
                new string[]{ "Mean", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Mean, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Mean},
                new string[]{ "StdDev", Geoprocessing.Controls.Properties.Resources.gpFieldMap_StandardDeviation, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Std},
                new string[]{ "Median", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Median, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Median},
                new string[]{ "Mode", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Mode, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Mode},
                new string[]{ "Join", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Join, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Concatenate},
                new string[]{ "Range", Geoprocessing.Controls.Properties.Resources.gpFieldMap_Range, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_Range}};
            /// <summary>
            /// Chooses the enabled actions per field type. Text allows First, Last, Min, Max, Count
            /// and Join; dates allow First, Last, Min, Max, Mean, Median and Mode; blob, raster and
            /// GUID allow only First and Last; all other types allow everything except Join. The
            /// returned list still holds all twelve actions.
            /// </summary>
            internal static List<string[]> filter_list(esriFieldType t)
            {
                switch (t)
                {
                    case esriFieldType.esriFieldTypeString:
                        {
                            return supported_list(null, new string[] { "First", "Last", "Min", "Max", "Count", "Join" });
                        }
                    case esriFieldType.esriFieldTypeDate:
                        {
                            return supported_list(null, new string[] { "First", "Last", "Min", "Max", "Mean", "Median", "Mode" });
                        }
                    case esriFieldType.esriFieldTypeBlob:
                    case esriFieldType.esriFieldTypeRaster:
                    case esriFieldType.esriFieldTypeGUID:
                        {
                            return supported_list(null, new string[] { "First", "Last" });
                        }
                    default:
                        {
                            return supported_list(new string[] { "Join" }, null);
                        }
                }
            }
            /// <summary>
            /// Gives each _merge_all entry a fourth element: "1" when it is in the kept set, "0"
            /// otherwise. The kept set is everything not in remove_list, or everything in
            /// keep_list. Enabled entries are then sorted first. The sort is stable, so for a text
            /// field the order is First, Last, Count, Min, Max, Join, then Sum, Mean, StdDev,
            /// Median, Mode, Range.
            /// </summary>
            internal static List<string[]> supported_list(string[] remove_list, string[] keep_list)
            {
                IEnumerable<string[]> col2 = null;
                var joinFunc = new Func<IEnumerable<string[]>, IEnumerable<string[]>, IEnumerable<string[]>>((col1, col2) =>
                {

                    return col1.Select(i =>
                    {

                        var v = i.ToList();
                        v.Add((col2.Any(t => t[0] == i[0])) ? "1" : "0");
                        return v.ToArray();
                    });
                });

                if (remove_list != null)
                {

                    col2 = _merge_all.Where(it => !remove_list.Contains(it[0]));
                }
                else

                {

                    col2 = _merge_all.Where(it => keep_list.Contains(it[0]));
                }

                return joinFunc(_merge_all, col2).OrderByDescending(arr => arr[3]).ToList();
            }

            /// <summary>
            /// An empty delimiter is written as #, any other wrapped in double quotes: First,# or
            /// Join,",".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},{1}", rule, string.IsNullOrEmpty(delimiter) ? "#" : $"\"{delimiter}\"");
            }

            internal class MergeOption
            {
                public string Name { get; set; }
                public string FullName { get; set; }
                public string Description { get; set; }
                public bool Enabled { get; set; }
            }
        }

        /// <summary>
        /// One source entry of a row: source path and value, the source field name, and the start
        /// and end positions of a text slice, written as path,field,start,end. It also holds the
        /// slice dialog's commands and the remove and move commands its row assigns.
        /// </summary>
        internal sealed class table_item : ViewModelBase
        {
            public string path { get; set; }
            public string value { get; set; }


            /// <summary>
            /// Fields of the entry's source; field_type looks the entry's field up here by name.
            /// </summary>
            public KeyValuePair<string, field>[] table_fields { get; set; }
            private string _field_name;
            private System.Windows.Media.SolidColorBrush _table_item_color;
            private bool isComboBoxClicked;

            public delegate void notify_parentHandler(object self);
            /// <summary>
            /// Raised when IsComboBoxClicked changes.
            /// </summary>
            public event notify_parentHandler notifyParent;

            public System.Windows.Media.SolidColorBrush table_item_color
            {
                get
                {
                    return _table_item_color;
                }

                set
                {
                    _table_item_color = value;
                    this.NotifyPropertyChanged("table_item_color");

                }
            }
            string src_value;
            public ICommand OnOK
            {
                get
                {
                    return new RelayCommand(OnOKExecute, () => { return true; });

                }
            }

            /// <summary>
            /// Confirms the slice window passed as parameter. With the window Tag "add", the
            /// positions are set back to the values captured when the popup opened. The matching
            /// entry in the current row's FieldListItems is then checked and the row's
            /// OnAddSourceTable runs with this entry. In every case the position properties are
            /// re-raised and the window closes.
            /// </summary>
            private void OnOKExecute(object o)
            {
                var w = o as Window;
                if ((string)w.Tag == "add")
                {
                    _pos_start = new param_local() { Name = "Start", Value = _pos_start_local.ToString() };
                    _pos_end = new param_local() { Name = "End", Value = _pos_end_local.ToString() };
                    var row = (w.Owner.DataContext as gpFieldMap)?.CurSel;


                    row.FieldListItems.Where(i => i.Key == this).FirstOrDefault().Value.CheckOn = true;
                    row.OnAddSourceTable.Execute(this);
                    if (row != null)
                        row.UpdateWarnings();
                }
                NotifyPropertyChanged("pos_start");
                NotifyPropertyChanged("pos_end");
                NotifyPropertyChanged("ShowPositions");
                w.Close();
            }
            /// <summary>
            /// Value of the source this entry came from; UpdateWarnings groups length sums by it.
            /// </summary>
            public string Src_Value
            {
                get
                {
                    return src_value;
                }

                set
                {
                    src_value = value;
                    NotifyPropertyChanged("Src_Value");
                }
            }

            public bool IsComboBoxClicked
            {
                get
                {
                    return isComboBoxClicked;
                }

                set
                {
                    isComboBoxClicked = value;
                    NotifyPropertyChanged("IsComboBoxClicked");
                    this.notifyParent?.Invoke(this);

                }
            }

            /// <summary>
            /// Closes the slice window and discards edits by recreating both positions from the
            /// values captured when the popup opened.
            /// </summary>
            public ICommand OnCancel
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        Window w = o as Window;
                        w.Close();
                        _pos_start = new param_local() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_TextStart, Value = _pos_start_local.ToString() };
                        _pos_end = new param_local() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_TextEnd, Value = _pos_end_local.ToString() };
                        NotifyPropertyChanged("pos_start");
                        NotifyPropertyChanged("pos_end");



                    }, () => { return true; }

                        );
                }
            }
            /// <summary>
            /// Opens the element's context menu anchored to the element itself. MoveItemUp and
            /// MoveItemDown below do exactly the same.
            /// </summary>
            public ICommand OnKeyDown
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        if (o is FrameworkElement element)
                        {
                            var ctx = element.ContextMenu;
                            ctx.PlacementTarget = element;
                            ctx.IsOpen = true;
                        }
                    }, () => { return true; }

                        );
                }
            }
            internal class param_local : simpleNumberT<int> { }
            /// <summary>
            /// -1 for both positions means the whole value without slicing.
            /// </summary>
            private param_local _pos_start = new param_local() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_TextStart, _value = "-1" };
            private param_local _pos_end = new param_local() { Name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_TextEnd, _value = "-1" };
            int _pos_start_local, _pos_end_local;
            /// <summary>
            /// Expects an object array holding the owner window and a row tag. It captures the
            /// current positions for OnCancel, which requires both to hold a number, then shows the
            /// slice window modally. Any other parameter shows nothing.
            /// </summary>
            public ICommand OpenSlicePopup
            {
                get
                {
                    return new RelayCommand((o) =>
                    {
                        if (o == null) { return; }
                        _pos_start_local = this._pos_start.ValueT.Value;
                        _pos_end_local = this._pos_end.ValueT.Value;
                        Window w = null;
                        if (o is object[] objs)
                        {
                            ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow win = objs[0] as ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow;
                            var tag_row = objs[1];
                            w = SliceWindowView(win, tag_row);

                        }
                        w?.ShowDialog();
                    }, () => { return true; });
                }
            }
            /// <summary>
            /// Builds a fixed-size tool window centred on its owner, the main window when none is
            /// given. Its content is the slice_content template taken from the resources of
            /// gpFieldMapProperties.xaml. The window's DataContext is this entry, so the template
            /// edits its positions and uses its OnOK and OnCancel.
            /// </summary>
            internal Window SliceWindowView(Window _parent, object tag_row)
            {
                ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow wnd_ds_name = new ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow();
                var eww = Application.LoadComponent(new Uri("/Geoprocessing.Controls;component/gpFieldMapProperties.xaml", UriKind.RelativeOrAbsolute)) as Window;
                var slice_temp = eww?.Resources["slice_content"] as DataTemplate;
                wnd_ds_name.ShowIconOnTitleBar = false;


                wnd_ds_name.SizeToContent = SizeToContent.WidthAndHeight;
                wnd_ds_name.MinHeight = 130;
                wnd_ds_name.MinWidth = 180;
                wnd_ds_name.Owner = _parent == null ? Application.Current.MainWindow : _parent;
                wnd_ds_name.ContentTemplate = slice_temp;
                wnd_ds_name.DataContext = this;
                wnd_ds_name.Title = Geoprocessing.Controls.Properties.Resources.gpFieldMap_Fields_SliceText;
                wnd_ds_name.ResizeMode = ResizeMode.NoResize;
                wnd_ds_name.WindowStyle = WindowStyle.ToolWindow;
                wnd_ds_name.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                wnd_ds_name.ShowInTaskbar = false;
                return wnd_ds_name;
            }

            public ICommand MoveItemUp
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        if (o is FrameworkElement element)
                        {
                            var ctx = element.ContextMenu;
                            ctx.PlacementTarget = element;
                            ctx.IsOpen = true;
                        }
                    }, () => { return true; }

                        );
                }
            }
            public ICommand MoveItemDown
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        if (o is FrameworkElement element)
                        {
                            var ctx = element.ContextMenu;
                            ctx.PlacementTarget = element;
                            ctx.IsOpen = true;
                        }
                    }, () => { return true; }

                        );
                }
            }
            /// <summary>
            /// type_name and field_type derive from the field name, so both are raised with it.
            /// </summary>
            public string field_name
            {
                get
                {
                    return _field_name;
                }
                set
                {
                    _field_name = value;
                    this.NotifyPropertyChanged("type_name");
                    this.NotifyPropertyChanged("field_name");
                    this.NotifyPropertyChanged("field_type");
                }
            }
            /// <summary>
            /// True only for a text source field with at least one position other than -1.
            /// Positions 0 and 49 are shown; -1 and -1 are not.
            /// </summary>
            public bool ShowPositions
            {
                get
                {
                    if (this.field_type == esriFieldType.esriFieldTypeString)
                    {
                        if (this.pos_start?.ValueT != -1 || this.pos_end?.ValueT != -1)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            public param_local pos_start
            {
                get
                {
                    return _pos_start;
                }
                set
                {
                    _pos_start = value;

                    this.NotifyPropertyChanged("pos_start");
                    this.NotifyPropertyChanged("ShowPositions");
                }
            }
            public param_local pos_end
            {
                get
                {
                    return _pos_end;
                }
                set
                {
                    _pos_end = value;
                    this.NotifyPropertyChanged("pos_end");
                    this.NotifyPropertyChanged("ShowPositions");
                }
            }


            public ICommand OnRm
            {
                get; internal set;
            }
            public ICommand OnMoveUp
            {
                get; internal set;
            }
            public ICommand OnMoveDown
            {
                get; internal set;
            }
            /// <summary>
            /// Looks the source field up by name with Single, so field_name must occur exactly once
            /// in table_fields. Without a field list the type is reported as long integer.
            /// </summary>
            public esriFieldType field_type
            {
                get
                {
                    if (this.table_fields != null)
                        return this.table_fields.Single(e => e.Key == this._field_name).Value.type;
                    return esriFieldType.esriFieldTypeInteger;
                }
            }
            /// <summary>
            /// Keyword of the source field's type from field._display_list.
            /// </summary>
            public string type_name
            {
                get
                {
                    return @field._display_list[field_type][0];
                }
            }
            /// <summary>
            /// Paths containing a comma are quoted, so the unquoted-comma split in parse_rows keeps
            /// them whole: C:\a,b\roads.shp becomes "C:\a,b\roads.shp",NAME,0,49. Positions are
            /// written as their raw text.
            /// </summary>
            public override string ToString()
            {
                if (path.IndexOf(',') < 0)
                    return $"{path},{_field_name},{pos_start.Value},{pos_end.Value}";
                return $"\"{path}\",{_field_name},{pos_start.Value},{pos_end.Value}";
            }

            /// <summary>
            /// Reorders the control's rows on drop, the same way FieldMapDropHandler.OnDrop does.
            /// OnDragOver sets no effects here.
            /// </summary>
            public class TableDropHandler : DropHandlerBase
            {
                gpFieldMap _vm;

                public TableDropHandler(gpFieldMap fieldMapViewModel)
                {
                    _vm = fieldMapViewModel;
                }

                public override void OnDragOver(DropInfo dropInfo)
                {
                }
                /// <summary>
                /// Accepts a drop only when there is drag info and a target item, and only when the
                /// dragged data and the visual target have the same runtime type.
                /// </summary>
                private bool CanAcceptData(DropInfo dropInfo)
                {
                    if (dropInfo.DragInfo == null
                        || dropInfo.VisualTargetItem == null
                        || dropInfo.DragInfo == null)
                        return false;

                    if (dropInfo.Data.GetType() != dropInfo.VisualTarget.GetType())
                    {
                        return false;
                    }

                    return true;
                }
                /// <summary>
                /// Moves the dropped rows to the insert index in a copy of Items, then installs the
                /// copy and rewrites Value.
                /// </summary>
                public override void OnDrop(DropInfo dropData)
                {
                    var src_obj = from i in dropData.Items select i.Data;
                    IEnumerable<row_item> ss = _vm.Items?.Intersect(src_obj.Cast<row_item>());
                    ObservableCollection<row_item> _items_cpy = new ObservableCollection<row_item>(_vm.Items);
                    if (ss.FirstOrDefault() != null)
                    {
                        int j = 0;
                        foreach (var i in ss)
                        {
                            int ndx = dropData.InsertIndex;
                            if (_vm.Items.IndexOf(i) < dropData.InsertIndex)
                            {
                                ndx = dropData.InsertIndex - 1;
                            }

                            _items_cpy.Move((_items_cpy.IndexOf(i)), ndx + j);
                            if (ndx != dropData.InsertIndex - 1)
                            {
                                j = j + 1;
                            }
                        }
                        _vm._rows = _items_cpy;
                        _vm.refresh();
                    }
                }
            }
        }
        /// <summary>
        /// One output field row: the field, its merge rule, the full ordered list of entries that
        /// refresh writes, and the subset for the source picked in the dialog. It also holds the
        /// state of the compact source popup and of the field search, and reports changes through
        /// notify_parent.
        /// </summary>
        internal class row_item : ViewModelBase
        {

            /// <summary>
            /// Entries of the compact popup; its view in FilteredSourceFields wraps this list.
            /// </summary>
            public List<src_items_check_list> SourceFieldsWithChecks { get; internal set; }
            /// <summary>
            /// Assigned by OnTogglePressed when the popup opens; Refresh re-runs whatever filter
            /// the view has.
            /// </summary>
            public ICollectionView FilteredSourceFields { get; set; }

            private src_item _selectedSource;
            /// <summary>
            /// Picking a source re-runs the popup view's filter, so the view must already exist.
            /// </summary>
            public src_item SelectedSource
            {
                get { return _selectedSource; }
                set
                {
                    _selectedSource = value;
                    NotifyPropertyChanged(nameof(SelectedSource));
                    FilteredSourceFields.Refresh();
                }
            }


            private string searchShortText;
            /// <summary>
            /// Every keystroke re-runs the popup view's filter, if the view exists.
            /// </summary>
            public string SearchShortText
            {
                get
                {
                    return searchShortText;
                }
                set
                {
                    searchShortText = value;
                    NotifyPropertyChanged(nameof(SearchShortText));
                    FilteredSourceFields?.Refresh();
                }
            }
            private bool _isPopupOpen;
            public bool IsPopupOpen
            {
                get => _isPopupOpen;
                set
                {
                    _isPopupOpen = value;
                    NotifyPropertyChanged(nameof(IsPopupOpen));
                }
            }
            public ICommand SelectSourceCommand
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        FilteredSourceFields.Refresh();
                    }, () =>
                    {
                        return true;
                    });
                }
            }

            /// <summary>
            /// Confirms the compact popup. For each checked entry a table entry is appended to
            /// tables, with slice 0 to length-1 for a text source of known length, and the source's
            /// tables_count is recomputed. The merge rule becomes the new baseline for cancel and
            /// warnings are updated. The parent is told to rewrite Value at once, and all checks
            /// are cleared for the next opening. The command is disabled while the merge rule is
            /// empty, and exceptions are swallowed.
            /// </summary>
            public ICommand OnOKApp_SHort
            {
                get
                {
                    return new RelayCommand(o =>
                        {
                            try
                            {
                                IsPopup_short_row = false;


                                if (o is System.Windows.Controls.Primitives.Popup p) p.IsOpen = false;
                                SourceFieldsWithChecks.Where(i => i.src_check.CheckOn).ForEachWithIndex((i, x) =>
                                {
                                    var start = new gpFieldMap.table_item.param_local() { Name = "Start", Value = "-1" };
                                    var end = new gpFieldMap.table_item.param_local() { Name = "End", Value = "-1" };
                                    // Looks up the source field by name to read its type and
                                    // length.
                                    var src_tbl_field = i.src.fields.Where(k => k.Key == i.field_name).Select(k => k.Value).FirstOrDefault();
                                    int src_tbl_field_length = -1;
                                    // A length of 50 gives 0 and 49; a length of -1, or text that
                                    // does not parse, keeps -1 and -1.
                                    if (src_tbl_field != null && src_tbl_field.type == esriFieldType.esriFieldTypeString && int.TryParse(src_tbl_field.length, out src_tbl_field_length) && src_tbl_field_length != -1)
                                    {
                                        start.Value = "0";
                                        end.Value = (src_tbl_field_length - 1).ToString();
                                    }

                                    // These entries get the short-popup remove and move commands,
                                    // which act on tables directly. Their path follows the same
                                    // rule as other entries: the path for sources without a layer,
                                    // ValueFromPath of the value for layers.
                                    var itm = new gpFieldMap.table_item()
                                    {
                                        value = i.src.value,
                                        path = (i.src.layer_id == 0) ? i.src.path.trim_pair_any() : ValueFromPath(i.src.value),
                                        Src_Value = i.src.value,
                                        field_name = i.field_name,
                                        table_fields = i.src.fields,
                                        table_item_color = i.src.src_color,
                                        pos_start = start,
                                        pos_end = end,
                                        OnRm = OnTableRmShort,
                                        OnMoveUp = OnTableMoveUpShort,
                                        OnMoveDown = OnTableMoveDownShort

                                    };
                                    tables.Add(itm);
                                    // Counts this row's entries from the source, matched by value
                                    // or path.
                                    i.src.tables_count = tables.Where(j => (j.value == i.src.value || j.path == i.src.path)).Count();

                                });
                                merge_rule_old = merge.rule;
                                UpdateWarnings();
                                // notify_parent must have a subscriber here. Whether the force
                                // flag triggers refresh at once depends on the handler the parent
                                // attached.
                                notify_parent.Invoke(this, true);
                                foreach (var i in SourceFieldsWithChecks)
                                {
                                    i.src_check.CheckOn = false;
                                }

                            }
                            catch
                            {
                            }
                        },
                            () =>
                            {
                                return !string.IsNullOrEmpty(merge.rule);
                            });
                }
            }
            /// <summary>
            /// Closes the popup and restores the merge rule saved when it opened, so a rule picked
            /// in the popup is undone. Checks are left as they are.
            /// </summary>
            public ICommand OnCancelApp_SHort
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        if (o is System.Windows.Controls.Primitives.Popup p) p.IsOpen = false;
                        merge.rule = merge_rule_old;
                        IsPopup_short_row = false;
                    }, () =>
                    {
                        return true;
                    });
                }
            }

            /// <summary>
            /// Index in the filtered view of the last clicked entry, used as the anchor for shift
            /// ranges; -1 until the first click.
            /// </summary>
            private int _lastIndex = -1;
            /// <summary>
            /// Handles a check box click on an entry of the compact popup. The entry's position is
            /// found by walking FilteredSourceFields, so indexes follow the filtered, displayed
            /// order, and an entry not in the view is ignored. With Shift held and an anchor set,
            /// the clicked entry's current state is copied to every entry from anchor to click
            /// inclusive; anchor 2 and click 5 set entries 2 through 5. The click then becomes the
            /// anchor.
            /// </summary>
            public ICommand CheckBoxClickCommand
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        var itm = o as src_items_check_list;
                        if (itm == null) return;

                        int clickedIndex = -1;
                        int j = 0;
                        foreach (var item in FilteredSourceFields)
                        {
                            if (item == itm) { clickedIndex = j; break; }
                            j++;
                        }
                        if (clickedIndex == -1) return;

                        // If user is holding Shift, apply the new state to everything between _lastIndex and clickedIndex
                        bool isMultiSelect = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
                        var newState = itm.src_check.CheckOn;
                        if (isMultiSelect && _lastIndex >= 0)
                        {
                            int start = Math.Min(_lastIndex, clickedIndex);
                            int end = Math.Max(_lastIndex, clickedIndex);

                            int k = 0;
                            foreach (src_items_check_list item in FilteredSourceFields)
                            {
                                if (k >= start && k <= end)
                                {
                                    item.src_check.CheckOn = newState;
                                }
                                k++;
                            }
                        }

                        _lastIndex = clickedIndex;
                    }, () =>
                     {
                         return true;
                     }
                );
                }
            }
            /// <summary>
            /// Field search over the source field list: the predicate below, the snapshot taken
            /// when searching starts, and the search text.
            /// </summary>
            private Func<string, bool> _filter;
            private IReadOnlyList<KeyValuePair<table_item, src_itemCheck>> _fieldsCacheList;
            private string _lastSearchedFields;
            private table_item rightPaneListSelectedItem;
            private Func<string, bool> filter => _filter;



            /// <summary>
            /// Backing field, read and written directly by the parent to skip IsSelected's side
            /// effects.
            /// </summary>
            internal bool _isSelected = false;
            /// <summary>
            /// True while the row has no source entry. It is set for rows added empty and when the
            /// selected source's list becomes empty through removal, and cleared when an entry is
            /// added.
            /// </summary>
            internal bool isNew = false;
            public field field
            {
                get;
                internal set;
            }
            public merge_rule merge
            {
                get;
                internal set;
            }

            public bool IsPopup_short_row
            {
                get { return _isPopupShortRow; }
                set
                {

                    _isPopupShortRow = value;
                    NotifyPropertyChanged("IsPopup_short_row");
                }
            }
            public delegate void notify_parentHandler(object self, bool forceUpdate = false);
            /// <summary>
            /// Subscribers differ. parse_rows attaches row_Changed, which honours forceUpdate;
            /// OnAddOutputField always forces; OnOKApp never does. Invoking the event with no
            /// subscriber throws, so every row that reports must be wired.
            /// </summary>
            public event notify_parentHandler notify_parent;

            private bool _isPopupShortRow = false;
            private bool isrowEditable = true;
            private bool _isVisible = true;
            /// <summary>
            /// Full ordered entry list written by ToString.
            /// </summary>
            private ObservableCollection<table_item> _tables;
            /// <summary>
            /// Entries of the selected source only. They are the same objects as in _tables, and
            /// Tables_lst_CollectionChanged copies every change back.
            /// </summary>
            private ObservableCollection<table_item> _tables_lst;
            public ObservableCollection<table_item> tables
            {
                get
                {
                    return _tables;
                }
                internal set
                {
                    _tables = value;
                    this.NotifyPropertyChanged("tables");
                }
            }
            /// <summary>
            /// Assigning the list rewires every entry to this row's remove and move commands that
            /// work on tables_lst.
            /// </summary>
            public ObservableCollection<table_item> tables_lst
            {
                get
                {
                    return _tables_lst;
                }
                internal set
                {
                    _tables_lst = value;
                    foreach (var _t in _tables_lst)
                    {
                        _t.OnRm = OnTableRm;
                        _t.OnMoveUp = OnTableMoveUp;
                        _t.OnMoveDown = OnTableMoveDown;
                    }

                    this.NotifyPropertyChanged("tables_lst");
                }
            }
            void It_notifyParent(object self)
            {

            }
            /// <summary>
            /// Gates OnRename; parse_rows sets it false when the schema is locked.
            /// </summary>
            public bool IsRowEditable
            {
                get => isrowEditable;
                set { isrowEditable = value; this.NotifyPropertyChanged("IsRowEditable"); }
            }
            public table_item RightPaneListSelectedItem
            {
                get => rightPaneListSelectedItem;
                set { rightPaneListSelectedItem = value; this.NotifyPropertyChanged("RightPaneListSelectedItem"); }
            }
            /// <summary>
            /// The first search after an empty one snapshots the current field list into
            /// _fieldsCacheList, so later filters narrow the full list.
            /// </summary>
            public string SearchTextFields
            {
                get
                {
                    return _lastSearchedFields;
                }
                set
                {
                    if (string.IsNullOrEmpty(_lastSearchedFields))
                    {
                        _fieldsCacheList = FieldListItems;
                    }
                    _lastSearchedFields = value;
                    update_filter(make_filter());
                }
            }
            /// <summary>
            /// Drops the built field list, so FieldListItems rebuilds it from the snapshot with the
            /// new filter.
            /// </summary>
            private void update_filter(Func<string, bool> filter)
            {
                _filter = filter;
                fieldListItems = null;
                NotifyPropertyChanged("FieldListItems");
            }
            /// <summary>
            /// Case-insensitive substring test on source field names; null when the text is empty.
            /// </summary>
            internal Func<string, bool> make_filter()
            {
                if (String.IsNullOrEmpty(_lastSearchedFields))
                {
                    return null;
                }
                return it => it.Contains(_lastSearchedFields, StringComparison.CurrentCultureIgnoreCase);
            }
            /// <summary>
            /// Cancels a rename by putting back the name cached when editing started, through the
            /// validating setter. It then leaves edit mode, which notifies the parent, and returns
            /// focus to the list item passed as parameter.
            /// </summary>
            public ICommand OnEsc
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        this.field.name = this.field.cache_name;
                        IsEditing = false;
                        if (o is ListBoxItem item) item.Focus();
                    }, () =>
                    {
                        return true;
                    });
                }
            }
            /// <summary>
            /// Removes the entry from tables, updates warnings and has the parent rewrite Value.
            /// Exceptions are swallowed.
            /// </summary>
            public ICommand OnTableRmShort
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        try
                        {
                            if (o is table_item t)
                            {
                                tables.Remove(t);
                                UpdateWarnings();
                                notify_parent.Invoke(this, true);
                            }
                        }
                        catch
                        {
                        }
                    }, () =>
                    {
                        return true;
                    });
                }
            }
            /// <summary>
            /// Swaps the entry with the one before it in tables. The first entry, or one not found,
            /// is left alone.
            /// </summary>
            public ICommand OnTableMoveUpShort
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        try
                        {
                            if (o is table_item t)
                            {

                                var _tbl_idx = tables.IndexOf(t);
                                if ((_tbl_idx == -1) || (_tbl_idx == 0)) return;
                                tables.Move(_tbl_idx, _tbl_idx - 1);
                                notify_parent.Invoke(this, true);

                            }
                        }
                        catch
                        {
                        }
                    }, () =>
                    {
                        return true;
                    });
                }
            }
            /// <summary>
            /// Swaps the entry with the one after it. The last entry, or one not found, is left
            /// alone.
            /// </summary>
            public ICommand OnTableMoveDownShort
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        try
                        {
                            if (o is table_item t)
                            {

                                var _tbl_idx = tables.IndexOf(t);
                                if ((_tbl_idx == -1) || (_tbl_idx == tables.Count - 1)) return;
                                tables.Move(_tbl_idx, _tbl_idx + 1);
                                notify_parent.Invoke(this, true);

                            }
                        }
                        catch
                        {
                        }
                    }, () =>
                    {
                        return true;
                    });
                }
            }
            /// <summary>
            /// Removes the entry from the selected source's list. That change, and the explicit
            /// rebuild that follows, remove every entry of the selected source from tables and
            /// append tables_lst again, so this source's entries end up at the end of tables.
            /// Example: with tables A1, B1, A2 and source A selected, removing A1 leaves B1, A2.
            /// The source count and warnings are updated afterwards.
            /// </summary>
            public ICommand OnTableRm
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        var t = (o as table_item);
                        _tables_lst.Remove(t);
                        isNew = _tables_lst.Count == 0;
                        if (SourceTableSelectedItm != null)
                        {
                            tables.Where(it => it.value == SourceTableSelectedItm.value || it.path == SourceTableSelectedItm.path).ToList().ForEach(i => { tables.Remove(i); });
                            tables_lst.ToList().ForEach(t => { tables.Add(t); });
                            SourceTableSelectedItm.tables_count = tables_lst.Where(it => it.value == SourceTableSelectedItm.value || it.path == SourceTableSelectedItm.path).Count();
                        }
                        NotifyPropertyChanged("tables");
                        UpdateWarnings();
                    }, () =>
                    {
                        return true;
                    });
                }
            }
            /// <summary>
            /// Moves the entry up within tables_lst. The collection change rewrites tables with
            /// this source's entries at the end in their new order, and the parent is notified
            /// without forcing.
            /// </summary>
            public ICommand OnTableMoveUp { get => new RelayCommand(o => { table_item t = o as table_item; if (t != null) { var _tbl_idx = _tables_lst.IndexOf(t); if ((_tbl_idx == -1) || (_tbl_idx == 0)) return; tables_lst.Move(_tbl_idx, _tbl_idx - 1); notify_parent.Invoke(this, false); } }, () => true); }
            /// <summary>
            /// Moves the entry down, with the same effect on tables.
            /// </summary>
            public ICommand OnTableMoveDown { get => new RelayCommand(o => { table_item t = o as table_item; if (t != null) { var _tbl_idx = _tables_lst.IndexOf(t); if ((_tbl_idx == -1) || (_tbl_idx == _tables_lst.Count - 1)) return; tables_lst.Move(_tbl_idx, _tbl_idx + 1); notify_parent.Invoke(this, false); } }, () => true); }
            /// <summary>
            /// Commands assigned by the parent when it builds the row; null unless set.
            /// </summary>
            public ICommand OnMoveUp { get; internal set; }
            public ICommand OnMoveDown { get; internal set; }
            public ICommand OnMove2Top { get; internal set; }
            public ICommand OnMove2Bottom { get; internal set; }
            public ICommand OnRm { get; internal set; }
            public ICommand OnEdit { get; internal set; }
            public ICommand MouseEnter { get; internal set; }
            public ICommand MouseLeave { get; internal set; }
            /// <summary>
            /// Starts renaming when the row is editable, caching the name so OnEsc can restore it.
            /// </summary>
            public ICommand OnRename
            {
                get => new RelayCommand(() => { this.field.cache_name = this.field.name; IsEditing = true; }, () => IsRowEditable, false, false);
            }
            /// <summary>
            /// Ends a rename on focus loss. Leaving edit mode already notifies the parent, which is
            /// then notified once more without forcing.
            /// </summary>
            public void LostFocus()
            {
                if (IsEditing)
                {
                    IsEditing = false;
                    notify_parent.Invoke(this, false);
                }
            }

            /// <summary>
            /// While true, the merge rule is enabled even with fewer than two entries.
            /// </summary>
            internal bool force_merge = true;
            private string _warningMsg = string.Empty;

            public string WarningMsg
            {
                get
                {
                    return _warningMsg;
                }
                set
                {
                    _warningMsg = value; NotifyPropertyChanged("WarningMsg");
                }
            }

            private bool showWarning;
            public bool ShowWarning
            {
                get { return showWarning; }
                set { showWarning = value; NotifyPropertyChanged("ShowWarning"); }
            }

            private bool _isEditing;
            /// <summary>
            /// Setting false always invokes notify_parent, even when the value did not change. The
            /// property is raised twice, once by SetProperty and once explicitly.
            /// </summary>
            public bool IsEditing
            {
                get => _isEditing;
                set
                {
                    SetProperty(ref _isEditing, value, () => IsEditing);

                    NotifyPropertyChanged("IsEditing");

                    // If IsEditing was set to false, we should update the rows, as we may have a new name
                    if (value == false)
                        this.notify_parent(true);
                }
            }

            private src_item sourceTableSelectedItm;

            /// <summary>
            /// Choosing a source for the dialog's source pane clears the field search text.
            /// FieldListItems is rebuilt from the source's shared checks, excluding geometry, each
            /// wrapped in a new table_item with an empty path. tables_lst becomes this row's
            /// entries for that source, matched by value or path. The handler is detached from the
            /// old list before the new one is attached, so only the current list copies its changes
            /// into tables. A null source only clears the search text, and the search predicate
            /// itself is not cleared.
            /// </summary>
            public src_item SourceTableSelectedItm
            {
                get
                {
                    return sourceTableSelectedItm;
                }
                set
                {
                    SetProperty(ref sourceTableSelectedItm, value, () => SourceTableSelectedItm);
                    _lastSearchedFields = string.Empty;
                    NotifyPropertyChanged("SearchTextFields");
                    if (SourceTableSelectedItm != null)
                    {

                        // Assigned to the backing field, so the explicit FieldListItems
                        // notification below is what updates the view.
                        fieldListItems =
                            SourceTableSelectedItm.valCheck
                             .Where(i => i.Value.type != esriFieldType.esriFieldTypeGeometry)
                             .Select(i => new KeyValuePair<table_item, src_itemCheck>(new table_item() { field_name = i.Key, table_fields = sourceTableSelectedItm.fields, path = "", value = SourceTableSelectedItm.value, Src_Value = SourceTableSelectedItm.value }, i.Value)).ToList();
                        var source_tables_selected = _tables.Where(it => it.value == sourceTableSelectedItm.value || it.path == SourceTableSelectedItm.path);
                        if (tables_lst != null) tables_lst.CollectionChanged -= Tables_lst_CollectionChanged;
                        tables_lst = new ObservableCollection<table_item>(source_tables_selected);
                        tables_lst.CollectionChanged += Tables_lst_CollectionChanged;
                        NotifyPropertyChanged("FieldListItems");
                        NotifyPropertyChanged("tables_lst");
                    }
                }
            }

            /// <summary>
            /// Keeps tables in step with tables_lst. It removes every entry of the selected source
            /// and appends tables_lst in its order, placing that source's entries last. Example:
            /// tables A1, B1, A2 with tables_lst reordered to A2, A1 give B1, A2, A1.
            /// </summary>
            internal void Tables_lst_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                tables.Where(it => it.value == SourceTableSelectedItm.value || it.path == SourceTableSelectedItm.path).ToList().ForEach(i => { tables.Remove(i); });
                tables_lst.ToList().ForEach(t => { tables.Add(t); });
            }
            /// <summary>
            /// Sets at most one warning. A row with no entries gets the unmatched warning. For a
            /// text output field whose first parameter, the length, parses as a number, string
            /// source entries with an end position are grouped by Src_Value. Each group's slice
            /// widths are summed as end minus start plus one, with a start of -1 counting as 0, and
            /// any sum above the output length gives the length warning. Example: length 10 with
            /// two entries 0 to 5 from one source sums to 12 and warns.
            /// </summary>
            internal void UpdateWarnings()
            {
                WarningMsg = "";
                ShowWarning = false;
                int field_val = -1;

                if (this.tables.Count == 0)
                {
                    ShowWarning = true;
                    WarningMsg = Properties.Resources.gpFieldMap_Action_UnmatchedWarning;
                    return;
                }


                if (this.field.type == esriFieldType.esriFieldTypeString && int.TryParse(this.field.props[0].Value, out field_val))
                {

                    var msg = this.tables
                        .Where(i => i.field_type == esriFieldType.esriFieldTypeString && i.pos_end.ValueT != -1)
                        .GroupBy(i => i.Src_Value)
                        .Select(g => new
                        {
                            SrcValue = g.Key,
                            Sum = g.Sum(i => { int? start = (i.pos_end.ValueT == -1) ? 0 : i.pos_end.ValueT; int? end = (i.pos_start.ValueT == -1) ? 0 : i.pos_start.ValueT; if (start == null || end == null) return null; return (start - end + 1); })
                        })
                        .Any(g => g.Sum > field_val);
                    if (msg == true)
                    {
                        WarningMsg = Properties.Resources.gp_FmLengthWarning;
                        ShowWarning = true;

                    }


                }
            }
            List<KeyValuePair<table_item, src_itemCheck>> fieldListItems;

            /// <summary>
            /// Built lazily from the field snapshot, filtered by name when a search is active; a
            /// null backing field means rebuild.
            /// </summary>
            public List<KeyValuePair<table_item, src_itemCheck>> FieldListItems
            {
                get
                {
                    if (fieldListItems == null)
                    {
                        if (filter != null)
                            fieldListItems = _fieldsCacheList.Where(it => filter(it.Key.field_name)).ToList();
                        else
                            fieldListItems = _fieldsCacheList.ToList();
                    }

                    return fieldListItems;
                }
                set
                {
                    SetProperty(ref fieldListItems, value, () => FieldListItems);
                }
            }


            /// <summary>
            /// Sources of the value. Rows share the src_item objects, so tables_count reflects the
            /// last row that recomputed it.
            /// </summary>
            public List<src_item> SourceTables { get; internal set; }
            bool _isPopup = false;
            /// <summary>
            /// Closing the add-source popup clears every check in every source's valCheck by
            /// writing _checkOn directly, which raises no change notification.
            /// </summary>
            public bool IsPopup
            {
                get
                {
                    return _isPopup;
                }
                set
                {
                    if (SetProperty(ref _isPopup, value, () => IsPopup))
                        if (!value)
                        {
                            SourceTables?.ForEach((it) => { foreach (var i in it.valCheck) { i.Value._checkOn = false; } });
                        }
                }
            }
            /// <summary>
            /// Does the same rebuild as the SourceTableSelectedItm setter, but for the source
            /// passed as parameter. It does not store that source, set Src_Value on the new
            /// entries, or clear the search text.
            /// </summary>
            public ICommand SelectedItemChangedCommand
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        var sourceTableSelectedItm = (o as src_item);
                        if (sourceTableSelectedItm != null)
                        {

                            fieldListItems =
                                sourceTableSelectedItm.valCheck
                                .Where(i => i.Value.type != esriFieldType.esriFieldTypeGeometry)
                                .Select(i => new KeyValuePair<table_item, src_itemCheck>(new table_item() { field_name = i.Key, table_fields = sourceTableSelectedItm.fields, path = "", value = sourceTableSelectedItm.value }, i.Value)).ToList();
                            var source_tables_selected = _tables.Where(it => it.value == sourceTableSelectedItm.value || it.path == sourceTableSelectedItm.path);
                            if (tables_lst != null) tables_lst.CollectionChanged -= Tables_lst_CollectionChanged;
                            tables_lst = new ObservableCollection<table_item>(source_tables_selected);

                            tables_lst.CollectionChanged += Tables_lst_CollectionChanged;
                            NotifyPropertyChanged("FieldListItems");
                            NotifyPropertyChanged("tables_lst");
                        }
                    }, () =>
                    {
                        return true;
                    });
                }
            }

            /// <summary>
            /// Opens the add-source popup.
            /// </summary>
            public ICommand OnShow_AddSource
            {
                get
                {
                    return new RelayCommand(() => { IsPopup = true; }, () => { return true; }, false);
                }
            }
            /// <summary>
            /// Adds a source field to the row for the selected source. The field comes from the
            /// parameter or, without one, from the first checked entry in FieldListItems, which is
            /// unchecked; with none checked nothing happens. A new entry copies the positions,
            /// takes the source colour, path rule and this row's remove and move commands, and is
            /// added to tables_lst, whose change handler copies it into tables. Then the source
            /// count is set, isNew is cleared, the parent is notified without forcing, warnings are
            /// updated and the popup closes. Exceptions are swallowed.
            /// </summary>
            public ICommand OnAddSourceTable
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        try
                        {
                            var itm = o as table_item;
                            if (itm == null)
                            {
                                var unselected = FieldListItems.Where(i => i.Value.CheckOn).FirstOrDefault();
                                // FirstOrDefault on KeyValuePair items yields the default pair,
                                // with null key and value, when nothing is checked; this
                                // comparison detects that case.
                                if (unselected.Equals(new KeyValuePair<table_item, src_itemCheck>())) return;
                                itm = unselected.Key;
                                unselected.Value.CheckOn = false;
                            }


                            if (itm != null && SourceTableSelectedItm != null)
                            {



                                var res_start = itm.pos_start.Value;
                                var res_end = itm.pos_end.Value;
                                var tst = this.SourceTableSelectedItm.fields.Where(i => i.Key == itm.field_name).FirstOrDefault();
                                // A text field with a known length sets the slice to the whole field, 0..length-1.
                                if (tst.Value != null && tst.Value.IsStringType && tst.Value.length != "-1")
                                {
                                    res_start = "0";
                                    res_end = ((int.Parse(tst.Value.length)) - 1).ToString();
                                }

                                table_item st = new table_item()
                                {
                                    value = this.SourceTableSelectedItm.value,
                                    Src_Value = this.SourceTableSelectedItm.value,
                                    path = SourceTableSelectedItm.layer_id == 0 ? SourceTableSelectedItm.path.trim_pair_any() : ValueFromPath(SourceTableSelectedItm.value),
                                    field_name = itm.field_name,
                                    table_fields = itm.table_fields,
                                    table_item_color = SourceTableSelectedItm.src_color,
                                    pos_start = new table_item.param_local() { Name = itm.pos_start.Name, Value = res_start },
                                    pos_end = new table_item.param_local() { Name = itm.pos_end.Name, Value = res_end }
                                    , OnRm = OnTableRm
                                    , OnMoveUp = OnTableMoveUp
                                    , OnMoveDown = OnTableMoveDown

                                };
                                tables_lst.Add(st);
                                // tables_lst holds only this source's entries, so its count is the
                                // source's count for this row.
                                SourceTableSelectedItm.tables_count = tables_lst.Count();

                                isNew = false;

                                notify_parent.Invoke(this);

                                UpdateWarnings();
                                IsPopup = false;
                            }
                        }
                        catch
                        {

                        }


                    }, () =>
                    {
                        return true;
                    });
                }
            }
            /// <summary>
            /// Writes the field, the merge rule and each entry, comma-separated, in the part layout
            /// parse_rows reads: POP "Population" true true false 4 Long 0
            /// 0,Sum,#,C:\data\a.shp,POP,-1,-1. A row without entries ends after the merge rule.
            /// </summary>
            public override string ToString()
            {
                if (tables == null || tables.Count == 0)
                {

                    return string.Format("{0},{1}", field?.ToString(), merge?.ToString());
                }
                else
                {
                    return string.Format("{0},{1},{2}", field?.ToString(), merge?.ToString(), string.Join(",", tables));
                }
            }
            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }
                set
                {
                    SetProperty(ref _isSelected, value, () => IsSelected);

                    // If losing focus of list item and in edit mode, call exit edit mode
                    if (value == false && IsEditing == true)
                        IsEditing = false;
                }
            }
            /// <summary>
            /// Set by the Items getter from the search filter; hidden rows stay in the row
            /// collection.
            /// </summary>
            public bool IsVisible
            {
                get
                {
                    return _isVisible;
                }
                set
                {
                    SetProperty(ref _isVisible, value, () => IsVisible);
                }
            }
            /// <summary>
            /// Enabled when force_merge is set or the row has more than one entry.
            /// </summary>
            public bool EnableMergeRoule
            {
                get
                {
                    return force_merge || this.tables.Count() > 1;
                }
            }

            /// <summary>
            /// Leaves field, merge and tables unset for the creator to assign. The placeholder in
            /// Refresh_sources and the check-list wrappers in Refresh_Checks_Actions leave some of
            /// them unset.
            /// </summary>
            public row_item()
            {


            }
            /// <summary>
            /// Rule restored by OnCancelApp_SHort. It is set when the compact popup opens and again
            /// after the popup confirms.
            /// </summary>
            internal string merge_rule_old = "";
        }


        private FieldMapDropHandler fieldMapDropHandler;
        /// <summary>
        /// Drop handler for reordering rows.
        /// </summary>
        public FieldMapDropHandler DropHandler
        {
            get
            {
                return fieldMapDropHandler;
            }
        }

        private TableDropHandler tableDropHandler;
        /// <summary>
        /// Drop handler for reordering a row's entries; it also serves as their drag source.
        /// </summary>
        public TableDropHandler TableDropHandle
        {
            get
            {
                return tableDropHandler;
            }
        }
        /// <summary>
        /// Reorders rows dragged within the row list.
        /// </summary>
        public class FieldMapDropHandler : DropHandlerBase
        {
            gpFieldMap _vm;

            public FieldMapDropHandler(gpFieldMap fieldMapViewModel)
            {
                _vm = fieldMapViewModel;
            }

            /// <summary>
            /// Shows an insert marker and allows the drop only when CanAcceptData agrees; otherwise
            /// no effects are set.
            /// </summary>
            public override void OnDragOver(DropInfo dropInfo)
            {
                if (CanAcceptData(dropInfo))
                {
                    dropInfo.Effects = DragDropEffects.All;

                    dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                }
            }
            /// <summary>
            /// When the drag was started by this control's StartDrag, which stores the visual
            /// source as data, the type test passes only for a drop onto the same kind of control.
            /// </summary>
            private bool CanAcceptData(DropInfo dropInfo)
            {
                // First validate whether the DragInfo is null
                if (dropInfo.DragInfo == null
                    || dropInfo.VisualTargetItem == null
                    || dropInfo.DragInfo == null)
                    return false;

                if (dropInfo.Data.GetType() != dropInfo.VisualTarget.GetType())
                {
                    return false;
                }

                return true;
            }
            /// <summary>
            /// Moves the dragged rows, in their Items order, to the insert index in a copy of
            /// Items. A row above the index lands just before it: with A, B, C, D and A dropped at
            /// index 3, A goes to 2, giving B, C, A, D. A row below the index goes to the index,
            /// and later dragged rows follow after it: D dropped at 1 gives A, D, B, C. The copy
            /// then replaces _rows and Value is rewritten.
            /// </summary>
            public override void OnDrop(DropInfo dropData)
            {
                var src_obj = from i in dropData.Items select i.Data as row_item;
                // Intersect keeps the dragged rows that are in Items, in the order of Items.
                IEnumerable<row_item> ss = _vm.Items?.Intersect(src_obj.Cast<row_item>());
                System.Collections.ObjectModel.ObservableCollection<Geoprocessing.Controls.gpFieldMap.row_item> _items_cpy = new System.Collections.ObjectModel.ObservableCollection<row_item>(_vm.Items);
                if (ss.FirstOrDefault() != null)
                {
                    int j = 0;
                    foreach (var i in ss)
                    {
                        int ndx = dropData.InsertIndex;
                        if (_vm.Items.IndexOf(i) < dropData.InsertIndex)
                        {
                            ndx = dropData.InsertIndex - 1;
                        }

                        _items_cpy.Move((_items_cpy.IndexOf(i)), ndx + j);
                        if (ndx != dropData.InsertIndex - 1)
                        {
                            j = j + 1;
                        }
                    }
                    _vm._rows = _items_cpy;
                    _vm.refresh();
                }
            }
        }

        /// <summary>
        /// Drags a row's table entries and accepts drops back within the same list.
        /// </summary>
        public class TableDropHandler : DropHandlerBase, IDragSource
        {

            /// <summary>
            /// The dragged entry becomes the data, and the list it came from is remembered, so
            /// drops are accepted only back into that list.
            /// </summary>
            public void StartDrag(DragInfo dragInfo)
            {

                dragInfo.Data = dragInfo.SourceItem;
                _visual_source = dragInfo.VisualSource;
                { dragInfo.Effects = DragDropEffects.Move; }
            }

            gpFieldMap _vm;
            private UIElement _visual_source;
            public TableDropHandler(gpFieldMap fieldMapViewModel)
            {
                _vm = fieldMapViewModel;
            }
            public override void OnDragOver(DropInfo dropInfo)
            {
                if (CanAcceptData(dropInfo))
                {
                    dropInfo.Effects = DragDropEffects.Move;

                    dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                }
            }
            /// <summary>
            /// Accepts only a table_item dropped into the list it came from. As a side effect it
            /// makes current the row whose entries equal the target list item by item, so OnDrop
            /// knows which row to change. If no row matches, CurSel becomes null.
            /// </summary>
            private bool CanAcceptData(DropInfo dropInfo)
            {




                if (!(dropInfo.Data is table_item t1)) return false;
                if (this._visual_source == dropInfo.VisualTarget)
                {
                    var target_table_items = dropInfo.TargetCollection.Cast<table_item>().ToList();
                    var it = _vm.Items.FirstOrDefault(r => r.tables.Count == target_table_items.Count && r.tables.SequenceEqual(target_table_items));
                    _vm.CurSel = it;
                    return true;
                }

                return false;
            }
            /// <summary>
            /// On the UI dispatcher, finds the dragged entry in the current row by field name,
            /// taking the first with that name. It clamps the insert index to the last position and
            /// moves the entry there; Value is rewritten later through _last_refresh. Example:
            /// entries X, Y, Z with X dropped at index 3 give Y, Z, X.
            /// </summary>
            public override void OnDrop(DropInfo dropData)
            {

                Application.Current.Dispatcher.Invoke(() =>
                {
                    var target_table_items = dropData.TargetCollection.Cast<table_item>().ToList();

                    var res = _vm.CurSel.tables.FirstOrDefault(t => t.field_name == (dropData.Data as table_item).field_name);
                    int _tbl_idx1 = _vm.CurSel.tables.IndexOf(res);
                    var _tbl_idx2 = dropData.InsertIndex;
                    if (_tbl_idx2 > _vm.CurSel.tables.Count - 1)
                        _tbl_idx2 = _vm.CurSel.tables.Count - 1;
                    _vm.CurSel.tables.Move(_tbl_idx1, _tbl_idx2);
                    _vm._last_refresh = true;
                });
            }
        }
        /// <summary>
        /// Turns dragging off while the pointer is over the element bound to this command;
        /// MouseLeaveCmd turns it back on.
        /// </summary>
        public ICommand MouseEnterCmd
        {
            get => new RelayCommand(o => { AllowDrag = false; }, () => { return true; });
        }
        public ICommand MouseLeaveCmd
        {
            get => new RelayCommand(o => { AllowDrag = true; }, () => { return true; });
        }
        /// <summary>
        /// Starts renaming only when exactly one row is selected, caching its name for OnEsc.
        /// Disabled while the schema is locked.
        /// </summary>
        public ICommand OnRename
        {
            get => new RelayCommand(() =>
            {
                var src = Items.Where(i => i.IsSelected);
                if (src.FirstOrDefault() == null || src.Count() > 1) return;
                var itm = src.First();
                itm.field.cache_name = itm.field.name;
                itm.IsEditing = true;
            }, () =>
            {
                return !IsSchemaLocked;
            }, true);
        }
        /// <summary>
        /// Removes the row passed as parameter, or every selected row when there is none, and
        /// rewrites Value at once. Disabled while the schema is locked.
        /// </summary>
        public ICommand OnRmField
        {
            get => new RelayCommand(p =>
            {
                var row = p as row_item;
                if (row != null)
                {
                    _rows.Remove(row);
                    notify(() => Items);
                }
                else
                {
                    Items.Where(i => i.IsSelected).ToList().ForEach((it) => _rows.Remove(it));
                }
                notify(() => Items);
                refresh();
            }, () =>
            {
                return !IsSchemaLocked;
            }, true);
        }
        /// <summary>
        /// Removes every selected row and rewrites Value.
        /// </summary>
        public ICommand OnRmSelectedFields
        {
            get => new RelayCommand(() =>
            {

                Items.Where(i => i.IsSelected).ToList().ForEach((it) => _rows.Remove(it));
                refresh();
            }, () =>
            {
                return !IsSchemaLocked;
            }, true);
        }



        /// <summary>
        /// Moves the selected rows to the top and keeps their order by moving them in reverse. With
        /// A, B, C, D and B, D selected, D goes first, then B, giving B, D, A, C.
        /// </summary>
        public ICommand Move2TopCmd
        {
            get
            {
                return new RelayCommand(() =>
                {
                    foreach (var i in _rows.Where(it => it.IsSelected).Reverse().ToList())
                    {
                        var _idx = _rows.IndexOf(i);
                        _rows.Move(_idx, 0);
                    }
                    notify(() => Items);
                    _last_refresh = true;
                }, true);
            }


        }
        /// <summary>
        /// Moves the current row up one place and keeps it current. It runs only with exactly one
        /// row selected, and the top row stays put.
        /// </summary>
        public ICommand MoveUpCmd
        {
            get
            {
                return new RelayCommand(() =>
                {
                    var _idx = _rows.IndexOf(_cursel);
                    if ((_idx == -1) || (_idx == 0)) return;
                    _rows.Move(_idx, _idx - 1);
                    CurSel = _rows[_idx - 1];
                    notify(() => Items);
                    _last_refresh = true;
                }, () =>
                {
                    return _rows.Where(i => i.IsSelected).Count() == 1;
                });
            }
        }
        /// <summary>
        /// Moves the current row down one place; the bottom row stays put.
        /// </summary>
        public ICommand MoveDownCmd
        {
            get
            {
                return new RelayCommand(() =>
                {
                    var _idx = _rows.IndexOf(_cursel);
                    if ((_idx == -1) || (_idx == _rows.Count - 1)) return;
                    _rows.Move(_idx, _idx + 1);
                    CurSel = _rows[_idx + 1];
                    notify(() => Items);
                    _last_refresh = true;
                }, () =>
                {
                    return _rows.Where(i => i.IsSelected).Count() == 1;
                });
            }
        }
        /// <summary>
        /// Moves the selected rows to the bottom in list order, which keeps their order. A, B, C, D
        /// with A and C selected gives B, D, A, C.
        /// </summary>
        public ICommand Move2BottomCmd
        {
            get
            {
                return new RelayCommand(() =>
                {
                    foreach (var i in _rows.Where(it => it.IsSelected).ToList())
                    {
                        var _idx = _rows.IndexOf(i);
                        _rows.Move(_idx, _rows.Count - 1);
                    }
                    notify(() => Items);
                    _last_refresh = true;
                }, true);
            }


        }

        /// <summary>
        /// Remembers the folder of the browse dialog's selected parent, as output location in save
        /// mode and as input location otherwise.
        /// </summary>
        private void SaveLocation(ArcGIS.Desktop.Internal.Core.BrowseEnvironment browseEnv)
        {
            Item selectedParent = browseEnv.SelectedParent;
            if (selectedParent != null)
            {
                string path = selectedParent.Path;
                if (browseEnv.IsSaveMode)
                    this._prev_output_location = path != null ? path : this._prev_output_location;
                else
                    this._prev_input_location = path != null ? path : this._prev_input_location;
            }
        }
        /// <summary>
        /// Loads a .fieldmap file chosen in a browse dialog, applies its whole text as the value,
        /// then updates the host. Cancelling, a missing parent or an empty file changes nothing.
        /// </summary>
        public ICommand OnLoad
        {
            get => new RelayCommand(() =>
            {

                var filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
                filter.Name = "*.fieldmap";
                filter.BrowsingFilesMode = true;
                filter.BlockAllFileIdentification = false;
                filter.FileExtension = "*.fieldmap";
                ArcGIS.Desktop.Internal.Core.BrowseEnvironment browseEnv = FiltersUtil.createBrowserDialog(new List<BrowseProjectFilter> { filter }, false);
                browseEnv.Title = Geoprocessing.Controls.Properties.Resources.common_LoadFields;
                browseEnv.SaveLocation = true;
                browseEnv.IsMultipleSelect = false;
                browseEnv.IsSaveMode = false;
                bool? dialogResult = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(browseEnv);
                if (dialogResult.HasValue)
                {
                    // A dialog result of false means the user cancelled.
                    if (dialogResult.GetValueOrDefault() == false & dialogResult.HasValue) return;

                    SaveLocation(browseEnv);
                    if (browseEnv.SelectedParent == null)
                        return;
                    var file_path = browseEnv.SelectedItems.FirstOrDefault()?.Path;
                    var txt = System.IO.File.ReadAllText(file_path);
                    if (!string.IsNullOrEmpty(txt))
                    {
                        setValueRaw(txt);
                        base.Value = txt;
                        this._host?.UpdateValue(this);
                    }
                }
            }, true);
        }
        /// <summary>
        /// Saves the rows to a .fieldmap file chosen in a save dialog with an overwrite prompt,
        /// semicolon-joined as refresh writes them. The suggested name is the current local time as
        /// month, day, year, 12-hour hour, minute and AM/PM designator.
        /// </summary>
        public ICommand OnExport
        {
            get => new RelayCommand(() =>
            {

                var filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
                filter.Name = "*.fieldmap";
                filter.BrowsingFilesMode = true;
                filter.BlockAllFileIdentification = false;
                filter.FileExtension = "*.fieldmap";
                ArcGIS.Desktop.Internal.Core.BrowseEnvironment browseEnv = FiltersUtil.createBrowserDialog(new List<BrowseProjectFilter> { filter }, false);
                browseEnv.Title = Geoprocessing.Controls.Properties.Resources.common_SaveFields;
                browseEnv.SaveLocation = true;
                browseEnv.IsMultipleSelect = false;
                browseEnv.IsSaveMode = true;
                browseEnv.OverwritePrompt = true;
                browseEnv.SelectedText = DateTime.Now.ToString("MMddyyyy_hhmmtt") + ".fieldmap";
                bool? dialogResult = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(browseEnv);
                if (dialogResult.HasValue)
                {
                    if (dialogResult.GetValueOrDefault() == false & dialogResult.HasValue) return;

                    SaveLocation(browseEnv);
                    if (browseEnv.SelectedParent == null)
                        return;
                    var file_path = browseEnv.SelectedText;
                    // Joins _rows directly, so rows changed since the last refresh are saved in
                    // their current state.
                    var txt = String.Join(";", _rows);
                    System.IO.File.WriteAllText(file_path, txt);
                }
            }, true);
        }

        /// <summary>
        /// After the user confirms, clears all rows, sets Value to the #reset text and clears the
        /// selection.
        /// </summary>
        public ICommand OnReset
        {
            get => new RelayCommand(() =>
            {
                if (DialogManager.ShowMessageBox(Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_FieldMapReset_Warning, Geoprocessing.Controls.Properties.Resources.gpFieldMap_Action_FieldMapReset, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
                    return;
                _rows = new ObservableCollection<row_item>();
                this.Value = "#reset";
                this.CurSel = null;
                notify(() => Items);
            }, true);
        }
        /// <summary>
        /// Opens the properties dialog on a copy. Value is written first, and setValueRaw, which
        /// now forwards to the new copy, loads it. The row passed as parameter, matched by field
        /// name, or else the first row becomes current. After the dialog closes the copy is
        /// detached, so setValueRaw applies here again. On OK the copy's rows become the value here
        /// and at the host; after a reset, setValueRaw runs again with the own Value. Exceptions
        /// are swallowed, and the command is disabled on the dialog copy itself.
        /// </summary>
        public ICommand ShowFieldProperties
        {
            get => new RelayCommand(o =>
            {
                try
                {
                    refresh();
                    _fmDialogVM = new gpFieldMapPropVM(this, this._host);
                    setValueRaw(Value);
                    _fmDialogVM.assignType(this._typeXml);
                    var row = o as row_item;
                    if (row != null) _fmDialogVM.CurSel = _fmDialogVM.Items.Where(i => i.field.name == row.field.name).FirstOrDefault();
                    else _fmDialogVM.CurSel = _fmDialogVM.Items.FirstOrDefault();
                    var shPro = new gpFieldMapProperties() { DataContext = _fmDialogVM };
                    shPro.ShowDialog();
                    isFieldMapDialog = false;
                    var updatedVM = _fmDialogVM;
                    _fmDialogVM = null;
                    if (updatedVM.DialogResult)
                    {
                        string txt = string.Join(";", updatedVM.Items);
                        setValueRaw(txt);
                        Value = txt;
                        this._host.UpdateValue(this);
                    }
                    else if (updatedVM.wasReset)
                    {
                        setValueRaw(Value);
                    }
                }
                catch
                {
                }
                finally
                {
                    isFieldMapDialog = false;
                }
            }, () => isFieldMapDialog == false, true);
        }
        /// <summary>
        /// Pushes the current Value to the host.
        /// </summary>
        internal void UpdateHostValue()
        {

            this._host.UpdateValue(this);
        }

        /// <summary>
        /// Opens the add popup, whose check list is rebuilt. It clears the search text through its
        /// field, so no snapshot is taken and no filter is rebuilt.
        /// </summary>
        public ICommand OnAddPressed
        {
            get
            {
                return new RelayCommand((o) =>
                {
                    this.IsPopupMiniApp = true;

                    _lastSearchedText = string.Empty;
                    notify(() => SearchText);


                }, () =>
                {
                    return true;
                }
                , true, true
                   );
            }
        }
        public bool NewItemAdded
        {
            get => _newItemAdded;
        }
        /// <summary>
        /// Adds an empty output field of string type with merge rule First. It deselects every row,
        /// appends the new one in a new collection, makes it current, puts it into rename mode and
        /// defers writing Value. Its notify_parent always forces a refresh.
        /// </summary>
        public ICommand OnAddOutputField
        {
            get => new RelayCommand(() =>
            {
                _newItemAdded = false;
                notify(() => NewItemAdded);

                string new_name = Geoprocessing.Controls.Properties.Resources.gpFieldMap_NewField;
                // Finds a free name: the localized base text, then base1, base2 and so on. With
                // base and base1 taken, the row gets base2.
                int n = 1;
                while (_rows.Any(it => it.field.name == new_name))
                {
                    new_name = string.Format(Geoprocessing.Controls.Properties.Resources.gpFieldMap_NewField + "{0}", n++);
                }
                @field f = new @field();
                // The name setter rejects text with characters other than letters, digits and
                // underscores; in that case the name set by the constructor stays.
                f.name = new_name;
                merge_rule m = new merge_rule("First", string.Empty, f.type);
                var itm = new row_item()
                {
                    @field = f,
                    merge = m,
                    OnRm = OnRmField,
                    MouseEnter = MouseEnterCmd,
                    MouseLeave = MouseLeaveCmd,
                    tables = new ObservableCollection<table_item>(),
                    SourceTables = _sourceTable
                };
                itm.isNew = true;
                itm.IsSelected = true;

                itm.notify_parent += ((s, t) => row_Changed(s, true));


                f.PropertyChanged += Parameter_Changed;
                m.PropertyChanged += Parameter_Changed;

                // Turning the properties view off rebuilds the merge options of the row that is
                // current before the new one.
                ShowProps = false;
                foreach (var i in _rows.Where(it => it._isSelected))
                {
                    i.IsSelected = false;
                }
                var r_ = new List<row_item>(_rows);
                r_.Add(itm);
                _rows = new ObservableCollection<row_item>(r_);



                notify(() => Items);
                CurSel = itm;
                _newItemAdded = true;
                notify(() => NewItemAdded);
                itm.IsSelected = true;
                itm.IsEditing = true;

                _last_refresh = true;

            }, true);
        }
        /// <summary>
        /// Rewrites Value at once when forced, and otherwise defers it to focus loss.
        /// </summary>
        protected void row_Changed(object row, bool forceUpdate = false)
        {
            if (forceUpdate)
                refresh();
            else
                _last_refresh = true;

        }
        /// <summary>
        /// Routes change notifications from fields, merge rules, table entries, rows and popup
        /// checks, and most of them only defer writing Value. A field change while a row is current
        /// updates the warnings of that field's row. During a rename it mirrors name and alias, and
        /// on a type change it rebuilds the current row's merge options while keeping the rule. A
        /// CheckOn change of a popup check recomputes the preset actions. Any sender not matched
        /// falls through to deferring.
        /// </summary>
        protected void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            _newItemAdded = false;
            if (sender is merge_rule)
            {
                _last_refresh = true;
            }
            else if (sender is table_item && !isFieldMapDialog && IsSchemaLocked) { _last_refresh = true; }
            else if (sender is row_item rw)
            {

                rw.UpdateWarnings();
                _last_refresh = true;

            }
            else if (sender is field fld && CurSel != null)
            {

                var r = this._rows.Where(i => i.field == fld).FirstOrDefault(); if (r != null) { r.UpdateWarnings(); }
                if (e.PropertyName == "name" && CurSel.IsEditing == true)
                {
                    // Typing name POP during a rename sets alias POP.
                    fld.alias = fld.name;
                }
                else if (e.PropertyName == "alias" && CurSel.IsEditing == true)
                {

                    // Typing alias Total Pop sets name Total_Pop, and that name change then copies
                    // Total_Pop back into alias. If the result still holds other characters, the
                    // name setter keeps the old name.
                    fld.name = fld.alias.Trim().Replace(" ", "_");
                }
                else if (e.PropertyName == "type")
                {
                    var current_rule = CurSel.merge.rule;
                    CurSel.merge.list = merge_rule.filter_list(CurSel.field.type).Select(v => new merge_rule.MergeOption() { Name = v[0], FullName = v[1], Description = v[2], Enabled = v[3] != "0" }).ToList();
                    // Putting back the previous rule keeps the rule text even when the new type
                    // disables that option.
                    CurSel.merge.rule = current_rule;
                }
            }
            else if (sender is src_itemCheck && e.PropertyName == nameof(src_itemCheck.CheckOn))
            {
                ActionsUpdate(true);
            }
            else
            {
                _last_refresh = true;
            }

        }
        /// <summary>
        /// Starting a drag on the row list passes the list itself as data. Drags that start on a
        /// button, combo box, Path shape or ElementChrome get no effect and move nothing.
        /// </summary>
        public void StartDrag(DragInfo dragInfo)
        {
            dragInfo.Data = dragInfo.VisualSource;
            dragInfo.Effects = DragDropEffects.None;
            if (!(dragInfo.VisualSourceItem is System.Windows.Controls.Button) && !(dragInfo.VisualSourceItem is System.Windows.Controls.ComboBox)
                && dragInfo.VisualSourceItem.GetType() != typeof(System.Windows.Shapes.Path) && dragInfo.VisualSourceItem.GetType() != typeof(ElementChrome))
            {
                dragInfo.Effects = DragDropEffects.Move;
            }
        }
        /// <summary>
        /// Parses value text into rows after detaching events from the current rows. Rows are split
        /// on unquoted semicolons and parts on unquoted commas. Part 0 is the field, parts 1 and 2
        /// are the merge rule and delimiter, and each following group of four parts is one entry:
        /// path, field name, start and end. An exception ends parsing and returns the rows built so
        /// far, so the failing row and every later one are dropped.
        /// </summary>
        protected virtual List<row_item> parse_rows(string val)
        {
            List<row_item> rows = new List<row_item>();
            // Empty or null text gives no rows and leaves event subscriptions untouched.
            if (string.IsNullOrEmpty(val)) return rows;
            try
            {
                CleanUpEvents();

                foreach (string p in Regex.Split(val, rows_split))
                {
                    var v = Regex.Split(p, parts_split).ToArray();
                    // Builds the field from part 0; its type selects the merge options.
                    field f = new field(v[0]);
                    f.PropertyChanged += Parameter_Changed;
                    merge_rule m = new merge_rule(v[1], v[2], f.type);
                    var rule = m.rule;

                    m.PropertyChanged += Parameter_Changed;



                    ObservableCollection<table_item> tables = new ObservableCollection<table_item>();
                    row_item row = new row_item()
                    {
                        field = f,
                        merge = m,
                        OnRm = OnRmField,
                        OnEdit = ShowFieldProperties,
                        MouseEnter = MouseEnterCmd,
                        MouseLeave = MouseLeaveCmd,
                        OnMove2Top = Move2TopCmd,
                        OnMove2Bottom = Move2BottomCmd,
                        OnMoveUp = MoveUpCmd,
                        OnMoveDown = MoveDownCmd
                    };
                    // Groups start at part 3, so a row has 3 + 4k parts for k entries; a partial
                    // group throws.
                    for (int i = 3; i < v.Count(); i = i + 4)
                    {
                        // trim_pair_any is applied to the path, and the value is derived from it
                        // with ValueFromPath.
                        var path_value = v[i].trim_pair_any();
                        var field_name = v[i + 1];
                        var value = ValueFromPath(path_value);
                        table_item it = new table_item()
                        {

                            path = path_value,
                            field_name = field_name,
                            value = value,

                        };
                        // Positions are raw text from the value, -1 for none.
                        it.pos_start.Value = v[i + 2];
                        it.pos_end.Value = v[i + 3];
                        // The first source whose value equals the entry's derived value, or whose
                        // path equals its path, supplies colour, fields and Src_Value. Unmatched
                        // entries keep no field list, so their field_type reads as long integer.
                        var src_itm = this.SourceTable.Where(j => (it.value == j.value) || (it.path == j.path)).FirstOrDefault();
                        if (src_itm != null)
                        {
                            it.table_item_color = src_itm.src_color;
                            it.table_fields = src_itm.fields.Where(i => !(i.Value.type == esriFieldType.esriFieldTypeGeometry)).ToArray();
                            it.Src_Value = ValueFromPath(src_itm.value);
                        }
                        tables.Add(it);
                        it.PropertyChanged += Parameter_Changed;


                    }
                    row.tables = tables;
                    // Recomputes every shared source's tables_count for this row while copying the
                    // list, so after parsing the counts belong to the last row.
                    row.SourceTables = _sourceTable.Select(i => { i.tables_count = tables.Where(j => (j.value == i.value || j.path == i.path)).Count(); return i; }).ToList();



                    // Attached directly, so the row's force flag decides between immediate and
                    // deferred refresh.
                    row.notify_parent += new row_item.notify_parentHandler(row_Changed);
                    row.IsRowEditable = !IsSchemaLocked;
                    row.UpdateWarnings();
                    rows.Add(row);
                }
            }

            catch
            {
            }
            return rows;
        }
        /// <summary>
        /// Detaches this control's handlers from the current rows, their fields, merge rules,
        /// entries and table lists, so rows about to be replaced stop reporting here.
        /// </summary>
        void CleanUpEvents()
        {
            foreach (var i in _rows)
            {
                i.field.PropertyChanged -= Parameter_Changed;
                i.merge.PropertyChanged -= Parameter_Changed;
                i.notify_parent -= row_Changed;
                if (i.tables_lst != null) i.tables_lst.CollectionChanged -= i.Tables_lst_CollectionChanged;
                foreach (var j in i.tables)
                {
                    j.PropertyChanged -= Parameter_Changed;
                }
            }
        }
        private string _lastSearchedText;
        private Func<row_item, bool> _filter;
        /// <summary>
        /// Snapshot that the current search narrows, built by SearchText.
        /// </summary>
        private IReadOnlyList<KeyValuePair<src_itemCheck, gpFieldMap.row_item>> _rowsCacheList;

        /// <summary>
        /// Index of the next source colour; the dialog copy restarts it at zero.
        /// </summary>
        protected int color_pointer = 0;
        /// <summary>
        /// Twelve theme brushes, looked up in the main window's resources on first use.
        /// TryFindResource gives null for a missing key, so such a colour is null.
        /// </summary>
        private static Lazy<List<SolidColorBrush>> solidColorBrushList = new Lazy<List<SolidColorBrush>>(() => new List<SolidColorBrush>
        {
            Application.Current.MainWindow.TryFindResource("Viz_Blue3_Brush") as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Green5_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Pink1_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Pink4_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Yellow3_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Orange1_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Blue4_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Green4_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Purple3_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Pink2_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Yellow2_Brush")as SolidColorBrush,
            Application.Current.MainWindow.TryFindResource("Viz_Orange2_Brush")as SolidColorBrush
        });

        private List<row_item> rowProperties;
        /// <summary>
        /// Properties dialog copy, non-null only while that dialog is open; setValueRaw forwards to
        /// it during that time.
        /// </summary>
        private gpFieldMapPropVM _fmDialogVM;

        /// <summary>
        /// One compact-popup entry: its check, the source field's name and type name, and the
        /// source it belongs to.
        /// </summary>
        internal class src_items_check_list
        {
            public src_itemCheck src_check { get; set; }
            public string field_name { get; set; }
            public string type_name { get; set; }
            public src_item src { get; set; }
        }
    }
}
