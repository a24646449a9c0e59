using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Framework.Representations;
using ArcGIS.Desktop.Internal.Framework;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>The quick access toolbar's commands and the user's customization file.</summary>
  public partial class FrameworkApplication
  {
    /// <summary>The representation of the configured command of the ID; null when no command of the ID is configured.</summary>
    internal CommandRepresentation GetCmdRepresentation(string id) => Model.CustomizationRegistry.GetCommandRepresentation(id);

    /// <summary>Adds a command that the configuration puts on the quick access toolbar.</summary>
    internal static void AddQATItem(QuickAccessItem item)
    {
      List<QuickAccessItem> items = _this?.QuickAccessItems;
      if (item == null || items == null || items.Exists(i => i.refID == item.refID))
        return;
      items.Add(item);
    }

    /// <summary>Keeps the configuration's toolbar as the default one (to go back to).</summary>
    internal static void SetDefaultQAT() => SetDefaultQAT(_this?.QuickAccessItems);

    /// <summary>Keeps the commands as the default toolbar.</summary>
    internal static void SetDefaultQAT(List<QuickAccessItem> items)
    {
      if (_this != null && items != null)
        _this._defaultQAT = new List<QuickAccessItem>(items);
    }

    /// <summary>The default toolbar's commands (the configuration's when none was set).</summary>
    internal static List<QuickAccessItem> GetQATItems() => _this?._defaultQAT ?? _this?.QuickAccessItems;

    /// <summary>
    /// Reads the customization file again (the user's, or the one at the path) into the
    /// configuration, after another instance changed it, and updates the commands.
    /// </summary>
    internal static void Reconfigure(string customizationPath)
    {
      string path = customizationPath ?? _this?.GetCustomizationPath();
      if (string.IsNullOrEmpty(path) || !File.Exists(path))
        return;
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(path), Path.GetDirectoryName(path));
      Model.UpdateCommands();
    }

    /// <summary>The user's customization document (a new one when there is no file yet) and its path.</summary>
    internal XDocument GetAppConfig(out string path)
    {
      path = GetCustomizationPath();
      if (!string.IsNullOrEmpty(path) && File.Exists(path))
        return XDocument.Load(path);
      return new XDocument(new XElement("ArcGIS"));
    }
  }
}
