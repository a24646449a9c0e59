using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// A selector that lays its items out in one row and scrolls them sideways when they don't fit; the template's
	/// <c>PART_SelectionElement</c> marks the selected item.
	/// </summary>
	[TemplatePart(Name = SelectionElementPartName, Type = typeof(FrameworkElement))]
	public abstract class ScrollableHorizontalSelector : Selector {

		private const string SelectionElementPartName = "PART_SelectionElement";

		private static readonly DependencyPropertyKey CanScrollLeftPropertyKey = DependencyProperty.RegisterReadOnly("CanScrollLeft", typeof(bool), typeof(ScrollableHorizontalSelector), new FrameworkPropertyMetadata(false));
		private static readonly DependencyPropertyKey CanScrollRightPropertyKey = DependencyProperty.RegisterReadOnly("CanScrollRight", typeof(bool), typeof(ScrollableHorizontalSelector), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="CanScrollLeft"/> dependency property.</summary>
		public static readonly DependencyProperty CanScrollLeftProperty = CanScrollLeftPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="CanScrollRight"/> dependency property.</summary>
		public static readonly DependencyProperty CanScrollRightProperty = CanScrollRightPropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey IsMinContentWidthPropertyKey = DependencyProperty.RegisterReadOnly("IsMinContentWidth", typeof(bool), typeof(ScrollableHorizontalSelector), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="IsMinContentWidth"/> dependency property.</summary>
		public static readonly DependencyProperty IsMinContentWidthProperty = IsMinContentWidthPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="ScrollOffset"/> dependency property.</summary>
		public static readonly DependencyProperty ScrollOffsetProperty = DependencyProperty.Register("ScrollOffset", typeof(double), typeof(ScrollableHorizontalSelector), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange));

		private double viewportWidth;

		/// <summary>Gets whether items lie to the left of the visible part.</summary>
		public bool CanScrollLeft {
			get { return (bool)GetValue(CanScrollLeftProperty); }
			private set { SetValue(CanScrollLeftPropertyKey, value); }
		}

		/// <summary>Gets whether items lie to the right of the visible part.</summary>
		public bool CanScrollRight {
			get { return (bool)GetValue(CanScrollRightProperty); }
			private set { SetValue(CanScrollRightPropertyKey, value); }
		}

		/// <summary>Gets whether the items are at their smallest widths and still take all the width, or more.</summary>
		public bool IsMinContentWidth {
			get { return (bool)GetValue(IsMinContentWidthProperty); }
			protected set { SetValue(IsMinContentWidthPropertyKey, value); }
		}

		/// <summary>Gets the width the items need at their smallest.</summary>
		public double MinContentWidth { get; protected set; }

		/// <summary>Gets or sets how far the items are moved left: zero, or negative when scrolled.</summary>
		public double ScrollOffset {
			get { return (double)GetValue(ScrollOffsetProperty); }
			set { SetValue(ScrollOffsetProperty, value); }
		}

		/// <summary>Gets the offset the last scroll went to.</summary>
		public double TargetScrollOffset { get; private set; }

		/// <summary>Gets the element that marks the selected item.</summary>
		protected FrameworkElement SelectionElement => this.GetTemplateChild(SelectionElementPartName) as FrameworkElement;

		/// <summary>Places the selection element on the selected item.</summary>
		protected internal virtual void ArrangeSelectionElement(bool animate) {
			FrameworkElement selectionElement = this.SelectionElement;
			if ((selectionElement == null) || !(this.ItemContainerGenerator.ContainerFromIndex(this.SelectedIndex) is FrameworkElement container))
				return;
			Point location = container.TransformToAncestor(this).Transform(new Point());
			selectionElement.Width = container.ActualWidth;
			selectionElement.RenderTransform = new TranslateTransform(location.X, 0);
		}

		/// <summary>Scrolls to an offset, kept between zero and the width that doesn't fit.</summary>
		public void ScrollTo(double offset) {
			double minimum = Math.Min(0, this.viewportWidth - this.MinContentWidth);
			offset = Math.Max(minimum, Math.Min(0, offset));
			this.TargetScrollOffset = offset;
			this.ScrollOffset = offset;
			this.UpdateCanScroll();
		}

		/// <summary>Takes <see cref="MinContentWidth"/> against the given width, and keeps the offset inside the new range.</summary>
		protected void UpdateScrollUI(double width) {
			this.viewportWidth = width;
			this.ScrollTo(this.TargetScrollOffset);
		}

		private void UpdateCanScroll() {
			this.CanScrollLeft = this.ScrollOffset < 0;
			this.CanScrollRight = this.MinContentWidth + this.ScrollOffset > this.viewportWidth;
		}

		/// <summary>Moves the items host by the scroll offset.</summary>
		protected override Size ArrangeOverride(Size arrangeBounds) {
			Size size = base.ArrangeOverride(arrangeBounds);
			Panel host = FindItemsHost(this);
			if (host != null)
				host.RenderTransform = new TranslateTransform(this.ScrollOffset, 0);
			return size;
		}

		private static Panel FindItemsHost(DependencyObject parent) {
			int count = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < count; i++) {
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				if ((child is Panel panel) && panel.IsItemsHost)
					return panel;
				if (!(child is ItemsControl) && (FindItemsHost(child) is Panel found))
					return found;
			}
			return null;
		}
	}
}
