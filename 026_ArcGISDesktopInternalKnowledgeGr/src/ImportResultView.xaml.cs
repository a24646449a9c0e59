/*
 * Backs a result window whose close button shuts the window, and whose move element lets the user
 * drag the window with the left mouse button or switch between maximized and normal size with a
 * double click.
 */
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Metro;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interaction logic for ImportResultView.xaml
    /// </summary>
    internal partial class ImportResultView : MetroWindow
  {
        public ImportResultView()
        {
            InitializeComponent();
        }

    private void ButtonCloseOnClick(object sender, RoutedEventArgs e)
    {
      Close();
    }

    private void MoveButton_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      // DragMove throws unless the left button is down, so both the changed button and its pressed
      // state are checked first.
      if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
        DragMove();
    }

    private void MoveButton_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Normal becomes Maximized; any other state, including Minimized, becomes Normal.
      WindowState = WindowState == WindowState.Normal
          ? WindowState.Maximized : WindowState.Normal;
    }
  }
}
