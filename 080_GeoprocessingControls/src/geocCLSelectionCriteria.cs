/*
 * A geoprocessing value control that edits a list of locator-name and SQL-expression pairs, held
 * as one string of ';'-separated "locator expression" entries. setValueRaw parses that string into
 * row_item objects, each owning an expression_item, and collects quoted field names from the value
 * XML for building expressions. Any change to an expression's text marks the control dirty through
 * the notify_parent event. When the control loses focus while dirty, refresh joins the rows back
 * into a string and assigns it to Value, writing "#" for an empty expression.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Controls;
using System.Windows;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using System.Windows.Input;
using ArcGIS.Core.Data.Raster;

namespace Geoprocessing.Controls
{
    [ValueControlBase.gpControl("component/geocoding/geocCLSelectionCriteria.xaml")]
    class geocCLSelectionCriteria : ValueControlBase
    {
        /// <summary>
        /// Dirty flag. It is set whenever an expression's text changes and is cleared when focus
        /// leaves. While true, the rows still have to be written back to Value.
        /// </summary>
        internal bool _last_refresh = false;

        /// <summary>
        /// All expression items from one parse share this single list instance. parse_rows clears
        /// and refills it in place.
        /// </summary>
        private List<string> _fieldCollection = new List<string>();
        internal List<row_item> _rows = new List<row_item>();

        internal row_item _cursel;

        public void LostFocus()
        {

        }

        public override string ToString()
        {
            return string.Empty;
        }

        public row_item CurSel
        {
            get
            {
                return _cursel;
            }

            set
            {
                if (value != _cursel)
                {
                    _cursel = value;
                    notify<row_item>(() => CurSel);
                }
            }
        }

        public IReadOnlyList<row_item> Items
        {
            get
            {
                return _rows;
            }
        }

        /// <summary>
        /// The string is reparsed only when it differs from the current raw value. The selection
        /// fallback and the CurSel notification run in either case.
        /// </summary>
        public override void setValueRaw(string val)
        {
            if (getValueRaw() != val)
            {
                base.setValueRaw(val);

                var rows = parse_rows(val);
                _rows = rows;

                notify<IReadOnlyList<row_item>>(() => Items);
            }


            /// XXX: this is a hack: the idea is to make sure
            /// the CurSel display is always populated with something...
            try
            {
                if (_rows.Count > 0 && null == CurSel)
                {
                    CurSel = _rows[0];
                }
            }
            catch
            {
            }

            // Raised even when CurSel did not change, so bindings re-read the displayed selection.
            notify<row_item>(() => CurSel);
        }

        /// <summary>
        /// Each read builds a new command. Running it writes the current rows back into Value, then
        /// clears the selection and refreshes the Items binding.
        /// </summary>
        public System.Windows.Input.ICommand OnReset
        {
            get
            {
                return new RelayCommand(() =>
                {
                    refresh();

                    CurSel = null;
                    notify<IReadOnlyList<row_item>>(() => Items);

                }, true);
            }
        }

        protected void expression_Changed(object row)
        {
            _last_refresh = true;
        }
        protected void Parameter_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _last_refresh = true;
        }

        /// <summary>
        /// A false bActive means focus is leaving. The rows are written back only if an expression
        /// changed, and the flag is then cleared whether or not a write happened.
        /// </summary>
        protected override void OnFocus(bool bActive)
        {
            if (!bActive)
            {
                if (_last_refresh)
                {
                    refresh();
                }
                _last_refresh = false;
            }
        }

        /// <summary>
        /// Each row is serialized through row_item.ToString. For example, a row with locator Loc1
        /// and empty text gives "Loc1 #". An empty list produces an empty Value.
        /// </summary>
        internal void refresh()
        {
            string retVal = string.Empty;
            if (_rows.Count() > 0)
            {
                retVal = string.Join(";", _rows.Select(r => r));
            }
            Value = retVal;
        }

        /// <summary>
        /// The handler must be attached before Text is set, because the Text setter raises
        /// notify_parent with no null check. As a result, building a row through this method also
        /// sets the dirty flag. A "#" or empty value becomes empty text, and any other value is
        /// unquoted first.
        /// </summary>
        private row_item createExpressionType(string locatorName, string exprValue, ref List<string> fields)
        {
            var exprDataType = _typeXml.Element("datatype").Elements("datatype").Where(it => it.Attribute("name").Value == "GPSQLExpression").FirstOrDefault();

            var ri = new row_item();

            ri.ExpressionItem = new expression_item();
            ri.ExpressionItem.notify_parent += (object s) => expression_Changed(s);

            if (exprValue != "#" && exprValue.Length > 0)
            {
                ri.ExpressionItem.Text = expression_item.unquote_and_unescape(exprValue);
            }
            else
            {
                ri.ExpressionItem.Text = "";
            }
            ri.LocatorName = locatorName;
            // Every row gets the same field list reference, not its own copy.
            ri.ExpressionItem.FieldCollection = fields;

            return ri;
        }

        private List<row_item> parse_rows(string val)
        {
            var rows = new List<row_item>();

            _fieldCollection.Clear();
            if (string.IsNullOrEmpty(val))
            {
                return rows;
            }

            // Any exception is swallowed, and the rows parsed before the failure are returned. If
            // domain_root is missing, Element returns null and the next call throws, so no rows
            // are produced.
            try
            {
                var xml_field_map = this._valueXml.Element("domain_root").Element("field_map");
                if (xml_field_map != null)
                {
                    foreach (var xml_row in xml_field_map.Elements("field"))
                    {
                        if (xml_row.Attribute("name") != null)
                        {
                            // Names are stored with surrounding double quotes, so a field ADDR is
                            // listed as "ADDR" with the quotes included.
                            _fieldCollection.Add("\"" + xml_row.Attribute("name").Value + "\"");
                        }
                    }
                }

                // "locname \"expr\";locname\"expr\"";
                foreach (var r_str in val.split(';'))
                {
                    var r_parsed = r_str.split(' ').ToArray();

                    string locname = string.Empty;
                    string expr = string.Empty;

                    // When the split does not give exactly two pieces, the text is cut at the
                    // first space instead. For "Loc1 x = 1", pos is 4 and elen is 10 - 4 - 1 = 5,
                    // which gives locator "Loc1" and expression "x = 1".
                    if (r_parsed.Count() == 2)
                    {
                        locname = r_parsed[0];
                        expr = r_parsed[1];
                    }
                    else
                    {
                        var pos = r_str.IndexOf(' ');
                        // With no space, or a leading space, both parts stay empty, but a row is
                        // still added with an empty locator and empty text.
                        if (pos > 0)
                        {
                            var elen = r_str.Length - pos - 1;
                            locname = r_str.Substring(0, pos);
                            expr = r_str.Substring(pos + 1, elen);
                        }
                    }

                    var ri = createExpressionType(locname, expr, ref _fieldCollection);

                    rows.Add(ri);
                }
            }
            catch
            {

            }

            return rows;
        }

        /// <summary>
        /// One locator/expression pair, with commands for clearing the expression and for appending
        /// text to it.
        /// </summary>
        internal sealed class row_item : ViewModelBase
        {
            private RelayCommand _clearExpressionCmd;
            private RelayCommand _buildExpressionCmd;

            bool _isPopup;
            internal bool _isSelected;
            internal string _locator_name;
            internal expression_item _expression_item;

            public row_item()
            {
                _clearExpressionCmd = new RelayCommand(() =>
                     {
                         ClearExpression();
                     }, true);

                // This command takes a parameter, and its can-execute check always returns true.
                _buildExpressionCmd = new RelayCommand((object sender) =>
                {
                    this.BuildExpression(sender);
                }, () => { return true; }, true, true);
            }

            public System.Windows.Input.ICommand ClearExpressionCmd
            {
                get { return _clearExpressionCmd; }
            }


            public void ClearExpression()
            {
                ExpressionItem.Text = string.Empty;
            }

            public void Dispose()
            {
                _clearExpressionCmd.Disconnect();
                _buildExpressionCmd.Disconnect();
            }

            public bool IsPopup
            {
                get
                {
                    return _isPopup;
                }
                set
                {
                    if (_isPopup != value)
                    {
                        _isPopup = value;
                        NotifyPropertyChanged("IsPopup");
                    }
                }
            }

            /// <summary>
            /// Each read builds a new command. It writes the field directly and then raises both
            /// IsPopup and Text, so the bound text refreshes when the popup closes.
            /// </summary>
            public ICommand OnClose
            {
                get
                {
                    return new RelayCommand(() =>
                    {
                        _isPopup = false;
                        this.NotifyPropertyChanged("IsPopup");
                        this.NotifyPropertyChanged("Text");
                    }, true);
                }
            }

            public System.Windows.Input.ICommand BuildExpressionCmd
            {
                get { return _buildExpressionCmd; }
            }


            /// <summary>
            /// A string sender is appended, preceded by a space when text already exists. For
            /// example, "A = 1" plus "AND" gives "A = 1 AND". A non-string sender gives null, which
            /// formats as nothing, so only the separator is added.
            /// </summary>
            public void BuildExpression(object sender)
            {
                string text = string.Empty;
                if (sender != null)
                {
                    text = sender as string;
                }
                string spc = string.Empty;
                if (ExpressionItem.Text.Length > 0)
                    spc = " ";

                ExpressionItem.Text += string.Format("{0}{1}", spc, text);

            }
            public bool IsSelected
            {
                get { return _isSelected; }
                set { SetProperty(ref _isSelected, value, () => IsSelected); }
            }

            public expression_item ExpressionItem
            {
                get
                {
                    return _expression_item;
                }
                internal set
                {
                    _expression_item = value;
                    NotifyPropertyChanged("ExpressionItem");
                }
            }

            public string LocatorName
            {
                get
                {
                    return _locator_name;
                }
                internal set
                {
                    _locator_name = value;
                    NotifyPropertyChanged("LocatorName");
                }
            }

            /// <summary>
            /// This is the "locator expression" form that refresh joins with ';'.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} {1}", _locator_name, _expression_item.ToString());
            }

        }

        internal sealed class expression_item : ViewModelBase
        {
            /// <summary>
            /// Raised on every Text assignment, even when the value is unchanged. A subscriber must
            /// be attached first or the setter throws.
            /// </summary>
            public delegate void notify_parentHandler(object self);
            public event notify_parentHandler notify_parent;

            private string _text;

            private List<string> _fieldCollection = new List<string>();
            public List<string> FieldCollection
            {
                get
                {
                    return _fieldCollection;
                }

                set
                {
                    _fieldCollection = value;
                    NotifyPropertyChanged("FieldCollection");
                }
            }

            public string Text
            {
                get
                {
                    return _text;
                }
                set
                {
                    _text = value;
                    NotifyPropertyChanged("Text");
                    notify_parent(this);
                }
            }

            /// <summary>
            /// Empty text is written as "#", the same marker that createExpressionType reads back
            /// as empty. Non-empty text is quoted and escaped.
            /// </summary>
            public override string ToString()
            {
                var escaped_text = gp_string_ext.quote_and_escape(_text);
                return string.Format("{0}", _text.Length > 0 ? escaped_text : "#");
            }

            /// <summary>
            /// The outer matching quotes are removed only when the inner text contains a space or a
            /// quote. For example, "'a b'" becomes "a b", while "'ab'" is returned with its quotes
            /// intact. Strings shorter than two characters come back unchanged.
            /// </summary>
            public static string unquote_and_unescape(string str)
            {
                if (str.Length < 2)
                {
                    return str;
                }

                if ((str.ElementAt(0) == '\'' && str.ElementAt(str.Length - 1) == '\'') ||
                    (str.ElementAt(0) == '\"' && str.ElementAt(str.Length - 1) == '\"'))
                {
                    var _s = str.Substring(1, str.Length - 2);
                    if (_s.Contains(' ') || _s.Contains('\'') || _s.Contains('\"'))
                    {
                        // Only backslash-escaped quotes are unescaped. Other backslashes are kept
                        // as they are.
                        var _r = _s.Replace("\\\"", "\"").Replace("\\\'", "\'"); ;
                        return _r;
                    }
                }
                return str;
            }
        }
    }
}
