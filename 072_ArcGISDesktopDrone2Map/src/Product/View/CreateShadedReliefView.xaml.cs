/*
 * Code-behind for a shaded relief dialog window; it only loads its XAML layout and holds no logic
 * of its own.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows.Controls;
using System.Windows;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Product.View
{
    /// <summary>
    /// Interaction logic for CreateShadedReliefView.xaml
    /// </summary>
    public partial class CreateShadedReliefView : MetroWindow
    {
        public CreateShadedReliefView()
        {
            InitializeComponent();
        }
    }
}
