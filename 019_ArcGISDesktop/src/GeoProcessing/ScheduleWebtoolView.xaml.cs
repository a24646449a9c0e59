/*
 * WPF code-behind whose constructor calls InitializeComponent to build the view from its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Interaction logic for ScheduleWebtoolView.xaml
    /// </summary>
    internal partial class ScheduleWebtoolView
    {
        public ScheduleWebtoolView()
        {
            InitializeComponent();
        }
    }
}
