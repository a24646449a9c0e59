/*
 * Once loaded, the view gives a NewProjectViewModel in its DataContext a reference to its
 * announcement text box.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Project;

/// <summary>
/// Interaction logic for NewProjectView.xaml
/// </summary>
public partial class NewProjectView
{
  public NewProjectView()
  {
    InitializeComponent();
  }

  private void UserControl_Loaded(object sender, RoutedEventArgs e)
  {
    if (this.DataContext is NewProjectViewModel newProjectVM)
    {
      newProjectVM.AnnouncementTextBox = AnnoucementTextBox;
    }
  }
}
