/*
 * Declares a COM callback interface whose methods are notifications about drawing, camera moves,
 * selection, sketches, analysis, stereo views, snapping and drawing alerts. Only the
 * elevation-along-path callback returns a value. Because the interface is IUnknown-based, callers
 * bind to each method by its slot in declaration order rather than by name.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	/// <summary>
	/// ComImport with a fixed GUID ties this declaration to an existing COM interface, so
	/// reordering, inserting or removing methods would shift the slots and misroute calls.
	/// EditorBrowsable Never hides it from IntelliSense.
	/// </summary>
	[ComImport, Guid("7202CE57-2BCE-46B4-A7CC-ABF5DEDA2600"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
		EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IViewerSync
	{
		void OnInitialDraw();
		void OnDrawingStarted();
		/// <summary>
		/// VariantBool marshals the flag as a 16-bit VARIANT_BOOL (true is -1, false is 0) instead
		/// of a 4-byte BOOL.
		/// </summary>
		void OnDrawingComplete([In, MarshalAs(UnmanagedType.VariantBool)] bool geoFeatures);
		void OnCameraChanged(ArcGIS.Desktop.Internal.Mapping.CameraInfo camera);
		void OnCameraChanging();
		void OnCameraChangeIgnored();
		void OnCameraInterrupted();
		void OnSelectionStarted();
		void OnSelectionComplete(int selectionCount, long[] selection, string selectionIdentifier);
		void OnAuxiliarySelectionComplete(long[] selection, string selectionIdentifier);
		void OnStandaloneTableSelectionChanged(string tablePath, int[] selection, string selectionIdentifier);
		void OnSketchComplete(int sketchId, ArcGIS.Desktop.Mapping.SketchGeometryType geoType, string geometry, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet properties);
		void OnSketchCancelled(int sketchId);
		void OnSketchIndirectlyCancelled(int sketchId);
		void OnEditSketchOperationStackChanged(ArcGIS.Desktop.Internal.Mapping.SketchOperationType operationType, ArcGIS.Desktop.Internal.Mapping.SketchOperationStackChangeType changeType);
		void OnAnimationChanged(string keyframeXML);
		void OnExploratoryAnalysisUpdated(int Id, ArcGIS.Desktop.Internal.Mapping.ExploratoryAnalysisType type);
		void OnExploratoryAnalysisSelected(int selected, int selectedTarget, ArcGIS.Desktop.Internal.Mapping.ExploratoryAnalysisType selectedAll);
		void OnCutAndFillCalculationComplete(ArcGIS.Desktop.Internal.Mapping.CutAndFillCalculationResults results);
		/// <summary>
		/// The boolean result is likewise returned as a VARIANT_BOOL.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool OnElevationAlongPathResults(double[] positionElevations, double[] percents);
		void OnStereoCursorChanged(ArcGIS.Desktop.Internal.DesktopService.WKSPointZ position);
		void OnMajorOperationCompleted(ArcGIS.Desktop.Internal.Mapping.MajorOperationsCode code, bool succeeded);
		void OnStereoViewChanged(ArcGIS.Desktop.Internal.Mapping.StereoViewHint hint);
		void OnElementIdentifyComplete();
		void OnSnapResultChanged(int viewerID, ArcGIS.Desktop.Internal.Mapping.ISnapState[] snapData,
												   ArcGIS.Desktop.Internal.DesktopService.WKSPoint ptClient);
		void OnDrawingAlert(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pPropSet);
		void OnClearDrawingAlerts();
	}
}
