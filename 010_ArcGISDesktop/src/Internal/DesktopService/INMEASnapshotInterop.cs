/*
 * Declares a COM interface of Try-style getters over one snapshot. Each method returns a bool and
 * writes its value through ref parameters. None of these bools carries MarshalAs, so each marshals
 * as VARIANT_BOOL.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("31651935-cc2a-4ea1-b941-5c4458b80640")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface INMEASnapshotInterop
	{
		/// <summary>
		/// WKSPoint is passed by reference, so the native side writes the location into the
		/// caller's variable.
		/// </summary>
		bool TryGetLocation(ref WKSPoint point);
		bool TryGetDateTime(ref double dateTime);
		bool TryGetEffectiveZ(ref double effectiveZ);
		bool TryGetSpeedOverGround(ref double speedOverGround);
        bool TryGetCourseOverGround(ref double courseOverGround);
        bool TryGetHDOP(ref double hdop);
        bool TryGetVDOP(ref double vdop);
        bool TryGetPDOP(ref double pdop);
        bool TryGetGGAQualityIndicator(ref int ggaQualityIndicator);
        bool TryGetNumSatelliteVehiclesInUse(ref int svInUse);
        bool TryGetOrthometricHeight(ref double orthometricHeight);
        bool TryGetGeoidSeparation(ref double geoidSeparation);
        bool TryGetDifferentialRecordAge(ref double differentialRecordAge);
        bool TryGetStationId(ref int stationId);
        bool TryGetNumSatelliteVehiclesInView(ref int numSV);
        /// <summary>
        /// index selects the satellite as an unsigned 32-bit value, and id, elevation, azimuth and
        /// snr are all written back through ref.
        /// </summary>
        bool TryGetSatelliteVehicle(uint index, ref uint id, ref double elevation, ref double azimuth, ref uint snr);
        bool TryGetAccuracy(ref double horizontalAccuracy, ref double verticalAccuracy);
        bool TryGetAverageSNR(ref double averageSNR);
        /// <summary>
        /// The ref bool also marshals as VARIANT_BOOL.
        /// </summary>
        bool TryGetMeetsAccuracyThreshold(ref bool meetsAccuracyThreshold);
	}
}
