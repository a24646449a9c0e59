/*
 * Holds the state of one model in a suitability model comparison: item name and path, flags, URIs
 * and names for criteria and output maps, per-criterion lists, colorizer XML, statistics objects,
 * map layers and a WPF check box. The class derives from ViewModelBase, but none of its accessors
 * contain logic, so any loading, checking or syncing is left to the code that fills the row. Only
 * the three string properties with initializers start as empty strings; every other reference
 * property, including every list and dictionary, starts as null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    public class ComparisonModelRow : ViewModelBase
    {
        /// <summary>
        /// Because of these initializers, reading ComparisonItem, ComparisonItemPath or
        /// ModelLayerURI on a new row gives an empty string rather than null.
        /// </summary>
        public string ComparisonItem { get; set; } = string.Empty;
        public string ComparisonItemPath { get; set; } = string.Empty;
        public bool IsActive { get; set; }
        public bool IsSubmodel { get; set; }
        public bool IsAddedToContents { get; set; }
        /// <summary>
        /// The lists that follow are null until assigned, and nothing in this class checks that the
        /// per-criterion lists share the same length or order.
        /// </summary>
        public List<string> CriteriaURIs { get; set; }
        public List<string> TransformURIs { get; set; }
        public string SuitabilityMapURI { get; set; }
        public string LocateMapURI { get; set; }
        public string FlowMapName { get; set; }
        public string FlowMapURI { get; set; }
        public Dictionary<string, string> FlowImagePaths { get; set; }
        public string ModelLayerURI { get; set; } = string.Empty;
        /// <summary>
        /// Both scales default to 0, and nothing here enforces any order between them.
        /// </summary>
        public double FromScale { get; set; }
        public double ToScale { get; set; }
        public List<string> RasterNames { get; set; }
        public List<string> TransformNames { get; set; }
        public List<int> TransformCategories { get; set; }
        public List<int> ContinuousTransformTypes { get; set; }
        public List<string> XmlDataConns { get; set; }
        public List<string> XmlWXfmConns { get; set; }
        public List<string> XmlTblConns { get; set; }
        public List<bool> HasJoins { get; set; }
        public List<string> CriteriaColorizersXML { get; set; }
        public List<string> TransformColorizersXML { get; set; }
        public List<double> WeightValues { get; set; }
        public List<CompareStatsInfo> CriteriaStats { get; set; }
        public List<CompareTransformInfo> CriteriaXFormInfo { get; set; }
        /// <summary>
        /// The layer is stored next to its name and connection strings, which are separate
        /// properties and are not derived from the layer.
        /// </summary>
        public Layer SuitabilityMapLayer { get; set; }
        public string SuitabilityMapName { get; set; }
        public string BaseSuitabilityMapConnect { get; set; }
        public string SuitabilityMapConnect { get; set; }
        public string SuitabilityNormalizedConnect { get; set; }
        public string SuitabilityNormalizedColorizerXML { get; set; }
        public string SuitabilityMapColorizerXML { get; set; }
        public CompareStatsInfo SuitabilityMapStats { get; set; }
        public NormalizedStatsInfo NormalizedSuitabilityMapStats { get; set; }
        public Layer LocateMapLayer { get; set; }
        public string LocateMapName { get; set; }
        public string LocateMapConnect { get; set; }
        public string LocateMapColorizerXML { get; set; }
        public CompareStatsInfo LocateMapStats { get; set; }
        public CompareLocateInfo LocateMapInfo { get; set; }
        public List<CompareRegionInfo> LocateRegions { get; set; }
        /// <summary>
        /// The count is stored separately from LocateRegions, so code that changes the list must
        /// update this value too.
        /// </summary>
        public int LocateRegionCount { get; set; }
        /// <summary>
        /// Each entry pairs one integer with a list of integers.
        /// </summary>
        public List<Tuple<int, List<int>>> RasterValues { get; set; }
        public CompareLayerInfo OverviewSuitabilityItem { get; set; }
        public CompareLayerInfo CompareSuitabilityItem { get; set; }
        public CompareLayerInfo SummarizeSuitabilityItem { get; set; }
        public CompareLayerInfo ValidateSuitabilityItem { get; set; }
        public CompareLayerInfo OverviewCriteriaItem { get; set; }
        public CompareLayerInfo CompareCriteriaItem { get; set; }
        public CompareLayerInfo SummarizeCriteriaItem { get; set; }
        public CompareLayerInfo ValidateCriteriaItem { get; set; }
        /// <summary>
        /// Holds a reference to a live WPF control, so the row should be used on the thread that
        /// owns the check box.
        /// </summary>
        public System.Windows.Controls.CheckBox ModelCheckBox { get; set; }
    }
}
