/*
 * Intercepts the L key inside text boxes of the image classification dock pane and types the
 * letter itself. The preview handler runs only when the DataContext is an
 * ImageClassificationDockPaneBase whose HostVM is an IContentsProviderHost with no sub-provider
 * active. It then marks the key handled, which stops WPF's normal processing of it, and raises a
 * TextInput event carrying the resource letter, in the case IsUpperCase picks from Shift and Caps
 * Lock.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// Interaction logic for ImageClassificationDockPaneView.xaml
  /// </summary>
  internal partial class ImageClassificationDockPaneView : UserControl
  {
    public ImageClassificationDockPaneView()
    {
      InitializeComponent();
    }

    private void ICDockPane_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Any other DataContext, or a null one, leaves the key to normal handling.
      if (!(DataContext is ImageClassificationDockPaneBase viewModel))
        return;

      if (!(viewModel.HostVM is IContentsProviderHost hvm))
        return;

      if ((e.Key == Key.L) && e.OriginalSource is TextBox && hvm.ActiveProviderIsSubProvider == false)
      {
        e.Handled = true;
        TextBox activeTextBox = e.OriginalSource as TextBox;
        // The composition targets the same text box, so the letter lands where the user was
        // typing.
        activeTextBox.RaiseEvent(
        new TextCompositionEventArgs(
            InputManager.Current.PrimaryKeyboardDevice,
            new TextComposition(InputManager.Current, activeTextBox, IsUpperCase() ? ImageClassificationResources.LKeyUpperCase : ImageClassificationResources.LKeyLowerCase))
                {
                  RoutedEvent = TextCompositionManager.TextInputEvent
                });
      }
    }

    private bool IsUpperCase()
    {
      // Shift or Caps Lock gives upper case; both together give lower case, as in normal typing.
      return ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) != Keyboard.IsKeyToggled(Key.CapsLock));
    }
  }
}
