/*
 * Shows the modal export dialogs and copies the user's choices back to the caller. Each method
 * keeps one view model per dialog in a static field, created on first use and reused afterwards.
 * It seeds that view model from the passed parameters, shows it, and writes its values into p only
 * when the dialog result is true. A closed or cancelled dialog returns false and leaves p as
 * passed.
 */
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
	internal static class ExportDialogUtility
	{
		#region private members
		/// <summary>
		/// These are static, so each view model outlives a single dialog and every later call
		/// reuses it.
		/// </summary>
		private static MetadataToCSVDialogViewModel _metadataToCSVVM = null;
		private static MetadataToFeatureDialogViewModel _metadataToFeaturesVM = null;
		private static VMTIToFeatureDialogViewModel _vmtiToFeaturesVM = null;
		private static FrameToImageDialogViewModel _frameToImageVM = null;
		private static RecordLiveStreamDialogViewModel _recordLiveStreamVM = null;
		#endregion

		#region public methods
		/// <summary>
		/// To display Dialog for Metadata to CSV
		/// </summary>
		public static bool GetMTDTToCSVParams(ref ExportParams p)
		{
			if (_metadataToCSVVM == null)
				_metadataToCSVVM = new MetadataToCSVDialogViewModel();

			// Reseeding on every call overwrites whatever the reused view model kept from its
			// previous showing.
			_metadataToCSVVM.SetDialogDefaultValues(p);

			global::ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(_metadataToCSVVM, null, null);
			// A null result and a false result both fall through to return false.
			if (_metadataToCSVVM.DialogResult.HasValue)
			{
				if (_metadataToCSVVM.DialogResult.Value)
				{
					// ExportParams is a value type, as the nullable ExportParams property in
					// ExportParamsUtility shows, so ref is what lets the dialog's values reach the
					// caller's variable.
					_metadataToCSVVM.UpdateConfigurationValues(ref p);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// To display Dialog for Metadata to FeatureClass
		/// </summary>
		public static bool GetMTDTToFeaturesParams(ref ExportParams p)
		{
			if (_metadataToFeaturesVM == null)
				_metadataToFeaturesVM = new MetadataToFeatureDialogViewModel();

			_metadataToFeaturesVM.SetDialogDefaultValues(p);

			global::ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(_metadataToFeaturesVM, null, null);
			if (_metadataToFeaturesVM.DialogResult.HasValue)
			{
				if (_metadataToFeaturesVM.DialogResult.Value)
				{
					_metadataToFeaturesVM.UpdateConfigurationValues(ref p);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// To display Dialog for VMTI to FeatureClass
		/// </summary>
		public static bool GetVMTIToFeaturesParams(ref ExportParams p)
		{
			if (_vmtiToFeaturesVM == null)
				_vmtiToFeaturesVM = new VMTIToFeatureDialogViewModel();

			_vmtiToFeaturesVM.SetDialogDefaultValues(p);

			global::ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(_vmtiToFeaturesVM, null, null);
			if (_vmtiToFeaturesVM.DialogResult.HasValue)
			{
				if (_vmtiToFeaturesVM.DialogResult.Value)
				{
					_vmtiToFeaturesVM.UpdateConfigurationValues(ref p);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// To display Dialog for Exported Frame to Image
		/// </summary>
		public static bool GetExportFramesParams(ref ExportParams p)
		{
			if (_frameToImageVM == null)
				_frameToImageVM = new FrameToImageDialogViewModel();

			_frameToImageVM.SetDialogDefaultValues(p);

			global::ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(_frameToImageVM, null, null);
			if (_frameToImageVM.DialogResult.HasValue)
			{
				if (_frameToImageVM.DialogResult.Value)
				{
					_frameToImageVM.UpdateConfigurationValues(ref p);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// To display Dialog for Exported Recorded Live Streaming
		/// </summary>
		public static bool GetRecordLiveStreamParam(ref ExportParams p)
		{
			if (_recordLiveStreamVM == null)
				_recordLiveStreamVM = new RecordLiveStreamDialogViewModel();

			_recordLiveStreamVM.SetDialogDefaultValues(p);

			global::ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(_recordLiveStreamVM, null, null);
			if (_recordLiveStreamVM.DialogResult.HasValue)
			{
				if (_recordLiveStreamVM.DialogResult.Value)
				{
					_recordLiveStreamVM.UpdateConfigurationValues(ref p);
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
