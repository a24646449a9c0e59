/*
 * Groups the string and number constants used by network analysis commands: help topic IDs,
 * geoprocessing tool names, and identifiers for UI elements, states, licenses, reports and
 * selections. Nearly all values are literals compiled into callers; the few built with
 * String.Format are static readonly and are set when their class is first touched. The only logic
 * maps a solve type to the tool that creates its analysis layer, and from there to a tool path
 * with the toolbox prefix.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.NA;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    internal static class Constants
    {
        internal static class HelpContextIDs
        {
            /// <summary>
            /// Help topic identifiers are passed on as strings and are not parsed here; the last
            /// one has a different form from the numeric ones.
            /// </summary>
            public const string MakeNewNALayer = "120001066";
            public const string Solve = "13010009";
            public const string UpdateFleetRoutingAssignments = "13010032";
            public const string UpdateFleetRoutingResults = "13010030";
            public const string NALayerSymbology = "120004666";
            public const string TravelModes = "120001117";
            public const string Loxplore = "120005597";
            public const string NAOptionsBackStage = "dtiNrPdfz4";

            /// <summary>
            /// Section IDs stay private and are exposed only when joined to their topic ID with
            /// '#', as in NetworkAnalyst_Credits = NetworkAnalyst + "#" +
            /// NetworkAnalyst_SectionID_Credits.
            /// </summary>
            internal static class ServiceCreditsAndLimits
            {
                public const string NetworkAnalyst = "120003856";
                private const string NetworkAnalyst_SectionID_Credits = "ESRI_SECTION1_91C68C10CB7A42B792C1961BF6660BB1";
                private const string NetworkAnalyst_SectionID_Limits = "ESRI_SECTION1_75BE06D4ABB24546B0DE5CFC8A810601";
                /// <summary>
                /// These are static readonly rather than const because String.Format is not a
                /// constant expression; they read only consts, so their textual order in the static
                /// initializer does not matter.
                /// </summary>
                public static readonly string NetworkAnalyst_Credits = String.Format("{0}#{1}", NetworkAnalyst, NetworkAnalyst_SectionID_Credits);
                public static readonly string NetworkAnalyst_Limits = String.Format("{0}#{1}", NetworkAnalyst, NetworkAnalyst_SectionID_Limits);

                public const string Generic_Credits = "120001027";
                private const string Generic_Credits_SectionID_NetworkAnalyst_Toolset = "ESRI_SECTION1_3EF40A7C01C042D8A76DB9518B793E9E";
                /// <summary>
                /// Both toolset anchors share the Generic_Credits topic and differ only in the
                /// section part.
                /// </summary>
                public static readonly string Generic_Credits_NetworkAnalyst_Toolset = String.Format("{0}#{1}", Generic_Credits, Generic_Credits_SectionID_NetworkAnalyst_Toolset);
                private const string Generic_Credits_SectionID_PublicTransit_Toolset = "ESRI_SECTION1_DB1187AF42B34B8FAF038880F68E79C4";
                public static readonly string Generic_Credits_PublicTransit_Toolset = String.Format("{0}#{1}", Generic_Credits, Generic_Credits_SectionID_PublicTransit_Toolset);
            }
        }

        internal static class GPTools
        {
            /// <summary>
            /// Tool names are matched by exact string, so any change must follow the tool's actual
            /// name.
            /// </summary>
            internal static class ToolNames
            {
                public const string Build = "BuildNetwork";
                public const string Solve = "Solve";
                public const string UpdateFleetRoutingAssignments = "UpdateFleetRoutingAssignments";
                public const string UpdateFleetRoutingResults = "UpdateFleetRoutingResults";


                public const string Duplicate = "CopyNetworkAnalysisLayer";
                public const string Delete = "DeleteNetworkAnalysisLayer";
                public const string LoadLocations = "AddLocations";
                public const string ShareAsRouteLayers = "ShareAsRouteLayers";
                public const string ExportReportToPDF = "ExportReportToPDF";
                internal static class MakeNewNALayer
                {
                    /// <summary>
                    /// Toolbox alias for the layer-creation tools; GetToolPath builds its prefix
                    /// from DefaultNameAdornments.Prefix, not from this value.
                    /// </summary>
                    public const string ToolBoxAlias = "Na";
                    public const string ServiceArea = "MakeServiceAreaAnalysisLayer";
                    public const string Route = "MakeRouteAnalysisLayer";
                    public const string ClosestFacility = "MakeClosestFacilityAnalysisLayer";
                    public const string LocationAllocation = "MakeLocationAllocationAnalysisLayer";
                    public const string OriginDestinationCostMatrix = "MakeODCostMatrixAnalysisLayer";
                    public const string VehicleRoutingProblem = "MakeVehicleRoutingProblemAnalysisLayer";
                    public const string LastMileDelivery = "MakeLastMileDeliveryAnalysisLayer";
                    public const string WasteCollection = "MakeWasteCollectionAnalysisLayer";

                    /// <summary>
                    /// Maps each of the eight handled solve types to its layer-creation tool; any
                    /// other NASolveType value yields String.Empty instead of throwing.
                    /// </summary>
                    internal static string GetToolName(NASolveType solveType)
                    {
                        string toolName;
                        switch (solveType)
                        {
                            case NASolveType.ServiceArea: toolName = ServiceArea; break;
                            case NASolveType.Route: toolName = Route; break;
                            case NASolveType.ClosestFacility: toolName = ClosestFacility; break;
                            case NASolveType.LocationAllocation: toolName = LocationAllocation; break;
                            case NASolveType.OriginDestinationCostMatrix: toolName = OriginDestinationCostMatrix; break;
                            case NASolveType.VehicleRoutingProblem: toolName = VehicleRoutingProblem; break;
                            case NASolveType.LastMileDelivery: toolName = LastMileDelivery; break;
                            case NASolveType.WasteCollection: toolName = WasteCollection; break;
                            // An empty name is the signal for an unmapped type, so callers can
                            // check for it before building a path.
                            default:
                                toolName = String.Empty; break;
                        }

                        return toolName;
                    }

                    /// <summary>
                    /// Prepends the toolbox prefix, so Route gives "na." + "MakeRouteAnalysisLayer"
                    /// = "na.MakeRouteAnalysisLayer". For an unmapped type the name is empty and
                    /// the result is just "na.", so test GetToolName when the type may be unmapped.
                    /// </summary>
                    internal static string GetToolPath(NASolveType solveType)
                    {
                        string toolName = GetToolName(solveType);
                        return DefaultNameAdornments.Prefix + toolName;
                    }
                }                           
            }

            /// <summary>
            /// Toolbox prefixes in alias-plus-dot form, placed before a tool name to form a
            /// qualified tool path.
            /// </summary>
            internal static class DefaultNameAdornments
            {
                internal const string Prefix = "na.";
                internal const string ManagementPrefix = "management.";
            }
        }

        /// <summary>
        /// Identifiers for framework elements; each is looked up by exact string, so it must match
        /// the ID the element is registered under.
        /// </summary>
        internal static class DAML
        {
            public const string ModuleID = "esri_networkanalysis_transportation_module";
            internal static class DockPanes
            {
                public const string NetworkExploreDockPane = "esri_networkanalysis_transportation_NetworkElementsExplore_DockPane";
                public const string DirectionsDockPane = "esri_networkanalysis_transportation_Directions_DockPane";
            }
            /// <summary>
            /// Prefixes meant to be joined with further text to form full IDs rather than used
            /// alone.
            /// </summary>
            internal static class IDPrefixes
            {
                public const string NAClass_InputData = "esri_networkanalysis_transportation_InputData_";
                public const string ImportDataModifier = "Import_";
            }
            /// <summary>
            /// State IDs, grouped by the setting whose value each one names.
            /// </summary>
            internal static class States
            {
                internal static class ArcRouting
                {
                    public const string ExpandLocationSelection = "esri_networkanalysis_transportation_ArcRouting_ExpandLocationSelection";
                }

                internal static class ArriveDepartType
                {
                    public const string Arrive = "esri_networkanalysis_transportation_UsingTimeOfDay_Arrive";
                    public const string Depart = "esri_networkanalysis_transportation_UsingTimeOfDay_Depart";
                }

                internal static class NetworkDataSourceType
                {
                    public const string Mixed = "esri_networkanalysis_transportation_NDSType_Mixed";
                    public const string AGOL = "esri_networkanalysis_transportation_NDSType_AGOL";
                    public const string Portal = "esri_networkanalysis_transportation_NDSType_Portal";
                    public const string Geodatabase = "esri_networkanalysis_transportation_NDSType_Geodatabase";
                    public const string Enterprise = "esri_networkanalysis_transportation_NDSType_Enterprise";                    
                }
                /// <summary>
                /// This group has Mixed and Custom beyond the eight types GetToolName maps, so not
                /// every state here has a creation tool.
                /// </summary>
                internal static class SolveType
                {
                    public const string Mixed = "esri_networkanalysis_transportation_SolveType_Mixed";
                    public const string Custom = "esri_networkanalysis_transportation_SolveType_Custom";
                    public const string ServiceArea = "esri_networkanalysis_transportation_SolveType_ServiceArea";
                    public const string Route = "esri_networkanalysis_transportation_SolveType_Route";
                    public const string ClosestFacility = "esri_networkanalysis_transportation_SolveType_ClosestFacility";
                    public const string LocationAllocation = "esri_networkanalysis_transportation_SolveType_LocationAllocation";
                    public const string OriginDestinationCostMatrix = "esri_networkanalysis_transportation_SolveType_OriginDestinationCostMatrix";
                    public const string VehicleRoutingProblem = "esri_networkanalysis_transportation_SolveType_VehicleRoutingProblem";
                    public const string LastMileDelivery = "esri_networkanalysis_transportation_SolveType_LastMileDelivery";
                    public const string WasteCollection = "esri_networkanalysis_transportation_SolveType_WasteCollection";
                }
            }

            internal static class ToolControls
            {
                public const string GenericExploreToolControl = "esri_mapping_exploreTool";
                public const string NetworkExploreToolControl = "esri_networkanalysis_transportation_NetworkDataSource_ExploreElements_Tool";
                public const string LocationExploreToolControl = "esri_networkanalysis_transportation_Analysis_ExploreLocations_Tool";
            }

            internal static class Uri
            {
                public const string GeometryPolygon = "Polygon";
                public const string GeometryLine = "Line";

                /// <summary>
                /// Parts of image resource names; SmallSize and LargeSize are the two sizes
                /// offered, and LargeSuffix names the larger variant.
                /// </summary>
                internal static class Image
                {
                    public const string DefaultNamePrefix = "NetworkAnalyst";
                    public const int SmallSize = 16;
                    public const int LargeSize = 32;
                    public const string LargeSuffix = "Large";

                    /// <summary>
                    /// Name fragments for each data source type; AGO and AGOL each have their own
                    /// part, while Enterprise shares Geodatabase's value.
                    /// </summary>
                    internal static class NDDataSourceType
                    {
                        public const string GenericLocalPart = "Generic";
                        public const string NAService_AGO_Part = "AGOService";
                        public const string NAService_AGOL_Part = "AGOLService";
                        public const string NAService_Portal_Part = "PortalService";
                        public const string GeodatabasePart = "Geodatabase";
                        /// <summary>
                        /// Kept as a separate literal, so a change to GeodatabasePart does not
                        /// carry over here; update both to keep them in step.
                        /// </summary>
                        public const string EnterprisePart = "Geodatabase"; // reuse same as GeodatabasePart
                    }
                }
                /// <summary>
                /// Short keys exist for only three solve types; the other types have no prefix
                /// here.
                /// </summary>
                internal static class SolveTypeImageKeyPrefix
                {
                    public const string Route = "Route";
                    public const string ServiceArea = "SA";
                    public const string LocationAllocation = "LA";
                }
            }
        }    
     
        internal static class ItemTypes
        {
            internal const string GDBProjectItemContainer = "GDB";
        }

        internal static class Licensing
        {
            /// <summary>
            /// Each names one license state; the network extension is a state of its own, separate
            /// from the license levels.
            /// </summary>
            internal const string HasStandardLicense = "esri_license_hasStandardLicenseState";
            internal const string HasAdvancedLicense = "esri_license_hasAdvancedLicenseState";
            internal const string HasNetworkAnalystExtensionLicense = "esri_license_hasNetworkAnalystExtensionLicenseState";
        }

        internal static class Reports
        {
            internal static class WasteCollection
            {
                /// <summary>
                /// Values for the waste collection route report; the section names keep their
                /// spaces, as in "Route Lines", so they stay as written rather than in identifier
                /// form.
                /// </summary>
                internal static class Route
                { 
                    public const string File = "WasteCollection_RouteReport"; 
                    public const string Relate = "RouteLinesForRoute"; 
                    public const string RoutesSection = "Routes";
                    public const string RouteLinesSection = "Route Lines";
                }
            }
        }

        /// <summary>
        /// Identifiers for two selection operations, which let each one be told apart from other
        /// selection changes.
        /// </summary>
        internal static class SelectionIdentifiers
        {
            public const string LoxploreUpdateSelection = "NAXLoxploreUpdateSelection";
            public const string ArcRoutingLocationExpandSelection = "NAXArcRoutingLocationExpandSelection";
        }
    }
}
