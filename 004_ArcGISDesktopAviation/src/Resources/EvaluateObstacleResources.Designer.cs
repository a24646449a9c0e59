namespace ArcGIS.Desktop.Aviation.Resources {
    using System;
    
    
    /// <summary>
    ///   Strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class EvaluateObstacleResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Aviation.Resources.EvaluateObstacleResources", typeof(EvaluateObstacleResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            string val = ResourceManager.GetString(key, System.Threading.Thread.CurrentThread.CurrentUICulture);
            for (int par = 0; par < tokens.Length; par += 2)
                val = val.Replace(tokens[par], tokens[par+1]);
            return val;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Button_Cancel {
            get {
                return GetResourceString("Button_Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear All.
        /// </summary>
        public static string Button_ClearAll {
            get {
                return GetResourceString("Button_ClearAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export...
        /// </summary>
        public static string Button_Export {
            get {
                return GetResourceString("Button_Export");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import...
        /// </summary>
        public static string Button_Import {
            get {
                return GetResourceString("Button_Import");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string Button_OK {
            get {
                return GetResourceString("Button_OK");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Symbol Properties.
        /// </summary>
        public static string Button_TextSymbolProperties {
            get {
                return GetResourceString("Button_TextSymbolProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string ContextMenu_Delete {
            get {
                return GetResourceString("ContextMenu_Delete");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Layer.
        /// </summary>
        public static string Elevation_Layer {
            get {
                return GetResourceString("Elevation_Layer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was an issue analyzing the intersections.  Please try again..
        /// </summary>
        public static string Error_Issue_Analyzing_Intersections {
            get {
                return GetResourceString("Error_Issue_Analyzing_Intersections");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing &apos;NAME&apos; field.
        /// </summary>
        public static string Error_Layer_Missing_NameField {
            get {
                return GetResourceString("Error_Layer_Missing_NameField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing &apos;NAME&apos; &amp; &apos;RWYDESG&apos; fields.
        /// </summary>
        public static string Error_Layer_Missing_Name_RWYDESG_Fields {
            get {
                return GetResourceString("Error_Layer_Missing_Name_RWYDESG_Fields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing &apos;RWYDESG&apos; field.
        /// </summary>
        public static string Error_Layer_Missing_RWYDESField {
            get {
                return GetResourceString("Error_Layer_Missing_RWYDESField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add coordinate point.
        /// </summary>
        public static string Header_AddCoordinatePoint {
            get {
                return GetResourceString("Header_AddCoordinatePoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear All.
        /// </summary>
        public static string Header_ClearAll {
            get {
                return GetResourceString("Header_ClearAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string Header_Color {
            get {
                return GetResourceString("Header_Color");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string Header_CoordinateLocation {
            get {
                return GetResourceString("Header_CoordinateLocation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate Points.
        /// </summary>
        public static string Header_CoordinatePoints {
            get {
                return GetResourceString("Header_CoordinatePoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate Type.
        /// </summary>
        public static string Header_CoordinateType {
            get {
                return GetResourceString("Header_CoordinateType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decimal place.
        /// </summary>
        public static string Header_DecimalPlace {
            get {
                return GetResourceString("Header_DecimalPlace");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string Header_Default {
            get {
                return GetResourceString("Header_Default");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta Height.
        /// </summary>
        public static string Header_DeltaHeight {
            get {
                return GetResourceString("Header_DeltaHeight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display.
        /// </summary>
        public static string Header_Display {
            get {
                return GetResourceString("Header_Display");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Coordinate Type.
        /// </summary>
        public static string Header_EditCoordinateType {
            get {
                return GetResourceString("Header_EditCoordinateType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Layer.
        /// </summary>
        public static string Header_ElevationLayerSource {
            get {
                return GetResourceString("Header_ElevationLayerSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Source.
        /// </summary>
        public static string Header_ElevationSource {
            get {
                return GetResourceString("Header_ElevationSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string Header_Export {
            get {
                return GetResourceString("Header_Export");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ground Elevation.
        /// </summary>
        public static string Header_GroundElevation {
            get {
                return GetResourceString("Header_GroundElevation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        public static string Header_Height {
            get {
                return GetResourceString("Header_Height");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string Header_Import {
            get {
                return GetResourceString("Header_Import");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intersected Elevation.
        /// </summary>
        public static string Header_IntersectedElevation {
            get {
                return GetResourceString("Header_IntersectedElevation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intersected Surface.
        /// </summary>
        public static string Header_IntersectedSurface {
            get {
                return GetResourceString("Header_IntersectedSurface");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intersected Surfaces.
        /// </summary>
        public static string Header_IntersectedSurfaces {
            get {
                return GetResourceString("Header_IntersectedSurfaces");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid JSON File.
        /// </summary>
        public static string Header_InvalidJSON {
            get {
                return GetResourceString("Header_InvalidJSON");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Header_Name {
            get {
                return GetResourceString("Header_Name");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obstacle Coordinate.
        /// </summary>
        public static string Header_ObstacleCoordinate {
            get {
                return GetResourceString("Header_ObstacleCoordinate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obstacle Elevation.
        /// </summary>
        public static string Header_ObstacleElevation {
            get {
                return GetResourceString("Header_ObstacleElevation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obstacle Information.
        /// </summary>
        public static string Header_ObstacleInformation {
            get {
                return GetResourceString("Header_ObstacleInformation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OID.
        /// </summary>
        public static string Header_OID {
            get {
                return GetResourceString("Header_OID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OIS Elevation.
        /// </summary>
        public static string Header_OISElevation {
            get {
                return GetResourceString("Header_OISElevation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OIS Layer.
        /// </summary>
        public static string Header_OISLayerSource {
            get {
                return GetResourceString("Header_OISLayerSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OIS Source.
        /// </summary>
        public static string Header_OISSource {
            get {
                return GetResourceString("Header_OISSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string Header_Properties {
            get {
                return GetResourceString("Header_Properties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proposed Obstacle Height.
        /// </summary>
        public static string Header_ProposedObstacleHeight {
            get {
                return GetResourceString("Header_ProposedObstacleHeight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Runway Designator.
        /// </summary>
        public static string Header_RunwayDesignator {
            get {
                return GetResourceString("Header_RunwayDesignator");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Point Details.
        /// </summary>
        public static string Header_SelectedPointDetails {
            get {
                return GetResourceString("Header_SelectedPointDetails");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Elevation Layer.
        /// </summary>
        public static string Header_SelectElevationLayer {
            get {
                return GetResourceString("Header_SelectElevationLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Import File.
        /// </summary>
        public static string Header_SelectImportFile {
            get {
                return GetResourceString("Header_SelectImportFile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select OIS Layer.
        /// </summary>
        public static string Header_SelectOISLayer {
            get {
                return GetResourceString("Header_SelectOISLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Output.
        /// </summary>
        public static string Header_SelectOutput {
            get {
                return GetResourceString("Header_SelectOutput");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Surface.
        /// </summary>
        public static string Header_Surface {
            get {
                return GetResourceString("Header_Surface");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Properties.
        /// </summary>
        public static string Header_TextProperties {
            get {
                return GetResourceString("Header_TextProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Symbol Properties.
        /// </summary>
        public static string Header_TextSymbolProperties {
            get {
                return GetResourceString("Header_TextSymbolProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intersected.
        /// </summary>
        public static string Intersected {
            get {
                return GetResourceString("Intersected");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to and.
        /// </summary>
        public static string Message_and {
            get {
                return GetResourceString("Message_and");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select Surface, OIS, and Optional elevation Layer to analyze intersections..
        /// </summary>
        public static string Message_SelectLayers {
            get {
                return GetResourceString("Message_SelectLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Intersected.
        /// </summary>
        public static string NotIntersected {
            get {
                return GetResourceString("NotIntersected");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obstacle Text Symbol:.
        /// </summary>
        public static string ObstacleTextSymbol {
            get {
                return GetResourceString("ObstacleTextSymbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obstacle Text Symbol.
        /// </summary>
        public static string ObstacleTextSymbolToolTip {
            get {
                return GetResourceString("ObstacleTextSymbolToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OIS Layer.
        /// </summary>
        public static string OIS_Layer {
            get {
                return GetResourceString("OIS_Layer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol.
        /// </summary>
        public static string Symbol {
            get {
                return GetResourceString("Symbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analyze Intersections.
        /// </summary>
        public static string Title_EvaluateObstacle {
            get {
                return GetResourceString("Title_EvaluateObstacle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add coordinate point.
        /// </summary>
        public static string Tooltip_AddCoordinatePoint {
            get {
                return GetResourceString("Tooltip_AddCoordinatePoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear All.
        /// </summary>
        public static string Tooltip_ClearAll {
            get {
                return GetResourceString("Tooltip_ClearAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta Height:.
        /// </summary>
        public static string Tooltip_DeltaHeight {
            get {
                return GetResourceString("Tooltip_DeltaHeight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value used to calculate the proposed obstacle height.
        ///Proposed Obstable Height = Obstacle Height + Delta Height.
        ///A negative value can be used..
        /// </summary>
        public static string Tooltip_DeltaHeightInformation {
            get {
                return GetResourceString("Tooltip_DeltaHeightInformation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Coordinate Type.
        /// </summary>
        public static string Tooltip_EditCoordinateType {
            get {
                return GetResourceString("Tooltip_EditCoordinateType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string Tooltip_Export {
            get {
                return GetResourceString("Tooltip_Export");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ground Elevation:.
        /// </summary>
        public static string Tooltip_GroundElevation {
            get {
                return GetResourceString("Tooltip_GroundElevation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ground Elevation at the source obstacle location.
        ///NOTE: If the selected elevation layer does not contain Z drop file paths, an elevation query will be performed on the elevation source for each obstacle location..
        /// </summary>
        public static string Tooltip_GroundElevationInformation {
            get {
                return GetResourceString("Tooltip_GroundElevationInformation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string Tooltip_Import {
            get {
                return GetResourceString("Tooltip_Import");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Surface that the Obstacle location intersects.
        ///Possible values include:
        ///- E Secondary Portion of Obstacle Identification Surface
        ///- H Horizontal
        ///- OES Obstacle Evaluation Surface
        ///- OIS A-B Obstacle Identification Surface
        ///- OIS C-D Obstacle Identification Surface
        ///- OIS D Obstacle Identification Surface
        ///- OIS E – Lower Obstacle Identification Surface
        ///- OIS F Obstacle Identification Surface
        ///- OIS G Obstacle Identification Surface
        ///- OIS H+ Obstacle Identification Surface
        ///- OIS – PT A Obstacle Identification Surface (Left)
        ///- OIS – PT A Obstacle Identification Surface (Right)
        ///- OIS Transitional Obstacle Identification Surface (Left)
        ///- OIS Transitional Obstacle Identification Surface (Right)
        ///- PA Airport Airspace Analysis Surface
        ///- PCR Precision Clearance Requirements (Bottom)
        ///- PCR Precision Clearance Requirements (Left)
        ///- PCR Precision Cleara [rest of string was truncated]&quot;;.
        /// </summary>
        public static string Tooltip_IntersectedSurface {
            get {
                return GetResourceString("Tooltip_IntersectedSurface");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obstacle name or identifier.
        /// </summary>
        public static string Tooltip_Name {
            get {
                return GetResourceString("Tooltip_Name");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obstacle Elevation:.
        /// </summary>
        public static string Tooltip_ObstacleElevation {
            get {
                return GetResourceString("Tooltip_ObstacleElevation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation at the Obstacle location. If field is empty or if elevation source does not contain valid Z values when using the LYR format, the Ground Elevation will be used..
        /// </summary>
        public static string Tooltip_ObstacleElevationInformation {
            get {
                return GetResourceString("Tooltip_ObstacleElevationInformation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object ID.
        /// </summary>
        public static string Tooltip_OID {
            get {
                return GetResourceString("Tooltip_OID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OIS Elevation:.
        /// </summary>
        public static string Tooltip_OISElevation {
            get {
                return GetResourceString("Tooltip_OISElevation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation value of the OIS, for the Intersected Surface.
        ///
        ///If the Intersected Surface is actually an OES, an un-intersected empty value will be returned..
        /// </summary>
        public static string Tooltip_OISElevationInformation {
            get {
                return GetResourceString("Tooltip_OISElevationInformation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Surface that the Obstacle location intersects.
        ///Possible values include:
        ///- E Secondary Portion of Obstacle Identification Surface
        ///- H Horizontal
        ///- OES Obstacle Evaluation Surface
        ///- OIS A-B Obstacle Identification Surface
        ///- OIS C-D Obstacle Identification Surface
        ///- OIS D Obstacle Identification Surface
        ///- OIS E – Lower Obstacle Identification Surface
        ///- OIS F Obstacle Identification Surface
        ///- OIS G Obstacle Identification Surface
        ///- OIS H+ Obstacle Identification Surface
        ///- OIS – PT A Obstacle Identification Surface (Left)
        ///- OIS – PT A Obstacle Identification Surface (Right)
        ///- OIS Transitional Obstacle Identification Surface (Left)
        ///- OIS Transitional Obstacle Identification Surface (Right)
        ///- PA Airport Airspace Analysis Surface
        ///- PCR Precision Clearance Requirements (Bottom)
        ///- PCR Precision Clearance Requirements (Left)
        ///- PCR Precision Cleara [rest of string was truncated]&quot;;.
        /// </summary>
        public static string Tooltip_SurfaceInformation {
            get {
                return GetResourceString("Tooltip_SurfaceInformation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Symbol Properties.
        /// </summary>
        public static string Tooltip_TextSymbolProperties {
            get {
                return GetResourceString("Tooltip_TextSymbolProperties");
            }
        }
    }
}
