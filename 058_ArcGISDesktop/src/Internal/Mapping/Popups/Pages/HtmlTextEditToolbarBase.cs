using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  /// <summary>
  /// A rich text editor with a formatting toolbar (an HTML text's editor): the toolbar's toggle buttons run their editing
  /// commands (bold, italic, underline, bullets, numbering) on the text box the editor edits, and show checked while the
  /// formatting is on at the box's selection.
  /// </summary>
  public class HtmlTextEditToolbarBase : UserControl
  {
    private readonly List<ToggleButton> _toolbarItems = new List<ToggleButton>();

    /// <summary>The formatting toolbar.</summary>
    protected ToolBar TextToolBar { get; set; }

    /// <summary>The text box the toolbar formats.</summary>
    protected RichTextBox TextControl { get; set; }

    /// <summary>The toolbar's toggle buttons (read by <see cref="GetToolbarItems"/>).</summary>
    protected IReadOnlyList<ToggleButton> ToolbarItems => _toolbarItems;

    /// <summary>Reads the toolbar's toggle buttons.</summary>
    protected void GetToolbarItems()
    {
      _toolbarItems.Clear();
      if (TextToolBar != null)
        _toolbarItems.AddRange(TextToolBar.Items.OfType<ToggleButton>());
    }

    /// <summary>The toolbar formats another text box: its buttons command it and follow its selection.</summary>
    protected void OnTextBoxChanged(RichTextBox oldTextBox, RichTextBox newTextBox)
    {
      if (oldTextBox != null)
        oldTextBox.SelectionChanged -= TextBox_SelectionChanged;
      if (newTextBox != null)
        newTextBox.SelectionChanged += TextBox_SelectionChanged;
      foreach (var button in _toolbarItems)
        button.CommandTarget = newTextBox;
      UpdateToolbarState();
    }

    private void TextBox_SelectionChanged(object sender, RoutedEventArgs e) => UpdateToolbarState();

    /// <summary>Checks each button whose formatting is on at the selection.</summary>
    protected virtual void UpdateToolbarState()
    {
      var selection = TextControl?.Selection;
      if (selection == null)
        return;
      var list = selection.Start.Paragraph?.Parent as List;
      foreach (var button in _toolbarItems)
      {
        if (button.Command == EditingCommands.ToggleBold)
          button.IsChecked = Equals(selection.GetPropertyValue(TextElement.FontWeightProperty), FontWeights.Bold);
        else if (button.Command == EditingCommands.ToggleItalic)
          button.IsChecked = Equals(selection.GetPropertyValue(TextElement.FontStyleProperty), FontStyles.Italic);
        else if (button.Command == EditingCommands.ToggleUnderline)
          button.IsChecked = selection.GetPropertyValue(Inline.TextDecorationsProperty) is TextDecorationCollection decorations
            && decorations.Any(d => d.Location == TextDecorationLocation.Underline);
        else if (button.Command == EditingCommands.ToggleBullets)
          button.IsChecked = list != null && list.MarkerStyle == TextMarkerStyle.Disc;
        else if (button.Command == EditingCommands.ToggleNumbering)
          button.IsChecked = list != null && list.MarkerStyle == TextMarkerStyle.Decimal;
      }
    }
  }
}
