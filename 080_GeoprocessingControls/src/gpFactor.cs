/*
 * Builds the option lists for horizontal and vertical factor parameters and an editor for rank
 * weights. saFactor supplies shared pieces: arrays of numeric parameters named from resource
 * strings, and a table option whose file parameter is quoted in its text form and can be filled
 * from a browse dialog. saHFactor and saVFactor fill their Items array in the constructor and only
 * then call bind_params. gpValueTableMCORankWeight splits a semicolon-separated value into one
 * editable row per weight, joins the rows back when the value is read, and pushes the value to the
 * host when focus leaves with unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using System.Data;
using System.Windows.Input;


using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;

using ARCD = ArcGIS.Desktop.Core.Geoprocessing;

#pragma warning disable 1591

namespace Geoprocessing.Controls
{
    internal static class saFactor
    {
        /// <summary>
        /// Returns one numeric parameter per name, in the order given; the overloads differ only in
        /// how many names they take (two, three or four).
        /// </summary>
        internal static ParamNumber[] makeP(string name1, string name2)
        {
            return new ParamNumber[] { new simpleNumberEmptyT<double>() { Name = name1 }, new simpleNumberEmptyT<double>() { Name = name2 } };
        }
        internal static ParamNumber[] makeP(string name1, string name2, string name3)
        {
            return new ParamNumber[] { new simpleNumberEmptyT<double>() { Name = name1 }, new simpleNumberEmptyT<double>() { Name = name2 }, new simpleNumberEmptyT<double>() { Name = name3 } };
        }
        internal static ParamNumber[] makeP(string name1, string name2, string name3, string name4)
        {
            return new ParamNumber[] { new simpleNumberEmptyT<double>() { Name = name1 }, new simpleNumberEmptyT<double>() { Name = name2 }, new simpleNumberEmptyT<double>() { Name = name3 },
                new simpleNumberEmptyT<double>() { Name = name4 }};
        }
        /// <summary>
        /// Builds a new group on every read, so saHFactor and saVFactor each get their own
        /// ParamFile rather than sharing one instance.
        /// </summary>
        internal static fixed_param_group Table
        {
            get
            {
                var p = new fixed_param_group();
                p.Type = "TABLE";
                p.Name = "Table";
                // The table option has a single parameter, the file path, labelled with the same
                // resource text used as the browse dialog title.
                p.Params = new paramBase[] { new ParamFile() { Name = Properties.Resources.saFactor_TABLE_NAME } };
                return p;
            }
        }
        internal sealed class ParamFile : paramBase
        {            
            /// <summary>
            /// Removes every leading and trailing single quote, undoing the quoting that ToString
            /// adds; for example "'C:\data\f.txt'" becomes "C:\data\f.txt".
            /// </summary>
            public override string Validate(string str)
            {
                return str.Trim('\'');
            }

            public ICommand OnBrowse
            {
                // A new RelayCommand is created on each read; it runs the browse handler when
                // invoked.
                get { return new ArcGIS.Desktop.Framework.RelayCommand(() => handle_browse_button(), true); }
            }

            private void handle_browse_button()
            {
                // The browse dialog is opened for reading an existing file, filtered by the named
                // text-file filter.
                BrowseEnvironment be = new BrowseEnvironment("esri_browseDialogFilters_textFiles");
                be.Title = Properties.Resources.saFactor_TABLE_NAME;
                be.IsSaveMode = false;
                be.SaveLocation = true;
                bool? result = BrowseDialog.ShowDialog(be);
                // Covers both a cancelled dialog (false) and no result (null), leaving Value
                // unchanged.
                if (result != true)
                    return;
                // Joins the chosen folder path and item text with a backslash, e.g. parent
                // "C:\data" and text "f.txt" give "C:\data\f.txt".
                Value = string.Format("{0}\\{1}", be.SelectedParent.Path, be.SelectedText);
            }
            public override string ToString()
            {
                // Wraps the raw value in single quotes, e.g. C:\data\f.txt becomes
                // 'C:\data\f.txt'; Validate strips them again.
                return string.Format("'{0}'", _value);
            }
        }
    }

    #region "master" calculator controls
    [ValueControlBase.gpControl("component/sa/saHVFactors.xaml")]
    internal class saHFactor : fixed_group_control
    {
        private fixed_param_group[] _all;
        public override fixed_param_group[] Items
        {
            get { return _all; }
        }

        public saHFactor()
        {
            // Type holds the fixed keyword for each option and Name its localized label; every
            // option except the table takes only numeric parameters built by makeP.
            _all = new fixed_param_group[]
            {
				new fixed_param_group() /*"BINARY"*/            { Type = "BINARY",
                    Name=Properties.Resources.saFactor_BINARY,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_ZeroFactor,Properties.Resources.saFactor_Param_CutAngle) },
				new fixed_param_group() /*"FORWARD"*/           { Type = "FORWARD", 
                    Name=Properties.Resources.saFactor_FORWARD,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_ZeroFactor,Properties.Resources.saFactor_Param_SideValue) },
				new fixed_param_group() /*"LINEAR"*/            { Type = "LINEAR", 
                    Name=Properties.Resources.saFactor_LINEAR,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_ZeroFactor,Properties.Resources.saFactor_Param_CutAngle,Properties.Resources.saFactor_Param_Slope) },
				new fixed_param_group() /*"INVERSE_LINEAR"*/    { Type = "INVERSE_LINEAR",
                    Name=Properties.Resources.saFactor_INVERSE_LINEAR,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_ZeroFactor,Properties.Resources.saFactor_Param_CutAngle,Properties.Resources.saFactor_Param_Slope) },
                saFactor.Table, 

            };
            // Runs after _all is assigned, so Items is already non-null when binding happens.
            bind_params();
        }
    } // saHFactor

    [ValueControlBase.gpControl("component/sa/saHVFactors.xaml")]
    internal class saVFactor : fixed_group_control
    {
        private fixed_param_group[] _all;
        public override fixed_param_group[] Items
        {
            get { return _all; }
        }
        public saVFactor()
        {
            // Same structure as saHFactor but with the vertical option set; most options take low
            // and high cut angles, and the table option sits between SEC_COS and HIKING_TIME.
            _all = new fixed_param_group[]
            {
				new fixed_param_group() /*"BINARY"*/           { Type = "BINARY", 
                    Name=Properties.Resources.saFactor_BINARY,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_ZeroFactor,Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle) },
				new fixed_param_group() /*"LINEAR"*/           { Type = "LINEAR", 
                    Name=Properties.Resources.saFactor_LINEAR,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_ZeroFactor,Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle,Properties.Resources.saFactor_Param_Slope) },
				new fixed_param_group() /*"INVERSE_LINEAR"*/   { Type = "INVERSE_LINEAR",
                    Name=Properties.Resources.saFactor_INVERSE_LINEAR,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_ZeroFactor,Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle,Properties.Resources.saFactor_Param_Slope) },
				new fixed_param_group() /*"SYM_LINEAR"*/       { Type = "SYM_LINEAR",
                    Name=Properties.Resources.saFactor_SYM_LINEAR,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_ZeroFactor,Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle,Properties.Resources.saFactor_Param_Slope) },
				new fixed_param_group() /*"SYM_INVERSE_LINEAR"*/ { Type = "SYM_INVERSE_LINEAR",
                    Name=Properties.Resources.saFactor_SYM_INVERSE_LINEAR,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_ZeroFactor,Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle,Properties.Resources.saFactor_Param_Slope) },
				new fixed_param_group() /*"COS"*/              { Type = "COS", 
                    Name=Properties.Resources.saFactor_COS,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle,Properties.Resources.saFactor_Param_Power) },
				new fixed_param_group() /*"SEC"*/              { Type = "SEC", 
                    Name=Properties.Resources.saFactor_SEC,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle,Properties.Resources.saFactor_Param_Power) },
				new fixed_param_group() /*"COS_SEC"*/          { Type = "COS_SEC",
                    Name=Properties.Resources.saFactor_COS_SEC,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle,
                    Properties.Resources.saFactor_Param_CosPower, Properties.Resources.saFactor_Param_SecPower) },
				new fixed_param_group() /*"SEC_COS"*/          { Type = "SEC_COS",
                    Name=Properties.Resources.saFactor_SEC_COS,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle,
                    Properties.Resources.saFactor_Param_SecPower, Properties.Resources.saFactor_Param_CosPower ) },
                saFactor.Table, 
				new fixed_param_group() /*"HIKING_TIME"*/      { Type = "HIKING_TIME", 
                    Name=Properties.Resources.saFactor_HIKING_TIME,
                    Params =saFactor.makeP(Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle) },
				new fixed_param_group() /*"BIDIR_HIKING_TIME"*/{ Type = "BIDIR_HIKING_TIME", 
                    Name=Properties.Resources.saFactor_BIDIR_HIKING_TIME,
                    Params = saFactor.makeP(Properties.Resources.saFactor_Param_LCutAngle,Properties.Resources.saFactor_Param_HCutAngle) }
            };
            // As in saHFactor, binding happens only once the array is complete.
            bind_params();
        }
    } // saVFactor
    #endregion


    #region "RankWeight" calculator controls
    [ValueControlBase.gpControl("component/sa/saMCORankWeightView.xaml")]
    internal sealed class gpValueTableMCORankWeight : ValueControlBase
    {
        /// <summary>
        /// One row per weight; the order of the rows is the order of the weights in the value
        /// string.
        /// </summary>
        private List<RankWeightItem> _rankWeightRows = new List<RankWeightItem>();
        
        public List<RankWeightItem> RankWeightRows
        {
            get { return _rankWeightRows; }
            // Raising the change notification makes any bound view rebuild from the new list,
            // which is why UpdateRankWeightsTable avoids replacing it needlessly.
            set { _rankWeightRows = value; notify(() => RankWeightRows); }
        }

        public sealed class RankWeightItem : PropertyChangedBase
        {
            // must be initialize-only to ensure proper handling in UpdateRankWeightsTable
            public string RankLabel { get; init; }

            /// <summary>
            /// Default text for a row that has not yet been given a weight.
            /// </summary>
            private string _rankWeight = "0.0";

            public string RankWeight
            {
                get { return _rankWeight; }
                set
                {
                    // SetProperty reports whether the value changed. Setting an equal value
                    // leaves the flag as it was, so an earlier edit stays marked dirty.
                    isDirty |= base.SetProperty(ref _rankWeight, value);
                }
            }

            /// <summary>
            /// Set when the user edits RankWeight, cleared when the value is committed or the rows
            /// are rebuilt from a value string.
            /// </summary>
            internal bool isDirty { get; set; }
        }

        public override void setValueRaw(string val)
        {
            // The base class stores the raw string first; the rows are then rebuilt from that same
            // string.
            base.setValueRaw(val);
            UpdateRankWeightsTable(val);
        }

        public override string getValueRaw()
        {
            // A null list produces an empty value rather than an exception.
            if (_rankWeightRows == null)
                return string.Empty;

            // reset isDirty since we are about to commit
            _rankWeightRows.ForEach(it => it.isDirty = false);

            // Weights are joined in row order with semicolons, e.g. rows 1.5, 2 and 0 give
            // "1.5;2;0".
            return string.Join(";", _rankWeightRows.Select(it => it.RankWeight.ToString()));
        }

        protected override void OnFocus(bool bActive)
        {
            base.OnFocus(bActive);
            // Only on losing focus, and only when at least one row was edited, is the host asked
            // to take the new value; gaining focus or leaving without edits does nothing extra.
            if (!bActive && _rankWeightRows?.Any(it => it.isDirty) == true)
                _host.UpdateValue(this);
        }

        private void UpdateRankWeightsTable(string weightString)
        {
            // Empty entries are dropped, so "1;;2" yields two weights, not three.
            string[] weights = weightString?.Split(';', StringSplitOptions.RemoveEmptyEntries);
            if (weights == null || weights.Length == 0)
            {
                // Null, empty or all-separator input clears the rows through the notifying setter.
                RankWeightRows = new List<RankWeightItem>();
                return;
            }

            List<RankWeightItem> tmpList = new List<RankWeightItem>(weights.Length);
            List<RankWeightItem> curList = _rankWeightRows ?? new List<RankWeightItem>();
            // A different row count already rules out reuse; otherwise the loop clears this flag
            // on the first row that differs.
            bool isMatching = curList.Count == weights.Length;
            for (var i = 0; i < weights.Length; i++)
            {
                // A weight that fails to parse is left as 0 and shown as such.
                double.TryParse(weights[i], out double value);
                string label = $"{Properties.Resources.saMCORankLabel} {i + 1}";
                // Re-formatting the parsed number normalizes the text, e.g. "1.50" becomes "1.5",
                // so comparison with existing rows uses the same form.
                string strVal = Convert.ToString(value);
                // Reuses the existing row object when both its weight text and its 1-based label
                // match, e.g. current rows 1 and 2 with input "1;3" keep row one and replace row
                // two.
                if (i < curList.Count && curList[i].RankWeight == strVal && curList[i].RankLabel == label)
                {
                    tmpList.Add(curList[i]);
                }
                else
                {
                    isMatching = false;
                    // The object initializer goes through the RankWeight setter, which marks the
                    // new row dirty because "0.0" differs from the parsed text.
                    tmpList.Add(new RankWeightItem { RankLabel = label, RankWeight = strVal });
                }
                // Every row now mirrors the incoming string, so none counts as edited; this also
                // clears the dirty flag set when a new row is created.
                tmpList[i].isDirty = false;
            }

            // Only update _rankWeightRows if the list is different otherwise the whole view is reset mid edit
            if (!isMatching)
            {
                RankWeightRows = tmpList;
            }
        }
    }
    #endregion
}
