/*
 * Maps TIN, terrain and LAS renderer objects to string keys and maps those keys back to CIM types.
 * It sorts the keys into renderer families and builds the symbolizer view model for a key. It also
 * turns LAS and TIN numeric codes into localized display text, and reads or rewrites the LAS point
 * filter of the layer most recently selected in the active table of contents. The string keys link
 * the methods: GetRendererTypeStringFromRenderer produces them, partly through the two lookup
 * dictionaries, and the family predicates, the type lookup and the view-model factory consume
 * them. Filter and intensity-modulation changes edit CIM objects in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.Symbology;
using ArcGIS.Desktop.Internal.DatasourceEditors.Analyst3D;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Analyst3D
{
	/// <summary>
	/// The class keeps no per-call state. Its shared data are the two lookup dictionaries and the
	/// RendererType constants. The methods compare against their own string literals rather than
	/// those constants, so the constant values, the dictionary values and the literals must stay
	/// identical character for character.
	/// </summary>
	internal static class SurfaceLayerUtils
    {
        /// <summary>
        /// Returns true only when both renderers fall into the same one of four families: unique
        /// value, simple, color ramp or contour. The test is by family, so any two objects that are
        /// both CIMTinUniqueValueRenderer instances count as the same, whatever their concrete
        /// types. A pair outside all four families returns false even when both objects share a
        /// concrete type, and so does a null on either side, because `is` is false for null.
        /// </summary>
        internal static bool AreRendererTypesSame(CIMTinRenderer rendererA, CIMTinRenderer rendererB)
        {
            if (!(rendererA is CIMTinUniqueValueRenderer && rendererB is CIMTinUniqueValueRenderer) && !(rendererA is CIMTinSimpleRenderer && rendererB is CIMTinSimpleRenderer)
                && !(rendererA is CIMTinColorRampRenderer && rendererB is CIMTinColorRampRenderer) && !(rendererA is CIMTinContourRenderer && rendererB is CIMTinContourRenderer))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Produces the string key for a renderer. Branches are tested top to bottom and the first
        /// `is` match wins, so if one listed type derives from another, the earlier test decides
        /// its key. Some branches add a suffix taken from the renderer's own settings, so one CIM
        /// type can give several keys.
        /// </summary>
        internal static string GetRendererTypeStringFromRenderer(CIMTinRenderer tinRenderer)
        {
            string rendererTypeString;

            if (tinRenderer is CIMTinNodeRenderer)
            {
                rendererTypeString = "CIMTinNodeRenderer";
            }
            else if (tinRenderer is CIMTinNodeElevationRenderer)
            {
                rendererTypeString = "CIMTinNodeElevationRenderer";
            }
            else if (tinRenderer is CIMTerrainPointElevationRenderer)
            {
                rendererTypeString = "CIMTerrainPointElevationRenderer";
            }
            else if (tinRenderer is CIMTerrainPointAttributeGraduatedRenderer)
            {
                rendererTypeString = "CIMTerrainPointAttributeGraduatedRenderer";
            }
            else if (tinRenderer is CIMLASPointElevationRenderer)
            {
                rendererTypeString = "CIMLASPointElevationRenderer";
            }
            else if (tinRenderer is CIMTinNodeValueRenderer)
            {
                rendererTypeString = "CIMTinNodeValueRenderer";
            }
            else if (tinRenderer is CIMTerrainPointAttributeUniqueRenderer)
            {
                rendererTypeString = "CIMTerrainPointAttributeUniqueRenderer";
            }
            else if (tinRenderer is CIMLASUniqueValueRenderer lasUniqueRenderer)
            {
                // The key depends on the renderer's Attribute, looked up in
                // LASAttributeStringDict, whose keys are single bits. For example, an Attribute of
                // 0x20 yields the ClassCode key. A combined value such as 0x3, or any value
                // without an entry, yields null rather than a generic key.
                rendererTypeString = (LASAttributeStringDict.TryGetValue(lasUniqueRenderer.Attribute, out var uniqueRendererString)) ? uniqueRendererString : null;
            }
            else if (tinRenderer is CIMLASStretchRenderer lasStretchRenderer)
            {
                // Stretch renderers are keyed by StretchSourceInput.StretchAttribute through
                // LASStretchAttributeStringDict. StretchSourceInput must be set, since a null one
                // throws here. An attribute with no entry yields null.
                rendererTypeString = (LASStretchAttributeStringDict.TryGetValue(lasStretchRenderer.StretchSourceInput.StretchAttribute, out var stretchRendererString)) ? stretchRendererString : null;
            }
            else if (tinRenderer is CIMTinEdgeRenderer)
            {
                rendererTypeString = "CIMTinEdgeRenderer";
            }
            else if (tinRenderer is CIMTinBreaklineRenderer)
            {
                rendererTypeString = "CIMTinBreaklineRenderer";
            }
            else if (tinRenderer is CIMTinFaceRenderer)
            {
                rendererTypeString = "CIMTinFaceRenderer";
            }
            else if (tinRenderer is CIMTerrainDirtyAreaRenderer)
            {
                rendererTypeString = "CIMTerrainDirtyAreaRenderer";
            }
            else if (tinRenderer is CIMTinFaceClassBreaksRenderer tinColorRamRenderer)
            {
                // Face class-breaks renderers share one CIM type, so the cursor type picks the
                // key. Height becomes the Elevation key, Aspect and Slope keep their names, and
                // any other cursor yields null.
                switch (tinColorRamRenderer.CursorType)
                {
                    case TerrainDrawCursorType.Height:
                        rendererTypeString = "CIMTinFaceClassBreaksRenderer_Elevation";
                        break;
                    case TerrainDrawCursorType.Aspect:
                        rendererTypeString = "CIMTinFaceClassBreaksRenderer_Aspect";
                        break;
                    case TerrainDrawCursorType.Slope:
                        rendererTypeString = "CIMTinFaceClassBreaksRenderer_Slope";
                        break;
                    default:
                        rendererTypeString = null;
                        break;
                }
            }
            else if (tinRenderer is CIMTinFaceValueRenderer)
            {
                rendererTypeString = "CIMTinFaceValueRenderer";
            }
            else if (tinRenderer is CIMTinContourRenderer)
            {
                rendererTypeString = "CIMTinContourRenderer";
            }
            else
            {
                // Unlisted renderer types, and a null renderer, end here. The predicates and the
                // view-model factory treat a null key as matching nothing.
                rendererTypeString = null;
            }
            return rendererTypeString;
        }

        /// <summary>
        /// Reverses the key mapping to the CIM type behind a key. Many keys collapse onto one type:
        /// every LAS unique-value key, every LAS stretch key and the three face class-breaks keys
        /// lose their attribute or cursor here. Matching is exact and case-sensitive, as with any
        /// C# string switch. An unknown key or null gives null.
        /// </summary>
        internal static Type GetRendererTypeFromRendererTypeString(string rendererTypeString)
        {
            Type type;

            switch (rendererTypeString)
            {
                case "CIMTinNodeRenderer":
                    type = typeof(CIMTinNodeRenderer);
                    break;
                case "CIMTinNodeElevationRenderer":
                    type = typeof(CIMTinNodeElevationRenderer);
                    break;
                case "CIMTerrainPointElevationRenderer":
                    type = typeof(CIMTerrainPointElevationRenderer);
                    break;
                case "CIMTerrainPointAttributeGraduatedRenderer":
                    type = typeof(CIMTerrainPointAttributeGraduatedRenderer);
                    break;
                case "CIMLASPointElevationRenderer":
                    type = typeof(CIMLASPointElevationRenderer);
                    break;
                case "CIMTinNodeValueRenderer":
                    type = typeof(CIMTinNodeValueRenderer);
                    break;
                case "CIMTerrainPointAttributeUniqueRenderer":
                    type = typeof(CIMTerrainPointAttributeUniqueRenderer);
                    break;
                // This group also accepts keys that GetRendererTypeStringFromRenderer never
                // returns, such as the plain CIMLASUniqueValueRenderer key and the GpsTime, color
                // and Z variants, because LASAttributeStringDict has no entries for them.
                case "CIMLASUniqueValueRenderer_Intensity":
                case "CIMLASUniqueValueRenderer_ReturnNumber":
                case "CIMLASUniqueValueRenderer_NumberOfReturns":
                case "CIMLASUniqueValueRenderer_ScanDirectionFlag":
                case "CIMLASUniqueValueRenderer_EdgeOfFlightLine":
                case "CIMLASUniqueValueRenderer_ClassCode":
                case "CIMLASUniqueValueRenderer_ScanAngleRank":
                case "CIMLASUniqueValueRenderer_UserData":
                case "CIMLASUniqueValueRenderer_PointSourceID":
                case "CIMLASUniqueValueRenderer_GpsTime ":
                case "CIMLASUniqueValueRenderer_ColorRed":
                case "CIMLASUniqueValueRenderer_ColorGreen":
                case "CIMLASUniqueValueRenderer_ColorBlue":
                case "CIMLASUniqueValueRenderer_ColorRGB":
                case "CIMLASUniqueValueRenderer_Z":
                case "CIMLASUniqueValueRenderer":
                    type = typeof(CIMLASUniqueValueRenderer);
                    break;
                case "CIMLASStretchRenderer_GpsTime ":
                case "CIMLASStretchRenderer_NearInfrared":
                case "CIMLASStretchRenderer_ScanAngleRank":
                case "CIMLASStretchRenderer_Intensity":
                case "CIMLASStretchRenderer_ColorRed":
                case "CIMLASStretchRenderer_ColorGreen":
                case "CIMLASStretchRenderer_ColorBlue":
                case "CIMLASStretchRenderer_ColorRGB":
                case "CIMLASStretchRenderer_Elevation":
                    type = typeof(CIMLASStretchRenderer);
                    break;
                case "CIMTinEdgeRenderer":
                    type = typeof(CIMTinEdgeRenderer);
                    break;
                case "CIMTinBreaklineRenderer":
                    type = typeof(CIMTinBreaklineRenderer);
                    break;
                case "CIMTinFaceRenderer":
                    type = typeof(CIMTinFaceRenderer);
                    break;
                case "CIMTerrainDirtyAreaRenderer":
                    type = typeof(CIMTerrainDirtyAreaRenderer);
                    break;
                case "CIMTinFaceClassBreaksRenderer_Slope":
                case "CIMTinFaceClassBreaksRenderer_Elevation":
                case "CIMTinFaceClassBreaksRenderer_Aspect":
                    type = typeof(CIMTinFaceClassBreaksRenderer);
                    break;
                case "CIMTinFaceValueRenderer":
                    type = typeof(CIMTinFaceValueRenderer);
                    break;
                case "CIMTinContourRenderer":
                    type = typeof(CIMTinContourRenderer);
                    break;
                default:
                    type = null;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Returns the localized name of a LAS classification code. Codes 0 through 22 each have
        /// their own resource string, 23 through 63 read as Reserved, and 64 and above read as
        /// UserDefined. For example, 40 gives Reserved and 100 gives UserDefined. A negative code
        /// passes the first test but matches no case, so the result is an empty string.
        /// </summary>
        internal static string LASStandardClassCodeName(int version, int pointRecordFormat, int classCode)
        {
            string className = String.Empty;

            // Codes at or below this bound go through the switch. The bound equals the highest
            // code that has its own case below.
            int maxPredefinedClass = 22;
            if (classCode <= maxPredefinedClass)
            {
                switch (classCode)
                {
                    case 0:
                        className = LocalResources.LASClassCodeRes.NeverClassified;
                        break;
                    case 1:
                        className = LocalResources.LASClassCodeRes.Unclassified;
                        break;
                    case 2:
                        className = LocalResources.LASClassCodeRes.Ground;
                        break;
                    case 3:
                        className = LocalResources.LASClassCodeRes.LowVegetation;
                        break;
                    case 4:
                        className = LocalResources.LASClassCodeRes.MediumVegetation;
                        break;
                    case 5:
                        className = LocalResources.LASClassCodeRes.HighVegetation;
                        break;
                    case 6:
                        className = LocalResources.LASClassCodeRes.Building;
                        break;
                    case 7:
                        className = LocalResources.LASClassCodeRes.LowPointNoise;
                        break;
                    case 8:
                        className = LocalResources.LASClassCodeRes.ModelKeyPoint;
                        break;
                    case 9:
                        className = LocalResources.LASClassCodeRes.Water;
                        break;
                    case 10:
                        className = LocalResources.LASClassCodeRes.Rail;
                        break;
                    case 11:
                        className = LocalResources.LASClassCodeRes.RoadSurface;
                        break;
                    case 12:
                        className = LocalResources.LASClassCodeRes.OverlapPoints;
                        break;
                    case 13:
                        className = LocalResources.LASClassCodeRes.WireGuardShield;
                        break;
                    case 14:
                        className = LocalResources.LASClassCodeRes.WireConductorPhase;
                        break;
                    case 15:
                        className = LocalResources.LASClassCodeRes.TransmissionTower;
                        break;
                    case 16:
                        className = LocalResources.LASClassCodeRes.WireStructureConnector;
                        break;
                    case 17:
                        className = LocalResources.LASClassCodeRes.BridgeDeck;
                        break;
                    case 18:
                        className = LocalResources.LASClassCodeRes.HighNoise;
                        break;
                    case 19:
                        className = LocalResources.LASClassCodeRes.OverheadStructure;
                        break;
                    case 20:
                        className = LocalResources.LASClassCodeRes.IgnoredGround;
                        break;
                    case 21:
                        className = LocalResources.LASClassCodeRes.Snow;
                        break;
                    case 22:
                        className = LocalResources.LASClassCodeRes.TemporalExclusion;
                        break;
                }
            }
            else
            {
                className = classCode <= 63 ? LocalResources.LASClassCodeRes.Reserved : LocalResources.LASClassCodeRes.UserDefined;
            }

            return className;
        }

        /// <summary>
        /// Extension lookup that prefers a custom label set over the standard names. A null
        /// dictionary makes the `?.` expression null, which is not equal to true, so it falls
        /// through to the standard name just as a missing key does. The value -1 is passed for the
        /// version and record-format arguments.
        /// </summary>
        internal static string GetLasClassLabel(this Dictionary<int, Internal.Analyst3D.LasCustomization.Data.ClassLabel> labelSetDictionary, int classCode)
        {
            if (labelSetDictionary?.TryGetValue(classCode, out var customLabel) == true)
            {
                return GetLasClassLabel(customLabel);
            }

            return LASStandardClassCodeName(-1, -1, classCode);
        }

        /// <summary>
        /// Uses the custom label text, passed through SanitizeClassLabel, when that text is neither
        /// null nor empty. Otherwise it falls back to the standard name for the label's ClassId.
        /// The dictionary overload above routes every found entry here.
        /// </summary>
        internal static string GetLasClassLabel(this Internal.Analyst3D.LasCustomization.Data.ClassLabel customLabel)
        {
            if (!string.IsNullOrEmpty(customLabel.Label))
            {
                return Internal.Analyst3D.LasCustomization.LasSchemaUtilities.SanitizeClassLabel(customLabel.Label);
            }

            return LASStandardClassCodeName(-1, -1, customLabel.ClassId);
        }

        /// <summary>
        /// Return codes 1 through 15 become their own decimal text; for example, 3 gives "3". Codes
        /// 256 through 259 map to the Last, Single, First of Many and Last of Many resources.
        /// Anything else, including 0 and 16 through 255, gives an empty string.
        /// </summary>
        internal static string LASReturnString(int returnCode)
        {
            string returnString = String.Empty;
            if ((returnCode >= 1) && (returnCode <= 15))
            {
                returnString = string.Format("{0}", returnCode);
            }
            else
            {
                switch (returnCode)
                {
                    case 256:
                        returnString = LocalResources.LASReturnRes.Last;
                        break;
                    case 257:
                        returnString = LocalResources.LASReturnRes.Single;
                        break;
                    case 258:
                        returnString = LocalResources.LASReturnRes.FirstOfMany;
                        break;
                    case 259:
                        returnString = LocalResources.LASReturnRes.LastOfMany;
                        break;
                }
            }

            return returnString;
        }

        /// <summary>
        /// Only the single flag values 2, 4, 8 and 16 have names. Zero, combinations such as 6 (2
        /// plus 4) and any other value return an empty string, so a combined flag value has to be
        /// split into its bits before each one can be named.
        /// </summary>
        internal static string LASClassFlagString(int classFlagValue)
        {
            string classFlagString = String.Empty;
            switch (classFlagValue)
            {
                case 2:
                    classFlagString = LocalResources.LASClassFlagRes.Synthetic;
                    break;
                case 4:
                    classFlagString = LocalResources.LASClassFlagRes.KeyPoint;
                    break;
                case 8:
                    classFlagString = LocalResources.LASClassFlagRes.Withheld;
                    break;
                case 16:
                    classFlagString = LocalResources.LASClassFlagRes.Overlap;
                    break;
            }

            return classFlagString;
        }

        /// <summary>
        /// Codes 0 through 18 each map to a TIN surface-type resource string. Unlike the LAS
        /// helpers, any other code, negative ones included, returns the UnknownSurfaceType text
        /// instead of an empty string.
        /// </summary>
        internal static string GetSFTypeString(int surfaceType)
        {
            string surfaceTypeString = String.Empty;
            switch (surfaceType)
            {
                case 0:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinContour;
                    break;
                case 1:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinHardLine;
                    break;
                case 2:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinHardClip;
                    break;
                case 3:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinHardErase;
                    break;
                case 4:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinHardReplace;
                    break;
                case 5:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinHardValueFill;
                    break;
                case 6:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinZLessHardLine;
                    break;
                case 7:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinZLessHardClip;
                    break;
                case 8:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinZLessHardErase;
                    break;
                case 9:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinSoftLine;
                    break;
                case 10:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinSoftClip;
                    break;
                case 11:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinSoftErase;
                    break;
                case 12:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinSoftReplace;
                    break;
                case 13:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinSoftValueFill;
                    break;
                case 14:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinZLessSoftLine;
                    break;
                case 15:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinZLessContour;
                    break;
                case 16:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinZLessSoftClip;
                    break;
                case 17:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinZLessSoftErase;
                    break;
                case 18:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.esriTinMassPoint;
                    break;
                default:
                    surfaceTypeString = LocalResources.TINSurfaceTypeRes.UnknownSurfaceType;
                    break;
            }

            return surfaceTypeString;
        }

        /// <summary>
        /// The verbose flag picks the longer description resource over the short name for each of
        /// the five known choices. Any other enum value is formatted with string.Format, which
        /// prints the enum member name, or its number if the value is undefined.
        /// </summary>
        internal static string LASFilterPredefinedString(LasPointFilterChoice predefinedType, bool verbose)
        {
            string predefinedTypeString = String.Empty;
            switch (predefinedType)
            {
                case LasPointFilterChoice.allPoints:
                    predefinedTypeString = verbose ? LocalResources.LASFilterPredefined.AllPointsDescription : LocalResources.LASFilterPredefined.AllPoints;
                    break;
                case LasPointFilterChoice.ground:
                    predefinedTypeString = verbose ? LocalResources.LASFilterPredefined.GroundDescription : LocalResources.LASFilterPredefined.Ground;
                    break;
                case LasPointFilterChoice.nonGround:
                    predefinedTypeString = verbose ? LocalResources.LASFilterPredefined.NonGroundDescription : LocalResources.LASFilterPredefined.NonGround;
                    break;
                case LasPointFilterChoice.firstReturnPoints:
                    predefinedTypeString = verbose ? LocalResources.LASFilterPredefined.FirstReturnPointsDescription : LocalResources.LASFilterPredefined.FirstReturnPoints;
                    break;
                case LasPointFilterChoice.customFilters:
                    predefinedTypeString = verbose ? LocalResources.LASFilterPredefined.CustomFiltersDescription : LocalResources.LASFilterPredefined.CustomFilters;
                    break;
                default:
                    predefinedTypeString = string.Format("{0}", predefinedType);
                    break;
            }

            return predefinedTypeString;
        }

        /// <summary>
        /// Fetches the icon for a filter choice from the WPF application resources by key. The `as`
        /// cast gives null when the resource is missing or is not an ImageSource. Choices outside
        /// the five cases also return null, so callers must allow a null icon. Application.Current
        /// must exist when this runs.
        /// </summary>
        internal static System.Windows.Media.ImageSource LASFilterPredefinedIcon(LasPointFilterChoice predefinedType)
        {
            System.Windows.Media.ImageSource lasPointFilterIcon = null;
            switch (predefinedType)
            {
                case LasPointFilterChoice.allPoints:
                    lasPointFilterIcon = System.Windows.Application.Current.Resources["LasAllPoints32"] as System.Windows.Media.ImageSource;
                    break;
                case LasPointFilterChoice.ground:
                    lasPointFilterIcon = System.Windows.Application.Current.Resources["LasEditGround32"] as System.Windows.Media.ImageSource;
                    break;
                case LasPointFilterChoice.nonGround:
                    lasPointFilterIcon = System.Windows.Application.Current.Resources["LasNonGround32"] as System.Windows.Media.ImageSource;
                    break;
                case LasPointFilterChoice.firstReturnPoints:
                    lasPointFilterIcon = System.Windows.Application.Current.Resources["LasReturnFirst32"] as System.Windows.Media.ImageSource;
                    break;
                case LasPointFilterChoice.customFilters:
                    lasPointFilterIcon = System.Windows.Application.Current.Resources["LasFilterPredefined32"] as System.Windows.Media.ImageSource;
                    break;
            }
            return lasPointFilterIcon;
        }

        /// <summary>
        /// Replaces the LAS point filter on the most recently selected layer with one of the
        /// predefined filters, then writes the layer definition back. Custom filters are not built
        /// here. The layer must be a LAS dataset layer, or the method returns without change. When
        /// the dataset's statistics are up to date, the ground and non-ground filters include only
        /// class codes that occur in the data.
        /// </summary>
        internal static async Task UpdateLasFilter(LasPointFilterChoice filterType)
        {
            // The custom choice opens the LAS filter property page for all selected layers and
            // returns without touching any filter, so no CIM definition is read for it.
            if (filterType == LasPointFilterChoice.customFilters)
            {
                var selectedLayers = Analyst3DModule.MappingInternal.ActiveTOC.SelectedLayers;
                Analyst3DModule.MappingInternal.ShowLayerProperties(new List<Layer>(Analyst3DModule.MappingInternal.ActiveTOC.SelectedLayers), null, "esri_analyst3D_layerLASFilterPropertyPage", true);
                return;
            }

            Layer selectedLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
            // With no selected layer there is nothing to update, and the method returns without an
            // error.
            if (selectedLayer == null)
            {
                return;
            }

            // baseLayer and lasDatasetLayer are the same object. Setting the filter on the cast
            // reference below therefore also changes baseLayer, which is what gets passed to
            // UpdateLayerDefinitions at the end.
            CIMBaseLayer baseLayer = await ((IInternalLayer)selectedLayer).QueryCIMDefinitionAsync();            
            CIMLASDatasetLayer lasDatasetLayer = baseLayer as CIMLASDatasetLayer;
            // Any layer whose definition is not a LAS dataset layer is left unchanged.
            if (lasDatasetLayer == null)
            {
                return;
            }

            var lasFilter = lasDatasetLayer.LASDatasetFilter;

            // Skips the write when the layer already carries the filter the all-points path would
            // produce: no class codes, no returns, and flags equal to the value assigned below.
            // Both arrays must be non-null and empty, because a null array makes the `?.Length ==
            // 0` test false. The flags are masked with Int32.MaxValue, which clears the sign bit
            // before the comparison.
            if ((filterType == LasPointFilterChoice.allPoints) && (lasFilter != null))
            {
                if (lasFilter.ClassCodes?.Length == 0)
                {
                    if (lasFilter.Returns?.Length == 0 && (lasFilter.ClassFlags & Int32.MaxValue) == 23)
                    {
                        // this is already a filter for all points. nothing to do
                        return;
                    }
                }
            }

            // A layer with no filter gets a new one, so every path below can assign its arrays and
            // flags unconditionally.
            if (lasFilter == null)
            {
                lasFilter = new LasFilter();
            }

            // These defaults are used when statistics are not read or when Item6 is absent:
            // version code 10, record format 0 and no up-to-date statistics. Only the ground and
            // non-ground choices read statistics; the other choices keep these values.
            List<int> newFilterReturns = new List<int>();
            List<int> newFilterCodes = new List<int>();        
            int lasFileVersion = 10;
            int lasFilePointDataRecordFormat = 0;
            bool hasUpToDateStatistics = false;
            int[] classCodesInData = null;
            bool bClassCodesInDataContains2 = false;
            bool bClassCodesInDataContains8 = false;
            List<int> classCodesInDataList = null;
         
            // Statistics are read for the dataset behind the selected layer's URI. Item1 supplies
            // the class codes found in the data, and Item6 supplies the version, format and
            // freshness values.
            if (filterType == LasPointFilterChoice.ground || filterType == LasPointFilterChoice.nonGround)
            {
                string baseLayerDataSource = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer.URI;
                try
                {
                    Tuple<int[], int[], int[], int[], double[], int[], int> lasStatsAndFilter = await Analyst3DModule.Analyst3DService.GetLASStatsAndFilter(baseLayerDataSource);

                    classCodesInData = lasStatsAndFilter.Item1;

                    //[0]: las version, [1]: minor version, [2]: record format
                    if (lasStatsAndFilter.Item6 != null)
                    {
                        if (lasStatsAndFilter.Item6[0] > 0)
                        {
                            // The version is packed as major times ten plus minor, so major 1 and
                            // minor 4 give 14. When the major number is zero, the default of 10
                            // stays.
                            lasFileVersion = lasStatsAndFilter.Item6[0] * 10 + lasStatsAndFilter.Item6[1];
                        }
                        lasFilePointDataRecordFormat = lasStatsAndFilter.Item6[2];
                        // A non-zero fourth entry of Item6 marks the statistics as up to date.
                        // Without it, the class codes from Item1 are ignored below.
                        bool upToDate = lasStatsAndFilter.Item6[3] != 0;
                        hasUpToDateStatistics = upToDate;
                    }
                }
                catch (COMException e)
                {
                    // COM failures from the statistics call are converted by the module's
                    // Translate and rethrown, so callers see the translated exception rather than
                    // the COMException.
                    throw Analyst3DModule.Translate(e);
                }

                // With stale or missing statistics the list is empty and both contains-flags stay
                // false. The switch below then relies on hasUpToDateStatistics, not on the list,
                // to decide whether to include codes it cannot verify.
                classCodesInDataList = (hasUpToDateStatistics && classCodesInData != null) ? classCodesInData.ToList<int>() : new List<int>();
                if (hasUpToDateStatistics)
                {
                    bClassCodesInDataContains2 = classCodesInDataList.Contains<int>(2);
                    bClassCodesInDataContains8 = classCodesInDataList.Contains<int>(8);
                }
            }

            switch (filterType)
            {
                case LasPointFilterChoice.ground:
                    // With up-to-date statistics, only those of codes 2 and 8 that actually occur
                    // are added, so a dataset containing neither gets an empty class-code list.
                    // Without up-to-date statistics, both codes are added.
                    if (!hasUpToDateStatistics || bClassCodesInDataContains2)
                    {
                        newFilterCodes.Add(2);
                    }
                    if (!hasUpToDateStatistics || bClassCodesInDataContains8)
                    {
                        newFilterCodes.Add(8);
                    }
                    break;
                case LasPointFilterChoice.nonGround:
                {
                    // For 1.1 files only classes 0-31 are valid. For 1.4 files we
                    // need to check the point record format, if it is 6 through
                    // 10 then all 256 classes are valid.
                    int maxClassCode = 31;
                    // A version code of 14 with record format 6 allows codes 0 through 255, and so
                    // does the default code 10. Codes 12 and 13 stay at 0 through 31. Without
                    // statistics, the 0 through 31 range adds 30 codes (32 minus codes 2 and 8),
                    // and the 0 through 255 range adds 254.
                    if ((lasFileVersion == 10) || (lasFileVersion == 14 && lasFilePointDataRecordFormat >= 6 && lasFilePointDataRecordFormat <= 10))
                    {
                        maxClassCode = 255;
                    }
                    // Every code in range is tested, and codes 2 and 8 are left out, so the
                    // non-ground and ground filters never share a class code.
                    for (int newClassCode = 0; newClassCode <= maxClassCode; newClassCode++)
                    {
                        // Skip ground points
                        if (newClassCode == 2)
                        {
                            continue;
                        }
                        if (newClassCode == 8)
                        {
                            continue;
                        }

                        // If there's no statistics, we cannot know what class codes
                        // exist, we have to assume all classes can appear
                        if (!hasUpToDateStatistics || classCodesInDataList.Contains(newClassCode))
                        {
                            newFilterCodes.Add(newClassCode);
                        }
                    }
                }
                    break;
                case LasPointFilterChoice.firstReturnPoints:
                    // First-return points are selected through the return list alone, using the
                    // value 1, with an empty class-code list.
                    newFilterReturns.Add(1);
                    break;
                // All points needs no codes and no returns. The empty arrays and the flag value
                // below form the filter that the early-exit check above recognizes.
                case LasPointFilterChoice.allPoints:                    
                    break;
            }

            // Every path replaces the class codes, returns and flags together, so values from a
            // previous filter never carry over into the new one.
            lasFilter.ClassCodes = newFilterCodes.ToArray();
            lasFilter.Returns = newFilterReturns.ToArray();
            lasFilter.ClassFlags = 23;

            lasDatasetLayer.LASDatasetFilter = lasFilter;

            // Passes the edited CIM definition, now holding the new filter, to the module for the
            // selected layer.
            await Analyst3DModule.UpdateLayerDefinitions(selectedLayer, baseLayer, true);
        }

        /// <summary>
        /// Returns the filter stored on the CIM definition of the most recently selected layer. A
        /// null result can mean that no layer is selected, that the layer is not a LAS dataset
        /// layer, or that the layer has no filter set, and callers cannot tell these cases apart.
        /// </summary>
        internal static async Task<LasFilter> CurrentLasPointFilter()
        {
            Layer selectedLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
            if (selectedLayer == null)
            {
                return null;
            }

            CIMLASDatasetLayer curLASDatasetLayer = await ((IInternalLayer)selectedLayer).QueryCIMDefinitionAsync() as CIMLASDatasetLayer;
            if (curLASDatasetLayer == null)
            {
                return null;
            }

            return curLASDatasetLayer.LASDatasetFilter;
        }
        /// <summary>
        /// Treats a key as a point renderer when it is a node, terrain-point or LAS point key, one
        /// of the LAS unique-value keys listed here, or one of the LAS stretch keys. A null key
        /// compares unequal to every entry and returns false. These lists are written out by hand,
        /// so a new key must be added to each predicate that should accept it, as well as to the
        /// mapping methods and the factory.
        /// </summary>
        public static Boolean IsPointRenderer(string renderer)
        {
            if (string.Compare(renderer, "CIMTinNodeRenderer", true) == 0 ||
                string.Compare(renderer, "CIMTinNodeElevationRenderer", true) == 0 ||
                string.Compare(renderer, "CIMTerrainPointElevationRenderer", true) == 0 ||
                string.Compare(renderer, "CIMTerrainPointAttributeGraduatedRenderer", true) == 0 ||
                string.Compare(renderer, "CIMLASPointElevationRenderer", true) == 0 ||
                string.Compare(renderer, "CIMTinNodeValueRenderer", true) == 0 ||
                string.Compare(renderer, "CIMTerrainPointAttributeUniqueRenderer", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer_Intensity", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer_ClassCode", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer_ReturnNumber", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer_EdgeOfFlightLine", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer_NumberOfReturns", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer_PointSourceID", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer_ScanAngleRank", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer_ScanDirectionFlag", true) == 0 ||
                string.Compare(renderer, "CIMLASUniqueValueRenderer_UserData", true) == 0 ||
                string.Compare(renderer, "CIMLASStretchRenderer_Intensity") == 0 ||
                string.Compare(renderer, "CIMLASStretchRenderer_ColorRGB") == 0 ||
                string.Compare(renderer, "CIMLASStretchRenderer_ColorRed") == 0 ||
                string.Compare(renderer, "CIMLASStretchRenderer_ColorGreen") == 0 ||
                string.Compare(renderer, "CIMLASStretchRenderer_ColorBlue") == 0 ||
                string.Compare(renderer, "CIMLASStretchRenderer_GpsTime ") == 0 ||
                string.Compare(renderer, "CIMLASStretchRenderer_NearInfrared") == 0 ||
                string.Compare(renderer, "CIMLASStretchRenderer_ScanAngleRank") == 0 ||
                string.Compare(renderer, "CIMLASStretchRenderer_Elevation") == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for the TIN edge and breakline keys, compared without regard to case. Everything
        /// else, null included, is false.
        /// </summary>
        public static Boolean IsEdgeRenderer(string renderer)
        {
            if (string.Compare(renderer, "CIMTinEdgeRenderer", true) == 0 ||
                string.Compare(renderer, "CIMTinBreaklineRenderer", true) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The surface renderers are the face-based keys: plain faces, terrain dirty areas, the
        /// three face class-breaks variants and face unique values. The comparison ignores case.
        /// </summary>
        public static Boolean IsSurfaceRenderer(string renderer)
        {
            if (string.Compare(renderer, "CIMTinFaceRenderer", true) == 0 ||
                string.Compare(renderer, "CIMTerrainDirtyAreaRenderer", true) == 0 ||
                string.Compare(renderer, "CIMTinFaceClassBreaksRenderer_Elevation", true) == 0 ||
                string.Compare(renderer, "CIMTinFaceClassBreaksRenderer_Aspect", true) == 0 ||
                string.Compare(renderer, "CIMTinFaceClassBreaksRenderer_Slope", true) == 0 ||
                string.Compare(renderer, "CIMTinFaceValueRenderer", true) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the TIN contour key counts, compared without regard to case.
        /// </summary>
        public static Boolean IsContourRenderer(string renderer)
        {
            if (string.Compare(renderer, "CIMTinContourRenderer", true) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests the renderer object rather than a key. It is true for the three LAS renderer types
        /// and false for null.
        /// </summary>
        public static Boolean IsLASRenderer(CIMTinRenderer renderer)
        {
            if (renderer is CIMLASPointElevationRenderer || renderer is CIMLASUniqueValueRenderer || renderer is CIMLASStretchRenderer)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The unique-value keys here include the TIN breakline and face-value keys as well as the
        /// node, terrain-point and LAS unique-value keys. This family therefore cuts across the
        /// point, edge and surface predicates, and one key can satisfy two of them. The comparison
        /// ignores case.
        /// </summary>
        public static Boolean IsUniqueValueRenderer(string rendererType)
        {
            if (String.Compare(rendererType, "CIMTinNodeValueRenderer", true) == 0
                || String.Compare(rendererType, "CIMTinFaceValueRenderer", true) == 0
                || String.Compare(rendererType, "CIMTinBreaklineRenderer", true) == 0
                || String.Compare(rendererType, "CIMTerrainPointAttributeUniqueRenderer", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_Intensity", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ClassCode", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ReturnNumber", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_EdgeOfFlightLine", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_NumberOfReturns", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_PointSourceID", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ScanAngleRank", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ScanDirectionFlag", true) == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_UserData", true) == 0
            )
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// The simple family holds the edge, face, node and terrain dirty-area keys. These are the
        /// same four keys that CreateRendererViewModelFromRendererType pairs with the simple
        /// symbolizer view model.
        /// </summary>
        public static Boolean IsSimpleRenderer(string rendererType)
        {
            if (String.Compare(rendererType, "CIMTinEdgeRenderer", true) == 0
                || String.Compare(rendererType, "CIMTinFaceRenderer", true) == 0
                || String.Compare(rendererType, "CIMTinNodeRenderer", true) == 0
                || String.Compare(rendererType, "CIMTerrainDirtyAreaRenderer", true) == 0
            )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the symbolizer view model for a key, choosing a simple, class-breaks,
        /// unique-value, stretch or contour model with the matching CIM type argument. Matching
        /// uses String.Compare without an ignore-case flag, so it is case-sensitive, unlike most of
        /// the predicates above. Keys must be passed exactly as GetRendererTypeStringFromRenderer
        /// or the RendererType constants give them. An unknown key returns null.
        /// </summary>
        public static SymbolizerViewModelBase CreateRendererViewModelFromRendererType(string rendererType, SurfaceLayer surfaceLayer)
        {
            if (String.Compare(rendererType, "CIMTinNodeRenderer") == 0)
            {
                return new SurfaceLayerSimpleSymbolizerViewModel<CIMTinNodeRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTinNodeElevationRenderer") == 0)
            {
                return new SurfaceLayerClassBreaksSymbolizerViewModel<CIMTinNodeElevationRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTerrainPointElevationRenderer") == 0)
            {
                return new SurfaceLayerClassBreaksSymbolizerViewModel<CIMTerrainPointElevationRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTerrainPointAttributeGraduatedRenderer") == 0)
            {
                return new SurfaceLayerClassBreaksSymbolizerViewModel<CIMTerrainPointAttributeGraduatedRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMLASPointElevationRenderer") == 0)
            {
                return new SurfaceLayerClassBreaksSymbolizerViewModel<CIMLASPointElevationRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTinNodeValueRenderer") == 0)
            {
                return new SurfaceLayerUniqueValueSymbolizerViewModel<CIMTinNodeValueRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTerrainPointAttributeUniqueRenderer") == 0)
            {
                return new SurfaceLayerUniqueValueSymbolizerViewModel<CIMTerrainPointAttributeUniqueRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMLASStretchRenderer_Intensity") == 0
                || String.Compare(rendererType, "CIMLASStretchRenderer_ColorRGB") == 0
                || String.Compare(rendererType, "CIMLASStretchRenderer_ColorRed") == 0
                || String.Compare(rendererType, "CIMLASStretchRenderer_ColorGreen") == 0
                || String.Compare(rendererType, "CIMLASStretchRenderer_ColorBlue") == 0
                || String.Compare(rendererType, "CIMLASStretchRenderer_GpsTime ") == 0
                || String.Compare(rendererType, "CIMLASStretchRenderer_NearInfrared") == 0
                || String.Compare(rendererType, "CIMLASStretchRenderer_ScanAngleRank") == 0
                || String.Compare(rendererType, "CIMLASStretchRenderer_Elevation") == 0
                )
            {
                // Every LAS stretch key, whatever its attribute, gets the same non-generic stretch
                // view model. Only the layer is passed in, not the attribute.
                return new LASStretchSymbolizerViewModel(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMLASUniqueValueRenderer") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ReturnNumber") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_NumberOfReturns") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ScanDirectionFlag") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_EdgeOfFlightLine") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ClassCode") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ScanAngleRank") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_UserData") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_PointSourceID") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_GpsTime ") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ColorRed") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ColorGreen") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ColorBlue") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_ColorRGB") == 0
                || String.Compare(rendererType, "CIMLASUniqueValueRenderer_Z") == 0
                )
            {
                // All LAS unique-value keys share one view model typed on
                // CIMLASUniqueValueRenderer. The attribute part of the key does not change the
                // model chosen.
                return new SurfaceLayerUniqueValueSymbolizerViewModel<CIMLASUniqueValueRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTinEdgeRenderer") == 0)
            {
                return new SurfaceLayerSimpleSymbolizerViewModel<CIMTinEdgeRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTinBreaklineRenderer") == 0)
            {
                // The breakline key gets the unique-value model, which matches
                // IsUniqueValueRenderer, although IsEdgeRenderer also accepts this key.
                return new SurfaceLayerUniqueValueSymbolizerViewModel<CIMTinBreaklineRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTinFaceRenderer") == 0)
            {
                return new SurfaceLayerSimpleSymbolizerViewModel<CIMTinFaceRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTerrainDirtyAreaRenderer") == 0)
            {
                return new SurfaceLayerSimpleSymbolizerViewModel<CIMTerrainDirtyAreaRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTinFaceClassBreaksRenderer_Elevation") == 0
                || String.Compare(rendererType, "CIMTinFaceClassBreaksRenderer_Aspect") == 0
                || String.Compare(rendererType, "CIMTinFaceClassBreaksRenderer_Slope") == 0
            )
            {
                // The three face class-breaks keys share one view model, and the cursor part of
                // the key is not passed on.
                return new SurfaceLayerClassBreaksSymbolizerViewModel<CIMTinFaceClassBreaksRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTinFaceValueRenderer") == 0)
            {
                return new SurfaceLayerUniqueValueSymbolizerViewModel<CIMTinFaceValueRenderer>(surfaceLayer);
            }
            else if (String.Compare(rendererType, "CIMTinContourRenderer") == 0)
            {
                return new SurfaceLayerContourSymbolizerViewModel<CIMTinContourRenderer>(surfaceLayer);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the legend group index where the given renderer's entries begin. It builds the
        /// layer's legend group mapping and takes the first context, in the mapping's order, whose
        /// RendererIndex matches. It returns -1 for a null layer or when no context matches.
        /// </summary>
        public static async Task<int> GetRendererFirstLegendGroupIndex(SurfaceLayer selectedSurfaceLayer, int rendererIndex)
        {
            if (selectedSurfaceLayer == null)
                return -1;
            
            var mapping = await SurfaceLayerInternalUtils.CreateLegendGroupMapping(selectedSurfaceLayer);
            var ctx = mapping.LegendGroupContexts.FirstOrDefault(l => l.RendererIndex == rendererIndex);
            return ctx?.LegendGroupIndex ?? -1;
        }

        /// <summary>
        /// Marked obsolete. The renderer array is ignored, and the call forwards to the
        /// two-argument overload with the same layer and index.
        /// </summary>
        [Obsolete]
        public static Task<int> GetRendererFirstLegendGroupIndex(SurfaceLayer selectedSurfaceLayer, CIMTinRenderer[] tinRendererArray, int rendererIndex)
        {
            return GetRendererFirstLegendGroupIndex(selectedSurfaceLayer, rendererIndex);
        }

        /// <summary>
        /// Maps single-bit LAS attribute values to unique-value keys for
        /// GetRendererTypeStringFromRenderer. Each key is one bit from 0x1 to 0x100, so an
        /// Attribute that combines bits has no entry.
        /// </summary>
        public static ReadOnlyDictionary<int, string> LASAttributeStringDict = new Dictionary<int, string>
        {
            { 0x1, "CIMLASUniqueValueRenderer_Intensity" },
            { 0x2, "CIMLASUniqueValueRenderer_ReturnNumber" },
            { 0x4, "CIMLASUniqueValueRenderer_NumberOfReturns" },
            { 0x8, "CIMLASUniqueValueRenderer_ScanDirectionFlag" },
            { 0x10, "CIMLASUniqueValueRenderer_EdgeOfFlightLine" },
            { 0x20, "CIMLASUniqueValueRenderer_ClassCode" },
            { 0x40, "CIMLASUniqueValueRenderer_ScanAngleRank" },
            { 0x80, "CIMLASUniqueValueRenderer_UserData" },
            { 0x100, "CIMLASUniqueValueRenderer_PointSourceID" },
        }.AsReadOnly();

        /// <summary>
        /// Maps stretch attributes to stretch keys for GetRendererTypeStringFromRenderer. Each
        /// value must match the literals in the type switch, the predicates and the factory
        /// exactly, spacing included, or a key produced here will not be recognized elsewhere.
        /// </summary>
        public static ReadOnlyDictionary<LASStretchAttribute, string> LASStretchAttributeStringDict = new Dictionary<LASStretchAttribute, string>
        {
            { LASStretchAttribute.GpsTime, "CIMLASStretchRenderer_GpsTime " },
            { LASStretchAttribute.NearInfrared, "CIMLASStretchRenderer_NearInfrared" },
            { LASStretchAttribute.ScanAngleRank, "CIMLASStretchRenderer_ScanAngleRank" },
            { LASStretchAttribute.Intensity, "CIMLASStretchRenderer_Intensity" },
            { LASStretchAttribute.Blue, "CIMLASStretchRenderer_ColorBlue" },
            { LASStretchAttribute.Green, "CIMLASStretchRenderer_ColorGreen" },
            { LASStretchAttribute.Red, "CIMLASStretchRenderer_ColorRed" },
            {LASStretchAttribute.RGB, "CIMLASStretchRenderer_ColorRGB" },
            { LASStretchAttribute.Elevation, "CIMLASStretchRenderer_Elevation" },
        }.AsReadOnly();

        /// <summary>
        /// Named constants for the renderer keys. Their values equal the literals used in the
        /// methods, and changing one here without changing those literals breaks the match between
        /// them.
        /// </summary>
        public static class RendererType
        {
            public const string TinNodeRenderer = "CIMTinNodeRenderer";
            public const string TinNodeElevationRenderer = "CIMTinNodeElevationRenderer";
            public const string TerrainPointElevationRenderer = "CIMTerrainPointElevationRenderer";
            public const string TerrainPointAttributeGraduatedRenderer = "CIMTerrainPointAttributeGraduatedRenderer";
            public const string LASPointElevationRenderer = "CIMLASPointElevationRenderer";
            public const string TinNodeValueRenderer = "CIMTinNodeValueRenderer";
            public const string TerrainPointAttributeUniqueRenderer = "CIMTerrainPointAttributeUniqueRenderer";
            public const string LASUniqueValueRenderer = "CIMLASUniqueValueRenderer";
            public const string LASUniqueValueRenderer_Intensity = "CIMLASUniqueValueRenderer_Intensity";
            public const string LASUniqueValueRenderer_ReturnNumber = "CIMLASUniqueValueRenderer_ReturnNumber";
            public const string LASUniqueValueRenderer_NumberOfReturns = "CIMLASUniqueValueRenderer_NumberOfReturns";
            public const string LASUniqueValueRenderer_ScanDirectionFlag = "CIMLASUniqueValueRenderer_ScanDirectionFlag";
            public const string LASUniqueValueRenderer_EdgeOfFlightLine = "CIMLASUniqueValueRenderer_EdgeOfFlightLine";
            public const string LASUniqueValueRenderer_ClassCode = "CIMLASUniqueValueRenderer_ClassCode";
            public const string LASUniqueValueRenderer_ScanAngleRank = "CIMLASUniqueValueRenderer_ScanAngleRank";
            public const string LASUniqueValueRenderer_UserData = "CIMLASUniqueValueRenderer_UserData";
            public const string LASUniqueValueRenderer_PointSourceID = "CIMLASUniqueValueRenderer_PointSourceID";
            public const string LASUniqueValueRenderer_GpsTime = "CIMLASUniqueValueRenderer_GpsTime ";
            public const string LASUniqueValueRenderer_ColorRed = "CIMLASUniqueValueRenderer_ColorRed";
            public const string LASUniqueValueRenderer_ColorGreen = "CIMLASUniqueValueRenderer_ColorGreen";
            public const string LASUniqueValueRenderer_ColorBlue = "CIMLASUniqueValueRenderer_ColorBlue";
            public const string LASUniqueValueRenderer_ColorRGB = "CIMLASUniqueValueRenderer_ColorRGB";
            public const string LASUniqueValueRenderer_Z = "CIMLASUniqueValueRenderer_Z";
            public const string LASStretchRenderer_Intensity = "CIMLASStretchRenderer_Intensity";
            public const string LASStretchRenderer_ColorRed = "CIMLASStretchRenderer_ColorRed";
            public const string LASStretchRenderer_ColorGreen = "CIMLASStretchRenderer_ColorGreen";
            public const string LASStretchRenderer_ColorBlue = "CIMLASStretchRenderer_ColorBlue";
            public const string LASStretchRenderer_ColorRGB = "CIMLASStretchRenderer_ColorRGB";
            public const string LASStretchRenderer_ScanAngleRank = "CIMLASStretchRenderer_ScanAngleRank";
            public const string LASStretchRenderer_NearInfrared = "CIMLASStretchRenderer_NearInfrared";
            public const string LASStretchRenderer_GpsTime = "CIMLASStretchRenderer_GpsTime ";
            public const string LASStretchRenderer_Elevation = "CIMLASStretchRenderer_Elevation";
            public const string TinEdgeRenderer = "CIMTinEdgeRenderer";
            public const string TinBreaklineRenderer = "CIMTinBreaklineRenderer";
            public const string TinFaceRenderer = "CIMTinFaceRenderer";
            public const string TerrainDirtyAreaRenderer = "CIMTerrainDirtyAreaRenderer";
            public const string TinFaceClassBreaksRenderer_Elevation = "CIMTinFaceClassBreaksRenderer_Elevation";
            public const string TinFaceClassBreaksRenderer_Aspect = "CIMTinFaceClassBreaksRenderer_Aspect";
            public const string TinFaceClassBreaksRenderer_Slope = "CIMTinFaceClassBreaksRenderer_Slope";
            public const string TinFaceValueRenderer = "CIMTinFaceValueRenderer";
            public const string TinContourRenderer = "CIMTinContourRenderer";
        }


        /// <summary>
        /// Folds a scan-angle range that goes below zero onto non-negative values. A negative Min
        /// becomes 0, and Max becomes the larger of |Min| and Max. For example, Min -30 with Max 20
        /// gives 0 to 30, and Min -10 with Max 25 gives 0 to 25. A null or non-negative Min leaves
        /// the item unchanged, because the lifted `&lt;` comparison is false for null.
        /// </summary>
        internal static void AdjustScanAngleMinMax(StatisticsItem sItem)
        {
            if (sItem.Min < 0)
            {
                // A negative Min with no Max cannot be folded, so ArgumentException is raised
                // before either value changes.
                if (!sItem.Max.HasValue)
                    throw new ArgumentException("sItem.Max must not be null.");
                sItem.Max = Math.Max(Math.Abs(sItem.Min.Value), sItem.Max.Value);
                sItem.Min = 0;
            }
        }

        /// <summary>
        /// Translates a stretch attribute to the internal LAS attribute type. NearInfrared and any
        /// attribute not listed map to LasAttributeNone.
        /// </summary>
        internal static LasAttributeTypeInternal LasStretchAttributeToLasAttribute(LASStretchAttribute stretchAttribute)
        {
            LasAttributeTypeInternal las_attribute = LasAttributeTypeInternal.LasAttributeNone;
            if (stretchAttribute == LASStretchAttribute.Elevation)
            {
                las_attribute = LasAttributeTypeInternal.LasAttributeZ;
            }
            else if (stretchAttribute == LASStretchAttribute.RGB)
            {
                las_attribute = LasAttributeTypeInternal.LasAttributeColorRGB;
            }
            else if (stretchAttribute == LASStretchAttribute.Red)
            {
                las_attribute = LasAttributeTypeInternal.LasAttributeColorRed;
            }
            else if (stretchAttribute == LASStretchAttribute.Green)
            {
                las_attribute = LasAttributeTypeInternal.LasAttributeColorGreen;
            }
            else if (stretchAttribute == LASStretchAttribute.Blue)
            {
                las_attribute = LasAttributeTypeInternal.LasAttributeColorBlue;
            }
            else if (stretchAttribute == LASStretchAttribute.NearInfrared)
            {
                las_attribute = LasAttributeTypeInternal.LasAttributeNone;
            }
            else if (stretchAttribute == LASStretchAttribute.Intensity)
            {
                las_attribute = LasAttributeTypeInternal.LasAttributeIntensity;
            }
            else if (stretchAttribute == LASStretchAttribute.ScanAngleRank)
            {
                las_attribute = LasAttributeTypeInternal.LasAttributeScanAngleRank;
            }
            else if (stretchAttribute == LASStretchAttribute.GpsTime)
            {
                las_attribute = LasAttributeTypeInternal.LasAttributeGpsTime;
            }

            return las_attribute;
        }

        /// <summary>
        /// Turns intensity modulation on or off for a LAS renderer in place. Other renderer types
        /// and null arguments are ignored. Turning it on needs intensity statistics for the layer;
        /// if they are missing or incomplete, the method returns and leaves the renderer untouched,
        /// its flag included. Turning it off sets the flag false and sets the modulation info to
        /// null. The method does not write the renderer back to the layer.
        /// </summary>
        internal static async Task SetRendererSymbolModulatedByIntensity(int projectID, CIMTinRenderer renderer, SurfaceLayer selectedLayer, bool useModulation)
        {
            if (renderer == null || selectedLayer == null)
                return;

            CIMLASStretchRenderer stretchRenderer = renderer as CIMLASStretchRenderer;
            CIMLASPointElevationRenderer elevRenderer = renderer as CIMLASPointElevationRenderer;
            CIMLASUniqueValueRenderer uniqueValueRenderer = renderer as CIMLASUniqueValueRenderer;
            // Only the three LAS renderer types carry these modulation settings, so anything else
            // returns before any statistics are loaded.
            if (stretchRenderer == null && elevRenderer == null && uniqueValueRenderer == null)
            {
                return;
            }

            CIMColorModulationInfo modInfo = null;
            if (useModulation)
            {
                // Statistics for the intensity attribute of this layer in its map come from the
                // module without a progress display. Only the first entry is used.
                var stats = await Analyst3DModule.InternalLoadLasAttributeStatistics(projectID, selectedLayer.Map.URI, selectedLayer.URI, LasAttributeTypeInternal.LasAttributeIntensity,
                    Progressor.None);
                StatisticsItem sIntensity = null;
                if (stats != null)
                    sIntensity = stats[0];
                // All four statistics values must be present, because the range below uses the
                // minimum, maximum, mean and standard deviation.
                if (sIntensity == null || !(sIntensity.Min != null && sIntensity.Max != null && sIntensity.Mean != null && sIntensity.StdDev != null))
                    return;

                modInfo = new CIMColorModulationInfo();
                modInfo.Field = "intensity";
                // The modulation range is the mean plus or minus two standard deviations, clipped
                // to the observed range. For example, min 0, max 255, mean 100 and standard
                // deviation 40 give 20 to 180. With a deviation of 70, the clip gives 0 to 240.
                modInfo.MinValue = Math.Max(sIntensity.Min.Value, sIntensity.Mean.Value - (sIntensity.StdDev.Value * 2.0));
                modInfo.MaxValue = Math.Min(sIntensity.Max.Value, sIntensity.Mean.Value + (sIntensity.StdDev.Value * 2.0));
            }

            // Stretch renderers use UseModulation, while the other two types use
            // ModulateIntensity. Each receives the same modInfo, which is null when modulation is
            // off.
            if (stretchRenderer != null)
            {
                stretchRenderer.UseModulation = useModulation;
                stretchRenderer.ColorModulation = modInfo;
            }
            else if (elevRenderer != null)
            {
                elevRenderer.ModulateIntensity = useModulation;
                elevRenderer.ColorModulation = modInfo;
            }
            else if (uniqueValueRenderer != null)
            {
                uniqueValueRenderer.ModulateIntensity = useModulation;
                uniqueValueRenderer.ColorModulation = modInfo;
            }
        }

        /// <summary>
        /// True when every renderer is one of the three LAS point-cloud types. An empty sequence
        /// gives true, as with any LINQ All call, and a null sequence throws ArgumentNullException.
        /// </summary>
        internal static bool HasOnlyPointCloudRenderers(IEnumerable<CIMTinRenderer> lasLayerRenderers)
        {
            return lasLayerRenderers.All(r => r is CIMLASPointElevationRenderer || r is CIMLASStretchRenderer || r is CIMLASUniqueValueRenderer);
        }
    }
}
