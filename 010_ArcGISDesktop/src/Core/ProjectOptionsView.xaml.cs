/*
 * Code-behind for the project options view; it only loads the XAML.
 */
namespace ArcGIS.Desktop.Core
{
  internal partial class ProjectOptionsView
  {

    public ProjectOptionsView()
    {
      InitializeComponent();
    }
  }
}
