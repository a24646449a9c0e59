using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;

namespace ArcGIS.Desktop.Framework.Wrappers
{
  /// <summary>
  /// A configured command as the ribbon and the menus show it: its plug-in (caption, tooltips,
  /// state, images), its help topic and tooltip image from its configuration, and the shortcut
  /// tables that count while it is the active tool.
  /// </summary>
  internal class CommandWrapper : IPlugInWrapper, System.Windows.Input.ICommand
  {
    private readonly PlugIn _plugIn;
    private readonly Record _record;
    private List<string> _activeShortcutTables;

    internal CommandWrapper(PlugIn plugIn, Record record)
    {
      _plugIn = plugIn;
      _record = record;
    }

    /// <summary>The command's plug-in.</summary>
    internal PlugIn PlugIn => _plugIn;

    public string ID => _plugIn?.ID ?? _record?.ID;
    public string Caption { get => _plugIn?.Caption; set { if (_plugIn != null) _plugIn.Caption = value; } }
    public string Tooltip { get => _plugIn?.Tooltip; set { if (_plugIn != null) _plugIn.Tooltip = value; } }
    public string TooltipHeading { get => _plugIn?.TooltipHeading; set { if (_plugIn != null) _plugIn.TooltipHeading = value; } }
    public string DisabledTooltip { get => _plugIn?.DisabledTooltip; set { if (_plugIn != null) _plugIn.DisabledTooltip = value; } }
    public bool Enabled { get => _plugIn?.Enabled ?? false; set { if (_plugIn != null) _plugIn.Enabled = value; } }
    public bool Checked { get => _plugIn?.IsChecked ?? false; set { if (_plugIn != null) _plugIn.IsChecked = value; } }
    public object SmallImage { get => _plugIn?.SmallImage; set { if (_plugIn != null) _plugIn.SmallImage = value; } }
    public object LargeImage { get => _plugIn?.LargeImage; set { if (_plugIn != null) _plugIn.LargeImage = value; } }

    /// <summary>The command's help topic (its helpContextID), or null.</summary>
    public Uri HelpUri
    {
      get
      {
        string topic = _record?.ReadAttribute("helpContextID");
        return string.IsNullOrEmpty(topic) ? null : new Uri(topic, UriKind.RelativeOrAbsolute);
      }
    }

    /// <summary>The image of the command's tooltip (the image of its tooltip element), or null.</summary>
    public ImageSource TooltipImage
    {
      get
      {
        string image = (string)_record?.GetContent().Elements().FirstOrDefault(e => e.Name.LocalName == "tooltip")?.Attribute("image");
        if (string.IsNullOrEmpty(image) || !Uri.TryCreate(image, UriKind.RelativeOrAbsolute, out Uri uri))
          return null;
        try
        {
          return new BitmapImage(uri);
        }
        catch (Exception e) when (e is System.IO.IOException || e is NotSupportedException || e is InvalidOperationException)
        {
          return null;
        }
      }
    }

    /// <summary>Takes the command's shortcut tables whose conditions are true now.</summary>
    internal void SetActiveShortcutTables() =>
      _activeShortcutTables = FrameworkApplication.ShortcutManager?.GetActiveTableIDs(ID) ?? new List<string>();

    /// <summary>The shortcut tables taken last (SetActiveShortcutTables).</summary>
    internal IEnumerable<string> GetCurrentShortcuts() => _activeShortcutTables ?? new List<string>();

    /// <summary>As a command (a menu item's): runs the plug-in while it is enabled.</summary>
    public event EventHandler CanExecuteChanged
    {
      add => System.Windows.Input.CommandManager.RequerySuggested += value;
      remove => System.Windows.Input.CommandManager.RequerySuggested -= value;
    }

    public bool CanExecute(object parameter) => Enabled;

    public void Execute(object parameter) => _plugIn?.Execute(parameter);
  }

  /// <summary>A palette: a command that shows one of its items (the default one) on the ribbon.</summary>
  internal class PaletteWrapper : CommandWrapper, IPaletteWrapper
  {
    internal PaletteWrapper(PlugIn plugIn, Record record, IPlugInWrapper defaultItem) : base(plugIn, record)
    {
      DefaultItem = defaultItem;
    }

    /// <summary>The item the palette shows.</summary>
    public IPlugInWrapper DefaultItem { get; set; }
  }
}
