using System.Windows;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The preview window of the template wizard; its view model holds the wizard data it shows.
  /// </summary>
  internal class TemplatePreview : Window
  {
    public TemplatePreview()
    {
      DataContext = new TemplatePreviewVM();
    }
  }
}
