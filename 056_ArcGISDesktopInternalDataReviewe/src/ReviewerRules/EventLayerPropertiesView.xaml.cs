using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for EventLayerPropertiesView.xaml
  /// </summary>
  internal partial class EventLayerPropertiesView : UserControl
  {
    public EventLayerPropertiesView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Ctrl+click applies the clicked box's new state to every enabled field. Disabled fields, such
    /// as the route ID and measure fields, keep their forced checked state.
    /// </summary>
    private void CheckBox_Changed(object sender, RoutedEventArgs e)
    {
      //If CTRL is pressed during checking, we propogate that action to all other fields
      if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
      {
        // Each assignment below raises Checked/Unchecked again, but Ctrl is still held, so the
        // nested calls set the same value and make no further changes.
        bool checkValue = (sender as CheckBox).IsChecked.Value;
        EventLayerViewModel currentLayer = DataContext as EventLayerViewModel;
        if (currentLayer != null)
        {
          var enabledFieldsList = currentLayer.SourceLayerFieldItems.Where(x => (x.IsEnabled));
          foreach (var item in enabledFieldsList)
          {
            item.IsChecked = checkValue;
          }
        }
      }
    }
  }
}
