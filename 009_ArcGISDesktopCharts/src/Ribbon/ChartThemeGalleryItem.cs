using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Charts.Ribbon
{
  /// <summary>
  /// The Chart Theme style gallery
  /// </summary>

  internal class ChartThemeGalleryItem : ChartFormatGalleryItem<ChartTheme>
  {
    #region Static properties
    private static System.Windows.Controls.ContextMenu _menu_custom;
    private static readonly string content_menu_custom = "esri_charts_customThemeItemMenu";

    #endregion

    internal string FilePath;

    /// <summary>
    /// Creates a ChartThemeGalleryItem from the FormatType. 
    /// </summary>
    /// <param name="heading"></param>
    /// <param name="type"></param>
    /// <param name="imagePath"></param>
    /// <param name="image"></param>
    /// <param name="category"></param>
    public ChartThemeGalleryItem(string heading, ChartTheme type, string imagePath, ImageSource image = null, string category = "", string filePath = "", bool isCustomTheme = false)
        : base(heading, type, imagePath, image, category)
    {
      // There is an issue where if you right click over the ribbon menu and then navigate to the submenu, the menu
      // is truncated with a scroll bar.  Use a custom pane for all listbox context menu.  Just one ContextMenu will be used for
      // all items, but set the ChartThemeGalleryItem property to the relevant item so the context menu actions will be for this item
      // (OnUpdateCmd for instance)

      if (_menu_custom == null)
      {
        // Invoke runs on the UI thread, and that is required because a WPF ContextMenu is built on
        // a dispatcher thread. One menu is created and shared by all items.
        _menu_custom = System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
          return FrameworkApplication.CreateContextMenu(content_menu_custom);
        }); 
      }
      _isCustomTheme = isCustomTheme;
      FilePath = filePath;

      // The command takes the item as a parameter, so a copy that shares this command via CopyItem
      // renames whichever item is passed to it.
      UpdateNameCmd = new RelayCommand(async (ti) => { await OnUpdateNameAsync(ti); });

      this.PropertyChanged += OnThemeItemPropertyChanged;
    }

    public ChartThemeGalleryItem() { }

    //  For theme gallery, need to also copy the file path for the custom theme
    internal override void CopyItem(ChartFormatGalleryItem<ChartTheme> item)
    {
      base.CopyItem(item);
      if (item is ChartThemeGalleryItem)
      {
        IsNameEditing = (item as ChartThemeGalleryItem).IsNameEditing;
        // The command and file path are shared with the source, so renaming through a copy updates
        // that copy's FilePath.
        UpdateNameCmd = (item as ChartThemeGalleryItem).UpdateNameCmd;
        FilePath = (item as ChartThemeGalleryItem).FilePath;
      }
    }
    #region Property

    //  Control if the gallery item name is directly editable.  Not part of the gallery item itself, but like stuff.
    private bool _isNameEditing;
    public bool IsNameEditing 
    { 
      get => _isNameEditing;
      set=> SetProperty(ref _isNameEditing, value, () => IsNameEditing);
    }
    public ICommand UpdateNameCmd { get; private set; }

    private bool _isCustomTheme;

    /// <summary>
    /// Context menu property for custom themes only
    /// </summary>
    public System.Windows.Controls.ContextMenu GetMenu
    {
      get {
        if (!_isCustomTheme)
          return null;

        return _menu_custom;
      }
    }

    /// <summary>
    /// The name is changed in a text box in the list, so use that to re-set the theme name and re-save the xml file.
    /// </summary>
    /// <param name="ti"></param>
    /// <returns></returns>
    internal async Task OnUpdateNameAsync(object ti)
    {
      ChartThemeGalleryItem themeItem = ti as ChartThemeGalleryItem;
      ChartTheme theme = themeItem.FormatType;
      try
      {
        // A rename only runs when the file exists and the edited name differs from the stored
        // theme name.
        if (System.IO.File.Exists(themeItem.FilePath) && themeItem.Name != theme.ThemeName)
        {
          // An empty name is rejected and the old name is restored.
          if (themeItem.Name == "")
          {
            themeItem.Name = theme.ThemeName;
            return;
          }
          // Check for an existing theme file with the same name name.   For now, don't save in this scenario.
          string newPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(themeItem.FilePath), themeItem.Name + ".ctx");

          if (System.IO.File.Exists(newPath))
          {
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(LocalResources.ChartPaneRes.SameNameMessage);
            themeItem.Name = theme.ThemeName;
            return;
          }

          string oldName = theme.ThemeName;
          // The in-memory name is updated only after the file has been renamed, so a failed or
          // early-returning step leaves theme.ThemeName matching the file.
          string xmlstring =  await QueuedTask.Run(() => 
          {
            return File.ReadAllText(themeItem.FilePath);
          });
          string oldTag = "<ThemeName>" + EscapeXmlText(oldName) + "</ThemeName>";
          string newTag = "<ThemeName>" + EscapeXmlText(themeItem.Name) + "</ThemeName>";
          // The text is replaced in place rather than reserialized, so only the first exact
          // ThemeName tag changes and the rest of the file is left as it was. No replacement
          // happens if the tag is written differently.
          int idxStart = xmlstring.IndexOf(oldTag);
          if (idxStart < 0)
          {
            themeItem.Name = theme.ThemeName;
            return;
          }
          string oldXml = xmlstring;
          xmlstring = xmlstring.Substring(0, idxStart) + newTag + xmlstring.Substring(idxStart + oldTag.Length);
          try
          {
            await QueuedTask.Run(() =>
            {
              File.WriteAllText(themeItem.FilePath, xmlstring);
            });
            // The contents are written before the move, so the file at newPath already holds the new
            // name.
            System.IO.File.Move(themeItem.FilePath, newPath);
          }
          catch
          {
            await QueuedTask.Run(() =>
            {
              File.WriteAllText(themeItem.FilePath, oldXml);
            });
            throw;
          }
          themeItem.FilePath = newPath;
          theme.ThemeName = themeItem.Name;
        }
      }
      catch (Exception ex)
      {
        //  Log
        System.Diagnostics.Trace.WriteLine("Update theme name: " + ex.Message);
        if (theme != null)
          themeItem.Name = theme.ThemeName;
      }
    }

    private static string EscapeXmlText(string text)
    {
      return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
    }

    // Called when a property of the item changes.
    //  When name editing ends, saves the new name with OnUpdateNameAsync.
    //
    internal async void OnThemeItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsNameEditing")
      {
        ChartThemeGalleryItem item = sender as ChartThemeGalleryItem;
        // The save is triggered when editing ends, that is when IsNameEditing goes from true to
        // false.
        if (!item.IsNameEditing)
        {
          await OnUpdateNameAsync(item);
        }
      }
    }

    #endregion
  }
}
