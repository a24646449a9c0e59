/*
 * Defines two geoprocessing parameter controls, each offering a choice among fixed groups of
 * sub-parameters and writing the chosen group as a space-separated value string. The semivariogram
 * control has an Ordinary and a Universal method, each with a model choice followed by lag size,
 * major range, partial sill and nugget; blank or '#' entries become '#'. The
 * transformation-function control has thirteen function types, each with two or three shape values
 * plus lower and upper thresholds and the values used beyond them. It appends a statistics flag
 * and per-parameter dirty flags to its raw value. Both build their groups in the constructor
 * before calling bind_params, and both set _block while parsed values are written back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Windows.Input;
using Geoprocessing.Controls.Properties;

namespace Geoprocessing.Controls
{
    // The attribute names the XAML resource this control is associated with.
    [gpControl("component/sa/saSemiVariogram.xaml")]
    #region saSemiVariogram
    internal class saSemiVariogram : fixed_group_control
    {
        #region properties - what to show in UI
        /// <summary>
        /// Returns the subset array, which after construction is the same array as _all_saSvgs, so
        /// both methods are always offered.
        /// </summary>
        public override fixed_param_group[] Items
        {
            get
            {
                return _saVariograms_subset;
            }
        }

        /// <summary>
        /// Reading this has a side effect: a negative CurSel is reset to 0, so the first group is
        /// selected before any index is taken.
        /// </summary>
        public saVariograms SASemiVariogram
        {
            get
            {
                if (CurSel < 0)
                {
                    CurSel = 0;
                }
                return _saVariograms_subset[CurSel];
            }
        }
        #endregion
        #region params
        /// <summary>
        /// The four numeric labels are held once, so the parameter objects built from them carry
        /// identical names.
        /// </summary>
        private static string _lagText = Properties.Resources.saVariogram_LAG_SIZE;
        private static string _rngText = Properties.Resources.saVariogram_MAJOR_RANGE;
        private static string _silText = Properties.Resources.saVariogram_PART_SILL;
        private static string _nugText = Properties.Resources.saVariogram_NUGGET;
        /// <summary>
        /// Layout by index: 0 to 4 are Ordinary models, 5 and 6 are Universal models, and 7 to 10
        /// are lag, range, sill and nugget. Each model entry's _value is its starting model, and
        /// its Key decides which option list its Items property returns. The constructor takes
        /// index 0 for Ordinary and index 5 for Universal.
        /// </summary>
        private paramBase[] _all_saSvg_params = new paramBase[]{
            new ParamSvgModel{Name=Properties.Resources.saVariogram_MODEL,                                       _value="Spherical",             Key="Ordinary"},
            new ParamSvgModel{Name=Properties.Resources.saVariogram_MODEL,                                       _value="Circular",              Key="Ordinary"},
            new ParamSvgModel{Name=Properties.Resources.saVariogram_MODEL,                                       _value="Exponential",           Key="Ordinary"},
            new ParamSvgModel{Name=Properties.Resources.saVariogram_MODEL,                                       _value="Gaussian",              Key="Ordinary"},
            new ParamSvgModel{Name=Properties.Resources.saVariogram_MODEL,                                       _value="Linear",                Key="Ordinary"},
            new ParamSvgModel{Name=Properties.Resources.saVariogram_MODEL,                                       _value="LinearDrift",           Key="Universal"},
            new ParamSvgModel{Name=Properties.Resources.saVariogram_MODEL,                                       _value="QuadraticDrift",        Key="Universal"},
            new ParamSvgT<double> {Name=_lagText,                                           _value=""},
            new ParamSvgT<double> {Name=_rngText,                                             _value=""},
            new ParamSvgT<double> {Name=_silText,                                             _value=""},
            new ParamSvgT<double> {Name=_nugText,                                             _value=""}, 
        };

        /// <summary>
        /// Type is the leading token written by saVariograms.ToString, and Name is the displayed
        /// label that setValueRaw uses to find the selected group.
        /// </summary>
        private saVariograms[] _all_saSvgs = new saVariograms[] {
                new saVariograms { Type="Ordinary",                                   Name=Properties.Resources.saVariogram_METHOD_ORDINARY},
                new saVariograms { Type="Universal",                                  Name=Properties.Resources.saVariogram_METHOD_UNIVERSAL },
        };
        /// <summary>
        /// Starts empty and is replaced in the constructor by the full group array.
        /// </summary>
        private saVariograms[] _saVariograms_subset = new saVariograms[0];
        internal sealed class saVariograms : fixed_param_group
        {
            /// <summary>
            /// Builds the method type followed by one token per parameter, in Params order. For
            /// example, Ordinary with model Spherical, lag 10 and the other three blank gives
            /// "Ordinary Spherical 10 # # #".
            /// </summary>
            public override string ToString()
            {
                string val = Type;
                for (int j = 0, jlen = Params.Length; j < jlen; j++)
                {
                    // A value that is null, empty or just "#" (ignoring surrounding spaces) is
                    // written as a single "#" placeholder.
                    if (string.IsNullOrEmpty(Params[j].Value) || Params[j].Value.Trim()=="#")
                    {
                        val += string.Format(" {0}", "#");
                    }
                    else
                    {
                        val += string.Format(" {0}", Params[j].Value);
                    }
                }
                return val;
            }
        }
        /// <summary>
        /// Numeric semivariogram parameter that keeps blanks as an empty string. Validate does no
        /// number check here; it only maps "#" or blank text to "" and passes everything else
        /// through unchanged.
        /// </summary>
        protected sealed class ParamSvgT<T> : ParamNumber where T : struct
        {
            public override string Validate(string str)
            {
                if (str.Trim() == "#" || str.Trim()=="")
                {
                    return "";
                }
                return str;
            }
            /// <summary>
            /// Uses the same "#"-or-blank-to-empty mapping when converting to text, so a
            /// placeholder is never shown as the parameter's text.
            /// </summary>
            public override string ToString()
            {
                if (_value.Trim() == "#" || _value.Trim()=="")
                {
                    return "";
                }
                return string.Format("{0}", _value );
            }
        }
        /// <summary>
        /// Model choice parameter; its Validate accepts any text as is, and its value is the model
        /// token, not the localized label.
        /// </summary>
        internal sealed class ParamSvgModel : paramBase
        {
            public override string Validate(string str)
            {
                return str;
            }

            /// <summary>
            /// Each pair holds the token stored as the value and the localized label shown for it.
            /// </summary>
            private static KeyValuePair<string, string>[] _olist = new[]
            {
                new KeyValuePair<string, string>("Spherical", Properties.Resources.saVariogram_SPHERICAL ),
                new KeyValuePair<string, string>("Circular", Properties.Resources.saVariogram_CIRCULAR ),
                new KeyValuePair<string, string>("Exponential", Properties.Resources.saVariogram_EXPONENTIAL ),
                new KeyValuePair<string, string>("Gaussian", Properties.Resources.saVariogram_GAUSSIAN ),
                new KeyValuePair<string, string>("Linear", Properties.Resources.saVariogram_LINEAR ),
            };
            private static KeyValuePair<string, string>[] _ulist = new[]
            {
                new KeyValuePair<string, string>("LinearDrift", Properties.Resources.saVariogram_LINEAR_DRIFT ),
                new KeyValuePair<string, string>("QuadraticDrift", Properties.Resources.saVariogram_QUAD_DRIFT ),
            };

            /// <summary>
            /// Any Key other than exactly "Ordinary", including null, yields the two drift models.
            /// </summary>
            public KeyValuePair<string, string>[] Items
            {
                get
                {
                    if (Key == "Ordinary")
                    {
                        return _olist;
                    }
                    else
                    {
                        return _ulist;
                    }
                }
            }
            /// <summary>
            /// Returns the raw model token with no placeholder substitution, unlike the numeric
            /// parameters.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}", _value);
            }
        } 
        #endregion
        #region public interface
        /// <summary>
        /// Each group gets its own Params array, but the four numeric parameter objects are shared
        /// by both groups. A lag size entered under Ordinary therefore also appears under
        /// Universal. bind_params runs last, once both groups have their Params and Items returns
        /// them.
        /// </summary>
        public saSemiVariogram()
        {
            _all_saSvgs[0].Params = new[] { _all_saSvg_params[0], _all_saSvg_params[7], _all_saSvg_params[8], _all_saSvg_params[9], _all_saSvg_params[10] };
            _all_saSvgs[1].Params = new[] { _all_saSvg_params[5], _all_saSvg_params[7], _all_saSvg_params[8], _all_saSvg_params[9], _all_saSvg_params[10] };

            // Assigns the same array reference rather than a copy, so the subset and the full list
            // are one object.
            _saVariograms_subset = _all_saSvgs;

            bind_params();

        }

        /// <summary>
        /// Drops the first space-separated token of the base raw value and rejoins the rest, each
        /// followed by a space. If the base yields "Ordinary Spherical 10 # # #", the result is
        /// "Spherical 10 # # # ". A single-token string gives "".
        /// </summary>
        public override string getValueRaw()
        {
            string val = "";
            string[] parts = base.getValueRaw().Split(" ");
            for (long i = 1, ilen = parts.GetLongLength(0); i < ilen; i++)
            {
                // skip the first element of parts
                val += parts[i] + " ";
            }
            return val;
        }

        /// <summary>
        /// Distributes the space-separated tokens by position over the selected group's parameters,
        /// starting with the model, to match getValueRaw's dropped type token. For example,
        /// "Exponential 5 2" on Ordinary sets model Exponential, lag 5 and range 2, and sets sill
        /// and nugget to "". Tokens beyond the parameter count are ignored.
        /// </summary>
        public override void setValueRaw(string val)
        {
            base_setValueRaw(val);

            string[] parts = val.Split(" ");
            var temp = parts[0];
            long val_len = parts.Length;
            _block = true;
            // Reading SASemiVariogram may reset CurSel to 0 before the name is taken.
            string method = SASemiVariogram.Name;
            // Single throws unless exactly one group carries that name, so the two method labels
            // must differ.
            saVariograms fv = _all_saSvgs.Single(it => it.Name == method);
            for (int i = 0, ilen = fv.Params.Length; i < ilen; i++)
            {
                string paramVal = "";
                if (i < val_len)
                {
                    paramVal = parts[i];
                }
                // Writes go through the Value property rather than _value, while _block is set.
                fv.Params[i].Value = paramVal;
            }

            // Notifications are raised only after every parameter of the group has been written,
            // and _block is cleared after them.
            notify(() => Items);
            notify(() => SASemiVariogram);
            _block = false;
        }
        #endregion
    }
    #endregion

    // The attribute names the XAML resource this control is associated with.
    [gpControl("component/sa/saTF.xaml")]
    #region saTF
    internal class saTF : fixed_group_control
    {
        /// <summary>
        /// Set only by the calc-stats command and cleared when setValueRaw finds a ValidStats
        /// element; getValueRaw writes it as "true" or "false".
        /// </summary>
        internal bool _bCalcStats;
        internal bool _isCalcOn;

        /// <summary>
        /// A new RelayCommand is created on each read of this property.
        /// </summary>
        public ICommand OnCalcStats
        {
            get
            {
                return new RelayCommand(() =>
                {
                    handle_calcstats_button();
                }, true);
            }
        }

        /// <summary>
        /// The flag is raised before the host update, so getValueRaw reports "true" from then until
        /// setValueRaw clears it. The button's enabled state is turned off afterwards.
        /// </summary>
        private void handle_calcstats_button()
        {
            _bCalcStats = true;

            this._host.UpdateValue(this);
            notify(() => Value);

            IsCalcOn = false;
        }

        /// <summary>
        /// Raises a change notification only when the value actually changes.
        /// </summary>
        public bool IsCalcOn
        {
            get
            {
                return _isCalcOn;
            }
            set
            {
                if (value != _isCalcOn)
                {
                    _isCalcOn = value;
                    notify(() => IsCalcOn);
                }
            }
        }

        #region params
        private fixed_param_group[] _all;
        /// <summary>
        /// Threshold-replacement value that may also hold non-numeric text. Text that parses as a
        /// double but cannot be converted to T becomes "#" and is marked not dirty. Convertible
        /// numbers are marked dirty. Non-numeric text is returned unchanged and leaves _dirty as it
        /// was.
        /// </summary>
        internal class NumberStringEmptyT<T> : ParamNumberDirty where T : struct
        {
            public override string Validate(string str)
            {
                double nResult;
                if (Double.TryParse(str, out nResult))
                {
                    T? val = Number<T>.TryFromString(str);
                    if (val == null)
                    {
                        str = "#";
                        _dirty = false;
                    }
                    else
                    {
                        _dirty = true;
                    }
                }

                return str;
            }
            /// <summary>
            /// A null or empty value is written as "#".
            /// </summary>
            public override string ToString()
            {
                if (String.IsNullOrEmpty(_value))
                {
                    return "#";
                }
                return string.Format("{0}", _value);
            }

            /// <summary>
            /// Numeric text is converted to T through Number&lt;T&gt;. For other text, the result
            /// of ChangeType is a string, and casting it to T? throws inside the try. That
            /// exception is caught, so the result is null.
            /// </summary>
            public T? ValueT
            {
                get
                {
                    var s = _value.ToString();

                    double val;
                    T? ret;
                    if (!Double.TryParse(s, out val))
                    {
                        try
                        {
                            ret = (T?)Convert.ChangeType(s, typeof(string));
                        }
                        catch
                        {
                            ret = null;
                        }
                    }
                    else
                    {
                        return Number<T>.TryFromString(_value);
                    }
                    return ret;
                }
            }
        }
        /// <summary>
        /// Builds six parameters: two shape values, then lower threshold, value below, upper
        /// threshold and value above. Only the two "value" entries accept non-numeric text.
        /// getValueRaw relies on the four threshold entries always being last.
        /// </summary>
        internal static ParamNumber[] makeP(string name1, string name2)
        {
            return new ParamNumber[] { new simpleNumberEmptyT<double> { Name = name1 }, new simpleNumberEmptyT<double> { Name = name2 },
                new simpleNumberEmptyT<double> { Name= Properties.Resources.saTF_Param_LOWER_THRESHOLD }, new NumberStringEmptyT<double>{ Name= Properties.Resources.saTF_Param_V_BELOW_THRESHOLD},
                new simpleNumberEmptyT<double> { Name= Properties.Resources.saTF_Param_UPPER_THRESHOLD }, new NumberStringEmptyT<double>{ Name= Properties.Resources.saTF_Param_V_ABOVE_THRESHOLD},
            };
        }
        /// <summary>
        /// Same layout as the two-name overload, with three shape values ahead of the four
        /// threshold entries.
        /// </summary>
        internal static ParamNumber[] makeP(string name1, string name2, string name3)
        {
            return new ParamNumber[] { new simpleNumberEmptyT<double> { Name = name1 }, new simpleNumberEmptyT<double> { Name = name2 }, new simpleNumberEmptyT<double> { Name = name3 },
                new simpleNumberEmptyT<double> { Name= Properties.Resources.saTF_Param_LOWER_THRESHOLD }, new NumberStringEmptyT<double>{ Name= Properties.Resources.saTF_Param_V_BELOW_THRESHOLD},
                new simpleNumberEmptyT<double> { Name= Properties.Resources.saTF_Param_UPPER_THRESHOLD }, new NumberStringEmptyT<double>{ Name= Properties.Resources.saTF_Param_V_ABOVE_THRESHOLD},
            };
        }
        public override fixed_param_group[] Items
        {
            get
            {
                return _all;
            }
        }

        protected override void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            base.Parameter_Changed(sender, e);
        }
        #endregion
        /// <summary>
        /// Unlike the semivariogram control, each group gets its own parameter objects from makeP,
        /// so values are not shared between function types. Type is the function token, and Name is
        /// its label.
        /// </summary>
        public saTF()
        {
            _all = new[]{
                new fixed_param_group{Type="GAUSSIAN",   Name=Properties.Resources.saTF_GAUSSIAN, Params=makeP(Properties.Resources.saTF_Param_MIDPOINT, Properties.Resources.saTF_Param_SPREAD)},
                new fixed_param_group{Type="NEAR", Name = Properties.Resources.saTF_NEAR,Params=makeP(Properties.Resources.saTF_Param_MIDPOINT, Properties.Resources.saTF_Param_SPREAD)},
                new fixed_param_group{Type="SMALL", Name=Properties.Resources.saTF_SMALL,Params=makeP(Properties.Resources.saTF_Param_MIDPOINT, Properties.Resources.saTF_Param_SPREAD)},
                new fixed_param_group{Type="LARGE", Name=Properties.Resources.saTF_LARGE,Params=makeP(Properties.Resources.saTF_Param_MIDPOINT, Properties.Resources.saTF_Param_SPREAD)},
                new fixed_param_group{Type="MSSMALL", Name=Properties.Resources.saTF_MSSMALL,Params=makeP(Properties.Resources.saTF_Param_MEAN_MULTIPLIER, Properties.Resources.saTF_Param_STDV_MULTIPLIER)},
                new fixed_param_group{Type="MSLARGE", Name=Properties.Resources.saTF_MSLARGE,Params=makeP(Properties.Resources.saTF_Param_MEAN_MULTIPLIER, Properties.Resources.saTF_Param_STDV_MULTIPLIER)},
                new fixed_param_group{Type="LINEAR", Name=Properties.Resources.saTF_LINEAR,Params=makeP(Properties.Resources.saTF_Param_MINIMUM, Properties.Resources.saTF_Param_MAXIMUM)},
                new fixed_param_group{Type="SYMMETRICLINEAR", Name=Properties.Resources.saTF_SYMLINEAR,Params=makeP(Properties.Resources.saTF_Param_MINIMUM, Properties.Resources.saTF_Param_MAXIMUM)},
                new fixed_param_group{Type="EXPONENTIAL", Name=Properties.Resources.saTF_EXPONENTIAL,Params=makeP(Properties.Resources.saTF_Param_INPUT_SHIFT, Properties.Resources.saTF_Param_BASE_FACTOR)},
                new fixed_param_group{Type="LOGARITHM", Name=Properties.Resources.saTF_LOGARITHM,Params=makeP(Properties.Resources.saTF_Param_INPUT_SHIFT, Properties.Resources.saTF_Param_FACTOR)},
                new fixed_param_group{Type="POWER", Name=Properties.Resources.saTF_POWER,Params=makeP(Properties.Resources.saTF_Param_INPUT_SHIFT, Properties.Resources.saTF_Param_EXPONENT)},
                new fixed_param_group{Type="LOGISTICGROWTH", Name=Properties.Resources.saTF_LOGISTIC_GROWTH,Params=makeP(Properties.Resources.saTF_Param_MINIMUM, Properties.Resources.saTF_Param_MAXIMUM, Properties.Resources.saTF_Param_Y_INTERCEPT_PERCENT)},
                new fixed_param_group{Type="LOGISTICDECAY", Name=Properties.Resources.saTF_LOGISTIC_DECAY,Params=makeP(Properties.Resources.saTF_Param_MINIMUM, Properties.Resources.saTF_Param_MAXIMUM, Properties.Resources.saTF_Param_Y_INTERCEPT_PERCENT)},
              };
            bind_params();
        }
        public int _cursel { get; set; }
        /// <summary>
        /// Appends ";" followed by the stats flag and eight dirty flags, with "0" for a dirty
        /// parameter and "1" otherwise. The four threshold entries fill slots 0 to 3 and the shape
        /// values fill slots 4 onwards. With two shape values, slots 6 and 7 stay null and join as
        /// empty tokens, e.g. ";false 1 1 1 1 1 1  ".
        /// </summary>
        public override string getValueRaw()
        {
            string value = base.getValueRaw();
            var ps = _all[CurSel].Params;
            int nl = ps.Length;
            // sl is the number of shape values: 2 or 3, given makeP's four trailing threshold
            // entries.
            int sl = nl - 4;
            var newps = new string[8];
            for (int i = 0; i < nl; i++)
            {
                var p = ps[i] as ParamNumberDirty;
                var dirty = p.Dirty ? "0" : "1";
                if (i < sl)
                {
                    newps[i + 4] = dirty;
                }
                else
                {
                    newps[i - sl] = dirty;
                }
            }

            value += string.Format(";{0} {1}"
                       , _bCalcStats ? "true" : "false"
                       , string.Join(" ", newps)
                   );

            return value;
        }
        /// <summary>
        /// Reads the UISupport element of the XML held in _valueXml after the base parse. A
        /// ValidStats value of "true" turns the calc-stats button off, any other value turns it on,
        /// and in both cases the stats flag is cleared. A FromUI value of "false" pushes the value
        /// back to the host.
        /// </summary>
        public override void setValueRaw(string val)
        {
            base.setValueRaw(val);

            _block = true;

            var uiEle = _valueXml.Element("UISupport");
            if (uiEle != null)
            {
                var validStatsEle = uiEle.Element("ValidStats");
                if (validStatsEle != null)
                {
                    var valid = validStatsEle.Attribute("value").Value;
                    _bCalcStats = false;
                    IsCalcOn = (valid == "true") ? false : true;
                }

                var frmUIEle = uiEle.Element("FromUI");
                if (frmUIEle!=null && frmUIEle.Attribute("value").Value=="false")
                {
                    // _block is lowered before the host update rather than after it, and it stays
                    // lowered afterwards.
                    _block = false;
                    _host.UpdateValue(this);

                }
            }

            _block = false;
        }

    }
    #endregion
}
