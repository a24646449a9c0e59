/*
 * Declares a struct and a COM interface for calling native airport services. CNSInfo is passed to
 * GenerateCNS by reference with [In][Out], so the native side can both read it and write into it.
 * Its three strings are marshaled as BSTRs and all its other fields are doubles, laid out in
 * declaration order, so the field order and types must match the native layout. The interface can
 * also find intersections and read a DEM Z value at a point.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	internal struct CNSInfo
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string Specification;
		[MarshalAs(UnmanagedType.BStr)]
		public string Classification;
		[MarshalAs(UnmanagedType.BStr)]
		public string DegreeInputSource;
		public double DegreeInput;
		public double FirstCylinderRadius;
		public double ConeRadius;
		public double ConeAngle;
		public double SecondCylinderRadius;
		public double SecondCylinderHeight;
		public double A;
		public double BaseA;
		public double b;
		public double hDirectional;
		public double r;
		public double BaseR;
		public double D;
		public double HDirectional;
		public double L;
		public double Phi;
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("06050DF5-0E99-42A9-9B9C-90546A32AE7D")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	interface IAirportService
	{
		IntPtr GenerateCNS(WKSPointZ wksFirstPointZ, WKSPointZ wksSecondPointZ, [In][Out] ref CNSInfo cNSInfo, string spatialReferenceXML);
		INativePropertySet FindIntersection(WKSPointZ wksFirstPointZ, int ProjectID, string mapURI, string layerURI);
		double GetDEMZVALUE(WKSPointZ wkspointZ, int intProjectID, string bstrMapURI, string layerURI, string spatRefXML);
	}
}
