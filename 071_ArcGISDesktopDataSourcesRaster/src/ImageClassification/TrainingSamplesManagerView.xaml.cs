/*
 * WPF user control code-behind whose constructor only builds the layout from its paired XAML.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class TrainingSamplesManagerView : UserControl
    {
        public TrainingSamplesManagerView()
        {
            // Named XAML elements are unset until this runs.
            InitializeComponent();
        }
    }
}
