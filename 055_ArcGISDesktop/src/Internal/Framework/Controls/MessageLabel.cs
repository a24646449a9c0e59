using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>A message shown in a pane or dialog (its content), marked as an error, warning, information...</summary>
  public class MessageLabel : ContentControl
  {
    public static readonly DependencyProperty MessageTypeProperty = DependencyProperty.Register(
      nameof(MessageType), typeof(MessageType), typeof(MessageLabel), new PropertyMetadata(MessageType.None));

    public MessageType MessageType
    {
      get => (MessageType)GetValue(MessageTypeProperty);
      set => SetValue(MessageTypeProperty, value);
    }
  }

  /// <summary>
  /// A text box for search terms. It raises Search as the text changes (SearchMode Auto) or when
  /// Enter is pressed (Manual); Escape clears it.
  /// </summary>
  public partial class SearchTextBox : TextBox
  {
    public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent(
      "Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

    public static readonly DependencyProperty SearchModeProperty = DependencyProperty.Register(
      nameof(SearchMode), typeof(SearchTextBoxSearchMode), typeof(SearchTextBox), new PropertyMetadata(SearchTextBoxSearchMode.Auto));

    public event RoutedEventHandler Search
    {
      add => AddHandler(SearchEvent, value);
      remove => RemoveHandler(SearchEvent, value);
    }

    public SearchTextBoxSearchMode SearchMode
    {
      get => (SearchTextBoxSearchMode)GetValue(SearchModeProperty);
      set => SetValue(SearchModeProperty, value);
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
      base.OnTextChanged(e);
      if (SearchMode == SearchTextBoxSearchMode.Auto)
        RaiseEvent(new RoutedEventArgs(SearchEvent, this));
    }

    protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
    {
      if (e.Key == System.Windows.Input.Key.Enter && SearchMode == SearchTextBoxSearchMode.Manual)
      {
        RaiseEvent(new RoutedEventArgs(SearchEvent, this));
        e.Handled = true;
      }
      else if (e.Key == System.Windows.Input.Key.Escape && !string.IsNullOrEmpty(Text))
      {
        Clear();
        if (SearchMode == SearchTextBoxSearchMode.Manual)
          RaiseEvent(new RoutedEventArgs(SearchEvent, this));
        e.Handled = true;
      }
      base.OnKeyDown(e);
    }
  }

  /// <summary>The busy indicator shown over a pane while it works; its look comes from its template.</summary>
  public class WaitingCursorControl : Control
  {
  }
}
