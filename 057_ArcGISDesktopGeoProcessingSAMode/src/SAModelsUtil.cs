/*
 * Builds the native property sets that the suitability service reads, and creates or refreshes the
 * weighted suitability raster for the model group layer. Each property builder first gets the
 * control and suitability panels through GetPanelParameters. It returns null when a panel, the
 * model layer or a new property set is missing. Otherwise it packs per-criterion data connections,
 * weights, the scale range, layer names or URIs, the active map ID and the viewer ID under fixed
 * keys. ProcessExtentIsEmpty guards the builders and UpdateSuitabilityMapForSubmodels by rejecting
 * criteria pairs whose processing extent the service reports as empty.
 * UpdateSuitabilityMapForSubmodels gets the combined map and its statistics from the service,
 * rebuilds the output raster layer with geoprocessing on the QueuedTask, and writes the result
 * back into the shared panel state and query items.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SAModelsUtil
    {
        #region Subpackage Based Functions

        /// <summary>
        /// Packs the regression coefficient and transform settings of one criterion row. A row with
        /// no TransformLayer yet is flagged as new and named XfmLyrName + RasterName. That name is
        /// also written back into row.TransformName, so the name passed to GetLayerNamesOrURIs
        /// matches the row. An existing transform layer is identified by its URI instead. Returns
        /// null when the suitability model layer, the suitability panel or the property set is
        /// unavailable.
        /// </summary>
        public INativePropertySet GetRegressionTransformProps(SuitabilityParameters.SuitabilityRow row)
        {
            var suitLayer = GetSuitabilityModelLayer();
            if (suitLayer == null) { return null; }

            var spanel = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
            if (spanel == null) { return null; }

            var pProps = GeoprocessingModule.SAService.CreateNativePropertySet();
            if (pProps == null) { return null; }

            pProps.AddKeyValue("RegressionCoefficientValue", row.RegressionCoefficientValue);

            var NewTransformLayer = false;
            var transLayerNameOrURI = string.Empty;
            if (row.TransformLayer == null)
            {
                NewTransformLayer = true;
                transLayerNameOrURI = SaModelsResources.XfmLyrName + row.RasterName;
                row.TransformName = transLayerNameOrURI;
            }
            else
            {
                transLayerNameOrURI = row.TransformLayer.URI;
            }

            pProps.AddKeyValue("TransformCategory", row.TransformCategory);
            pProps.AddKeyValue("TransformCount", spanel.SuitRows.Count());
            pProps.AddKeyValue("IsNewTransformLayer", NewTransformLayer);

            // IndexOf gives the row's zero-based position in SuitRows, so the third row sends 2. A
            // row that is not one of the panel's rows sends -1.
            int activeRowInx = spanel.SuitRows.IndexOf(row);
            pProps.AddKeyValue("ActiveTransformRow", activeRowInx);

            var ModelURIs = GetCurrentModelURIs();
            var modelLayerNamesOrURIs = GetLayerNamesOrURIs(ModelURIs, NewTransformLayer, transLayerNameOrURI, row.TransformName);
            pProps.AddKeyValue("TransformNamesOrURIs", modelLayerNamesOrURIs);

            int viewerID = -1;   // set to -1 if we are working with a 2D map (does not require any specific viewerID)
            // The active view's ViewerID replaces -1 only when the mapping module is found and a
            // map view is active. If either lookup gives null, -1 is sent.
            var mappingModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
            if (mappingModule != null)
            {
                var mapView = mappingModule.ActiveMapView;
                if (mapView != null)
                {
                    viewerID = mapView.ViewerID;
                }
            }
            pProps.AddKeyValue("ViewerID", viewerID);

            return pProps;
        }

        /// <summary>
        /// Packs the regression data connection and weight of every criterion row, plus the output
        /// suitability layer settings, for a regression suitability run. Returns null when the row,
        /// model layer, a panel or the property set is missing, when the processing extents
        /// conflict, or when no active map resolves.
        /// </summary>
        public INativePropertySet GetRegressionSuitabilityProps(SuitabilityParameters.SuitabilityRow row, bool isISR = false)
        {
            var suitLayer = GetSuitabilityModelLayer();
            if ((row == null) || (suitLayer == null)) { return null; }

            var cpanel = GetPanelParameters(SAModelConstants.CONTROL) as ControlParameters;
            var spanel = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
            if ((cpanel == null) || (spanel == null)) { return null; }
            // On a conflicting extent the row's transform state is reset before null is returned:
            // category -1, no transform layer and both regression flags off. This leaves the row
            // reading as untransformed.
            if (ProcessExtentIsEmpty(row))
            {
                DialogManager.ShowMessageBox(SaModelsResources.InvalidExtentMsg, SaModelsResources.WarningTitle,
                                MessageBoxButton.OK, MessageBoxImage.Warning);

                row.XmlXfmConn = string.Empty;
                row.TransformCategory = -1;
                row.TransformLayer = null;
                row.LinearRegressionTransformUsed = false;
                row.LogisticRegressionTransformUsed = false;

                return null;   // we must have consistent processing extents between all input criteria and their associated reclassified data
            }

            var pProps = GeoprocessingModule.SAService.CreateNativePropertySet();
            if (pProps == null) { return null; }

            List<double> floatWeights = new List<double>();
            List<string> dataConn = new List<string>();
            // Every row is sent here, whatever its transform state. DataConnections and Weights
            // therefore hold one entry per row, in SuitRows order.
            foreach (var lrow in spanel.SuitRows)
            {
                dataConn.Add(lrow.XmlRegConn);

                // With WeightByIndex 0 the weight is passed as entered. Any other setting treats
                // it as a percentage, so 25 becomes 0.25.
                var val = (cpanel.WeightByIndex == 0) ? lrow.WeightValue : lrow.WeightValue / 100.0;
                floatWeights.Add(val);
            }

            pProps.AddKeyValue("DataConnections", dataConn.ToArray());
            pProps.AddKeyValue("Weights", floatWeights.ToArray());

            pProps.AddKeyValue("FromScale", spanel.FromScale);
            pProps.AddKeyValue("ToScale", spanel.ToScale);

            var IsNewSuitabilityLayer = false;
            var suitLayerNameOrURI = string.Empty;
            // With no suitability layer on the panel, the configured layer name marks a new output
            // layer. Otherwise the existing layer's URI identifies it.
            if (spanel.SuitabilityMapLayer == null)
            {
                IsNewSuitabilityLayer = true;
                suitLayerNameOrURI = spanel.SuitabilityMapLayerName;
            }
            else
            {
                suitLayerNameOrURI = spanel.SuitabilityMapLayer.URI;
                // For image service output (isISR) the existing layer is dropped. The panel's URI,
                // data XML and layer are cleared and the configured name is used, so the service
                // sees a new layer. These panel fields stay cleared even if the method later
                // returns null at the active map check.
                if (isISR)
                {
                    // clear out the URI and data connection xml
                    IsNewSuitabilityLayer = true;
                    suitLayerNameOrURI = spanel.SuitabilityMapLayerName;
                    spanel.SuitabilityMapLayerURI = string.Empty;
                    spanel.SuitabilityMapDataXML = string.Empty;
                    spanel.SuitabilityMapLayer = null;
                }
            }
            pProps.AddKeyValue("IsNewSuitabilityLayer", IsNewSuitabilityLayer);

            var mapURIs = GetCurrentMapURIs();
            var modelURIs = GetCurrentModelURIs();
            var suitLayerNamesOrURIs = GetLayerNamesOrURIs(modelURIs, IsNewSuitabilityLayer, suitLayerNameOrURI, spanel.SuitabilityMapLayerName);
            pProps.AddKeyValue("SuitabilityNamesOrURIs", suitLayerNamesOrURIs);
            // The active map must resolve to an ID of 0 or more and a non-null Map. Otherwise no
            // property set is returned.
            GetActiveMapID(out int activeMapID, out Map activeMap);
            if ((activeMapID < 0) || (activeMap == null)) { return null; }
            pProps.AddKeyValue("ActiveMapID", activeMapID);

            int viewerID = -1;   // set to -1 if we are working with a 2D map (does not require any specific viewerID)
            var mappingModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
            if (mappingModule != null)
            {
                var mapView = mappingModule.ActiveMapView;
                if (mapView != null)
                {
                    viewerID = mapView.ViewerID;
                }
            }

            pProps.AddKeyValue("MapPaths", mapURIs);
            pProps.AddKeyValue("ModelPaths", modelURIs);
            pProps.AddKeyValue("RepositoryID", Project.Current.GetID());
            pProps.AddKeyValue("ViewerID", viewerID);

            return pProps;
        }

        /// <summary>
        /// Packs the transformed criteria for a weighted suitability run around the given row. Only
        /// rows that already have a transform connection (XmlXfmConn) contribute. The given row is
        /// appended with empty placeholders when it has none yet, so the service still counts it as
        /// a criterion. Null is returned under the same conditions as
        /// GetRegressionSuitabilityProps.
        /// </summary>
        public INativePropertySet GetSuitabilityProps(SuitabilityParameters.SuitabilityRow row, bool isISR = false)
        {
            var suitLayer = GetSuitabilityModelLayer();
            if ((row == null) || (suitLayer == null)) { return null; }

            var cpanel = GetPanelParameters(SAModelConstants.CONTROL) as ControlParameters;
            var spanel = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
            if ((cpanel == null) || (spanel == null)) { return null; }
            // When the row's extent conflicts with another row, its transform state is reset and
            // all three transform kinds are switched off. No stale transform connection is then
            // kept for it.
            if (ProcessExtentIsEmpty(row))
            {
                DialogManager.ShowMessageBox(SaModelsResources.InvalidExtentMsg, SaModelsResources.WarningTitle,
                                MessageBoxButton.OK, MessageBoxImage.Warning);

                row.XmlXfmConn = string.Empty;
                row.TransformCategory = -1;
                row.TransformLayer = null;
                row.UniqueTransformUsed = false;
                row.RangeTransformUsed = false;
                row.ContinuousTransformUsed = false;
                return null;   // we must have consistent processing extents between all input criteria and their associated reclassified data
            }

            var pProps = GeoprocessingModule.SAService.CreateNativePropertySet();
            if (pProps == null) { return null; }

            string currXfmCriteria = string.Empty;
            List<string> xfmLayerNames = new List<string>();
            List<string> xfmCriteria = new List<string>();
            List<string> dataConn = new List<string>();
            List<double> floatWeights = new List<double>();
            // The four lists grow together, so index k of TransformLayerURIs, CriteriaNames,
            // DataConnections and Weights describes the same criterion. A row with a non-empty
            // XmlXfmConn must also have a TransformLayer, because its URI is read without a null
            // check.
            foreach (var lrow in spanel.SuitRows)
            {
                // currXfmCriteria stays empty when the given row is not one of the panel's rows.
                if (lrow == row) { currXfmCriteria = row.RasterName; }
                if (!string.IsNullOrEmpty(lrow.XmlXfmConn))
                {
                    dataConn.Add(lrow.XmlXfmConn);
                    xfmCriteria.Add(lrow.RasterName);
                    xfmLayerNames.Add(lrow.TransformLayer.URI);

                    var val = (cpanel.WeightByIndex == 0) ? lrow.WeightValue : lrow.WeightValue / 100.0;
                    floatWeights.Add(val);
                }
            }

            // Example: rows A and C have transform connections, and B, the given row, has none.
            // The arrays become A, C, B. B's URI and connection are empty, but its name and weight
            // are included.
            if (string.IsNullOrEmpty(row.XmlXfmConn))
            {
                xfmLayerNames.Add(string.Empty);
                dataConn.Add(string.Empty);
                xfmCriteria.Add(row.RasterName);

                var val = (cpanel.WeightByIndex == 0) ? row.WeightValue : row.WeightValue / 100.0;
                floatWeights.Add(val);
            }

            pProps.AddKeyValue("TransformLayerURIs", xfmLayerNames.ToArray());
            pProps.AddKeyValue("CriteriaNames", xfmCriteria.ToArray());
            pProps.AddKeyValue("DataConnections", dataConn.ToArray());
            pProps.AddKeyValue("Weights", floatWeights.ToArray());
            pProps.AddKeyValue("CurrentTransformCriteria", currXfmCriteria);

            pProps.AddKeyValue("FromScale", spanel.FromScale);
            pProps.AddKeyValue("ToScale", spanel.ToScale);

            var IsNewSuitabilityLayer = false;
            var suitLayerNameOrURI = string.Empty;
            if (spanel.SuitabilityMapLayer == null)
            {
                IsNewSuitabilityLayer = true;
                suitLayerNameOrURI = spanel.SuitabilityMapLayerName;
            }
            else
            {
                suitLayerNameOrURI = spanel.SuitabilityMapLayer.URI;

                if (isISR)
                {
                    // clear out the URI and data connection xml
                    IsNewSuitabilityLayer = true;
                    suitLayerNameOrURI = spanel.SuitabilityMapLayerName;
                    spanel.SuitabilityMapLayerURI = string.Empty;
                    spanel.SuitabilityMapDataXML = string.Empty;
                    spanel.SuitabilityMapLayer = null;
                }
            }
            pProps.AddKeyValue("IsNewSuitabilityLayer", IsNewSuitabilityLayer);
            // Unlike the regression builder, this also sends the chosen name or URI and the
            // panel's current suitability XML. After an isISR reset that XML is empty.
            pProps.AddKeyValue("SuitabilityLayerNameOrURI", suitLayerNameOrURI);
            pProps.AddKeyValue("SuitabilityConnectXML", spanel.SuitabilityMapDataXML);

            var mapURIs = GetCurrentMapURIs();
            var modelURIs = GetCurrentModelURIs();
            var suitLayerNamesOrURIs = GetLayerNamesOrURIs(modelURIs, IsNewSuitabilityLayer, suitLayerNameOrURI, spanel.SuitabilityMapLayerName);
            pProps.AddKeyValue("SuitabilityNamesOrURIs", suitLayerNamesOrURIs);
            GetActiveMapID(out int activeMapID, out Map activeMap);
            if ((activeMapID < 0) || (activeMap == null)) { return null; }
            pProps.AddKeyValue("ActiveMapID", activeMapID);

            int viewerID = -1;   // set to -1 if we are working with a 2D map (does not require any specific viewerID)
            var mappingModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
            if (mappingModule != null)
            {
                var mapView = mappingModule.ActiveMapView;
                if (mapView != null)
                {
                    viewerID = mapView.ViewerID;
                }
            }

            pProps.AddKeyValue("MapPaths", mapURIs);
            pProps.AddKeyValue("ModelPaths", modelURIs);
            pProps.AddKeyValue("RepositoryID", Project.Current.GetID());
            pProps.AddKeyValue("ViewerID", viewerID);

            return pProps;
        }

        /// <summary>
        /// Rescales a weight array. Option 0 gives each weight as a percent of the total: 2, 3, 5
        /// (sum 10) become 20, 30, 50. Option 1 divides each weight by the smallest one, held in
        /// maxVal, giving 1, 1.5, 2.5. Any other option leaves every entry 0. An empty array makes
        /// Min throw. Under option 0, weights summing to 0 give NaN or infinity.
        /// </summary>
        internal double[] ConvertWeights(double[] w, int opt)  // normal sum (0) | min value (1) |
        {
            int count = w.Count();
            double sum = w.Sum();
            double maxVal = w.Min();
            double[] outVals = new double[count];
            for (int i = 0; i < count; ++i)
            {
                if (opt == 0)
                {
                    outVals[i] = (w[i] / sum) * 100.0;
                }
                else
                {
                    if (opt == 1)
                    {
                        outVals[i] = w[i] / maxVal;   // minval
                    }
                }
            }
            return outVals;
        }
        /// <summary>
        /// Reads a layer's extent on the QueuedTask, where QueryExtent must run, and returns it as
        /// (xmin, ymin, xmax, ymax). A null layer gives a null tuple. A layer that reports no
        /// extent gives four NaN values, so callers must check for both.
        /// </summary>
        internal async Task<Tuple<double, double, double, double>> GetLayerExtent(Layer lyr)
        {
            if (lyr == null) { return null; }
            return await QueuedTask.Run(() =>
            {

                double xmin = double.NaN;
                double ymin = double.NaN;
                double xmax = double.NaN;
                double ymax = double.NaN;

                var qryExt = lyr.QueryExtent();
                if (qryExt != null)
                {
                    xmin = qryExt.XMin;
                    ymin = qryExt.YMin;
                    xmax = qryExt.XMax;
                    ymax = qryExt.YMax;
                }

                return new Tuple<double, double, double, double>(xmin, ymin, xmax, ymax);
            });
        }
        /// <summary>
        /// Returns true only when both layers exist, both report an extent, and IsEqual finds the
        /// two envelopes equal. A missing layer or extent gives false.
        /// </summary>
        internal async Task<bool> ExtentsAreSame(Layer lyr1, Layer lyr2)
        {
            if (lyr1 == null || lyr2 == null) { return false; }
            return await QueuedTask.Run(() =>
            {
                var ext1 = lyr1.QueryExtent();
                var ext2 = lyr2.QueryExtent();

                if (ext1 == null || ext2 == null) { return false; }
                return ext1.IsEqual(ext2);
            });
        }

        /// <summary>
        /// Returns true as soon as one pair of criteria has a processing extent the service reports
        /// as empty. It returns false when no pair does or when a panel is unavailable. Without a
        /// row, each unordered pair of rows is tested once, because j starts at i + 1. With a row,
        /// only that row is paired with each other row.
        /// </summary>
        public bool ProcessExtentIsEmpty(SuitabilityParameters.SuitabilityRow row = null)
        {
            var cpanel = GetPanelParameters(SAModelConstants.CONTROL) as ControlParameters;
            var spanel = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
            if ((cpanel == null) || (spanel == null)) { return false; }

            if (row == null)
            {
                for (int i = 0; i < spanel.SuitRows.Count(); ++i)
                {
                    for (int j = i + 1; j < spanel.SuitRows.Count(); ++j)
                    {
                        // SuitabilityModelInputIndex 1 tests every pair. Any other value tests
                        // only pairs in which both rows have a transform category of 0 or more, so
                        // untransformed rows are skipped.
                        if (cpanel.SuitabilityModelInputIndex == 1)
                        {
                            // must do all for regression models
                            if (GeoprocessingModule.SAService.ProcessingExtentIsEmpty(spanel.SuitRows[i].XmlDataConn, spanel.SuitRows[j].XmlDataConn)) { return true; }
                        }
                        else
                        {
                            // only consider when non-empty transform row
                            if (spanel.SuitRows[i].TransformCategory >= 0 && spanel.SuitRows[j].TransformCategory >= 0 &&
                                GeoprocessingModule.SAService.ProcessingExtentIsEmpty(spanel.SuitRows[i].XmlDataConn, spanel.SuitRows[j].XmlDataConn)) { return true; }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < spanel.SuitRows.Count(); ++i)
                {
                    if(row != spanel.SuitRows[i])
                    {
                        // Here index 0 requires only the other row to be transformed; the given
                        // row's own category is not checked. Index 1 tests every other row. Any
                        // other index tests nothing, so the method returns false.
                        if (cpanel.SuitabilityModelInputIndex == 0)
                        {
                            if (spanel.SuitRows[i].TransformCategory >= 0 && GeoprocessingModule.SAService.ProcessingExtentIsEmpty(row.XmlDataConn, spanel.SuitRows[i].XmlDataConn)) { return true; }
                        }
                        else
                        {
                            if (cpanel.SuitabilityModelInputIndex == 1 && GeoprocessingModule.SAService.ProcessingExtentIsEmpty(row.XmlDataConn, spanel.SuitRows[i].XmlDataConn)) { return true; }
                        }
                    }
                }

            }

            return false;
        }

        /// <summary>
        /// Asks the service for a suitability map built from every transformed row (non-empty
        /// XmlXfmConn), its weight and the scale range. The returned XML is stored on the panel and
        /// copied into the matching query item. Returns false only when a panel or the property set
        /// is missing; the service's result is not checked.
        /// </summary>
        public bool CreateSuitabilityMap()
        {
            var cpanel = GetPanelParameters(SAModelConstants.CONTROL) as ControlParameters;
            var spanel = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
            if ((cpanel == null) || (spanel == null)) { return false; }

            var pProps = GeoprocessingModule.SAService.CreateNativePropertySet();
            if (pProps == null) { return false; }

            List<string> dataConn = new List<string>();
            List<double> floatWeights = new List<double>();
            foreach (var row in spanel.SuitRows)
            {
                if (!string.IsNullOrEmpty(row.XmlXfmConn))
                {
                    dataConn.Add(row.XmlXfmConn);

                    var val = (cpanel.WeightByIndex == 0) ? row.WeightValue : row.WeightValue / 100.0;
                    floatWeights.Add(val);
                }
            }
            pProps.AddKeyValue("DataConnections", dataConn.ToArray());
            pProps.AddKeyValue("Weights", floatWeights.ToArray());

            pProps.AddKeyValue("FromScale", spanel.FromScale);
            pProps.AddKeyValue("ToScale", spanel.ToScale);

            // The returned string replaces whatever suitability XML the panel held before.
            spanel.SuitabilityMapDataXML = GeoprocessingModule.SAService.CreateSuitabilityMap(pProps);

            // update our astore with this data
            var suitQueryInfo = spanel.QueryItems.FirstOrDefault(x => x.LayerName == spanel.SuitabilityMapLayerName);
            // The query item is matched by the suitability layer name. When none matches, only the
            // panel keeps the new XML.
            if (suitQueryInfo != null)
            {
                suitQueryInfo.LyrConnect = spanel.SuitabilityMapDataXML;
            }

            return true;
        }

        /// <summary>
        /// Appends txt and a newline to the file at path, creating the file first when it does not
        /// exist. The handle from File.Create is disposed at once so WriteAllText can open the
        /// file. Any exception, such as a missing folder or denied access, is swallowed, so logging
        /// never interrupts the caller.
        /// </summary>
        public void LOGInfo(string txt, string path)
        {
            try
            {
                string t = txt + Environment.NewLine;
                if (File.Exists(path))
                    File.AppendAllText(path, t);
                else
                {
                    File.Create(path).Dispose();
                    File.WriteAllText(path, t);
                }

            }
            catch
            { }
        }

        /// <summary>
        /// Recomputes the suitability map from all criterion layers and rebuilds the output raster
        /// layer in each map that holds a top-level group layer with the model's name. The optional
        /// row is the criterion whose change triggered the update. Returns false before any layer
        /// is rebuilt when a panel or the model layer is missing, there are no criteria, extents
        /// conflict, no maps exist, or the service gives no valid result. Otherwise the panel state
        /// is refreshed and true is returned, even after a caught error.
        /// </summary>
        internal async Task<bool> UpdateSuitabilityMapForSubmodels(SuitabilityParameters.SuitabilityRow row = null)
        {
            var suitLayer = GetSuitabilityModelLayer();
            var cp = GetPanelParameters(SAModelConstants.CONTROL) as ControlParameters;
            var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
            var lp = GetPanelParameters(SAModelConstants.LOCATE) as LocateParameters;
            if (cp == null || sp == null || lp == null || suitLayer == null) { return false; }
            if (sp.SuitRows.Count() == 0) { return false; }

            // Passing null checks every pair of criteria, not only the triggering row.
            if (ProcessExtentIsEmpty(null))
            {
                DialogManager.ShowMessageBox(SaModelsResources.InvalidExtentMsg, SaModelsResources.WarningTitle,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // The output counts as an image service layer when its internal layer type name equals
            // that of CIMImageServiceLayer. Such a layer is replaced by a newly made raster layer
            // below instead of being updated in place.
            bool isISR = sp.SuitabilityMapLayer is not null &&
                            ((IInternalLayer)sp.SuitabilityMapLayer).LayerType == typeof(CIMImageServiceLayer).Name;
            if (isISR)
            {
                var svm = GetSuitabilityPaneVM();
                if (svm != null)
                {
                    await QueuedTask.Run(() => { svm.SetProgressOnlyTabOpenState(); });
                }
            }

            var pProps = GeoprocessingModule.SAService.CreateNativePropertySet();
            if (pProps == null) { return false; }

            using (ProgressDialog progDlg = new ProgressDialog(
                            SaModelsResources.ProgressSuit, SaModelsResources.ProgressCancelMsg, false)) // indeterminate progress
            {
                var ProgressorSource = new CancelableProgressorSource(progDlg);
                ProgressorSource.Status = SaModelsResources.ProgressSuitSubmodels;
                progDlg.Show();

                var maps = GetCurrentMaps();
                // With no maps the method returns false, and leaving the using block disposes the
                // progress dialog that was just shown.
                if (maps.Count() == 0) { return false; }

                List<GroupLayer> suitModels = new List<GroupLayer>();
                suitModels.Add(suitLayer);
                // The first map is taken to hold suitLayer itself, so the search starts at index
                // 1. Each later map adds its own copy of the model group layer.
                for (int i = 1; i < maps.Count(); ++i)
                {
                    // Only each map's top-level layers are searched, by exact name. A same-named
                    // layer that is not a GroupLayer casts to null and is skipped.
                    var sModel = maps[i].Layers.FirstOrDefault(x => x.Name == suitLayer.Name) as GroupLayer;
                    if (sModel != null) { suitModels.Add(sModel); }
                }

                GroupLayer[] suitModelsArray = suitModels.ToArray();
                try
                {
                    var pSProps = GeoprocessingModule.SAService.CreateNativePropertySet();
                    if (pSProps == null) { return false; }

                    List<string> dataConn = new List<string>();
                    List<double> weights = new List<double>();
                    // Connections are read from each row's CriterionLayer rather than its stored
                    // XmlDataConn. Every row is included, with its weight scaled as in the
                    // property builders.
                    foreach (var r in sp.SuitRows)
                    {
                        var str = await GetDatasetConnectionFromLayerOrDatasetAsync(r.CriterionLayer);
                        dataConn.Add(str);

                        var val = (cp.WeightByIndex == 0) ? r.WeightValue : r.WeightValue / 100.0;
                        weights.Add(val);
                    }

                    if (dataConn.Count() <= 0) { return false; }

                    pSProps.AddKeyValue("UseRestrictedAreas", cp.UseRestrictedAreas);
                    pSProps.AddKeyValue("RestrictedAppliedMapConnect", cp.RestrictedAppliedMapConnect);
                    pSProps.AddKeyValue("RestrictedDatasetPath", cp.RestrictedDatasetPath);

                    pSProps.AddKeyValue("DataConnections", dataConn.ToArray());
                    pSProps.AddKeyValue("Weights", weights.ToArray());
                    var suitabilityMapProps = GeoprocessingModule.SAService.GetSuitabilityMap(pSProps);
                    if (suitabilityMapProps == null) { return false; }

                    // The statistics are copied into the panel before validation. The panel keeps
                    // them even when a NaN minimum or maximum, or an empty connection, then makes
                    // the method return false.
                    double smin = (double)suitabilityMapProps.GetValue("StatsMin");
                    double smax = (double)suitabilityMapProps.GetValue("StatsMax");
                    var smapConnect = (string)suitabilityMapProps.GetValue("SuitabilityConnectXML");
                    sp.SuitabilityMin = smin;
                    sp.SuitabilityMax = smax;
                    sp.SuitabilityMean = (double)suitabilityMapProps.GetValue("StatsMean");
                    sp.SuitabilityStdv = (double)suitabilityMapProps.GetValue("StatsStdv");
                    if (double.IsNaN(smin) || double.IsNaN(smax) || string.IsNullOrEmpty(smapConnect)) { return false; }

                    // The ramp spans smin to smax, for example 1 to 9. A null colorizer stops both
                    // paths, though only the existing-layer path applies it.
                    var cimSRC = GetContinuousColorizer(smin, smax, eRampType.Original);
                    if (cimSRC == null) { return false; }

                    // isISR output again forces a new layer. The panel's layer fields are cleared
                    // so the lookup below picks up the recreated layer.
                    var IsNewSuitabilityLayer = false;
                    if (sp.SuitabilityMapLayer == null)
                    {
                        IsNewSuitabilityLayer = true;
                    }
                    else
                    {
                        if (isISR)
                        {
                            IsNewSuitabilityLayer = true;
                            sp.SuitabilityMapLayerURI = string.Empty;
                            sp.SuitabilityMapDataXML = string.Empty;
                            sp.SuitabilityMapLayer = null;
                        }
                    }

                    // Both branches run on the QueuedTask and report through the dialog's
                    // progressor. A failed or canceled tool run returns only from the lambda, so
                    // the code after it still clears dirty flags and looks up the layer again.
                    var progSrc = ProgressorSource.Progressor;
                    if (IsNewSuitabilityLayer)
                    {
                        await QueuedTask.Run(async () =>
                        {
                            var newSuitLayerParams = new MakeRasterLayerParamEx
                            {
                                InRaster = smapConnect,
                                OutGroupLayer = suitModelsArray,
                                OutputName = sp.SuitabilityMapLayerName,
                                LayerType = "RasterLayer"
                            };

                            // first pass: set as TRUE to furnish output layer in suitability models group layer
                            // after new input criterion has been added
                            //
                            newSuitLayerParams.OutGroupLayer = suitModelsArray;
                            IGPResult gp_result = await Geoprocessing.ExecuteToolAsync(SAModelConstants.SA_MAKE_RASTER_LAYER, Geoprocessing.MakeValueArray(newSuitLayerParams, true));
                            if (gp_result.IsCanceled || gp_result.IsFailed) { return; }
                            // The lookup runs between the two passes, so it finds the copy made
                            // inside suitLayer's group. That copy is recorded on the panel and
                            // hidden, and the second pass then adds another copy with
                            // OutGroupLayer set to Nothing.
                            sp.SuitabilityMapLayer = FindMatchingLayerBasic(suitLayer.Layers, sp.SuitabilityMapLayerName);
                            if (sp.SuitabilityMapLayer != null)
                            {
                                sp.SuitabilityMapLayerURI = sp.SuitabilityMapLayer.URI;
                                sp.SuitabilityMapLayer.SetVisibility(false);
                            }

                            // second pass: crits in map have been added but the new input criteria
                            // has not been inserted into the current map - add it with propeties on
                            //
                            newSuitLayerParams.OutGroupLayer = SAModelConstants.Nothing;
                            gp_result = await Geoprocessing.ExecuteToolAsync(SAModelConstants.SA_MAKE_RASTER_LAYER, Geoprocessing.MakeValueArray(newSuitLayerParams, true));
                            if (gp_result.IsCanceled || gp_result.IsFailed) { return; }
                        }, progSrc);
                    }
                    else
                    {
                        await QueuedTask.Run(async () =>
                        {
                            // update the layer information
                            //
                            var suitabilityLayerCIM = sp.SuitabilityMapLayer.GetDefinition() as CIMRasterLayer;
                            if (suitabilityLayerCIM is not null)
                            {
                                suitabilityLayerCIM.Colorizer = cimSRC;

                                sp.SuitabilityMapLayer.SetDefinition(suitabilityLayerCIM);
                            }

                            // delete/add
                            //
                            var mvArgs = Geoprocessing.MakeValueArray(suitLayer, SaModelsResources.SubmodelSuitability);
                            // The delete tool is given the model group layer and the
                            // SubmodelSuitability resource text. It must succeed before the layer
                            // is made again.
                            var gp_result = await Geoprocessing.ExecuteToolAsync(SAModelConstants.ARCGIS_MANAGEMENT_DELETE_LAYER, mvArgs);
                            if (gp_result.IsCanceled || gp_result.IsFailed) { return; }

                            var newSuitLayerParams = new MakeRasterLayerParamEx
                            {
                                InRaster = smapConnect,
                                OutGroupLayer = suitModelsArray,
                                OutputName = sp.SuitabilityMapLayerName,
                                LayerType = "RasterLayer"
                            };

                            // first pass: place the output layer in the suitability models group layers
                            gp_result = await Geoprocessing.ExecuteToolAsync(SAModelConstants.SA_MAKE_RASTER_LAYER, Geoprocessing.MakeValueArray(newSuitLayerParams, true));
                            if (gp_result.IsCanceled || gp_result.IsFailed) { return; }

                            // second pass: add it to the current map with its properties
                            newSuitLayerParams.OutGroupLayer = SAModelConstants.Nothing;
                            gp_result = await Geoprocessing.ExecuteToolAsync(SAModelConstants.SA_MAKE_RASTER_LAYER, Geoprocessing.MakeValueArray(newSuitLayerParams, true));
                            if (gp_result.IsCanceled || gp_result.IsFailed) { return; }
                        }, progSrc);
                    }

                    // Every criterion is marked clean once the rebuild attempt ends. The
                    // triggering row's current weight becomes its previous weight for the next
                    // comparison.
                    foreach (var r in sp.SuitRows)
                    {
                        r.IsDirty = false;
                    }

                    if (row != null)
                    {
                        row.PrevWeightValue = row.WeightValue;      // record the weight of this row
                    }

                    // update the active model
                    //
                    sp.SuitabilityMapLayer = FindMatchingLayerBasic(suitLayer.Layers, sp.SuitabilityMapLayerName);
                    // The layer is found by name among suitLayer's children, so the panel points
                    // at the rebuilt layer. The URI is updated only when a layer is found.
                    if (sp.SuitabilityMapLayer != null)
                    {
                        sp.SuitabilityMapLayerURI = sp.SuitabilityMapLayer.URI;
                    }
                }
                catch
                {
                    // Any exception from the service call, the value casts or the tool runs is
                    // reported here. The method then goes on to refresh panel state and returns
                    // true.
                    DialogManager.ShowMessageBox(SaModelsResources.ErrorUpdateSuitSubs, SaModelsResources.ErrorTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    // Hiding the dialog in finally closes it on every exit from the try block,
                    // including the early false returns.
                    progDlg.Hide();
                }

                await ApplySuitabilityOrderingRules();
                sp.HasFinalSuitabilityMap = false;      // invalidate our last suitability map for Found Locations...
                // Locate evaluation is turned off and an evaluate view refresh is requested, so
                // later steps work from the new map.
                sp.EnableEvaluateLocate = false;
                sp.DoEvaluateViewUpdate = true;

                if (row != null)
                {
                    // The triggering row's stored connection is refreshed from its criterion
                    // layer. This keeps it current for later ProcessExtentIsEmpty checks, which
                    // compare XmlDataConn values.
                    row.XmlDataConn = await GetDatasetConnectionFromLayerOrDatasetAsync(row.CriterionLayer);
                }

                if (sp.SuitabilityMapLayer != null)
                {
                    // The panel's XML, layer and URI are taken from the rebuilt layer and mirrored
                    // into the query item with the suitability layer name. Later lookups then see
                    // the same layer.
                    sp.SuitabilityMapDataXML = await GetDatasetConnectionFromLayerOrDatasetAsync(sp.SuitabilityMapLayer);

                    // update our astore with this data
                    var suitQueryInfo = sp.QueryItems.FirstOrDefault(x => x.LayerName == sp.SuitabilityMapLayerName);
                    if (suitQueryInfo != null)
                    {
                        suitQueryInfo.LayerItem = sp.SuitabilityMapLayer;
                        suitQueryInfo.LayerURI = sp.SuitabilityMapLayer.URI;
                        suitQueryInfo.LyrConnect = sp.SuitabilityMapDataXML;
                    }
                }
            }

            // SetSuitabilityItemsState runs only on this path; every early false return skips it.
            SetSuitabilityItemsState();
            return true;
        }
        #endregion
    }
}
