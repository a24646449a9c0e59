namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SimulationRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.SimulationRes", typeof(SimulationRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var result = ResourceManager.GetString(key, cultureInfo);
            //Token replacement
            for(int targetIndex = 0; targetIndex < tokens.Length; targetIndex += 2)
			{
				string target = tokens[targetIndex];
				string replacementValue = tokens[targetIndex + 1];
				result = result.Replace(target, replacementValue);
			}
            //Do any replacements for "ArcGIS Pro" if not running in Pro
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
			{
				try
				{
				//Do replacement on word boundaries to avoid "ArcGIS Pro " in things like the 
				//URL to do name change on if they missed it in the resw.
				result = System.Text.RegularExpressions.Regex.Replace(result, @"\bArcGIS Pro\b", 
					ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
				catch //In the unlikely case that a replacement fails, continue on and return
				      //the string that we have so far.
				{
                }
			}
			return result;
		}
        
        public static string Active {
            get {
                return GetResourceString("Active");
            }
        }

        public static string ActiveTooltip {
            get {
                return GetResourceString("ActiveTooltip");
            }
        }

        public static string ActiveTooltipHeader {
            get {
                return GetResourceString("ActiveTooltipHeader");
            }
        }

        public static string AddBarrier {
            get {
                return GetResourceString("AddBarrier");
            }
        }

        public static string AddChannel {
            get {
                return GetResourceString("AddChannel");
            }
        }

        public static string AddDefaultFloodSimTooltip {
            get {
                return GetResourceString("AddDefaultFloodSimTooltip");
            }
        }

        public static string AddFloodSimRainfallTooltip {
            get {
                return GetResourceString("AddFloodSimRainfallTooltip");
            }
        }

        public static string AddFloodSimWaterSourceTooltip {
            get {
                return GetResourceString("AddFloodSimWaterSourceTooltip");
            }
        }

        public static string AddToCurrentView {
            get {
                return GetResourceString("AddToCurrentView");
            }
        }

        public static string AddWaterSource {
            get {
                return GetResourceString("AddWaterSource");
            }
        }

        public static string AppendCommand {
            get {
                return GetResourceString("AppendCommand");
            }
        }

        public static string AppendRow {
            get {
                return GetResourceString("AppendRow");
            }
        }

        public static string AppendRowTooltip {
            get {
                return GetResourceString("AppendRowTooltip");
            }
        }

        public static string ApplyBarrierTooltip {
            get {
                return GetResourceString("ApplyBarrierTooltip");
            }
        }

        public static string ApplyChannelTooltip {
            get {
                return GetResourceString("ApplyChannelTooltip");
            }
        }

        public static string ApplyWaterSourceAreaTooltip {
            get {
                return GetResourceString("ApplyWaterSourceAreaTooltip");
            }
        }

        public static string ApplyWaterSourceTooltip {
            get {
                return GetResourceString("ApplyWaterSourceTooltip");
            }
        }

        public static string ApplyToMap {
            get {
                return GetResourceString("ApplyToMap");
            }
        }

        public static string ApplyToMapTooltip {
            get {
                return GetResourceString("ApplyToMapTooltip");
            }
        }
        public static string AreaFromCameraTooltip {
            get {
                return GetResourceString("AreaFromCameraTooltip");
            }
        }

        public static string AreaFromCameraTooltipHeader {
            get {
                return GetResourceString("AreaFromCameraTooltipHeader");
            }
        }

        public static string AreaFromCircleTooltip {
            get {
                return GetResourceString("AreaFromCircleTooltip");
            }
        }

        public static string AreaFromCircleTooltipHeader {
            get {
                return GetResourceString("AreaFromCircleTooltipHeader");
            }
        }

        public static string AreaFromLayerExtentTooltip {
            get {
                return GetResourceString("AreaFromLayerExtentTooltip");
            }
        }

        public static string AreaFromLayerExtentTooltipDisabled {
            get {
                return GetResourceString("AreaFromLayerExtentTooltipDisabled");
            }
        }

        public static string AreaFromLayerExtentTooltipHeader {
            get {
                return GetResourceString("AreaFromLayerExtentTooltipHeader");
            }
        }

        public static string AreaFromMapExtentTooltip {
            get {
                return GetResourceString("AreaFromMapExtentTooltip");
            }
        }

        public static string AreaFromMapExtentTooltipDisabled {
            get {
                return GetResourceString("AreaFromMapExtentTooltipDisabled");
            }
        }

        public static string AreaFromMapExtentTooltipHeader {
            get {
                return GetResourceString("AreaFromMapExtentTooltipHeader");
            }
        }

        public static string AreaFromRectangleTooltip {
            get {
                return GetResourceString("AreaFromRectangleTooltip");
            }
        }

        public static string AreaFromRectangleTooltipHeader {
            get {
                return GetResourceString("AreaFromRectangleTooltipHeader");
            }
        }

        public static string AreaFromSelectionTooltip {
            get {
                return GetResourceString("AreaFromSelectionTooltip");
            }
        }

        public static string AreaFromSelectionTooltipDisabled {
            get {
                return GetResourceString("AreaFromSelectionTooltipDisabled");
            }
        }

        public static string AreaFromSelectionTooltipHeader {
            get {
                return GetResourceString("AreaFromSelectionTooltipHeader");
            }
        }

        public static string AreaMoveRotateTooltip {
            get {
                return GetResourceString("AreaMoveRotateTooltip");
            }
        }

        public static string AreaMoveRotateTooltipHeader {
            get {
                return GetResourceString("AreaMoveRotateTooltipHeader");
            }
        }

        public static string AreaScaleTooltip {
            get
            {
                return GetResourceString("AreaScaleTooltip");
            }
        }

        public static string AreaScaleTooltipHeader {
            get
            {
                return GetResourceString("AreaScaleTooltipHeader");
            }
        }
        public static string AreaOfInterest {
            get {
                return GetResourceString("AreaOfInterest");
            }
        }

        public static string AreaOfInterestTooBig {
            get
            {
                return GetResourceString("AreaOfInterestTooBig");
            }
        }

        public static string AutoApplyBarrierTooltip {
            get {
                return GetResourceString("AutoApplyBarrierTooltip");
            }
        }

        public static string AutoApplyChannelTooltip {
            get {
                return GetResourceString("AutoApplyChannelTooltip");
            }
        }

        public static string AutoApplyWaterSourceAreaTooltip {
            get {
                return GetResourceString("AutoApplyWaterSourceAreaTooltip");
            }
        }

        public static string AutoApplyWaterSourceTooltip {
            get {
                return GetResourceString("AutoApplyWaterSourceTooltip");
            }
        }
        public static string Barrier {
            get {
                return GetResourceString("Barrier");
            }
        }

        public static string Barriers {
            get {
                return GetResourceString("Barriers");
            }
        }

        public static string BarrierTooltip {
            get {
                return GetResourceString("BarrierTooltip");
            }
        }

        public static string CacheInterval {
            get {
                return GetResourceString("CacheInterval");
            }
        }

        public static string CancelCreateAreaTooltip {
            get {
                return GetResourceString("CancelCreateAreaTooltip");
            }
        }

        public static string CancelCreateAreaTooltipHeader {
            get {
                return GetResourceString("CancelCreateAreaTooltipHeader");
            }
        }

        public static string CapturingElevationValues {
            get {
                return GetResourceString("CapturingElevationValues");
            }
        }
        public static string CellSizeLabel {
            get {
                return GetResourceString("CellSizeLabel");
            }
        }
        public static string CellSizeTooltip {
            get {
                return GetResourceString("CellSizeTooltip");
            }
        }

        public static string CellSizeTooltipHeader {
            get {
                return GetResourceString("CellSizeTooltipHeader");
            }
        }

        public static string CentimetersAbbreviation {
            get {
                return GetResourceString("CentimetersAbbreviation");
            }
        }
        public static string Channel {
            get {
                return GetResourceString("Channel");
            }
        }

        public static string Channels {
            get {
                return GetResourceString("Channels");
            }
        }

        public static string ChannelTooltip {
            get {
                return GetResourceString("ChannelTooltip");
            }
        }
        public static string ChooseFloodResults {
            get {
                return GetResourceString("ChooseFloodResults");
            }
        }
        public static string CloseTooltip {
            get {
                return GetResourceString("CloseTooltip");
            }
        }
        public static string ConfigureSimulation {
            get {
                return GetResourceString("ConfigureSimulation");
            }
        }

        public static string ContainWaterWithinAOI {
            get {
                return GetResourceString("ContainWaterWithinAOI");
            }
        }

        public static string ContainWaterWithinAOITooltip {
            get {
                return GetResourceString("ContainWaterWithinAOITooltip");
            }
        }

        public static string CreateBarrier {
            get {
                return GetResourceString("CreateBarrier");
            }
        }

        public static string CreateChannel {
            get {
                return GetResourceString("CreateChannel");
            }
        }

        public static string CreateFromAreaTooltip {
            get {
                return GetResourceString("CreateFromAreaTooltip");
            }
        }

        public static string CreateFromAreaTooltipDisabled {
            get {
                return GetResourceString("CreateFromAreaTooltipDisabled");
            }
        }

        public static string CreateFromAreaTooltipHeader {
            get {
                return GetResourceString("CreateFromAreaTooltipHeader");
            }
        }

        public static string CreateMultiPointObjectTooltip {
            get {
                return GetResourceString("CreateMultiPointObjectTooltip");
            }
        }

        public static string CreateObjectTooltip {
            get {
                return GetResourceString("CreateObjectTooltip");
            }
        }

        public static string CreateWaterSource {
            get {
                return GetResourceString("CreateWaterSource");
            }
        }

        public static string CreateWaterSourceArea {
            get {
                return GetResourceString("CreateWaterSourceArea");
            }
        }

        public static string CreationEditMessage {
            get {
                return GetResourceString("CreationEditMessage");
            }
        }
        public static string CubicUnitPerSecondLabel {
            get {
                return GetResourceString("CubicUnitPerSecondLabel");
            }
        }
        public static string CurrentTimeTooltip {
            get {
                return GetResourceString("CurrentTimeTooltip");
            }
        }

        public static string CurrentStateOnly {
            get {
                return GetResourceString("CurrentStateOnly");
            }
        }

        public static string CurrentTimeTooltipHeader {
            get {
                return GetResourceString("CurrentTimeTooltipHeader");
            }
        }
        public static string Custom {
            get {
                return GetResourceString("Custom");
            }
        }

        public static string Default {
            get {
                return GetResourceString("Default");
            }
        }
        public static string DiameterLabel {
            get {
                return GetResourceString("DiameterLabel");
            }
        }
        public static string DisplayRainTooltip {
            get {
                return GetResourceString("DisplayRainTooltip");
            }
        }

        public static string DisplayRainTooltipHeader {
            get {
                return GetResourceString("DisplayRainTooltipHeader");
            }
        }

        public static string DurationTooltip {
            get {
                return GetResourceString("DurationTooltip");
            }
        }
        public static string Edges {
            get {
                return GetResourceString("Edges");
            }
        }
        public static string EditBarrier {
            get {
                return GetResourceString("EditBarrier");
            }
        }

        public static string EditChannel {
            get {
                return GetResourceString("EditChannel");
            }
        }

        public static string EditWaterSource {
            get {
                return GetResourceString("EditWaterSource");
            }
        }
        public static string End {
            get {
                return GetResourceString("End");
            }
        }
        public static string EndTooltip {
            get {
                return GetResourceString("EndTooltip");
            }
        }

        public static string EndTooltipHeader {
            get {
                return GetResourceString("EndTooltipHeader");
            }
        }
        public static string EvaporationLabel {
            get {
                return GetResourceString("EvaporationLabel");
            }
        }

        public static string EvaporationTooltip {
            get {
                return GetResourceString("EvaporationTooltip");
            }
        }

        public static string EvaporationTooltipHeader {
            get {
                return GetResourceString("EvaporationTooltipHeader");
            }
        }
        public static string ExportFileBrowserTitle {
            get {
                return GetResourceString("ExportFileBrowserTitle");
            }
        }

        public static string ExportSimulation {
            get {
                return GetResourceString("ExportSimulation");
            }
        }
        public static string ExportSizeInfo {
            get {
                return GetResourceString("ExportSizeInfo");
            }
        }
        public static string ExportRainfallRates {
            get {
                return GetResourceString("ExportRainfallRates");
            }
        }

        public static string ExportWaterRates {
            get {
                return GetResourceString("ExportWaterRates");
            }
        }
        public static string FeetAbbreviation {
            get {
                return GetResourceString("FeetAbbreviation");
            }
        }
        public static string File {
            get {
                return GetResourceString("File");
            }
        }
        public static string Fill {
            get {
                return GetResourceString("Fill");
            }
        }

        public static string FillAndEdges {
            get {
                return GetResourceString("FillAndEdges");
            }
        }
        public static string FloodLayer {
            get {
                return GetResourceString("FloodLayer");
            }
        }

        public static string FloodSimulationValues {
            get {
                return GetResourceString("FloodSimulationValues");
            }
        }

        public static string FloodWaterDisplayType {
            get {
                return GetResourceString("FloodWaterDisplayType");
            }
        }

        public static string FlowIntensity {
            get {
                return GetResourceString("FlowIntensity");
            }
        }
        public static string HeightLabel {
            get {
                return GetResourceString("HeightLabel");
            }
        }
        public static string ImportRainfallRates {
            get {
                return GetResourceString("ImportRainfallRates");
            }
        }

        public static string ImportWaterRates {
            get {
                return GetResourceString("ImportWaterRates");
            }
        }
        public static string InchesAbbreviation {
            get {
                return GetResourceString("InchesAbbreviation");
            }
        }
        public static string Include {
            get {
                return GetResourceString("Include");
            }
        }

        public static string IncludeInitialState {
            get {
                return GetResourceString("IncludeInitialState");
            }
        }
        public static string InfiltrationRasters {
            get {
                return GetResourceString("InfiltrationRasters");
            }
        }
        public static string InfiltrationRate {
            get {
                return GetResourceString("InfiltrationRate");
            }
        }
        public static string InfiltrationMaximum {
            get {
                return GetResourceString("InfiltrationMaximum");
            }
        }
        public static string InfiltrationBarrenDryClay {
            get {
                return GetResourceString("InfiltrationBarrenDryClay");
            }
        }
        public static string InfiltrationBarrenDrySand {
            get {
                return GetResourceString("InfiltrationBarrenDrySand");
            }
        }
        public static string InfiltrationBarrenWetClay {
            get {
                return GetResourceString("InfiltrationBarrenWetClay");
            }
        }
        public static string InfiltrationBarrenWetSand {
            get {
                return GetResourceString("InfiltrationBarrenWetSand");
            }
        }
        public static string InfiltrationForestDryLoam {
            get {
                return GetResourceString("InfiltrationForestDryLoam");
            }
        }
        public static string InfiltrationForestWetLoam {
            get {
                return GetResourceString("InfiltrationForestWetLoam");
            }
        }
        public static string InfiltrationGrassDrySandyLoam {
            get {
                return GetResourceString("InfiltrationGrassDrySandyLoam");
            }
        }
        public static string InfiltrationGrassWetSandyLoam {
            get {
                return GetResourceString("InfiltrationGrassWetSandyLoam");
            }
        }
        public static string InfiltrationImpervious {
            get {
                return GetResourceString("InfiltrationImpervious");
            }
        }
        public static string InfiltrationVegetationDryClayLoam {
            get {
                return GetResourceString("InfiltrationVegetationDryClayLoam");
            }
        }
        public static string InfiltrationVegetationWetClayLoam {
            get {
                return GetResourceString("InfiltrationVegetationWetClayLoam");
            }
        }

        public static string InitializeAreaTool {
            get {
                return GetResourceString("InitializeAreaTool");
            }
        }
        public static string Iterations {
            get {
                return GetResourceString("Iterations");
            }
        }
        public static string LabelUnitCubicMeterPerSecond {
            get {
                return GetResourceString("LabelUnitCubicMeterPerSecond");
            }
        }
        public static string LabelUnitMeter {
            get {
                return GetResourceString("LabelUnitMeter");
            }
        }
        public static string Layers {
            get {
                return GetResourceString("Layers");
            }
        }

        public static string LoadFromMap {
            get {
                return GetResourceString("LoadFromMap");
            }
        }
        public static string LoadFromMapTooltip {
            get {
                return GetResourceString("LoadFromMapTooltip");
            }
        }

        public static string Location {
            get {
                return GetResourceString("Location");
            }
        }
        public static string MakeBarrierInvisible {
            get {
                return GetResourceString("MakeBarrierInvisible");
            }
        }

        public static string MakeBarrierVisible {
            get {
                return GetResourceString("MakeBarrierVisible");
            }
        }

        public static string MakeChannelInvisible {
            get {
                return GetResourceString("MakeChannelInvisible");
            }
        }

        public static string MakeChannelVisible {
            get {
                return GetResourceString("MakeChannelVisible");
            }
        }

        public static string MakeWaterSourceInvisible {
            get {
                return GetResourceString("MakeWaterSourceInvisible");
            }
        }

        public static string MakeWaterSourceVisible {
            get {
                return GetResourceString("MakeWaterSourceVisible");
            }
        }
        public static string MaxFitTooltip {
            get {
                return GetResourceString("MaxFitTooltip");
            }
        }

        public static string MaxFitTooltipHeader {
            get {
                return GetResourceString("MaxFitTooltipHeader");
            }
        }
        public static string MetersAbbreviation {
            get {
                return GetResourceString("MetersAbbreviation");
            }
        }

        public static string MillimetersAbbreviation {
            get {
                return GetResourceString("MillimetersAbbreviation");
            }
        }
        public static string MoveRowDown {
            get {
                return GetResourceString("MoveRowDown");
            }
        }

        public static string MoveRowUp {
            get {
                return GetResourceString("MoveRowUp");
            }
        }
        public static string MultipleLayersSelected {
            get {
                return GetResourceString("MultipleLayersSelected");
            }
        }
        public static string NameLabel {
            get {
                return GetResourceString("NameLabel");
            }
        }

        public static string NamePrefix {
            get {
                return GetResourceString("NamePrefix");
            }
        }
        public static string NoSimulationLayers {
            get {
                return GetResourceString("NoSimulationLayers");
            }
        }

        public static string NoActiveSimulationLayer {
            get {
                return GetResourceString("NoActiveSimulationLayer");
            }
        }
        public static string ParticipatingLayers {
            get {
                return GetResourceString("ParticipatingLayers");
            }
        }
        public static string ParticipatingLayersTooltip {
            get {
                return GetResourceString("ParticipatingLayersTooltip");
            }
        }

        public static string PauseTooltip {
            get {
                return GetResourceString("PauseTooltip");
            }
        }

        public static string PauseTooltipHeader {
            get {
                return GetResourceString("PauseTooltipHeader");
            }
        }

        public static string PlayOutOfSyncTooltip {
            get {
                return GetResourceString("PlayOutOfSyncTooltip");
            }
        }

        public static string PlayTooltip {
            get {
                return GetResourceString("PlayTooltip");
            }
        }

        public static string PlayTooltipHeader {
            get {
                return GetResourceString("PlayTooltipHeader");
            }
        }
        public static string Rain {
            get {
                return GetResourceString("Rain");
            }
        }
        public static string RainEffectsTooltipDisabled {
            get {
                return GetResourceString("RainEffectsTooltipDisabled");
            }
        }

        public static string Rainfall {
            get {
                return GetResourceString("Rainfall");
            }
        }
        public static string RainfallLabel {
            get {
                return GetResourceString("RainfallLabel");
            }
        }
        public static string RainfallTooltip {
            get {
                return GetResourceString("RainfallTooltip");
            }
        }

        public static string RainfallTooltipHeader {
            get {
                return GetResourceString("RainfallTooltipHeader");
            }
        }


        public static string RainfallTransitionTime {
            get {
                return GetResourceString("RainfallTransitionTime");
            }
        }

        public static string RainfallUnitTooltip {
            get {
                return GetResourceString("RainfallUnitTooltip");
            }
        }


        public static string RainfallUnitTooltipHeader {
            get {
                return GetResourceString("RainfallUnitTooltipHeader");
            }
        }

        public static string Rate {
            get {
                return GetResourceString("Rate");
            }
        }

        public static string RemoveAllRows {
            get {
                return GetResourceString("RemoveAllRows");
            }
        }

        public static string RemoveBarrier {
            get {
                return GetResourceString("RemoveBarrier");
            }
        }

        public static string RemoveBarrierTooltip {
            get {
                return GetResourceString("RemoveBarrierTooltip");
            }
        }

        public static string RemoveChannel {
            get {
                return GetResourceString("RemoveChannel");
            }
        }

        public static string RemoveChannelTooltip {
            get {
                return GetResourceString("RemoveChannelTooltip");
            }
        }
        public static string RemoveRow {
            get {
                return GetResourceString("RemoveRow");
            }
        }

        public static string RemoveWaterSourceArea {
            get {
                return GetResourceString("RemoveWaterSourceArea");
            }
        }

        public static string RemoveWaterSourceAreaTooltip {
            get {
                return GetResourceString("RemoveWaterSourceAreaTooltip");
            }
        }

        public static string RemoveWaterSource {
            get {
                return GetResourceString("RemoveWaterSource");
            }
        }

        public static string RemoveWaterSourceTooltip {
            get {
                return GetResourceString("RemoveWaterSourceTooltip");
            }
        }

        public static string RenameBarrier {
            get {
                return GetResourceString("RenameBarrier");
            }
        }

        public static string RenameChannel {
            get {
                return GetResourceString("RenameChannel");
            }
        }

        public static string RenameWaterSource {
            get {
                return GetResourceString("RenameWaterSource");
            }
        }

        public static string ReorderRows {
            get {
                return GetResourceString("ReorderRows");
            }
        }

        public static string RequiresLicense {
            get {
                return GetResourceString("RequiresLicense");
            }
        }

        public static string RoughnessLabel {
            get {
                return GetResourceString("RoughnessLabel");
            }
        }
        public static string SelectedPolygonOutsideArea {
            get {
                return GetResourceString("SelectedPolygonOutsideArea");
            }
        }
        public static string SelectSinglePolygonTooltip {
            get {
                return GetResourceString("SelectSinglePolygonTooltip");
            }
        }
        public static string SelectWaterSourceAreaTooltip {
            get {
                return GetResourceString("SelectWaterSourceAreaTooltip");
            }
        }
        public static string SetExportInterval {
            get {
                return GetResourceString("SetExportInterval");
            }
        }
        public static string SimulationAreaChanged {
            get {
                return GetResourceString("SimulationAreaChanged");
            }
        }

        public static string SimulationConfigurationChanged {
            get {
                return GetResourceString("SimulationConfigurationChanged");
            }
        }
        public static string SimulationLayerRemovedDescription {
            get {
                return GetResourceString("SimulationLayerRemovedDescription");
            }
        }

        public static string SimulationLayerRemovedTitle {
            get {
                return GetResourceString("SimulationLayerRemovedTitle");
            }
        }

        public static string SimulationSymbolChanged {
            get {
                return GetResourceString("SimulationSymbolChanged");
            }
        }

        public static string SpeedTooltip {
            get {
                return GetResourceString("SpeedTooltip");
            }
        }

        public static string SpeedTooltipHeader {
            get {
                return GetResourceString("SpeedTooltipHeader");
            }
        }
        public static string SplitCommand {
            get {
                return GetResourceString("SplitCommand");
            }
        }

        public static string SplitRow {
            get {
                return GetResourceString("SplitRow");
            }
        }

        public static string SplitRowTooltip {
            get {
                return GetResourceString("SplitRowTooltip");
            }
        }
        public static string Start {
            get {
                return GetResourceString("Start");
            }
        }

        public static string StartingWaterLevel {
            get {
                return GetResourceString("StartingWaterLevel");
            }
        }

        public static string StartTooltip {
            get {
                return GetResourceString("StartTooltip");
            }
        }

        public static string StartTooltipHeader {
            get {
                return GetResourceString("StartTooltipHeader");
            }
        }

        public static string StepBackwardTooltip {
            get {
                return GetResourceString("StepBackwardTooltip");
            }
        }

        public static string StepBackwardTooltipHeader {
            get {
                return GetResourceString("StepBackwardTooltipHeader");
            }
        }

        public static string StepForwardTooltip {
            get {
                return GetResourceString("StepForwardTooltip");
            }
        }

        public static string StepForwardTooltipHeader {
            get {
                return GetResourceString("StepForwardTooltipHeader");
            }
        }

        public static string StepLabel {
            get {
                return GetResourceString("StepLabel");
            }
        }

        public static string StepSizeTooltip {
            get {
                return GetResourceString("StepSizeTooltip");
            }
        }

        public static string StepSizeTooltipHeader {
            get {
                return GetResourceString("StepSizeTooltipHeader");
            }
        }
        //Symbol error
        public static string SymbolError {
            get {
                return GetResourceString("SymbolError");
            }
        }
        public static string TimeStep {
            get {
                return GetResourceString("TimeStep");
            }
        }
        public static string UncommittedConfigMessage {
            get {
                return GetResourceString("UncommittedConfigMessage");
            }
        }

        public static string UncommittedConfigTitle {
            get {
                return GetResourceString("UncommittedConfigTitle");
            }
        }
        public static string UnitsPerHour {
            get {
                return GetResourceString("UnitsPerHour");
            }
        }
        public static string VerticalUnits {
            get {
                return GetResourceString("VerticalUnits");
            }
        }

        public static string VisibleLayers {
            get {
                return GetResourceString("VisibleLayers");
            }
        }
        public static string WaterAbsoluteHeight {
            get {
                return GetResourceString("WaterAbsoluteHeight");
            }
        }

        public static string WaterDepth {
            get {
                return GetResourceString("WaterDepth");
            }
        }

        public static string WaterDepthRaster {
            get {
                return GetResourceString("WaterDepthRaster");
            }
        }
        public static string WaterLevels {
            get {
                return GetResourceString("WaterLevels");
            }
        }
        public static string WaterRateTransitionTime {
            get {
                return GetResourceString("WaterRateTransitionTime");
            }
        }

        public static string WaterSource {
            get {
                return GetResourceString("WaterSource");
            }
        }

        public static string WaterSourceArea {
            get {
                return GetResourceString("WaterSourceArea");
            }
        }
        public static string WaterSources {
            get {
                return GetResourceString("WaterSources");
            }
        }
        public static string WaterSourceAreaTooltip {
            get {
                return GetResourceString("WaterSourceAreaTooltip");
            }
        }
        public static string WaterSourceTooltip {
            get {
                return GetResourceString("WaterSourceTooltip");
            }
        }

        public static string WaterVelocity {
            get {
                return GetResourceString("WaterVelocity");
            }
        }
        public static string WidthLabel {
            get {
                return GetResourceString("WidthLabel");
            }
        }

        public static string YardsAbbreviation {
            get {
                return GetResourceString("YardsAbbreviation");
            }
        }

        public static string AverageLoadTime {
            get {
                return GetResourceString("AverageLoadTime");
            }
        }

        public static string BasedOnCurrent {
            get {
                return GetResourceString("BasedOnCurrent");
            }
        }

        public static string CacheSettingsTitle {
            get {
                return GetResourceString("CacheSettingsTitle");
            }
        }
        public static string CacheSettingsTitleTooltip {
            get {
                return GetResourceString("CacheSettingsTitleTooltip");
            }
        }

        public static string CacheSimulationStateEvery {
            get {
                return GetResourceString("CacheSimulationStateEvery");
            }
        }

        public static string ClearButtonExplanation {
            get {
                return GetResourceString("ClearButtonExplanation");
            }
        }

        public static string ClearCacheNowBtn {
            get {
                return GetResourceString("ClearCacheNowBtn");
            }
        }

        public static string ClearOption {
            get {
                return GetResourceString("ClearOption");
            }
        }

        public static string DontCacheOption {
            get {
                return GetResourceString("DontCacheOption");
            }
        }

        public static string EstimatedSize {
            get {
                return GetResourceString("EstimatedSize");
            }
        }


        public static string KeepOption {
            get {
                return GetResourceString("KeepOption");
            }
        }

        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        public static string Minutes {
            get {
                return GetResourceString("Minutes");
            }
        }

        public static string UseDefaultCaption {
            get {
                return GetResourceString("UseDefaultCaption");
            }
        }
        public static string Gigabytes {
            get {
                return GetResourceString("Gigabytes");
            }
        }

        public static string Hours {
            get {
                return GetResourceString("Hours");
            }
        }

        public static string Seconds {
            get {
                return GetResourceString("Seconds");
            }
        }

        public static string MinutesAbbr {
            get {
                return GetResourceString("MinutesAbbr");
            }
        }
        public static string LengthLabel {
            get {
                return GetResourceString("LengthLabel");
            }
        }

        public static string ResolutionLabel {
            get {
                return GetResourceString("ResolutionLabel");
            }
        }

        public static string RotationLabel {
            get {
                return GetResourceString("RotationLabel");
            }
        }

        public static string DimensionHeader {
            get {
                return GetResourceString("DimensionHeader");
            }
        }

        public static string Format {
            get {
                return GetResourceString("Format");
            }
        }

        public static string StartTime {
            get {
                return GetResourceString("StartTime");
            }
        }

        public static string CRF {
            get {
                return GetResourceString("CRF");
            }
        }

        public static string TIF {
            get {
                return GetResourceString("TIF");
            }
        }


        public static string ElementWidthWarningTooltip {
            get {
                return GetResourceString("ElementWidthWarningTooltip");
            }
        }

        public static string ElementWidthWarningLabel {
            get {
                return GetResourceString("ElementWidthWarningLabel");
            }
        }

        public static string WaterRateWarningToolTip {
            get {
                return GetResourceString("WaterRateWarningToolTip");
            }
        }

        public static string FallbackCoordinateString {
            get {
                return GetResourceString("FallbackCoordinateString");
            }
        }

        public static string ResolutionTextFmt {
            get {
                return GetResourceString("ResolutionTextFmt");
            }
        }

        public static string Precise {
            get {
                return GetResourceString("Precise");
            }
        }

        public static string Fast {
            get {
                return GetResourceString("Fast");
            }
        }

        public static string ElevationPrecisionTooltip {
            get {
                return GetResourceString("ElevationPrecisionTooltip");
            }
        }

        public static string ElevationPrecisionTooltipHeader {
            get {
                return GetResourceString("ElevationPrecisionTooltipHeader");
            }
        }

        public static string BrowseLocation {
            get {
                return GetResourceString("BrowseLocation");
            }
        }

        public static string IncludeAll {
            get {
                return GetResourceString("IncludeAll");
            }
        }

        public static string InfiltrationUnit { 
            get {
                return GetResourceString("InfiltrationUnit");
            }
        }

        public static string MaxInfiltrationUnit {
            get {
                return GetResourceString("MaxInfiltrationUnit");
            }
        }

        public static string TimeStepUnit {
            get {
                return GetResourceString("TimeStepUnit");
            }
        }

        public static string WaterDepthUnit {
            get {
                return GetResourceString("WaterDepthUnit");
            }
        }

        //Friction
        public static string FrictionRaster {
            get {
                return GetResourceString("FrictionRaster");
            }
        }
        public static string FrictionValue {
            get {
                return GetResourceString("FrictionValue");
            }
        }
        public static string FrictionSmoothCement {
            get {
                return GetResourceString("FrictionSmoothCement");
            }
        }
        public static string FrictionRoad {
            get {
                return GetResourceString("FrictionRoad");
            }
        }
        public static string FrictionUnfinishedConcrete {
            get {
                return GetResourceString("FrictionUnfinishedConcrete");
            }
        }
        public static string FrictionDredgedEarthClean {
            get {
                return GetResourceString("FrictionDredgedEarthClean");
            }
        }
        public static string FrictionRiverbedClean {
            get {
                return GetResourceString("FrictionRiverbedClean");
            }
        }
        public static string FrictionMountainStream {
            get {
                return GetResourceString("FrictionMountainStream");
            }
        }
        public static string FrictionFloodplainLightBrush {
            get {
                return GetResourceString("FrictionFloodplainLightBrush");
            }
        }
        public static string FrictionDredgedEarthOvergrown {
            get {
                return GetResourceString("FrictionDredgedEarthOvergrown");
            }
        }
        public static string FrictionRiverbedOvergrown {
            get {
                return GetResourceString("FrictionRiverbedOvergrown");
            }
        }
        public static string FrictionFloodplainOvergrown {
            get {
                return GetResourceString("FrictionFloodplainOvergrown");
            }
        }
        public static string FrictionFloodplainGrass {
            get {
                return GetResourceString("FrictionFloodplainGrass");
            }
        }

        public static string FrictionUnit {
            get {
                return GetResourceString("FrictionUnit");
            }
        }

        public static string ExportDisabledToolTip {
            get {
                return GetResourceString("ExportDisabledToolTip");
            }
        }

        public static string FrameRateLabel {
            get {
                return GetResourceString("FrameRateLabel");
            }
        }

        public static string FrameRateToolTip {
            get {
                return GetResourceString("FrameRateToolTip");
            }
        }

        public static string FrameRateToolTipHeader {
            get {
                return GetResourceString("FrameRateToolTipHeader");
            }
        }

        public static string OneFPS {
            get {
                return GetResourceString("OneFPS");
            }
        }

        public static string OneHundredFortyFourFPS {
            get {
                return GetResourceString("OneHundredFortyFourFPS");
            }
        }

        public static string SixtyFPS {
            get {
                return GetResourceString("SixtyFPS");
            }
        }

        public static string TenFPS {
            get {
                return GetResourceString("TenFPS");
            }
        }

        public static string CalibrationModeLabel { 
            get {
                return GetResourceString("CalibrationModeLabel");
            }
        }
        public static string CalibrationModeSlow {
            get {
                return GetResourceString("CalibrationModeSlow");
            }
        }
        public static string CalibrationModeModerate {
            get {
                return GetResourceString("CalibrationModeModerate");
            }
        }
        public static string CalibrationModeFast {
            get {
                return GetResourceString("CalibrationModeFast");
            }
        }
        public static string WaterSpeed {
            get {
                return GetResourceString("WaterSpeed");
            }
        }

        public static string LabelUnitMeterPerSecond {
            get {
                return GetResourceString("LabelUnitMeterPerSecond");
            }
        }

        public static string WaterSinkArea {
            get {
                return GetResourceString("WaterSinkArea");
            }
        }

        public static string WaterSinkAreaTooltip {
            get {
                return GetResourceString("WaterSinkAreaTooltip");
            }
        }

        public static string CreateWaterSinkArea {
            get {
                return GetResourceString("CreateWaterSinkArea");
            }
        }

        public static string DurationLabel {
            get {
                return GetResourceString("DurationLabel");
            }
        }

        public static string CalibrationModeToolTipHeader {
            get {
                return GetResourceString("CalibrationModeToolTipHeader");
            }
        }
        
        public static string CalibrationModeComboToolTip {
            get {
                return GetResourceString("CalibrationModeComboToolTip");
            }
        }

        public static string ApplyWaterSinkAreaTooltip {
            get {
                return GetResourceString("ApplyWaterSinkAreaTooltip");
            }
        }

        public static string AutoApplyWaterSinkAreaTooltip {
            get {
                return GetResourceString("AutoApplyWaterSinkAreaTooltip");
            }
        }

        public static string SelectWaterSinkAreaTooltip {
            get {
                return GetResourceString("SelectWaterSinkAreaTooltip");
            }
        }
        public static string RemoveWaterSinkArea {
            get {
                return GetResourceString("RemoveWaterSinkArea");
            }
        }
        public static string RemoveWaterSinkAreaTooltip {
            get {
                return GetResourceString("RemoveWaterSinkAreaTooltip");
            }
        }

        public static string AddWaterSink {
            get {
                return GetResourceString("AddWaterSink");
            }
        }
        public static string EditWaterSink {
            get {
                return GetResourceString("EditWaterSink");
            }
        }
        public static string MakeWaterSinkInvisible {
            get {
                return GetResourceString("MakeWaterSinkInvisible");
            }
        }
        public static string MakeWaterSinkVisible {
            get {
                return GetResourceString("MakeWaterSinkVisible");
            }
        }

        public static string RenameWaterSink {
            get {
                return GetResourceString("RenameWaterSink");
            }
        }

        public static string MakeDrainageInvisible {
            get {
                return GetResourceString("MakeDrainageInvisible");
            }
        }

        public static string MakeDrainageVisible {
            get {
                return GetResourceString("MakeDrainageVisible");
            }
        }

        public static string MaximumIntakeLabel {
            get {  
                return GetResourceString("MaximumIntakeLabel");
            }
        }      
        public static string RateTransitionTooltip {
            get {
                return GetResourceString("RateTransitionTooltip");
            }
        }
        public static string MaximumIntakeTooltip {
            get {
                return GetResourceString("MaximumIntakeTooltip");
            }
        }
        public static string WaterSinkUnitTooltip {
            get {
                return GetResourceString("WaterSinkUnitTooltip");
            }
        }

        public static string WaterSourceUnitTooltip {
            get {
                return GetResourceString("WaterSourceUnitTooltip");
            }
        }
        public static string BarrierHeightTooltip {
            get {
                return GetResourceString("BarrierHeightTooltip");
            }
        }
        public static string BarrierWidthTooltip {
            get {
                return GetResourceString("BarrierWidthTooltip");
            }
        }
        public static string ChannelDiameterTooltip {
            get {
                return GetResourceString("ChannelDiameterTooltip");
            }
        }

        public static string FlowRateLabel {
            get {
                return GetResourceString("FlowRateLabel");
            }
        }
        public static string ExportCompleted {
            get {
                return GetResourceString("ExportCompleted");
            }
        }
        public static string ExportSucceedHyperlinkText {
            get {
                return GetResourceString("ExportSucceedHyperlinkText");
            }
        }

        public static string ExportCancelled {
            get {
                return GetResourceString("ExportCancelled");
            }
        }

        public static string ExportFailed {
            get {
                return GetResourceString("ExportFailed");
            }
        }

        public static string ExportFailedMessage {
            get {
                return GetResourceString("ExportFailedMessage");
            }
        }
        public static string DuplicateSimulationLayer {
            get {
                return GetResourceString("DuplicateSimulationLayer");
            }
        }

        public static string SimOutOfSyncPopupWarning {
            get {
                return GetResourceString("SimOutOfSyncPopupWarning");
            }
        }
    }
}
