/*
 * Code-behind for a WPF view whose only logic is a constructor that loads the layout defined in
 * its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    /// <summary>
    /// Interaction logic for ClassifyView.xaml
    /// </summary>
    internal partial class ClassifyView
    {

        public ClassifyView()
        {
           
            // Loads the XAML for this partial class; named elements declared in the markup stay
            // null until this call runs, so any setup added here must come after it.
            InitializeComponent();
        }
    }

}
