/*
 * Radio-button handlers write the chosen thumbnail generation method and source to the
 * ProjectThumbnailOptionsViewModel in the DataContext. They do nothing when the DataContext is
 * another type. The view model's Init runs once the window has loaded.
 */
using System.Windows;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Core
{
  internal partial class ProjectThumbnailOptionsView
  {
    public ProjectThumbnailOptionsView()
    {
      InitializeComponent();
    }

    private void ManualRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (this.DataContext is ProjectThumbnailOptionsViewModel vm)
      {
        vm.ThumbnailGenerationMethod = ProjectThumbnailGenerationMethod.Manual;
        // Choosing manual generation also resets the automatic source to the active map and
        // selects the first map in the combo box.
        vm.ThumbnailGenerationSource = ProjectThumbnailAutomaticGenerationSource.ActiveMap;
        MapComboBox.SelectedIndex = 0;
      }
    }

    private void AutomaticRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (this.DataContext is ProjectThumbnailOptionsViewModel vm)
      {
        // The automatic source is left as it is; the two source radio buttons set it separately.
        vm.ThumbnailGenerationMethod = ProjectThumbnailGenerationMethod.Automatic;
      }
    }

    private void AutoActiveMapRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (this.DataContext is ProjectThumbnailOptionsViewModel vm)
      {
        vm.ThumbnailGenerationSource = ProjectThumbnailAutomaticGenerationSource.ActiveMap;
      }
    }
    private void AutoSpecificMapRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (this.DataContext is ProjectThumbnailOptionsViewModel vm)
      {
        vm.ThumbnailGenerationSource = ProjectThumbnailAutomaticGenerationSource.SpecificMap;
      }
    }


    private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
    {
      if (this.DataContext is ProjectThumbnailOptionsViewModel vm)
      {
        vm.Init();
      }
    }
  }
}
