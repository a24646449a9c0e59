/*
 * Contract for an image view that raises PropertyChanged. It hit-tests and moves guides, converts
 * between device-independent pixels and values in optional units, and reports its extent, zoom
 * percentage and cursor position. It also maps world coordinates to client coordinates and pastes
 * CIM elements into a container.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NationalImagery.ImageUX;

namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX
{
	internal interface IImageViewInternal : INotifyPropertyChanged
	{
		internal ImageViewer ImageViewer { get; }

		internal CIMGuide HitTestGuide(double x, double y);

		bool IsVisible { get; }

		void MoveGuide(bool isVertical, double from, double to);

		internal double FromPixels(double dip, int? units);

		internal double ToPixels(double value, int? units);

		double ZoomPercentage { get; }

		internal EnvelopeN GetExtent(int? units);

		double CursorX { get; }

		double CursorY { get; }

		/// <summary>
		/// Results come back through the two ref parameters rather than a return value, so callers
		/// must pass variables that are already assigned.
		/// </summary>
		void WorldToClient(double x, double y, ref double clientX, ref double clientY);

		CIMGuide LastRulerClick { get; set; }

		Task Paste(View view, IElementContainer container, string srcUri, WKSEnvelope srcExtent, int srcUnitID, CIMElement[] cimElements, string groupElementName);

		System.Func<bool, double> BglAlignFunc { get; }
	}
}
