/*
 * Keeps the space-time cube ribbon's selections in step with a string metadata dictionary and
 * rebuilds those selections from it when constructed. Setters for the variable, theme, offset,
 * vertical scale, time and symbol indexes and the forecast highlight write their values into that
 * dictionary. InitRibbonParameters reads them back after the constructor assigns the dictionary.
 * GetFieldNameType derives the expected cube field name for a variable and theme pair, and
 * GetGalleryItems, AddRangeItems and UpdateThemeBasedOnRendererField match that name against the
 * selected layer's field descriptions. The remaining methods read cube facts from metadata and
 * open geoprocessing tool dialogs with the cube path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.SpaceTimeCube.LocalResources;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal abstract partial class SpaceTimeCubeViewModel : INotifyPropertyChanged
    {
        private VariableItem _selectedVariable;
        private STCGalleryItem _selectedTheme;
        private double _offset;
        private int _timeOptionSelectedIndex;
        private int _symboSizeSelectedIndex;
        private bool _highlightForeCastChecked;
        private List<string> _timeStartStrings;
        private List<string> _timeEndStrings;
        public bool EndEnabled;
        private RangeItem _selectedRangeItem;
        private IDataEngineeringService _DEService;

        public abstract List<double> GetSymbolDimension();
        public abstract string GetSymbolTypeName(mitaDorType shapeType, MapViewingMode mode);
        public abstract bool IsRealWorldSymbolSize();
        /// <summary>
        /// Decides whether AddRangeItems appends ROW and COLUMN range entries after the theme
        /// entries.
        /// </summary>
        public abstract bool HasRowsAndColumns();

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        public VariableItem SelectedVariable
        {
            get { return _selectedVariable; }
            set
            {
                _selectedVariable = value;
                // Stores the FieldID, not the display text, because InitRibbonParameters matches
                // on FieldID when restoring the variable.
                _metadata[key_VariableField] = _selectedVariable.FieldID;
                OnPropertyChanged("SelectedVariable");
            }
        }

        public STCGalleryItem SelectedTheme
        {
            get { return _selectedTheme; }
            set
            {
                _selectedTheme = value;
                // With the null-conditional access a null theme can be assigned, and the id and
                // field name are then stored as null values. InitRibbonParameters needs both keys
                // to restore a theme.
                _metadata[key_themeName] = _selectedTheme?.Id;
                _metadata[key_themeField] = _selectedTheme?.Theme?.Field?.Name;
                OnPropertyChanged("SelectedTheme");
            }
        }

        public double Offset
        {
            get { return _offset; }
            set
            {
                _offset = value;
                // Stored with the neutral culture, the same culture InitRibbonParameters uses to
                // parse it back.
                _metadata["Offset"] = _offset.ToString(en);
                OnPropertyChanged("Offset");
            }
        }

        public double VerticalScale
        {
            get { return _verticalScale; }
            set
            {
                _verticalScale = value;
                _metadata["VerticalScale"] = _verticalScale.ToString(en);
                OnPropertyChanged("VerticalScale");
            }
        }

        public double HighlightScale
        {
            // A fixed value with no setter, and it isn't stored in metadata.
            get { return 95d; }
        }

        public int TimeOptionSelectedIndex
        {
            get { return _timeOptionSelectedIndex; }
            set
            {
                _timeOptionSelectedIndex = value;
                // Written with the current culture and read back by int.TryParse with the current
                // culture. An unparsable value leaves the index at its default.
                _metadata["TimeOptionSelectedIndex"] = _timeOptionSelectedIndex.ToString();
                OnPropertyChanged("TimeOptionSelectedIndex");
            }
        }

        public int SymboSizeSelectedIndex
        {
            get { return _symboSizeSelectedIndex; }
            set
            {
                _symboSizeSelectedIndex = value;
                _metadata["SymboSizeSelectedIndex"] = _symboSizeSelectedIndex.ToString();
                OnPropertyChanged("SymboSizeSelectedIndex");
            }
        }

        public int RangeExtentSelectedIndex
        {
            get { return _rangeExtentSelectedIndex; }
            set
            {
                // This index and the range properties below only raise change notification. They
                // aren't written to metadata, so they aren't restored on reload.
                _rangeExtentSelectedIndex = value;
                OnPropertyChanged("RangeExtentSelectedIndex");
            }
        }

        public int RangeSelectedIndex
        {
            get { return _rangeSelectedIndex; }
            set
            {
                _rangeSelectedIndex = value;
                OnPropertyChanged("RangeSelectedIndex");
            }
        }

        public bool? EnabledRange
        {
            get { return _enabledRange; }
            set
            {
                _enabledRange = value;
                OnPropertyChanged("EnabledRange");
            }
        }

        public bool? EnabledNetCDFRead
        {
            get { return _enabledNetCDFRead; }
            set
            {
                _enabledNetCDFRead = value;
                OnPropertyChanged("EnabledNetCDFRead");
            }
        }

        public bool HighlightForeCastChecked
        {
            get { return _highlightForeCastChecked; }
            set
            {
                _highlightForeCastChecked = value;
                _metadata["HighlightForeCastChecked"] = _highlightForeCastChecked.ToString();
                OnPropertyChanged("HighlightForeCastChecked");
            }
        }

        public int RangeOptionSelectedIndex
        {
            get { return _rangeOptionSelectedIndex; }
            set
            {
                _rangeOptionSelectedIndex = value;
                OnPropertyChanged("RangeOptionSelectedIndex");
            }
        }

        /// <summary>
        /// Replacing the dictionary sends every later setter write to the new instance. The restore
        /// logic in InitRibbonParameters doesn't run again.
        /// </summary>
        public Dictionary<string, string> Metadata
        {
            get { return _metadata; }
            set { _metadata = value; }
        }

        public string GetUrl()
        {
            return _url;
        }

        private readonly List<string> _cubeProperties = new List<string>
        {
            "left_start_time", "right_start_time", "left_end_time", "right_end_time", "time_step", "time_units",
            "num_time", "time_step_alignment", "vertical_separation", "display_type", "type_cube", "use_centroids", "is_polygon"
        };
        private readonly List<string> _keysCube = new List<string> { "cell_size", "cell_units", "grid_type", "num_rows", "num_cols" };
        private readonly List<string> _keysPanelCube = new List<string> { "num_obs", "num_loc" };
        private string _url = "";
        private Dictionary<string, string> _metadata = new Dictionary<string, string>();
        private double _verticalScale = 1d;
        private int _rangeExtentSelectedIndex = -1;
        private int _rangeSelectedIndex = -1;
        private bool? _enabledRange = true;
        private bool? _enabledNetCDFRead = false;
        private int _rangeOptionSelectedIndex = -1;
        /// <summary>
        /// Gallery lists keyed by variable display text and filled by GetGalleryItems. Once a key
        /// is stored, its list is returned instead of being rebuilt.
        /// </summary>
        public Dictionary<string, List<STCGalleryItem>> GalleryItems = new Dictionary<string, List<STCGalleryItem>>();
        public Dictionary<string, List<GenericItem>> TimeItems = new Dictionary<string, List<GenericItem>>();
        /// <summary>
        /// Rebuilt from scratch by AddRangeItems, with the None entry at index 0.
        /// </summary>
        public List<RangeItem> RangeItems = new List<RangeItem>();
        /// <summary>
        /// Loaded lazily by UpdateFieldDescriptions. An empty list is treated as not yet loaded.
        /// </summary>
        private List<FieldDescription> _fieldDescriptions = new List<FieldDescription>();
        public int SelectedStartIndex = -1;
        public int SelectedEndIndex = -1;
        /// <summary>
        /// The neutral English culture, so persisted doubles use a period as decimal separator
        /// whatever the user's culture.
        /// </summary>
        private CultureInfo en = new CultureInfo("en");
        /// <summary>
        /// Maps each time-unit name, singular or plural, to its plural form. For example, DAY and
        /// DAYS both map to DAYS.
        /// </summary>
        private Dictionary<string, string> unit_compare = new Dictionary<string, string>
        {
            { "YEAR", "YEARS" }, { "HOUR", "HOURS" }, { "MINUTE", "MINUTES" }, { "WEEK", "WEEKS" }, { "DAY", "DAYS" },
            { "YEARS", "YEARS" }, { "HOURS", "HOURS" }, { "MINUTES", "MINUTES" }, { "WEEKS", "WEEKS" }, { "DAYS", "DAYS" },
            { "MONTH", "MONTHS" }, { "MONTHS", "MONTHS" }
        };

        public SpaceTimeCubeViewModel(string url, Dictionary<string, string> metadata, List<FieldDescription> fieldDescriptions)
        {
            _url = url;
            _metadata = metadata;
            // _metadata must be assigned before this call because GetVariables, called inside it,
            // reads the dictionary through Metadata.
            InitRibbonParameters(metadata, fieldDescriptions);
        }

        /// <summary>
        /// Restores ribbon state by writing backing fields directly, so no setter rewrites metadata
        /// and no PropertyChanged is raised. The one exception is SelectedRangeItem, which is
        /// assigned through its property.
        /// </summary>
        private void InitRibbonParameters(Dictionary<string, string> metadata, List<FieldDescription> fieldDescriptions)
        {
            // Matches the stored FieldID against the variables parsed from the VARIABLES entry.
            // With no match the variable stays null, and the range block below is skipped.
            if (metadata.ContainsKey(key_VariableField))
            {
                string variableField = _metadata[key_VariableField];
                foreach (VariableItem variable in GetVariables())
                {
                    if (variable.FieldID == variableField)
                    {
                        _selectedVariable = variable;
                        break;
                    }
                }
            }

            // The theme is rebuilt only when the stored field name exists in the given field
            // descriptions and GetGalleryItem finds the stored theme id.
            if (metadata.ContainsKey(key_themeField) && metadata.ContainsKey(key_themeName))
            {
                string themeName = metadata[key_themeName];
                string fieldName = metadata[key_themeField];
                FieldDescription field = fieldDescriptions.FirstOrDefault(x => x.Name == fieldName);
                if (field != null)
                {
                    STCGalleryItem item = SpaceTimeCubeThemes.GetGalleryItem(SpaceTimeCubeThemes.GetThemes(), themeName, field, "");
                    if (item != null)
                        _selectedTheme = item;
                }
            }

            // This needs the variable restored above. AddRangeItems also reads SelectedTheme and
            // adds only the None entry when no theme was restored, so the order of these blocks
            // matters.
            if (metadata.ContainsKey(key_rangeField) && _selectedVariable != null)
            {
                AddRangeItems(fieldDescriptions, _selectedVariable);
                string rangeFieldName = metadata[key_rangeField];
                RangeItem rangeItem = RangeItems.FirstOrDefault(x => x.Field?.Name == rangeFieldName);
                if (rangeItem != null)
                    SelectedRangeItem = rangeItem;
            }

            // Missing or unparsable entries leave the defaults: false for the highlight, 0 for
            // both indexes and the offset, and 1 for the vertical scale.
            if (metadata.ContainsKey("HighlightForeCastChecked") && bool.TryParse(metadata["HighlightForeCastChecked"], out bool highlight))
                _highlightForeCastChecked = highlight;

            if (metadata.ContainsKey("TimeOptionSelectedIndex") && int.TryParse(metadata["TimeOptionSelectedIndex"], out int timeOption))
                _timeOptionSelectedIndex = timeOption;

            if (metadata.ContainsKey("SymboSizeSelectedIndex") && int.TryParse(metadata["SymboSizeSelectedIndex"], out int symbolSize))
                _symboSizeSelectedIndex = symbolSize;

            // The value is parsed with the neutral culture, which matches how the Offset setter
            // stores it; values stored earlier with the current culture are still accepted.
            if (metadata.ContainsKey("Offset") && (double.TryParse(metadata["Offset"], NumberStyles.Float, en, out double offset) || double.TryParse(metadata["Offset"], out offset)))
                _offset = offset;

            if (metadata.ContainsKey("VerticalScale") && (double.TryParse(metadata["VerticalScale"], NumberStyles.Float, en, out double verticalScale) || double.TryParse(metadata["VerticalScale"], out verticalScale)))
                _verticalScale = verticalScale;
        }

        internal bool IsForeCastCube()
        {
            // The comparison is case-insensitive, so "True" counts. A missing key gives false.
            return Metadata.Count > 0 && Metadata.TryGetValue("is_forecast", out string value) && value.ToLower() == "true";
        }

        internal bool HasOutliers()
        {
            return Metadata.Count > 0 && Metadata.TryGetValue("has_outliers", out string value) && value.ToLower() == "true";
        }

        /// <summary>
        /// Reports change-point details only when a variable is selected and the selected theme is
        /// CPD with a field. The comma-separated change_point entries are checked against MEAN,
        /// STDDEV, SLOPE and COUNT in that fixed order. The first type that has an entry starting
        /// with the variable text and ending with that type wins. For example, with variable COUNT
        /// and "COUNT_MEAN,COUNT_SLOPE", MEAN matches first and gives type "0" with the Mean
        /// resource name.
        /// </summary>
        internal bool GetChangePointInfo(out string CPDType, out string CPDName)
        {
            CPDType = null;
            CPDName = null;
            if (SelectedVariable == null || SelectedTheme?.Theme?.Field == null || SelectedTheme.Theme.Name != "CPD")
                return false;

            List<string> types = new List<string> { "MEAN", "STDDEV", "SLOPE", "COUNT" };
            List<string> names = new List<string> { Resources.Mean, Resources.StandardDeviation, Resources.Slope, Resources.Count };

            if (Metadata.Count > 0 && Metadata.TryGetValue("change_point", out string changePoint))
            {
                string[] entries = changePoint.Split(',', StringSplitOptions.None);
                foreach (string type in types)
                {
                    foreach (string entry in entries)
                    {
                        if (entry.EndsWith(type) && entry.StartsWith(SelectedVariable.Text))
                        {
                            // CPDType is the type's position in the list as text, for example "2"
                            // for SLOPE. CPDName is the localized name at the same position.
                            CPDType = types.IndexOf(type).ToString();
                            CPDName = names[types.IndexOf(type)];
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        internal string GetMetadataValue(string key)
        {
            // A missing key gives an empty string.
            if (Metadata.Count > 0 && Metadata.TryGetValue(key, out string value))
                return value;
            return "";
        }

        internal string GetBeginForecastBin()
        {
            // A cube not marked as forecast gives an empty string, even when begin_forecast_bin is
            // present.
            if (IsForeCastCube() && Metadata.Count > 0 && Metadata.TryGetValue("begin_forecast_bin", out string value))
                return value;
            return string.Empty;
        }

        internal bool IsCubeAvailable()
        {
            // True only when inputCube is present and the path returned by
            // STCUtilities.ReplaceReal names an existing file. GetCubePath returns the same
            // resolved path.
            return Metadata.Count > 0 && Metadata.TryGetValue("inputCube", out string cube) && File.Exists(STCUtilities.ReplaceReal(cube));
        }

        internal string GetCubePath()
        {
            if (Metadata.Count > 0 && Metadata.TryGetValue("inputCube", out string cube))
                return STCUtilities.ReplaceReal(cube);
            return "";
        }

        /// <summary>
        /// Splits the VARIABLES entry on commas and numbers the items from 1. For example,
        /// "COUNT,SUM" yields COUNT with 1 and SUM with 2, each built with the current Url.
        /// </summary>
        internal List<VariableItem> GetVariables()
        {
            List<VariableItem> variables = new List<VariableItem>();
            if (Metadata.Count > 0 && Metadata.TryGetValue("VARIABLES", out string value))
            {
                string[] names = value.Split(',', StringSplitOptions.None);
                for (int i = 1; i <= names.Length; i++)
                    variables.Add(new VariableItem(names[i - 1], i, Url, "", ""));
            }
            return variables;
        }

        /// <summary>
        /// Builds the field name a theme uses for a variable. ValueId gives the FieldID.
        /// EstimatedId with index 2 gives "ESTIMATED2". AnalysisId gives the theme name followed by
        /// the index, such as "X3". Both ValueId_Analysis types give FieldID, an underscore and the
        /// theme name, so F with FIT becomes "F_FIT". DefinedByProperty gives the theme name alone.
        /// </summary>
        internal static string GetFieldNameType(VariableItem variable, DisplayThemeGal analysisVariable)
        {
            if (analysisVariable.STCFieldType == FieldNameType.ValueId)
                return variable.FieldID;
            if (analysisVariable.STCFieldType == FieldNameType.EstimatedId)
                return "ESTIMATED" + variable.Index.ToString();
            if (analysisVariable.STCFieldType == FieldNameType.AnalysisId)
                return string.Format("{0}{1}", analysisVariable.Name, variable.Index.ToString());
            if (analysisVariable.STCFieldType == FieldNameType.ValueId_Analysis || analysisVariable.STCFieldType == FieldNameType.ValueId_Analysis_extra)
                return string.Format("{0}_{1}", variable.FieldID, analysisVariable.Name);
            if (analysisVariable.STCFieldType == FieldNameType.DefinedByProperty)
                return analysisVariable.Name;
            // Any other field type, including the Undefined type used by the None range entry,
            // gives an empty string.
            return "";
        }

        /// <summary>
        /// Falls back to SelectedVariable when no variable is passed, and returns an empty list
        /// when neither exists. Otherwise it builds one gallery item per theme whose expected field
        /// name appears in the field descriptions.
        /// </summary>
        internal List<STCGalleryItem> GetGalleryItems(List<FieldDescription> fieldDescriptions, VariableItem selectedItem = null)
        {
            List<STCGalleryItem> items = new List<STCGalleryItem>();
            if (selectedItem == null)
            {
                if (SelectedVariable == null)
                {
                    Trace.WriteLine("Variable is null");
                    return items;
                }
                selectedItem = SelectedVariable;
            }

            // Range items are rebuilt before the cache check, so even a cached call refreshes
            // RangeItems for this variable.
            AddRangeItems(fieldDescriptions, selectedItem);

            // The cache key is only the variable text, so a later call with a different field list
            // gets back the list built first.
            if (GalleryItems.TryGetValue(selectedItem.Text, out List<STCGalleryItem> cached))
                return cached;

            List<DisplayThemeGal> themes = SpaceTimeCubeThemes.GetThemes();
            foreach (DisplayThemeGal theme in themes)
            {
                foreach (FieldDescription field in fieldDescriptions)
                {
                    // Only the first matching field for each theme is taken, and the break moves
                    // on to the next theme.
                    if (field.Name == GetFieldNameType(selectedItem, theme))
                    {
                        if (theme.STCFieldType == FieldNameType.ValueId_Analysis_extra)
                        {
                            // For this field type, the last space-separated word of the field
                            // alias is passed to GetGalleryItem. When that word equals the
                            // variable's text, "itself" is passed instead.
                            string related = field.Alias.Split(" ", StringSplitOptions.None).Last();
                            if (related == selectedItem.Text)
                                related = "itself";
                            items.Add(SpaceTimeCubeThemes.GetGalleryItem(themes, theme.Name, field, related));
                            break;
                        }
                        items.Add(SpaceTimeCubeThemes.GetGalleryItem(themes, theme.Name, field, ""));
                        break;
                    }
                }
            }

            GalleryItems[selectedItem.Text] = items;
            return GalleryItems[selectedItem.Text];
        }

        /// <summary>
        /// Makes sure the field descriptions are loaded, then rebuilds the range list for the
        /// selected variable. It returns false, leaving RangeItems untouched, when no variable is
        /// selected.
        /// </summary>
        internal async Task<bool> UpdateRangeItems()
        {
            await UpdateFieldDescriptions();
            if (SelectedVariable == null)
            {
                Trace.WriteLine("Variable is null");
                return false;
            }
            AddRangeItems(_fieldDescriptions, SelectedVariable);
            return true;
        }

        /// <summary>
        /// Clears and refills RangeItems with the fields that can go with the selected theme for
        /// the given variable.
        /// </summary>
        private void AddRangeItems(List<FieldDescription> fieldDescriptions, VariableItem variable)
        {
            ObservableCollection<DisplayThemeGal> rangeThemes = SpaceTimeCubeThemes.GetRangeThemes();
            RangeItems.Clear();
            // The None entry always comes first, even when no theme is selected.
            RangeItems.Add(new RangeItem(
                new DisplayThemeGal("None", Resources.None, Resources.None, Resources.None, "None", "", FieldNameType.Undefined),
                new FieldDescription() { Alias = Resources.None }));

            if (SelectedTheme == null)
                return;

            List<string> themeNames = new List<string>();
            string name = SelectedTheme.Theme.Name;
            // Each theme name selects a group of related range themes. For example, HS_ZSCORE
            // gives VALUE, HS_PVALUE and HS_ZSCORE. A name not listed here leaves the list empty,
            // so only None and any row or column entries are added.
            if (name == "RAW_VALUE")
                themeNames = new List<string> { "VALUE", "ESTIMATED" };
            else if (name == "ESTIMATED")
                themeNames = new List<string> { "VALUE", "ESTIMATED" };
            else if (name == "HS_BIN" || name == "HS_PVALUE" || name == "HS_ZSCORE")
                themeNames = new List<string> { "VALUE", "HS_PVALUE", "HS_ZSCORE" };
            else if (name == "CO_INDEX" || name == "CO_TYPE" || name == "CO_PVALUE" || name == "CO_ZTRAN")
                themeNames = new List<string> { "VALUE", "CO_PVALUE", "CO_ZTRAN", "CO_LAG", "CO_INDEX" };
            else if (name == "FIT" || name == "RESIDUAL" || name == "OUTLIER")
                themeNames = new List<string> { "VALUE", "FIT", "RESIDUAL" };
            else if (name == "CPD")
                themeNames = new List<string> { "VALUE", "ESTIMATED", "CPD" };
            else if (name == "LEVELCOMP")
                themeNames = new List<string> { "VALUE", "FIT", "RESIDUAL", "LEVELCOMP" };
            else if (name == "TRENDCOMP")
                themeNames = new List<string> { "VALUE", "FIT", "RESIDUAL", "TRENDCOMP" };
            else if (name == "SEASONCOMP")
                themeNames = new List<string> { "VALUE", "FIT", "RESIDUAL", "SEASONCOMP" };
            else if (name == "LEVELTRENDCOMP")
                themeNames = new List<string> { "VALUE", "FIT", "RESIDUAL", "LEVELTRENDCOMP" };

            // Each listed theme adds at most one range item, from the first field whose name
            // equals the expected name for the variable. Themes with no matching field add
            // nothing.
            foreach (string theme in themeNames)
            {
                foreach (FieldDescription field in fieldDescriptions)
                {
                    if (AddItemInRanges(variable, rangeThemes, field, theme))
                        break;
                }
            }

            // ROW or ROW_ID fields and COL or COL_ID fields are appended after the theme entries,
            // and only when the cube reports rows and columns.
            if (HasRowsAndColumns())
            {
                foreach (FieldDescription field in fieldDescriptions)
                {
                    if (field.Name == "ROW" || field.Name == "ROW_ID")
                        RangeItems.Add(new RangeItem(SpaceTimeCubeThemes.GetDisplayThemItem(rangeThemes, "ROW"), field));
                    else if (field.Name == "COL" || field.Name == "COL_ID")
                        RangeItems.Add(new RangeItem(SpaceTimeCubeThemes.GetDisplayThemItem(rangeThemes, "COLUMN"), field));
                }
            }
        }

        /// <summary>
        /// Adds a range item for the field when its name equals the expected name for the variable
        /// under the given range theme. It returns true only when an item was added, which lets the
        /// caller stop scanning fields.
        /// </summary>
        private bool AddItemInRanges(VariableItem variable, ObservableCollection<DisplayThemeGal> rangeValues, FieldDescription fld, string theme)
        {
            if (string.IsNullOrEmpty(theme))
                return false;

            if (fld.Name == GetFieldNameType(variable, SpaceTimeCubeThemes.GetDisplayThemItem(rangeValues, theme)))
            {
                DisplayThemeGal themeItem = SpaceTimeCubeThemes.GetDisplayThemItem(rangeValues, theme);
                if (themeItem != null)
                {
                    RangeItems.Add(new RangeItem(themeItem, fld));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads the field list only while it is empty, taking it from the most recently selected
        /// layer in the active table of contents. It returns true in every case.
        /// </summary>
        public async Task<bool> UpdateFieldDescriptions()
        {
            if (_fieldDescriptions.Count == 0)
            {
                Layer layer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
                // The field descriptions are read inside QueuedTask.Run. If the selected layer
                // isn't a feature layer the list stays empty, and the next call tries again.
                if (layer is FeatureLayer feaLayer)
                    _fieldDescriptions = await QueuedTask.Run(() => feaLayer.GetFieldDescriptions());
            }
            return true;
        }

        public void ClearFieldDescriptions()
        {
            // Emptying the list makes the next UpdateFieldDescriptions call reload from whichever
            // layer is then selected.
            _fieldDescriptions.Clear();
        }

        /// <summary>
        /// Finds the variable and theme whose expected field name equals the renderer's field and
        /// selects both through their setters, so metadata is updated too. Renderers of other kinds
        /// leave the selection as it is.
        /// </summary>
        public async void UpdateThemeBasedOnRendererField(CIMRenderer render)
        {
            string fldName = string.Empty;
            // A unique value renderer is used only when it has exactly one field. A class breaks
            // renderer supplies its Field.
            if (render is CIMUniqueValueRenderer uniqueRenderer && uniqueRenderer.Fields.Length == 1)
                fldName = uniqueRenderer.Fields[0];
            if (render is CIMClassBreaksRenderer classBreaksRenderer)
                fldName = classBreaksRenderer.Field;
            if (fldName == string.Empty)
                return;

            List<VariableItem> variables = GetVariables();
            List<DisplayThemeGal> themes = SpaceTimeCubeThemes.GetThemes();
            // The field list is loaded before the lookup, so a match can update both the variable
            // and the theme.
            await UpdateFieldDescriptions();

            // Every variable and theme pair is tested and the loop doesn't stop at a match, so the
            // last matching pair decides the selection.
            foreach (VariableItem variable in variables)
            {
                for (int k = 0; k < themes.Count; k++)
                {
                    DisplayThemeGal theme = themes[k];
                    if (GetFieldNameType(variable, theme) == fldName)
                    {
                        SelectedVariable = variable;
                        FieldDescription field = _fieldDescriptions.Where(x => x.Name == fldName).FirstOrDefault();
                        if (field != null)
                        {
                            // The field is set on the theme object returned by GetThemes before
                            // that object is wrapped in a new gallery item.
                            theme.Field = field;
                            SelectedTheme = new STCGalleryItem(theme);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the MakeSpaceTimeCubeLayer dialog as a floating window, prefilled with the cube
        /// path and the selected layer's dataset path.
        /// </summary>
        internal async void OpenUpdateTool()
        {
            // The table of contents is read before QueuedTask.Run, while the layer's data
            // connection is read on the queued task.
            MapTOC act = SpaceTimeCubeModule.MappingInternal.ActiveTOC;
            await QueuedTask.Run(() =>
            {
                string layerPath = "";
                if (act != null && act.MostRecentlySelectedLayer != null)
                {
                    CIMDataConnection connection = act.MostRecentlySelectedLayer.GetDataConnection();
                    if (connection is CIMStandardDataConnection standardConnection)
                        layerPath = Path.Join(standardConnection.WorkspaceConnectionString.Replace("DATABASE=", ""), standardConnection.Dataset);
                }
                IReadOnlyList<string> values = Geoprocessing.MakeValueArray(GetCubePath(), layerPath);
                Geoprocessing.OpenToolDialogAsync("stpm.MakeSpaceTimeCubeLayer", values, null, null,
                    GPExecuteToolFlags.InheritGPOptions, GPToolDialogFlags.Floating, Resources.ToolTitle_MakeSpaceTimeCubeLayer);
            });
        }

        /// <summary>
        /// Opens the VisualizeSpaceTimeCube2D dialog in the geoprocessing pane, prefilled with the
        /// cube path and the selected variable's text. It does nothing when no variable is
        /// selected.
        /// </summary>
        internal async void OpenViz2DTool()
        {
            await QueuedTask.Run(() =>
            {
                if (SelectedVariable == null)
                    return;
                IReadOnlyList<string> values = Geoprocessing.MakeValueArray(GetCubePath(), SelectedVariable.Text);
                Geoprocessing.OpenToolDialogAsync("stpm.VisualizeSpaceTimeCube2D", values, null, null,
                    GPExecuteToolFlags.InheritGPOptions, GPToolDialogFlags.GPPane, Resources.ToolTitle_VisualizeSpaceTimeCube2D);
            });
        }
    }
}
