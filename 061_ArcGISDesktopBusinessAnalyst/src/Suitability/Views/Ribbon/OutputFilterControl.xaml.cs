/*
 * Code-behind for the output filter control on the Suitability ribbon; the constructor only loads
 * its layout from OutputFilterControl.xaml.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for OutputFilterControl.xaml
    /// </summary>
    public sealed partial class OutputFilterControl : Control
    {
        public OutputFilterControl()
        {
            InitializeComponent();
        }
    }
}
