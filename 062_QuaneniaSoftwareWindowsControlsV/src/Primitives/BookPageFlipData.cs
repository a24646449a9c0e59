using System;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives
{
	/// <summary>
	/// Encapsulates the data for Book items that are used during a flip operation.
	/// </summary>
	internal class BookPageFlipData
	{
		// Constructor
		private BookPageFlipData() { }

		/// <summary>
		/// Gets the active corner.
		/// </summary>
		public Corner ActiveCorner { get; private set; }

		/// <summary>
		/// Returns the BookPageFlipData instance for the specified book.
		/// </summary>
		public static BookPageFlipData Create(Book book, Corner activeCorner) {
			// ActiveCorner is assigned before the null check, but the half-built result is
			// discarded if the check throws.
			BookPageFlipData result = new BookPageFlipData();
			result.ActiveCorner = activeCorner;

			if (book == null)
				throw new ArgumentNullException("book");

			// Get a flag indicating whether the flip is horizontal
			result.IsHorizontal = (book.Orientation == Orientation.Horizontal);

			// Get the reverse indexes
			int[] reverseIndex = null;
			int[] revealIndex = null;
			// With a pending view index, the flip targets that view directly. The reverse pages
			// are its two item indexes swapped, so the page landing on the back side is that
			// view's front and vice versa.
			if (book.PendingViewIndex.HasValue) {
				revealIndex = book.ViewIndexToItemIndexes(book.PendingViewIndex.Value);
				// Assumes ViewIndexToItemIndexes returns at least two entries.
				reverseIndex = new int[] { revealIndex[1], revealIndex[0] };
			}
			else {
				// Without a pending view, the flip moves one spread: the reverse side is the
				// adjacent item and the revealed page is the one after it, in either direction.
				// Indexes may fall outside the item range; GetPage's result for them decides
				// IsValid.
				reverseIndex = new int[] { book.SelectedBackIndex - 1, book.SelectedFrontIndex + 1 };
				revealIndex = new int[] { book.SelectedBackIndex - 2, book.SelectedFrontIndex + 2 };
			}

			if (result.IsHorizontal) {
				// In a horizontal book each page takes half the width and flips about the vertical
				// spine at x = PageWidth.
				result.PageWidth = book.ActualWidth / 2;
				result.PageHeight = book.ActualHeight;
				result.PageRadius = result.PageWidth;
				// The spine radius is the page diagonal. Example: a 400x300 book gives pages
				// 200x300, and a radius of sqrt(200^2 + 300^2), about 360.6, or about 352.6 with
				// the effective value.
				result.SpineRadius = Math.Sqrt(Math.Pow(result.PageRadius, 2) + Math.Pow(result.PageHeight, 2));
				result.SpineRadiusEffective = result.SpineRadius - 8.0;
				// The mask is 1.6 times the page height so it still covers the page while rotated
				// during the curl. Its origin sits 15% of that height above the top edge.
				result.MaskSize = new Size(result.PageWidth, result.PageHeight * 1.6);

				// Left corners flip the back page and take index 0 of the arrays, and right
				// corners flip the front page and take index 1. Top and bottom differ only in
				// which spine end is nearest.
				switch (result.ActiveCorner) {
					case Corner.BottomLeft:
						result.ObversePage = book.GetPage(book.SelectedBackIndex);
						result.ObversePageOrigin = new Point(0, 0);
						result.ReversePage = book.GetPage(reverseIndex[0]);
						result.ReversePageOrigin = new Point(result.PageWidth, 0);
						result.RevealedPage = book.GetPage(revealIndex[0]);
						result.NearestEdgePoint = new Point(0, 0);
						result.OppositeEdgePoint = new Point(book.ActualWidth, 0);
						result.NearestSpinePoint = new Point(result.PageWidth, 0);
						result.FarthestSpinePoint = new Point(result.PageWidth, result.PageHeight);
						result.MaskOrigin = new Point(result.MaskSize.Width, result.MaskSize.Height * -.15);
						result.RotationAdjustmentPage = 180;
						break;
					case Corner.BottomRight:
						result.ObversePage = book.GetPage(book.SelectedFrontIndex);
						result.ObversePageOrigin = new Point(result.PageWidth, 0);
						result.ReversePage = book.GetPage(reverseIndex[1]);
						result.ReversePageOrigin = new Point(0, 0);
						result.RevealedPage = book.GetPage(revealIndex[1]);
						result.NearestEdgePoint = new Point(book.ActualWidth, 0);
						result.OppositeEdgePoint = new Point(0, 0);
						result.NearestSpinePoint = new Point(result.PageWidth, 0);
						result.FarthestSpinePoint = new Point(result.PageWidth, result.PageHeight);
						result.MaskOrigin = new Point(-result.MaskSize.Width, result.MaskSize.Height * -.15);
						break;
					case Corner.TopLeft:
						result.ObversePage = book.GetPage(book.SelectedBackIndex);
						result.ObversePageOrigin = new Point(0, result.PageHeight);
						result.ReversePage = book.GetPage(reverseIndex[0]);
						result.ReversePageOrigin = new Point(result.PageWidth, result.PageHeight);
						result.RevealedPage = book.GetPage(revealIndex[0]);
						result.NearestEdgePoint = new Point(0, book.ActualHeight);
						result.OppositeEdgePoint = new Point(book.ActualWidth, book.ActualHeight);
						result.NearestSpinePoint = new Point(result.PageWidth, result.PageHeight);
						result.FarthestSpinePoint = new Point(result.PageWidth, 0);
						result.MaskOrigin = new Point(result.MaskSize.Width, result.MaskSize.Height * -.15);
						result.RotationAdjustmentPage = 180;
						break;
					case Corner.TopRight:
					default:
						result.ObversePage = book.GetPage(book.SelectedFrontIndex);
						result.ObversePageOrigin = new Point(result.PageWidth, result.PageHeight);
						result.ReversePage = book.GetPage(reverseIndex[1]);
						result.ReversePageOrigin = new Point(0, result.PageHeight);
						result.RevealedPage = book.GetPage(revealIndex[1]);
						result.NearestEdgePoint = new Point(book.ActualWidth, book.ActualHeight);
						result.OppositeEdgePoint = new Point(0, book.ActualHeight);
						result.NearestSpinePoint = new Point(result.PageWidth, result.PageHeight);
						result.FarthestSpinePoint = new Point(result.PageWidth, 0);
						result.MaskOrigin = new Point(-result.MaskSize.Width, result.MaskSize.Height * -.15);
						break;
				}
			}
			else {
				// In a vertical book the pages are stacked, the spine runs horizontally at y =
				// PageHeight, and the mask is rotated 90 degrees.
				result.PageWidth = book.ActualWidth;
				result.PageHeight = book.ActualHeight / 2;
				result.PageRadius = result.PageHeight;
				result.SpineRadius = Math.Sqrt(Math.Pow(result.PageWidth, 2) + Math.Pow(result.PageRadius, 2));
				result.SpineRadiusEffective = result.SpineRadius - 8.0;
				result.MaskSize = new Size(result.PageWidth * 1.6, result.PageHeight);
				result.RotationAdjustmentMask = 90;

				switch (result.ActiveCorner) {
					case Corner.BottomLeft:
						result.ObversePage = book.GetPage(book.SelectedBackIndex);
						result.ObversePageOrigin = new Point(0, 0);
						result.ReversePage = book.GetPage(reverseIndex[0]);
						result.ReversePageOrigin = new Point(0, result.PageHeight);
						result.RevealedPage = book.GetPage(revealIndex[0]);
						result.NearestEdgePoint = new Point(0, 0);
						result.OppositeEdgePoint = new Point(0, book.ActualHeight);
						result.NearestSpinePoint = new Point(0, result.PageHeight);
						result.FarthestSpinePoint = new Point(result.PageWidth, result.PageHeight);
						result.MaskOrigin = new Point(result.MaskSize.Width * -.15, result.MaskSize.Height);
						result.RotationAdjustmentPage = 90;
						break;
					case Corner.BottomRight:
						result.ObversePage = book.GetPage(book.SelectedBackIndex);
						result.ObversePageOrigin = new Point(result.PageWidth, 0);
						result.ReversePage = book.GetPage(reverseIndex[0]);
						result.ReversePageOrigin = new Point(result.PageWidth, result.PageHeight);
						result.RevealedPage = book.GetPage(revealIndex[0]);
						result.NearestEdgePoint = new Point(book.ActualWidth, 0);
						result.OppositeEdgePoint = new Point(book.ActualWidth, book.ActualHeight);
						result.NearestSpinePoint = new Point(result.PageWidth, result.PageHeight);
						result.FarthestSpinePoint = new Point(0, result.PageHeight);
						result.MaskOrigin = new Point(result.MaskSize.Width * -.15, result.MaskSize.Height);
						result.RotationAdjustmentPage = 90;
						break;
					case Corner.TopLeft:
						result.ObversePage = book.GetPage(book.SelectedFrontIndex);
						result.ObversePageOrigin = new Point(0, result.PageHeight);
						result.ReversePage = book.GetPage(reverseIndex[1]);
						result.ReversePageOrigin = new Point(0, 0);
						result.RevealedPage = book.GetPage(revealIndex[1]);
						result.NearestEdgePoint = new Point(0, book.ActualHeight);
						result.OppositeEdgePoint = new Point(0, 0);
						result.NearestSpinePoint = new Point(0, result.PageHeight);
						result.FarthestSpinePoint = new Point(result.PageWidth, result.PageHeight);
						result.MaskOrigin = new Point(result.MaskSize.Width * -.15, -result.MaskSize.Height);
						result.RotationAdjustmentPage = -90;
						break;
					case Corner.TopRight:
					default:
						result.ObversePage = book.GetPage(book.SelectedFrontIndex);
						result.ObversePageOrigin = new Point(result.PageWidth, result.PageHeight);
						result.ReversePage = book.GetPage(reverseIndex[1]);
						result.ReversePageOrigin = new Point(result.PageWidth, 0);
						result.RevealedPage = book.GetPage(revealIndex[1]);
						result.NearestEdgePoint = new Point(book.ActualWidth, book.ActualHeight);
						result.OppositeEdgePoint = new Point(book.ActualWidth, 0);
						result.NearestSpinePoint = new Point(result.PageWidth, result.PageHeight);
						result.FarthestSpinePoint = new Point(0, result.PageHeight);
						result.MaskOrigin = new Point(result.MaskSize.Width * -.15, -result.MaskSize.Height);
						result.RotationAdjustmentPage = -90;
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the farthest spine point.
		/// </summary>
		public Point FarthestSpinePoint { get; private set; }

		/// <summary>
		/// Calculates the point on the page radius around the nearest spine point that is closest to the specified point.
		/// </summary>
		public Point GetPageRadiusConstraint(Point point) {
			Point center = this.NearestSpinePoint;
			// Projects the point onto the circle of PageRadius about the nearest spine point, so
			// the dragged corner can never pull the page off the spine. Example: centre (200,0),
			// radius 200, point (0,100) gives about (21.1, 89.4).
			double an = Math.Atan2(center.Y - point.Y, center.X - point.X);
			return new Point(center.X - Math.Cos(an) * this.PageRadius, center.Y - Math.Sin(an) * this.PageRadius);
		}

		/// <summary>
		/// Calculates the point that will align with the spine radius effective point closest to the given mouse point specified.
		/// </summary>
		public Point GetSpineRadiusConstraint(Point point, bool useEffectiveRadius) {
			Point center = this.FarthestSpinePoint;
			double an = Math.Atan2(center.Y - point.Y, center.X - point.X);
			// The effective radius is 8 units shorter than the page diagonal, which keeps the curl
			// slightly inside the farthest spine corner.
			double radius = (useEffectiveRadius) ? this.SpineRadiusEffective : this.SpineRadius;
			return new Point(center.X - Math.Cos(an) * radius, center.Y - Math.Sin(an) * radius);
		}

		/// <summary>
		/// Gets a value indicating whether it is horizontal.
		/// </summary>
		public bool IsHorizontal { get; private set; }

		/// <summary>
		/// Gets a value indicating whether it is valid.
		/// </summary>
		public bool IsValid { get { return ((this.ReversePage != null) && (this.ObversePage != null)); } }

		/// <summary>
		/// Gets the mask origin.
		/// </summary>
		public Point MaskOrigin { get; private set; }

		/// <summary>
		/// Gets the mask size.
		/// </summary>
		public Size MaskSize { get; private set; }

		/// <summary>
		/// Gets the nearest edge point.
		/// </summary>
		public Point NearestEdgePoint { get; private set; }

		/// <summary>
		/// Gets the nearest spine point.
		/// </summary>
		public Point NearestSpinePoint { get; private set; }
		
		/// <summary>
		/// Gets the obverse page.
		/// </summary>
		public BookPage ObversePage { get; private set; }
		
		/// <summary>
		/// Gets the obverse page origin.
		/// </summary>
		public Point ObversePageOrigin { get; private set; }

		/// <summary>
		/// Gets the page height.
		/// </summary>
		public double PageHeight { get; private set; }

		/// <summary>
		/// Gets the page radius.
		/// </summary>
		public double PageRadius { get; private set; }

		/// <summary>
		/// Gets the page width.
		/// </summary>
		public double PageWidth { get; private set; }

		/// <summary>
		/// Gets the opposite edge point.
		/// </summary>
		public Point OppositeEdgePoint { get; private set; }

		/// <summary>
		/// Gets the page revealed by the current flip.
		/// </summary>
		public BookPage RevealedPage { get; private set; }
		
		/// <summary>
		/// Gets the reverse page.
		/// This is the next page that will be part of the new SelectedBackIndex or SelectedFrontIndex should the flip complete.
		/// </summary>
		public BookPage ReversePage { get; private set; }

		/// <summary>
		/// Gets the reverse page origin.
		/// </summary>
		public Point ReversePageOrigin { get; private set; }

		/// <summary>
		/// Gets the rotation adjustment mask.
		/// </summary>
		public double RotationAdjustmentMask { get; private set; }

		/// <summary>
		/// Gets the rotation adjustment page.
		/// </summary>
		public double RotationAdjustmentPage { get; private set; }

		/// <summary>
		/// Gets the spine radius.
		/// </summary>
		public double SpineRadius { get; private set; }

		/// <summary>
		/// Gets the effective spine radius.
		/// </summary>
		public double SpineRadiusEffective { get; private set; }
		
		/// <summary>
		/// Resets the pages in the flip data.
		/// </summary>
		public void ResetPages() {
			if (this.ObversePage != null)
				this.ObversePage.Reset();
			if (this.RevealedPage != null)
				this.RevealedPage.Reset();
			if (this.ReversePage != null)
				this.ReversePage.Reset();
		}
	}
}
