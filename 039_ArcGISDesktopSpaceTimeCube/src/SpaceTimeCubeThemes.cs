/*
 * Builds and hands out the catalogs used to theme a space-time cube: a fresh gallery list of
 * display themes on each call, a cached range-theme collection, and two cached dictionaries that
 * map keys to lists of option strings. The cached catalogs live in static fields. The first getter
 * that finds one empty fills it, and from then on every caller gets the same instance.
 * GetGalleryItem and GetDisplayThemItem search a caller-supplied theme list by exact name.
 * GetGalleryItem also writes the field and extra name onto the matched theme before wrapping it
 * for the gallery.
 */
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>
    /// Every member is static and there is no instance state, so the cached collections are shared
    /// by all callers for the life of the process.
    /// </summary>
    static class SpaceTimeCubeThemes
    {
        /// <summary>
        /// Range-theme catalog, filled by LoadRangeThemes when it is first requested while empty.
        /// GetRangeThemes returns this very instance, so a caller that adds or removes items
        /// changes what every later caller sees. If a caller empties it, the next GetRangeThemes
        /// call reloads all 19 entries.
        /// </summary>
        static ObservableCollection<DisplayThemeGal> _rangeThemes = new ObservableCollection<DisplayThemeGal>();
        /// <summary>
        /// Maps a key to its list of option strings. It starts as an empty placeholder, and
        /// LoadThemes replaces the field with a new, filled dictionary rather than filling this
        /// one. The getters load before they return, so callers only ever receive the filled
        /// dictionary.
        /// </summary>
        static Dictionary<string, List<string>> _listThematicOptions = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps the key strings "0" to "3" to lists of theme ids. LoadThemes builds it together
        /// with the thematic options and, in the same way, replaces the field rather than filling
        /// it in place.
        /// </summary>
        static Dictionary<string, List<string>> _listThematicForecastOptions = new Dictionary<string, List<string>>();

        /// <summary>
        /// Get the full theme list options
        /// </summary>
        /// <returns>List of theme options</returns>
        public static List<DisplayThemeGal> GetThemes()
        {
            // Nothing is cached here: each call builds a new list of 21 new DisplayThemeGal
            // objects. Changes GetGalleryItem makes to a theme, such as its Field and short name,
            // therefore stay within the list this caller received. As a side effect, the call also
            // makes sure both option dictionaries are loaded.
            return GenerateThemes();
        }

        /// <summary>
        /// Get the range themes
        /// </summary>
        /// <returns>List of range themes</returns>
        public static ObservableCollection<DisplayThemeGal> GetRangeThemes()
        {
            // An empty collection is the only sign that the catalog has not been loaded yet.
            if (_rangeThemes.Count == 0)
            {
                //Load the range themes
                LoadRangeThemes();
            }

            // Returns the same shared instance on every call; no copy is made.
            return _rangeThemes;
        }

        /// <summary>
        /// Get the thematic options
        /// </summary>
        public static Dictionary<string, List<string>> GetThematichOptions()
        {
            // LoadThemes fills both dictionaries at once, so whichever of the two getters runs
            // first also loads the other.
            if (_listThematicOptions.Count == 0)
            {
                //Load the themes
                LoadThemes();
            }

            // Returns the live dictionary held in the field, so edits made by one caller are
            // visible to all later callers.
            return _listThematicOptions;
        }

        /// <summary>
        /// Get the thematic forecast options
        /// </summary>
        public static Dictionary<string, List<string>> GetThematichForecastOptions()
        {
            // Same lazy load as the thematic options. LoadThemes rebuilds only a dictionary that
            // is still empty, so an already filled one is left untouched.
            if (_listThematicForecastOptions.Count == 0)
            {
                //Load the themes
                LoadThemes();
            }

            return _listThematicForecastOptions;
        }

        /// <summary>
        /// Gets the GAL item of the theme specified
        /// </summary>
        /// <param name="themes">List of themes to search the theme</param>
        /// <param name="themeName">Name of the theme to search for</param>
        /// <param name="fld">Field associated to the theme to search for, </param>
        /// <param name="extraName">Extra name to add to the theme</param>
        /// <returns>Gallery item</returns>
        public static STCGalleryItem GetGalleryItem(List<DisplayThemeGal> themes, string themeName, FieldDescription fld, string extraName = "")
        {
            // Names are compared with string ==, which is ordinal and case-sensitive, so "fit"
            // would not find "FIT". A null themes list makes the LINQ Any call throw
            // ArgumentNullException.
            if (themes.Any(x => x.Name == themeName))
            {
                for (int i = 0; i < themes.Count; i++)
                {
                    if (themes[i].Name == themeName)
                    {
                        // DisplayThemeGal is a class, so this changes the theme object in the
                        // caller's list itself. With a list from GetThemes, that object is fresh
                        // per GetThemes call; with any other list, the change persists on that
                        // shared entry.
                        themes[i].Field = fld;
                        if (!string.IsNullOrEmpty(extraName))
                        {
                            // Skipped for null or "". Passing no extra name leaves in place any
                            // short name set by an earlier call on the same theme object.
                            themes[i].UpdateShorName(extraName);
                        }
                        // Only the first theme with the name is used, and later duplicates are
                        // never touched. The wrapper is new on every call, but the theme inside it
                        // is the list's own object.
                        return new STCGalleryItem(themes[i]);
                    }
                }
            }
            // A null result means the name is not in the list, so callers must check before using
            // the item.
            return null;
        }

        /// <summary>
        /// Get Display item by theme name
        /// </summary>
        /// <param name="themes">List of themes</param>
        /// <param name="themeName">Theme name</param>
        public static DisplayThemeGal GetDisplayThemItem(ObservableCollection<DisplayThemeGal> themes, string themeName)
        {
            // Uses the same exact, case-sensitive match as GetGalleryItem but is read-only: the
            // theme is returned as it is, with no field set. Searching the GetRangeThemes
            // collection finds ids such as "ROW" or "COLUMN". "OUTLIER" and "RAW_VALUE" exist only
            // in the GetThemes list and would give null here.
            if (themes.Any(x => x.Name == themeName))
            {
                for (int i = 0; i < themes.Count; i++)
                {
                    if (themes[i].Name == themeName)
                    {
                        // Returns the collection's own object, so changes to it show up for every
                        // holder of that collection.
                        return themes[i];
                    }
                }
            }
            return null;
        }

        #region Private methods

        /// <summary>
        /// Clears first, so the collection always ends up holding exactly these 19 entries even if
        /// it already held items. It changes the shared ObservableCollection in place, so anything
        /// bound to it receives a Reset notification and then one Add notification per entry. Each
        /// entry passes an id, several resource strings, an image name, an empty tooltip and a
        /// FieldNameType.
        /// </summary>
        private static void LoadRangeThemes()
        {
            //Define the different thematic that can be displayed
            _rangeThemes.Clear();
            //Cube Values
            _rangeThemes.Add(new DisplayThemeGal("ROW", LocalResources.Resources.Row, LocalResources.Resources.Row_Desc, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.DefinedByProperty));
            // All range themes share the cube values category resource and an empty tooltip. They
            // differ by id, resource texts, image name and the FieldNameType passed last; ROW and
            // COLUMN both use DefinedByProperty.
            _rangeThemes.Add(new DisplayThemeGal("COLUMN", LocalResources.Resources.Column, LocalResources.Resources.Column_Desc, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.DefinedByProperty));
            _rangeThemes.Add(new DisplayThemeGal("VALUE", LocalResources.Resources.VariableValue, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.ValueId));
            _rangeThemes.Add(new DisplayThemeGal("ESTIMATED", LocalResources.Resources.Estimated, LocalResources.Resources.Estimated_Desc, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.EstimatedId));
            // HS_BIN and CO_TYPE both use the Category resource as their display name, so only the
            // id tells them apart in lookups.
            _rangeThemes.Add(new DisplayThemeGal("HS_BIN", LocalResources.Resources.Category, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.AnalysisId));
            _rangeThemes.Add(new DisplayThemeGal("HS_ZSCORE", LocalResources.Resources.HotSpot_ZScore, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.AnalysisId));
            _rangeThemes.Add(new DisplayThemeGal("HS_PVALUE", LocalResources.Resources.HotSpot_PValue, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.AnalysisId));
            _rangeThemes.Add(new DisplayThemeGal("CO_PVALUE", LocalResources.Resources.LocalOutlier_PValue, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.AnalysisId));
            _rangeThemes.Add(new DisplayThemeGal("CO_TYPE", LocalResources.Resources.Category, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.AnalysisId));
            _rangeThemes.Add(new DisplayThemeGal("CO_INDEX", LocalResources.Resources.LocalOutlier_Index, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "STCLayer3DDisplayLOIndex32.png", "", FieldNameType.AnalysisId));
            _rangeThemes.Add(new DisplayThemeGal("CO_ZTRAN", LocalResources.Resources.LocalOutlier_ZScore, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.AnalysisId));
            _rangeThemes.Add(new DisplayThemeGal("CO_LAG", LocalResources.Resources.LocalOutlier_SpatialLag, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.AnalysisId));
            // From here on, every entry uses FieldNameType.ValueId_Analysis. The hot spot and
            // local outlier ids above use AnalysisId, VALUE uses ValueId and ESTIMATED uses
            // EstimatedId.
            _rangeThemes.Add(new DisplayThemeGal("RESIDUAL", LocalResources.Resources.TimeSeries_Residual, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.ValueId_Analysis));
            _rangeThemes.Add(new DisplayThemeGal("FIT", LocalResources.Resources.TimeSeries_ForcastResult, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.ValueId_Analysis));
            _rangeThemes.Add(new DisplayThemeGal("CPD", LocalResources.Resources.ChangePoints, LocalResources.Resources.FilterValue, LocalResources.Resources.Category_CubeValues,
                                                  "EditingCube32.png", "", FieldNameType.ValueId_Analysis));
            // These four component themes reuse the same ids, image names and FieldNameType as
            // their entries in GenerateThemes. Here, though, they sit in the cube values category
            // with no tooltip, and LEVELTRENDCOMP reuses the level image.
            _rangeThemes.Add(new DisplayThemeGal("LEVELCOMP", LocalResources.Resources.ExpSmooth_Component_Level, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_CubeValues,
                                                  "STCLayer3DDisplayExponentialLevel32.png", "", FieldNameType.ValueId_Analysis));
            _rangeThemes.Add(new DisplayThemeGal("TRENDCOMP", LocalResources.Resources.ExpSmooth_Component_Trend, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_CubeValues,
                                                  "STCLayer3DDisplayExponentialLevelNTrend32.png", "", FieldNameType.ValueId_Analysis));
            _rangeThemes.Add(new DisplayThemeGal("SEASONCOMP", LocalResources.Resources.ExpSmooth_Component_Season, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_CubeValues,
                                                  "STCLayer3DDisplayExponentialSeasonality32.png", "", FieldNameType.ValueId_Analysis));
            _rangeThemes.Add(new DisplayThemeGal("LEVELTRENDCOMP", LocalResources.Resources.ExpSmooth_Component_LevelTrend, LocalResources.Resources.ColorByExpSmoothing, LocalResources.Resources.Category_CubeValues,
                                                  "STCLayer3DDisplayExponentialLevel32.png", "", FieldNameType.ValueId_Analysis));

        }

        /// <summary>
        /// Builds both option dictionaries, each only if it is still empty. Calling it again is
        /// therefore harmless and never overwrites a dictionary that already has entries.
        /// </summary>
        private static void LoadThemes()
        {
            //Build thematic options
            if (_listThematicForecastOptions.Count == 0)
            {
                // Keys are strings, not ints, so lookups must pass "1" rather than 1. Every list
                // offers RESIDUAL and OUTLIER, and key "1" adds the four exponential smoothing
                // component ids. All of these ids are built by GenerateThemes, but OUTLIER has no
                // entry among the range themes.
                _listThematicForecastOptions = new Dictionary<string, List<string>>()
                {
                    //Linear
                    { "0", new List<string>(){ "RESIDUAL", "OUTLIER" } },
                    //Exponential
                    { "1", new List<string>(){ "RESIDUAL", "OUTLIER", "LEVELCOMP", "TRENDCOMP", "SEASONCOMP", "LEVELTRENDCOMP" } },
                    //Polynomial
                    { "2", new List<string>(){ "RESIDUAL", "OUTLIER" } },
                    //Deterministic
                    { "3", new List<string>(){ "RESIDUAL", "OUTLIER" } }
                };
            }
            if (_listThematicOptions.Count == 0)
            {
                // The values are label strings, and none of them equals an id in either theme
                // catalog. Each key with the _MAP suffix holds the same list as its counterpart
                // without it; for example, RAW and RAW_MAP both give "RAW" and "RAW_1".
                // Collection-initializer syntax calls Add, so a duplicate key here would throw
                // ArgumentException when the dictionary is built.
                _listThematicOptions = new Dictionary<string, List<string>>()
                {
                    //Space Time Cube Creator USING LOCATION ID
                    { "SSCUBE_LOA", new List<string>(){ "LOA 1", "LOA 1C - Range by VALUE", "LOA 2", "LOA 2B - Range by TYPE", "LOA 2C - Range by VALUE", "LOA 2D - Range by ROW", "LOA 2E - Range by COLUMN" } },
                    { "SSCUBE_EHS", new List<string>(){ "EHS 1", "EHS 1C - Range by VALUE", "EHS 2", "EHS 2B - Range by TYPE", "EHS 2C - Range by VALUE", "EHS 2D - Range by Z-SCORE", "EHS 2E - Range by ROW", "EHS 2F - Range by COLUMN","EHS 4", "EHS 4D - Range by Z-SCORE", "EHS 3" } },
                    { "RAW", new List<string>() { "RAW", "RAW_1" } },
                    { "RAW_MAP", new List<string>(){ "RAW", "RAW_1" } },
                    //Panel mode USING CENTROIDS
                    { "SSPANEL_LOA_CENTROIDS", new List<string>(){ "LOA 1", "LOA 1C - Range by VALUE", "LOA 2", "LOA 2B - Range by TYPE", "LOA 2C - Range by VALUE", "LOA 3" } },
                    { "SSPANEL_EHS_CENTROIDS", new List<string>(){ "EHS 1", "EHS 1C - Range by VALUE", "EHS 2", "EHS 2B - Range by TYPE", "EHS 2C - Range by VALUE", "EHS 2D - Range by Z-SCORE", "EHS 4", "EHS 4D - Range by Z-SCORE", "EHS 3" } },
                    //Panel mode USING POLYGONS
                    { "SSPANEL_LOA_POLY", new List<string>(){ "LOA 1", "LOA 2", "LOA 3" } },
                    { "SSPANEL_EHS_POLY", new List<string>(){ "EHS 1", "EHS 2", "EHS 3", "EHS 4" } },
                    { "SSPANEL_LOA_POLY_MAP", new List<string>(){ "LOA 1", "LOA 2", "LOA 3" } },
                    { "SSPANEL_EHS_POLY_MAP", new List<string>(){ "EHS 1", "EHS 2", "EHS 3", "EHS 4" } }
                };
            }
        }

        /// <summary>
        /// The order of the Add calls is the order of the returned list, which GetGalleryItem scans
        /// from first to last. Entries are grouped by category resource: cube values, local
        /// outlier, emerging hot spot, change point, exponential smoothing, curve fitting, then
        /// time series.
        /// </summary>
        private static List<DisplayThemeGal> GenerateThemes()
        {
            // A local list, so each call returns theme objects that no other caller shares.
            List<DisplayThemeGal> themes = new List<DisplayThemeGal>();

            // Unlike the range catalog, the value theme here has the id "RAW_VALUE". Every entry
            // in this list carries its own tooltip resource and image name.
            themes.Add(new DisplayThemeGal("RAW_VALUE", LocalResources.Resources.VariableValue, LocalResources.Resources.AllContent, LocalResources.Resources.Category_CubeValues,
                                            "STCLayer3DDisplayValue32.png", LocalResources.Resources.VariableValue_Tooltip, FieldNameType.ValueId));
            themes.Add(new DisplayThemeGal("ESTIMATED", LocalResources.Resources.Estimated, LocalResources.Resources.AllContent, LocalResources.Resources.Category_CubeValues,
                                                        "STCLayer3DDisplayEstimatedBins32.png", LocalResources.Resources.Estimated_Tooltip, FieldNameType.EstimatedId));
            themes.Add(new DisplayThemeGal("CO_TYPE", LocalResources.Resources.LocalOutlier_Type, LocalResources.Resources.AllContent, LocalResources.Resources.Category_LocalOutlier,
                                            "STCLayer3DDisplayLOType32.png", LocalResources.Resources.LocalOutlier_Type_Tooltip, FieldNameType.AnalysisId));
            themes.Add(new DisplayThemeGal("CO_INDEX", LocalResources.Resources.LocalOutlier_Index, LocalResources.Resources.AllContent, LocalResources.Resources.Category_LocalOutlier,
                                            "STCLayer3DDisplayLOIndex32.png", LocalResources.Resources.LocalOutlier_Index_Tooltip, FieldNameType.AnalysisId));
            themes.Add(new DisplayThemeGal("CO_ZTRAN", LocalResources.Resources.LocalOutlier_ZScore, LocalResources.Resources.AllContent, LocalResources.Resources.Category_LocalOutlier,
                                            "STCLayer3DDisplayLOZscore32.png", LocalResources.Resources.LocalOutlier_ZScore_Tooltip, FieldNameType.AnalysisId));
            themes.Add(new DisplayThemeGal("CO_PVALUE", LocalResources.Resources.LocalOutlier_PValue, LocalResources.Resources.AllContent, LocalResources.Resources.Category_LocalOutlier,
                                            "STCLayer3DDisplayLOPValue32.png", LocalResources.Resources.LocalOutlier_PValue_Tooltip, FieldNameType.AnalysisId));
            themes.Add(new DisplayThemeGal("HS_BIN", LocalResources.Resources.HotSpot_Type, LocalResources.Resources.AllContent, LocalResources.Resources.Category_EmergingHotSpot,
                                            "STCLayer3DDisplayHSCategory32.png", LocalResources.Resources.HotSpot_Type_Tooltip, FieldNameType.AnalysisId));
            themes.Add(new DisplayThemeGal("HS_PVALUE", LocalResources.Resources.HotSpot_PValue, LocalResources.Resources.AllContent, LocalResources.Resources.Category_EmergingHotSpot,
                                            "STCLayer3DDisplayHSPValue32.png", LocalResources.Resources.HotSpot_PValue_Tooltip, FieldNameType.AnalysisId));
            themes.Add(new DisplayThemeGal("HS_ZSCORE", LocalResources.Resources.HotSpot_ZScore, LocalResources.Resources.HotSpot_ZScore_Disp, LocalResources.Resources.Category_EmergingHotSpot,
                                            "STCLayer3DDisplayHSZScore32.png", LocalResources.Resources.HotSpot_ZScore_Tooltip, FieldNameType.AnalysisId));
            // CPD and OUTLIER pass ColorByType as their third argument. Most of the later entries
            // pass ColorByValue, and LEVELTRENDCOMP passes ColorByExpSmoothing.
            themes.Add(new DisplayThemeGal("CPD", LocalResources.Resources.ChangePoints, LocalResources.Resources.ColorByType, LocalResources.Resources.Category_ChangePoint,
                                            "STCLayer3DDisplayChangePoints32.png", LocalResources.Resources.ChangePoints_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("LEVELCOMP", LocalResources.Resources.ExpSmooth_Component_Level, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_ExponentialSmoothingForecast,
                                            "STCLayer3DDisplayExponentialLevel32.png", LocalResources.Resources.ExpSmooth_Component_Level_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("TRENDCOMP", LocalResources.Resources.ExpSmooth_Component_Trend, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_ExponentialSmoothingForecast,
                                            "STCLayer3DDisplayExponentialLevelNTrend32.png", LocalResources.Resources.ExpSmooth_Component_Trend_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("SEASONCOMP", LocalResources.Resources.ExpSmooth_Component_Season, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_ExponentialSmoothingForecast,
                                            "STCLayer3DDisplayExponentialSeasonality32.png", LocalResources.Resources.ExpSmooth_Component_Season_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("LEVELTRENDCOMP", LocalResources.Resources.ExpSmooth_Component_LevelTrend, LocalResources.Resources.ColorByExpSmoothing, LocalResources.Resources.Category_ExponentialSmoothingForecast,
                                            "STCLayer3DDisplayExponentialLevel32.png", LocalResources.Resources.ExpSmooth_Component_LevelTrend_Tooltip, FieldNameType.ValueId_Analysis));
            // COEF0 to COEF3 share one image name and differ only in their resource texts.
            themes.Add(new DisplayThemeGal("COEF0", LocalResources.Resources.CurveFit_FirstCoef, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_CurveFittingForecast,
                                            "STCLayer3DDisplayForecasting32.png", LocalResources.Resources.CurveFit_FirstCoef_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("COEF1", LocalResources.Resources.CurveFit_SecondCoef, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_CurveFittingForecast,
                                            "STCLayer3DDisplayForecasting32.png", LocalResources.Resources.CurveFit_SecondCoef_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("COEF2", LocalResources.Resources.CurveFit_ThirdCoef, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_CurveFittingForecast,
                                            "STCLayer3DDisplayForecasting32.png", LocalResources.Resources.CurveFit_ThirdCoef_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("COEF3", LocalResources.Resources.CurveFit_FourthCoef, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_CurveFittingForecast,
                                            "STCLayer3DDisplayForecasting32.png", LocalResources.Resources.CurveFit_FourthCoef_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("FIT", LocalResources.Resources.TimeSeries_ForcastResult, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_TimeSeriesForecast,
                                            "STCLayer3DDisplayForecastingValue32.png", LocalResources.Resources.TimeSeries_ForcastResult_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("RESIDUAL", LocalResources.Resources.TimeSeries_Residual, LocalResources.Resources.ColorByValue, LocalResources.Resources.Category_TimeSeriesForecast,
                                            "STCLayer3DDisplayForecastingResidual32.png", LocalResources.Resources.TimeSeries_Residual_Tooltip, FieldNameType.ValueId_Analysis));
            themes.Add(new DisplayThemeGal("OUTLIER", LocalResources.Resources.TimeSeries_Outliers, LocalResources.Resources.ColorByType, LocalResources.Resources.Category_TimeSeriesForecast,
                                            "STCLayer3DDisplayTSOutlier32.png", LocalResources.Resources.TimeSeries_Outliers_Tooltip, FieldNameType.ValueId_Analysis));

            //Load the thematic options
            if (_listThematicForecastOptions.Count == 0 || _listThematicOptions.Count == 0)
            {
                // The themes list does not read the dictionaries. Loading them here only means
                // that later calls to GetThematichOptions or GetThematichForecastOptions find them
                // already filled.
                LoadThemes();
            }
            return themes;
        }
        #endregion Private methods
    }
}
