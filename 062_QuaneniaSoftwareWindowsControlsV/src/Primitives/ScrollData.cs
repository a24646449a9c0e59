/*
 * Holds the scroll state a ScrollViewer owner reads: the extent, the logical viewport and the
 * offset. TryUpdateOffset applies a requested scroll, and Update records the sizes and offset from
 * a new layout. Each of them calls InvalidateScrollInfo on the owner only when a stored value
 * actually changes. Reset sets the offset, extent and viewports back to zero.
 */
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Media;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {
	/// <summary>
	/// Stores scrolling data.
	/// </summary>
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Class is instantiated using generic types.")]
	internal class ScrollData {

		public bool CanHorizontallyScroll;
		public bool CanVerticallyScroll;
		public Size Extent;
		public Point Offset;
		public double PhysicalViewport;
		public ScrollViewer ScrollOwner;
		public Size LogicalViewport;

		public const double LineSize = 16.0;
		/// <summary>
		/// This is read once when the type initializes, so a later change to the system setting is
		/// not picked up.
		/// </summary>
		public static readonly int WheelScrollLines = SystemParameters.WheelScrollLines;
		public Point ComputedOffset = new Point(0, 0);

		public void Reset() {
			Offset = default(Point);
			Extent = LogicalViewport = default(Size);
			PhysicalViewport = 0;
		}
		public bool TryUpdateOffset(Point offset) {
			offset.X = MathHelper.Range(offset.X, 0, Extent.Width - LogicalViewport.Width);
			offset.Y = MathHelper.Range(offset.Y, 0, Extent.Height - LogicalViewport.Height);
			// The method returns true only when the limited offset differs from the stored one, so
			// callers can tell whether the scroll had any effect.
			if (!offset.IsEffectivelyEqual(Offset)) {
				Offset = offset;
				if (ScrollOwner != null)
					ScrollOwner.InvalidateScrollInfo();
				return true;
			}
			return false;
		}
		public void Update(Size viewport, Size extent, Point offset) {
			Offset = offset;
			// The new offset is compared with ComputedOffset because Offset was already
			// overwritten above; comparing with Offset would never detect a change in offset.
			if ((!viewport.IsEffectivelyEqual(LogicalViewport)) || (!extent.IsEffectivelyEqual(Extent)) || (!offset.IsEffectivelyEqual(ComputedOffset))) {
				LogicalViewport = viewport;
				Extent = extent;
				ComputedOffset = offset;
				if (ScrollOwner != null)
					ScrollOwner.InvalidateScrollInfo();
			}
		}
	}
}
