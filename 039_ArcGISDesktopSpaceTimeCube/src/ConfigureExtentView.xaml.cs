/*
 * WPF user control whose content comes entirely from its XAML markup; the code-behind adds no
 * logic.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System.Windows;
using System.Windows.Controls;


namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>
    /// Interaction logic for ConfigureExtentView.xaml
    /// </summary>
    internal partial class ConfigureExtentView : UserControl
    {
        public ConfigureExtentView()
        {
            // Loads the XAML content, so elements named there stay unset until this call returns.
            InitializeComponent();
        }
    }

    
}
