/*
 * Declares a template selector with no behavior beyond DataTemplateSelector's defaults.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  public class StepViewTemplateSelector : DataTemplateSelector
  {
    public StepViewTemplateSelector()
    {
    }
  }
}
