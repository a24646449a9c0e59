/*
 * Builds the view-model behind a raster calculator expression editor, where the user assembles a
 * Python-style map algebra expression from a tool list and a raster list. Tool names come from
 * comma-separated resource strings and are shown under group headers, filtered by check-box style
 * category flags. Rasters come from variables and layers in the parameter's value XML, plus
 * datasets the user browses to, and are rebuilt on every raw value change. Inserting a tool or
 * raster splices text at InsertPosition and moves the caret past it. getValueRaw and setValueRaw
 * swap dataset display names and full paths, so the user sees short names while the stored value
 * keeps paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

using QuaneniaSoftware.Text;

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Mapping;
using System.IO;
using System.Text.RegularExpressions;
using Geoprocessing.Controls.Properties;
using System.Collections;
using Geoprocessing.Controls;

namespace Geoprocessing.Controls
{
    [ValueControlBase.gpControl("component/sa/saRasterCalculatorExpression.xaml")]
    internal class saRasterCalculatorExpression : ValueControlBase
    {
        /// <summary>
        /// A new parser is built on every read, so each access returns the syntax language of a
        /// fresh instance.
        /// </summary>
        public static ISyntaxLanguage SyntaxLanguage => new PythonExpressionParser(false, false).SyntaxLanguage;

        #region tools

        //tools grouped by type
        private static readonly string[] _conds, _logics, _maths, _ops, _trigs;
        private static readonly string saRC_ALL, saRC_CONDITIONAL, saRC_LOGICAL, saRC_MATH, saRC_OPERATORS, saRC_TRIGONOMETRIC;
        /// <summary>
        /// Runs once per type: loads the group labels and the per-group tool names used by
        /// fillTools. The order of names inside each resource string becomes their display order.
        /// </summary>
        static saRasterCalculatorExpression()
        {
            saRC_ALL = Geoprocessing.Controls.Properties.Resources.saRC_ALL;
            saRC_CONDITIONAL = Geoprocessing.Controls.Properties.Resources.saRC_CONDITIONAL;
            saRC_LOGICAL = Geoprocessing.Controls.Properties.Resources.saRC_LOGICAL;
            saRC_MATH = Geoprocessing.Controls.Properties.Resources.saRC_MATH;
            saRC_OPERATORS = Geoprocessing.Controls.Properties.Resources.saRC_OPERATORS;
            saRC_TRIGONOMETRIC = Geoprocessing.Controls.Properties.Resources.saRC_TRIGONOMETRIC;

            _conds = Properties.Resources.saRC_COND_NAMES.Split(',');
            _logics = Properties.Resources.saRC_LOG_NAMES.Split(',');
            _maths = Properties.Resources.saRC_MATH_NAMES.Split(',');
            _ops = Properties.Resources.saRC_OP_NAMES.Split(',');
            _trigs = Properties.Resources.saRC_TRIG_NAMES.Split(',');
        }

        /// <summary>
        /// One row of the tool list. A group header has IsGroup true and carries the group label as
        /// both Name and Type; a tool row carries its own name and its group's label as Type, which
        /// InsertToolToExpression compares against saRC_OPERATORS.
        /// </summary>
        public class ToolItem
        {
            public ToolItem(string name, string type, bool isGrp)
            {
                Type = type;
                Name = name;
                IsGroup = isGrp;
            }
            public bool IsGroup { get; private set; }
            public string Type { get; private set; }
            public string Name { get; private set; }
        }

        public ToolItem _selectedTool = null;
        /// <summary>
        /// Notifies only when a different instance is assigned; an equal but distinct ToolItem
        /// still counts as a change.
        /// </summary>
        public ToolItem SelectedTool
        {
            get
            {
                return _selectedTool;
            }
            set
            {
                if (!ReferenceEquals(_selectedTool, value))
                {
                    _selectedTool = value;
                    notify(() => SelectedTool);
                }
            }
        }

        public bool _toolTypeAll = true;
        public bool ToolTypeAll
        {
            get
            {
                return _toolTypeAll;
            }
            set
            {
                // Only a change to true has any effect: it clears every category flag and rebuilds
                // the list. Assigning false is ignored, so "All" can be turned off only by
                // checking a category.
                if (_toolTypeAll == value || !value)
                    return;
                _toolTypeAll = value;
                _toolTypeCond = _toolTypeLogic = _toolTypeMath = _toolTypeOp = _toolTypeTrig =false;
                fillTools();
                notify(() => ToolTypeAll);
                notify(() => ToolTypeOp);
                notify(() => ToolTypeCond);
                notify(() => ToolTypeMath);
                notify(() => ToolTypeTrig);
                notify(() => ToolTypeLogic);
            }
        }
        public bool _toolTypeCond= false;
        public bool ToolTypeCond
        {
            get
            {
                return _toolTypeCond;
            }
            set
            {
                if (_toolTypeCond == value)
                    return;
                // Checking or unchecking any category turns "All" off first; if that leaves no
                // category checked, fillTools turns "All" back on.
                if (_toolTypeAll)
                {
                    _toolTypeAll = false;
                    notify(() => ToolTypeAll);
                }
                _toolTypeCond = value;
                fillTools();
                notify(() => ToolTypeCond);
            }
        }
        public bool _toolTypeLogic = false;
        public bool ToolTypeLogic
        {
            get
            {
                return _toolTypeLogic;
            }
            set
            {
                if (_toolTypeLogic == value)
                    return;
                if (_toolTypeAll)
                {
                    _toolTypeAll = false;
                    notify(() => ToolTypeAll);
                }
                _toolTypeLogic = value;
                fillTools();
                notify(() => ToolTypeLogic);
            }
        }
        public bool _toolTypeMath = false;
        public bool ToolTypeMath
        {
            get
            {
                return _toolTypeMath;
            }
            set
            {
                if (_toolTypeMath == value)
                    return;
                if (_toolTypeAll)
                {
                    _toolTypeAll = false;
                    notify(() => ToolTypeAll);
                }
                _toolTypeMath = value;
                fillTools();
                notify(() => ToolTypeMath);
            }
        }
        public bool _toolTypeOp = false;
        public bool ToolTypeOp
        {
            get
            {
                return _toolTypeOp;
            }
            set
            {
                if (_toolTypeOp == value)
                    return;
                if (_toolTypeAll)
                {
                    _toolTypeAll = false;
                    notify(() => ToolTypeAll);
                }
                _toolTypeOp = value;
                fillTools();
                notify(() => ToolTypeOp);
            }
        }
        public bool _toolTypeTrig = false;
        public bool ToolTypeTrig
        {
            get
            {
                return _toolTypeTrig;
            }
            set
            {
                if (_toolTypeTrig == value)
                    return;
                if (_toolTypeAll)
                {
                    _toolTypeAll = false;
                    notify(() => ToolTypeAll);
                }
                _toolTypeTrig = value;
                fillTools();
                notify(() => ToolTypeTrig);
            }
        }

        private List<ToolItem> _tools;
        /// <summary>
        /// The list is built lazily on first read with "All" selected, so binding to Tools before
        /// any flag is set shows every group.
        /// </summary>
        public IReadOnlyList<ToolItem> Tools
        {
            get
            {
                if (_tools == null)
                {
                    _toolTypeAll = true;
                    fillTools();
                }
                return _tools;
            }
        }
        /// <summary>
        /// Appends one header item and then one item per name. For example, a group of three names
        /// adds four rows, the header first.
        /// </summary>
        public void fill1Tools(string type, string[] names)
        {
            string[] group = names;
            int count = group.Count();
            ToolItem group_tool = new ToolItem(type, type, true);
            _tools.Add(group_tool);
            for (int i = 0; i < count; i++)
            {
                ToolItem newTool = new ToolItem(group[i], type, false);
                _tools.Add(newTool);
            }
        }
        /// <summary>
        /// Rebuilds _tools from scratch and clears the selection, so a selected tool never survives
        /// a filter change.
        /// </summary>
        internal void fillTools()
        {
            _tools = new List<ToolItem>();
            // Keeps at least one view active: with every category off, the list falls back to
            // showing all groups.
            if (!_toolTypeOp && !_toolTypeCond && !_toolTypeMath && !_toolTypeTrig && !_toolTypeLogic)
            {
                _toolTypeAll = true;
                notify(() => ToolTypeAll);
            }
            // Groups always appear in the same order, operators, conditional, math, trigonometric,
            // logical, whatever order the flags were checked in.
            if (_toolTypeAll)
            {
                fill1Tools(saRC_OPERATORS, _ops);
                fill1Tools(saRC_CONDITIONAL, _conds);
                fill1Tools(saRC_MATH, _maths);
                fill1Tools(saRC_TRIGONOMETRIC, _trigs);
                fill1Tools(saRC_LOGICAL, _logics);
            }
            else
            {
                if (_toolTypeOp)
                {
                    fill1Tools(saRC_OPERATORS, _ops);
                }
                if (_toolTypeCond)
                {
                    fill1Tools(saRC_CONDITIONAL, _conds);
                }
                if (_toolTypeMath)
                {
                    fill1Tools(saRC_MATH, _maths);
                }
                if (_toolTypeTrig)
                {
                    fill1Tools(saRC_TRIGONOMETRIC, _trigs);
                }
                if (_toolTypeLogic)
                {
                    fill1Tools(saRC_LOGICAL, _logics);
                }
            }
            SelectedTool = null;
            notify(() => Tools);
            notify(() => SelectedTool);
        }

        #endregion

        #region rasters

        /// <summary>
        /// Rebuilt by UpdateLayerList; getValueRaw and setValueRaw search it to map dataset names
        /// to paths.
        /// </summary>
        public List<RasterItem> _allRasters = new List<RasterItem>();
        public List<RasterItem> AllRasters
        {
            get
            {
                return _allRasters;
            }
        }
        /// <summary>
        /// Datasets picked in the browse dialog. They live only here and are appended again each
        /// time UpdateLayerList rebuilds the list, so they persist across value changes.
        /// </summary>
        public List<RasterItem> _browseRasters = new List<RasterItem>();

        public RasterItem _selectedRaster;
        public RasterItem SelectedRaster
        {
            get
            {
                return _selectedRaster;
            }
            set
            {
                if (!ReferenceEquals(_selectedRaster, value))
                {
                    _selectedRaster = value;
                    notify(() => SelectedRaster);
                }
            }
        }

        /// <summary>
        /// RasterItem.RasterType values: "variable" items are model variables inserted by their
        /// %name% form, "layer" items are map layers, and "dataset" items are browsed datasets
        /// whose name is swapped for a path in getValueRaw.
        /// </summary>
        private const string _layer = "layer";
        private const string _variable = "variable";
        private const string _dataset = "dataset";


        /// <summary>
        /// LayerName is the text shown and inserted for layers and datasets; LayerPathName holds
        /// the dataset path or, for variables, the %name% text that is inserted.
        /// </summary>
        public class RasterItem
        {
            public int LayerID { get; set; }
            public bool IsSelected { get; set; }
            public string LayerName { get; set; }
            public string LayerPathName { get; set; }
            public string RasterType { get; set; }
            public string DataType { get; set; }
            public Layer LayerValue { get; set; }
        }
        public class DataTypeItem
        {
            public string Key { get; set; }
            public string DataType { get; set; }
        }

        /// <summary>
        /// Yields one pair per "var" child, its key attribute with its datatype attribute, in
        /// document order. A null element yields an empty sequence.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> getDataTypeList(XElement e)
        {
            try
            {
                if (e == null)
                    return Enumerable.Empty<KeyValuePair<string, string>>();
                return from it in e.Elements("var")
                       select new KeyValuePair<string, string>((it.Attribute("key")).Value, (it.Attribute("datatype")).Value);
            }
            catch
            {
                return Enumerable.Empty<KeyValuePair<string, string>>();
            }
        }

        /// <summary>
        /// Needs a "choice" element with a nested "choice"; without the outer one the current list
        /// is left untouched.
        /// </summary>
        public void UpdateLayerList()
        {
            if (_valueXml == null || _valueXml.Element("choice") == null)
                return;
            int i = 0;
            // Only the first nested choice is read; any later ones are ignored.
            XElement xml = (from it in _valueXml.Element("choice").Elements("choice")
                            select it).FirstOrDefault();
            // LayerID is taken from a counter shared with the layer items below, so variables are
            // numbered first, 0, 1, 2, and layers continue from there.
            List<RasterItem> allRasters = (from it in xml_list_helper.getKeyValueList(xml, new string[] { xml_list_helper.var_item_tags[(int)xml_list_helper.var_tag_index.RaserImage] })
                                           select new RasterItem { LayerID = i++, IsSelected = false, LayerName = it.Value, LayerPathName = it.Key, RasterType = _variable, DataType = string.Empty, LayerValue = null }).ToList();

            // The datatypes are paired with raster variables by position, not by key, so the i-th
            // "var" datatype is given to the i-th raster variable.
            List<DataTypeItem> dtTypes = (from it in getDataTypeList(xml)
                                          select new DataTypeItem { Key = it.Key, DataType = it.Value }).ToList();
            List<string> dataTypes = new List<string>();
            foreach (DataTypeItem k in dtTypes)
            {
                dataTypes.Add(k.DataType);
            }
            int index = 0;
            foreach (RasterItem k in allRasters)
            {
                // dataTypes needs at least one entry per raster variable; with fewer, this index
                // goes past the end and throws.
                k.DataType = dataTypes[index++];
                // For a variable named x, a GPDouble gives float(%x%), GPLong and GPBoolean give
                // %x%, and any other type keeps a name that already has a percent sign or else
                // becomes %x%.
                if (k.DataType == "GPDouble")
                {
                    k.LayerPathName = "float(%" + k.LayerName + "%)";
                }
                else if (k.DataType == "GPLong" || k.DataType == "GPBoolean")
                {
                    k.LayerPathName = "%" + k.LayerName + "%";
                }
                else
                {
                    if (k.LayerName.Contains("%"))
                        k.LayerPathName = k.LayerName;
                    else
                        k.LayerPathName = "%" + k.LayerName + "%";
                }
            }

            // Layers keep the key from the XML as their path and carry no datatype.
            IEnumerable<KeyValuePair<string, string>> layerList = xml_list_helper.getKeyValueList(xml, new string[] { xml_list_helper.var_item_tags[(int)xml_list_helper.var_tag_index.layer] });
            allRasters.AddRange(from it in layerList
                                select new RasterItem { LayerID = i++, IsSelected = false, LayerName = it.Value, LayerPathName = it.Key, RasterType = _layer, DataType = string.Empty, LayerValue = null });
            // Browsed datasets keep the IDs they got when added, rather than continuing the
            // counter.
            allRasters.AddRange(_browseRasters);
            // Clears the selection before swapping lists, so it never points at an item from the
            // old list.
            SelectedRaster = null;
            _allRasters = allRasters;
            notify(() => AllRasters);
        }

        public ICommand OnBrowse
        {
            get
            {
                return new RelayCommand(() =>
                    handle_browse_button(), true);
            }
        }

        /// <summary>
        /// Shows the catalog browse dialog filtered to the parameter's allowed datatypes, adds each
        /// choice to _browseRasters as a dataset item, then rebuilds the raster list.
        /// </summary>
        private void handle_browse_button()
        {
            #region browse item filters

            //get browse filters to browse projects
            BrowseEnvironment browserFilter = FiltersUtil.createBrowserDialog(
                _typeXml.Element("datatype").Element("datatype").Elements("datatype").Select(it => FiltersUtil.FromDataType(it.Attribute("name").Value)).Where(it => it != null), false);

            #endregion

            #region show dialog

            //Browser var
            browserFilter.Title = Name;
            // An output parameter opens a save dialog for a single target; an input parameter
            // allows several selections.
            if (IsOutput)
                browserFilter.IsSaveMode = true;
            else
                browserFilter.IsMultipleSelect = true;

            //show dialog
            bool? res = BrowseDialog.ShowDialog(browserFilter);
            if (res == null || !(bool)res)
                return;

            #endregion

            #region get result

            // For output the typed or chosen text is used as both name and path; any exception
            // while reading it is swallowed and nothing is added.
            if (IsOutput)
            {
                if (browserFilter.SelectedItems == null)
                    return;

                try
                {
                    string sel = browserFilter.SelectedText;
                    // The ID is the current list size, taken before UpdateLayerList runs.
                    int id = _allRasters.Count();
                    _browseRasters.Add(new RasterItem { LayerID = id, IsSelected = false, LayerName = sel, LayerPathName = sel, RasterType = _dataset, DataType = string.Empty, LayerValue = null });
                }
                catch { }
            }
            else
            {
                IEnumerable<Item> selectedItems = browserFilter.SelectedItems;
                if (selectedItems == null)
                    return;

                // _allRasters is not rebuilt inside this loop, so every item added in one pass
                // gets the same ID.
                foreach (Item item in selectedItems)
                {
                    //if it's a raster band, return the parent raster with the band name
                    string sel;
                    // A band's own name repeats across rasters, so the parent folder name is
                    // joined in front to tell bands apart in the list.
                    if (item.Type == "Raster Band")
                    {
                        var dir = Path.GetFileName(Path.GetDirectoryName(item.Path)); //"myfolder"
                        var layer = Path.Combine(dir, item.Name); //{myfolder/Band_1}
                        sel = layer;
                    }
                    else
                        sel = item.Name;
                    string path_name = item.Path;

                    int id = _allRasters.Count();
                    _browseRasters.Add(new RasterItem { LayerID = id, IsSelected = false, LayerName = sel, LayerPathName = path_name, RasterType = _dataset, LayerValue = null });
                }
            }
            UpdateLayerList();

            #endregion
        }

        #endregion

        #region expression

        /// <summary>
        /// Caret offset in the expression text; -1 means unset and is treated as 0 by both insert
        /// methods.
        /// </summary>
        int _insertPosition = -1;
        public int InsertPosition
        {
            get
            {
                return _insertPosition;
            }
            set
            {
                if (_insertPosition != value)
                {
                    _insertPosition = value;
                    notify(() => InsertPosition);
                }
            }
        }

        /// <summary>
        /// Set just before the insert methods assign Value; setValueRaw raises a change for it once
        /// if it is set and then clears it.
        /// </summary>
        internal bool InsertPositionFocus
        {
            get;
            set;
        }

        public ICommand InsertToolToExpCmd
        {
            get
            {
                return new RelayCommand(() =>
                   InsertToolToExpression(), true);
            }
        }

        /// <summary>
        /// Splices the selected tool into Value at InsertPosition, adds an argument template for
        /// non-operators, and places the caret inside the brackets.
        /// </summary>
        public void InsertToolToExpression()
        {
            if (_selectedTool == null)
                return;
            int pos = InsertPosition;
            if (pos < 0)
            {
                pos = 0;
            }
            string currentVal = Value;
            int len = currentVal.Length;
            string toolName = _selectedTool.Name;
            string toolType = _selectedTool.Type;
            string newValue;
            // The first half of this test never holds here, since pos was already raised to 0. Any
            // position at or past the end appends, so the old text is kept whole.
            if (pos < 0 || pos >= len)//at this situation, no suffix blanklines
            {
                // Caret goes past the leading space, the name and the opening bracket. For
                // example, empty Value and tool Abs at 0 give " Abs()" and caret 5, between the
                // brackets.
                _insertPosition = pos + toolName.Length + 2;
                if (toolType == saRC_OPERATORS)//operator type has no bracket
                {
                    newValue = string.Format("{0} {1}", currentVal, toolName);
                    // Operators have no bracket, so the caret moves back one to land right after
                    // the name: "+" at 0 on empty text gives " +" and caret 2.
                    _insertPosition--;
                }
                else
                {//check different category to add parameter template
                    // Two-argument tools get a comma template and Pick and InList get a list slot;
                    // the caret lands just after the opening bracket, before the comma.
                    if (toolName == "Con" || toolName == "SetNull" || toolName == "Mod" || toolName == "Power" || toolName == "Atan2" || toolName == "Diff" || toolName == "Over"
                        || toolName == "Test")
                        newValue = string.Format("{0} {1}(,)", currentVal, toolName);
                    else if (toolName == "Pick" || toolName == "InList")
                        newValue = string.Format("{0} {1}(,[])", currentVal, toolName);
                    else
                        newValue = string.Format("{0} {1}()", currentVal, toolName);
                }
            }
            else //at this situation, need suffix blanklines
            {
                // Mid-text insertion puts a space on both sides. For example, Value "ab" and Abs
                // at 1 give "a Abs() b" with caret 6, inside the brackets.
                _insertPosition = pos + _selectedTool.Name.Length + 2;
                if (toolType == saRC_OPERATORS)//operator type has no bracket
                {
                    newValue = string.Format("{0} {1} {2}", currentVal.Substring(0, pos), _selectedTool.Name, currentVal.Substring(pos));
                    _insertPosition--;
                }
                else
                {
                    if (toolName == "Con" || toolName == "SetNull" || toolName == "Mod" || toolName == "Power" || toolName == "Atan2" || toolName == "Diff" || toolName == "Over"
                        || toolName == "Test")
                        newValue = string.Format("{0} {1}(,) {2}", currentVal.Substring(0, pos), _selectedTool.Name, currentVal.Substring(pos));
                    else if (toolName == "Pick" || toolName == "InList")
                        newValue = string.Format("{0} {1}(,[]) {2}", currentVal.Substring(0, pos), _selectedTool.Name, currentVal.Substring(pos));
                    else
                        newValue = string.Format("{0} {1}() {2}", currentVal.Substring(0, pos), _selectedTool.Name, currentVal.Substring(pos));
                }
            }
            // The caret is raised and the focus flag set before Value changes, so the view can
            // restore focus and position once the new text is applied.
            notify(() => InsertPosition);
            InsertPositionFocus = true;
            Value = newValue;
        }

        public ICommand InsertRasterToExpCmd
        {
            get
            {
                return new RelayCommand(() =>
                   InsertRasterToExpression(), true);
            }
        }

        /// <summary>
        /// Splices the selected raster at InsertPosition: numeric and boolean variables go in bare,
        /// everything else in double quotes.
        /// </summary>
        public void InsertRasterToExpression()
        {
            if (_selectedRaster == null)
                return;
            string currentVal = Value;
            int pos = _insertPosition;
            if (pos < 0)
            {
                pos = 0;
            }
            int len = currentVal.Length;
            string newValue;
            string valName;
            //add a new raster is a var or dataset/layer
            string rasterType = _selectedRaster.RasterType;
            string dataType = _selectedRaster.DataType;
            // Variables insert their derived %name% or float(%name%) text; layers and datasets
            // insert their display name.
            if (rasterType == _variable)
                valName = _selectedRaster.LayerPathName;
            else
                valName = _selectedRaster.LayerName;
            if (pos < 0 || pos >= len)//at this situation, no suffix blanklines
            {
                // Appending adds a leading space before the name, and before the opening quote
                // when quoted.
                if (rasterType == _variable && (dataType == "GPDouble" || dataType == "GPLong" || dataType == "GPBoolean"))
                    newValue = string.Format("{0} {1}", currentVal, valName);
                else
                    newValue = string.Format("{0} \"{1}\"", currentVal, valName);
            }
            else //at this situation, need suffix blanklines
            {
                if (rasterType == _variable && (dataType == "GPDouble" || dataType == "GPLong" || dataType == "GPBoolean"))
                    newValue = string.Format("{0} {1} {2}", currentVal.Substring(0, pos), valName, currentVal.Substring(pos));
                else
                    newValue = currentVal.Substring(0, pos) + "\"" + valName + "\"" + currentVal.Substring(pos);
            }
            // Adds three characters for the quotes and space. For example, empty text and layer r1
            // give " \"r1\"" of length 5 and caret 0+2+3=5, the end.
            _insertPosition = pos + valName.Length + 3;
            // If the caret lands on an opening square bracket, it steps past it into the list.
            if (newValue.Length > InsertPosition && newValue[InsertPosition] == '[')
                _insertPosition++;
            notify(() => InsertPosition);
            InsertPositionFocus = true;
            Value = newValue;
        }

        /// <summary>
        /// Returns the stored form of the expression: newlines are dropped, and each quoted name
        /// that matches a dataset item is replaced by that dataset's path.
        /// </summary>
        public override string getValueRaw()
        {
            string ret = Value.Replace(Environment.NewLine, string.Empty);
            int index_add = -1;
            // Matches are lazy, so each pair of quotes is taken separately and their inner text is
            // compared without the quotes.
            Regex reg = new Regex("\\\"(.*?)\\\"");
            foreach (Match mat in reg.Matches(ret))
            {
                string val = mat.Value.Replace("\"", "");

                foreach (RasterItem raster in _allRasters)
                {
                    if (raster.RasterType == _dataset && raster.LayerName == val)
                    {
                        // mat.Index points at the opening quote; -1 plus the two-character literal
                        // puts the edit one past it. Later matches were found in the unedited
                        // string, so index_add carries the length change of earlier swaps. For
                        // example, swapping name "a" for a 9-character path shifts the next match
                        // by 8.
                        ret = ret.Remove(mat.Index + index_add + "\\\"".Length, val.Length);
                        ret = ret.Insert(mat.Index + index_add + "\\\"".Length, raster.LayerPathName);
                        // Only the first dataset with a matching name is used.
                        index_add += raster.LayerPathName.Length - val.Length;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reverses getValueRaw: any text between double quotes that equals a dataset path is shown
        /// by its dataset name, then the value is stored and the raster list rebuilt.
        /// </summary>
        public override void setValueRaw(string val)
        {
            string expression = val;
            StringBuilder stb = new StringBuilder(expression);

            //transfer dataset layer path to layer display name
            string[] splitted = expression.Split('"');
            // Splitting on quotes gives every quoted inner text and the text between them, so both
            // are compared against dataset paths.
            int partCount = splitted.Count();
            List<string> replaceList = new List<string>();
            List<string> pathList = new List<string>();
            for (int i = 0; i < partCount; i++)
            {
                string line = splitted[i];
                foreach (RasterItem raster in _allRasters)
                {
                    // Matches are only against items already in _allRasters, so a path added
                    // before the list holds that dataset stays as a path.
                    if (raster.RasterType == _dataset && raster.LayerPathName == line)
                    {
                        bool exist = false;
                        foreach (string it in pathList)
                        {
                            if (it == line)
                            {
                                exist = true;
                                break;
                            }
                        }
                        // Each path is recorded once; repeated occurrences are all handled by the
                        // single Replace below.
                        if (exist)
                            break;
                        replaceList.Add(raster.LayerName);
                        pathList.Add(line);
                        break;
                    }
                }
            }
            int upperBound = replaceList.Count;
            for (int i = 0; i < upperBound; i++)
            {
                // Replaces every occurrence in the whole text, quoted or not, in the order the
                // paths were first found.
                stb.Replace(pathList[i], replaceList[i]);
            }

            expression = stb.ToString();
            // The display form is what gets stored; getValueRaw turns it back into paths when the
            // raw value is read.
            base.setValueRaw(expression);

            // Raised after the new text is in place, so the view can move the caret set by an
            // insert method.
            notify(() => InsertPosition);
            if (InsertPositionFocus)
                notify(() => InsertPositionFocus);
            InsertPositionFocus = false;

            // Rebuilding here keeps the raster list in step with the current value XML after every
            // raw value change.
            UpdateLayerList();
        }
        #endregion

        #region other commands

        public ICommand ClearExpressionCmd
        {
            get
            {
                return new RelayCommand(() =>
                   ClearExpressionAsync(), true);
            }
        }

        /// <summary>
        /// Moves the caret to the start before clearing, so the next insert starts at offset 0.
        /// </summary>
        private void ClearExpressionAsync()
        {
            _insertPosition = 0;
            notify(() => InsertPosition);
            Value = string.Empty;
        }

        public bool isActive;
        /// <summary>
        /// Refreshes the caret binding on every focus change; on losing focus the text is flattened
        /// by removing line breaks.
        /// </summary>
        protected override void OnFocus(bool bActive)
        {
            isActive = bActive;
            notify(() => InsertPosition);
            string currentVal = Value;
            if (!bActive)
            {
                Value = currentVal.Replace(Environment.NewLine, string.Empty);
            }
        }
        #endregion
    }

}
