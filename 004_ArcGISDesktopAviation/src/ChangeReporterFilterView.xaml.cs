/*
 * Window code-behind with no logic beyond building the content declared in its XAML markup.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.Aviation;

public partial class ChangeReporterFilterView : MetroWindow
{
    public ChangeReporterFilterView()
    {
        InitializeComponent();
    }
}
