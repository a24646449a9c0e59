/*
 * Declares two COM interfaces bound by IID to COM objects: one for map export and KML feature
 * visibility, the other for viewer notifications whose methods return nothing. Both use IUnknown
 * layout, so each method binds by its declaration position, and reordering members shifts every
 * later vtable slot.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.KML;

namespace ArcGIS.Desktop.Internal.Mapping
{

	[ComImport]
	[Guid("52940071-8E8A-4540-9B6A-548C29BB501D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IMapViewerService
	{

		/// <summary>
		/// Time, range, floor and analysis settings travel as XML text in BSTRs, and dpiX and dpiY
		/// set each resolution axis separately.
		/// </summary>
		void
		ExportMap([In] int repositoryId,
			[In][MarshalAs(UnmanagedType.BStr)] string mapPath,
			long viewerID,
			[In][MarshalAs(UnmanagedType.BStr)] string timeValueXML,
			esriTimeRelation timeRelation,
			[In][MarshalAs(UnmanagedType.BStr)] string rangesXML,
			[In][MarshalAs(UnmanagedType.BStr)] string floorXML,
			[In][MarshalAs(UnmanagedType.BStr)] string analysisXML,
			[In][MarshalAs(UnmanagedType.BStr)] string outputFileName,
			ExportFileType type,
			[In] double dpiX,
			[In] double dpiY, double scale);

		/// <summary>
		/// The feature and visibility arrays are passed without any count argument.
		/// </summary>
		void
		ChangeKMLFeatureVisibility(int projectID,
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			int layerID, IKMLFile kmlFile, IKMLFeature[] kmlFeatures, bool[] visibilities);


	}


	[ComImport]
	[Guid("D27DACBE-E6DA-4091-BFFE-F4FB9652AA6B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IMapViewerSync
	{
		void
		OnIdentifyComplete();

		void
		OnMeasurementsUpdated();

		void
		OnUpdateManagedTime(double startTime,
			double endTime,
			bool hasStartTime,
			bool hasEndTime);

		void
		OnSimulationPositionChanged(int layerId,
									float currentPlaybackPosition);


		/// <summary>
		/// savedFrames is marshaled as a SAFEARRAY, which carries its own length.
		/// </summary>
		void
OnSimulationCacheChanged(int layerId,
	[In][MarshalAs(UnmanagedType.SafeArray)] float[] savedFrames);

		void
		OnQuerySessionIDChanged(int querySessionID);
	}
}
