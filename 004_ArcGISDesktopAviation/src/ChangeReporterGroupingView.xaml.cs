/*
 * A MetroWindow code-behind that holds no logic of its own beyond loading its XAML.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Aviation;

/// <summary>
/// Interaction logic for ChangeReporterGroupingView.xaml
/// </summary>
public partial class ChangeReporterGroupingView : MetroWindow
{
    public ChangeReporterGroupingView()
    {
        // Builds the XAML-declared content; any named elements stay null until this call returns.
        InitializeComponent();
    }
}
