using ArcGIS.Desktop.Framework;
using System.Windows;

namespace ArcGIS.Desktop.Core;

/// <summary>
/// Dialog allowing a personal OneDrive account to be added.
/// </summary>
internal partial class AddOneDriveConnectionView
{
  public AddOneDriveConnectionView()
  {
    // Named controls stay null until this loads the XAML.
    InitializeComponent();
  }

  /// <summary>
  /// Handles the Learn more link's Click event.
  /// </summary>
  private void Hyperlink_LearnMore(object sender, RoutedEventArgs e)
  {
    FrameworkApplication.ShowHelpTopic("120005478");
  }
}
