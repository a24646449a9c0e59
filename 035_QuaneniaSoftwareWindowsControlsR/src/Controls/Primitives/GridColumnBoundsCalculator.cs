using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>
	/// Calculates the bounds of Grid.Column positions for a markup defined XAML Grid.
	/// </summary>
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.ToolboxItem(false)]
	public class GridColumnBoundsCalculator : FrameworkElement {

		// Dependency properties
		private static readonly DependencyPropertyKey Column1BoundsPropertyKey = DependencyProperty.RegisterReadOnly("Column1Bounds", typeof(Rect), typeof(GridColumnBoundsCalculator), new FrameworkPropertyMetadata());
		private static readonly DependencyPropertyKey Column2BoundsPropertyKey = DependencyProperty.RegisterReadOnly("Column2Bounds", typeof(Rect), typeof(GridColumnBoundsCalculator), new FrameworkPropertyMetadata());
		public static readonly DependencyProperty Column1BoundsProperty = Column1BoundsPropertyKey.DependencyProperty;
		public static readonly DependencyProperty Column2BoundsProperty = Column2BoundsPropertyKey.DependencyProperty;

		/// <summary>
		/// Updates the dependency properties.
		/// </summary>
		private void UpdateProperties() {
			// Expects a Grid ancestor with at least two column definitions; fewer throws on the
			// index.
			Grid parentGrid = (Grid)VisualTreeHelperExtended.GetAncestor(this, typeof(Grid));
			if (parentGrid != null) {
				// Column 1 spans from x 0 across the first column's width; column 2 starts where
				// column 1 ends. With widths 40 and 60 and height 20, the bounds are (0,0,40,20)
				// and (40,0,60,20).
				Column1Bounds = new Rect(0, 0, parentGrid.ColumnDefinitions[0].ActualWidth, parentGrid.ActualHeight);
				Column2Bounds = new Rect(parentGrid.ColumnDefinitions[0].ActualWidth, 0, parentGrid.ColumnDefinitions[1].ActualWidth, parentGrid.ActualHeight);
			}
		}

		/// <summary>
		/// Gets the Column1Bounds.
		/// </summary>
		public Rect Column1Bounds {
			get { return (Rect)GetValue(Column1BoundsProperty); }
			private set { SetValue(Column1BoundsPropertyKey, value); }
		}

		/// <summary>
		/// Gets the Column2Bounds.
		/// </summary>
		public Rect Column2Bounds {
			get { return (Rect)GetValue(Column2BoundsProperty); }
			private set { SetValue(Column2BoundsPropertyKey, value); }
		}

		/// <summary>
		/// Notifies the element that the RenderSize property has been changed.
		/// </summary>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
			// Bounds are read from the grid's actual sizes, so they are recomputed only when this
			// element is resized.
			base.OnRenderSizeChanged(sizeInfo);

			// Update bounds dependency properties
			UpdateProperties();
		}

	}
}
