using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

/// <summary>
/// In the GP Service definition, often groups of parameters are typed. This means that 
/// all the parameters may not be applicable.
/// 
/// To help organize this, we build a list of fixed_param_group's, each with its own held of params
/// Depending on which fixed_param_group is selected, we can provide different UX
/// 
/// A single parameter from pro might correspond to this class.
/// </summary>

namespace Geoprocessing.Controls
{
    /// <summary>
    /// One typed alternative of a grouped parameter. Type is the first token of the value string;
    /// Params fill the rest in order.
    /// </summary>
    internal class fixed_param_group
    {
        internal string Type;

        public string Name { get; internal set; }

        public paramBase[] Params { get; internal set; }

        public override string ToString()
        {
            // Empty parameters leave trailing spaces, which are trimmed. Type "Fixed" with params
            // "5" and "" gives "Fixed 5".
            return string.Format("{0} {1}", Type, string.Join(" ", Params.Select(it => it.ToString()))).TrimEnd(' ');
        }
    }

    // Parent CtrlInputs may have multiple of these
    internal abstract class fixed_group_control : ValueControlBase
    {
        protected bool _block;
        private int _cursel;

        /// <summary>
        /// Gets the items.  Each pain is read/write
        /// component of the parameterizable GP task  parameter.
        /// </summary>
        public abstract fixed_param_group[] Items { get; }

        /// <summary>
        /// While _block is set, parameter edits made during a load don't rebuild Value from a
        /// half-filled group.
        /// </summary>
        protected virtual void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (!_block)
            {
                Value = Items[_cursel].ToString();
            }
        }

        /// <summary>
        /// Call once after Items is built. A second call subscribes every handler again.
        /// </summary>
        protected void bind_params()
        {
            foreach (var it in Items)
            {
                foreach (var param in it.Params)
                {
                    param.PropertyChanged += Parameter_Changed;
                }
            }
        }

        public int CurSel
        {
            get { return _cursel; }
            set
            {
                if (value != _cursel)
                {
                    _cursel = value;
                    notify(() => CurSel);
                    // Switching groups rebuilds Value from the new group's parameters, except
                    // during a load.
                    if (!_block)
                        Value = Items[_cursel].ToString();
                }
            }
        }

        protected void base_setValueRaw(string val) { base.setValueRaw(val); }

        /// <summary>
        /// Splits on delim. A quote at the start or after a delimiter opens a token that ends at a
        /// quote before a delimiter or the end. Quotes are dropped and delimiters inside them are
        /// kept. Delimiter runs give no empty tokens, but '' gives one. For example, "a 'b c' d"
        /// gives a, "b c", d. An unclosed quote runs to the end.
        /// </summary>
        protected static IEnumerable<string> ParseValue(string val, char delim, char quote)
        {
            if (val != null)
            {
                var inString = false;
                var start = -1;
                for (var i = 0; i < val.Length; i++)
                {
                    var cur = val[i];
                    var prev = 0 < i ? val[i - 1] : delim;
                    var next = i + 1 < val.Length ? val[i + 1] : delim;
                    if (!inString)
                    {
                        if (cur == quote && prev == delim)
                        {
                            start = i + 1;
                            inString = true;
                            continue;
                        }
                        if (cur == delim)
                        {
                            if (start != -1)
                            {
                                yield return val.Substring(start, i - start);
                                start = -1;
                                continue;
                            }
                            continue;
                        }
                        if (start == -1)
                        {
                            start = i;
                        }
                        continue;
                    }
                    // in string
                    if (cur == quote && next == delim)
                    {
                        yield return val.Substring(start, i - start);
                        start = -1;
                        inString = false;
                    }
                }
                if (start >= 0)
                {
                    yield return val.Substring(start);
                }
            }
        }


        /// <summary>
        /// The first token picks the group by Type. An unknown type sets CurSel to -1 and loads no
        /// parameters.
        /// </summary>
        public override void setValueRaw(string val)
        {
            base.setValueRaw(val);
            var split = ParseValue(val, ' ', '\'').ToArray();
            var curname = split.FirstOrDefault();
            var cur = Items.SingleOrDefault(it => it.Type == curname);

            _block = true;
            try
            {
                _cursel = System.Array.IndexOf(Items, cur);
                notify(() => CurSel);
                int i = 0;
                // Tokens fill Params in order with any leading '#' removed, and leftover Params
                // are emptied. "Fixed 5" on a two-parameter group sets "5" and "". If there are
                // more tokens than Params, the extra tokens stop the load in the catch.
                for (; i < split.Length - 1; i++)
                {
                    cur.Params[i].setValue_NoValidate(split[i + 1].TrimStart('#'));
                }
                for (; i < cur.Params.Length; i++)
                    cur.Params[i].setValue_NoValidate(string.Empty);
            }
            /* trap errors relating to labels in existing job, that don't appear in our proxy tool definition */
            catch { }
            finally
            {
                // Cleared even after a failed load, so later edits update Value again.
                _block = false;
            }
        }
    }
}
