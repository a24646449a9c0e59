namespace ArcGIS.Desktop.Internal.Analyst3D.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TinDatasetRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
                
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Analyst3D.LocalResources.TinDatasetRes", typeof(TinDatasetRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a string for the current UI culture, replaces token pairs
        ///   and substitutes the running application's name for the product name.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    value = global::System.Text.RegularExpressions.Regex.Replace(value, "\\bArcGIS Pro\\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return value;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edges.
        /// </summary>
        public static string Edges_Label {
            get {
                return GetResourceString("Edges_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string Edge_HasTags_Label {
            get {
                return GetResourceString("Edge_HasTags_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hard Line.
        /// </summary>
        public static string Edge_HasHard_Label {
            get {
                return GetResourceString("Edge_HasHard_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft Line.
        /// </summary>
        public static string Edge_HasSoft_Label {
            get {
                return GetResourceString("Edge_HasSoft_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edges (Inside).
        /// </summary>
        public static string Inside_Edges_Label {
            get {
                return GetResourceString("Inside_Edges_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nodes (Inside).
        /// </summary>
        public static string Inside_Nodes_Label {
            get {
                return GetResourceString("Inside_Nodes_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triangles (Inside).
        /// </summary>
        public static string Inside_Triangles_Label {
            get {
                return GetResourceString("Inside_Triangles_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string Location_Label {
            get {
                return GetResourceString("Location_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string Maximum {
            get {
                return GetResourceString("Maximum");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string Minimum {
            get {
                return GetResourceString("Minimum");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nodes.
        /// </summary>
        public static string Nodes_Label {
            get {
                return GetResourceString("Nodes_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string Node_HasTags_Label {
            get {
                return GetResourceString("Node_HasTags_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edges (Outside).
        /// </summary>
        public static string Outside_Edges_Label {
            get {
                return GetResourceString("Outside_Edges_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nodes (Outside).
        /// </summary>
        public static string Outside_Nodes_Label {
            get {
                return GetResourceString("Outside_Nodes_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triangles (Outside).
        /// </summary>
        public static string Outside_Triangles_Label {
            get {
                return GetResourceString("Outside_Triangles_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range.
        /// </summary>
        public static string Range {
            get {
                return GetResourceString("Range");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        public static string Size_Label {
            get {
                return GetResourceString("Size_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triangles.
        /// </summary>
        public static string Triangles_Label {
            get {
                return GetResourceString("Triangles_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string Triangle_HasTags_Label {
            get {
                return GetResourceString("Triangle_HasTags_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triangulation.
        /// </summary>
        public static string Triangulation_Label {
            get {
                return GetResourceString("Triangulation_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string Version_Label {
            get {
                return GetResourceString("Version_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XY Linear.
        /// </summary>
        public static string XYLinearUnitLabel {
            get {
                return GetResourceString("XYLinearUnitLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z Linear.
        /// </summary>
        public static string ZUnitLabel {
            get {
                return GetResourceString("ZUnitLabel");
            }
        }

        /// <summary>Looks up a localized string similar to ConstrainedDelaunay.</summary>
        public static string ConstrainedDelaunay {
            get {
                return GetResourceString("ConstrainedDelaunay");
            }
        }
        
        /// <summary>Looks up a localized string similar to DelaunayConforming.</summary>
        public static string DelaunayConforming {
            get {
                return GetResourceString("DelaunayConforming");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As specified.
        /// </summary>
        public static string TinPointHeightSource__AsSpecified {
            get {
                return GetResourceString("TinPointHeightSource__AsSpecified");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From surface.
        /// </summary>
        public static string TinPointHeightSource__FromSurface {
            get {
                return GetResourceString("TinPointHeightSource__FromSurface");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add TIN Point.
        /// </summary>
        public static string AddTinPoint {
            get {
                return GetResourceString("AddTinPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        public static string Height {
            get {
                return GetResourceString("Height");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Type.
        /// </summary>
        public static string LineType {
            get {
                return GetResourceString("LineType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mask.
        /// </summary>
        public static string Mask {
            get {
                return GetResourceString("Mask");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection Method.
        /// </summary>
        public static string SelectionMethod {
            get {
                return GetResourceString("SelectionMethod");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect Nodes.
        /// </summary>
        public static string ConnectNodes {
            get {
                return GetResourceString("ConnectNodes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Data Area.
        /// </summary>
        public static string ModifyDataArea {
            get {
                return GetResourceString("ModifyDataArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add TIN Break Line.
        /// </summary>
        public static string AddTinBreakline {
            get {
                return GetResourceString("AddTinBreakline");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add TIN Node.
        /// </summary>
        public static string AddTinNode {
            get {
                return GetResourceString("AddTinNode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the triangulation in a constrained Delaunay triangulation TIN requires removing all the nodes in the TIN. No nodes will be removed from the TIN until the edits are saved..
        /// </summary>
        public static string SetToConstrainedWarningMessage {
            get {
                return GetResourceString("SetToConstrainedWarningMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm Triangulation Change.
        /// </summary>
        public static string SetToConstrainedWarningTitle {
            get {
                return GetResourceString("SetToConstrainedWarningTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As specified.
        /// </summary>
        public static string TinLineHeightSource__AsSpecified {
            get {
                return GetResourceString("TinLineHeightSource__AsSpecified");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From surface.
        /// </summary>
        public static string TinLineHeightSource__FromSurface {
            get {
                return GetResourceString("TinLineHeightSource__FromSurface");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Z from surface.
        /// </summary>
        public static string TinLineHeightSource__MaxZFromSurface {
            get {
                return GetResourceString("TinLineHeightSource__MaxZFromSurface");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min Z from surface.
        /// </summary>
        public static string TinLineHeightSource__MinZFromSurface {
            get {
                return GetResourceString("TinLineHeightSource__MinZFromSurface");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hard.
        /// </summary>
        public static string TinLineType__Hard {
            get {
                return GetResourceString("TinLineType__Hard");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft.
        /// </summary>
        public static string TinLineType__Soft {
            get {
                return GetResourceString("TinLineType__Soft");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set inside.
        /// </summary>
        public static string TinDataAreaMask__SetInside {
            get {
                return GetResourceString("TinDataAreaMask__SetInside");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set outside.
        /// </summary>
        public static string TinDataAreaMask__SetOutside {
            get {
                return GetResourceString("TinDataAreaMask__SetOutside");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle current state.
        /// </summary>
        public static string TinDataAreaMask__ToggleCurrentState {
            get {
                return GetResourceString("TinDataAreaMask__ToggleCurrentState");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completely within polygon.
        /// </summary>
        public static string TinDataAreaSelectionMethod__CompletelyWithinPolygon {
            get {
                return GetResourceString("TinDataAreaSelectionMethod__CompletelyWithinPolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point within polygon.
        /// </summary>
        public static string TinDataAreaSelectionMethod__PointWithin {
            get {
                return GetResourceString("TinDataAreaSelectionMethod__PointWithin");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within polygon.
        /// </summary>
        public static string TinDataAreaSelectionMethod__WithinPolygon {
            get {
                return GetResourceString("TinDataAreaSelectionMethod__WithinPolygon");
            }
        }
        
        /// <summary>Looks up a localized string similar to Changing the location of a node can potentially swap edges in a Delaunay triangulation TIN. The affected edges will be removed from the TIN.</summary>
        public static string SwapEdgeWarningMessage {
            get {
                return GetResourceString("SwapEdgeWarningMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save TIN As.
        /// </summary>
        public static string SaveTinAs {
            get {
                return GetResourceString("SaveTinAs");
            }
        }
        
        /// <summary>Looks up a localized string similar to Currently the TIN layer has pending edits. In order to edit the TIN, the edits must be saved or discarded. Save edits to continue editing..</summary>
        public static string SavePendingEditsMessage {
            get {
                return GetResourceString("SavePendingEditsMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pending Edits.
        /// </summary>
        public static string SavePendingEditsTitle {
            get {
                return GetResourceString("SavePendingEditsTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Changing the triangulation to constrained Detaunay will remove all Conforming restrictions. Do you want to continue?.
        /// </summary>
        public static string SetToConstrainedDelaunayConformationMessage {
            get {
                return GetResourceString("SetToConstrainedDelaunayConformationMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite Confirmation.
        /// </summary>
        public static string OverwriteConfirmation {
            get {
                return GetResourceString("OverwriteConfirmation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edited TIN layer.
        /// </summary>
        public static string TargetTinLayer {
            get {
                return GetResourceString("TargetTinLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editing Session TIN.
        /// </summary>
        public static string EditingSessionTinLayer {
            get {
                return GetResourceString("EditingSessionTinLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conforming.
        /// </summary>
        public static string DelaunayConforming_Label {
            get {
                return GetResourceString("DelaunayConforming_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm Swap Edge.
        /// </summary>
        public static string SwapEdgeWarningTitle {
            get {
                return GetResourceString("SwapEdgeWarningTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer cannot be edited.
        /// </summary>
        public static string CannotEditNotification_Message {
            get {
                return GetResourceString("CannotEditNotification_Message");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot edit TIN.
        /// </summary>
        public static string CannotEditNotification_Title {
            get {
                return GetResourceString("CannotEditNotification_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a polygon for modifying the data area for clip the TIN interior extent or clearing the Inside mask flags..
        /// </summary>
        public static string AddClipPolygon{
            get {
                return GetResourceString("AddClipPolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a polygon for modifying the data area for erasing a section of the TIN interior extent or clearing the Inside mask flags..
        /// </summary>
        public static string AddErasePolygon {
            get {
                return GetResourceString("AddErasePolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a polygon for modifying the data area for replacing a section of the TIN interior extent or setting the Inside mask flags..
        /// </summary>
        public static string AddReplacePolygon {
            get {
                return GetResourceString("AddReplacePolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right-click points with the pour point or target point template selected to specify the height..
        /// </summary>
        public static string ChangeNodeZ {
            get {
                return GetResourceString("ChangeNodeZ");
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Offset.
        /// </summary>
        public static string ReplaceOffsetLabel {
            get {
                return GetResourceString("ReplaceOffsetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TIN Surface Properties.
        /// </summary>
        public static string TinProperties {
            get {
                return GetResourceString("TinProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aspect.
        /// </summary>
        public static string TinFieldName_Aspect {
            get {
                return GetResourceString("TinFieldName_Aspect");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation.
        /// </summary>
        public static string TinFieldName_Elevation {
            get {
                return GetResourceString("TinFieldName_Elevation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triangle Tag Value.
        /// </summary>
        public static string TinFieldName_FaceTagValue {
            get {
                return GetResourceString("TinFieldName_FaceTagValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Node Tag Value.
        /// </summary>
        public static string TinFieldName_NodeTagValue {
            get {
                return GetResourceString("TinFieldName_NodeTagValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slope.
        /// </summary>
        public static string TinFieldName_Slope {
            get {
                return GetResourceString("TinFieldName_Slope");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy to Clipboard.
        /// </summary>
        public static string CopyToClipboard {
            get {
                return GetResourceString("CopyToClipboard");
            }
        }
    }
}
