using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// The help viewer's window (the application's start page): it loads the help model, shows the
  /// contents, bookmarks, notes and search tabs, and is the static entry that the browser, the
  /// views and a second instance's arguments reach the help through.
  /// </summary>
  internal partial class MainWindow : Window
  {
    private static MainWindow _this;

    public MainWindow()
    {
      InitializeComponent();
      _this = this;

      var helpModel = new HelpModel();
      if (!helpModel.IsValid)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(App.ErrorMessage);
        Close();
        return;
      }
      var searchVM = new SearchViewModel(helpModel);
      var mainVM = new MainViewModel(helpModel, searchVM);
      mainVM.CurrentViewModel = new RootViewModel(helpModel);
      ContentsTab.DataContext = mainVM.CurrentViewModel;
      BookmarksTab.DataContext = new BookmarksViewModel(helpModel).Bookmarks;
      NotesTab.DataContext = new NotesViewModel(helpModel);
      SearchTab.DataContext = searchVM;
      DataContext = mainVM;
      Closing += (sender, e) => mainVM.Closing();
    }

    private void quickSearchBox_Search(object sender, RoutedEventArgs e)
    {
      MainViewModel.Current.QuickSearch(quickSearchBox.Text);
    }

    /// <summary>The view that has the keyboard: the browser, or the last list view shown.</summary>
    internal static object CurrentView { get; set; }

    internal static WebTier WebTier { get; set; }

    /// <summary>The topic that the browser opens when it starts without one on the command line.</summary>
    internal static string StartupID { get; set; }

    /// <summary>The help's version and the program's; context urls written against the program's are read in the help's.</summary>
    internal static Version ProHelpVersion { get; set; }
    internal static Version ProVersion { get; set; }

    internal static void ShowHelpTopic(string helpContextID)
    {
      ShowHelp();
      if (MainViewModel.Current != null)
        MainViewModel.Current.ShowHelpTopic(helpContextID);
    }

    internal static void ShowHelp()
    {
      if (_this == null)
        return;
      if (_this.WindowState == WindowState.Minimized)
        _this.WindowState = WindowState.Normal;
      _this.Activate();
    }

    internal static void Print()
    {
      if (WebTier != null)
        WebTier.Print();
    }

    internal static void PrintAll(List<string> pages)
    {
      if (WebTier != null)
        WebTier.PrintAll(pages);
    }

    /// <summary>
    /// The window's keys wherever the focus is: Alt+Left and Alt+Right go back and forward, Alt+Home home.
    /// </summary>
    internal static void ProcessKeyDown(object sender, KeyEventArgs e)
    {
      var mainVM = MainViewModel.Current;
      if (mainVM == null || (Keyboard.Modifiers & ModifierKeys.Alt) == 0)
        return;
      ICommand command = null;
      switch (e.SystemKey)
      {
        case Key.Left: command = mainVM.GoBackCommand; break;
        case Key.Right: command = mainVM.GoForwardCommand; break;
        case Key.Home: command = mainVM.GoHomeCommand; break;
      }
      if (command != null && command.CanExecute(null))
      {
        command.Execute(null);
        e.Handled = true;
      }
    }
  }
}
