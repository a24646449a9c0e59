using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The new project options that the browse dialog shows below its list (its view model is
  /// NewProjectBrowseDialogOptionsViewModel).
  /// </summary>
  internal partial class NewProjectBrowseDialogOptionsView : UserControl
  {
    public NewProjectBrowseDialogOptionsView()
    {
      InitializeComponent();
    }
  }
}
