using System;
using System.Windows;

namespace ArcGIS.Desktop.Framework
{
  public partial class FrameworkApplication
  {
    /// <summary>The application's properties: the user's choices for announcements, spell checking and flashing.</summary>
    public static ApplicationProperties ApplicationProperties => _applicationProps ??= new ApplicationProperties();

    /// <summary>
    /// What the window's title shows before the application's name (the open project's name);
    /// empty for the name alone.
    /// </summary>
    public static string Title
    {
      get => _this?._subTitle ?? string.Empty;
      set
      {
        if (_this == null)
          return;
        _this._subTitle = value ?? string.Empty;
        _this.UpdateWindowTitle();
      }
    }

    /// <summary>Shows the title and the application's name in the main window's title (on the window's thread).</summary>
    private void UpdateWindowTitle()
    {
      string title = string.IsNullOrEmpty(_subTitle) ? Name : _subTitle + " - " + Name;
      Action update = () =>
      {
        if (MainWindow != null)
          MainWindow.Title = title;
      };
      if (Dispatcher.CheckAccess())
        update();
      else
        Dispatcher.BeginInvoke(update);
    }

    /// <summary>The first descendant of the type and of the name (any name when empty), searched breadth first through the visual tree.</summary>
    public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject =>
      UIHelper.FindChild<T>(parent, childName, false);
  }
}
