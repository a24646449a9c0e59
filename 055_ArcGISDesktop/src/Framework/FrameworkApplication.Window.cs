using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Media;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>The main window's start page, footer and backstage mode, and the user interface options.</summary>
  public partial class FrameworkApplication
  {
    /// <summary>Closes the start page: the window's working area is left to the project.</summary>
    public static void CloseStartPage()
    {
      if (FrameworkWindow.Current != null)
        FrameworkWindow.Current.StartPage = null;
    }

    /// <summary>Takes the start page out of the window (as CloseStartPage) while a project opens in its place.</summary>
    public static void HideStartPage() => CloseStartPage();

    /// <summary>Shows the bar below the ribbon with the message and its image (e.g. a read-only project), fading in when animated.</summary>
    public static void ShowFooter(string message, ImageSource image, bool animate = false) =>
      FrameworkWindow.Current?.ShowFooter(message, image, animate);

    /// <summary>Hides the bar below the ribbon.</summary>
    public static void HideFooter() => FrameworkWindow.Current?.HideFooter();

    /// <summary>Whether the backstage closes by itself once a project opens.</summary>
    public static void SetBackStageAutoCloseMode(bool autoCloseBackstage)
    {
      if (FrameworkWindow.Current != null)
        FrameworkWindow.Current.BackstageAutoCloses = autoCloseBackstage;
    }

    /// <summary>True when a configuration declares the backstage tab of the ID.</summary>
    public static bool BackstageTabExists(string id) =>
      Model.CustomizationRegistry?.Find(Registry.esriCustomizationRecordType.esriRecTypeBackstageTab, id) != null;

    /// <summary>The dock pane sets that the configurations declare, in the order read.</summary>
    internal System.Collections.Generic.IEnumerable<Registry.Record> DockPaneSets =>
      Model.CustomizationRegistry.GetCustomizationRecords(Registry.esriCustomizationRecordType.esriRecTypeDockPaneSet).Values;

    /// <summary>True when the dock pane of the ID is made and shown.</summary>
    public static bool IsDockPaneVisible(string id) => DockPaneManager.IsVisible(id);

    /// <summary>Turns off every state of the application (a project was closed).</summary>
    public static void ClearStateFlags() => Model.State.Clear();

    /// <summary>Writes the framework's state (its user settings) before a project is saved.</summary>
    public static Task WriteStateAsync() => Task.Run(() => ArcGIS.Desktop.Framework.Properties.Settings.Default.Save());

    /// <summary>The language the user interface takes by default (the system's).</summary>
    public static CultureInfo DefaultUILocale => CultureInfo.InstalledUICulture;

    /// <summary>Commands' shortcuts show beside them on menus.</summary>
    public static bool AreMenuShortcutsEnabled
    {
      get => ArcGIS.Desktop.Framework.Properties.Settings.Default.ShowShortcutsOnMenus;
      set => ArcGIS.Desktop.Framework.Properties.Settings.Default.ShowShortcutsOnMenus = value;
    }

    /// <summary>The undo and redo lists keep their filter between sessions.</summary>
    public static bool PersistUndoRedoFilter
    {
      get => ArcGIS.Desktop.Framework.Properties.Settings.Default.PersistUndoRedoFilter;
      set => ArcGIS.Desktop.Framework.Properties.Settings.Default.PersistUndoRedoFilter = value;
    }

    /// <summary>Features are not flashed when pointed at.</summary>
    public static bool DisableFlashEffect
    {
      get => ArcGIS.Desktop.Framework.Properties.Settings.Default.DisableFlashEffect;
      set => ArcGIS.Desktop.Framework.Properties.Settings.Default.DisableFlashEffect = value;
    }
  }
}
