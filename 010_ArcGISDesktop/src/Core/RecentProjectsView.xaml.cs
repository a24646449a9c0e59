using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Docking;
using QuaneniaSoftware.Windows.DocumentManagement;
using System;
using System.Windows.Input;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for RecentProjectsView.xaml
  /// </summary>
  internal partial class RecentProjectsView : UserControl
  {
    public RecentProjectsView()
    {
      InitializeComponent();
      //CommandBinding that associates the IDocumentReference with the Open Command.  This allows the use of Open without an input binding
      this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, fileOpenCommand_Execute));
    }

    /// <summary>
    /// async void because it is an event handler; every failure from opening the project is caught
    /// here, so none reaches the dispatcher.
    /// </summary>
    private async void fileOpenCommand_Execute(object sender, ExecutedRoutedEventArgs e)
    {
      // Any other parameter type, or a reference without a location, is ignored.
      if (e.Parameter is IDocumentReference docRef && docRef.Location != null)
      {
        // Uri.LocalPath is tried first; AbsolutePath is the fallback when it is empty, and a path
        // that is still empty opens nothing.
        string filePath = string.IsNullOrEmpty(docRef.Location.LocalPath) ? docRef.Location.AbsolutePath : docRef.Location.LocalPath;
        if (!string.IsNullOrEmpty(filePath))
        {
          try
          {
            await ArcGIS.Desktop.Core.CoreModule.Current.OpenProjectAsyncVM(filePath);
          }
          catch ///Swallow anything happens when opening project for reliability.
          { }
        }
      }
    }
  }
}
