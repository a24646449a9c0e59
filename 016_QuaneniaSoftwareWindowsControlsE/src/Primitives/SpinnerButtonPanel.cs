/*
 * Lays out exactly two children as a pair of spinner buttons, halved vertically by default or
 * horizontally. With any other number of children, nothing is measured or arranged and the desired
 * size is zero.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;

	[ToolboxItem(false)]
	public class SpinnerButtonPanel : Panel {
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SpinnerButtonPanel), new PropertyMetadata(Orientation.Vertical, OnOrientationPropertyChanged));

		/// <summary>
		/// Invalidating measure also leads to a new arrange, so a changed Orientation re-splits the
		/// buttons.
		/// </summary>
		private static void OnOrientationPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			((SpinnerButtonPanel)sender).InvalidateMeasure();
		}

		protected override Size ArrangeOverride(Size finalSize) {
			if (Children.Count == 2) {
				UIElement top = Children[0];
				UIElement bottom = Children[1];

				if ((top != null) && (bottom != null)) {
					if (Orientation == Orientation.Horizontal) {
						// Ceiling and Floor make the halves fill odd sizes exactly: width 21 gives
						// 11 on the left and 10 on the right, starting at x 11.
						double leftWidth = Math.Ceiling(finalSize.Width / 2);
						double rightWidth = Math.Floor(finalSize.Width / 2);

						// In horizontal layout the second child goes on the left and the first on
						// the right.
						bottom.Arrange(new Rect(0, 0, leftWidth, finalSize.Height));
						top.Arrange(new Rect(finalSize.Width - rightWidth, 0, rightWidth, finalSize.Height));
					}
					else {
						// Height 15 gives the first child 8 at the top and the second child 7,
						// starting at y 8.
						double topHeight = Math.Ceiling(finalSize.Height / 2);
						double bottomHeight = Math.Floor(finalSize.Height / 2);

						top.Arrange(new Rect(0, 0, finalSize.Width, topHeight));
						bottom.Arrange(new Rect(0, finalSize.Height - bottomHeight, finalSize.Width, bottomHeight));
					}
				}
			}
			
			return finalSize;
		}

		/// <summary>
		/// Each child is measured against the full available size. Desired sizes are summed along
		/// the orientation, and the larger one is taken across it.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize) {
			Size size = new Size();

			if (Children.Count == 2) {
				UIElement top = Children[0];
				UIElement bottom = Children[1];

				if ((top != null) && (bottom != null)) {
					top.Measure(availableSize);
					bottom.Measure(availableSize);

					if (Orientation == Orientation.Horizontal)
						size = new Size(top.DesiredSize.Width + bottom.DesiredSize.Width, Math.Max(top.DesiredSize.Height, bottom.DesiredSize.Height));
					else
						size = new Size(Math.Max(top.DesiredSize.Width, bottom.DesiredSize.Width), top.DesiredSize.Height + bottom.DesiredSize.Height);
				}
			}

			return size;
		}

		public Orientation Orientation {
			get { return (Orientation)this.GetValue(OrientationProperty); }
			set { this.SetValue(OrientationProperty, value); }
		}
	}
}
