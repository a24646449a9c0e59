/*
 * Responds to a change in the sample size of a class breaks renderer by recomputing the breaks
 * from a sample of that size, then pushing the new renderer back to the layer. Work is split
 * across threads: the class break containers are read and cleared under a lock on the calling
 * side. The renderer is read, sent to the renderer service and rebuilt inside QueuedTask.Run. The
 * results are then applied to the view model collections, and the histogram is refreshed on the UI
 * thread. A serialized snapshot of the renderer is taken before any change and another after all
 * changes, and both go to the final apply step together with the old and new sample sizes. A busy
 * flag brackets the work, and the layer's symbology flags are reset whether the method returns
 * early, completes or throws.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Collections.Concurrent;
using ArcGIS.Desktop.Catalog;
using System.Windows;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    internal partial class ClassbreaksSymbolizerViewModel : SymbolizerViewModelBase,
        ISymbolApply, IDataErrorInfo, IUnitHandler, ISymbolUnitChangeListener, ISymbolQuery, ISymbologyUpdateColorCallback,
        ISymbolPatchUpdatedCallback, ISampleSizeUpdated, IQuerySampleSize, IHistogramUpdate
    {
        #region Fields
        /// <summary>
        /// Passed to the feature count query so that it knows whether a default break exists in the
        /// renderer.
        /// </summary>
        private bool DefaultBreakCreated 
        { 
            get; 
            set;
        }

        /// <summary>
        /// Lock object guarding enumeration and clearing of ClassBreaksCollection against
        /// concurrent changes to that collection.
        /// </summary>
        private object _classBreaksCollectionLock;
        #endregion

        #region Properties
        public bool ShowCount { get; set; }

        public SymbolizerMode DataGridSymbolizerMode
        {
            get; set;
        }

        /// <summary>
        /// Held here and also written onto the renderer in SampleSizeChanged. SetSampleSize and
        /// QuerySampleSize read and write only this property.
        /// </summary>
        public int SampleSize { get; set; }

        public string SymbolTemplateXML { get; set; }
        public double NormalizationTotal { get; set; }
        public double MinimumBreak { get; set; }
        public ClassBreakContainer SelectedClassBreak { get; set; }

        public BulkObservableCollection<ClassBreakContainer> ClassBreaksCollection { get; set; }

        public string SelectedFieldName { get; set; }

        public string SelectedNormalizationField { get; set; }

        public DataNormalizationMethod SelectedNormalizationMethod { get; set; }

        public ClassBreakClassificationMethod SelectedClassificationMethod { get; set; }

        public int SelectedNumberOfClassBreaks { get; set; }

        public bool ShowStatistics { get; set; }

        public bool ShowClassGaps { get; set; }

        public bool ShowExclusion { get; set; }

        public bool UseDefaultSymbol { get; set; }

        public bool? ValuesColumnSortAscending { get; set; }

        public ClassBreaksStatistics Statistics { get; set; }

        public ObservableCollection<ClassBreakContainer> SelectedClassBreaksCollection { get; set; }

        public double MinimumSymbolSize { get; set; }

        public double MaximumSymbolSize { get; set; }

        public CIMExpressionInfo ValueExpressionInfo { get; set; }

        public int NumberOfClasses { get; set; }

        public ColorRampItem CurrentColorRamp { get; set; }

        /// <summary>
        /// Written back from the service statistics after an EqualInterval recompute, and sent as
        /// definedIntervalSize in both queries.
        /// </summary>
        public double DefinedInternalSize { get; set; }

        /// <summary>
        /// Created once with the view model and never replaced, so the histogram control can keep
        /// its reference while bins and number format are updated in place.
        /// </summary>
        public HistogramProperties HistogramProperties { get; } = new HistogramProperties();

        public CIMNumberFormat NumberFormat { get; set; }

        /// <summary>
        /// Looks up the interval size for the selected normalization method. Methods with no entry
        /// in the lookup fall back to the NoChange entry, so the getter expects the table to always
        /// contain NoChange.
        /// </summary>
        private double StandardDeviationIntervalSize
        {
            get
            {
                if( GenerateClassBreaksArgs.standardDeviationIntervalSizeLookup.ContainsKey(SelectedNormalizationMethod))
                    return GenerateClassBreaksArgs.standardDeviationIntervalSizeLookup[SelectedNormalizationMethod];
                else
                    return GenerateClassBreaksArgs.standardDeviationIntervalSizeLookup[DataNormalizationMethod.NoChange];
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The flags and message set inside the try are read by the finally block, so a sampled
        /// result is reported even if a later step throws.
        /// </summary>
        async Task ISampleSizeUpdated.SampleSizeChanged(int updatedSampleSize, string identifier)
        {
            bool errorMessage = false;
            string message = null;
            bool busySet = false;

            try
            {
                // A sample size of zero is ignored. This guard also makes re-entrant calls return
                // at once while ViewModelInitialized is switched off during the rebuild further
                // down.
                if (!ViewModelInitialized || updatedSampleSize == 0)
                {
                    await Task.FromResult(0);
                    return;
                }

                // If another operation already holds the busy state, the method leaves without
                // touching anything. busySet stays false, so the finally block will not clear
                // someone else's busy state.
                if (!SetBusy())
                    return;
                busySet = true;

                // The old size is kept so that both the old and the new size can be handed to the
                // operation that applies the change at the end.
                int currentSampleSize = SampleSize;
                SampleSize = updatedSampleSize;

                // Statistics from the previous sample no longer apply once the sample size
                // changes.
                Statistics = null;

                CIMClassBreaksRenderer classBreaksSymbolizer = null;
                ICIMPayload currentRendererPayload = null, updatedRendererPayload = null;
                IClassBreakResultInterop classBreaksResult = null;
                CIMColorRamp colorRampForQuery = null;
                string colorRampXML = null;
                // Captured on the calling thread before the worker task runs. It is reused for
                // AddClassBreaks and for the histogram colors afterwards.
                var colorManagementSettings = Utilities.GetColorManagementSettingsFromActiveView();

                var renderFieldInfo = GetFeatureRendererInfo(nameof(ISampleSizeUpdated.SampleSizeChanged));


                // Each pair links a view model container to the CIM break it shows. The pairs are
                // built on the worker thread and applied to the collection only after the task
                // finishes.
                List<Tuple<ClassBreakContainer, CIMClassBreak>> breaksToAdd = new List<Tuple<ClassBreakContainer, CIMClassBreak>>();
                IClassBreakResultInterop resultInteropForHistogram = null;
                INumberFormatInterop updatedNumberFormatInterop = null;

                // Images of the regular breaks are kept in display order. The rebuild reuses them
                // by position, so the first new break gets the first old image, and so on.
                List<ImageSource> existingSymbolImages = new List<ImageSource>();
                ImageSource existingExclusionImage = null, existingDefaultImage = null;

                // With ManualInterval the breaks are left alone. Only the payloads, feature counts
                // and histogram are refreshed, and breaksToAdd stays empty.
                if (SelectedClassificationMethod.Method != ClassificationMethod.ManualInterval)
                {
                    lock (_classBreaksCollectionLock)//prevent possible Collection was modified; enumeration operation may not execute
                    {
                        foreach (ClassBreakContainer scb in ClassBreaksCollection)//preserve symbols in the old renderer that can be preserved
                        {
                            // Each container is sorted into exactly one slot: the default break,
                            // the excluded-values row, or the ordered list of regular images.
                            if (scb.IsDefaultBreak)
                                existingDefaultImage = scb.SymbolImage;
                            else if (scb.IsExcluded)
                                existingExclusionImage = scb.SymbolImage;
                            else
                                existingSymbolImages.Add(scb.SymbolImage);
                        }

                        //clear the classbreaks stuff
                        foreach (ClassBreakContainer scb in SelectedClassBreaksCollection)
                            scb.IsSelected = false;

                        // Containers are deselected before the selection collection is emptied, so
                        // none of them keeps IsSelected set after it leaves the grid.
                        SelectedClassBreaksCollection.Clear();
                        SelectedClassBreak = null;

                        //wipe out the viewModel collection before destroying the symbols / clearing the selcharts
                        ClearClassBreaks(true);
                    }//end lock
                }

                await QueuedTask.Run(() =>
                {
                    // The renderer for the current target is read on the worker thread. Anything
                    // other than a class breaks renderer aborts the whole update through the catch
                    // block.
                    classBreaksSymbolizer = renderFieldInfo.GetRendererWorkerThread(CurrentRendererTarget) as CIMClassBreaksRenderer;
                    if (classBreaksSymbolizer == null)
                        throw new Exception(string.Format("{0}: Class breaks symbolizer is null", nameof(ISampleSizeUpdated.SampleSizeChanged)));

                    // This snapshot must be taken before the color ramp, sample size or breaks are
                    // written onto the renderer below. It is the pre-change state handed to the
                    // final operation.
                    currentRendererPayload =
                        MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(classBreaksSymbolizer,
                            CIMPayloadFormat.XML);

                    colorRampForQuery = classBreaksSymbolizer.ColorRamp;

                    if (SelectedClassificationMethod.Method != ClassificationMethod.ManualInterval)
                    {
                        //get the colorRamp if it's not defined yet.
                        if (colorRampForQuery == null)
                        {
                            colorRampXML =
                                MappingModule.Current.MapAuthoringService.GetDefaultStyleForMap(
                                    SelectedLayer.ProjectID,
                                    SelectedLayer.Map.URI,
                                    classBreaksSymbolizer.ClassBreakType == ClassBreakType.GraduatedColor
                                        ? eSymbologyType.GraduatedColor
                                        : eSymbologyType.HeatMap,
                                    StyleItemType.ColorRamp);

                            if (String.IsNullOrEmpty(colorRampXML))
                            {
                                throw new Exception(
                                    $"{nameof(ISampleSizeUpdated.SampleSizeChanged)}: Color scheme is null");
                            }

                            // colorRampXML stays non-null only on this path. Later that is the
                            // signal to refresh CurrentColorRamp.
                            colorRampForQuery = XmlUtil.DeserializeXMLEx<CIMColorRamp>(colorRampXML, false);
                            classBreaksSymbolizer.ColorRamp = colorRampForQuery;
                        }

                        // When ValueExpressionInfo has a non-empty expression, breakField is sent
                        // empty and the expression is used. When ValueExpressionInfo is null,
                        // breakExpression is empty and SelectedFieldName is sent. A break count of
                        // 0 is sent as 5, and the new sample size rather than the stored one
                        // drives the query.
                        var classBreakArgs = new GenerateClassBreaksArgs
                        {
                            breakExpression = ValueExpressionInfo != null ? ValueExpressionInfo.Expression : string.Empty,
                            breakField = ValueExpressionInfo == null || string.IsNullOrEmpty(ValueExpressionInfo.Expression) ? SelectedFieldName : string.Empty,
                            expressionTypeIsArcade = true,
                            cimClassBreakType = Convert.ToInt32(classBreaksSymbolizer.ClassBreakType),
                            cimClassificationMethod = Convert.ToInt32(SelectedClassificationMethod.Method),
                            cimDataNormalizationMethod = Convert.ToInt32(SelectedNormalizationMethod),
                            colorRampXML = XmlUtil.SerializeCartoXObject(colorRampForQuery),
                            definedIntervalSize = DefinedInternalSize,
                            standardDeviationIntervalSize = StandardDeviationIntervalSize,
                            layerURI = SelectedLayer.URI,
                            mapURI = SelectedLayer.Map.URI,
                            maximumSymbolSize = MaximumSymbolSize,
                            minimumSymbolSize = MinimumSymbolSize,
                            normalizationField = SelectedNormalizationField,
                            repositoryID = SelectedLayer.ProjectID,
                            requestedNumberOfBreaksOrHistogramBins = SelectedNumberOfClassBreaks == 0 ? /*DEFAULT_BREAK_COUNT*/5 : SelectedNumberOfClassBreaks,
                            sampleSize = updatedSampleSize,
                            activeMapViewScale =  SymbolizerUtils.GetMapScale(),
                            symbolTemplateXML = SymbolTemplateXML,
                            rendererTarget = CurrentRendererTarget,
                            tryPreserveSymbols = true,
                            numberFormatXML = 
                            this.NumberFormat == null ? null : XmlUtil.SerializeCartoXObject(this.NumberFormat),
                            showClassGaps = ShowClassGaps,
                        };

                        // The service computes breaks, symbols, labels, statistics and number
                        // format in one call. A null result aborts the update.
                        classBreaksResult = MappingModule.Current.RendererService.QueryLayerClassBreaks(ref classBreakArgs);

                        if (classBreaksResult == null)
                            throw new Exception($"{nameof(ISampleSizeUpdated.SampleSizeChanged)}: QueryLayerClassBreaks returned null");

                        ClassBreaksStatistics statistics = new ClassBreaksStatistics(classBreaksResult.GetStatistics());

                        // If the statistics report that only a sample was read, the sampled
                        // message is raised. The finally block passes it to the layer's symbology
                        // flags.
                        if (statistics.IsSampled)
                        {
                            message = SymbolizerRes.MaximumSampleSizeReached;
                            errorMessage = true;
                        }

                        // The renderer is brought in line with the new sample: size, normalization
                        // total, minimum, the service's number format, and ascending order.
                        classBreaksSymbolizer.SampleSize = updatedSampleSize;
                        classBreaksSymbolizer.NormalizationTotal = statistics.NormalizationTotal;
                        classBreaksSymbolizer.MinimumBreak = statistics.Minimum;
                        classBreaksSymbolizer.NumberFormat = XmlUtil.DeserializeXMLEx<CIMNumberFormat>(classBreaksResult.GetNumberFormatXML(), false);
                        classBreaksSymbolizer.ShowInAscendingOrder = true;

                        //apply
                        List<CIMClassBreak> classBreaks = new List<CIMClassBreak>();
                        // symbolIndex advances only while old images remain, so it stops at the
                        // count of preserved images. For example, with 3 old images and 5 new
                        // breaks, breaks 0 to 2 keep the old symbol, image and patch, and breaks 3
                        // and 4 take the service's symbol.
                        int symbolIndex = 0;
                        foreach (IClassBreakInterop classBreak in classBreaksResult.GetBreaks())
                        {
                            CIMSymbolReference symbol = null;
                            ImageSource symbolImage = null;
                            PatchShape patch = PatchShape.Default;
                            // The description is read before symbolIndex can advance, so each new
                            // break takes the description of the old break at the same position.
                            // Once the index passes the end of the old Breaks array, the
                            // description is null.
                            string description = symbolIndex < classBreaksSymbolizer.Breaks.Length ? classBreaksSymbolizer.Breaks[symbolIndex].Description : null;

                            if (symbolIndex < existingSymbolImages.Count)
                            {
                                // Preserved symbols are read from the renderer's old Breaks array
                                // at the same position. This relies on that array having at least
                                // as many entries as there were regular containers.
                                symbol = classBreaksSymbolizer.Breaks[symbolIndex].Symbol;
                                symbolImage = existingSymbolImages[symbolIndex];
                                patch = classBreaksSymbolizer.Breaks[symbolIndex].Patch;
                                symbolIndex++;
                            }
                            else
                            {
                                // A new symbol comes as XML with a prebuilt image buffer, so no
                                // swatch has to be drawn here.
                                symbol = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(classBreak.GetSymbolXML(), false);
                                symbolImage = BitmapUtil.CreateBitmapFromBuffer(classBreak.GetBuffer(), classBreak.GetBufferSize());
                                patch = classBreak.GetPatchShape();
                            }

                            // The feature count from the break query is set here. When ShowCount
                            // is on, the count query below may overwrite it.
                            ClassBreakContainer scb = new ClassBreakContainer(classBreak.GetLabel(), classBreak.GetUpperBound(),
                                symbolImage, false, GetSymbolColorBasedOnPolygonSymbolTarget(symbol.Symbol), GetPatchShapeViewModel(renderFieldInfo, patch),
                                CanChangePatchShapeForContainer(false), description, false, false, this, classBreak.GetFeatureCount());

                            CIMClassBreak cb = new CIMClassBreak
                            {
                                Label = classBreak.GetLabel(),
                                Symbol = symbol,
                                UpperBound = classBreak.GetUpperBound(),
                                CriticalBreak = false
                            };

                            classBreaks.Add(cb);
                            breaksToAdd.Add(new Tuple<ClassBreakContainer, CIMClassBreak>(scb, cb));
                        }

                        // The old Breaks array is read inside the loop above, so it can only be
                        // replaced after the loop ends.
                        classBreaksSymbolizer.Breaks = classBreaks.ToArray();

                        // The excluded-values row keeps its old symbol only if an excluded
                        // container existed before. Otherwise the service's exclusion symbol is
                        // used. A negative excluded count from the service becomes null rather
                        // than being shown.
                        if (ShowExclusion)
                        {
                            CIMSymbolReference exclusionSymbol = null;
                            ImageSource exclusionSymbolImage = null;
                            PatchShape patch = PatchShape.Default;
                            if (existingExclusionImage != null)
                            {
                                exclusionSymbol = classBreaksSymbolizer.ExclusionSymbol;
                                exclusionSymbolImage = existingExclusionImage;
                                patch = classBreaksSymbolizer.ExclusionSymbolPatch;
                            }
                            else
                            {
                                exclusionSymbol = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(classBreaksResult.GetExclusionSymbolXML(), false);
                                exclusionSymbolImage = BitmapUtil.CreateBitmapFromBuffer(classBreaksResult.GetExclusionSymbolBuffer(), classBreaksResult.GetExclusionSymbolBufferSize());
                                patch = (PatchShape)classBreaksResult.GetExclusionSymbolPatchShape();
                            }

                            classBreaksSymbolizer.ExclusionSymbol = exclusionSymbol;

                            ClassBreakContainer scb = new ClassBreakContainer(SymbolizerRes.ExcludedValues, 0,
                                exclusionSymbolImage, false, null, GetPatchShapeViewModel(renderFieldInfo, patch),
                                CanChangePatchShapeForContainer(true), classBreaksSymbolizer.ExclusionDescription, true, false, this, classBreaksResult.GetFeatureCountForExcludedValues() >= 0 ? classBreaksResult.GetFeatureCountForExcludedValues() : new int?());

                            // Its CIM break carries only the symbol. It has no label or bound,
                            // because it is not part of the renderer's Breaks array.
                            breaksToAdd.Add(new Tuple<ClassBreakContainer, CIMClassBreak>(scb, new CIMClassBreak() { Symbol = exclusionSymbol }));
                        }

                        // The default row follows the same rule as the exclusion row: reuse the
                        // old symbol when a default container existed, otherwise take the
                        // service's. The out-of-range count is used, and a negative value becomes
                        // null.
                        if (UseDefaultSymbol)
                        {
                            CIMSymbolReference defaultSymbol = null;
                            ImageSource defaultSymbolImage = null;
                            PatchShape patch = PatchShape.Default;
                            if (existingDefaultImage != null)
                            {
                                defaultSymbol = classBreaksSymbolizer.DefaultSymbol;
                                defaultSymbolImage = existingDefaultImage;
                                patch = classBreaksSymbolizer.DefaultSymbolPatch;
                            }
                            else
                            {
                                defaultSymbol = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(classBreaksResult.GetDefaultSymbolXML(), false);
                                defaultSymbolImage = BitmapUtil.CreateBitmapFromBuffer(classBreaksResult.GetDefaultSymbolBuffer(), classBreaksResult.GetDefaultSymbolBufferSize());
                                patch = (PatchShape)classBreaksResult.GetDefaultSymbolPatchShape();
                            }

                            classBreaksSymbolizer.DefaultSymbol = defaultSymbol;

                            ClassBreakContainer scb = new ClassBreakContainer(
                                    SymbolizerRes.ClassBreaksDefaultLabel, 0, defaultSymbolImage, false, null,
                                    GetPatchShapeViewModel(renderFieldInfo, patch), CanChangePatchShapeForContainer(true), classBreaksSymbolizer.DefaultDescription, false, true, this, classBreaksResult.GetFeatureCountForOutOfRange() >= 0 ? classBreaksResult.GetFeatureCountForOutOfRange() : new int?());

                            breaksToAdd.Add(new Tuple<ClassBreakContainer, CIMClassBreak>(scb, new CIMClassBreak() { Symbol = defaultSymbol }));
                        }
                    }

                    // Serialized after every change to the renderer. With ManualInterval, nothing
                    // above altered it, so it matches the renderer as read.
                    updatedRendererPayload =
                        MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(classBreaksSymbolizer,
                            CIMPayloadFormat.XML);

                    // Counts come from the updated payload, so they match the new breaks. They
                    // overwrite the counts set when the containers were built.
                    if (ShowCount)
                    {
                        //Query class break counts; those not shown in the cb table are ignored
                        var breakResult = MappingModule.Current.RendererService.QueryFeatureCountsForClassBreaks(
                            SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, updatedRendererPayload,
                            DefaultBreakCreated,
                            UseClassBreaksPropertiesFrom.Renderer, SymbolizerUtils.GetMapScale(), CurrentRendererTarget);

                        // FirstOrDefault on the tuples yields null when no such row was added, so
                        // the count is skipped for a default or exclusion row that is not shown.
                        var defaultCB = breaksToAdd.FirstOrDefault(x => x.Item1.IsDefaultBreak);
                        if (defaultCB != null)
                            defaultCB.Item1.FeatureCount = breakResult.GetFeatureCountForOutOfRange();
                        var excludedFeatureCount = breaksToAdd.FirstOrDefault(x => x.Item1.IsExcluded);
                        if (excludedFeatureCount != null)
                            excludedFeatureCount.Item1.FeatureCount = breakResult.GetFeatureCountForExcludedValues();

                        foreach (IClassBreakInterop result in breakResult.GetBreaks())
                        {
                            double upperBound = result.GetUpperBound();
                            Int32 featureCount = result.GetFeatureCount();

                            // Counts are matched to containers by exact equality of upper bounds.
                            // A result whose bound differs at all is silently dropped, which keeps
                            // counts for breaks not in the table from being applied.
                            var classBreak = breaksToAdd.FirstOrDefault(x => x.Item1.UpperBound == upperBound);
                            if (classBreak != null)
                                classBreak.Item1.FeatureCount = featureCount;
                        }
                    }

                    // The histogram query is built from the updated renderer's own field,
                    // expression and normalization, not from the view model selections. Its bin
                    // count comes from HistogramProperties rather than the class count.
                    if (DataGridSymbolizerMode == SymbolizerMode.HistogramView || ShowStatistics)
                    {
                        var classBreakArgs = new GenerateClassBreaksArgs
                        {
                            breakExpression = classBreaksSymbolizer.ValueExpressionInfo != null ? classBreaksSymbolizer.ValueExpressionInfo.Expression : string.Empty,
                            breakField = classBreaksSymbolizer.ValueExpressionInfo == null || string.IsNullOrEmpty(classBreaksSymbolizer.ValueExpressionInfo.Expression) ? classBreaksSymbolizer.Field : string.Empty,
                            expressionTypeIsArcade = true,
                            cimDataNormalizationMethod = Convert.ToInt32(classBreaksSymbolizer.NormalizationType),
                            definedIntervalSize = DefinedInternalSize,
                            standardDeviationIntervalSize = StandardDeviationIntervalSize,
                            layerURI = SelectedLayer.URI,
                            mapURI = SelectedLayer.Map.URI,
                            repositoryID = SelectedLayer.ProjectID,
                            requestedNumberOfBreaksOrHistogramBins = HistogramProperties.NumberOfBins,
                            sampleSize = updatedSampleSize,
                            activeMapViewScale = SymbolizerUtils.GetMapScale(),
                            rendererTarget = CurrentRendererTarget
                        };

                        // A normalization field is sent only when the renderer actually
                        // normalizes. With NoChange it is sent empty.
                        classBreakArgs.normalizationField = classBreaksSymbolizer.NormalizationType != DataNormalizationMethod.NoChange ? classBreaksSymbolizer.NormalizationField : string.Empty;
                        classBreakArgs.isTrueProportional = false;
                        classBreakArgs.numberFormatXML = 
                            this.NumberFormat == null ? null : XmlUtil.SerializeCartoXObject(this.NumberFormat);
                        classBreakArgs.showClassGaps = ShowClassGaps;
                        resultInteropForHistogram = MappingModule.Current.RendererService
                            .QueryDataStatisticsAndClassBreaksForHistogram(ref classBreakArgs, classBreaksSymbolizer.ShowClassGaps,true);

                        // The number format is computed against the field only when no expression
                        // drives the breaks. With an expression, the field name is sent empty.
                        updatedNumberFormatInterop = MappingModule.Current.RendererService.GetNumberFormatInterOpForHistogram(
                             SelectedLayer.ProjectID,
                             SelectedLayer.URI,
                             string.IsNullOrEmpty(classBreakArgs.breakExpression) ? classBreaksSymbolizer.Field : string.Empty,
                             classBreaksSymbolizer.NormalizationType);
                    }
               });//end queued task

                // Reached after the task. The task sets this payload on every path that does not
                // throw, so a null here means the renderer could not be serialized.
                if (updatedRendererPayload == null)
                    throw new Exception(string.Format("{0}: Updated class breaks symbolizer is null", nameof(ISampleSizeUpdated.SampleSizeChanged)));

                SampleSize = updatedSampleSize;

                if (SelectedClassificationMethod.Method != ClassificationMethod.ManualInterval)
                {
                    // Switching this off during the rebuild makes any SampleSizeChanged raised by
                    // the property changes below return at once through the early guard.
                    ViewModelInitialized = false;

                    // The displayed ramp is replaced only when a default ramp had to be fetched.
                    // An existing ramp on the renderer leaves CurrentColorRamp as it was.
                    if (colorRampXML != null)
                        CurrentColorRamp = new ColorRampItem(colorRampForQuery, colorRampXML);

                    ValuesColumnSortAscending = classBreaksSymbolizer.ShowInAscendingOrder;
                    MinimumBreak = classBreaksSymbolizer.MinimumBreak;
                    NormalizationTotal = classBreaksSymbolizer.NormalizationTotal;

                    if (SelectedClassificationMethod.Method == ClassificationMethod.EqualInterval)
                    {
                        DefinedInternalSize = classBreaksResult.GetStatistics().GetDefinedIntervalSize();//used for persisting defined interval value in the control
                    }

                    // The containers are added only after ClearClassBreaks emptied the collection.
                    // The class counts are then taken from the new Breaks array, so the
                    // break-count control shows how many breaks the service actually returned.
                    await AddClassBreaks(breaksToAdd, colorManagementSettings);
                    NumberOfClasses = classBreaksSymbolizer.Breaks.Length;
                    SelectedNumberOfClassBreaks = classBreaksSymbolizer.Breaks.Length;
                    ViewModelInitialized = true;
                }

                if (DataGridSymbolizerMode == SymbolizerMode.HistogramView || ShowStatistics)
                {
                    // The histogram objects are updated on the UI thread from results gathered on
                    // the worker thread, using the color settings captured at the start.
                    await Utilities.StartOnUIThread(delegate
                    {
                        HistogramProperties.NumberFormat = updatedNumberFormatInterop;
                        UpdateHistogramDataStatistics( resultInteropForHistogram);
                        UpdateHistogramColors(colorManagementSettings);
                    });
                }
                
                
                if (classBreaksResult != null)
                {
                    classBreaksResult.GetCurrentSldPayload();
                    classBreaksResult.GetCurrentGroupLayerPayload();
                    classBreaksResult.GetCurrentSymbolLayerMaskingPayload();
                }

                // Visual variables in the payload are adjusted for the new sample size before the
                // payload is applied, so the applied renderer includes them.
                updatedRendererPayload = await SymbolizerUtils.UpdateVisualVariableWhenSampleSizeUpdated(SelectedLayer, updatedRendererPayload);

                //take another look at all the flags once the SampleSize is changed
                var symbologyContentPronot = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
                // Normally the change goes through the layer's symbology content provider as an
                // operation that carries both sample sizes and both payloads. In test mode, or
                // when no provider exists, the renderer is applied directly instead.
                if (symbologyContentPronot != null && !FrameworkApplication.TestMode)
                {
                    await symbologyContentPronot.DoOperation(new SampleSizeUpdatedOperation(SelectedLayer, CurrentRendererTarget,
                        currentSampleSize, updatedSampleSize, currentRendererPayload, updatedRendererPayload, GetIdentifier(), LocalResources.SymbolizerRes.ClassBreakSampleSizeOperationMessage));
                }
                else
                {
                    // The direct path builds a renderer from the updated payload and pushes it to
                    // the layer on the worker thread, without going through an operation.
                    await QueuedTask.Run(delegate
                    {
                        IRendererInterop rendererInterop = MappingModule.Current.RendererService.CreateRendererInterop(
                            SelectedLayer.ProjectID,
                            SelectedLayer.Map.URI,
                            SelectedLayer.URI,
                            updatedRendererPayload, GetIdentifier(), CurrentRendererTarget);

                        MappingModule.Current.RendererService.UpdateLayerRendererAndTemplate(rendererInterop, false);
                    });
                }
            }
            catch (Exception ex)
            {
                // The failure is traced and rethrown unchanged, so callers still see the original
                // exception.
                Trace.WriteLine("--- Symbology dock pane : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Symbology dock pane : end ---");
                throw;
            }
            finally
            {
                // The busy state is cleared only if this call set it. A call that lost the SetBusy
                // race leaves the other call's state alone.
                if (busySet)
                    ClearBusy();

                // Runs on every exit, including the early returns. The error flag and message are
                // non-default only when the service reported a sampled result.
                SymbolizerUtils.SetLayerSymbologyContentProviderFlags(
                    SelectedLayer, /*sampledSymbologyEnabled*/false, /*symbologyDisabled*/false,
                    /*errorMessage*/errorMessage, message, /*clearMessages*/false);
            }
        }

        /// <summary>
        /// Only the stored value changes. Nothing is recomputed and no renderer is updated, unlike
        /// SampleSizeChanged.
        /// </summary>
        void ISampleSizeUpdated.SetSampleSize(int sampleSize)
        {
            SampleSize = sampleSize;
        }

        /// <summary>
        /// Returns the stored size. During SampleSizeChanged this is already the new value, because
        /// it is written before the renderer query runs.
        /// </summary>
        int IQuerySampleSize.QuerySampleSize() => SampleSize;
        #endregion Public Methods
    }
}
