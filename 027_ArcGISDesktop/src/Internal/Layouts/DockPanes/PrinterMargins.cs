/*
 * Holds four page margins plus a separate set of four delta values; the constructor zeroes the
 * deltas and each setter replaces only its own four.
 */
namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
	struct PrinterMargins
	{
		public PrinterMargins(double _left, double _top, double _right, double _bottom)
		{
			Left = _left;
			Top = _top;
			Right = _right;
			Bottom = _bottom;
			DeltaLeft = DeltaRight = DeltaTop = DeltaBottom = 0.0;
		}
		/// <summary>
		/// Being a struct, a setter called on a copy, such as a property's returned value, changes
		/// only that copy.
		/// </summary>
		public void SetMargins(double _left, double _top, double _right, double _bottom)
		{
			Left = _left;
			Top = _top;
			Right = _right;
			Bottom = _bottom;
		}
		public void SetDeltaMargins(double _left, double _top, double _right, double _bottom)
		{
			DeltaLeft = _left;
			DeltaTop = _top;
			DeltaRight = _right;
			DeltaBottom = _bottom;
		}
		public double Left { get; private set; }
		public double Top { get; private set; }
		public double Right { get; private set; }
		public double Bottom { get; private set; }

		public double DeltaLeft { get; private set; }
		public double DeltaTop { get; private set; }
		public double DeltaRight { get; private set; }
		public double DeltaBottom { get; private set; }
	}
}
