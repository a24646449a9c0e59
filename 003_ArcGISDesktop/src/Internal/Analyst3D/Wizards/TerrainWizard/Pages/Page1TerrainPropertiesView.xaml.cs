/*
 * Code-behind for the first terrain wizard page: it traces its own loading and passes the list's
 * selection to the shared wizard view model. That view model is reached only through a
 * Page1TerrainPropertiesViewModel DataContext.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  /// <summary>
  /// Interaction logic for Page1TerrainPropertiesView.xaml
  /// </summary>
  internal partial class Page1TerrainPropertiesView : UserControl
  {
    public Page1TerrainPropertiesView()
    {
      InitializeComponent();

      Loaded += (_, _) =>
      {
        Trace.WriteLine(string.Format("{0} Loaded.", this.GetType().Name));
      };
    }

    /// <summary>
    /// Null when DataContext is missing or of another type, so both handlers must allow for it.
    /// </summary>
    private TerrainWizardViewModel WizardVM => (DataContext as Page1TerrainPropertiesViewModel)?.WizardVM;

    private void OnFeatureClassSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (WizardVM == null)
        return;

      WizardVM.SetSelectedClasses(FeatureClassesSelector.SelectedItems.Cast<TerrainFeatureClassVM>());
    }

    private void OnSelectAllFCsClicked(object sender, RoutedEventArgs e)
    {
      // A null WizardVM fails the comparison with true and takes the SelectAll branch.
      if (WizardVM?.AreAllFeatureClassesSelected == true)
        FeatureClassesSelector.UnselectAll();
      else
        FeatureClassesSelector.SelectAll();
    }
  }
}
