/*
 * Exposes read-only static string properties on RasterResources. Each property gets its text by
 * calling GetResourceString with one fixed key and an empty argument array. No property stores a
 * result, so every read goes back through GetResourceString and returns whatever it produces at
 * that moment. The properties share no state and have no required call order, so any of them can
 * be read at any time. Under the nullable context enabled below, each property is declared as a
 * non-nullable string, so the compiler does not ask callers to check for null.
 */
using System;

#nullable enable

namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
  // ReSharper disable InconsistentNaming
  internal partial class RasterResources
  {
    /// <summary>
    /// The key literal matches the property name, but the two are not linked: renaming the property
    /// leaves the key unchanged, and editing the literal changes which entry is read while every
    /// caller still compiles.
    /// </summary>
    public static string MultibandRaster
    {
      // The property has a getter and no setter, so callers cannot assign it, and nothing is
      // cached between reads.
      get
      {
        // Array.Empty<string>() returns one shared zero-length array, so this read allocates no
        // argument array and gives GetResourceString no values to insert into the text.
        return GetResourceString("MultibandRaster", Array.Empty<string>());
      }
    }

    /// <summary>
    /// MultidimensionalRaster and MultidimensionalRasterTitle are separate keys, so changing one
    /// entry leaves the other as it was.
    /// </summary>
    public static string MultidimensionalRaster
    {
      get
      {
        return GetResourceString("MultidimensionalRaster", Array.Empty<string>());
      }
    }

    /// <summary>
    /// This key is read through the same pattern as the rest; only the literal differs.
    /// </summary>
    public static string AddClassDialogTitle
    {
      get
      {
        return GetResourceString("AddClassDialogTitle", Array.Empty<string>());
      }
    }

    public static string MultidimensionalRasterTitle
    {
      get
      {
        return GetResourceString("MultidimensionalRasterTitle", Array.Empty<string>());
      }
    }

    public static string OutputConfiguration
    {
      get
      {
        return GetResourceString("OutputConfiguration", Array.Empty<string>());
      }
    }

    /// <summary>
    /// RetrievingVariablesMessage and RetrievingRecordsMsg further down are different keys with
    /// different suffixes, so pick the property by its exact name.
    /// </summary>
    public static string RetrievingVariablesMessage
    {
      get
      {
        return GetResourceString("RetrievingVariablesMessage", Array.Empty<string>());
      }
    }

    public static string SelectVariables
    {
      get
      {
        return GetResourceString("SelectVariables", Array.Empty<string>());
      }
    }

    public static string Variables
    {
      get
      {
        return GetResourceString("Variables", Array.Empty<string>());
      }
    }

    /// <summary>
    /// MDRasterLayerInputFile and CreatingMDRasterLayer share the MD prefix but are unrelated
    /// lookups.
    /// </summary>
    public static string MDRasterLayerInputFile
    {
      get
      {
        return GetResourceString("MDRasterLayerInputFile", Array.Empty<string>());
      }
    }

    public static string History
    {
      get
      {
        return GetResourceString("History", Array.Empty<string>());
      }
    }

    public static string ShowHistory
    {
      get
      {
        return GetResourceString("ShowHistory", Array.Empty<string>());
      }
    }

    /// <summary>
    /// CanceledRAJob, FailedRAJob, SucceededRAJob and TimedOutRAJob, together with InvalidRAJob
    /// further down, form one naming family. Each is its own key, so a new outcome needs a new
    /// property with its own literal.
    /// </summary>
    public static string CanceledRAJob
    {
      get
      {
        return GetResourceString("CanceledRAJob", Array.Empty<string>());
      }
    }

    public static string FailedRAJob
    {
      get
      {
        return GetResourceString("FailedRAJob", Array.Empty<string>());
      }
    }

    /// <summary>
    /// SubmittedToPortal sits among the RAJob keys but does not follow their suffix, so a search
    /// for RAJob will not find it.
    /// </summary>
    public static string SubmittedToPortal
    {
      get
      {
        return GetResourceString("SubmittedToPortal", Array.Empty<string>());
      }
    }

    public static string SucceededRAJob
    {
      get
      {
        return GetResourceString("SucceededRAJob", Array.Empty<string>());
      }
    }

    public static string TimedOutRAJob
    {
      get
      {
        return GetResourceString("TimedOutRAJob", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The two RasterOpt keys are read separately, and neither lookup depends on the other.
    /// </summary>
    public static string RasterOptAutoSwitchToImageSpace
    {
      get
      {
        return GetResourceString("RasterOptAutoSwitchToImageSpace", Array.Empty<string>());
      }
    }

    public static string RasterOptGroupImageSpace
    {
      get
      {
        return GetResourceString("RasterOptGroupImageSpace", Array.Empty<string>());
      }
    }

    /// <summary>
    /// Version and Title further down are short, general keys. Both are static members that return
    /// only resource text, and neither is tied to any object's version or title.
    /// </summary>
    public static string Version
    {
      get
      {
        return GetResourceString("Version", Array.Empty<string>());
      }
    }

    public static string Environments
    {
      get
      {
        return GetResourceString("Environments", Array.Empty<string>());
      }
    }

    public static string LearnMoreAboutMultidimension
    {
      get
      {
        return GetResourceString("LearnMoreAboutMultidimension", Array.Empty<string>());
      }
    }

    /// <summary>
    /// RasterFunctionsDesc and RFxHistoryDesc use different spellings for related terms, so the
    /// exact literal matters when the key is searched for or renamed.
    /// </summary>
    public static string RasterFunctionsDesc
    {
      get
      {
        return GetResourceString("RasterFunctionsDesc", Array.Empty<string>());
      }
    }

    public static string RFxHistoryDesc
    {
      get
      {
        return GetResourceString("RFxHistoryDesc", Array.Empty<string>());
      }
    }

    public static string CreatingMDRasterLayer
    {
      get
      {
        return GetResourceString("CreatingMDRasterLayer", Array.Empty<string>());
      }
    }

    public static string InvalidRAJob
    {
      get
      {
        return GetResourceString("InvalidRAJob", Array.Empty<string>());
      }
    }

    /// <summary>
    /// AddToNewLocalScene and AddToNewLocalSceneDesc follow the name-plus-Desc pairing used across
    /// this class. Each half is fetched by its own call, so the two entries can be changed
    /// independently.
    /// </summary>
    public static string AddToNewLocalScene
    {
      get
      {
        return GetResourceString("AddToNewLocalScene", Array.Empty<string>());
      }
    }

    public static string AddToNewLocalSceneDesc
    {
      get
      {
        return GetResourceString("AddToNewLocalSceneDesc", Array.Empty<string>());
      }
    }

    public static string ImportStatsHistogram
    {
      get
      {
        return GetResourceString("ImportStatsHistogram", Array.Empty<string>());
      }
    }

    public static string LearnMoreAboutRasterFunction
    {
      get
      {
        return GetResourceString("LearnMoreAboutRasterFunction", Array.Empty<string>());
      }
    }

    public static string UseLayerFromMap
    {
      get
      {
        return GetResourceString("UseLayerFromMap", Array.Empty<string>());
      }
    }

    /// <summary>
    /// CanceledLocalRFxRun is a different key from CanceledRAJob, even though both names start with
    /// Canceled.
    /// </summary>
    public static string CanceledLocalRFxRun
    {
      get
      {
        return GetResourceString("CanceledLocalRFxRun", Array.Empty<string>());
      }
    }

    public static string ClipOverviewsToFootprint
    {
      get
      {
        return GetResourceString("ClipOverviewsToFootprint", Array.Empty<string>());
      }
    }

    /// <summary>
    /// CompletedSuccessfully and CompletedWithWarnings are two separate keys. A caller picks one of
    /// them, because neither property looks at any outcome itself.
    /// </summary>
    public static string CompletedSuccessfully
    {
      get
      {
        return GetResourceString("CompletedSuccessfully", Array.Empty<string>());
      }
    }

    public static string CompletedWithWarnings
    {
      get
      {
        return GetResourceString("CompletedWithWarnings", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The prompt text comes back with no arguments, so anything that must be inserted into it has
    /// to be added by the caller.
    /// </summary>
    public static string ConfirmUndoableOperationPrompt
    {
      get
      {
        return GetResourceString("ConfirmUndoableOperationPrompt", Array.Empty<string>());
      }
    }

    public static string ModifyMosaicDataset
    {
      get
      {
        return GetResourceString("ModifyMosaicDataset", Array.Empty<string>());
      }
    }

    /// <summary>
    /// InspectRasterItems, SelectRasterItems and SelectRasters further down are three different
    /// keys with similar names.
    /// </summary>
    public static string InspectRasterItems
    {
      get
      {
        return GetResourceString("InspectRasterItems", Array.Empty<string>());
      }
    }

    public static string SelectRasterItems
    {
      get
      {
        return GetResourceString("SelectRasterItems", Array.Empty<string>());
      }
    }

    public static string Canceling
    {
      get
      {
        return GetResourceString("Canceling", Array.Empty<string>());
      }
    }

    public static string OutputWebItemOpts
    {
      get
      {
        return GetResourceString("OutputWebItemOpts", Array.Empty<string>());
      }
    }

    /// <summary>
    /// FeatureSelector, its Desc key and its DisabledTooltip key make a triple, and SegmentSelector
    /// below follows the same shape. GenericToolDisabledTooltip is a separate key with no tool name
    /// in it.
    /// </summary>
    public static string FeatureSelector
    {
      get
      {
        return GetResourceString("FeatureSelector", Array.Empty<string>());
      }
    }

    public static string FeatureSelectorDesc
    {
      get
      {
        return GetResourceString("FeatureSelectorDesc", Array.Empty<string>());
      }
    }

    public static string FeatureSelectorDisabledTooltip
    {
      get
      {
        return GetResourceString("FeatureSelectorDisabledTooltip", Array.Empty<string>());
      }
    }

    public static string GenericToolDisabledTooltip
    {
      get
      {
        return GetResourceString("GenericToolDisabledTooltip", Array.Empty<string>());
      }
    }

    /// <summary>
    /// LineTool and RectangleTool each have a name key and a Desc key but no DisabledTooltip key in
    /// this class.
    /// </summary>
    public static string LineTool
    {
      get
      {
        return GetResourceString("LineTool", Array.Empty<string>());
      }
    }

    public static string LineToolDesc
    {
      get
      {
        return GetResourceString("LineToolDesc", Array.Empty<string>());
      }
    }

    public static string SegmentSelector
    {
      get
      {
        return GetResourceString("SegmentSelector", Array.Empty<string>());
      }
    }

    public static string SegmentSelectorDesc
    {
      get
      {
        return GetResourceString("SegmentSelectorDesc", Array.Empty<string>());
      }
    }

    public static string SegmentSelectorDisabledTooltip
    {
      get
      {
        return GetResourceString("SegmentSelectorDisabledTooltip", Array.Empty<string>());
      }
    }

    public static string RectangleTool
    {
      get
      {
        return GetResourceString("RectangleTool", Array.Empty<string>());
      }
    }

    public static string RectangleToolDesc
    {
      get
      {
        return GetResourceString("RectangleToolDesc", Array.Empty<string>());
      }
    }

    /// <summary>
    /// RasterProxyFilesLocation returns only text. It does not resolve or check any path.
    /// </summary>
    public static string RasterProxyFilesLocation
    {
      get
      {
        return GetResourceString("RasterProxyFilesLocation", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The ImageSelector_ keys share a prefix with an underscore, which the other keys in this
    /// class do not use. Keep the underscore in the literal when adding siblings.
    /// </summary>
    public static string ImageSelector_ByAttribute
    {
      get
      {
        return GetResourceString("ImageSelector_ByAttribute", Array.Empty<string>());
      }
    }

    public static string ImageSelector_Visible
    {
      get
      {
        return GetResourceString("ImageSelector_Visible", Array.Empty<string>());
      }
    }

    public static string ImageSelector_MapView
    {
      get
      {
        return GetResourceString("ImageSelector_MapView", Array.Empty<string>());
      }
    }

    public static string ImageSelector_All
    {
      get
      {
        return GetResourceString("ImageSelector_All", Array.Empty<string>());
      }
    }

    public static string ImageSelector_Selection
    {
      get
      {
        return GetResourceString("ImageSelector_Selection", Array.Empty<string>());
      }
    }

    public static string ImageSelector_None
    {
      get
      {
        return GetResourceString("ImageSelector_None", Array.Empty<string>());
      }
    }

    public static string ImageSelector_Field
    {
      get
      {
        return GetResourceString("ImageSelector_Field", Array.Empty<string>());
      }
    }

    public static string ImageSelector_Custom
    {
      get
      {
        return GetResourceString("ImageSelector_Custom", Array.Empty<string>());
      }
    }

    /// <summary>
    /// ImageSelector_ExcludeOverviews and ExcludeOverviews further down are two distinct keys, so
    /// editing one entry does not change the text the other returns.
    /// </summary>
    public static string ImageSelector_ExcludeOverviews
    {
      get
      {
        return GetResourceString("ImageSelector_ExcludeOverviews", Array.Empty<string>());
      }
    }

    /// <summary>
    /// Start, EndOptional, StartDate and EndDate are four independent keys, and no property here
    /// relates them or checks their order.
    /// </summary>
    public static string Start
    {
      get
      {
        return GetResourceString("Start", Array.Empty<string>());
      }
    }

    public static string EndOptional
    {
      get
      {
        return GetResourceString("EndOptional", Array.Empty<string>());
      }
    }

    public static string StartDate
    {
      get
      {
        return GetResourceString("StartDate", Array.Empty<string>());
      }
    }

    public static string EndDate
    {
      get
      {
        return GetResourceString("EndDate", Array.Empty<string>());
      }
    }

    public static string More
    {
      get
      {
        return GetResourceString("More", Array.Empty<string>());
      }
    }

    public static string ExcludeOverviews
    {
      get
      {
        return GetResourceString("ExcludeOverviews", Array.Empty<string>());
      }
    }

    public static string SelectRasters
    {
      get
      {
        return GetResourceString("SelectRasters", Array.Empty<string>());
      }
    }

    /// <summary>
    /// NotAvailable, Available and Unavailable further down are three separate keys, and none of
    /// them is built from another.
    /// </summary>
    public static string NotAvailable
    {
      get
      {
        return GetResourceString("NotAvailable", Array.Empty<string>());
      }
    }

    public static string ByAreaOfInterest
    {
      get
      {
        return GetResourceString("ByAreaOfInterest", Array.Empty<string>());
      }
    }

    /// <summary>
    /// DisplayExtent and DisplayExtentDescription are paired by name only, and each is fetched by
    /// its own call.
    /// </summary>
    public static string DisplayExtent
    {
      get
      {
        return GetResourceString("DisplayExtent", Array.Empty<string>());
      }
    }

    /// <summary>
    /// Selected, SelectedDescription and ImageSelector_Selection are different keys. Choose by
    /// exact name rather than by meaning.
    /// </summary>
    public static string Selected
    {
      get
      {
        return GetResourceString("Selected", Array.Empty<string>());
      }
    }

    public static string VisibleDescription
    {
      get
      {
        return GetResourceString("VisibleDescription", Array.Empty<string>());
      }
    }

    public static string DisplayExtentDescription
    {
      get
      {
        return GetResourceString("DisplayExtentDescription", Array.Empty<string>());
      }
    }

    public static string AllDescription
    {
      get
      {
        return GetResourceString("AllDescription", Array.Empty<string>());
      }
    }

    public static string SelectedDescription
    {
      get
      {
        return GetResourceString("SelectedDescription", Array.Empty<string>());
      }
    }

    /// <summary>
    /// SelectItems and SelectItem further down differ by one letter, as do LockItems and LockItem.
    /// Each pair maps to two distinct entries, so a typo in the property name still compiles but
    /// returns the other text.
    /// </summary>
    public static string SelectItems
    {
      get
      {
        return GetResourceString("SelectItems", Array.Empty<string>());
      }
    }

    public static string SelectItemsDescription
    {
      get
      {
        return GetResourceString("SelectItemsDescription", Array.Empty<string>());
      }
    }

    public static string PropertiesDescription
    {
      get
      {
        return GetResourceString("PropertiesDescription", Array.Empty<string>());
      }
    }

    public static string LockItem
    {
      get
      {
        return GetResourceString("LockItem", Array.Empty<string>());
      }
    }

    public static string LockItemDescription
    {
      get
      {
        return GetResourceString("LockItemDescription", Array.Empty<string>());
      }
    }

    public static string SelectItem
    {
      get
      {
        return GetResourceString("SelectItem", Array.Empty<string>());
      }
    }

    public static string SelectItemDescription
    {
      get
      {
        return GetResourceString("SelectItemDescription", Array.Empty<string>());
      }
    }

    public static string LockItems
    {
      get
      {
        return GetResourceString("LockItems", Array.Empty<string>());
      }
    }

    public static string LockItemsDescription
    {
      get
      {
        return GetResourceString("LockItemsDescription", Array.Empty<string>());
      }
    }

    /// <summary>
    /// UnlockItems pairs with LockItems by name, but no property here has an UnlockItem key in the
    /// singular.
    /// </summary>
    public static string UnlockItems
    {
      get
      {
        return GetResourceString("UnlockItems", Array.Empty<string>());
      }
    }

    public static string UnlockItemsDescription
    {
      get
      {
        return GetResourceString("UnlockItemsDescription", Array.Empty<string>());
      }
    }

    /// <summary>
    /// ShowThumbnails and FieldsToDisplay return plain text and hold no setting values.
    /// </summary>
    public static string ShowThumbnails
    {
      get
      {
        return GetResourceString("ShowThumbnails", Array.Empty<string>());
      }
    }

    public static string FieldsToDisplay
    {
      get
      {
        return GetResourceString("FieldsToDisplay", Array.Empty<string>());
      }
    }

    public static string ConfigureResults
    {
      get
      {
        return GetResourceString("ConfigureResults", Array.Empty<string>());
      }
    }

    public static string ConfigureResultsDescription
    {
      get
      {
        return GetResourceString("ConfigureResultsDescription", Array.Empty<string>());
      }
    }

    public static string CreateMosaicLayer
    {
      get
      {
        return GetResourceString("CreateMosaicLayer", Array.Empty<string>());
      }
    }

    public static string CreateMosaicLayerDescription
    {
      get
      {
        return GetResourceString("CreateMosaicLayerDescription", Array.Empty<string>());
      }
    }

    public static string RefreshDescription
    {
      get
      {
        return GetResourceString("RefreshDescription", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The sort keys come in name and Desc pairs for SortBy, ascending and descending. Ascending
    /// and descending use the Desc suffix for their second key, while SortBy uses Description.
    /// </summary>
    public static string SortBy
    {
      get
      {
        return GetResourceString("SortBy", Array.Empty<string>());
      }
    }

    public static string SortByDescription
    {
      get
      {
        return GetResourceString("SortByDescription", Array.Empty<string>());
      }
    }

    public static string SortInAscendingOrder
    {
      get
      {
        return GetResourceString("SortInAscendingOrder", Array.Empty<string>());
      }
    }

    public static string SortInAscendingOrderDesc
    {
      get
      {
        return GetResourceString("SortInAscendingOrderDesc", Array.Empty<string>());
      }
    }

    public static string SortInDescendingOrder
    {
      get
      {
        return GetResourceString("SortInDescendingOrder", Array.Empty<string>());
      }
    }

    public static string SortInDescendingOrderDesc
    {
      get
      {
        return GetResourceString("SortInDescendingOrderDesc", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The Msg keys from here through NoItemsMatchedMsg also receive an empty argument array, so
    /// any count or name shown with them has to be added by the caller.
    /// </summary>
    public static string RetrievingRecordsMsg
    {
      get
      {
        return GetResourceString("RetrievingRecordsMsg", Array.Empty<string>());
      }
    }

    public static string QueryUVMsg
    {
      get
      {
        return GetResourceString("QueryUVMsg", Array.Empty<string>());
      }
    }

    public static string RowsScannedMsg
    {
      get
      {
        return GetResourceString("RowsScannedMsg", Array.Empty<string>());
      }
    }

    public static string ClickToScanMoreRows
    {
      get
      {
        return GetResourceString("ClickToScanMoreRows", Array.Empty<string>());
      }
    }

    public static string QueryingMsg
    {
      get
      {
        return GetResourceString("QueryingMsg", Array.Empty<string>());
      }
    }

    public static string SelectedItemsMsg
    {
      get
      {
        return GetResourceString("SelectedItemsMsg", Array.Empty<string>());
      }
    }

    public static string NoItemsMatchedMsg
    {
      get
      {
        return GetResourceString("NoItemsMatchedMsg", Array.Empty<string>());
      }
    }

    /// <summary>
    /// PickASingleValue and PickARangeOfValues are independent keys. Neither property checks or
    /// applies a value.
    /// </summary>
    public static string PickASingleValue
    {
      get
      {
        return GetResourceString("PickASingleValue", Array.Empty<string>());
      }
    }

    public static string PickARangeOfValues
    {
      get
      {
        return GetResourceString("PickARangeOfValues", Array.Empty<string>());
      }
    }

    /// <summary>
    /// GenericRestartAppMsg returns only text and does not trigger any restart.
    /// </summary>
    public static string GenericRestartAppMsg
    {
      get
      {
        return GetResourceString("GenericRestartAppMsg", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The four sketch tool keys each end in Desc, and no property in this class pairs them with a
    /// plain name key.
    /// </summary>
    public static string CircleSketchToolDesc
    {
      get
      {
        return GetResourceString("CircleSketchToolDesc", Array.Empty<string>());
      }
    }

    public static string LassoSketchToolDesc
    {
      get
      {
        return GetResourceString("LassoSketchToolDesc", Array.Empty<string>());
      }
    }

    public static string PointSketchToolDesc
    {
      get
      {
        return GetResourceString("PointSketchToolDesc", Array.Empty<string>());
      }
    }

    public static string PolygonSketchToolDesc
    {
      get
      {
        return GetResourceString("PolygonSketchToolDesc", Array.Empty<string>());
      }
    }

    public static string Title
    {
      get
      {
        return GetResourceString("Title", Array.Empty<string>());
      }
    }

    /// <summary>
    /// From CIG through SRRE, each odd-named key comes with a Desc key. The short key and its Desc
    /// key are read by separate calls, so one can change without the other.
    /// </summary>
    public static string CIG
    {
      get
      {
        return GetResourceString("CIG", Array.Empty<string>());
      }
    }

    public static string CIGDesc
    {
      get
      {
        return GetResourceString("CIGDesc", Array.Empty<string>());
      }
    }

    public static string CIRE
    {
      get
      {
        return GetResourceString("CIRE", Array.Empty<string>());
      }
    }

    public static string CIREDesc
    {
      get
      {
        return GetResourceString("CIREDesc", Array.Empty<string>());
      }
    }

    public static string GNDVI
    {
      get
      {
        return GetResourceString("GNDVI", Array.Empty<string>());
      }
    }

    public static string GNDVIDesc
    {
      get
      {
        return GetResourceString("GNDVIDesc", Array.Empty<string>());
      }
    }

    public static string MTVI2
    {
      get
      {
        return GetResourceString("MTVI2", Array.Empty<string>());
      }
    }

    public static string MTVI2Desc
    {
      get
      {
        return GetResourceString("MTVI2Desc", Array.Empty<string>());
      }
    }

    public static string NDVIRE
    {
      get
      {
        return GetResourceString("NDVIRE", Array.Empty<string>());
      }
    }

    public static string NDVIREDesc
    {
      get
      {
        return GetResourceString("NDVIREDesc", Array.Empty<string>());
      }
    }

    public static string RTVICore
    {
      get
      {
        return GetResourceString("RTVICore", Array.Empty<string>());
      }
    }

    public static string RTVICoreDesc
    {
      get
      {
        return GetResourceString("RTVICoreDesc", Array.Empty<string>());
      }
    }

    /// <summary>
    /// SR here and FrameSR further down are different keys, despite the shared letters.
    /// </summary>
    public static string SR
    {
      get
      {
        return GetResourceString("SR", Array.Empty<string>());
      }
    }

    public static string SRDesc
    {
      get
      {
        return GetResourceString("SRDesc", Array.Empty<string>());
      }
    }

    public static string SRRE
    {
      get
      {
        return GetResourceString("SRRE", Array.Empty<string>());
      }
    }

    public static string SRREDesc
    {
      get
      {
        return GetResourceString("SRREDesc", Array.Empty<string>());
      }
    }

    /// <summary>
    /// RedEdgeBandIndex returns text only. It is not a numeric index, and any number has to come
    /// from elsewhere.
    /// </summary>
    public static string RedEdgeBandIndex
    {
      get
      {
        return GetResourceString("RedEdgeBandIndex", Array.Empty<string>());
      }
    }

    /// <summary>
    /// NameAlreadyExistsMsg receives no arguments, so the conflicting name is not inserted by this
    /// property.
    /// </summary>
    public static string NameAlreadyExistsMsg
    {
      get
      {
        return GetResourceString("NameAlreadyExistsMsg", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The camera Desc keys for add, edit, export, import and remove are five separate lookups, one
    /// for each action.
    /// </summary>
    public static string AddCameraDesc
    {
      get
      {
        return GetResourceString("AddCameraDesc", Array.Empty<string>());
      }
    }

    public static string EditCameraDesc
    {
      get
      {
        return GetResourceString("EditCameraDesc", Array.Empty<string>());
      }
    }

    public static string ExportCameraDesc
    {
      get
      {
        return GetResourceString("ExportCameraDesc", Array.Empty<string>());
      }
    }

    public static string ImportCameraDesc
    {
      get
      {
        return GetResourceString("ImportCameraDesc", Array.Empty<string>());
      }
    }

    public static string RemoveCameraDesc
    {
      get
      {
        return GetResourceString("RemoveCameraDesc", Array.Empty<string>());
      }
    }

    /// <summary>
    /// RemoveCameraCnfMsg uses the Cnf abbreviation as it stands, so searches for the key must use
    /// that spelling.
    /// </summary>
    public static string RemoveCameraCnfMsg
    {
      get
      {
        return GetResourceString("RemoveCameraCnfMsg", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The camera result messages cover export disabled, failed and succeeded, import failed, and
    /// remove disabled and failed. No import-succeeded or remove-succeeded key exists among these
    /// properties.
    /// </summary>
    public static string ExportCamerasDisabledMsg
    {
      get
      {
        return GetResourceString("ExportCamerasDisabledMsg", Array.Empty<string>());
      }
    }

    public static string ExportCamerasFailedMsg
    {
      get
      {
        return GetResourceString("ExportCamerasFailedMsg", Array.Empty<string>());
      }
    }

    public static string ExportCamerasSucceededMsg
    {
      get
      {
        return GetResourceString("ExportCamerasSucceededMsg", Array.Empty<string>());
      }
    }

    public static string ImportCamerasFailedMsg
    {
      get
      {
        return GetResourceString("ImportCamerasFailedMsg", Array.Empty<string>());
      }
    }

    public static string RemoveCamerasDisabledMsg
    {
      get
      {
        return GetResourceString("RemoveCamerasDisabledMsg", Array.Empty<string>());
      }
    }

    public static string RemoveCamerasFailedMsg
    {
      get
      {
        return GetResourceString("RemoveCamerasFailedMsg", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The calibration and distortion keys from here to RadialDistances are plain labels with no
    /// arguments and no link between them.
    /// </summary>
    public static string Calibration
    {
      get
      {
        return GetResourceString("Calibration", Array.Empty<string>());
      }
    }

    public static string Distortion
    {
      get
      {
        return GetResourceString("Distortion", Array.Empty<string>());
      }
    }

    public static string RadialCoefficients
    {
      get
      {
        return GetResourceString("RadialCoefficients", Array.Empty<string>());
      }
    }

    public static string TangentialCoefficients
    {
      get
      {
        return GetResourceString("TangentialCoefficients", Array.Empty<string>());
      }
    }

    /// <summary>
    /// FocalLengthMicrons returns text only, and no unit conversion happens in this property.
    /// </summary>
    public static string FocalLengthMicrons
    {
      get
      {
        return GetResourceString("FocalLengthMicrons", Array.Empty<string>());
      }
    }

    public static string Available
    {
      get
      {
        return GetResourceString("Available", Array.Empty<string>());
      }
    }

    public static string Estimated
    {
      get
      {
        return GetResourceString("Estimated", Array.Empty<string>());
      }
    }

    /// <summary>
    /// FiducialCoordinates, FiducialFilmX, FiducialFilmY, FiducialInfoStatus and NumberOfFiducials
    /// are independent keys, so none of them returns a count or a coordinate value.
    /// </summary>
    public static string FiducialCoordinates
    {
      get
      {
        return GetResourceString("FiducialCoordinates", Array.Empty<string>());
      }
    }

    public static string FiducialFilmX
    {
      get
      {
        return GetResourceString("FiducialFilmX", Array.Empty<string>());
      }
    }

    public static string FiducialFilmY
    {
      get
      {
        return GetResourceString("FiducialFilmY", Array.Empty<string>());
      }
    }

    public static string FiducialInfoStatus
    {
      get
      {
        return GetResourceString("FiducialInfoStatus", Array.Empty<string>());
      }
    }

    public static string NumberOfFiducials
    {
      get
      {
        return GetResourceString("NumberOfFiducials", Array.Empty<string>());
      }
    }

    /// <summary>
    /// ResetFiducialsWarning only supplies text, and reading it resets nothing.
    /// </summary>
    public static string ResetFiducialsWarning
    {
      get
      {
        return GetResourceString("ResetFiducialsWarning", Array.Empty<string>());
      }
    }

    public static string Unavailable
    {
      get
      {
        return GetResourceString("Unavailable", Array.Empty<string>());
      }
    }

    /// <summary>
    /// AddNewCamera and AddNewCameraFailureMsg are separate keys. UpdateCameraFailureMsg has no
    /// matching UpdateCamera key here.
    /// </summary>
    public static string AddNewCamera
    {
      get
      {
        return GetResourceString("AddNewCamera", Array.Empty<string>());
      }
    }

    public static string AddSource
    {
      get
      {
        return GetResourceString("AddSource", Array.Empty<string>());
      }
    }

    public static string AddNewCameraFailureMsg
    {
      get
      {
        return GetResourceString("AddNewCameraFailureMsg", Array.Empty<string>());
      }
    }

    public static string UpdateCameraFailureMsg
    {
      get
      {
        return GetResourceString("UpdateCameraFailureMsg", Array.Empty<string>());
      }
    }

    public static string Cameras
    {
      get
      {
        return GetResourceString("Cameras", Array.Empty<string>());
      }
    }

    public static string DistortionModel
    {
      get
      {
        return GetResourceString("DistortionModel", Array.Empty<string>());
      }
    }

    public static string DistortionTable
    {
      get
      {
        return GetResourceString("DistortionTable", Array.Empty<string>());
      }
    }

    public static string RadialDistances
    {
      get
      {
        return GetResourceString("RadialDistances", Array.Empty<string>());
      }
    }

    public static string SourceData
    {
      get
      {
        return GetResourceString("SourceData", Array.Empty<string>());
      }
    }

    /// <summary>
    /// FrameSR, EOFile, FramesOrEO and DefineEOParsingInfoMsg use the SR and EO abbreviations as
    /// they stand.
    /// </summary>
    public static string FrameSR
    {
      get
      {
        return GetResourceString("FrameSR", Array.Empty<string>());
      }
    }

    public static string EOFile
    {
      get
      {
        return GetResourceString("EOFile", Array.Empty<string>());
      }
    }

    /// <summary>
    /// PerspectiveX, PerspectiveY and PerspectiveZ are three keys read independently, and they hold
    /// no coordinates.
    /// </summary>
    public static string PerspectiveX
    {
      get
      {
        return GetResourceString("PerspectiveX", Array.Empty<string>());
      }
    }

    public static string PerspectiveY
    {
      get
      {
        return GetResourceString("PerspectiveY", Array.Empty<string>());
      }
    }

    public static string PerspectiveZ
    {
      get
      {
        return GetResourceString("PerspectiveZ", Array.Empty<string>());
      }
    }

    public static string Frames
    {
      get
      {
        return GetResourceString("Frames", Array.Empty<string>());
      }
    }

    public static string ImagesFolder
    {
      get
      {
        return GetResourceString("ImagesFolder", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The frames and camera table messages cover success and two failure cases, each with its own
    /// key.
    /// </summary>
    public static string FramesAndCameraTablesGenerateSuccessMsg
    {
      get
      {
        return GetResourceString("FramesAndCameraTablesGenerateSuccessMsg", Array.Empty<string>());
      }
    }

    public static string FramesOrEO
    {
      get
      {
        return GetResourceString("FramesOrEO", Array.Empty<string>());
      }
    }

    public static string GenerateFramesTableFailedMsg
    {
      get
      {
        return GetResourceString("GenerateFramesTableFailedMsg", Array.Empty<string>());
      }
    }

    public static string WriteCameraTableFailedMsg
    {
      get
      {
        return GetResourceString("WriteCameraTableFailedMsg", Array.Empty<string>());
      }
    }

    /// <summary>
    /// AtLeastOneCameraNeededWarning and OneOrMoreCamerasFoundWarning return fixed text with no
    /// arguments, so no camera count is inserted.
    /// </summary>
    public static string AtLeastOneCameraNeededWarning
    {
      get
      {
        return GetResourceString("AtLeastOneCameraNeededWarning", Array.Empty<string>());
      }
    }

    public static string OneOrMoreCamerasFoundWarning
    {
      get
      {
        return GetResourceString("OneOrMoreCamerasFoundWarning", Array.Empty<string>());
      }
    }

    public static string DefineEOParsingInfoMsg
    {
      get
      {
        return GetResourceString("DefineEOParsingInfoMsg", Array.Empty<string>());
      }
    }

    public static string InitFiducialTblsProgressMsg
    {
      get
      {
        return GetResourceString("InitFiducialTblsProgressMsg", Array.Empty<string>());
      }
    }

    /// <summary>
    /// StripNum returns a label only.
    /// </summary>
    public static string StripNum
    {
      get
      {
        return GetResourceString("StripNum", Array.Empty<string>());
      }
    }

    /// <summary>
    /// OpenPyRFxFromEMD and OpeningCustomRFx are separate keys with unrelated suffixes.
    /// </summary>
    public static string OpenPyRFxFromEMD
    {
      get
      {
        return GetResourceString("OpenPyRFxFromEMD", Array.Empty<string>());
      }
    }

    public static string OpeningCustomRFx
    {
      get
      {
        return GetResourceString("OpeningCustomRFx", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The Import keys from ImportDatasourceType through ImportFromIS are separate lookups.
    /// MissingMDInfoError sits among them with an Error suffix instead.
    /// </summary>
    public static string ImportDatasourceType
    {
      get
      {
        return GetResourceString("ImportDatasourceType", Array.Empty<string>());
      }
    }

    public static string ImportFromFile
    {
      get
      {
        return GetResourceString("ImportFromFile", Array.Empty<string>());
      }
    }

    public static string ImportFromMD
    {
      get
      {
        return GetResourceString("ImportFromMD", Array.Empty<string>());
      }
    }

    public static string ImportVariablesDesc
    {
      get
      {
        return GetResourceString("ImportVariablesDesc", Array.Empty<string>());
      }
    }

    public static string MissingMDInfoError
    {
      get
      {
        return GetResourceString("MissingMDInfoError", Array.Empty<string>());
      }
    }

    public static string ImportFromIS
    {
      get
      {
        return GetResourceString("ImportFromIS", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The pyramid keys share the BuildPyramid or BuildPyramids prefix, but the singular and plural
    /// spellings differ between keys, so copy the exact literal when referencing one.
    /// </summary>
    public static string BuildPyramidPromptOpts
    {
      get
      {
        return GetResourceString("BuildPyramidPromptOpts", Array.Empty<string>());
      }
    }

    public static string BuildPyramidsAlways
    {
      get
      {
        return GetResourceString("BuildPyramidsAlways", Array.Empty<string>());
      }
    }

    public static string BuildPyramidsForDatasetTitle
    {
      get
      {
        return GetResourceString("BuildPyramidsForDatasetTitle", Array.Empty<string>());
      }
    }

    public static string BuildPyramidsNever
    {
      get
      {
        return GetResourceString("BuildPyramidsNever", Array.Empty<string>());
      }
    }

    public static string BuildPyramidsPrompt
    {
      get
      {
        return GetResourceString("BuildPyramidsPrompt", Array.Empty<string>());
      }
    }

    public static string BuildPyramidLearnMore
    {
      get
      {
        return GetResourceString("BuildPyramidLearnMore", Array.Empty<string>());
      }
    }

    public static string BuildPyramidsOpeningMessage
    {
      get
      {
        return GetResourceString("BuildPyramidsOpeningMessage", Array.Empty<string>());
      }
    }

    public static string BuildPyramidsPromptMessage
    {
      get
      {
        return GetResourceString("BuildPyramidsPromptMessage", Array.Empty<string>());
      }
    }

    public static string BuildPyramidUseChoiceAndDontPrompt
    {
      get
      {
        return GetResourceString("BuildPyramidUseChoiceAndDontPrompt", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The CalcStatsAndBuildPyramids keys are separate from both the pyramid-only and
    /// statistics-only keys, so a combined prompt needs its own entries rather than reusing either
    /// set.
    /// </summary>
    public static string CalcStatsAndBuildPyramidsForDatasetTitle
    {
      get
      {
        return GetResourceString("CalcStatsAndBuildPyramidsForDatasetTitle", Array.Empty<string>());
      }
    }

    public static string CalcStatsAndBuildPyramidsOpeningMessage
    {
      get
      {
        return GetResourceString("CalcStatsAndBuildPyramidsOpeningMessage", Array.Empty<string>());
      }
    }

    public static string CalcStatsAndBuildPyramidsPromptMessage
    {
      get
      {
        return GetResourceString("CalcStatsAndBuildPyramidsPromptMessage", Array.Empty<string>());
      }
    }

    /// <summary>
    /// This combined LearnMore key uses the full word Calculate, unlike the three CalcStats keys
    /// above it.
    /// </summary>
    public static string BuildPyramidsAndCalculateStatisticsLearnMore
    {
      get
      {
        return GetResourceString("BuildPyramidsAndCalculateStatisticsLearnMore", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The Message and Status variants for building pyramids and calculating statistics are two
    /// keys per step, fetched separately.
    /// </summary>
    public static string BuildingPyramidsMessage
    {
      get
      {
        return GetResourceString("BuildingPyramidsMessage", Array.Empty<string>());
      }
    }

    public static string BuildingPyramidsStatus
    {
      get
      {
        return GetResourceString("BuildingPyramidsStatus", Array.Empty<string>());
      }
    }

    public static string CalculatingStatisticsMessage
    {
      get
      {
        return GetResourceString("CalculatingStatisticsMessage", Array.Empty<string>());
      }
    }

    public static string CalculatingStatisticsStatus
    {
      get
      {
        return GetResourceString("CalculatingStatisticsStatus", Array.Empty<string>());
      }
    }

    /// <summary>
    /// The CalculateStatistics keys mirror the BuildPyramid set (PromptOpts, Always,
    /// ForDatasetTitle, Never, Prompt, LearnMore, OpeningMessage, PromptMessage,
    /// UseChoiceAndDontPrompt), but every one is its own key.
    /// </summary>
    public static string CalculateStatisticsPromptOpts
    {
      get
      {
        return GetResourceString("CalculateStatisticsPromptOpts", Array.Empty<string>());
      }
    }

    public static string CalculateStatisticsAlways
    {
      get
      {
        return GetResourceString("CalculateStatisticsAlways", Array.Empty<string>());
      }
    }

    public static string CalculateStatisticsForDatasetTitle
    {
      get
      {
        return GetResourceString("CalculateStatisticsForDatasetTitle", Array.Empty<string>());
      }
    }

    public static string CalculateStatisticsNever
    {
      get
      {
        return GetResourceString("CalculateStatisticsNever", Array.Empty<string>());
      }
    }

    public static string CalculateStatisticsPrompt
    {
      get
      {
        return GetResourceString("CalculateStatisticsPrompt", Array.Empty<string>());
      }
    }

    public static string CalculateStatisticsLearnMore
    {
      get
      {
        return GetResourceString("CalculateStatisticsLearnMore", Array.Empty<string>());
      }
    }

    public static string CalculateStatisticsOpeningMessage
    {
      get
      {
        return GetResourceString("CalculateStatisticsOpeningMessage", Array.Empty<string>());
      }
    }

    public static string CalculateStatisticsPromptMessage
    {
      get
      {
        return GetResourceString("CalculateStatisticsPromptMessage", Array.Empty<string>());
      }
    }

    public static string CalculateStatisticsUseChoiceAndDontPrompt
    {
      get
      {
        return GetResourceString("CalculateStatisticsUseChoiceAndDontPrompt", Array.Empty<string>());
      }
    }

    /// <summary>
    /// CreateCopy returns text only and copies nothing.
    /// </summary>
    public static string CreateCopy
    {
      get
      {
        return GetResourceString("CreateCopy", Array.Empty<string>());
      }
    }

    /// <summary>
    /// Horizontal and Vertical are independent keys, read by separate calls like every other
    /// property in this class.
    /// </summary>
    public static string Horizontal
    {
      get
      {
        return GetResourceString("Horizontal", Array.Empty<string>());
      }
    }

    public static string Vertical
    {
      get
      {
        return GetResourceString("Vertical", Array.Empty<string>());
      }
    }
  }
}
