/*
 * A ComboBox with two keyboard search modes, switched by FilterResults. When FilterResults is
 * false, typed characters that arrive within 500 ms of each other build one search string, and the
 * first item whose text contains it is selected. When FilterResults is true, the box becomes
 * editable and the preview handlers rewrite the template's PART_EditableTextBox themselves,
 * setting _isManualTextChange first. TextChanged then filters Items by the new text, and it
 * reverts any text change that was not flagged. Opening the drop-down records the current index
 * and hooks TextChanged; closing it removes the filter, unhooks the handler and restores that
 * index if nothing is selected.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  public class SearchableComboBox : ComboBox
  {
    #region Private Variables

    /// <summary>
    /// Set just before a handler writes the text box, so the next TextChanged counts as user
    /// typing; TextChanged clears it again.
    /// </summary>
    private bool _isManualTextChange = false;
    /// <summary>
    /// Holds the typed prefix in search mode and the filter text in filter mode; an unflagged
    /// TextChanged puts this text back into the box.
    /// </summary>
    private string _searchString = string.Empty;
    private Stopwatch _searchTimer = new Stopwatch();
    /// <summary>
    /// Gap between keystrokes that starts a new search: "r" then "o" 300 ms later searches "ro";
    /// "a" after 600 ms searches just "a".
    /// </summary>
    private TimeSpan _searchTimeLimit = TimeSpan.FromMilliseconds(500);

    /// <summary>
    /// Selection captured when the drop-down opens, so closing with no selection (SelectedIndex -1)
    /// can return to it.
    /// </summary>
    private int _originalIndex;
    private bool _validSelectionChange = false;

    #endregion Private Variables

    #region Constructors

    /// <summary>
    /// The preview handlers serve both modes and branch on FilterResults at run time.
    /// </summary>
    public SearchableComboBox() : base()
    {
      PreviewTextInput += SearchableComboBox_PreviewTextInput;
      PreviewKeyDown += SearchableComboBox_PreviewKeyDown;
      PreviewMouseDown += SearchableComboBox_PreviewMouseDown;

      DropDownClosed += SearchableComboBox_DropDownClosed;
    }

    ~SearchableComboBox()
    {
      _searchTimer.Stop();
      _searchTimer = null;

      PreviewTextInput -= SearchableComboBox_PreviewTextInput;
      PreviewKeyDown -= SearchableComboBox_PreviewKeyDown;
      PreviewMouseDown -= SearchableComboBox_PreviewMouseDown;

      DropDownClosed -= SearchableComboBox_DropDownClosed;
    }
    #endregion Constructors

    #region Dependency Properties

    public bool FilterResults
    {
      get { return (bool)GetValue(FilterResultsProperty); }
      set { SetValue(FilterResultsProperty, value); }
    }

    public static readonly DependencyProperty FilterResultsProperty = DependencyProperty.Register(
        "FilterResults",
        typeof(bool),
        typeof(SearchableComboBox),
         new PropertyMetadata(false, new PropertyChangedCallback(OnFilterResultsChanged)));

    /// <summary>
    /// Mirrors FilterResults into IsEditable. The DropDownOpened handler is removed before it is
    /// added, so setting true repeatedly leaves one subscription; setting false leaves it attached.
    /// </summary>
    private static void OnFilterResultsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var searchableComboBox = d as SearchableComboBox;

      searchableComboBox.SetValue(IsEditableProperty, e.NewValue);

      if (e.NewValue is bool filterResults && filterResults)
      {
        searchableComboBox.DropDownOpened -= searchableComboBox.SearchableComboBox_DropDownOpened;
        searchableComboBox.DropDownOpened += searchableComboBox.SearchableComboBox_DropDownOpened;
      }
    }

    public int OriginalIndex => _originalIndex;
    public bool ValidSelectionChange => _validSelectionChange;

    #endregion Depencengy Properties

    /// <summary>
    /// Runs only when the editable template part exists, so a template without PART_EditableTextBox
    /// never gets filtering hooked.
    /// </summary>
    private void SearchableComboBox_DropDownOpened(object sender, EventArgs e)
    {
      var comboBox = sender as SearchableComboBox;
      
      if (comboBox.Template.FindName("PART_EditableTextBox", comboBox) is TextBox textBox)
      {
        _originalIndex = comboBox.SelectedIndex;

        Keyboard.Focus(textBox);

        textBox.TextChanged += TextBox_TextChanged;

        PreviewTextInput += SearchableComboBox_PreviewTextInput;
        PreviewKeyDown += SearchableComboBox_PreviewKeyDown;
      }
    }

    private void SearchableComboBox_DropDownClosed(object sender, EventArgs e)
    {
      var comboBox = sender as SearchableComboBox;

      // Removing the filter makes the full list visible again before the index is restored below.
      if (FilterResults && Items.Filter != null)
        Items.Filter = null;

      if (comboBox?.Template.FindName("PART_EditableTextBox", comboBox) is TextBox textBox)
      {
        PreviewTextInput -= SearchableComboBox_PreviewTextInput;
        PreviewKeyDown -= SearchableComboBox_PreviewKeyDown;

        textBox.TextChanged -= TextBox_TextChanged;

        if (SelectedIndex < 0)
        {
          SelectedIndex = _originalIndex;
        }

        // Syncs the visible text with the final selection, or an empty box when SelectedItem is
        // null.
        textBox.Text = SelectedItem?.ToString();
      }
    }

    #region Private Methods

    private void SearchableComboBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      var text = e.Text;

      if (!FilterResults)
      {
        if (!_searchTimer.IsRunning)
        {
          _searchTimer.Start();
        }

        // ElapsedMilliseconds is the time since the previous keystroke, because every branch
        // restarts the timer.
        if (_searchTimer.ElapsedMilliseconds > _searchTimeLimit.TotalMilliseconds)
        {
          _searchTimer.Restart();
          _searchString = text;
        }
        else
        {
          _searchTimer.Restart();
          _searchString += text;
        }

        // Matching is a case-insensitive substring test on each item's ToString; with no match,
        // the first item is selected instead.
        var item = Items.Cast<object>().FirstOrDefault(item => item.ToString().Contains(_searchString, StringComparison.OrdinalIgnoreCase));
        if (item != null)
        {
          SelectedItem = item;
        }
        else
        {
          SelectedIndex = 0;
        }
        return;
      }

      var comboBox = sender as SearchableComboBox;
      if (comboBox?.Template.FindName("PART_EditableTextBox", comboBox) is TextBox textBox)
      {
        try
        {
          // Handling the event stops the TextBox from inserting the text itself; the text is
          // rebuilt below.
          e.Handled = true;
          _isManualTextChange = true;

          int index = textBox.SelectionStart;
          int length = textBox.SelectionLength;
          string before = textBox.Text.Substring(0, index);
          string after = textBox.Text.Substring(index + length);

          // Typed text replaces the selected span: with "abcd", caret 1 and selection length 2,
          // typing "x" gives "axd" with the caret at 2.
          string newText = before + text + after;

          textBox.Text = newText;
          textBox.SelectionStart = index + 1;
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// In filter mode, editing and navigation keys are applied by hand, because the text box only
    /// accepts changes made through the flagged path.
    /// </summary>
    private void SearchableComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (FilterResults)
      {
        var comboBox = sender as SearchableComboBox;
        if (comboBox?.Template.FindName("PART_EditableTextBox", comboBox) is TextBox textBox)
        {
          try
          {
            _isManualTextChange = true;

            int index = textBox.SelectionStart;
            int length = textBox.SelectionLength;
            string before = textBox.Text.Substring(0, index);
            string after = textBox.Text.Substring(index + length);

            switch (e.Key)
            {
              case Key.Back:  // backspace key
                {
                  e.Handled = true;
                  // Removes the selection, or with none the character before the caret; at
                  // position 0 nothing is removed.
                  before = before.Substring(0, Math.Max(0, index - (length > 0 ? 0 : 1)));
                  textBox.Text = before + after;
                  textBox.SelectionStart = Math.Max(0, index - (length > 0 ? 0 : 1));
                  break;
                }
              case Key.Decimal: // this is the period found on the number pad
                {
                  e.Handled = true;
                  textBox.Text = before + "." + after;
                  textBox.SelectionStart = index + 1;
                  break;
                }
              // Removes the selection, or with none the character after the caret; at the end of
              // the text nothing is removed.
              case Key.Delete:  // delete key
                {
                  e.Handled = true;
                  after = after.Substring(Math.Min(after.Length, length > 0 ? 0 : 1));
                  textBox.Text = before + after;
                  textBox.SelectionStart = index;
                  break;
                }
              case Key.Left:
                {
                  e.Handled = true;
                  textBox.SelectionStart = Math.Max(0, index - 1);
                  break;
                }
              case Key.Right:
                {
                  e.Handled = true;
                  textBox.SelectionStart = Math.Min(textBox.Text.Length, index + 1);
                  break;
                }
              // Up and Down are always consumed here, so they never move the selection; the
              // drop-down toggles only when Alt is the sole modifier.
              case Key.Down:
                {
                  e.Handled = true;

                  if (Keyboard.Modifiers == ModifierKeys.Alt)
                    IsDropDownOpen = !IsDropDownOpen;

                  break;
                }
              case Key.Up:
                {
                  e.Handled = true;

                  if (Keyboard.Modifiers == ModifierKeys.Alt)
                    IsDropDownOpen = !IsDropDownOpen;

                  break;
                }
              case Key.ImeProcessed: // ideographic, virtual, and some other keys
                {
                  e.Handled = true;
                  break;
                }
            }
          }
          catch (Exception)
          {
          }
        }
      }
    }

    /// <summary>
    /// Rejecting unflagged changes keeps edits that bypass these handlers from altering the text.
    /// </summary>
    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (_isManualTextChange)
      {
        _isManualTextChange = false;
        _searchString = (sender as TextBox)?.Text;

        if (string.IsNullOrEmpty(_searchString))
          Items.Filter = null;

        // The lambda reads _searchString when each item is tested, and Refresh reapplies it. The
        // selection then goes to the first visible match, or -1 when nothing matches.
        Items.Filter = item => item.ToString().Contains(_searchString, StringComparison.OrdinalIgnoreCase);
        Items.Refresh();
        SelectedIndex = Items?.IsEmpty ?? false ? -1 : 0;
      }
      else
      {
        (sender as TextBox).Text = _searchString;
      }
    }

    /// <summary>
    /// Selects an item by mouse in filter mode; right-clicks are ignored so they do not select or
    /// close anything.
    /// </summary>
    private void SearchableComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (FilterResults)
      {
        if (e.RightButton == MouseButtonState.Pressed)
        {
          return;
        }

        var comboBox = sender as SearchableComboBox;
        if (comboBox?.Template.FindName("PART_EditableTextBox", this) is TextBox textBox)
        {
          if (textBox.IsMouseOver && !IsDropDownOpen)
          {
            IsDropDownOpen = true;
          }

          // Walks up from the clicked element to decide whether the click landed inside an item
          // container.
          var comboBoxItem = e.OriginalSource as DependencyObject;
          while (comboBoxItem != null && !(comboBoxItem is ComboBoxItem))
            comboBoxItem = VisualTreeHelper.GetParent(comboBoxItem);

          if (comboBoxItem is ComboBoxItem)
          {
            // Finds the data item whose generated container is under the mouse, rather than
            // reading the found container's content.
            var item = comboBox.Items.Cast<object>().FirstOrDefault(item =>
              (comboBox.ItemContainerGenerator.ContainerFromItem(item) is FrameworkElement container) && container.IsMouseOver);

            if(item != null)
            {
              e.Handled = true;

              // Set before the text so the unflagged TextChanged this write causes restores the
              // same value.
              _searchString = item.ToString();

              textBox.Text = item.ToString();
              SelectedIndex = Items.IndexOf(item);
              _validSelectionChange = true;
            }
          }
          else
          {
            // A click outside any item clears the selection and closes the list; DropDownClosed
            // then restores _originalIndex.
            _validSelectionChange = false;
            SelectedIndex = -1;
            comboBox.IsDropDownOpen = false;
          }
        }
      }
    }

    #endregion Private Methods
  }
}
