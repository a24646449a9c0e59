/*
 * Modal window in which the user types or picks a UDP stream address in an editable combo box.
 * Open and Cancel set DialogResult and close the window. Cancel also empties the combo text, so a
 * caller that reads it after cancelling gets an empty string. The drop-down opens on double-click
 * and while editing, and closes when the pointer leaves; Backspace and Delete are applied by this
 * window itself.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.FullMotionVideo.Videos
{
  /// <summary>
  /// Interaction logic for VideoStreamView.xaml
  /// </summary>
  [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "XAML generated")]
  [SuppressMessage("Style", "CA1707:Identifiers should not contain underscores", Justification = "XAML generated")]
  internal partial class VideoStreamView : Window
  {
    #region Public methods

    public VideoStreamView()
    {
      InitializeComponent();
    }

    #endregion

    #region Event handlers

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
      this.udpAddressComboBox.Text = string.Empty;
      DialogResult = false;
      Close();
    }

    private void Open_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
      Close();
    }

    private void udpAddressComboBox_MouseLeave(object sender, MouseEventArgs e)
    {
      ComboBox mouseSender = (ComboBox)sender;
      mouseSender.IsDropDownOpen = false;
    }

    private void udpAddressComboBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      ComboBox mouseSender = (ComboBox)sender;
      mouseSender.IsDropDownOpen = true;
    }

    private void udpAddressComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      ComboBox cmbo = (ComboBox)sender;
      // PART_EditableTextBox is the text box inside an editable ComboBox template; without it, for
      // example in a non-editable combo, the key gets default handling.
      TextBox tbox = (TextBox)cmbo.Template.FindName("PART_EditableTextBox", cmbo) as TextBox;

      if (tbox == null)
      {
        return;
      }

      int TextBoxCursorPos = tbox.SelectionStart;

      if (cmbo.Text != null)
      {
        if (cmbo.Text.Length > 0)
        {
          // At caret position 0 neither key is handled here, so the text box's default behaviour
          // applies.
          if (TextBoxCursorPos > 0)
          {
            if (e.Key == Key.Back)
            {
              int TextBoxTextLength = -1;
              // With a selection, Backspace removes the selected characters starting at the caret:
              // "abcdef" with selection start 2 and length 3 becomes "abf", and the caret stays at
              // 2.
              if (tbox.SelectionLength > 0)
              {
                TextBoxTextLength = tbox.SelectionLength;
                if (TextBoxCursorPos <= tbox.Text.Length)
                {
                  cmbo.Text = cmbo.Text.Remove(TextBoxCursorPos, TextBoxTextLength);
                  if (tbox != null)
                  {
                    tbox.Select(TextBoxCursorPos - 1, 0);
                  }
                }
                cmbo.IsDropDownOpen = true;
                tbox.SelectionLength = 0;
                // The caret is set again after cmbo.Text is replaced, and e.Handled stops the text
                // box from also processing the key.
                tbox.SelectionStart = TextBoxCursorPos;
                e.Handled = true;
                return;
              }
              else
              {
                // Without a selection, the one character before the caret is removed: "abcdef"
                // with the caret at 3 becomes "abdef", and the caret moves to 2.
                TextBoxTextLength = 1;
                if (TextBoxCursorPos <= tbox.Text.Length)
                {
                  cmbo.Text = cmbo.Text.Remove(TextBoxCursorPos - 1, TextBoxTextLength);
                  tbox.Select(TextBoxCursorPos - 1, 0);
                }
                cmbo.IsDropDownOpen = true;
                tbox.SelectionLength = 0;
                tbox.SelectionStart = TextBoxCursorPos - 1;
                e.Handled = true;
                return;
              }
            }
            else if (e.Key == Key.Delete)
            {
              int TextBoxTextLength = -1;
              if (tbox.SelectionLength > 0)
              {
                TextBoxTextLength = tbox.SelectionLength;
              }
              else
              {
                TextBoxTextLength = 1;
              }
              // Removal needs at least one character after the caret: in "abc" with the caret at 3
              // nothing is removed, yet the key is still marked handled.
              if (TextBoxCursorPos <= tbox.Text.Length - 1)
              {
                cmbo.Text = cmbo.Text.Remove(TextBoxCursorPos, TextBoxTextLength);
                if (tbox != null)
                {
                  tbox.Select(TextBoxCursorPos - 1, 0);
                }
              }
              cmbo.IsDropDownOpen = true;
              tbox.SelectionLength = 0;
              // The caret stays where it was: "abcdef" with the caret at 1 and no selection
              // becomes "acdef", with the caret still at 1.
              tbox.SelectionStart = TextBoxCursorPos;
              e.Handled = true;
            }
          }
        }
      }
    }

    #endregion
  }
}
