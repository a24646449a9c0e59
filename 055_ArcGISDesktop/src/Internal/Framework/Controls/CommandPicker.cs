using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Registry;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// The dialog that picks one of the configured commands (the customization registry's command records, each
  /// shown by its caption): OK closes it with the chosen command as SelectedCommand. When searching is allowed,
  /// a box above the list keeps the commands whose caption holds its text.
  /// </summary>
  public class CommandPicker : ProWindow
  {
    private readonly List<Command> _commands;
    private readonly CommandsControl _list = new CommandsControl { Height = 300 };

    public CommandPicker(bool allowSearch, bool sortByCaption)
    {
      Width = 420;
      SizeToContent = SizeToContent.Height;
      _commands = GetCommands(sortByCaption);
      _list.ItemsSource = _commands;

      var panel = new StackPanel { Margin = new Thickness(8) };
      if (allowSearch)
      {
        var search = new TextBox();
        search.TextChanged += (s, e) => _list.ItemsSource = Filter(_commands, search.Text);
        panel.Children.Add(search);
      }
      var ok = new System.Windows.Controls.Button { Content = "OK", IsDefault = true };
      ok.Click += (s, e) =>
      {
        if (SelectedCommand != null)
          DialogResult = true;
      };
      var cancel = new System.Windows.Controls.Button { Content = "Cancel", IsCancel = true };
      panel.Children.Add(_list);
      panel.Children.Add(ok);
      panel.Children.Add(cancel);
      Content = panel;
    }

    /// <summary>The command chosen in the list (null while none is).</summary>
    public ICustomizeItem SelectedCommand => _list.SelectedItem as ICustomizeItem;

    /// <summary>The configured commands that have a caption, in the registry's order or by caption.</summary>
    internal static List<Command> GetCommands(bool sortByCaption)
    {
      var commands = FrameworkApplication.CustomizationRegistry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeCommand).Values
        .Where(r => !string.IsNullOrEmpty(r.Caption)).Select(r => new Command(r, false));
      if (sortByCaption)
        commands = commands.OrderBy(c => c.Caption, System.StringComparer.CurrentCultureIgnoreCase);
      return commands.ToList();
    }

    /// <summary>The commands whose caption holds the text (all of them for an empty text), ignoring case.</summary>
    internal static List<Command> Filter(IEnumerable<Command> commands, string text) =>
      string.IsNullOrEmpty(text) ? commands.ToList()
        : commands.Where(c => c.Caption.IndexOf(text, System.StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
  }
}
