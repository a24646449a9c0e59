/*
 * A text box that writes its text back to the ITitleSource found in its DataContext, but only
 * while that source reports IsEditingTitle. Becoming visible during editing focuses the box and
 * selects all text. Losing focus, or pressing Enter, Escape or F2, commits the text. Every handler
 * does nothing when DataContext is not an ITitleSource.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shell;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// An editbox that is synchronized with the Presentation title.
  /// </summary>
  internal class TitleEditBox : System.Windows.Controls.TextBox
  {
    /// <summary>
    /// Null when DataContext is some other type.
    /// </summary>
    public ITitleSource TitleSource { get => DataContext as ITitleSource; }

    public TitleEditBox()
      : base()
    {
      PreviewKeyDown += TitleEditBox_PreviewKeyDown;
      LostFocus += TitleEditBox_LostFocus;
      IsVisibleChanged += TitleEditBox_IsVisibleChanged;
      Loaded += TitleEditBox_Loaded;
    }

		private void TitleEditBox_Loaded(object sender, RoutedEventArgs e)
		{
		}
    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
      base.OnLostKeyboardFocus(e);
    }

    private void TitleEditBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var tsource = TitleSource;
      if (tsource == null || !tsource.IsEditingTitle)
        return;
      if ((bool)e.NewValue)
      {
        Focus();
        SelectAll();
      }
    }

    private void TitleEditBox_LostFocus(object sender, RoutedEventArgs e)
    {
      var tsource = TitleSource;
      if (tsource == null || !tsource.IsEditingTitle)
        return;
      tsource.Title = this.Text;
    }

    private void TitleEditBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Escape commits just like Enter. The key is marked handled only when a commit happens.
      if (e.Key == Key.Enter || e.Key == Key.Escape || e.Key == Key.F2)
      {
        var tsource = TitleSource;
        if (tsource == null || !tsource.IsEditingTitle)
          return;
        tsource.Title = this.Text;
        e.Handled = true;
      }
    }
  }
}
