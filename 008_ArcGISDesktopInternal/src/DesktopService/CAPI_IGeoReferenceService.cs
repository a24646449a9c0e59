/*
 * Declares the COM service that georeferences a layer identified by LayerInfo. It can move, scale
 * or rotate the layer about an origin, fit it from two point pairs, reset it and save it. It also
 * reads or writes transformations stored on an item and projects raw coordinates between two
 * well-known IDs. Members are called by vtable position, so their order must match the native
 * interface.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// No member uses PreserveSig, so a failing HRESULT from any call surfaces as an exception.
	/// </summary>
	[Guid("0E364676-C945-4995-82C1-BC0ED9A1B53E")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IGeoReferenceService
	{
		void ImportControlPoints(
			LayerInfo layerInfo,
			string filePath);

		void MoveToDisplay(
			LayerInfo layerInfo,
			double x,
			double y,
			double z,
			WKSPointZ origin);

		void Move(
			LayerInfo layerInfo,
			double x,
			double y,
			double z,
			WKSPointZ origin);

		void Scale(
			LayerInfo layerInfo,
			double scale,
			WKSPointZ origin);

		void Rotate(
			LayerInfo layerInfo,
			double angle,
			WKSPointZ origin);

		void Apply(
			LayerInfo layerInfo,
			WKSPointZ from1,
			WKSPointZ from2,
			WKSPointZ to1,
			WKSPointZ to2);

		void Reset(
			LayerInfo layerInfo);

		void Transform(
			LayerInfo layerInfo,
			RSTProperties rstProperties);

		void Save(
			LayerInfo layerInfo);

		void SaveToWorkspace(
			LayerInfo layerInfo);

		void SaveAs(
			LayerInfo layerInfo,
			string filePath);

		[return: MarshalAs(UnmanagedType.BStr)]
		string SessionInformation(
			LayerInfo layerInfo);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsExtentInvalidPerSpatialReference(
			LayerInfo layerInfo);

		void EnsureValidSpatialReference(
			LayerInfo layerInfo);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsDefaultBIMSpatialReference(
			LayerInfo layerInfo);

		double[] GetCurrentTransformationFromItemInfo(
			ItemInfoValue itemInfo);

		void UpdateTransformationOnItemInfo(
			ItemInfoValue itemInfo,
			GeoreferenceOutputFormat outputFormat,
			RSTProperties rstProperties);

		void RefreshLayer(
			LayerInfo layerInfo);

		double[] ProjectPoints(
			int numPoints,
			int wkidSource,
			int wkidTarget,
			double[] pointArray);
	}

	/// <summary>
	/// Values are implicit: Matrix is 0, ControlPoints 1 and RSTProperties 2. They cross to native
	/// code as these integers, so inserting a member would renumber the ones after it.
	/// </summary>
	enum GeoreferenceOutputFormat
	{
		Matrix = 0,
		ControlPoints,
		RSTProperties
	}
}
