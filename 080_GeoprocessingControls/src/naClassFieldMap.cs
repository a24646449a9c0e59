/*
 * Implements a geoprocessing value control that edits a field-map parameter string made of 'name
 * mappedField default' entries separated by semicolons. setValueRaw parses the incoming string
 * into a name-to-(field, default) dictionary. It then combines that dictionary with the control's
 * XML description (field-name choices per field type, coded default values, regular and location
 * field definitions) to build row view models. The regular rows are exposed through RegularItems,
 * followed by a label row and the location rows when uitype is 1. Edits to a row's property raise
 * PropertyChanged, which calls refresh to serialize the rows back into base.Value; switching
 * uitype adds or strips location entries in the stored value directly.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// Keeps three row lists: regular rows, location rows, and the combined list shown through
    /// RegularItems, which is rebuilt whenever uitype or the raw value changes.
    /// </summary>
    [ValueControlBase.gpControl("component/na/naClassFieldMap.xaml")]
    class naClassFieldMap : ValueControlBase
    {
        /// <summary>
        /// Splits rows on semicolons that are followed by an even number of double quotes up to the
        /// end, that is, semicolons outside a double-quoted span; a ';' inside "..." stays part of
        /// its row.
        /// </summary>
        private static readonly string _rows_split = ";(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)";
        /// <summary>
        /// Splits a row on spaces outside single quotes, so "Name # 'Main St'" yields three parts:
        /// Name, #, 'Main St'.
        /// </summary>
        private static readonly string _space_split = " (?=(?:[^']*'[^']*')*[^']*$)";
        /// <summary>
        /// True while location entries are stripped from the value (set by RemoveLocationFields,
        /// cleared by AddLocationFieldsToFieldMap); while true, an empty value is written as '#'.
        /// Being static, it is shared by every instance of this control.
        /// </summary>
        private static bool _bGeometryMode = true;

        /// <summary>
        /// Backs IsEnabled; setValueRaw turns it on only when the XML location node has show_window
        /// 'show' and enable_window 'true'.
        /// </summary>
        internal bool _isenabled = false;
        /// <summary>
        /// Pending-change flag: refresh does nothing unless it is true, and it resets the flag
        /// afterwards; Parameter_Changed and row_Changed raise it.
        /// </summary>
        internal bool _last_refresh = false;
        /// <summary>
        /// 0 shows only regular rows; 1 also shows the label and location rows. Backs uitype.
        /// </summary>
        internal int _utype = 0;
        /// <summary>
        /// Currently selected row in _rows_UI; setValueRaw uses its prop_name to reselect the
        /// matching row after a reparse.
        /// </summary>
        internal naClassFieldMap.row_item _curselRegular = null;
        /// <summary>
        /// Rows built from the XML location_fields; their entries are what uitype adds to or
        /// removes from the value.
        /// </summary>
        internal List<row_item> _rows_locations = new List<row_item>();
        internal List<row_item> _rows_regular = new List<row_item>();
        /// <summary>
        /// Regular rows, followed when uitype is 1 by the label row and the location rows;
        /// FillUIList replaces this list instance rather than editing it.
        /// </summary>
        internal List<row_item> _rows_UI = new List<row_item>();
        /// <summary>
        /// RowType of the selected row: 'regular', 'location' or 'label'.
        /// </summary>
        internal string _curselType = "regular";
        /// <summary>
        /// Holds set_check, show_window and enable_window from the XML location node; empty when
        /// that node is absent.
        /// </summary>
        internal Dictionary<string, string> _loc_dict = new Dictionary<string, string>();
        /// <summary>
        /// Name-to-(mapped field, default) dictionary parsed from the last raw value by ParseValue,
        /// not defaults read from the XML.
        /// </summary>
        private Dictionary<string, Tuple<string, string>> _defaultMap = new Dictionary<string, Tuple<string, string>>();

        /// <summary>
        /// One field-map entry: property name, field type, mapped field and default value, read
        /// from a field element of the XML description.
        /// </summary>
        public class na_property : ViewModelBase
        {
            /// <summary>
            /// Leaves every string empty; FillUIList uses this form for the label row.
            /// </summary>
            public na_property()
                : this(null, null)
            {
            }

            private string _prop_name = String.Empty;
            private string _prop_type = String.Empty;
            private string _mapped_field = String.Empty;
            private string _default_val = String.Empty;
            /// <summary>
            /// True once default_val has been assigned, or when the entry's name appeared in the
            /// parsed value; nothing resets it.
            /// </summary>
            private bool _default_val_modified;

            public na_property(XElement xmlElem, Dictionary<string, Tuple<string, string>> defaultMap)
            {
                if (xmlElem != null)
                {
                    // A missing attribute makes Attribute return null, so reading Value throws;
                    // ParseValueDomain's outer catch then ends the parse.
                    _prop_name = xmlElem.Attribute("prop_name").Value;
                    _prop_type = xmlElem.Attribute("type").Value;
                    _mapped_field = xmlElem.Attribute("mapped_field").Value;
                    _default_val = xmlElem.Attribute("default_val").Value;
                    // Marks the default as modified when the current value string already has an
                    // entry for this property.
                    if (defaultMap.ContainsKey(_prop_name))
                        _default_val_modified = true;
                    else
                        _default_val_modified = false;
                }
            }

            public string prop_name
            {
                get { return _prop_name; }
                set { SetProperty(ref _prop_name, value, () => prop_name); }
            }

            public string prop_type
            {
                get { return _prop_type; }
                set { SetProperty(ref _prop_type, value, () => prop_type); }
            }

            public string mapped_field
            {
                get { return _mapped_field; }
                set { SetProperty(ref _mapped_field, value, () => mapped_field); }
            }

            public string default_val
            {
                get { return _default_val; }
                set
                {
                    // Set before SetProperty, so even assigning an unchanged value marks the
                    // default as modified.
                    _default_val_modified = true;
                    SetProperty(ref _default_val, value, () => default_val);
                }
            }

            public bool default_val_modified => _default_val_modified;

            /// <summary>
            /// Writes 'name mapped default', using '#' for a mapped field or default that is '#' or
            /// a single space; unlike row_item.ToString it does no code lookup or quoting.
            /// </summary>
            public override string ToString()
            {
                string mapped = "#";
                if (this.mapped_field != "#" && this.mapped_field != " ")
                    mapped = this.mapped_field;

                string defaut = "#";
                if (this.default_val != "#" && this.default_val != " ")
                    defaut = this.default_val;

                return string.Format("{0} {1} {2}", this.prop_name, mapped, defaut);
            }
        }

        /// <summary>
        /// View model for one UI row: an na_property plus the field names it may map to and the
        /// (display value, code) pairs its default may take.
        /// </summary>
        internal class row_item : ViewModelBase
        {
            internal bool _isSelected = false;
            /// <summary>
            /// Position of the mapped field in field_domain; in domains built by ParseValueDomain,
            /// index 0 is the blank entry, meaning unmapped.
            /// </summary>
            internal int _field_domain_index = 0;
            internal string _row_type = "regular";

            public row_item(List<string> field_domain, na_property prop, List<Tuple<string, string>> default_domain, String row_type)
            {
                // Null lists are replaced with empty ones, so default_domain_values,
                // IsDefaultDomainEmpty and ToString never see null.
                if (field_domain == null)
                    this.field_domain = new List<string>();
                else
                    this.field_domain = field_domain;

                this.na_property = prop;
                // Needs field_domain and na_property already assigned, because it searches the one
                // for the other's mapped_field.
                this.SetFieldDomainIndex();

                if (default_domain == null)
                    this.default_domain = new List<Tuple<string, string>>();
                else
                    this.default_domain = default_domain;
                _row_type = row_type;
            }

            #region notify
            public delegate void notify_parentHandler(object self);
            #endregion

            #region properties
            public List<Tuple<string, string>> default_domain
            {
                get; internal set;
            }

            /// <summary>
            /// Projects the display values (Item1) of default_domain into a new list on each read.
            /// </summary>
            public List<string> default_domain_values
            {
                get
                {
                    List<string> values = new List<string>();
                    foreach (var item in default_domain)
                    {
                        values.Add(item.Item1);
                    }
                    return values;
                }
            }

            public List<string> field_domain
            {
                get; internal set;
            }

            public na_property na_property
            {
                get; internal set;
            }

            public int FieldDomainIndex
            {
                get
                {
                    return _field_domain_index;
                }
                // Writes the matching field name into na_property.mapped_field, which raises that
                // property's PropertyChanged and, through Parameter_Changed, rebuilds the value;
                // the index itself raises no change notification.
                set
                {
                    _field_domain_index = value;
                    SetMappedFieldByIndex(_field_domain_index);
                }
            }

            public bool IsDefaultDomainEmpty
            {
                get
                {
                    bool empty = false;
                    if (this.default_domain.Count == 0)
                        empty = true;
                    return empty;
                }
            }

            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    SetProperty(ref _isSelected, value, () => IsSelected);
                }
            }

            public string RowType
            {
                get { return _row_type; }
                set
                {
                    SetProperty(ref _row_type, value, () => RowType);
                }
            }
            #endregion

            #region public methods
            /// <summary>
            /// Only the label row that FillUIList inserts is excluded, which keeps it out of the
            /// serialized value.
            /// </summary>
            public bool HasValueToOutput()
            {
                bool output = true;
                if (this.na_property.prop_name == "Network Location Fields:")
                {
                    output = false;
                }
                return output;
            }

            /// <summary>
            /// Case-insensitive search for mapped_field in field_domain; no match, or an exception
            /// such as Equals on a null mapped_field, leaves index 0. Writes the backing field
            /// directly, so mapped_field is not reassigned and no refresh is triggered.
            /// </summary>
            public void SetFieldDomainIndex()
            {
                int idx = 0;
                try
                {
                    string selVal = this.na_property.mapped_field;
                    int count = this.field_domain.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (selVal.Equals(this.field_domain[i], StringComparison.InvariantCultureIgnoreCase))
                        {
                            idx = i;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }
                _field_domain_index = idx;
            }

            /// <summary>
            /// Index 0, or one outside the list, clears the mapping to an empty string; e.g. with
            /// field_domain ['', 'A', 'B'], idx 2 maps 'B' and idx 0 maps ''.
            /// </summary>
            public void SetMappedFieldByIndex(int idx)
            {
                if (idx > 0 && idx < this.field_domain.Count)
                    this.na_property.mapped_field = this.field_domain[idx];
                else
                    this.na_property.mapped_field = "";
            }

            /// <summary>
            /// Serializes as 'name mapped default', and an empty or '#' mapping becomes '#'. For a
            /// non-String property with a coded domain, the display value is swapped for its code:
            /// domain [('Yes','1')] and default 'Yes' give 'Flag Field 1'. If no display value
            /// matches, the default stays '#'.
            /// </summary>
            public override string ToString()
            {
                string mapped = "#";
                if (this.na_property.mapped_field != "#" && this.na_property.mapped_field != "" && this.na_property.mapped_field.Length > 0)
                    mapped = this.na_property.mapped_field;

                string default_code = "#";
                if (this.na_property.default_val != "#" && this.na_property.default_val != "" && this.na_property.default_val.Length > 0)
                {
                    if (this.default_domain.Count > 0)
                    {
                        if (this.na_property.prop_type != "String")
                        {
                            foreach (Tuple<string, string> item in this.default_domain)
                            {
                                if (item.Item1 == this.na_property.default_val)
                                {
                                    default_code = item.Item2;
                                    break;
                                }
                            }
                        }
                        else
                            default_code = this.na_property.default_val;
                    }
                    else
                        default_code = this.na_property.default_val;
                    // Quoting keeps a value such as Main St whole as 'Main St' under the space
                    // split in ParseValue, which trims these quotes on the way back in.
                    if (default_code.Contains(" "))
                        default_code = String.Format("'{0}'", default_code);
                }

                return string.Format("{0} {1} {2}", this.na_property.prop_name, mapped, default_code);
            }
            #endregion
        }

        #region notify
        public naClassFieldMap()
            : base()
        {
            // Any PropertyChanged on the control itself triggers an immediate refresh through
            // Parameter_Changed.
            this.PropertyChanged += new PropertyChangedEventHandler(Parameter_Changed);
        }

        public void Dispose()
        {
            // Removing a new delegate for the same method and target detaches the handler added in
            // the constructor, because delegate equality compares method and target.
            this.PropertyChanged -= new PropertyChangedEventHandler(Parameter_Changed);
        }

        public row_item CurSelRegular
        {
            get
            {
                return _curselRegular;
            }

            set
            {
                // A null selection keeps the previous CurSelType; both properties are notified
                // either way.
                _curselRegular = value;
                if (_curselRegular != null)
                {
                    _curselType = _curselRegular.RowType;
                }
                notify(() => CurSelRegular);
                notify(() => CurSelType);
            }
        }

        public string CurSelType
        {
            get
            {
                return _curselType;
            }

            set
            {
                _curselType = value;
                notify(() => CurSelType);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isenabled;
            }

            set
            {
                _isenabled = value;
                notify(() => IsEnabled);
            }
        }

        public List<row_item> RegularItems
        {
            // Returns the current _rows_UI instance; since FillUIList swaps in a new list, the
            // uitype setter notifies RegularItems afterwards.
            get => _rows_UI;
        }

        public int uitype
        {
            get
            {
                return _utype;
            }

            set
            {
                // On a change, rebuilds the UI list and rewrites the stored value to add (1) or
                // strip (0) location entries, then selects the first row of the switched-to kind.
                // E.g. with three regular rows and a prior selection, switching to 1 gives rows
                // 0-2 regular, 3 the label and 4 the first location row, so index 4 is selected.
                if (value != _utype)
                {
                    _utype = value;
                    FillUIList((_utype == 1) ? true : false, true);
                    notify(() => uitype);
                    // The field is assigned directly, bypassing the CurSelRegular setter, so
                    // _curselType is not updated here. GetCurrentIndex returns 0 when nothing was
                    // selected or the target list is empty.
                    _curselRegular = _rows_UI[GetCurrentIndex(_utype)];
                    notify(() => CurSelRegular);
                    notify(() => RegularItems);
                }
            }
        }
        #endregion

        /// <summary>
        /// Maps a field type name to the key of its field-name list in ParseValueDomain; e.g.
        /// 'Integer' and 'GUID' map to 'generic', and 'TimeOnly' to 'date'. Any other type yields
        /// an empty string, which gives the row no field choices.
        /// </summary>
        private static string GetFieldDomainType(string fieldType)
        {
            string domainType = "";
            if (fieldType == "SmallInteger" || fieldType == "Integer" || fieldType == "BigInteger" || fieldType == "Single" || fieldType == "Double" || fieldType == "String" || fieldType == "GUID")
                domainType = "generic";
            else if (fieldType == "Date" || fieldType == "TimeOnly")
                domainType = "date";
            else if (fieldType == "DateOnly")
                domainType = "dateonly";
            else if (fieldType == "TimestampOffset")
                domainType = "timestampoffset";
            else if (fieldType == "Blob")
                domainType = "blob";
            return domainType;
        }

        /// <summary>
        /// setValueRaw must call this before ParseValueDomain, whose Add calls on loc_dict would
        /// otherwise throw on duplicate keys and end the parse.
        /// </summary>
        private void Clear()
        {
            _rows_UI.Clear();
            _rows_regular.Clear();
            _rows_locations.Clear();
            _loc_dict.Clear();
        }

        /// <summary>
        /// Builds a new UI list rather than editing the old one. With bRefresh false it only
        /// rebuilds the list, which is what setValueRaw needs while the value is already set; with
        /// true it also rewrites the stored value to match.
        /// </summary>
        private void FillUIList(bool addLocationFields, bool bRefresh)
        {
            List<row_item> uiRows = new List<row_item>();
            uiRows.Clear();
            uiRows.AddRange(this._rows_regular);
            if (addLocationFields)
            {
                List<Tuple<string, string>> location_default_domain = null;
                na_property lfLabel = new naClassFieldMap.na_property();
                lfLabel.prop_name = "Network Location Fields:";
                // The label row has no field or default choices and a RowType of 'label'.
                row_item rowLabelitem = new row_item(null, lfLabel, location_default_domain, "label");
                uiRows.Add(rowLabelitem);
                uiRows.AddRange(this._rows_locations);
            }
            _rows_UI = uiRows;
            if (bRefresh)
            {
                if (!addLocationFields)
                {
                    RemoveLocationFields();
                }
                else
                {
                    AddLocationFieldsToFieldMap();
                }
            }
        }

        /// <summary>
        /// Keeps each entry of the raw value whose first token is not the name of a location row,
        /// and rejoins the kept entries with ';'. E.g. 'Name A #;LF1 B #' with location row LF1
        /// becomes 'Name A #'. An exception stops the scan with the entries kept so far, and an
        /// empty result is stored as '#'.
        /// </summary>
        private void RemoveLocationFields()
        {
            _bGeometryMode = true;
            string currentValue = getValueRaw();
            string newValue = String.Empty;
            try
            {
                foreach (var item in Regex.Split(currentValue, _rows_split))
                {
                    string[] parts = Regex.Split(item, _space_split).ToArray();
                    var val = this._rows_locations.Where(r => r.na_property.prop_name == parts[0]).Select(r => r).SingleOrDefault();
                    if (val == null)
                    {
                        if (newValue.Length > 0) newValue += ";";
                        newValue += item;
                    }
                }
            }
            catch
            {
                //no code for here
            }
            if (newValue.Length == 0) newValue = "#";
            base.Value = newValue;
        }

        /// <summary>
        /// Appends 'name # #' after the current raw value for every location row, that is, each
        /// location field with no mapped field and no default.
        /// </summary>
        private void AddLocationFieldsToFieldMap()
        {
            _bGeometryMode = false;
            string currentValue = getValueRaw();
            try
            {
                foreach (var item in this._rows_locations)
                {
                    if (currentValue.Length > 0) currentValue += ";";
                    string value = string.Format("{0} # #", item.na_property.prop_name);
                    currentValue += value;
                }
            }
            catch
            {
                //no code for here
            }
            base.Value = currentValue;
        }

        /// <summary>
        /// With -1, finds the row in _rows_UI whose prop_name matches the current selection; 0 and
        /// 1 give the position of the first regular or first location row. Returns 0 when nothing
        /// is selected, and also when Single finds no or several matches or the target list is
        /// empty, since the exception is swallowed.
        /// </summary>
        private int GetCurrentIndex(int switch_to = -1)
        {
            int index = 0;
            if (this._curselRegular != null)
            {
                string sName = this._curselRegular.na_property.prop_name;
                try
                {
                    if (switch_to == -1)
                    {
                        var result = this._rows_UI.Where(r => r.na_property.prop_name == sName).Select(r => r).Single();
                        if (result != null)
                            index = this._rows_UI.IndexOf(result);
                    }
                    else if (switch_to == 0)
                    {
                        index = this._rows_UI.IndexOf(this._rows_regular[0]);
                    }
                    else if (switch_to == 1)
                    {
                        index = this._rows_UI.IndexOf(this._rows_locations[0]);
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return index;
        }

        /// <summary>
        /// True when any key of the parsed value equals the prop_name of a location row, found by
        /// pairing every key with every row.
        /// </summary>
        private bool HasLocationField(Dictionary<string, Tuple<string, string>> curVal, List<row_item> rows_locations)
        {
            bool bHasLF = false;
            var result = (from aa in (from q in curVal.Keys from p in rows_locations select new
                          {
                                q,
                                p
                          })
                          where aa.q == aa.p.na_property.prop_name
                          select aa.q);
            if (result != null)
                bHasLF = result.Count() > 0 ? true : false;
            return bHasLF;
        }

        private void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            // Raises the pending flag first because refresh returns at once without it, so the
            // value is rebuilt on every property change of the control or of any row's
            // na_property.
            _last_refresh = true;
            refresh();
        }

        //fieldName_A layerName CalculateB #;IP_ADDR # #;PORT 2055 #
        private Dictionary<string, Tuple<string, string>> ParseValue(string val)
        {
            // Turns 'name mapped default' entries into name -> (mapped, default), ignoring parts
            // beyond the third and trimming single quotes from the default only. E.g. 'PORT 2055
            // #' gives PORT -> ('2055', '#'). An entry with fewer than three parts, or a repeated
            // name, throws; the catch ends parsing and keeps the entries read so far.
            Dictionary<string, Tuple<string, string>> properties = new Dictionary<string, Tuple<string, string>>();

            // Null or empty input gives an empty dictionary, so every later lookup by name misses.
            if (string.IsNullOrEmpty(val))
                return properties;

            try
            {
                foreach (var item in Regex.Split(val, _rows_split))
                {
                    string[] parts = Regex.Split(item, _space_split).ToArray();
                    string sCalc = parts[2];
                    if (parts[2].Contains("'"))
                        sCalc = parts[2].Trim('\'');

                    Tuple<string, string> kvp = new Tuple<string, string>(parts[1], sCalc);
                    properties.Add(parts[0], kvp);
                }
            }
            catch
            {
            }
            return properties;
        }

        /// <summary>
        /// Reads the control's XML description and builds the regular and location rows,
        /// pre-filling each from the parsed value curVal; loc_dict receives the location settings.
        /// All work sits in one try, so an exception at any step returns the rows built up to that
        /// point.
        /// </summary>
        private Tuple<List<row_item>, List<row_item>> ParseValueDomain(string value, XElement valueXml, ref Dictionary<string, string> loc_dict, Dictionary<string, Tuple<string, string>> curVal)
        {
            Dictionary<string, List<string>> field_domains = new Dictionary<string, List<string>>();

            Dictionary<string, List<Tuple<string, string>>> default_domains = new Dictionary<string, List<Tuple<string, string>>>();
            //property name, field domain, default domain
            List<row_item> rows = new List<naClassFieldMap.row_item>();
            List<row_item> rows_locations = new List<naClassFieldMap.row_item>();

            try
            {
                // Null-conditional access leaves location_node null when any level is missing, and
                // loc_dict then stays empty.
                XElement location_node = valueXml.Element("domain_root")?.Element("location_fields")?.Element("location");
                if (location_node != null)
                {
                    loc_dict.Add("set_check", location_node.Attribute("set_check").Value);
                    loc_dict.Add("show_window", location_node.Attribute("show_window").Value);
                    loc_dict.Add("enable_window", location_node.Attribute("enable_window").Value);
                }

                List<string> generic_domain = new List<string>();
                List<string> date_domain = new List<string>();
                List<string> dateonly_domain = new List<string>();
                List<string> timestampoffset_domain = new List<string>();
                List<string> blob_domain = new List<string>();

                XElement root_node = valueXml.Element("domain_root");
                var treenode_generic = root_node?.Element("field_domains")?.Element("generic");
                if (treenode_generic != null)
                {
                    var generic_nodes = treenode_generic.Elements("fieldName");
                    // Every field-name list starts with an empty entry, so index 0 in a row means
                    // no field is mapped.
                    generic_domain.Add("");
                    foreach (XElement chNode in generic_nodes)
                    {
                        generic_domain.Add(chNode.Value);
                    }
                    field_domains.Add("generic", generic_domain);
                }

                var treenode_date = root_node?.Element("field_domains")?.Element("date");
                if (treenode_date != null)
                {
                    var date_nodes = treenode_date.Elements("fieldName");
                    date_domain.Add("");
                    foreach (XElement chNode in date_nodes)
                    {
                        date_domain.Add(chNode.Value);
                    }
                    field_domains.Add("date", date_domain);
                }

                var treenode_dateonly = root_node?.Element("field_domains")?.Element("dateonly");
                if (treenode_dateonly != null)
                {
                    var date_nodes = treenode_dateonly.Elements("fieldName");
                    dateonly_domain.Add("");
                    foreach (XElement chNode in date_nodes)
                    {
                        dateonly_domain.Add(chNode.Value);
                    }
                    field_domains.Add("dateonly", dateonly_domain);
                }

                var treenode_timestampoffset = root_node?.Element("field_domains")?.Element("timestampoffset");
                if (treenode_timestampoffset != null)
                {
                    var timestampoffset_nodes = treenode_timestampoffset.Elements("fieldName");
                    timestampoffset_domain.Add("");
                    foreach (XElement chNode in timestampoffset_nodes)
                    {
                        timestampoffset_domain.Add(chNode.Value);
                    }
                    field_domains.Add("timestampoffset", timestampoffset_domain);
                }

                var treenode_blob = root_node?.Element("field_domains")?.Element("blob");
                if (treenode_blob != null)
                {
                    var treenode_nodes = treenode_blob.Elements("fieldName");
                    blob_domain.Add("");
                    foreach (XElement chNode in treenode_nodes)
                    {
                        blob_domain.Add(chNode.Value);
                    }
                    field_domains.Add("blob", blob_domain);
                }

                // Builds, per field name, its allowed defaults as (value, code) pairs;
                // row_item.ToString later writes the code in place of the value.
                var treenode_defaults = root_node?.Element("fields")?.Element("defaults_domain");
                if (treenode_defaults != null)
                {
                    foreach (XElement ch2Node in treenode_defaults.Elements("field"))
                    {
                        var path_nodes = ch2Node.Elements("default");
                        List<Tuple<string, string>> defaults = new List<Tuple<string, string>>();
                        foreach (XElement path in path_nodes)
                        {
                            string val = path.Attribute("value").Value;
                            string lab = path.Attribute("code").Value;
                            Tuple<string, string> value_label = new Tuple<string, string>(val, lab);
                            defaults.Add(value_label);
                        }
                        default_domains.Add(ch2Node.Attribute("name").Value, defaults);
                    }
                }

                var treenode_regular = root_node?.Element("fields")?.Element("regular_fields");
                if (treenode_regular != null)
                {
                    foreach (XElement ch2Node in treenode_regular.Elements("field"))
                    {
                        // Types that GetFieldDomainType does not know get an empty list. A known
                        // type with no list in the XML also ends up with an empty list, since the
                        // missing-key exception is swallowed.
                        string fieldType = GetFieldDomainType(ch2Node.Attribute("type").Value);

                        List<String> lstFD = null;
                        if (fieldType == "")
                            lstFD = new List<string>();
                        else
                        {
                            try
                            {
                                lstFD = field_domains[fieldType];
                            }
                            catch (Exception ex)
                            {
                            }
                        }

                        if (lstFD == null)
                            lstFD = new List<string>();

                        // Starts with mapped_field and default_val from the XML element; the
                        // parsed value overrides them below.
                        var fieldXMap = new na_property(ch2Node, _defaultMap);

                        List<Tuple<string, string>> fd = null;
                        try
                        {
                            fd = default_domains[fieldXMap.prop_name];
                        }
                        catch (Exception ex)
                        {
                        }
                        if (fd == null)
                            fd = new List<Tuple<string, string>>();

                        //set mapped_field and default_val from value string
                        try
                        {
                            // A property absent from curVal throws KeyNotFoundException, which
                            // clears its mapping instead of keeping the one from the XML.
                            var rowValue = curVal[fieldXMap.prop_name];
                            if (rowValue != null)
                            {
                                if (rowValue.Item1 != "#")
                                    fieldXMap.mapped_field = rowValue.Item1;
                                if (rowValue.Item2 != "#")
                                {
                                    // A default in the value may be a display value or a code: a
                                    // display value is used as is, and a code is turned into its
                                    // display value. E.g. domain [('Yes','1')] and a value default
                                    // of '1' give default_val 'Yes'. A value matching neither
                                    // keeps the XML default.
                                    if (fd.Count > 0)
                                    {
                                        bool bFD = false;
                                        foreach (var item in fd)
                                        {
                                            if (item.Item1 == rowValue.Item2)
                                            {
                                                bFD = true;
                                                break;
                                            }
                                        }
                                        if (bFD)
                                        {
                                            fieldXMap.default_val = rowValue.Item2;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                foreach (var item in fd)
                                                {
                                                    if (item.Item2 == rowValue.Item2)
                                                    {
                                                        fieldXMap.default_val = item.Item1;
                                                        break;
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    else
                                    {
                                        fieldXMap.default_val = rowValue.Item2;

                                    }
                                }
                            }
                        }
                        catch (KeyNotFoundException ex)
                        {
                            //Key field does NOT exist
                            if (!curVal.ContainsKey(fieldXMap.prop_name))
                            {
                                //this regular field does not exist on the gp tool widget
                                fieldXMap.mapped_field = string.Empty;
                            }
                        }

                        // Subscribing only after the row is filled in keeps these initial
                        // assignments from triggering a refresh, while later edits to the row
                        // rebuild the value.
                        fieldXMap.PropertyChanged += new PropertyChangedEventHandler(Parameter_Changed);
                        // Rows of one field type share the same field_domain list instance taken
                        // from field_domains.
                        row_item r = new row_item(lstFD, fieldXMap, fd, "regular");
                        rows.Add(r);
                    }
                }

                XElement treenode_locationfields = root_node?.Element("fields").Element("location_fields");
                if (treenode_locationfields != null)
                {
                    var lf_nodes = treenode_locationfields.Elements("field");

                    List<Tuple<string, string>> empty_default = new List<Tuple<string, string>>();
                    List<string> listLFNames = new List<string>();
                    foreach (var nd in lf_nodes)
                    {
                        listLFNames.Add(nd.Attribute("prop_name").Value);
                    }

                    // True when the value already names any location field.
                    bool bHasLF = false;
                    var result = (from aa in (from q in curVal.Keys from p in listLFNames select new
                                  {
                                        q,
                                        p
                                  }) where aa.q == aa.p select aa.q);
                    if (result != null)
                        bHasLF = result.Count() > 0 ? true : false;

                    foreach (XElement ch2Node in lf_nodes)
                    {
                        string fieldType = GetFieldDomainType(ch2Node.Attribute("type").Value);

                        List<String> lstFD = null;
                        if (fieldType == "")
                            lstFD = new List<string>();
                        else if (!field_domains.TryGetValue(fieldType, out lstFD))
                            lstFD = new List<string>();

                        var fieldXMap = new na_property(ch2Node, _defaultMap);
                        try
                        {
                            //set mapped_field and default_val from value string
                            var rowValue = curVal[fieldXMap.prop_name];
                            if (rowValue != null)
                            {
                                if (rowValue.Item1 != "#")
                                    fieldXMap.mapped_field = rowValue.Item1;
                                // Location defaults have no coded domain, so the value's default
                                // is taken as written.
                                if (rowValue.Item2 != "#")
                                    fieldXMap.default_val = rowValue.Item2;
                            }

                        }
                        catch (KeyNotFoundException ex)
                        {
                            //Key Location Field INFO NOT exist
                            //user DOES NOT select the location field user define
                            if (bHasLF && !curVal.ContainsKey(fieldXMap.prop_name))
                            {
                                // A location field missing from the value is cleared only when the
                                // value names some other location field; when none are named,
                                // every location row keeps its XML mapping.
                                fieldXMap.mapped_field = string.Empty;
                            }
                        }

                        fieldXMap.PropertyChanged += new PropertyChangedEventHandler(Parameter_Changed);
                        // Location rows share one empty default list and get RowType 'location'.
                        row_item r = new row_item(lstFD, fieldXMap, empty_default, "location");
                        rows_locations.Add(r);
                    }
                }
            }
            catch
            {
            }
            return Tuple.Create(rows, rows_locations);
        }

        /// <summary>
        /// Serializes the UI rows with row_item.ToString joined by ';', leaving out the label row.
        /// When no row produces text, falls back to 'name # #' for each parsed name that is not a
        /// location field, and in geometry mode then to '#'. Clears the pending flag after writing
        /// base.Value.
        /// </summary>
        private void refresh()
        {
            if (_last_refresh == false)
                return;

            string newValue = "";

            //if there are no rows of data create a default.
            if (this._rows_UI.Count() > 0)
            {
                newValue = string.Join(";", (from r in this._rows_UI
                                             where (r.HasValueToOutput()
                                              || this._rows_locations.Contains(r))
                                             select r).Select(r => r));
            }
            else
            {
                newValue = string.Empty;
            }

            if (newValue.Length <= 0)
            {
                foreach (var k in _defaultMap.Keys)
                {
                    var result = (from q in this._rows_locations
                                  where q.na_property.prop_name == k
                                  select q);
                    if (!result.Any())
                    {
                        var item = string.Format("{0} # #", k);
                        if (newValue.Length > 0)
                            newValue += ";";
                        newValue += item;
                    }
                }
            }

            if (_bGeometryMode && newValue.Length <= 0)
            {
                newValue = "#";
            }
            base.Value = newValue;
            _last_refresh = false;
        }

        /// <summary>
        /// Only marks a pending change; the value is rebuilt on the next refresh, such as when the
        /// control loses focus.
        /// </summary>
        protected void row_Changed(object row)
        {
            _last_refresh = true;
        }

        protected override void OnFocus(bool bActive)
        {
            // When focus leaves, writes any pending change into the value; the flag is cleared
            // either way.
            if (!bActive)
            {
                if (_last_refresh)
                {
                    refresh();
                }
                _last_refresh = false;
            }
        }

        public override void setValueRaw(string val)
        {
            // In geometry mode an empty value is stored as '#', but parsing below still uses the
            // original string.
            if (_bGeometryMode && val.Length == 0)
                base.setValueRaw("#");
            else
                base.setValueRaw(val);

            // Resets all row state so the rows, uitype and enablement come only from the new value
            // and the XML.
            Clear();
            _utype = 0;
            _isenabled = false;

            _defaultMap = ParseValue(val);
            Tuple<List<row_item>, List<row_item>> data = ParseValueDomain(val, this._valueXml, ref _loc_dict, _defaultMap);
            _rows_regular = data.Item1;
            _rows_locations = data.Item2;

            // Without a location node in the XML, _loc_dict is empty, so this block is skipped and
            // _rows_UI stays empty after Clear.
            if (_loc_dict != null && _loc_dict.Count > 0)
            {
                // Location rows are shown when the XML asks for them (set_check not '0') or when
                // the value already contains a location entry.
                if (_loc_dict["set_check"] != "0")
                    _utype = 1;

                //check mapField values with location field property name
                //if match, set to location field type
                if (HasLocationField(_defaultMap, _rows_locations))
                    _utype = 1;

                // With bRefresh false the value just set from outside is not rewritten.
                FillUIList((_utype == 1) ? true : false, false);
                if (_loc_dict["show_window"] == "show" && _loc_dict["enable_window"] == "true")
                {
                    _isenabled = true;
                }

                // GetCurrentIndex matches the previous selection by prop_name against the new
                // rows, so the same property stays selected across a new value; otherwise the
                // first row is chosen, or null when there are no rows.
                int index = GetCurrentIndex();
                if ((index >= 0) && (index < _rows_UI.Count))
                {
                    _curselRegular = _rows_UI[index];
                }
                else if (_rows_UI.Count > 0)
                {
                    index = 0;
                    _curselRegular = _rows_UI[index];
                }
                else
                {
                    _curselRegular = null;
                }
            }

            // The backing fields were set directly above, so the bound properties are notified
            // here at the end, once the rows are in place.
            notify(() => this.uitype);
            notify(() => this.IsEnabled);
            notify(() => CurSelRegular);
            notify(() => RegularItems);
        }
    }
}
