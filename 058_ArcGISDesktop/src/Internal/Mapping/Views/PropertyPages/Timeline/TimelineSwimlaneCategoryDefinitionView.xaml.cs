/*
 * Code-behind that only loads the category definition view's markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  public partial class TimelineSwimlaneCategoryDefinitionView : UserControl
  {
    public TimelineSwimlaneCategoryDefinitionView()
    {
      InitializeComponent();
    }
  }
}
