/*
 * Declares the managed view of a native COM interface: desktop code calls it to create, query and
 * update layer renderers, legend text, class breaks, unique values, dot density, heat map, chart,
 * bivariate and SLD settings. Most methods name a layer by an integer project or repository ID
 * plus BSTR map and layer paths. Results come back as CIM payloads, native property sets or
 * interop interfaces, and several of these types are fed back into other methods here. One example
 * is the IRendererInterop built by CreateRendererInterop and passed to UpdateLayerRenderer.
 * Argument structures such as GenerateClassBreaksArgs travel by ref, and callback interfaces let
 * native code call into managed objects.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// ComImport with this Guid makes the runtime treat the interface as a native COM interface
    /// with that IID, so casting a COM object to it performs a QueryInterface for that IID.
    /// InterfaceIsIUnknown means the vtable holds the three IUnknown slots followed by these
    /// methods in declaration order. Inserting, removing or reordering a method shifts every later
    /// slot and sends calls to the wrong native function. EditorBrowsable Never only hides the
    /// interface from IntelliSense.
    /// </summary>
    [ComImport, Guid("1E6AC029-C340-4053-807B-A823CEA0C1B3"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
   EditorBrowsable(EditorBrowsableState.Never)]
    interface IRendererService
    {
        /// <summary>
        /// No method uses PreserveSig, so each native call returns an HRESULT that the runtime
        /// turns into an exception on failure. The C# return value is the native method's final
        /// retval parameter. String parameters without an attribute travel as BSTRs, the COM
        /// default.
        /// </summary>
        long QueryLayerSupportedStatistics(int projectID, string layerPath);
        /// <summary>
        /// Unlike QueryLayerSupportedStatistics this also takes a map path. The 64-bit result comes
        /// back as a plain long with no enum type attached.
        /// </summary>
        long QueryLayerSupportedRenderers(int projectID, string mapPath, string layerPath);
        /// <summary>
        /// Both results come back through out parameters, so the native method has no retval.
        /// noValidFields has no MarshalAs attribute and so marshals as a 2-byte VARIANT_BOOL, the
        /// COM default. Parameters marked UnmanagedType.Bool are 4-byte BOOLs instead, and the
        /// native declaration has to agree with each choice.
        /// </summary>
        void CreateChartRenderer(int projectID, string mapPath, string layerPath,
            INativePropertySet pRendererOptions, double scale, RendererTarget target,
            out ICIMPayload rendererPayload, out bool noValidFields);
        /// <summary>
        /// updateLayerRenderer has no MarshalAs attribute, so it is a VARIANT_BOOL on the native
        /// side. The RendererTarget enum is sent as its underlying integer, here and everywhere it
        /// recurs.
        /// </summary>
        ICIMPayload CreateFeatureLayerRenderer(int projectID, string mapPath, string layerPath, INativePropertySet pRendererOptions, bool updateLayerRenderer, double scale, RendererTarget target);
        ICIMPayload CreateSurfaceLayerRenderer(int projectID, string mapPath, string layerPath, INativePropertySet pRendererOptions, double scale);
        /// <summary>
        /// Consumes an IRendererInterop such as the one CreateRendererInterop returns.
        /// UpdateRendererForLayerInGroupLayer and UpdateLayerRendererAndTemplate take the same
        /// argument type.
        /// </summary>
        void UpdateLayerRenderer(IRendererInterop updateArgs);
        /// <summary>
        /// inputArgs is passed by ref, so changes the native method makes to it are visible to the
        /// caller afterwards. QueryCountsForExistingUniqueValues and
        /// InitGenerateUniqueValuesSession take the same structure. pCallback reaches native code
        /// as a COM interface pointer through a COM-callable wrapper. unlistedValuesOnly is a
        /// 4-byte BOOL.
        /// </summary>
        IUniqueValueResultInterop QueryLayerUniqueValues(ref QueryUniqueValueArgs inputArgs, [MarshalAs(UnmanagedType.Bool)] bool unlistedValuesOnly, IQueryUniqueValuesCallback pCallback);
        /// <summary>
        /// The returned array arrives as a SAFEARRAY, the COM default for arrays, and is copied
        /// into a new managed array.
        /// </summary>
        IUniqueValueGroupInterop[] QueryCountsForExistingUniqueValues(ref QueryUniqueValueArgs inputArgs);
        /// <summary>
        /// GenerateClassBreaksArgs by ref is shared with CreateProportionalRendererAndStatistics,
        /// QueryDataStatisticsAndClassBreaksForHistogram and the insert and remove class break
        /// methods. Each of them gets the caller's structure by reference.
        /// </summary>
        IClassBreakResultInterop QueryLayerClassBreaks(ref GenerateClassBreaksArgs inputArgs);
        /// <summary>
        /// Unlike QueryLayerClassBreaks, every classification setting goes as a separate positional
        /// argument. The order of the ints, doubles and strings has to match the native declaration
        /// exactly.
        /// </summary>
        IClassBreakResultInterop QuerySurfaceLayerClassBreaks(int projectID, string mapPath, string layerPath,
           string method, int suggestedBreakCount, int sampleSize,
           double intervalSize, double symbolSize, string symbolTemplate,
           string colorRamp, int rendererIndex);
        /// <summary>
        /// Returns three results through out parameters. Neither updateLayerRenderer nor
        /// pNoFieldAvailable has an attribute, so both are VARIANT_BOOLs.
        /// </summary>
        void CreateProportionalRendererAndStatistics(ref GenerateClassBreaksArgs inputArgs, INativePropertySet pRendererOptions,
           bool updateLayerRenderer, out bool pNoFieldAvailable, out IClassBreakResultInterop classBreaksInterop,
           out IProportionalResultInterop proportionalResultInterop);
        /// <summary>
        /// The single result is delivered through an out parameter rather than as a retval, which
        /// leaves the method void in C#.
        /// </summary>
        void QueryProportionalRendererProperties(int projectID, string mapPath, string layerPath, double scale,
           RendererTarget target, out IProportionalResultInterop proportionalResultInterop);
        void UpdateRendererForLayerInGroupLayer(IRendererInterop rendererArgs);
        /// <summary>
        /// This method and the Setup methods after it name their first argument repositoryID, while
        /// many others call it projectID. Both are plain ints, and the interface draws no other
        /// distinction between them.
        /// </summary>
        ISimpleRendererInterop SetupSimpleRenderer(int repositoryID, string mapPath, string layerPath, double scale, RendererTarget target);
        /// <summary>
        /// pNoValueField has no attribute and marshals as a VARIANT_BOOL. By contrast, noValueField
        /// in SetupDotDensityRenderer is declared as a 4-byte BOOL.
        /// </summary>
        void SetupUniqueValueRenderer(int repositoryID, string mapPath, string layerPath, double scale, RendererTarget target,
                                     out bool pNoValueField, out IUniqueValueResultInterop uvResultInterop);
        /// <summary>
        /// classBreakType is a plain int rather than an enum, so the marshaler passes any value
        /// unchanged.
        /// </summary>
        void SetupClassBreaksRenderer(int repositoryID, string mapPath, string layerPath, int classBreakType, double scale,
                                            RendererTarget target,
                                          out bool pNoBreakield, out IClassBreakResultInterop ppCBResultInterop);
        /// <summary>
        /// pDotDensitySymbolXMLs has no MarshalAs, so it goes as the default SAFEARRAY of BSTRs,
        /// which CreateDotDensitySymbol spells out explicitly. vbRWU is a 4-byte BOOL. This method
        /// and the next three dot density methods all return their results through an
        /// IDotDensityInterop out parameter.
        /// </summary>
        void CreateDotDensityImagePreviewBuffers(string[] pDotDensitySymbolXMLs, double dotSize, [MarshalAs(UnmanagedType.Bool)] bool vbRWU,
                  double transparency, out IDotDensityInterop dotDensityInterop);
        /// <summary>
        /// Takes a symbolizer payload instead of XML strings but fills the same out interface type.
        /// </summary>
        void QuerySymbolRefsForDotDensityRenderer(ICIMPayload dotDensitySymbolizerPayload, [MarshalAs(UnmanagedType.Bool)] bool vbRWU,
                  double transparency, out IDotDensityInterop dotDensityInterop);
        /// <summary>
        /// The MarshalAs on the out bool applies to the value written back, so the native side
        /// writes a 4-byte BOOL into it.
        /// </summary>
        void SetupDotDensityRenderer(int repositoryID, string mapPath, string layerPath, int activeMapViewID,
                                                double scale, [MarshalAs(UnmanagedType.Bool)] out bool noValueField,
                                                out IDotDensityInterop dotDensityInterop);
        /// <summary>
        /// Besides the layer identity it takes an active view ID and an existing renderer payload.
        /// </summary>
        void QueryDotDensityRendererStatistics(int repositoryID, string mapPath, string layerPath, int activeViewID,
                ICIMPayload dotDensityRendererPayload, out IDotDensityInterop dotDensityInterop);
        /// <summary>
        /// The explicit SafeArray VT_BSTR attribute matches the default array marshalling. The out
        /// string is received as a BSTR and converted to a managed string.
        /// </summary>
        void CreateDotDensitySymbol([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] dotDensitySymbolXMLs,
                string backgroundSymbolXML, double dotSize, out string dotDensitySymbolXML);
        /// <summary>
        /// Returns an image buffer interface and a BSTR, both through out parameters. colorCount is
        /// a plain int passed by value.
        /// </summary>
        void CreateDefaultSymbolForDotDensityRenderer(double size, int colorCount, string colorRampXml, [MarshalAs(UnmanagedType.Bool)] bool vbRWU, double transparency,
            out IImageBufferInterop preview, out string symbolRefXml);
        /// <summary>
        /// The BStr return attribute makes the marshaler convert the returned BSTR into a managed
        /// string and free the native copy. This method takes no map path.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDotDensityLegendHeading(int repositoryID, string layerPath, double mapScale, RendererTarget target);
        /// <summary>
        /// Takes a repository ID and layer path but no map path.
        /// </summary>
        ICIMPayload QueryLayerHeatmapColorizer(int repositoryID, string layerPath, RendererTarget target);
        /// <summary>
        /// Returns the same class break interface type as the class break queries.
        /// </summary>
        IClassBreakResultInterop CreateDefaultUnclassedRenderer(int projectID, string mapPath, string layerPath, RendererTarget target, int sampleSize);
        /// <summary>
        /// useRealWorldSymbolSize is a 4-byte BOOL, and the result is a BSTR converted to a managed
        /// string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateBackgroundSymbol(int repositoryID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool useRealWorldSymbolSize, double scale);
        /// <summary>
        /// All three flags are 4-byte BOOLs. shapeType is a plain int, patchShape is an enum sent
        /// as its integer, and customLegendPatchPayload is an interface pointer.
        /// </summary>
        INativePropertySet CreateSimpleSymbol(int repositoryID, string mapPath, string layerPath, int shapeType, string colorRampXML,
            [MarshalAs(UnmanagedType.Bool)] bool useRealWorldSymbolSize, double scale, [MarshalAs(UnmanagedType.Bool)] bool setSldID,
            PatchShape patchShape, ICIMPayload customLegendPatchPayload, [MarshalAs(UnmanagedType.Bool)] bool scaleSymbolsProportionally);

        /// <summary>
        /// legendGroupIndex is a single int here, whereas UpdateLayerClassBreakOrUVDescription
        /// takes arrays of group and class indices.
        /// </summary>
        void UpdateLayerUniqueValueHeading(int projectID, string mapPath, string layerPath, int legendGroupIndex,
                  string heading, string identifier, RendererTarget target);

        /// <summary>
        /// The three arrays have no MarshalAs and each goes as its own SAFEARRAY. Nothing in the
        /// signature ties their lengths or order to one another.
        /// </summary>
        void UpdateLayerClassBreakOrUVDescription(int projectID, string mapPath, string layerPath, int[] legendGroupIndex,
                  int[] legendClassIndex, string[] description, string identifier, RendererTarget target);
        /// <summary>
        /// Takes a single description string with no index arguments.
        /// </summary>
        void UpdateLayerSimpleRendererDescription(int projectID, string mapPath, string layerPath, string description, string identifier, RendererTarget target);
        void UpdateLayerClassBreakAlwaysUpdateClassLabels(int projectID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool newVal, string identifier, RendererTarget target);
        /// <summary>
        /// numberFormatXML is a BSTR. UseClassBreaksPropertiesFrom is sent as an integer and recurs
        /// in the feature count and out-of-range queries.
        /// </summary>
        void UpdateLayerClassBreakLabels(int projectID, string mapPath, string layerPath, string numberFormatXML, UseClassBreaksPropertiesFrom propertiesFrom, string identifier, RendererTarget target);
        /// <summary>
        /// newVisibility is a SAFEARRAY of VT_BOOL, which means 2-byte VARIANT_BOOL elements. The
        /// index arrays default to SAFEARRAYs of 4-byte ints. Each array carries its own length.
        /// </summary>
        void UpdateLayerUniqueValueClassIsVisible(int projectID, string mapPath, string layerPath, int[] saLegendGroupIndices,
                int[] saLegendClassIndices, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BOOL)] bool[] newVisibility,
                string identifier, RendererTarget target);
        /// <summary>
        /// showClassVisibility has no MarshalAs and is therefore a VARIANT_BOOL, unlike the BOOL
        /// flags on the neighbouring update methods.
        /// </summary>
        void UpdateLayerUniqueValueShowClassVisibility(int projectID, string mapPath, string layerPath, bool showClassVisibility, string identifier, RendererTarget target);
        /// <summary>
        /// ApplyClassBreakSymbolTemplateAndSize takes the same minimum and maximum size pair but
        /// works on payloads instead of a named layer.
        /// </summary>
        void UpdateLayerClassBreakSymbolTemplate(int projectID, string mapPath, string layerPath, string symbolTemplateXML, double minimumSymbolSize, double maximumSymbolSize,
            string identifier, RendererTarget target);
        /// <summary>
        /// No project, map or layer is named. The renderer and template symbol arrive as payloads,
        /// and the result is returned as a payload.
        /// </summary>
        ICIMPayload ApplyClassBreakSymbolTemplateAndSize(ICIMPayload pRendererPayload, ICIMPayload pTemplateSymbolPayload, double minimumSymbolSize, double maximumSymbolSize);
        /// <summary>
        /// setAsCritical is a VARIANT_BOOL. This method returns nothing and takes an identifier.
        /// UpdateColorClassBreaksVisualVariableCriticalBreak takes the same layer and break
        /// arguments without an identifier and returns a payload.
        /// </summary>
        void UpdateLayerClassBreakCriticalBreak(int projectID, string mapPath, string layerPath, int breakIndex, bool setAsCritical, string identifier, RendererTarget target);
        ICIMPayload UpdateColorClassBreaksVisualVariableCriticalBreak(int projectID, string mapPath, string layerPath, int breakIndex, bool setAsCritical, RendererTarget target);


        /// <summary>
        /// doNotRedraw is a 4-byte BOOL. The renderer arrives in an IRendererInterop, as in
        /// UpdateLayerRenderer.
        /// </summary>
        void UpdateLayerRendererAndTemplate(IRendererInterop updateArgs, [MarshalAs(UnmanagedType.Bool)] bool doNotRedraw);

        /// <summary>
        /// selectedItemIndices is marshalled as a C-style array, which carries no length, so
        /// selectedItemSize is the only count the native side receives. It has to equal the array
        /// length: passing three items with a count of 2 tells native code there are two.
        /// </summary>
        void UpdateLayerRendererColorScheme(int projectID, string mapPath, string layerPath, string colorRampXML,
                          PolygonSymbolColorTarget ePolygonSymbolColorTarget, string identifier, RendererTarget target,
            [MarshalAs(UnmanagedType.LPArray)] FeatureRendererSelectedItem[] selectedItemIndices, int selectedItemSize);
        /// <summary>
        /// The color ramp and renderer go in as payloads and a payload comes back, with no layer
        /// named.
        /// </summary>
        ICIMPayload ApplyColorSchemeToRenderer(ICIMPayload pColorRampPayload, ICIMPayload pRendererPayload, PolygonSymbolColorTarget ePolygonSymbolColorTarget);
        /// <summary>
        /// Takes a scale but no RendererTarget, and returns a payload.
        /// </summary>
        ICIMPayload ConvertSimpleLayerRenderer(int repositoryID, string mapPath, string layerPath, double scale);

        /// <summary>
        /// Returns an interface and also passes back an error message through an out BSTR, so a
        /// caller can receive both from one call.
        /// </summary>
        IDictionaryRendererInterop QueryOrInitDictionaryRenderer(int repositoryID, string layerPath, string dictionaryName,
                  RendererTarget target, out string errMsg);
        /// <summary>
        /// The 4-byte BOOL result becomes the C# bool, and the dictionary interface comes back
        /// through an out parameter. removeIfError is also a BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Bool)]
        bool AddDictionary(string dictionaryPath, [MarshalAs(UnmanagedType.Bool)] bool removeIfError, out IDictionaryInterop dictionaryInterop);
        /// <summary>
        /// Takes an active view ID where most methods take a RendererTarget.
        /// </summary>
        void UpdateHeatmapRendererPropertiesForPublishing(int repositoryID, string mapPath, string layerPath, int activeViewID);
        void UpdateHeatMapRendererMinMaxLabels(int repositoryID, string mapPath, string layerPath, string minLabel,
                  string maxLabel, string identifier, RendererTarget target);

        /// <summary>
        /// autoAdjustPixelIntensity is a 4-byte BOOL. The five doubles after it are positional, so
        /// their order has to stay in step with the native declaration.
        /// </summary>
        void UpdateHeatMapRendererPixelIntensity(int repositoryID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool autoAdjustPixelIntensity,
                  double maxPixelIntensity, double maxPixelIntensityReferenceScale, double minPixelIntensityStop,
                  double maxPixelIntensityStop, double referenceScale, string identifier, RendererTarget target);
        void UpdateUnclassedRendererDefaultLabelDescription(int repositoryID, string mapPath, string layerPath,
                string defaultLabel, string defaultDescription, string identifier, RendererTarget target);
        void UpdateUnclassedRendererUpperLowerLabel(int repositoryID, string mapPath, string layerPath, string minLabel,
                  string maxLabel, string identifier, RendererTarget target);
        /// <summary>
        /// minValue and maxValue are doubles passed by value.
        /// </summary>
        void UpdateUnclassedRendererMinMaxValue(int repositoryID, string mapPath, string layerPath,
                double minValue, double maxValue, string identifier, RendererTarget target);
        /// <summary>
        /// useDefaultSymbol is a 4-byte BOOL sent together with the defaultLabel string.
        /// </summary>
        void UpdateUnclassedRendererUseDefaultSymbol(int repositoryID, string mapPath, string layerPath,
                [MarshalAs(UnmanagedType.Bool)] bool useDefaultSymbol, string defaultLabel, string identifier, RendererTarget target);

        void UpdateProportionalRendererDefaultLabelDescription(int repositoryID, string mapPath, string layerPath,
                                                                        string defaultLabel, string defaultDescription, string identifier, RendererTarget target);
        /// <summary>
        /// The exclusion label and description are two BSTRs in that order.
        /// </summary>
        void UpdateProportionalRendererExclusionLabelDescription(int repositoryID, string mapPath, string layerPath,
                string exclusionLabel, string exclusionDescription, string identifier, RendererTarget target);
        /// <summary>
        /// Returns a BSTR, which is converted to a managed string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string AnalyzeRepresentation(int projectID, string mapPath, string layerPath);
        /// <summary>
        /// Three payload interface pointers come back through out parameters, and the method has no
        /// retval.
        /// </summary>
        void ConvertRepresentationToUniqueValue(int projectID, string mapPath, string layerPath, out ICIMPayload uvrPayload, out ICIMPayload sldPayload, out ICIMPayload maskingPayload);
        /// <summary>
        /// The returned array arrives as a SAFEARRAY of interface pointers and becomes a managed
        /// array.
        /// </summary>
        ILegendGroupInterop[] QueryLegendGroupsBasedOnRendererTarget(int repositoryID, string layerPath, RendererTarget target);

        /// <summary>
        /// Both results come back through out bools without MarshalAs, so each one is a
        /// VARIANT_BOOL.
        /// </summary>
        void AreThereMoreThan100UniqueValues(int projectID, string layerPath, out bool hasMoreThan100Values, out bool tableHasNoRows);
        /// <summary>
        /// Has the same out shape as AreThereMoreThan100UniqueValues and passes only a project ID
        /// and layer path.
        /// </summary>
        void AreThereMoreThan100UnlistedUniqueValues(int projectID, string layerPath, out bool hasMoreThan100Values, out bool tableHasNoRows);

        /// <summary>
        /// Takes the same QueryUniqueValueArgs by ref as QueryLayerUniqueValues and returns an enum
        /// value.
        /// </summary>
        UniqueValueGenerationMode InitGenerateUniqueValuesSession(ref QueryUniqueValueArgs inputArgs);
        /// <summary>
        /// Takes only a project ID and layer path, with no arguments structure, unlike
        /// InitGenerateUniqueValuesSession.
        /// </summary>
        void ShutdownGenerateUniqueValuesSession(int projectID, string layerPath);
        INativePropertySet CreateDefaultSymbolForFeatureRenderer(int projectID, string mapPath, string layerPath, RendererTarget target, double scale);
        /// <summary>
        /// useDefaultColorScheme is a 4-byte BOOL, and so is the same-named flag in
        /// RegenerateSymbolsForUniqueValues.
        /// </summary>
        IClassBreakResultInterop RegenerateSymbolsForClassBreaks(int projectID, string mapPath, string layerPath, double minimumSymbolSize,
            double maximumSymbolSize, string symbolTemplateXML, [MarshalAs(UnmanagedType.Bool)] bool useDefaultColorScheme, RendererTarget target);
        IUniqueValueResultInterop RegenerateSymbolsForUniqueValues(int projectID, string mapPath, string layerPath,
                  [MarshalAs(UnmanagedType.Bool)] bool useDefaultColorScheme, RendererTarget target, double scale);
        /// <summary>
        /// SetupBivariateChoroplethRenderer returns the same IBivariateChoroplethInterop type.
        /// </summary>
        IBivariateChoroplethInterop RegenerateSymbolsForBivariateChoropleth(int projectID, string mapPath, string layerPath,
                RendererTarget target, double scale);
        /// <summary>
        /// The four arrays travel as separate SAFEARRAYs with no size link between them.
        /// updatedCIMPatchShapes is an int array, not an enum array. The callback reaches native
        /// code as a COM interface pointer.
        /// </summary>
        void UpdateSymbolPatchShape(int projectID, string mapPath, string layerPath, int[] legendGroupIndexes, int[] legendClassIndexes,
                                    int[] updatedCIMPatchShapes, ICIMPayload[] updatedCustomLegendPatches, string identifier, RendererTarget target,
                                    ISymbolPatchUpdatedCallback callback);
        /// <summary>
        /// LevelComputeMethod and StandardDeviationMultiplier are enums sent as integers.
        /// </summary>
        ICIMPayload CreateMultiLevelColorVisualVariableForBinningLayer(int projectID, string layerPath, string field, string expression,
                                string normalization, LevelComputeMethod method, StandardDeviationMultiplier multiplier, int viewerID);
        /// <summary>
        /// Returns one interop for the layer. The group layer form after it also takes a map path
        /// and returns an array.
        /// </summary>
        ISymbolLayerMaskingInfoInterop QuerySymbolLayerMaskingInfosForFeatureLayer(int projectID, string layerPath);
        ISymbolLayerMaskingInfoInterop[] QuerySymbolLayerMaskingInfosForGroupLayer(int projectID, string mapPath, string layerPath);
        /// <summary>
        /// Returns the class break result interface, whereas UpdateLayerClassBreakSymbolTemplate
        /// returns nothing.
        /// </summary>
        IClassBreakResultInterop UpdateLayerClassBreakSymbolTemplateAndResetSLD(int projectID, string mapPath, string layerPath, string symbolTemplateXML, string identifier, RendererTarget target);
        /// <summary>
        /// redraw is a 4-byte BOOL.
        /// </summary>
        void UpdateMultiLevelVisualVariable(int projectID, string mapPath, string layerPath, ICIMPayload multilevelColorVisualVariablePayload, [MarshalAs(UnmanagedType.Bool)] bool redraw, string identifier, RendererTarget target);
        /// <summary>
        /// Each chart field method returns a payload and takes the active map view scale as its
        /// last argument.
        /// </summary>
        ICIMPayload AddFieldChartRenderer(int projectID, string mapPath, string layerPath, string fieldName, RendererTarget target, double activeMapViewScale);
        /// <summary>
        /// pFieldNames defaults to a SAFEARRAY of BSTRs.
        /// </summary>
        ICIMPayload RemoveFieldsChartRenderer(int projectID, string mapPath, string layerPath, string[] pFieldNames, RendererTarget target, double activeMapViewScale);
        ICIMPayload FieldChangedChartRenderer(int projectID, string mapPath, string layerPath, int fieldIndex, string fieldName, RendererTarget target, double activeMapViewScale);


        /// <summary>
        /// normMethod is a plain int here, whereas RemoveNormalizationFromLegendHeading takes the
        /// DataNormalizationMethod enum.
        /// </summary>
        ICIMPayload NormalizationUpdatedChartRenderer(int projectID, string layerPath, int normMethod, string normField, RendererTarget target);

        /// <summary>
        /// Returns two results through out parameters. noSupportedFieldsForPie has no MarshalAs and
        /// is a VARIANT_BOOL.
        /// </summary>
        void CreateDefaultSizePropertiesChartRenderer(int projectID, string mapPath, string layerPath, ChartRendererAppearanceType appearanceType,
            RendererTarget target, ICIMPayload symbolizerPayload, out ICIMPayload rendererPayload, out bool noSupportedFieldsForPie);

        /// <summary>
        /// showSizeLegend is a 4-byte BOOL. Here target comes before identifier, the reverse of
        /// most update methods, and because arguments are positional that order has to be kept.
        /// </summary>
        void UpdateSizeLegendChartRenderer(int projectID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool showSizeLegend, string sizeLegendHeading,
            string sizeLegendOutlineColor, string sizeLegendLeaderlineColor, RendererTarget target, string identifier);

        /// <summary>
        /// This string return has no BStr attribute, but a string return in a COM interface
        /// marshals as a BSTR by default, so it behaves like the attributed ones.
        /// </summary>
        string RemoveNormalizationFromLegendHeading(string legendHeading, string normalizationField, DataNormalizationMethod normalizationMethod);
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateDefaultLineSymbolChartRenderer(int projectID, string mapPath, string layerPath);

        /// <summary>
        /// rendererArgs is passed by ref, and minValue and maxValue are out doubles. fieldTotals
        /// comes back as a SAFEARRAY of VT_R8 values copied into a new managed array.
        /// </summary>
        void CalcMinMaxChartRenderer(ref ChartRendererArgs rendererArgs, out double minValue, out double maxValue, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_R8)] out double[] fieldTotals);
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateDefaultBackgroundCalloutChartRenderer(int projectID, string mapPath, string layerPath);

        /// <summary>
        /// Returns a 64-bit count from a payload, with no layer arguments.
        /// </summary>
        long QueryProportionalRendererLegendSymbolCount(ICIMPayload proportionalRendererPayload, RendererTarget target);
        /// <summary>
        /// Takes a renderer payload together with the layer identity, and returns a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryRendererDefaultLegendHeading(ICIMPayload rendererPayload, int repositoryID, string mapPath, string layerPath, RendererTarget target);

        /// <summary>
        /// Two 4-byte BOOL flags follow the by-ref arguments.
        /// </summary>
        IClassBreakResultInterop QueryDataStatisticsAndClassBreaksForHistogram(ref GenerateClassBreaksArgs pInputArgs,
            [MarshalAs(UnmanagedType.Bool)] bool showClassGaps, [MarshalAs(UnmanagedType.Bool)] bool generateClassBreaksForHistogram);

        /// <summary>
        /// colorMgmtArgsInterop is an interface pointer passed to the native method.
        /// </summary>
        IBivariateChoroplethInterop SetupBivariateChoroplethRenderer(int repositoryID, string mapPath, string layerPath, INativePropertySet pRendererOptions, double scale,
                                                                     RendererTarget target, IColorMgmtArgsInterop colorMgmtArgsInterop);

        /// <summary>
        /// No layer is involved. The two ramps come back as out BSTRs, and gridSize is sent as an
        /// integer.
        /// </summary>
        void CreateColorRampsForEachBivariateField(string colorRampXML, BivariateGridSizeOption gridSize, out string colorRampXMLFieldOne, out string colorRampXMLFieldTwo);
        /// <summary>
        /// fieldOne is a 4-byte BOOL. UpdateBivariateMaximumBreak has the same shape, and both
        /// return a payload.
        /// </summary>
        ICIMPayload UpdateBivariateMinimumBreak(int repositoryID, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool fieldOne, double breakValue, RendererTarget target);
        ICIMPayload UpdateBivariateMaximumBreak(int repositoryID, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool fieldOne, double breakValue, RendererTarget target);
        /// <summary>
        /// Unlike the break updates, this returns nothing and takes a map path and an identifier.
        /// </summary>
        void UpdateBivariateFieldLabel(int repositoryID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool fieldOne, string label, string identifier, RendererTarget target);

        void UpdateBivariateLegendOrientationType(int repositoryID, string mapPath, string layerPath, BivariateGridLegendOrientationType orientationType, string identifier, RendererTarget target);
        /// <summary>
        /// Receives a renderer payload the caller has already updated.
        /// </summary>
        void UpdateBivariateLegendStrategy(int repositoryID, string mapPath, string layerPath, ICIMPayload updatedRendererPayload, string identifier, RendererTarget target);

        ICIMPayload UpdateBivariateChoroplethSymbolTemplate(int projectID, string mapPath, string layerPath, string symbolTemplateXML, string identifier, RendererTarget target);
        /// <summary>
        /// upperBounds goes as a SAFEARRAY of VT_R8 doubles.
        /// </summary>
        ICIMPayload UpdateBivariateExpression(int projectID, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool fieldOne,
                [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_R8)] double[] upperBounds, RendererTarget target);
        /// <summary>
        /// groupIndex and classIndex are single ints.
        /// </summary>
        void UpdateBivariateUniqueValueClassLabel(int repositoryID, string mapPath, string layerPath, int groupIndex, int classIndex, string label,
                                                    string identifier, RendererTarget target);
        /// <summary>
        /// Returns a 4-byte BOOL and takes only the payload.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Bool)]
        bool QueryBivariateLegendLabelsAreDefault(ICIMPayload rendererPayload);
        /// <summary>
        /// updatedSizes has no MarshalAs, so it is a VARIANT_BOOL. minimumSize and maximumSize
        /// follow it.
        /// </summary>
        ICIMPayload FormatClassBreakLabels(int projectID, string layerPath, ICIMPayload rendererPayload, bool updatedSizes,
                    double minimumSize, double maximumSize, UseClassBreaksPropertiesFrom propertiesFrom);
        /// <summary>
        /// selectedBreakIndex is explicitly marshalled as an 8-byte integer, matching C# long.
        /// insertAbove and sldAdvancedView are 4-byte BOOLs.
        /// </summary>
        INativePropertySet InsertClassBreakByIndex(ref GenerateClassBreaksArgs pInputArgs, [MarshalAs(UnmanagedType.I8)] long selectedBreakIndex, [MarshalAs(UnmanagedType.Bool)] bool insertAbove, [MarshalAs(UnmanagedType.Bool)] bool sldAdvancedView);
        INativePropertySet InsertClassBreakByValue(ref GenerateClassBreaksArgs pInputArgs, double upperBoundToInsert, [MarshalAs(UnmanagedType.Bool)] bool sldAdvancedView);
        /// <summary>
        /// breakIndicesToRemove is a SAFEARRAY of VT_I4, which are 4-byte ints matching C# int.
        /// </summary>
        INativePropertySet RemoveClassBreakByIndex(ref GenerateClassBreaksArgs pInputArgs, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)] int[] breakIndicesToRemove);
        INumberFormatInterop GetNumberFormatInterOpForHistogram(int projectID, string layerPath, string classificationField, DataNormalizationMethod normMethod);
        /// <summary>
        /// generateAllUniqueValues and preserveSymbols are 4-byte BOOLs.
        /// </summary>
        void RecalculateRenderer(int repositoryID, string mapPath, string layerPath, double scale, [MarshalAs(UnmanagedType.Bool)] bool generateAllUniqueValues, [MarshalAs(UnmanagedType.Bool)] bool preserveSymbols, RendererTarget target);
        void UpdateFeatureAggregationLabelClassTitle(int repositoryID, string layerPath, string expressionTitle, RendererTarget target);

        /// <summary>
        /// defaultBreakCreated is a 4-byte BOOL. A class break payload goes in and a result
        /// interface comes back.
        /// </summary>
        IClassBreakResultInterop QueryFeatureCountsForClassBreaks(int repositoryID, string mapPath, string layerPath, ICIMPayload cbRendererPayload,
                                                                    [MarshalAs(UnmanagedType.Bool)] bool defaultBreakCreated, UseClassBreaksPropertiesFrom propertiesFrom, double scale, RendererTarget target);
        /// <summary>
        /// Returns a plain int count. QueryExcludedFeatureCountsForClassBreaks has no
        /// propertiesFrom argument.
        /// </summary>
        int QueryOutOfRangeFeatureCountsForClassBreaks(int repositoryID, string mapPath, string layerPath, UseClassBreaksPropertiesFrom propertiesFrom, double scale, RendererTarget target);
        int QueryExcludedFeatureCountsForClassBreaks(int repositoryID, string mapPath, string layerPath, double scale, RendererTarget target);
        /// <summary>
        /// Builds the IRendererInterop accepted by UpdateLayerRenderer,
        /// UpdateRendererForLayerInGroupLayer and UpdateLayerRendererAndTemplate, from a payload,
        /// an identifier and a target. The layer arguments here are named mapURI and layerURI.
        /// </summary>
        IRendererInterop CreateRendererInterop(int repositoryID, string mapURI, string layerURI, ICIMPayload rendererPayload, string identifier, RendererTarget target);
        /// <summary>
        /// Takes a payload and returns a payload with no layer named, as AddInvalidValuesProperties
        /// does.
        /// </summary>
        ICIMPayload AddAggregateSliceProperties(ICIMPayload rendererPayload);
        ICIMPayload AddInvalidValuesProperties(ICIMPayload rendererPayload);
        /// <summary>
        /// drawSymbolsAboveAllLayers is a 4-byte BOOL.
        /// </summary>
        void UpdateDrawSymbolsAboveAllLayers(int repositoryID, string mapURI, string layerURI, [MarshalAs(UnmanagedType.Bool)] bool drawSymbolsAboveAllLayers, string identifier, RendererTarget target);
        /// <summary>
        /// Uses the same C-style array plus count pair as UpdateLayerRendererColorScheme, so
        /// selectedItemSize again has to equal the array length.
        /// </summary>
        ICIMPayload UpdateColorClassBreaksVisualVariableColorScheme(ICIMPayload colorClassBreakVVPayload, string colorRampXML,
                                                                   PolygonSymbolColorTarget ePolygonSymbolColorTarget, RendererTarget target,
                        [MarshalAs(UnmanagedType.LPArray)] FeatureRendererSelectedItem[] selectedItemIndices, int selectedItemSize);
        /// <summary>
        /// useDefaultSymbol has no MarshalAs here and is a VARIANT_BOOL. The same-named parameter
        /// in UpdateUnclassedRendererUseDefaultSymbol is a 4-byte BOOL.
        /// </summary>
        INativePropertySet UpdateOutOfRangeSymbolForClassBreaksVisualVariable(int repositoryID, string mapPath, string layerPath,
                                                                                double scale, UseClassBreaksPropertiesFrom propertiesFrom, bool useDefaultSymbol, RendererTarget target);
        /// <summary>
        /// Returns a BSTR converted to a managed string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateTemplateSymbolForMarkerSizeVisualVariable(int projectID, string mapPath, string layerPath,
            RendererTarget target, double scale);
        /// <summary>
        /// Takes symbol XML and returns an image buffer interface, with no layer arguments.
        /// </summary>
        IImageBufferInterop GenerateSymbolImageInterop(string symbolReferenceXML, [MarshalAs(UnmanagedType.Bool)] bool useRealWorldSymbolSizes, double transparency);
        /// <summary>
        /// The bool return has no MarshalAs, so it comes back as a VARIANT_BOOL rather than the
        /// 4-byte BOOL used by the attributed returns.
        /// </summary>
        bool SceneLayerUsesLegacyDateTimeField(int projectID, string layerPath, string fieldName);
        /// <summary>
        /// target comes before identifier in this method and the next two histogram bin methods.
        /// </summary>
        void UpdateRendererNumberOfHistogramBins(int projectID, string layerPath, int numberOfHistogramBins, FeatureRendererType rendererType, RendererTarget target, string identifier);
        void UpdateRendererNumberOfHistogramBinsForBivariate(int projectID, string layerPath, int numberOfHistogramBins, [MarshalAs(UnmanagedType.Bool)] bool fieldOne, RendererTarget target, string identifier);
        void UpdateVisualVariablesNumberOfHistogramBins(int projectID, string layerPath, ICIMPayload pRendererPayload, RendererTarget target, string identifier);

        /// <summary>
        /// message comes back as an out BSTR and the layer info as an out interface.
        /// forceAdvancedViewIfNeeded is a 4-byte BOOL.
        /// </summary>
        void QuerySLDInterops(int repositoryID, string layerPath, string parentContainerPath, MapType mapType,
                            SldViewType sldViewType, [MarshalAs(UnmanagedType.Bool)] bool forceAdvancedViewIfNeeded,
                            out string message, out ISLDLayerInfoInterop sldLayerInterop);
        /// <summary>
        /// vbAdvancedView and vbUpdateCIM are 4-byte BOOLs. viewModelRefreshID is a BSTR that the
        /// SLD operations below also take.
        /// </summary>
        ISLDLayerInfoInterop GenerateSLDInterops(int repositoryID, string mapPath, string layerPath, string parentContainerPath, [MarshalAs(UnmanagedType.Bool)] bool vbAdvancedView, MapType mapType, [MarshalAs(UnmanagedType.Bool)] bool vbUpdateCIM, string viewModelRefreshID);

        /// <summary>
        /// sldIdBase and nextUniqueIndex both come back through out parameters.
        /// </summary>
        void QueryNextUniqueSLDIdenitifer(int repositoryID, string mapPath, string layerPath, out string sldIdBase, out int nextUniqueIndex);

        /// <summary>
        /// Like the other SLD operations below, this ends with viewModelRefreshID and an
        /// ISldUIOperationCallback. The callback is a managed object that native code receives as a
        /// COM interface pointer.
        /// </summary>
        void UpdateUseSld(int repositoryID, string mapPath, string controllingLayerPath, [MarshalAs(UnmanagedType.Bool)] bool vbUseSymbolLayerDrawing,
                                            string viewModelRefreshID, ISldUIOperationCallback callback);
        /// <summary>
        /// updatedLayerPaths and updatedLayerPayloads are separate SAFEARRAYs, one of BSTRs and one
        /// of VT_UNKNOWN interface pointers. No length link between them is declared.
        /// </summary>
        void UpdateUseSldWithSubLayers(int repositoryID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool vbUseSymbolLayerDrawing,
                                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] updatedLayerPaths,
                                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UNKNOWN)] ICIMPayload[] updatedLayerPayloads,
                                            string viewModelRefreshID, ISldUIOperationCallback callback);

        /// <summary>
        /// The feature layer form takes one payload, while EnableSldGroupLayer takes paths and
        /// payloads as arrays.
        /// </summary>
        void EnableSldFeatureLayer(int repositoryID, string mapPath, string controllingLayerPath, ICIMPayload updatedLayerPayload, string viewModelRefreshID, ISldUIOperationCallback callback);
        void EnableSldGroupLayer(int repositoryID, string mapPath, string controllingLayerPath,
                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] updatedLayerPaths,
                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UNKNOWN)] ICIMPayload[] updatedLayerPayloads,
                            string viewModelRefreshID, ISldUIOperationCallback callback);
        /// <summary>
        /// Has the same shape as EnableSldFeatureLayer. The group form after it takes the same two
        /// arrays.
        /// </summary>
        void RefreshSldFeatureLayer(int repositoryID, string mapPath, string controllingLayerPath, ICIMPayload updatedLayerPayload, string viewModelRefreshID, ISldUIOperationCallback callback);
        void RefreshSldGroupLayer(int repositoryID, string mapPath, string controllingLayerPath,
                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] updatedLayerPaths,
                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UNKNOWN)] ICIMPayload[] updatedLayerPayloads,
                            string viewModelRefreshID, ISldUIOperationCallback callback);

        /// <summary>
        /// renamedSldGroupInfoArgs is explicitly marshalled as an interface pointer.
        /// </summary>
        void SldGroupRenamed(int repositoryID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Interface)] ISldGroupInfoArgs renamedSldGroupInfoArgs,
                            string viewModelRefreshID, ISldUIOperationCallback callback);
        /// <summary>
        /// sldGroupInfoArgsArray is a SAFEARRAY of VT_UNKNOWN interface pointers.
        /// </summary>
        void SldMoveLayersToNewGroup(int repositoryID, string mapPath, string layerPath, 
                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UNKNOWN)] ISldGroupInfoArgs[] sldGroupInfoArgsArray,
                            string newGroupName, int newGroupIndex, string viewModelRefreshID, ISldUIOperationCallback callback);
        /// <summary>
        /// advancedView is a 4-byte BOOL.
        /// </summary>
        void SldMoveGroup(int repositoryID, string mapPath, string layerPath, string nameOfGroupToMove, int insertIndex, 
                            [MarshalAs(UnmanagedType.Bool)] bool advancedView, string viewModelRefreshID, ISldUIOperationCallback callback);

        void SldUpdateGroupDrawTypeFeatureLayer(int repositoryID, string mapPath, string layerPath, int groupIndex, SldGroupDrawType updatedDrawType, string viewModelRefreshID, ISldUIOperationCallback callback);
        /// <summary>
        /// Has the same shape as the feature layer form, with a MapType added before the draw type.
        /// </summary>
        void SldUpdateGroupDrawTypeGroupLayer(int repositoryID, string mapPath, string layerPath, int groupIndex, MapType mapType, SldGroupDrawType updatedDrawType, string viewModelRefreshID, ISldUIOperationCallback callback);
        /// <summary>
        /// advancedView is a 4-byte BOOL, and the result is a native property set.
        /// </summary>
        INativePropertySet ResetSldForNewRenderer(int repositoryID, string mapPath, string layerPath, ICIMPayload updatedRendererPayload, [MarshalAs(UnmanagedType.Bool)] bool advancedView, RendererTarget target);
        /// <summary>
        /// removedSldIds goes as a SAFEARRAY of BSTRs, like addedSldIds in
        /// AddSldIdentifiersToRenderer.
        /// </summary>
        INativePropertySet PurgeSldIdentifiersFromRenderer(int repositoryID, string mapPath, string layerPath,
                                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] removedSldIds, RendererTarget target);
        INativePropertySet AddSldIdentifiersToRenderer(int repositoryID, string mapPath, string layerPath,
                                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] addedSldIds, RendererTarget target);
        /// <summary>
        /// oldSymbolXMLs and newSymbolXMLs are separate BSTR SAFEARRAYs, and selectedItemIndices is
        /// marshalled as a C-style array.
        /// </summary>
        INativePropertySet UpdateSldWhenSymbolLayersAddedOrDeleted(int repositoryID, string mapPath, string layerPath, MapType mapType,
                                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] oldSymbolXMLs,
                                            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] newSymbolXMLs,
                                            [MarshalAs(UnmanagedType.LPArray)] FeatureRendererSelectedItem[] selectedItemIndices, ICIMPayload updatedRendererPayload,
                                             [MarshalAs(UnmanagedType.Bool)] bool advancedView, RendererTarget target);
        /// <summary>
        /// useDefaultSymbol, removeAllUVGroups and createDefault are all 4-byte BOOLs.
        /// </summary>
        IUniqueValueResultInterop UpdateUVRendererDefaultSymbol(int repositoryID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool useDefaultSymbol, [MarshalAs(UnmanagedType.Bool)] bool removeAllUVGroups,
                                            [MarshalAs(UnmanagedType.Bool)] bool createDefault, double scale, RendererTarget target);
        /// <summary>
        /// UpdateCBRendererDefaultSymbol uses the same parameter order.
        /// </summary>
        INativePropertySet UpdateCBRendererExclusionSymbol(int repositoryID, string mapPath, string layerPath,
                                            double scale, [MarshalAs(UnmanagedType.Bool)] bool useExclusionSymbol,
                                            PatchShape patchShape, ICIMPayload customLegendPatchPayload, RendererTarget target);
        INativePropertySet UpdateCBRendererDefaultSymbol(int repositoryID, string mapPath, string layerPath,
                                            double scale, [MarshalAs(UnmanagedType.Bool)] bool useDefaultSymbol,
                                            PatchShape patchShape, ICIMPayload customLegendPatchPayload, RendererTarget target);
        /// <summary>
        /// Returns a double directly as the retval.
        /// </summary>
        double QueryHeatmapMaxPixelIntensity(int repositoryID, string mapPath, string layerPath, int activeViewID);
        /// <summary>
        /// Returns a native property set rather than a bool.
        /// </summary>
        INativePropertySet DoesLayerSupportSLM(int repositoryID, string mapPath, string layerPath, string parentContainerPath);
        IUniqueValueResultInterop UpdateBivariateRendererDefaultSymbol(int repositoryID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Bool)] bool useDefaultSymbol,
                                        double scale, RendererTarget target);
        [return: MarshalAs(UnmanagedType.Bool)]
        bool DoesLayerHaveCorruptSLD(int repositoryID, string layerPath);
        [return: MarshalAs(UnmanagedType.Bool)]
        bool CanSldBasicViewBeShown(int repositoryID, string layerPath, MapType mapType);
        [return: MarshalAs(UnmanagedType.Bool)]
        bool CanSetupSLDForLayer(int repositoryID, string layerPath, string mapPath);
        /// <summary>
        /// Returns a BOOL and writes a second one through ParentHasSLD. The MarshalAs on that out
        /// parameter makes it a 4-byte BOOL too.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Bool)]
        bool LayerHasSLDSetup(int repositoryID, string layerPath, [MarshalAs(UnmanagedType.Bool)] out bool ParentHasSLD);
        ISLDLayerInfoInterop SetupSLDForLayer(int repositoryID, string layerPath, string mapPath, [MarshalAs(UnmanagedType.Bool)] bool advancedView);
        /// <summary>
        /// Void in C#. Its results are two out BOOLs and the out parentLayerURI string.
        /// </summary>
        void GetIsSLDEnabledForLayer(int repositoryID, string layerPath, [MarshalAs(UnmanagedType.Bool)] out bool EnabledOnParent,
                                [MarshalAs(UnmanagedType.Bool)] out bool EnabledOnLayer, out string parentLayerURI);

        /// <summary>
        /// indexesOfGroupedValues is a C-style array, so indexesOfGroupedValuesSize is the only
        /// count native code gets and has to equal the array length.
        /// </summary>
        INativePropertySet UpdateUVRendererSldAfterUnGroup(int projectID, string mapPath, string layerPath, MapType mapType,
                                 ICIMPayload updatedRendererPayload,
                                 [MarshalAs(UnmanagedType.LPArray)] FeatureRendererSelectedItem[] indexesOfGroupedValues, int indexesOfGroupedValuesSize);

        INativePropertySet UpdateBivariateRendererSldAfterTemplateSymbolChanged(int projectID, string mapPath, string layerPath,
                                 MapType mapType, ICIMPayload updatedRendererPayload);

        /// <summary>
        /// Takes a service layer path and a sub-layer URI, and returns a payload.
        /// </summary>
        ICIMPayload GetServiceDefinedRendererFromSubLayer(int projectID, string mapPath, string serviceLayerPath, string serviceSubLayerUri);

        /// <summary>
        /// The returned doubles arrive as a SAFEARRAY and are copied into a managed double array.
        /// </summary>
        double[] GetProportionalRendererLegendValues(int repositoryID, string layerPath);


        /// <summary>
        /// unselect and newSelection are 4-byte BOOLs.
        /// </summary>
        void SelectFeaturesByWhereClause(int repositoryID, string mapPath, string layerPath, string whereClause,
                             [MarshalAs(UnmanagedType.Bool)] bool unselect, [MarshalAs(UnmanagedType.Bool)] bool newSelection);

        /// <summary>Sets the lowest break value of the layer's class breaks renderer.</summary>
        void UpdateClassBreaksRendererMinimumBreak(int repositoryID, string mapPath, string layerPath, double minimumBreak, string identifier, RendererTarget target);

        /// <summary>Sets the value range of the layer's unclassed renderer with the labels of its ends.</summary>
        void UpdateUnclassedRendererHistogramMinMaxValue(int repositoryID, string mapPath, string layerPath, double minValue, double maxValue,
                string upperLabel, string lowerLabel, string identifier, RendererTarget target);


    }

}
