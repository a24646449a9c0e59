/*
 * Reports a TextBox's selected text and caret position to a command. Setting the attached bool
 * SelectedTextAndCurPos to true subscribes three handlers, and false removes them. Each handler
 * first checks that the event belongs to the TextBox itself and that a command is attached through
 * ExpressionTextBoxCommand. It then executes that command with a Tuple of SelectedText and
 * CaretIndex.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Mapping
{
  internal class TextBoxSelectionAndCursorPosBehavior
  {
    /// <summary>
    /// Static, so every TextBox using this behavior shares it, and each report overwrites it.
    /// </summary>
    private static int _currentCaretIndex = 0;

    public static readonly DependencyProperty SelectedTextAndCurPosProperty =
        DependencyProperty.RegisterAttached("SelectedTextAndCurPos", typeof(bool), typeof(TextBoxSelectionAndCursorPosBehavior),
            new UIPropertyMetadata(false, OnSelectedTextChanged));
    public static bool GetSelectedTextAndCurPos(TextBox textBox)
    {
      return (bool)textBox.GetValue(SelectedTextAndCurPosProperty);
    }
    public static void SetSelectedTextAndCurPos(TextBox textBox, bool value)
    {
      textBox.SetValue(SelectedTextAndCurPosProperty, value);
    }
    /// <summary>
    /// The callback runs only when the value actually changes, so setting true twice does not
    /// subscribe twice.
    /// </summary>
    private static void OnSelectedTextChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      if (depObj is TextBox textBox && e.NewValue is bool)
      {
        if ((bool)e.NewValue == true)
        {
          textBox.SelectionChanged += textBox_SelectionChanged;
          textBox.PreviewKeyDown += textBox_PreviewKeyDown;
          textBox.PreviewMouseLeftButtonDown += textBox_PreviewMouseLeftButtonDown;
        }
        else
        {
          textBox.SelectionChanged -= textBox_SelectionChanged;
          textBox.PreviewKeyDown -= textBox_PreviewKeyDown;
          textBox.PreviewMouseLeftButtonDown -= textBox_PreviewMouseLeftButtonDown;
        }
      }
    }

    private static void textBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Ignores keys routed to an element inside the TextBox template rather than the TextBox
      // itself.
      if (sender != e.Source)
        return;

      TextBox textBox = e.Source as TextBox;
      if (textBox == null)
        return;

      // PreviewKeyDown runs before the TextBox handles the key, so the reported CaretIndex is the
      // position before the move. For example, with the caret at 3, pressing Right reports 3 here.
      // If the caret then moves, SelectionChanged reports 4.
      if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Tab)
      {
        ICommand textBoxChangedCommand = GetExpressionTextBoxCommand(sender as UIElement);
        if (textBoxChangedCommand != null)
        {
          _currentCaretIndex = textBox.CaretIndex;
          Tuple<string, int> tupleArgs = new Tuple<string, int>(textBox.SelectedText, textBox.CaretIndex);
          textBoxChangedCommand.Execute(tupleArgs);
        }
      }
    }
    /// <summary>
    /// The same applies here: the caret index is the one from before the click repositions it.
    /// </summary>
    private static void textBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (sender != e.Source)
        return;

      TextBox textBox = e.Source as TextBox;
      if (textBox == null)
        return;

      ICommand textBoxChangedCommand = GetExpressionTextBoxCommand(sender as UIElement);
      if (textBoxChangedCommand != null)
      {
        _currentCaretIndex = textBox.CaretIndex;
        Tuple<string, int> tupleArgs = new Tuple<string, int>(textBox.SelectedText, textBox.CaretIndex);
        textBoxChangedCommand.Execute(tupleArgs);
      }
    }

    private static void textBox_SelectionChanged(object sender, RoutedEventArgs e)
    {
      // This handler compares against OriginalSource, whereas the Preview handlers compare against
      // Source.
      if (sender != e.OriginalSource)
        return;

      TextBox textBox = e.OriginalSource as TextBox;
      if (textBox == null)
        return;

      ICommand textBoxChangedCommand = GetExpressionTextBoxCommand(sender as UIElement);
      if (textBoxChangedCommand != null)
      {
        _currentCaretIndex = textBox.CaretIndex;
        Tuple<string, int> tupleArgs = new Tuple<string, int>(textBox.SelectedText, textBox.CaretIndex);
        textBoxChangedCommand.Execute(tupleArgs);
      }
    }

    /// <summary>
    /// Registered as "ExpressionTextBoxCommand" with a null default. The field name lacks the usual
    /// Property suffix.
    /// </summary>
    public static readonly DependencyProperty ExpressionTextBoxCommand = DependencyProperty.RegisterAttached(
      "ExpressionTextBoxCommand",
      typeof(ICommand),
      typeof(TextBoxSelectionAndCursorPosBehavior),
      new FrameworkPropertyMetadata(default(ICommand), null));

    public static void SetExpressionTextBoxCommand(FrameworkElement element, ICommand value)
    {
      element.SetValue(ExpressionTextBoxCommand, value);
    }

    public static ICommand GetExpressionTextBoxCommand(UIElement element)
    {
      return element.GetValue(ExpressionTextBoxCommand) as ICommand;
    }
  }
}
