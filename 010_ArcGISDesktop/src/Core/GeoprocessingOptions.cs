using static ArcGIS.Desktop.Internal.Core.SettingsHelper;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Methods related to the ArcGIS Pro Geoprocessing settings
	/// </summary>
	public class GeoprocessingOptions
	{
		/// <summary>
		/// Created only within this assembly.
		/// </summary>
		internal GeoprocessingOptions() { }

		#region Geoprocessing Options

		/// <summary>
		/// Gets (get only) if existing datasets written to on the output are overwritten. 
		/// </summary>
		public bool OverwriteExistingDatasets
		{
			get { return GPSettings.OverwriteExistingDatasets; }
		}

		/// <summary>
		/// Sets if existing datasets written to on the output are overwritten.
		///</summary> 
		///<param name="overwriteExistingDatasets">If existing datasets are to be overwritten.</param>
		public void SetOverwriteExistingDatasets(bool overwriteExistingDatasets)
		{
			// Each setter writes a named geoprocessing option; the key strings differ from the
			// property names and must match exactly what the settings store expects, so a typo
			// silently writes a different option.
			GPSettings.SetOption("OverwriteOutput", overwriteExistingDatasets);
		}

		/// <summary>
		/// Gets (get only) if layers are added to open session overwritten by new results (layers with same name/path). 
		/// </summary>
		public bool RemoveOverwrittenLayers
		{
			get { return GPSettings.RemoveOverwrittenLayers; }
		}

		/// <summary>
		/// Sets if layers are added to open session overwritten by new results (layers with same name/path).
		///</summary> 
		///<param name="removeOverwrittenLayers">If overwritten layers are to be removed.</param>
		public void SetRemoveOverwrittenLayers(bool removeOverwrittenLayers)
		{
			GPSettings.SetOption("RemoveOverwrittenLayers", removeOverwrittenLayers);
		}

		/// <summary>
		/// Gets (get only) if output datasets are added to the open map. 
		/// </summary>
		public bool AddOutputDatasetsToOpenMap
		{
			get { return GPSettings.AddOutputDatasetsToOpenMap; }
		}

		/// <summary>
		/// Sets if output datasets are added to the open map.
		///</summary> 
		///<param name="addOutputDatasetsToOpenMap">If output datasets are to be added to the open map.</param>
		public void SetAddOutputDatasetsToOpenMap(bool addOutputDatasetsToOpenMap)
		{
			// The key is AddOutputsToMap, not the property name.
			GPSettings.SetOption("AddOutputsToMap", addOutputDatasetsToOpenMap);
		}

		/// <summary>
		/// Gets (get only) if parameters that are disabled are displayed in tools.
		/// </summary>
		public bool DisplayDisabledParameters
		{
			get { return GPSettings.DisplayDisabledParameters; }
		}

		/// <summary>
		/// Sets if parameters that are disabled are displayed in tools.
		///</summary> 
		///<param name="displayDisabledParameters">If parameters that are disabled should be displayed.</param>
		public void SetDisplayDisabledParameters(bool displayDisabledParameters)
		{
			GPSettings.SetOption("DisplayDisabledParams", displayDisabledParameters);
		}

		/// <summary>
		/// Gets (get only) if the user is able to use Undo. 
		/// </summary>
		public bool EnableUndoOn
		{
			get { return GPSettings.EnableUndoOn; }
		}

		/// <summary>
		/// Sets if the user is able to use Undo.
		///</summary> 
		///<param name="enableUndoOn">If the user is to be able to use Undo.</param>
		public void SetEnableUndoOn(bool enableUndoOn)
		{
			GPSettings.SetOption("EnableUndo", enableUndoOn);
		}

		/// <summary>
		/// Gets (get only) if data is displayed as a shortened data path or as the parameterized value with added parameters. 
		/// </summary>
		public bool DisplayShortedDataPaths
		{
			get { return GPSettings.DisplayShortedDataPaths; }
		}

		/// <summary>
		/// Sets if data is displayed as a shortened data path or as the parameterized value with added parameters.
		///</summary> 
		///<param name="displayShortedDataPaths">If data is to be displayed as shortened path.</param>
		public void SetDisplayShortedDataPaths(bool displayShortedDataPaths)
		{
			// The key is ShortenedDataPath; the member names keep their spelling as part of the
			// API.
			GPSettings.SetOption("ShortenedDataPath", displayShortedDataPaths);
		}

		/// <summary>
		/// Gets (get only) if new output layers are added to the top of the Map Contents. 
		/// </summary>
		public bool AddToTopOfMapContents
		{
			get { return GPSettings.AddToTopOfMapContents; }
		}

		/// <summary>
		/// Sets if new output layers are added to the top of the Map Contents.
		///</summary> 
		///<param name="addToTopOfMapContents">If new output layers are to be added to the top of the Map Contents.</param>
		public void SetAddToTopOfMapContents(bool addToTopOfMapContents)
		{
			GPSettings.SetOption("AddToTopOfMapContents", addToTopOfMapContents);
		}

		/// <summary>
		/// Gets (get only) if geoprocessing tools in Python scripts or models are anaylzed during a tool's validation process. 
		/// </summary>
		public bool AnalyzeScriptsAndModels
		{
			get { return GPSettings.AnalyzeScriptsAndModels; }
		}

		/// <summary>
		/// Sets if geoprocessing tools in Python scripts or models are anaylzed during a tool's validation process.
		///</summary> 
		///<param name="analyzeScriptsAndModels">If geoprocessing tools in Python scripts or models are anaylzed during a tool's validation process.</param>
		public void SetAnalyzeScriptsAndModels(bool analyzeScriptsAndModels)
		{
			// The key is AnalysisForPro.
			GPSettings.SetOption("AnalysisForPro", analyzeScriptsAndModels);
		}

		/// <summary>
		/// Gets (get only) if the Messages window opens automatically when a tool runs. 
		/// </summary>
		public bool AutoOpenMessagesWindow
		{
			get { return GPSettings.AutoOpenMessagesWindow; }
		}

		/// <summary>
		/// Sets if the Messages window opens automatically when a tool runs.
		///</summary> 
		///<param name="autoOpenMessagesWindow">If the Messages window opens automatically when a tool runs.</param>
		public void SetAutoOpenMessagesWindow(bool autoOpenMessagesWindow)
		{
			// The key is AutoOpenDetails for the Messages window.
			GPSettings.SetOption("AutoOpenDetails", autoOpenMessagesWindow);
		}

		#endregion Geoprocessing Options

		#region Geoprocessing History Options

		/// <summary>
		/// Gets (get only) if tool execution is recorded in geoprocessing history. 
		/// </summary>
		public bool WriteGPOperationsToHistory
		{
			get { return GPSettings.WriteGPOperationsToHistory; }
		}

		/// <summary>
		/// Sets if tool execution is recorded in geoprocessing history.
		///</summary> 
		///<param name="writeGPOperationsToHistory">If tool execution is recorded in geoprocessing history.</param>
		public void SetWriteGPOperationsToHistory(bool writeGPOperationsToHistory)
		{
			// History, log and lineage map to the keys AddHistoryItem, LogOperations and
			// LogLineage.
			GPSettings.SetOption("AddHistoryItem", writeGPOperationsToHistory);
		}

		/// <summary>
		/// Gets (get only) if tool execution is recorded to an external log file. 
		/// </summary>
		public bool WriteGPOperationsToLog
		{
			get { return GPSettings.WriteGPOperationsToLog; }
		}

		/// <summary>
		/// Sets if tool execution is recorded to an external log file.
		///</summary> 
		///<param name="writeGPOperationsToLog">If tool execution is recorded to an external log file.</param>
		public void SetWriteGPOperationsToLog(bool writeGPOperationsToLog)
		{
			GPSettings.SetOption("LogOperations", writeGPOperationsToLog);
		}

		/// <summary>
		/// Gets (get only) if the history of a dataset is updated as it is used in a tool.
		/// </summary>
		public bool WriteGPOperationsToDataset
		{
			get { return GPSettings.WriteGPOperationsToDataset; }
		}

		/// <summary>
		/// Sets if the history of a dataset is updated as it is used in a tool.
		///</summary> 
		///<param name="writeGPOperationsToDataset">If the history of a dataset is updated as it is used in a tool.</param>
		public void SetWriteGPOperationsToDataset(bool writeGPOperationsToDataset)
		{
			GPSettings.SetOption("LogLineage", writeGPOperationsToDataset);
		}
		#endregion Geoprocessing History Options

		#region Geoprocessing Messages Options

		/// <summary>
		/// Gets (get only) if a pop-up message is shown on screen when the tool completes execution.
		/// </summary>
		public bool ShowNotificationOnToolCompletion
		{
			get { return GPSettings.ShowNotificationOnToolCompletion; }
		}

		/// <summary>
		/// Sets if a pop-up message is shown on screen when the tool completes execution.
		///</summary> 
		///<param name="showNotificationOnToolCompletion">If a pop-up message is shown on screen when the tool completes execution.</param>
		public void SetShowNotificationOnToolCompletion(bool showNotificationOnToolCompletion)
		{
			// The key is ShowToastNotification.
			GPSettings.SetOption("ShowToastNotification", showNotificationOnToolCompletion);
		}

		/// <summary>
		/// Gets (get only) if messages are displayed on projection and transformations.
		/// </summary>
		public bool ShowProjectionTransformationMessages
		{
			get { return GPSettings.ShowProjectionTransformationMessages; }
		}

		/// <summary>
		/// Sets if messages are displayed on projection and transformations.
		///</summary> 
		///<param name="showProjectionTransformationMessages">If messages are displayed on projection and transformations.</param>
		public void SetShowProjectionTransformationMessages(bool showProjectionTransformationMessages)
		{
			// The three message-level keys share the MessageLevel_ prefix.
			GPSettings.SetOption("MessageLevel_ProjectionTransformation", showProjectionTransformationMessages);
		}

		/// <summary>
		/// Gets (get only) if messages are displayed on command syntax and messages.
		/// </summary>
		public bool ShowCommandSyntaxMessages
		{
			get { return GPSettings.ShowCommandSyntaxMessages; }
		}

		/// <summary>
		/// Sets if messages are displayed on command syntax and messages.
		///</summary> 
		///<param name="showCommandSyntaxMessages">Whether messages are displayed on command syntax and messages.</param>
		public void SetShowCommandSyntaxMessages(bool showCommandSyntaxMessages)
		{
			GPSettings.SetOption("MessageLevel_CommandSyntax", showCommandSyntaxMessages);
		}

		/// <summary>
		/// Gets (get only) if messages are displayed on diagnostics and debugging.
		/// </summary>
		public bool ShowDiagnosticMessages
		{
			get { return GPSettings.ShowDiagnosticMessages; }
		}

		/// <summary>
		/// Sets if messages are displayed on diagnostics and debugging.
		///</summary> 
		///<param name="showDiagnosticMessages">Whether messages are displayed on diagnostics and debugging.</param>
		public void SetShowDiagnosticMessages(bool showDiagnosticMessages)
		{
			GPSettings.SetOption("MessageLevel_Diagnostics", showDiagnosticMessages);
		}

		#endregion Geoprocessing Messages Options
	}
}
