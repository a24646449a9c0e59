using System;
using System.IO;
using System.Threading;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The layouts module's folders (the layout templates, the export presets of the system, the
  /// organization and the user) and the state that the element tools share with it.
  /// </summary>
  public sealed partial class LayoutsModule
  {
    /// <summary>
    /// The folder of the layout templates (*.pagx) that new layouts are made from: the user's
    /// template path setting, else the templates installed with the application.
    /// </summary>
    internal static string TemplatePath
    {
      get
      {
        string path = (Current as ILayoutSettingsInternal)?.LayoutTemplatePath;
        return string.IsNullOrEmpty(path) ? LayoutUtil.SafeCombine(Util.GetInstallDir(), "Resources", "LayoutTemplates") : path;
      }
    }

    /// <summary>The export presets installed with the application, shared by the organization.</summary>
    internal static string DefaultPresetsPath => LayoutUtil.SafeCombine(Util.GetInstallDir(), "Resources", "ExportPresets");

    /// <summary>
    /// The system's export presets: those of the user interface's culture (for example "en-US")
    /// where the installation has them, else the organization's.
    /// </summary>
    internal static string SystemExportPresetsPath
    {
      get
      {
        string culturePath = LayoutUtil.SafeCombine(DefaultPresetsPath, Thread.CurrentThread.CurrentUICulture.Name);
        return Directory.Exists(culturePath) ? culturePath : DefaultPresetsPath;
      }
    }

    /// <summary>
    /// The user's export presets, where saved presets go: the export presets path setting (it may
    /// hold environment variables), else a folder of the user's application data.
    /// </summary>
    internal static string UserExportPresetsPath
    {
      get
      {
        string path = (Current as ILayoutSettingsInternal)?.ExportPresetsPath;
        return string.IsNullOrEmpty(path)
          ? LayoutUtil.SafeCombine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ESRI", "ExportPresets")
          : path;
      }
    }

    /// <summary>Whether a map frame of the active layout view is activated (its map edited in place).</summary>
    internal static bool IsMapFrameActivated() => ActiveLayoutView?.ActivatedMapFrame != null;

    /// <summary>
    /// Set while a tool or command builds new elements, which then announce themselves together
    /// with one ElementAdded event once they are built.
    /// </summary>
    internal bool DeferElementAddedEvent { get; set; }
  }
}
