/*
 * Defines geoprocessing value controls for boolean, long and double parameters, all shown by the
 * same XAML component. gpBool presents the string Value as a bool. The number controls keep Value
 * as text. They accept only empty text, text that matches a choice's display value, or text that
 * parses as the numeric type. They read the choice list and an optional range from the parameter
 * XML. setValueRaw rebuilds the choices, and getValueRaw turns a displayed choice back into its
 * key. Each class also has a static schema hook that adds an enum or regex pattern unless the
 * schema already has one.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Xml.Linq;
using static ArcGIS.Desktop.Internal.GeoProcessing.Controls.ValueControlBase;

namespace Geoprocessing.Controls
{
    #region gpBool

    [gpControl("component/Numbers.xaml")]
    class gpBool : ValueControlBase
    {
        #region properties

        public bool ValueT
        {
            // Only the exact lowercase string "true" reads as true; "True", empty text or anything
            // else reads as false.
            get { return Value == "true"; }
            set
            {
                // Writes the same lowercase literals the getter tests for, so a set followed by a
                // get returns the same bool.
                Value = (value) ? "true" : "false";
                notify(() => ValueT);
            }
        }

        #endregion properties

        #region protected overrides

        public override void invalidateUI(bool value_only)
        {
            base.invalidateUI(value_only);
            // ValueT is derived from Value, so it is announced again after the base refresh to
            // keep bindings to it current.
            notify(() => ValueT);
        }

        #endregion protected overrides

        #region schema

        [gpControlSchema]
        public static Dictionary<string, object> CreateAISkillSchema(
        Dictionary<string, object> jsonSchema, XElement typeXml)
        {
            // A schema that already carries an enum is returned untouched.
            if (jsonSchema?.ContainsKey("enum") == true)
                return jsonSchema;

            // Limits the choices to the two strings the ValueT setter writes.
            jsonSchema.Add("enum", new string[] { "true", "false" });
            return jsonSchema;
        }

        #endregion schema
    }

    #endregion gpBool

    #region number

    class number_base<T> : ValueControlBase where T : struct
    {
        #region fields

        /// <summary>
        /// Each pair's Value is the text held in Value, and its Key is what getValueRaw returns for
        /// it.
        /// </summary>
        List<KeyValuePair<string, string>> _list = new List<KeyValuePair<string, string>>();

        #endregion fields

        #region construction

        protected number_base()
        {
            _canHandleMDElement = true;
        }

        #endregion construction

        #region properties

        public bool HasRange
        {
            // Recomputed from the domain element of _typeXml on every read, so _typeXml must be
            // set before this is used.
            get { return xml_list_helper.is_range_type(_typeXml.Element("domain")); }
        }

        public T[] Range
        {
            get
            {
                if (!HasRange)
                    return null;
                // Element 0 is used as the lower bound and element 1 as the upper bound in
                // check_range.
                return xml_list_helper.getRange<T>(_typeXml.Element("domain"));
            }
        }

        protected bool check_range(T v)
        {
            // With no range domain, every value passes.
            if (!HasRange)
                return true;
            var v1 = (v as IComparable<T>);
            T[] r = Range;
            // The range is closed: r[0] and r[1] are both accepted. For a range of 0 and 10, 0
            // through 10 pass.
            if (v1.CompareTo(r[0]) >= 0 && v1.CompareTo(r[1]) <= 0)
                return true;
            return false;
        }

        public string ValueT
        {
            get { return Value; }
            set
            {
                if (value != string.Empty)
                {
                    // Text equal to a choice's display value skips parsing, so non-numeric choice
                    // labels are accepted.
                    if (!_list.Exists(it => it.Value == value))
                    {
                        // Any other text must parse as T. A null result throws before Value
                        // changes, so rejected input is never stored.
                        if (Number<T>.TryFromString(value) == null)
                            throw new System.OverflowException();
                    }
                    Value = value;
                }
                else
                {
                    // Empty text is stored without parsing, which clears the value.
                    Value = value;
                }
                notify(() => ValueT);
            }
        }

        public IReadOnlyCollection<KeyValuePair<string, string>> list
        {
            get { return _list; }
        }

        #endregion properties

        #region members

        public override void setValueRaw(string val)
        {
            base.setValueRaw(val);
            ControlTextBoxName = Name;
            // The choice list is rebuilt from the value XML each time a raw value arrives, and
            // list is then announced so the UI shows the new choices.
            _list = xml_list_helper.getKeyValueList(_valueXml?.Element("choice"), xml_list_helper.var_item_tags).ToList();
            notify(() => ValueT);
            notify(() => list);
        }

        public string ControlTextBoxName { get; set; }

         public override string getValueRaw()
        {
            var val = Value;
            if (_list != null)
            {
                // FirstOrDefault on a KeyValuePair yields a pair with a null Key when nothing
                // matches. For example, with the pair ("1","Low"), a Value of "Low" returns "1",
                // while "7" is returned as is.
                var kvp = _list.FirstOrDefault(it => it.Value == val);
                if (kvp.Key != null)
                    val = kvp.Key;
            }
            return val;
        }

        #endregion members
    }

    [gpControl("component/Numbers.xaml")]
    class gpLong : number_base<long>
    {
        #region schema

        [gpControlSchema]
        public static Dictionary<string, object> CreateAISkillSchema(
        Dictionary<string, object> jsonSchema, XElement typeXml)
        {
            if (jsonSchema?.ContainsKey("pattern") == true)
                return jsonSchema;

            // Optional minus followed by digits: "-42" matches, while "+42" and "4.0" do not.
            jsonSchema.Add("pattern", @"^-?\d+$");
            return jsonSchema;
        }

        #endregion schema
    }

    [gpControl("component/Numbers.xaml")]
    class gpDouble : number_base<double>
    {
        #region schema

        [gpControlSchema]
        public static Dictionary<string, object> CreateAISkillSchema(
        Dictionary<string, object> jsonSchema, XElement typeXml)
        {
            if (jsonSchema?.ContainsKey("pattern") == true)
                return jsonSchema;

            // A fraction needs at least one digit after the dot: "3.5" matches, while "3." and
            // "1e5" do not.
            jsonSchema.Add("pattern", @"^-?\d+(\.\d+)?$");
            return jsonSchema;
        }

        #endregion schema
    }

    #endregion number
}
