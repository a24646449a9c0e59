/*
 * Serves a fixed set of strings through read-only static properties, each of which returns
 * whatever GetResourceString gives back for that property's own identifier. The key comes from
 * nameof, so it is fixed at compile time and always matches the property name exactly, including
 * case and spelling. No value is cached and no field is kept. Every read of any property makes a
 * new GetResourceString call and hands its result straight to the caller. The properties do not
 * depend on each other and can be read in any order, any number of times.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    internal partial class RasterResources
    {
        #region GP Names
        /// <summary>
        /// The region only groups these members in the editor and has no effect on the compiled
        /// keys. nameof(BuildOverviews) becomes the literal "BuildOverviews", so this getter acts
        /// exactly like GetResourceString("BuildOverviews"). Renaming the property with a
        /// refactoring tool changes the key passed here along with it.
        /// </summary>
        public static string BuildOverviews
        {
            // Only a get accessor is declared, so the property is read-only. Assigning to
            // RasterResources.BuildOverviews does not compile.
            get { return GetResourceString(nameof(BuildOverviews)); }
        }

        /// <summary>
        /// The member is static, so callers read RasterResources.BuildPyramids without creating an
        /// instance. The class is internal, so this public getter is reachable only from code that
        /// can see the class itself.
        /// </summary>
        public static string BuildPyramids
        {
            get { return GetResourceString(nameof(BuildPyramids)); }
        }

        /// <summary>
        /// The key is the whole identifier "BuildSeamlines". Nothing in these getters adds a
        /// prefix, suffix or region name to it.
        /// </summary>
        public static string BuildSeamlines
        {
            get { return GetResourceString(nameof(BuildSeamlines)); }
        }

        /// <summary>
        /// "CalculateCellSizeRanges" and the "Calculate" key read further down are unrelated
        /// strings. A shared word in two names does not link their lookups.
        /// </summary>
        public static string CalculateCellSizeRanges
        {
            get { return GetResourceString(nameof(CalculateCellSizeRanges)); }
        }

        public static string CalculateStatistics
        {
            get { return GetResourceString(nameof(CalculateStatistics)); }
        }

        /// <summary>
        /// Like every getter here, this one has no branch, no fallback and no error handling of its
        /// own. Whatever GetResourceString returns or throws for "EditMosaicProperties" reaches the
        /// caller unchanged.
        /// </summary>
        public static string EditMosaicProperties
        {
            get { return GetResourceString(nameof(EditMosaicProperties)); }
        }

        public static string RemoveRasters
        {
            get { return GetResourceString(nameof(RemoveRasters)); }
        }

        /// <summary>
        /// "RepairGeometry", "RepairMosaicDataset" and "RepairTrajectoryDataset" are three separate
        /// keys. Each getter makes its own call, and none is derived from another.
        /// </summary>
        public static string RepairGeometry
        {
            get { return GetResourceString(nameof(RepairGeometry)); }
        }

        public static string RepairMosaicDataset
        {
            get { return GetResourceString(nameof(RepairMosaicDataset)); }
        }
        /// <summary>
        /// The missing blank line above is only layout. This property has the same one-line shape
        /// and its own key, "RepairTrajectoryDataset".
        /// </summary>
        public static string RepairTrajectoryDataset
        {
            get { return GetResourceString(nameof(RepairTrajectoryDataset)); }
        }

        public static string SynchronizeMosaicDataset
        {
            get { return GetResourceString(nameof(SynchronizeMosaicDataset)); }
        }
        #endregion
        /// <summary>
        /// Members after the end of the region behave exactly like those inside it. Moving a
        /// property into or out of the region changes neither its key nor its result.
        /// </summary>
        public static string Solutions
        {
            get { return GetResourceString(nameof(Solutions)); }
        }
        public static string MosaicDataset
        {
            get { return GetResourceString(nameof(MosaicDataset)); }
        }
        public static string SolutionsTooltip
        {
            get { return GetResourceString(nameof(SolutionsTooltip)); }
        }
        /// <summary>
        /// To add a string, follow the pattern used here: a public static string property whose
        /// getter returns GetResourceString(nameof(Name)). Because nameof is used, the name and the
        /// key cannot drift apart.
        /// </summary>
        public static string AddTags
        {
            get { return GetResourceString(nameof(AddTags)); }
        }

        // Raster layer
        public static string DynamicImageLayerDesc
        {
            // The existing comment groups the layer strings only visually. This getter returns the
            // call's result directly, so a caller that needs one value several times can keep it
            // in a local rather than repeat the call.
            get { return GetResourceString(nameof(DynamicImageLayerDesc)); }
        }
        public static string DynamicImageLayerTitle
        {
            get { return GetResourceString(nameof(DynamicImageLayerTitle)); }
        }
        public static string WebImageLayerDesc
        {
            get { return GetResourceString(nameof(WebImageLayerDesc)); }
        }
        public static string WebImageLayerTitle
        {
            get { return GetResourceString(nameof(WebImageLayerTitle)); }
        }
        /// <summary>
        /// "OutputLayerType" is a single flat key. Each read calls GetResourceString again, so two
        /// reads are two calls.
        /// </summary>
        public static string OutputLayerType
        {
            get { return GetResourceString(nameof(OutputLayerType)); }
        }

        /// <summary>
        /// The result is typed string, so callers get text only. Any use of it, such as a dialog
        /// caption, is decided by the caller, not here.
        /// </summary>
        public static string Warning
        {
            get { return GetResourceString(nameof(Warning)); }
        }
        public static string ItemsSelectedInLayer
        {
            get { return GetResourceString(nameof(ItemsSelectedInLayer)); }
        }


        /// <summary>
        /// The key is "FailedToExecuteSolution". If the text returned holds format placeholders,
        /// filling them is the caller's job, because this getter takes no arguments.
        /// </summary>
        public static string FailedToExecuteSolution
        {
            get { return GetResourceString(nameof(FailedToExecuteSolution)); }
        }

        /// <summary>
        /// "Field" and the "DisplayField" key lower down are two separate lookups. Renaming one
        /// leaves the other untouched.
        /// </summary>
        public static string Field
        {
            get { return GetResourceString(nameof(Field)); }
        }
        public static string RemapTable
        {
            get { return GetResourceString(nameof(RemapTable)); }
        }
        public static string Scales
        {
            get { return GetResourceString(nameof(Scales)); }
        }

        public static string SumOfInfluence
        {
            get { return GetResourceString(nameof(SumOfInfluence)); }
        }
        public static string SetEqualInfluence
        {
            get { return GetResourceString(nameof(SetEqualInfluence)); }
        }
        public static string CancelJob
        {
            get { return GetResourceString(nameof(CancelJob)); }
        }
        public static string CancelJobTooltip
        {
            get { return GetResourceString(nameof(CancelJobTooltip)); }
        }
        /// <summary>
        /// The key is exactly "AddOuputOfJobToMap", spelled as the identifier is. Changing the
        /// identifier's spelling changes the key passed to GetResourceString to the new spelling,
        /// so the name and that key must be kept in step.
        /// </summary>
        public static string AddOuputOfJobToMap
        {
            get { return GetResourceString(nameof(AddOuputOfJobToMap)); }
        }

        public static string ProjectSaveWarning
        {
            get { return GetResourceString(nameof(ProjectSaveWarning)); }
        }

        /// <summary>
        /// "ClippingGeometryBrowserTitle" is distinct from "ClippingGeometry" and
        /// "ClippingGeometryTooltip" below. Three names sharing a stem still make three calls with
        /// three different keys.
        /// </summary>
        public static string ClippingGeometryBrowserTitle
        {
            get { return GetResourceString(nameof(ClippingGeometryBrowserTitle)); }
        }

        public static string UseInputFeaturesForGeometry
        {
            get { return GetResourceString(nameof(UseInputFeaturesForGeometry)); }
        }

        /// <summary>
        /// Bottom, Left, Right and Top are four independent properties. The code does not tie them
        /// together or order them, so reading one never triggers a read of another.
        /// </summary>
        public static string Bottom
        {
            get { return GetResourceString(nameof(Bottom)); }
        }
        public static string CoordinateSystem
        {
            get { return GetResourceString(nameof(CoordinateSystem)); }
        }
        public static string Left
        {
            get { return GetResourceString(nameof(Left)); }
        }
        public static string Right
        {
            get { return GetResourceString(nameof(Right)); }
        }
        public static string Top
        {
            get { return GetResourceString(nameof(Top)); }
        }

        /// <summary>
        /// "ActiveMapViewExtent", "CaptureCurrentMapExtent", "CaptureCurrentMapExtentDesc" and
        /// "CustomExtent" each reach GetResourceString with their own literal name.
        /// </summary>
        public static string ActiveMapViewExtent
        {
            get { return GetResourceString(nameof(ActiveMapViewExtent)); }
        }
        public static string CaptureCurrentMapExtent
        {
            get { return GetResourceString(nameof(CaptureCurrentMapExtent)); }
        }
        public static string CaptureCurrentMapExtentDesc
        {
            get { return GetResourceString(nameof(CaptureCurrentMapExtentDesc)); }
        }
        public static string CustomExtent
        {
            get { return GetResourceString(nameof(CustomExtent)); }
        }

        public static string VectorDirection
        {
            get { return GetResourceString(nameof(VectorDirection)); }
        }
        public static string VectorMagnitude
        {
            get { return GetResourceString(nameof(VectorMagnitude)); }
        }

        /// <summary>
        /// This property shares its name with System.DateTime. Inside this class the simple name
        /// DateTime finds the property before the imported System type, so code here that needs the
        /// type must write System.DateTime. nameof(DateTime) yields "DateTime" in either case.
        /// </summary>
        public static string DateTime
        {
            get { return GetResourceString(nameof(DateTime)); }
        }
        public static string Trajectory
        {
            get { return GetResourceString(nameof(Trajectory)); }
        }
        public static string FailedToImportVariables
        {
            get { return GetResourceString(nameof(FailedToImportVariables)); }
        }
        /// <summary>
        /// A Title key sitting next to a plain key, as with "FailedToImportVariablesTitle" and
        /// "FailedToImportVariables", pairs them by name only. Nothing in the code reads both
        /// together.
        /// </summary>
        public static string FailedToImportVariablesTitle
        {
            get { return GetResourceString(nameof(FailedToImportVariablesTitle)); }
        }
        /// <summary>
        /// The prefix stays part of the key. nameof(RTScientificInterpolationMethodBilinear) passes
        /// the full 39-character identifier, which is not shortened or split at the prefix.
        /// </summary>
        public static string RTScientificInterpolationMethodBilinear
        {
            get { return GetResourceString(nameof(RTScientificInterpolationMethodBilinear)); }
        }
        public static string RTScientificInterpolationMethodNearestNeighbor
        {
            get { return GetResourceString(nameof(RTScientificInterpolationMethodNearestNeighbor)); }
        }
        public static string RTScientificInterpolationMethodLinearTinning
        {
            get { return GetResourceString(nameof(RTScientificInterpolationMethodLinearTinning)); }
        }
        public static string RTScientificInterpolationMethodNaturalNeighbor
        {
            get { return GetResourceString(nameof(RTScientificInterpolationMethodNaturalNeighbor)); }
        }
        /// <summary>
        /// "RTScientificInterpolationCellSizeDefault" returns a string like every other property
        /// here. Any numeric meaning must be parsed by the caller, since the getter does no
        /// conversion.
        /// </summary>
        public static string RTScientificInterpolationCellSizeDefault
        {
            get { return GetResourceString(nameof(RTScientificInterpolationCellSizeDefault)); }
        }

        /// <summary>
        /// "RTScientificDataInterpolationCellSize" and "RTScientificInterpolationCellSizeDefault"
        /// differ by the word Data and the word order, so they are different keys that happen to
        /// look alike.
        /// </summary>
        public static string RTScientificDataInterpolationCellSize
        {
            get { return GetResourceString(nameof(RTScientificDataInterpolationCellSize)); }
        }
        public static string RTScientificDataInterpolationMethod
        {
            get { return GetResourceString(nameof(RTScientificDataInterpolationMethod)); }
        }
        public static string RTScientificInterpolate
        {
            get { return GetResourceString(nameof(RTScientificInterpolate)); }
        }

        /// <summary>
        /// "CollapseTooltip", "ExpandTooltip" and "ToggleTooltip" are separate keys. Reading one
        /// does not cache or preload the others, since no state is shared.
        /// </summary>
        public static string CollapseTooltip
        {
            get { return GetResourceString(nameof(CollapseTooltip)); }
        }
        public static string ExpandTooltip
        {
            get { return GetResourceString(nameof(ExpandTooltip)); }
        }
        public static string ToggleTooltip
        {
            get { return GetResourceString(nameof(ToggleTooltip)); }
        }

        public static string Dataset
        {
            get { return GetResourceString(nameof(Dataset)); }
        }
        /// <summary>
        /// nameof(File) gives "File". Only the member name is used, so no type called File is
        /// referred to or needed for the key.
        /// </summary>
        public static string File
        {
            get { return GetResourceString(nameof(File)); }
        }
        public static string Folder
        {
            get { return GetResourceString(nameof(Folder)); }
        }
        public static string InputData
        {
            get { return GetResourceString(nameof(InputData)); }
        }
        public static string LASDataset
        {
            get { return GetResourceString(nameof(LASDataset)); }
        }
        public static string Service
        {
            get { return GetResourceString(nameof(Service)); }
        }
        /// <summary>
        /// As with File and DateTime, the property name Table is what nameof returns, so the key is
        /// "Table".
        /// </summary>
        public static string Table
        {
            get { return GetResourceString(nameof(Table)); }
        }
        public static string Terrain
        {
            get { return GetResourceString(nameof(Terrain)); }
        }
        /// <summary>
        /// The key is "Confirmation". Reads from several threads each make their own call, and this
        /// getter adds no locking or shared state of its own.
        /// </summary>
        public static string Confirmation
        {
            get { return GetResourceString(nameof(Confirmation)); }
        }

        /// <summary>
        /// The key is exactly "RFxRasterInfo", with the lowercase x kept, because nameof copies the
        /// identifier character for character.
        /// </summary>
        public static string RFxRasterInfo
        {
            get { return GetResourceString(nameof(RFxRasterInfo)); }
        }

        public static string BuildStatsParams
        {
            get { return GetResourceString(nameof(BuildStatsParams)); }
        }

        public static string LoadTemplateRaster
        {
            get { return GetResourceString(nameof(LoadTemplateRaster)); }
        }

        /// <summary>
        /// Each Add… option and its …Desc partner are two properties with two keys, here
        /// "AddToCurrentMap" and "AddToCurrentMapDesc". The pairing is by name alone, and the code
        /// never derives one key from the other.
        /// </summary>
        public static string AddToCurrentMap
        {
            get { return GetResourceString(nameof(AddToCurrentMap)); }
        }
        public static string AddToCurrentMapDesc
        {
            get { return GetResourceString(nameof(AddToCurrentMapDesc)); }
        }
        public static string AddToNewMap
        {
            get { return GetResourceString(nameof(AddToNewMap)); }
        }
        public static string AddToNewMapDesc
        {
            get { return GetResourceString(nameof(AddToNewMapDesc)); }
        }
        public static string AddToNewScene
        {
            get { return GetResourceString(nameof(AddToNewScene)); }
        }
        public static string AddToNewSceneDesc
        {
            get { return GetResourceString(nameof(AddToNewSceneDesc)); }
        }
        /// <summary>
        /// The AddAsMosaic… keys differ from the AddTo… keys above. "AddAsMosaicToCurrentMap" and
        /// "AddToCurrentMap" are separate strings, not variants produced by code.
        /// </summary>
        public static string AddAsMosaicToCurrentMap
        {
            get { return GetResourceString(nameof(AddAsMosaicToCurrentMap)); }
        }
        public static string AddAsMosaicToCurrentMapDesc
        {
            get { return GetResourceString(nameof(AddAsMosaicToCurrentMapDesc)); }
        }
        public static string AddAsMosaicToNewMap
        {
            get { return GetResourceString(nameof(AddAsMosaicToNewMap)); }
        }
        public static string AddAsMosaicToNewMapDesc
        {
            get { return GetResourceString(nameof(AddAsMosaicToNewMapDesc)); }
        }
        public static string AddAsMosaicToNewScene
        {
            get { return GetResourceString(nameof(AddAsMosaicToNewScene)); }
        }
        public static string AddAsMosaicToNewSceneDesc
        {
            get { return GetResourceString(nameof(AddAsMosaicToNewSceneDesc)); }
        }
        /// <summary>
        /// "AddAsMosaicToNewLocalScene" and "AddAsMosaicToNewScene" are distinct keys. One is not
        /// built from the other by inserting a word.
        /// </summary>
        public static string AddAsMosaicToNewLocalScene
        {
            get { return GetResourceString(nameof(AddAsMosaicToNewLocalScene)); }
        }
        public static string AddAsMosaicToNewLocalSceneDesc
        {
            get { return GetResourceString(nameof(AddAsMosaicToNewLocalSceneDesc)); }
        }
        public static string AlwaysZoomToItemInMainMap
        {
            get { return GetResourceString(nameof(AlwaysZoomToItemInMainMap)); }
        }
        public static string AlwaysZoomToItemInMainMapDesc
        {
            get { return GetResourceString(nameof(AlwaysZoomToItemInMainMapDesc)); }
        }
        public static string DisplayField
        {
            get { return GetResourceString(nameof(DisplayField)); }
        }
        public static string DisplayFieldDesc
        {
            get { return GetResourceString(nameof(DisplayFieldDesc)); }
        }
        public static string FlashItem
        {
            get { return GetResourceString(nameof(FlashItem)); }
        }
        public static string FlashItemDesc
        {
            get { return GetResourceString(nameof(FlashItemDesc)); }
        }
        public static string ItemFunctions
        {
            get { return GetResourceString(nameof(ItemFunctions)); }
        }
        public static string ItemFunctionsDesc
        {
            get { return GetResourceString(nameof(ItemFunctionsDesc)); }
        }
        public static string Preview
        {
            get { return GetResourceString(nameof(Preview)); }
        }
        public static string ZoomToItem
        {
            get { return GetResourceString(nameof(ZoomToItem)); }
        }
        public static string ZoomToItemDesc
        {
            get { return GetResourceString(nameof(ZoomToItemDesc)); }
        }
        /// <summary>
        /// Active, Queued and Running each have a Desc partner. All six are plain lookups, so no
        /// state value is computed or checked here.
        /// </summary>
        public static string Active
        {
            get { return GetResourceString(nameof(Active)); }
        }
        public static string ActiveDesc
        {
            get { return GetResourceString(nameof(ActiveDesc)); }
        }
        public static string Queued
        {
            get { return GetResourceString(nameof(Queued)); }
        }
        public static string QueuedDesc
        {
            get { return GetResourceString(nameof(QueuedDesc)); }
        }
        public static string Running
        {
            get { return GetResourceString(nameof(Running)); }
        }
        public static string RunningDesc
        {
            get { return GetResourceString(nameof(RunningDesc)); }
        }
        /// <summary>
        /// The three Wizard…ButtonCaption keys are separate reads. This class does not decide which
        /// caption a button shows at any step.
        /// </summary>
        public static string WizardFinishButtonCaption
        {
            get { return GetResourceString(nameof(WizardFinishButtonCaption)); }
        }
        public static string WizardNextButtonCaption
        {
            get { return GetResourceString(nameof(WizardNextButtonCaption)); }
        }
        public static string WizardPreviousButtonCaption
        {
            get { return GetResourceString(nameof(WizardPreviousButtonCaption)); }
        }
        /// <summary>
        /// The key is "RAFailedToAddOutputToView" with its prefix intact. The same is true of
        /// "RAFailedToCreateHostedIS" below.
        /// </summary>
        public static string RAFailedToAddOutputToView
        {
            get { return GetResourceString(nameof(RAFailedToAddOutputToView)); }
        }
        public static string RAFailedToCreateHostedIS
        {
            get { return GetResourceString(nameof(RAFailedToCreateHostedIS)); }
        }

        public static string CompressionType
        {
            get { return GetResourceString(nameof(CompressionType)); }
        }
        public static string InputRasterDataset
        {
            get { return GetResourceString(nameof(InputRasterDataset)); }
        }
        public static string LoadRasterData
        {
            get { return GetResourceString(nameof(LoadRasterData)); }
        }
        /// <summary>
        /// C# strings are compared by exact characters, so the key "Cellsize" is not the same
        /// string as the "CellSize" part of "ExportCellSize". Whether GetResourceString ignores
        /// case is decided there, not here.
        /// </summary>
        public static string Cellsize
        {
            get { return GetResourceString(nameof(Cellsize)); }
        }
        public static string PixelType
        {
            get { return GetResourceString(nameof(PixelType)); }
        }
        public static string ScalePixelValue
        {
            get { return GetResourceString(nameof(ScalePixelValue)); }
        }
        public static string RendererSettings
        {
            get { return GetResourceString(nameof(RendererSettings)); }
        }
        public static string SpatialReferenceExpander
        {
            get { return GetResourceString(nameof(SpatialReferenceExpander)); }
        }

        public static string RasterProperties
        {
            get { return GetResourceString(nameof(RasterProperties)); }
        }
        public static string CompressionSettings
        {
            get { return GetResourceString(nameof(CompressionSettings)); }
        }

        /// <summary>
        /// Each option has a matching Tooltip property, such as "ForceRGB" with "ForceRGBTooltip".
        /// Adding an option means adding both properties if both strings are wanted.
        /// </summary>
        public static string ForceRGB
        {
            get { return GetResourceString(nameof(ForceRGB)); }
        }
        public static string ForceRGBTooltip
        {
            get { return GetResourceString(nameof(ForceRGBTooltip)); }
        }
        public static string UseColormap
        {
            get { return GetResourceString(nameof(UseColormap)); }
        }
        public static string UseColormapTooltip
        {
            get { return GetResourceString(nameof(UseColormapTooltip)); }
        }
        public static string UseRenderer
        {
            get { return GetResourceString(nameof(UseRenderer)); }
        }
        public static string UseRendererTooltip
        {
            get { return GetResourceString(nameof(UseRendererTooltip)); }
        }

        /// <summary>
        /// One property is declared per compression choice, each with its own key built from its
        /// name, here "ImageCompressionCCITT1D". A new choice needs one more property in this same
        /// one-line form.
        /// </summary>
        public static string ImageCompressionCCITT1D
        {
            get { return GetResourceString(nameof(ImageCompressionCCITT1D)); }
        }
        public static string ImageCompressionCCITTG3
        {
            get { return GetResourceString(nameof(ImageCompressionCCITTG3)); }
        }
        public static string ImageCompressionCCITTG4
        {
            get { return GetResourceString(nameof(ImageCompressionCCITTG4)); }
        }
        public static string ImageCompressionJPG
        {
            get { return GetResourceString(nameof(ImageCompressionJPG)); }
        }
        public static string ImageCompressionJPG2000
        {
            get { return GetResourceString(nameof(ImageCompressionJPG2000)); }
        }
        public static string ImageCompressionLZW
        {
            get { return GetResourceString(nameof(ImageCompressionLZW)); }
        }
        public static string ImageCompressionLZ77
        {
            get { return GetResourceString(nameof(ImageCompressionLZ77)); }
        }
        public static string ImageCompressionNone
        {
            get { return GetResourceString(nameof(ImageCompressionNone)); }
        }
        public static string ImageCompressionPackBits
        {
            get { return GetResourceString(nameof(ImageCompressionPackBits)); }
        }
        public static string ImageCompressionRLE
        {
            get { return GetResourceString(nameof(ImageCompressionRLE)); }
        }
        /// <summary>
        /// The key is "ImageCompressionLerc", with its mixed case kept exactly as in the
        /// identifier.
        /// </summary>
        public static string ImageCompressionLerc
        {
            get { return GetResourceString(nameof(ImageCompressionLerc)); }
        }
        public static string ImageCompressionYCbCr
        {
            get { return GetResourceString(nameof(ImageCompressionYCbCr)); }
        }
        public static string ImageCompressionDeflate
        {
            get { return GetResourceString(nameof(ImageCompressionDeflate)); }
        }
        public static string ImageCompressionPacked
        {
            get { return GetResourceString(nameof(ImageCompressionPacked)); }
        }
        public static string ImageCompressionSZIP
        {
            get { return GetResourceString(nameof(ImageCompressionSZIP)); }
        }
        public static string ImageCompressionBZ2
        {
            get { return GetResourceString(nameof(ImageCompressionBZ2)); }
        }
        public static string ImageCompressionLZF
        {
            get { return GetResourceString(nameof(ImageCompressionLZF)); }
        }
        public static string ImageCompressionBLOSC
        {
            get { return GetResourceString(nameof(ImageCompressionBLOSC)); }
        }
        public static string ImageCompressionMAFISC
        {
            get { return GetResourceString(nameof(ImageCompressionMAFISC)); }
        }
        public static string ImageCompressionLZ4
        {
            get { return GetResourceString(nameof(ImageCompressionLZ4)); }
        }
        public static string ImageCompressionBITSHUFFLE
        {
            get { return GetResourceString(nameof(ImageCompressionBITSHUFFLE)); }
        }
        public static string ImageCompressionZFP
        {
            get { return GetResourceString(nameof(ImageCompressionZFP)); }
        }
        public static string ImageCompressionZSTD
        {
            get { return GetResourceString(nameof(ImageCompressionZSTD)); }
        }
        public static string ImageCompressionBITGROOM
        {
            get { return GetResourceString(nameof(ImageCompressionBITGROOM)); }
        }
        /// <summary>
        /// "ImageCompressionZTD" and "ImageCompressionZSTD", declared just above, are two
        /// properties with two different keys. Each getter passes only its own name.
        /// </summary>
        public static string ImageCompressionZTD
        {
            get { return GetResourceString(nameof(ImageCompressionZTD)); }
        }
        public static string ImageCompressionJXL
        {
            get { return GetResourceString(nameof(ImageCompressionJXL)); }
        }

        /// <summary>
        /// "ImageCompressionWebP" and the later "ImageFormatWebP" are different keys, told apart
        /// only by the ImageCompression and ImageFormat prefixes. The same holds for the AVIF pair.
        /// </summary>
        public static string ImageCompressionWebP
        {
            get { return GetResourceString(nameof(ImageCompressionWebP)); }
        }

        public static string ImageCompressionQB3
        {
            get { return GetResourceString(nameof(ImageCompressionQB3)); }
        }

        public static string ImageCompressionAVIF
        {
            get { return GetResourceString(nameof(ImageCompressionAVIF)); }
        }

        /// <summary>
        /// "ImageCompressionDefault" is just another key. Nothing in this getter picks a
        /// compression or falls back to one.
        /// </summary>
        public static string ImageCompressionDefault
        {
            get { return GetResourceString(nameof(ImageCompressionDefault)); }
        }
        public static string ImageCompressionJPEGPNG
        {
            get { return GetResourceString(nameof(ImageCompressionJPEGPNG)); }
        }
        /// <summary>
        /// The ImageFormat… properties repeat the ImageCompression… pattern: one read-only static
        /// property per format, each passing its own identifier, here "ImageFormatBIL".
        /// </summary>
        public static string ImageFormatBIL
        {
            get { return GetResourceString(nameof(ImageFormatBIL)); }
        }
        public static string ImageFormatBIP
        {
            get { return GetResourceString(nameof(ImageFormatBIP)); }
        }
        public static string ImageFormatBMP
        {
            get { return GetResourceString(nameof(ImageFormatBMP)); }
        }
        public static string ImageFormatBSQ
        {
            get { return GetResourceString(nameof(ImageFormatBSQ)); }
        }
        public static string ImageFormatENVI
        {
            get { return GetResourceString(nameof(ImageFormatENVI)); }
        }
        public static string ImageFormatGIF
        {
            get { return GetResourceString(nameof(ImageFormatGIF)); }
        }
        public static string ImageFormatGRID
        {
            get { return GetResourceString(nameof(ImageFormatGRID)); }
        }
        public static string ImageFormatIMG
        {
            get { return GetResourceString(nameof(ImageFormatIMG)); }
        }
        public static string ImageFormatJP2
        {
            get { return GetResourceString(nameof(ImageFormatJP2)); }
        }
        public static string ImageFormatJPG
        {
            get { return GetResourceString(nameof(ImageFormatJPG)); }
        }
        public static string ImageFormatNITF
        {
            get { return GetResourceString(nameof(ImageFormatNITF)); }
        }
        public static string ImageFormatPNG
        {
            get { return GetResourceString(nameof(ImageFormatPNG)); }
        }
        public static string ImageFormatTIFF
        {
            get { return GetResourceString(nameof(ImageFormatTIFF)); }
        }
        /// <summary>
        /// "ImageFormatFGDB" and "ImageFormatSDE" are plain keys like the rest. No check is made on
        /// the format, because the getter only forwards its name.
        /// </summary>
        public static string ImageFormatFGDB
        {
            get { return GetResourceString(nameof(ImageFormatFGDB)); }
        }
        public static string ImageFormatSDE
        {
            get { return GetResourceString(nameof(ImageFormatSDE)); }
        }
        public static string ImageFormatCRF
        {
            get { return GetResourceString(nameof(ImageFormatCRF)); }
        }
        public static string ImageFormatMRF
        {
            get { return GetResourceString(nameof(ImageFormatMRF)); }
        }
        public static string ImageFormatNetCDF
        {
            get { return GetResourceString(nameof(ImageFormatNetCDF)); }
        }
        public static string ImageFormatZarr
        {
            get { return GetResourceString(nameof(ImageFormatZarr)); }
        }
        public static string ImageFormatWebP
        {
            get { return GetResourceString(nameof(ImageFormatWebP)); }
        }
        public static string ImageFormatAVIF
        {
            get { return GetResourceString(nameof(ImageFormatAVIF)); }
        }
        public static string ImageFormatJPEGXL
        {
            get { return GetResourceString(nameof(ImageFormatJPEGXL)); }
        }
        /// <summary>
        /// The key is "ImageFormatCOG". The ordering of these properties in the source has no
        /// effect, since each is looked up only when it is read.
        /// </summary>
        public static string ImageFormatCOG
        {
            get { return GetResourceString(nameof(ImageFormatCOG)); }
        }
        /// <summary>
        /// "Exporting", "Export", "ExportGeneralTab" and "ExportSettingsTab" are four separate
        /// keys, even though three of them begin with Export.
        /// </summary>
        public static string Exporting
        {
            get { return GetResourceString(nameof(Exporting)); }
        }
        public static string ExportPaneDisabledMessage
        {
            get { return GetResourceString(nameof(ExportPaneDisabledMessage)); }
        }
        public static string Export
        {
            get { return GetResourceString(nameof(Export)); }
        }
        public static string ExportGeneralTab
        {
            get { return GetResourceString(nameof(ExportGeneralTab)); }
        }
        public static string ExportSettingsTab
        {
            get { return GetResourceString(nameof(ExportSettingsTab)); }
        }
        public static string ExportOutputRasterDataset
        {
            get { return GetResourceString(nameof(ExportOutputRasterDataset)); }
        }
        public static string GeographicTransforms
        {
            get { return GetResourceString(nameof(GeographicTransforms)); }
        }
        /// <summary>
        /// The three ExportExtent… options and "ExportExtentBrowse" are separate reads. No extent
        /// logic runs here.
        /// </summary>
        public static string ExportExtentDefault
        {
            get { return GetResourceString(nameof(ExportExtentDefault)); }
        }
        public static string ExportExtentCurrent
        {
            get { return GetResourceString(nameof(ExportExtentCurrent)); }
        }
        public static string ExportExtentAsSpecifiedBelow
        {
            get { return GetResourceString(nameof(ExportExtentAsSpecifiedBelow)); }
        }
        public static string ExportExtentBrowse
        {
            get { return GetResourceString(nameof(ExportExtentBrowse)); }
        }
        public static string ExportMaintainExtent
        {
            get { return GetResourceString(nameof(ExportMaintainExtent)); }
        }
        public static string ExportMaintainExtentTooltip
        {
            get { return GetResourceString(nameof(ExportMaintainExtentTooltip)); }
        }
        public static string ExportClipInside
        {
            get { return GetResourceString(nameof(ExportClipInside)); }
        }
        public static string ExportClipOutside
        {
            get { return GetResourceString(nameof(ExportClipOutside)); }
        }
        /// <summary>
        /// "ExportCellSize", "ExportCellSizeX" and "ExportCellSizeY" differ only by the trailing X
        /// or Y, which is enough to make them distinct keys.
        /// </summary>
        public static string ExportCellSize
        {
            get { return GetResourceString(nameof(ExportCellSize)); }
        }
        public static string ExportCellSizeX
        {
            get { return GetResourceString(nameof(ExportCellSizeX)); }
        }
        public static string ExportCellSizeY
        {
            get { return GetResourceString(nameof(ExportCellSizeY)); }
        }
        public static string ExportOutputLocation
        {
            get { return GetResourceString(nameof(ExportOutputLocation)); }
        }
        public static string RasterSize
        {
            get { return GetResourceString(nameof(RasterSize)); }
        }
        /// <summary>
        /// "PromotePixelTypeMessage" is returned as is. Any values to insert into the message must
        /// be supplied by the caller, because the getter takes no arguments.
        /// </summary>
        public static string PromotePixelTypeMessage
        {
            get { return GetResourceString(nameof(PromotePixelTypeMessage)); }
        }
        public static string ClippingGeometry
        {
            get { return GetResourceString(nameof(ClippingGeometry)); }
        }
        public static string ClippingGeometryTooltip
        {
            get { return GetResourceString(nameof(ClippingGeometryTooltip)); }
        }
        public static string ClippingType
        {
            get { return GetResourceString(nameof(ClippingType)); }
        }
        public static string ClippingTypeTooltip
        {
            get { return GetResourceString(nameof(ClippingTypeTooltip)); }
        }
        public static string SnapRaster
        {
            get { return GetResourceString(nameof(SnapRaster)); }
        }
        public static string OutputFormat
        {
            get { return GetResourceString(nameof(OutputFormat)); }
        }
        /// <summary>
        /// "ParallelProcessingFactor" returns text, not a number. The getter makes no conversion
        /// and checks no range.
        /// </summary>
        public static string ParallelProcessingFactor
        {
            get { return GetResourceString(nameof(ParallelProcessingFactor)); }
        }
        public static string ProcessAsMultidimensional
        {
            get { return GetResourceString(nameof(ProcessAsMultidimensional)); }
        }
        public static string BuildMultidimensionalTranspose
        {
            get { return GetResourceString(nameof(BuildMultidimensionalTranspose)); }
        }
        public static string TileSize
        {
            get { return GetResourceString(nameof(TileSize)); }
        }
        /// <summary>
        /// "TileWidth" and "TileHeight" are two keys, apart from "TileSize" above. None is composed
        /// from another.
        /// </summary>
        public static string TileWidth
        {
            get { return GetResourceString(nameof(TileWidth)); }
        }
        public static string TileHeight
        {
            get { return GetResourceString(nameof(TileHeight)); }
        }
        public static string Resample
        {
            get { return GetResourceString(nameof(Resample)); }
        }
        public static string ResampleToolTip
        {
            get { return GetResourceString(nameof(ResampleToolTip)); }
        }
        public static string SourceType
        {
            get { return GetResourceString(nameof(SourceType)); }
        }
        /// <summary>
        /// "Pyramid", "PyramidLevels" and "PyramidBuild" are all distinct, and "PyramidBuild" is
        /// also a different key from "BuildPyramids" in the region at the top, even though the two
        /// names share their words.
        /// </summary>
        public static string Pyramid
        {
            get { return GetResourceString(nameof(Pyramid)); }
        }
        public static string PyramidLevels
        {
            get { return GetResourceString(nameof(PyramidLevels)); }
        }
        public static string PyramidBuild
        {
            get { return GetResourceString(nameof(PyramidBuild)); }
        }
        public static string SkipFirst
        {
            get { return GetResourceString(nameof(SkipFirst)); }
        }
        public static string ResamplingTechnique
        {
            get { return GetResourceString(nameof(ResamplingTechnique)); }
        }
        public static string Calculate
        {
            get { return GetResourceString(nameof(Calculate)); }
        }
        /// <summary>
        /// The key is exactly "StatsIgnoreVal", with the abbreviated form kept as in the
        /// identifier.
        /// </summary>
        public static string StatsIgnoreVal
        {
            get { return GetResourceString(nameof(StatsIgnoreVal)); }
        }
        public static string XSkipFactor
        {
            get { return GetResourceString(nameof(XSkipFactor)); }
        }
        /// <summary>
        /// "XSkipFactor" and "YSkipFactor" are independent keys. Each is read with its own
        /// GetResourceString call, and neither getter touches the other.
        /// </summary>
        public static string YSkipFactor
        {
            get { return GetResourceString(nameof(YSkipFactor)); }
        }
    }
}
