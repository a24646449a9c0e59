/*
 * Remembers a ScrollViewer's offsets so they can be reapplied later, and forgets them once the
 * user actually moves a scroll thumb. StoreScrollPosition captures both offsets. Each
 * OnThumbMouseDown overload records the starting state of either a whole ScrollViewer or a single
 * ScrollBar, and the matching OnThumbMouseUp overload compares against that state and clears the
 * stored offsets if anything moved. RestoreScrollPosition scrolls back to whatever is still
 * stored, but not while the pointer is over the grid.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Editing
{
	internal sealed class ScrollInfoHelper
	{
		private double? _horzOffset;

		private double? _vertOffset;

		private double? _clickHOffset;

		private double? _clickVOffset;

		private double? _mouseDownValue;

		private ScrollBar _mouseDownScrollBar;

		public bool HasHOffset => _horzOffset.HasValue;

		public bool HasVOffset => _vertOffset.HasValue;

		public bool HasOffsets => HasHOffset || HasVOffset;

		public void StoreScrollPosition(ScrollViewer scrollViewer)
		{
			if (scrollViewer != null)
			{
				_horzOffset = scrollViewer.HorizontalOffset;
				_vertOffset = scrollViewer.VerticalOffset;
			}
		}

		public void OnThumbMouseDown(ScrollViewer scrollViewer)
		{
			if (scrollViewer != null)
			{
				_clickHOffset = scrollViewer.HorizontalOffset;
				_clickVOffset = scrollViewer.VerticalOffset;
			}
		}

		public void OnThumbMouseDown(ScrollBar scrollBar)
		{
			// Cleared first so that a press with a null scroll bar leaves no earlier press behind
			// for OnThumbMouseUp to compare against.
			_mouseDownScrollBar = null;
			_mouseDownValue = default(double?);
			if (scrollBar != null)
			{
				_mouseDownScrollBar = scrollBar;
				_mouseDownValue = scrollBar.Value;
			}
		}

		public void OnThumbMouseUp()
		{
			// Only a real change in Value since the press discards the stored offsets; a click on
			// the thumb without dragging keeps them.
			if (_mouseDownScrollBar != null && _mouseDownValue.HasValue && _mouseDownValue.Value != _mouseDownScrollBar.Value)
			{
				_horzOffset = default(double?);
				_vertOffset = default(double?);
			}
			_mouseDownScrollBar = null;
			_mouseDownValue = default(double?);
		}

		public void OnThumbMouseUp(ScrollViewer scrollViewer)
		{
			// The click offsets are cleared only when a change is seen; after a press with no
			// movement they stay set for the next comparison.
			if (scrollViewer != null && ((_clickHOffset.HasValue && _clickHOffset.Value != scrollViewer.HorizontalOffset) || (_clickVOffset.HasValue && _clickVOffset.Value != scrollViewer.VerticalOffset)))
			{
				_clickHOffset = default(double?);
				_clickVOffset = default(double?);
				_horzOffset = default(double?);
				_vertOffset = default(double?);
			}
		}

		public void RestoreScrollPosition(ScrollViewer scrollViewer, bool isMouseOverGrid)
		{
			// Nothing is restored while the pointer is over the grid, or when neither offset has
			// been stored.
			if (scrollViewer == null || isMouseOverGrid || (!_horzOffset.HasValue && !_vertOffset.HasValue))
			{
				return;
			}
			try
			{
				// Each axis is restored on its own, and only when it differs from the current
				// offset, so an unchanged axis causes no scroll call.
				if (_horzOffset.HasValue && _horzOffset.Value != scrollViewer.HorizontalOffset)
				{
					scrollViewer.ScrollToHorizontalOffset(_horzOffset.Value);
				}
				if (_vertOffset.HasValue && _vertOffset.Value != scrollViewer.VerticalOffset)
				{
					scrollViewer.ScrollToVerticalOffset(_vertOffset.Value);
				}
			}
			catch (Exception ex)
			{
				// Any exception from scrolling goes to EditUtil.BlindCatchHandler instead of
				// propagating to the caller.
				EditUtil.BlindCatchHandler(ex);
			}
		}
	}
}
