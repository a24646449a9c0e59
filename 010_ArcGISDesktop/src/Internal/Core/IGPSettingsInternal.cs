/*
 * Exposes geoprocessing options as read-only flags; SetOption is the only setter and takes the
 * option by string name with a bool value.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	public interface IGPSettingsInternal
	{
		// General
		bool OverwriteExistingDatasets { get; }

		bool RemoveOverwrittenLayers { get; }

		bool AddOutputDatasetsToOpenMap { get; }

		// DisplayDisabledParameters
		bool DisplayDisabledParameters { get; }

		// Logging 
		bool EnableUndoOn { get; }

		bool DisplayShortedDataPaths { get; }

		bool AnalyzeScriptsAndModels { get; }

		// Messages
		bool AutoOpenMessagesWindow { get; }

		bool WriteGPOperationsToHistory { get; }

		bool WriteGPOperationsToLog { get; }

		bool WriteGPOperationsToDataset { get; }

		bool AddToTopOfMapContents { get; }

		// Notifications
		bool ShowNotificationOnToolCompletion { get; }

		// Messages
		bool ShowProjectionTransformationMessages { get; }

		bool ShowCommandSyntaxMessages { get; }

		bool ShowDiagnosticMessages { get; }

		/// <summary>
		/// The signature does not fix which names are accepted: any string compiles, so a
		/// misspelled name is not caught at compile time.
		/// </summary>
		void SetOption(string optionName, bool optionValue);
	}
}
