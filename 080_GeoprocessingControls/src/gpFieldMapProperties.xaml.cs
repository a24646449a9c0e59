using System.Windows;
using ArcGIS.Desktop.Framework.Controls;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// The field map properties dialog (its DataContext a gpFieldMapPropVM): OK accepts the edited rows.
    /// </summary>
    internal partial class gpFieldMapProperties : ProWindow
    {
        public gpFieldMapProperties()
        {
            InitializeComponent();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            ((gpFieldMapPropVM)DataContext).DialogResult = true;
            Close();
        }
    }
}
