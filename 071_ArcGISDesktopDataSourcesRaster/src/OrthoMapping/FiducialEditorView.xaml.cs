using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Controls;
using System.Windows.Media;
using System.Windows.Data;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Interaction logic for FiducialEditorView.xaml
    /// </summary>
    internal partial class FiducialEditorView : UserControl
    {
        private Style _style;
        private Thickness _borderThickness = new Thickness(3.0);

        public FiducialEditorView()
        {
            InitializeComponent();

            // Each time the data context changes, the old dock pane view model is detached by
            // passing nulls, and then a fresh set of nine controls is built for the new one.
            this.DataContextChanged += (s, e) => 
            {
                // The style is looked up here and not in the constructor, since every map control
                // built below takes whatever value this holds.
                this._style = this.FindResource("MapControlStyle") as Style;

                if (e.OldValue is FiducialEditorDockPaneViewModel oldDataContext)
                    oldDataContext.SetViewerControl(null, null);

                // This runs even when the new context is not a dock pane view model, so the grid
                // is always cleared and rebuilt.
                var mapControls = CreateMapControls(9);

                if (e.NewValue is FiducialEditorDockPaneViewModel dataContext)
                    dataContext.SetViewerControl(_viewerControl, mapControls);
            };
        }

        /// <summary>
        /// Creates a Grid of MapControls. It is assumed that these are added
        /// in column major order
        /// </summary>
        private MapControl[] CreateMapControls(int size)
        {
            // Clear out the old ones just in case
            this.MapGrid.Children.Clear();
            this.MapGrid.RowDefinitions.Clear();
            this.MapGrid.ColumnDefinitions.Clear();

            // Create 3x3 MapControls with the main one in the middle
            for (int ri = 0; ri < 3; ri++)
            {
                this.MapGrid.ColumnDefinitions.Add(new());
            }

            for (int ci = 0; ci < 3; ci++)
            {
                this.MapGrid.RowDefinitions.Add(new());
            }

            // The MapControls in column major order
            var mapControls = new MapControl[size];

            // Index i goes to column i / 3 and row i % 3. For example, 5 maps to column 1, row 2,
            // so index 4 is the centre cell.
            for (int i = 0; i < size; i++)
            {
                var mapControl = CreateMapControl(i);

                this.MapGrid.Children.Add(mapControl);

                mapControls[i] = mapControl;
            }

            return mapControls;
        }

        private MapControl CreateMapControl(int index)
        {
            // Set the styling
            var mapControl = new MapControl()
            {
                Style = _style,
                BorderThickness = _borderThickness
            };

            // If in the middle create the overlay as well
            if (index == 4)
            {
                // The binding has no explicit source, so it resolves against the map control's
                // inherited DataContext.
                var iconBinding = new Binding("CurrentFCSIcon")
                {
                    NotifyOnTargetUpdated = true,
                };

                var iconImage = new Image();
                iconImage.SetBinding(Image.SourceProperty, iconBinding);
                iconImage.Width = iconImage.Height = 64;
                iconImage.Stretch = Stretch.Uniform;

                mapControl.OverlayControl = new OverlayControl()
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Content = iconImage,
                };
            }

            // The grid is set up in column-major order
            Grid.SetColumn(mapControl, index / 3);
            Grid.SetRow(mapControl, index % 3);

            return mapControl;
        }
    }
}
